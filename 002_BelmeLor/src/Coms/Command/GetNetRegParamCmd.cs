/*
 * Encodes the parameterless 0x66 request as a 5-byte frame and attaches a GetNetRegParamRsp to
 * parse the reply; Command exposes the ID as a static value and Name gives a readable label.
 */
namespace BelmeLor.Coms.Command
{
    public class GetNetRegParamCmd : ComCommand
    {
        private static readonly byte cmdID = 0x66;

        public GetNetRegParamCmd()
        {
            m_response = new GetNetRegParamRsp();
        }

        public override byte[] Data()
        {
            // Byte 2 stays zero, and the CRC, computed with length argument 3, fills bytes 3-4.
            byte[] d = new byte[0x05];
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
                return GetNetRegParamCmd.cmdID;
            }
        }

        public override string Name
        {
            get
            {
                return "Get Network Registration Parameters [0x" + GetNetRegParamCmd.cmdID.ToString("X2") + "]";
            }
        }
    }
}
