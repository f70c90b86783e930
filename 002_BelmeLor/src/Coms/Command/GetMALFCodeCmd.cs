/*
 * Builds the four-byte Get MALF Code request and pairs it with a GetMALFCodeRsp that decodes the
 * reply. The frame is the source byte, Gen3 command 0x60, then a CRC seeded with 0xFFFF in the
 * last two bytes.
 */
namespace BelmeLor.Coms.Command
{
    public class GetMALFCodeCmd : ComCommand
    {
        private static readonly byte cmdID = MessageDefs.Gen3.cmd_GET_MALF_CODE;


        public GetMALFCodeCmd()
        {
            m_response = new GetMALFCodeRsp();
        }
        public override byte[] Data()
        {
            byte[] payload = new byte[4];
            payload[0] = MessageDefs.id_SOURCE_COMMAND;
            payload[1] = cmdID;
            // Only bytes 0 and 1 are covered; the CRC fills bytes 2 and 3.
            ushort crc = DataConv.calcCRC(ref payload, 0, payload.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref payload, payload.Length - 2);
            return payload;
        }
        public static byte Command
        {
            get
            {
                return cmdID;
            }
        }
        public override string Name
        {
            get
            {
                return "Get MALF Code Command [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
