using System;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// A 15-byte frame. Byte 0 is 0x81 or 0x82, byte 1 is the command, bytes 2 to 9 hold wheel
    /// data, and the last two bytes hold the CRC over the first 13.
    /// </summary>
    public class GetRTData2Rsp : ComResponse
    {
        /// <summary>
        /// Response length of the RTD command.
        /// </summary>
        private const byte rlen = 15;
        /// <summary>
        /// Timeout of the RTD command.
        /// </summary> 
        private const int tout = 500; 

        [Flags]
        public enum ALERT_STATUS : int
        {
            /// <summary>
            /// The alert value is decoded from a single byte, so this bit 8 value never comes out
            /// of FromBytes here.
            /// </summary>
            PROTO_420_NO_ALERTS =0x0100, // this is the value of the alert from proto 420 for no alerts. Used to identify any old sensors
            ALERT_HPALERT   = 0x80,   //!< bit 7 High Pressure
            ALERT_HPLVL2    = 0x40,   //!< bit 6 >20 psi High Pressure
            ALERT_LPALERT   = 0x20,   //!< bit 5 Low Pressure
            ALERT_LPLVL2    = 0x10,   //!< bit 4 <20 psi Low Pressure
            ALERT_HTALERT   = 0x08,   //!< bit 3 High Temperature
            ALERT_HTLVL2    = 0x04,   //!< bit 2 >15 degC above High Temperature
            ALERT_RF        = 0x02,
            ALERT_SENSOR    = 0x01,
        };

        /// <summary>
        /// RTData struture.
        /// </summary> 
        public class WheelRTD
        {
            public byte press;
            public byte temp;
            public byte pressHi;
            public byte pressLo;
            public byte loBatt;
            public UInt16 txCount;

            public ALERT_STATUS alerts;
        }

        private WheelRTD wheelData;

        public GetRTData2Rsp()
        {
            this.timeout = tout;
            this.rlength = rlen;
            wheelData = new WheelRTD();
        }

        /// <summary>
        /// Returns true for any well-formed frame. Only 0x81 sets success and fills wheelData; 0x82
        /// leaves the previous values in place.
        /// </summary>
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            
            if (len == rlen)
            {
                if (data[0] == 0x81 || data[0] == 0x82)
                {
                    //Check command
                    if (data[1] == GetRTData2Cmd.Command)
                    {
                        //Check CRC
                        if (DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2)))
                        {
                            if (data[0] == 0x81)
                            {
                                wheelData.press = data[2];
                                wheelData.temp = data[3];
                                wheelData.loBatt = data[4];
                                // txCount comes from bytes 5 and 6, which is why pressHi starts at
                                // byte 7.
                                wheelData.txCount = DataConv.Byte2Short(ref data, 5);

                                wheelData.pressHi = data[7];
                                wheelData.pressLo = data[8];
                                
                                wheelData.alerts = (ALERT_STATUS) data[9];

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
            if (success)
            {
                return "";
            }

            return "";
        }

        public WheelRTD getWheelRTD
        {
            get { return wheelData; }
        }
    }
}
