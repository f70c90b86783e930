namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// The request has no parameters. It is 4 bytes: source id, command, and a CRC over those two.
    /// GetIMSIRsp parses the reply.
    /// </summary>
    public class GetIMSICmd : ComCommand
    {
        private static readonly byte cmdID = MessageDefs.cmd_GET_IMSI;


        public GetIMSICmd()
        {
            m_response = new GetIMSIRsp();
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
                return "Get IMSI [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
