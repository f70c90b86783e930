using System;

namespace BelmeLor
{
    [System.Xml.Serialization.XmlInclude(typeof(TMSVersion))]
    public class UnitInfoG2 : UnitInfoGeneric
    {
        public int PressureAlertEnabled;
        public int TemperatureAlertEnabled;
        public int UserMode;            // UM0 = 0, UM1 = 1
        public DateTime LastUpdate;       // when did we read these values
        public DateTime Clock;            // current date+time from unit
        public int TZ;
        public int AreaID;
        public int VehicleID;

        public UnitInfoG2() : base()
        {
            // Clock starts as the default DateTime until something assigns the unit's time.
            Clock = new System.DateTime();
        }
    }
}
