namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// The request has no parameters. It is 4 bytes: source id, command, and a CRC over those two.
    /// GetWheelGlobalParamRsp parses the reply.
    /// </summary>
    public class GetWheelGlobalParamCmd : ComCommand
    {
        private static readonly byte cmdID = MessageDefs.cmd_GET_WHEEL_GLOBAL_PARAM;


        public GetWheelGlobalParamCmd()
        {
            m_response = new GetWheelGlobalParamRsp();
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
                return "Get Wheel Global Param [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
