namespace BelmeLor
{
    /// <summary>
    /// A snapshot of a unit's wheel positions.
    /// </summary>
    public class UnitDataSnapshot5
    {
        /// <summary>
        /// One wheel position's alert thresholds, reading and alert levels (0, 1 or 2).
        /// </summary>
        public class WheelSnapshot
        {
            public byte position;
            public bool valid;
            public byte hplvl1, hplvl2, lplvl1, lplvl2, htlvl1, htlvl2;
            public ushort sensorID;
            public string sensorKey;
            public byte pressure, pressureMax, pressureMin, temperature;
            public int cold;
            public bool lobatt, critbatt, rfalert, serr, asicerr;
            public ushort txcount;
            public ushort age;
            public byte state;
            public byte voltage;
            public byte hpalert, lpalert, htalert;
        }
    }
}
