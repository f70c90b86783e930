/*
 * Builds the command that sets the proxy session state and reason, with ProxySessionRsp as the
 * expected reply. Callers can lengthen that reply's timeout through ResponseTimeoutOffset.
 */
namespace BelmeLor.Coms.Command
{
    public class ProxySessionCmd : ComCommand
    {
        private static readonly byte cmdID = 0x02;
        private byte iState;
        private byte iReason;

        public static byte Command { get { return cmdID; } }

        public ProxySessionCmd(MessageDefs.TSProxy.SESSION_STATE state, MessageDefs.TSProxy.SESSION_REASON reason)
            : base()
        {
            // The enum arguments are cast to byte, so only their low 8 bits reach the frame.
            iState = (byte)state;
            iReason = (byte)reason;
            this.m_response = new ProxySessionRsp();
        }

        public override byte[] Data()
        {
            // The frame is 6 bytes: 0x8C, the command ID, the state byte, the reason byte, and the
            // CRC over bytes 0 to 3 (seed 0xFFFF) in the last two bytes.
            byte[] d = new byte[6];

            d[0] = 0x8C;
            d[1] = cmdID;
            d[2] = iState;
            d[3] = iReason;
            ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2,0xFFFF);
            DataConv.Short2Byte(crc, ref d, d.Length - 2);
            return d;
        }
        /// <summary>
        /// Each set replaces m_response with a fresh ProxySessionRsp whose Timeout is its default
        /// plus the value. Repeated sets therefore do not add up; the last value wins.
        /// </summary>
        public int ResponseTimeoutOffset
        {
            set
            {
                ComResponse a = new ProxySessionRsp();
                a.Timeout = a.Timeout + value;
                this.m_response = a;
            }
        }
        public override string Name { get { return "Proxy Set Session [0x" + cmdID.ToString("X2") + "]"; } }
    }
}
