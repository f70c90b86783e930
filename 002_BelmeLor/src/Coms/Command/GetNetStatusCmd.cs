/*
 * Encodes the parameterless 0x8C network-status request and attaches a GetNetStatusRsp to parse
 * its reply.
 */
namespace BelmeLor.Coms.Command
{
    public class GetNetStatusCmd : ComCommand
    {
        private static readonly byte cmdID = 0x8C;

        public GetNetStatusCmd()
        {
            this.m_response = new GetNetStatusRsp();
        }

        public override byte[] Data()
        {
            // Four bytes: 0x17, the 0x8C ID, then the CRC in bytes 2-3, computed with length
            // argument 2 and seed 0xFFFF.
            byte[] d = new byte[0x04];
            d[0] = 0x17;
            d[1] = cmdID;
            ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref d, d.Length - 2);
            return d;
        }

        public static byte Command
        {
            get
            {
                return GetNetStatusCmd.cmdID;
            }
        }

        public override string Name
        {
            get
            {
                // Yields "Get Network Status Command [0x8C]", with the ID as two uppercase hex
                // digits.
                return "Get Network Status Command [0x" + GetNetStatusCmd.cmdID.ToString("X2") + "]";
            }
        }
    }
}
