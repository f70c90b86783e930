/*
 * Builds the five-byte Set Session request (command 0x50), which starts or ends a session by
 * packing the start and restricted flags into one byte, with a GenericRsp for the reply.
 */
namespace BelmeLor.Coms.Command
{
    public class SetSessionCmd : ComCommand
    {
        private static readonly byte cmdID = MessageDefs.cmd_SET_SESSION;

        private bool iStart;
        private bool iRestricted;


        public SetSessionCmd(bool start, bool restricted)
        {
            iRestricted = restricted;
            m_response = new GenericRsp(200, cmdID);
            iStart = start;
        }
        public override byte[] Data()
        {
            byte[] payload = new byte[5];
            payload[0] = MessageDefs.id_SOURCE_COMMAND;
            payload[1] = cmdID;
            // Start plus restricted sends 1, start alone sends 2, and no start sends 0 whatever
            // the restricted flag is.
            payload[2] = (byte)(iStart ? (iRestricted ? 1 : 2) : 0);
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
                // Only the start flag shows, for example "Enter Session (False) [0x50]".
                return "Enter Session (" + iStart.ToString() + ") [0x" +
                    cmdID.ToString("X2") + "]";
            }
        }
    }
}
