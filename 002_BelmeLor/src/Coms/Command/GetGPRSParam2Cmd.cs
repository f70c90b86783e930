/*
 * Builds the Get GPRS Param 2 request frame and attaches a GetGPRSParam2Rsp to decode the reply.
 * The frame is the command source byte, then command byte 0x68, then a CRC seeded with 0xFFFF.
 */
namespace BelmeLor.Coms.Command
{
    public class GetGPRSParam2Cmd : ComCommand
    {
        private static readonly byte cmdID = MessageDefs.Gen3.cmd_GET_GPRS_PARAM;


        public GetGPRSParam2Cmd()
        {
            m_response = new GetGPRSParam2Rsp();
        }
        public override byte[] Data()
        {
            byte[] payload = new byte[4];
            payload[0] = MessageDefs.id_SOURCE_COMMAND;
            payload[1] = cmdID;
            // The CRC covers bytes 0 and 1 and is written into bytes 2 and 3; both offsets follow
            // from the array length.
            ushort crc = DataConv.calcCRC(ref payload, 0,
                payload.Length - 2, 0xFFFF);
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
                return "Get GPRS Param 2 [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
