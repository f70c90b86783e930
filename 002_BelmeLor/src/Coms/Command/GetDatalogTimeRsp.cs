/*
 * Parses the 8-byte reply to GetDatalogTimeCmd and exposes the 32-bit value it carries as Pointer.
 */
namespace BelmeLor.Coms.Command
{
    public class GetDatalogTimeRsp : ComResponse
    {
        private const byte rlen = 8;
        private const int tout = 500;

        uint pointer;

        public GetDatalogTimeRsp()
            : base()
        {
            timeout = tout;
            rlength = rlen;
        }


        /// <summary>
        /// A frame counts as this reply only when it is 8 bytes long, starts with 0x81 or 0x82,
        /// echoes the command id and its CRC over the first 6 bytes matches the trailing two. 0x81
        /// reads the value at offset 2 and sets success. 0x82 still returns true but with success
        /// false, and Pointer keeps its old value. Any other frame returns false.
        /// </summary>
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len == rlength)
            {
                if (data[0] == 0x81 || data[0] == 0x82)
                {
                    if (data[1] == GetDatalogTimeCmd.Command && DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
                    {
                        if (data[0] == 0x81)
                        {
                            pointer = DataConv.Byte2Long(ref data, 2);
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

        public uint Pointer
        {
            get
            {
                return pointer;
            }
        }

        public override string ToString()
        {
            return "";
        }
    }
}
