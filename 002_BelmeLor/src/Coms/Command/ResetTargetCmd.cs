namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Asks the unit to reset, as the last step of a firmware update. The request is 4 bytes:
    /// source id, command, and a CRC over those two.
    /// </summary>
    public class ResetTargetCmd : ComCommand
    {
        private static readonly byte cmdID = MessageDefs.cmd_RESET_REQUEST;

        /// <summary>
        /// Units with a newer protocol acknowledge the request before they reset; older ones reset
        /// at once, so no reply is expected from them and the command completes once sent, as
        /// WriteBinImageCmd without ack does.
        /// </summary>
        public ResetTargetCmd(bool newProtocol)
        {
            if (newProtocol)
                m_response = new GenericRsp(500, cmdID);
            else
                m_response = null;
        }
        public override byte[] Data()
        {
            byte[] payload = new byte[4];
            payload[0] = MessageDefs.id_SOURCE_COMMAND;
            payload[1] = cmdID;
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
                return "Reset Target [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
