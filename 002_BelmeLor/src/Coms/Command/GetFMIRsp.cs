/*
 * Parses the 43-byte reply to GetFMICmd after length, command id and CRC checks. A 0x81 start byte
 * marks a positive reply, whose 16 code bytes and 16 mask bytes are kept; 0x82 marks a negative
 * one.
 */
namespace BelmeLor.Coms.Command
{
    public class GetFMIRsp : ComResponse
    {
        const byte rlen = 43;
        const int tout = 500;

        byte[] codes, masks;

        public GetFMIRsp()
        {
            timeout = tout;
            rlength = rlen;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len == rlength &&
                (data[0] == 0x81 || data[0] == 0x82) &&
                data[1] == GetFMICmd.Command)
            {
                if (DataConv.checkCRC(ref data, len - 2,
                                      DataConv.Byte2Short(ref data, len - 2),
                                      0xFFFF))
                {
                    // Both 0x81 and 0x82 return true, meaning the frame belongs to this response;
                    // only success tells them apart.
                    if (data[0] == 0x81)
                    {
                        codes = DataConv.Byte2Array(ref data, 2, 16);
                        masks = DataConv.Byte2Array(ref data, 18, 16);
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stays null until a 0x81 reply has been parsed; a later 0x82 reply leaves the arrays as
        /// they were.
        /// </summary>
        public byte[] Codes
        { get { return codes; } }

        public byte[] Masks 
        { get { return masks; } }
     
        public override string ToString()
        {
            return success ? "" : "";
        }
    }
}
