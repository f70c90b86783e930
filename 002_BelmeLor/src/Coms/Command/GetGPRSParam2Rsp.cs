/*
 * Decodes the device's 85-byte reply to GetGPRSParam2Cmd into APN name, user and password strings
 * plus roaming, billing-cycle, data-limit and data-usage values, which read-only properties
 * expose. FromBytes accepts a frame only if its length, status byte, echoed command byte and
 * trailing CRC all check out. The fields are filled only for an ACK (0x81); a NAK (0x82) is
 * accepted with success set false.
 */
namespace BelmeLor.Coms.Command
{
    public class GetGPRSParam2Rsp : ComResponse
    {
        /// <summary>
        /// Expected reply length: 2 header bytes, then three 24-byte strings, then the value bytes
        /// 74 to 78, with the 2-byte CRC in bytes 83 and 84.
        /// </summary>
        private const byte rlen = 85;
        private const int tout = 500;

        private string apnName;
        private string apnUser;
        private string apnPassword;
        private byte roam;
        private byte billCycle;
        private byte dataLimit;
        private ushort dataUsage;


        public GetGPRSParam2Rsp()
        {
            timeout = tout;
            rlength = rlen;
        }
        /// <summary>
        /// Returns false, leaving earlier field values in place, for a wrong length, a status byte
        /// other than 0x81 or 0x82, a different command byte or a CRC mismatch. Returning true
        /// means the frame was this command's reply, and success then tells an ACK from a NAK.
        /// </summary>
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len == rlength)
            {
                if (data[0] == 0x81 || data[0] == 0x82)
                {
                    if (data[1] == GetGPRSParam2Cmd.Command)
                    {
                        if (DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
                        {
                            if (data[0] == 0x81)
                            {
                                this.apnName = DataConv.ArrayToString(ref data, 2, 24, false);
                                this.apnUser = DataConv.ArrayToString(ref data, 26, 24, false);
                                this.apnPassword = DataConv.ArrayToString(ref data, 50, 24, false);

                                this.roam = data[74];
                                this.billCycle = data[75];
                                this.dataLimit = data[76];
                                // Data usage is a 16-bit value read from bytes 77 and 78.
                                this.dataUsage = DataConv.Byte2Short(ref data, 77);

                                this.success = true;
                            }
                            else
                            {
                                this.success = false;
                            }
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public string ApnName
        {
            get
            {
                return apnName;
            }
        }
        public string ApnUser
        {
            get
            {
                return apnUser;
            }
        }
        public string ApnPassword
        {
            get
            {
                return apnPassword;
            }
        }
        public byte Roam
        {
            get
            {
                return roam;
            }
        }
        public byte BillCycle
        {
            get
            {
                return billCycle;
            }
        }
        public byte DataLimit
        {
            get
            {
                return dataLimit;
            }
        }
        public ushort DataUsage
        {
            get
            {
                return dataUsage;
            }
        }

        public override string ToString()
        {
            if (success) return "";
            else return "";
        }
    }
}
