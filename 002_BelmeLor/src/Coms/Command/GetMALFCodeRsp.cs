namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Frame of 8 bytes: status, command echo, the 4-byte malfunction bitmask (MALF_CODES) at
    /// offset 2, and a 2-byte CRC.
    /// </summary>
    public class GetMALFCodeRsp : ComResponse
    {
        private const byte rlen = 8;
        private const int tout = 500;

        uint code;

        public GetMALFCodeRsp()
            : base()
        {
            timeout = tout;
            rlength = rlen;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len == rlength)
            {
                // 0x81 is success and 0x82 is failure. On failure, Code keeps its previous value.
                if (data[0] == 0x81 || data[0] == 0x82)
                {
                    if (data[1] == GetMALFCodeCmd.Command && DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
                    {
                        if (data[0] == 0x81)
                        {
                            code = DataConv.Byte2Long(ref data, 2);
                            success = true;
                        }
                        else
                        {
                            success = false;
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        public uint Code
        {
            get
            {
                return code;
            }
        }

        public override string ToString()
        {
            return "";
        }
    }
}
