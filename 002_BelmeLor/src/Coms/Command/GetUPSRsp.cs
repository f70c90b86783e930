using System;
using BelmeLor;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// A 63-byte frame. Byte 0 is 0x81 for data or 0x82 for a failure reply, byte 1 is the command,
    /// and the CRC is in bytes 61 and 62.
    /// </summary>
    public class GetUPSRsp : ComResponse
    {
        /// <summary>
        /// Response length of the UPS command.
        /// </summary>
        private const byte rlen = 63;   // This is the version with ignition timeout hours
        /// <summary>
        /// Timeout of the UPS command.
        /// </summary> 
        private const int tout = 500; 

        // UPS
        // 0 = Unknown
        // 1 = BelmeLor
        // 2 = PB 12V
        // 3 = PB 24V
        public enum UPSTypeEnum
        {
            Unknown = 0,
            BelmeLor,
            Pb12V,
            Pb24V,
        };

        // 0 = unknown
        // 1 = OK
        // 2 = Failed
        // 3 = Capacity
        public enum UPSHealthEnum
        {
            Unknown = 0,
            OK,
            Failed,
            Capacity,
        };

        // 0 = Disabled
        // 1 = Unknown
        // 2 = Charging
        // 3 = DischargingOK
        // 4 = DischargingLow
        // 5 = DischargingCritical
        public enum UPSStatusEnum
        {
            Disabled = 0,
            Unknown,
            Charging,
            DischargingOk,
            DischargingLow,
            DischargingCritical,
        };

        private byte upsType;   // 0 = unknown, 1 = belmelor, 2 = PB 12V, 3 = PB 24V
        private byte upsHealth; // 0 = unknown, 1 = ok, 2 = really bad
        private byte upsStatus; // 0 = disabled, 1 = unknown, 2 = charging, 3 = discharging ok, 4 = discharging low, 5 = discharging critical
        private UInt16 voltageMv;
        private UInt32 dischargeETotalmASeconds;        // Total amount of usable energy discharged since last ResetUPSEnergy
        private UInt32 dischargeTimeTotalSeconds;       // Total number of seconds spent in all modes below. 
                                                        // Total number of seconds with a load attached. 
                                                        // (this number should be the same as Discharge Time Average * Total Discharge cycles)
        private UInt32 dischargeTimeTotalAbove50CSeconds;   // Total number of seconds spent above 50C
        private UInt32 dischargeCyclesTotal;    // Total number of battery/UPS power cycles (when the power to the TMS is at least 30 seconds)
        private UInt32 dischargeTimeSeconds;    // Total number of seconds spent in current (last) power cycle
        private UInt32 dischargeEnergymASeconds;    // Amount of energy (not limited to usable) that was discharged
        private UInt32 dischargeTimeAverageSeconds;     // Average discharge time (based on Total Discharge Time)
        private UInt32 chargeTimeTotalSeconds;          // Total number of seconds charged (on both truck power and battery backup)
        private UInt32 chargeTimeTotalAbove50CSeconds; // Total number of seconds spent above 50C

        private byte upsFailOutCount;   /// The number of unsuccessful power on resets
        private byte upsFailCapCount;   /// The number of complete dischargings in the current cycle without reaching shutdown
        private DateTime upsResetTime; // The date/time of last reset/initialization. Most likely due to alarm clock drift.

        private byte fullChargeTimeHours;
        private byte ignitionTimeoutHours;

        /// <summary>
        /// These return raw bytes; cast them to UPSTypeEnum, UPSHealthEnum and UPSStatusEnum, whose
        /// values match the byte codes.
        /// </summary>
        public byte UPSType { get { return upsType; } }
        public byte UPSHealth { get { return upsHealth; } }
        public byte UPSStatus { get { return upsStatus; } }
        public UInt16 VoltageMV { get { return voltageMv; } }
        public byte ChargeTimeoutHours { get { return fullChargeTimeHours; } }
        public byte InitiontimeoutHours { get { return ignitionTimeoutHours; } }

        public GetUPSRsp()
        {
            this.timeout = tout;
            this.rlength = rlen;
        }

        /// <summary>
        /// Returns true for any frame with a valid CRC. A 0x82 reply sets success to false and
        /// keeps the earlier field values.
        /// </summary>
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            
            if (len == rlength)
            {
                if (data[0] == 0x81 || data[0] == 0x82)
                {
                    //Check command
                    if (data[1] == GetUPSCmd.Command)
                    {
                        //Check CRC
                        if (DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2)))
                        {
                            if (data[0] == 0x81)
                            {
                                // Byte 2 is not read. Decoding starts with the type at byte 3.
                                upsType   = data[3];
                                upsHealth = data[4];
                                upsStatus = data[5];
                                voltageMv = DataConv.Byte2Short(ref data, 6);
                                // Nine 4-byte counters follow back to back, at offsets 8, 12, 16,
                                // and so on up to 40, with each field ending where the next
                                // begins.
                                dischargeETotalmASeconds = DataConv.Byte2Long(ref data,8);
                                dischargeTimeTotalSeconds = DataConv.Byte2Long(ref data,12);
                                dischargeTimeTotalAbove50CSeconds = DataConv.Byte2Long(ref data,16);
                                dischargeCyclesTotal      = DataConv.Byte2Long(ref data,20);
                                dischargeTimeSeconds      = DataConv.Byte2Long(ref data,24);
                                dischargeEnergymASeconds  = DataConv.Byte2Long(ref data,28);
                                dischargeTimeAverageSeconds = DataConv.Byte2Long(ref data,32);
                                chargeTimeTotalSeconds    = DataConv.Byte2Long(ref data,36);
                                chargeTimeTotalAbove50CSeconds = DataConv.Byte2Long(ref data, 40);
                                this.upsFailOutCount = data[44];
                                this.upsFailCapCount = data[45];
                                // The reset time is a 4-byte value at bytes 46 to 49, converted to
                                // a date.
                                this.upsResetTime = DataConv.BinaryToDate(DataConv.Byte2Long(ref data, 46));
                                this.fullChargeTimeHours = data[50];
                                // Bytes 52 to 60 are not decoded.
                                this.ignitionTimeoutHours = data[51];
                                
                                this.success = true;
                            }
                            else this.success = false;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public override string ToString()
        {
            return "";
        }
    }
}
