/*
 * Builds the four-byte GET_TUNNEL_STATE request and attaches a GetTunnelStateRsp, which reads the
 * proxy session state from the reply.
 */
namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// 0x06 GET_TUNNEL_STATE Command 
    /// 
    /// Get proxy tunneling state
    /// 
    /// </summary>
    public class GetTunnelStateCmd : ComCommand
    {
        static readonly byte cmdID = 0x06;

        public GetTunnelStateCmd()
        {
            m_response = new GetTunnelStateRsp();
        }


        public override byte[] Data()
        {
            byte[] data = new byte[4];
            // Unlike the other commands in this set, the first byte here is 0x8c rather than 0x17.
            // It is covered by the CRC, so changing it also changes bytes 2-3.
            data[0] = 0x8c;                 // Payload length 
            data[1] = cmdID;

            ushort crc = DataConv.calcCRC(ref data, 0, data.Length - 2, 0xffff);
            DataConv.Short2Byte(crc, ref data, data.Length - 2);

            return data;
        }

        public static byte Command { get { return cmdID; } }

        public override string Name
        {
            get
            {
                return "Get Proxy Tunnel State [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
