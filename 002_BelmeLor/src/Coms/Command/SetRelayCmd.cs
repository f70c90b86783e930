/*
 * Builds the five-byte Set Relay request, which carries one mode byte under command 0xAB (the same
 * id byte SetRelayModeCmd sends), with a GenericRsp to match the reply.
 */
namespace BelmeLor.Coms.Command
{
    public class SetRelayCmd : ComCommand
    {
        private static readonly byte cmdID = MessageDefs.cmd_SET_RELAYPARAM;
        private byte mode;

        public SetRelayCmd(int relaymode)
        {
            m_response = new GenericRsp(200, cmdID);
            // In an unchecked context only the low byte of the int is kept, so 258 becomes 2.
            this.mode = (byte)relaymode;
        }
        public override byte[] Data()
        {
            byte[] payload = new byte[5];
            payload[0] = MessageDefs.id_SOURCE_COMMAND;
            payload[1] = cmdID;
            payload[2] = mode;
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
                return "Set Relay Mode[0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
