/*
 * Parses the five-byte reply to GetSessionCmd: status, echoed ID, one session flag byte and a CRC.
 * FromBytes returns false for a malformed frame. For a well-formed one it sets success from the
 * status and, only on OK, records whether the flag is set; Session and ToString expose that
 * result.
 */
namespace BelmeLor.Coms.Command
{
    public class GetSessionRsp : ComResponse
    {
        private const byte rlen = 5;
        private const int tout = 500;

        /// <summary>
        /// Stays false until an OK reply is parsed; a not-OK reply leaves the previous value.
        /// </summary>
        private bool session = false;

        public GetSessionRsp()
        {
            timeout = tout;
            rlength = rlen;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len != rlen)
                return false;

            if(data[0]!=DataConv.rspROK && data[0]!=DataConv.rspRNOK)
                return false;

            if (data[1] != GetSessionCmd.Command)
                return false;

            ushort crc = DataConv.Byte2Short(ref data, len - 2);
            if (!DataConv.checkCRC(ref data, len - 2, crc, DataConv.rInitialCRC))
            {
                return false;
            }

            if (data[0] == DataConv.rspROK)
            {
                success = true;
                // Any nonzero byte counts as an open session, e.g. 0x02 gives true.
                if (data[2] == 0)
                {
                    session = false;
                }
                else
                {
                    session = true;
                }
            }
            else
            {
                success = false;
            }

            return true;
        }

        public bool Session
        {
            get { return session; }
        }

       public override string ToString()
        {
            // A failed or unparsed reply yields empty text.
            if(success==false)
                return "";

            return "Session : " + session;
        }
    }
}
