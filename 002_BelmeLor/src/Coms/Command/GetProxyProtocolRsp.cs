/*
 * Accepts the 6-byte proxy reply to GetProxyProtocolCmd: PROXY_RESPONSE header, matching command
 * byte, a 16-bit version at 2–3 and a CRC at 4–5. Any frame failing a check returns false and
 * leaves success and protocol as they were.
 */
using System;

namespace BelmeLor.Coms.Command
{
    public class GetProxyProtocolRsp : ComResponse
    {
        private static readonly byte rlen = 6;
        private static readonly int tout = 2000;
        private ushort protocol;

        public GetProxyProtocolRsp()
        {
            timeout = tout;
            rlength = rlen;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len == rlen)
                if (data[0] == MessageDefs.TSProxy.PROXY_RESPONSE)
                    if (data[1] == GetProxyProtocolCmd.Command)
                        if (DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2)))
                        {
                            // The reply has no status byte, so any frame that passes the checks
                            // counts as success.
                            success = true;
                            protocol = DataConv.Byte2Short(ref data, 2);
                            return true;
                        }

            return false;
        }

        public ushort Protocol
        {
            get { return protocol; }
        }

        public override String ToString()
        {
            // Reports the version only after a successful parse, and an empty string otherwise.
            if (success)
                return "Proxy Protocol Version : " + protocol.ToString();

            return "";
        }
    }
}
