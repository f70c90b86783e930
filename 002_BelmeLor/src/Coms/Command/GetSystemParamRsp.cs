/*
 * Parses the 14-byte reply to GetSystemParamCmd into vehicle and wheel limits, default alert
 * levels and a buffer size. A frame passed to FromBytes must pass length, status, command-ID and
 * CRC checks to be accepted, and its status byte decides whether the fields are filled. ToString
 * and the read-only properties then expose the values.
 */
namespace BelmeLor.Coms.Command
{
    public class GetSystemParamRsp : ComResponse
    {
        /// <summary>
        /// rlen is the only frame length FromBytes accepts, and the constructor copies it and tout
        /// into the inherited rlength and timeout fields.
        /// </summary>
        private const byte rlen = 14;
        private const int tout = 500;

        private byte maxVehicles;
        private byte maxWheels;
        private byte defHiPressureAlertLvlOne;
        private byte defHiPressureAlertLvlTwo;
        private byte defLoPressureAlertLvlOne;
        private byte defLoPressureAlertLvlTwo;
        private byte defHiTemperatureAlertLvlOne;
        private byte defHiTemperatureAlertLvlTwo;
        private byte rxBufferSize;

        public GetSystemParamRsp()
        {
            this.timeout = tout;
            this.rlength = rlen;
        }

        /// <summary>
        /// Returns true for any complete, CRC-valid reply to this command, whatever its status, and
        /// false otherwise. Status 0x81 sets success and fills the fields, while 0x82 clears
        /// success and keeps any earlier values. For example, a 14-byte frame starting 0x82 with
        /// the right ID and a valid CRC yields true with success false.
        /// </summary>
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            // The checks run in order: length exactly 14, status 0x81 or 0x82, byte 1 equal to
            // GetSystemParamCmd.Command, then the CRC stored in bytes 12-13 with seed 0xFFFF.
            if(len == rlen)
                if(data[0] == 0x81 || data[0] == 0x82)
                    if(data[1] == GetSystemParamCmd.Command)
                        if (DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, 12), 0xFFFF))
                    {
                        if (data[0] == 0x81)
                        {
                            this.success = true;
                            maxVehicles = data[2];
                            maxWheels = data[3];
                            defHiPressureAlertLvlOne = data[4];
                            defHiPressureAlertLvlTwo = data[5];
                            defLoPressureAlertLvlOne = data[6];
                            defLoPressureAlertLvlTwo = data[7];
                            defHiTemperatureAlertLvlOne = data[8];
                            defHiTemperatureAlertLvlTwo = data[9];
                            // Byte 10 is skipped, and the buffer size comes from byte 11.
                            rxBufferSize = data[11];
                        }
                        else
                        {
                            this.success = false;
                        }
                        return true;
                    }

            return false;
        }

        public override string ToString()
        {
            // An unsuccessful or unparsed reply yields an empty string instead of zeros.
            if (success)
            {
                return "Max Vehicles : " + maxVehicles.ToString() +
                    "\r\nMax Wheels : " + maxWheels.ToString() +
                    "\r\nDefault High Pressure Alert Level One : " + defHiPressureAlertLvlOne.ToString() +
                    "\r\nDefault High Pressure Alert Level Twp : " + defHiPressureAlertLvlTwo.ToString() +
                    "\r\nDefault Low Pressure Alert Level One : " + defLoPressureAlertLvlOne.ToString() +
                    "\r\nDefault Low Pressure Alert Level Two : " + defLoPressureAlertLvlTwo.ToString() +
                    "\r\nDefault High Temperature Alert Level One : " + defHiTemperatureAlertLvlOne.ToString() +
                    "\r\nDefault High Temperature Alert Level Two : " + defHiTemperatureAlertLvlTwo.ToString() +
                    "\r\nTarget RX buffer size : " + rxBufferSize.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// These getters return 0 before any successful parse and keep earlier values after a 0x82
        /// reply, so read success first.
        /// </summary>
        public byte MaxVehicles
        {
            get { return this.maxVehicles; }
        }
        public byte MaxWheels
        {
            get { return this.maxWheels; }
        }
        public byte DefHiPressureAlertLvlOne
        {
            get { return this.defHiPressureAlertLvlOne; }
        }
        public byte DefHiPressureAlertLvlTwo
        {
            get { return this.defHiPressureAlertLvlTwo; }
        }
        public byte DefLoPressureAlertLvlOne
        {
            get { return this.defLoPressureAlertLvlOne; }
        }
        public byte DefLoPressureAlertLvlTwo
        {
            get { return this.defLoPressureAlertLvlTwo; }
        }
        public byte DefHiTemperatureAlertLvlOne
        {
            get { return this.defHiTemperatureAlertLvlOne; }
        }
        public byte DefHiTemperatureAlertLvlTwo
        {
            get { return this.defHiTemperatureAlertLvlTwo; }
        }
        public byte RxBufferSize
        {
            get { return this.rxBufferSize; }
        }
    }
}
