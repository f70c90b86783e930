using System;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Log download for protocols below 0x2000, which take only the first record. LogDownload2Cmd
    /// is the form for newer units. The packets that follow are read with LogDownloadStub.
    /// </summary>
    public class LogDownloadCmd : ComCommand
    {
        private UInt32 first;

        public LogDownloadCmd(int start)
        {
            first = (UInt32)start;
            m_response = new GenericRsp(500, cmdID);
        }

        public override byte[] Data()
        {
            // 8 bytes: first record in 2–5, CRC 6–7.
            byte[] buf = new byte[8];

            buf[0] = MessageDefs.id_SOURCE_COMMAND;
            buf[1] = cmdID;

            DataConv.Long2Byte(first, ref buf, 2);

            UInt16 crc = DataConv.calcCRC(ref buf, 0, buf.Length - 2);
            DataConv.Short2Byte(crc, ref buf, buf.Length - 2);

            return buf;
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
                return "Log Download [0x" + cmdID.ToString("X2") + "]";
            }
        }

        private static readonly byte cmdID = MessageDefs.cmd_LOG_DOWNLOAD;
    }
}
