
/*
 * Builds the request for connection status, which carries no parameters, and sets a
 * GetConnStatusRsp as m_response for the reply.
 */
namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Returns the connection status.
    /// </summary>
    public class GetConnStatusCmd : ComCommand
    {
        private static readonly byte cmdID = 0x99;
        public static byte Command { get { return cmdID; } }

        public GetConnStatusCmd()
            : base()
        {
            this.m_response = new GetConnStatusRsp();
        }

        public override byte[] Data()
        {
            // The frame is 4 bytes: the 0x17 lead byte, the command ID, and the CRC (seed 0xFFFF)
            // over those two bytes in the last two slots. There is no payload.
            byte[] d = new byte[4];

            d[0] = 0x17;
            d[1] = cmdID;

            ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref d, d.Length - 2);

            return d;
        }

        public override string Name { get { return "Get Connection Status [0x" + cmdID.ToString("X2") + "]"; } }
    }
}
