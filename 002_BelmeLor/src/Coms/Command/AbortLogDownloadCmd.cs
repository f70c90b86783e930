/*
 * Builds the four-byte request that aborts a log download and pairs it with a GenericRsp for the
 * same command id, flagged so it is not dropped on a parse error.
 */
namespace BelmeLor.Coms.Command
{
    public class AbortLogDownloadCmd : ComCommand
    {
        static readonly byte cmdID = 0x42;

        public AbortLogDownloadCmd()
        {
            m_response = new GenericRsp(500, cmdID) {DontDropOnParseError = true};
        }

        public override byte[] Data()
        {
            // Layout: start byte 0x17, command id, then two placeholder bytes that receive the CRC
            // of the first two.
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
            get { return "Abort log download [0x" + cmdID.ToString("X2") + "]"; }
        }
    }
}
