/*
 * Parses the 42-byte reply to GET_TUNNEL_STATE into four read-only properties describing the proxy
 * session. The constructor fixes the timeout and expected length for the link and gives every
 * property a defined value. Callers reading the properties after an unmatched exchange therefore
 * get zeros and an empty owner.
 */
using System;
using System.Windows.Forms;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// 0x69 GET_TUNNEL_STATE_RSP Response
    /// 
    /// In response to 0x06 GET_TUNNEL_STATE
    /// </summary>
    public class GetTunnelStateRsp : ComResponse
    {
        const byte rlen = 42;
        const int  tout = 2000;

        public GetTunnelStateRsp()            
        {
            timeout = tout;
            rlength = rlen;

            TargetID = 0;
            SessionState = 0;
            SessionReason = 0;
            SessionOwner = string.Empty;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            // Layout: 0x69 code, echoed command ID, 4-byte target ID, state byte, reason byte,
            // 32-byte owner text and 2-byte CRC, which adds up to 42. A mismatch returns false
            // without touching success or the properties.
            if (len == rlen && data[0] == 0x69 && data[1] == GetTunnelStateCmd.Command
                 && DataConv.checkCRC(ref data, len-2, DataConv.Byte2Short(ref data, len - 2), 0xffff))
            {
                success = true;
                TargetID = DataConv.Byte2Long(ref data, 2);
                SessionState = data[6];
                SessionReason = data[7];
                SessionOwner = DataConv.ArrayToString(ref data, 8, 32);

                return true;
            }

            return false;
        }

        public UInt32 TargetID
        {
            get;
            private set;
        }

        public byte SessionState
        {
            get;
            private set;
        }

        public byte SessionReason
        {
            get;
            private set;
        }

        public string SessionOwner
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return ("");
        }
    }
}
