/*
 * Parses the reply to a forwarded command and copies out the result byte and the payload. The
 * expected length is 7 bytes of framing plus the forwarded command's own reply length.
 */
namespace BelmeLor.Coms.Command
{
    public class ProxyForwardRsp : ComResponse
    {
        const byte rlen = 7; // min len

        public ProxyForwardRsp(int cmdrlen, int cmdtout)
        {
            // For cmdrlen 10 the frame must be exactly 17 bytes: start byte, id, result, two
            // length bytes, 10 payload bytes and two CRC bytes.
            rlength = rlen + cmdrlen;
            timeout = cmdtout;
        }

        byte iResult;
        int iRLen;
        public byte[] ReturnPayload;

        public override bool FromBytes(ref byte[] data, int len,ComLink link)
        {
            if (len == rlength && data[0] == 0x69 && data[1] == ProxyForwardCmd.Command)
            {
                if (DataConv.checkCRC(ref data, len - 2,
                          DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
                {
                    success = true;
                    iResult = data[2];
                    iRLen = DataConv.Byte2Short(ref data, 3);
                    // ReturnPayload is only replaced when the length is nonzero, so a zero length
                    // leaves it as it was.
                    if (iRLen > 0)
                    {
                        ReturnPayload = new byte[iRLen];
                        System.Array.Copy(data, 5, ReturnPayload, 0, iRLen);
                    }
                    return true;
                }
            }

            return false;
        }

        public int ReturnLength
        {
            get { return iRLen;  }
        }

        public byte Result
        {
            get { return iResult; }
        }

        public override string ToString()
        {
            return "";
        }
    }
}
