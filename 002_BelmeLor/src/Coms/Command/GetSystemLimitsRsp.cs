/*
 * Decodes the 36-byte reply to GetSystemLimitsCmd into public int fields holding maximum, minimum
 * and default alert levels for high pressure, low pressure and high temperature, plus a minimum
 * high/low pressure gap. Each field comes from a single unsigned byte, so values range from 0 to
 * 255. It uses the same 0x81/0x82 scheme as the other responses, returning true for both and
 * setting success only for 0x81.
 */
using System;
using BelmeLor;

namespace BelmeLor.Coms.Command
{
    public class GetSystemLimitsRsp : ComResponse
    {
        private static readonly byte rlen = 36;
        private static readonly int tout = 500;

        /// <summary>
        /// These are public fields, not read-only properties, so callers can overwrite parsed
        /// values.
        /// </summary>
        public int maxHighPressureAlertLevel1;
        public int minHighPressureAlertLevel1;
        public int maxHighPressureAlertLevel2;
        public int minHighPressureAlertLevel2;
        public int maxLowPressureAlertLevel1;
        public int minLowPressureAlertLevel1;
        public int maxLowPressureAlertLevel2;
        public int minLowPressureAlertLevel2;
        public int maxHighTemperatureAlertLevel1;
        public int minHighTemperatureAlertLevel1;
        public int maxHighTemperatureAlertLevel2;
        public int minHighTemperatureAlertLevel2;
        public int minHighLowPressureDiff;

        public int defHighPressureAlertLevel1;
        public int defHighPressureAlertLevel2;
        public int defLowPressureAlertLevel1;
        public int defLowPressureAlertLevel2;
        public int defHighTemperatureAlertLevel1;
        public int defHighTemperatureAlertLevel2;

        public GetSystemLimitsRsp()
        {
            timeout = tout;
            rlength = rlen;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if ((len == rlength) && ((data[0] == 0x81) || (data[0] == 0x82)) &&
               (data[1] == GetSystemLimitsCmd.Command) && DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2)))
            {
                if (data[0] == 0x81)
                {
                    // Each quantity takes six bytes in the order max L1, max L2, min L1, min L2,
                    // default L1, default L2. High pressure is at 2–7, low pressure at 8–13 and
                    // high temperature at 14–19; the gap is at 20. Bytes 21–33 are not read, and
                    // the CRC is at 34–35.
                    maxHighPressureAlertLevel1 = data[2];
                    maxHighPressureAlertLevel2 = data[3];
                    minHighPressureAlertLevel1 = data[4];
                    minHighPressureAlertLevel2 = data[5];
                    maxLowPressureAlertLevel1 = data[8];
                    maxLowPressureAlertLevel2 = data[9];
                    minLowPressureAlertLevel1 = data[10];
                    minLowPressureAlertLevel2 = data[11];
                    maxHighTemperatureAlertLevel1 = data[14];
                    maxHighTemperatureAlertLevel2 = data[15];
                    minHighTemperatureAlertLevel1 = data[16];
                    minHighTemperatureAlertLevel2 = data[17];
                    minHighLowPressureDiff = data[20];

                    defHighPressureAlertLevel1 = data[6];
                    defHighPressureAlertLevel2 = data[7];
                    defLowPressureAlertLevel1 = data[12];
                    defLowPressureAlertLevel2 = data[13];
                    defHighTemperatureAlertLevel1 = data[18];
                    defHighTemperatureAlertLevel2 = data[19];

                    success = true;
                }
                else
                {
                    // A 0x82 frame leaves every field from an earlier parse in place.
                    success = false;
                }


                return true;
            }

            return false;
        }

        public override String ToString()
        {
            return "";

        }
    }
}
