/*
 * Holds two parameterless requests, system status (0x3B) and GPRS/cellular parameters (0x68). Each
 * sends the same four-byte frame of 0x17, command id and CRC, and creates its own response parser
 * for the reply.
 */
namespace BelmeLor.Coms.Command
{
    public class GetSystemStatusCmd : ComCommand
    {
        static readonly byte cmdID = 0x3B;

        public GetSystemStatusCmd()
        {
            m_response = new GetSystemStatusRsp();
        }

        public override byte[] Data()
        {
            byte[] cmd = { 0x17, cmdID, 0, 0 };
            // The CRC is taken over the first two bytes and written into the last two, so the
            // frame sent for 0x3B is 0x17, 0x3B, then the two CRC bytes.
            ushort c = DataConv.calcCRC(ref cmd, 0, cmd.Length - 2, 0xFFFF);
            DataConv.Short2Byte(c, ref cmd, cmd.Length - 2);
            return cmd;
        }

        public static byte Command
        {
            get { return cmdID; }
        }

        public override string Name
        {
            get { return "Get System Status [0x" + cmdID.ToString("X2") + "]"; }
        }

    }

    public class GetGPRSParamCmd : ComCommand
    {
        static readonly byte cmdID = 0x68;

        public GetGPRSParamCmd()
        {
            m_response = new GetGPRSParamRsp();
        }

        public override byte[] Data()
        {
            byte[] cmd = { 0x17, cmdID, 0, 0 };
            ushort c = DataConv.calcCRC(ref cmd, 0, cmd.Length - 2, 0xFFFF);
            DataConv.Short2Byte(c, ref cmd, cmd.Length - 2);
            return cmd;
        }

        public static byte Command
        {
            get { return cmdID; }

        }

        public override string Name
        {
            get { return "Get GPRS/Cellular Parameters [0x" + cmdID.ToString("X2") + "]"; }
        }
    }
}
