/*
 * Parses the five-byte user mode reply: 0x81 or 0x82, the command id, one mode byte and a two-byte
 * CRC. A 0x81 reply stores the mode byte and sets success; a 0x82 reply is accepted with success
 * false.
 */
namespace BelmeLor.Coms.Command
{
    public class GetUserModeRsp : ComResponse
    {
        const byte rlen = 5;
        const int tout = 500;

        byte val;

        public GetUserModeRsp()
        {
            timeout = tout;
            rlength = rlen;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len == rlength &&
                (data[0] == 0x81 || data[0] == 0x82) &&
                data[1] == GetUserModeCmd.Command)
            {
                if (DataConv.checkCRC(ref data, len - 2,
                                      DataConv.Byte2Short(ref data, len - 2),
                                      0xFFFF))
                {
                    if (data[0] == 0x81)
                    {
                        success = true;
                        val = data[2];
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

        public override string ToString()
        {
            // Values 0–3 map to SETUP, BASIC, MONITOR and BLACK BOX. Any other value, or a failed
            // reply, reads as invalid.
            if (success)
                switch (val)
                {
                    case ((byte) 0) : return "User mode is SETUP";
                    case ((byte) 1) : return "User mode is BASIC";
                    case ((byte) 2) : return "User mode is MONITOR";
                    case ((byte) 3) : return "User mode is BLACK BOX";
                    default:
                        return "User mode is invalid";
                }
            else
                return "User mode is invalid";
        }

        /// <summary>
        /// Raw mode byte; it holds 0, the SETUP value, until a positive reply is parsed, so check
        /// success before trusting it.
        /// </summary>
        public byte UserMode
        { get { return val; } }
    }
}
