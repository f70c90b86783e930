/*
 * Builds the 14-byte request frame that asks for event-log entries between two uint bounds, and
 * pairs it with a DownloadEventLogRsp that parses the reply.
 */
namespace BelmeLor.Coms.Command
{
    public class DownloadEventLogCmd : ComCommand
    {
        private static readonly byte cmdID = 0x41;

        private uint eStart;
        private uint eEnd;

        public DownloadEventLogCmd(uint eventStart, uint eventEnd)
        {
            this.eStart = eventStart;
            this.eEnd = eventEnd;
            this.m_response = new DownloadEventLogRsp();
        }

        public override byte[] Data()
        {
            
            // Layout: byte 0 is 0x17, byte 1 is the 0x41 ID, bytes 2-5 and 6-9 hold the two
            // bounds, bytes 10-11 stay zero, and bytes 12-13 take the CRC seeded with 0xFFFF.
            byte[] d = new byte[0x0E];
            d[0] = 0x17;
            d[1] = cmdID;
            DataConv.Long2Byte(eStart, ref d, 0x02);
            DataConv.Long2Byte(eEnd, ref d, 0x06);
            ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref d, d.Length - 2);
            return d;
        }

        public static byte Command
        {
            get
            {
                return DownloadEventLogCmd.cmdID;
            }
        }

        public override string Name
        {
            get
            {
                return "Download Event Log [0x" + DownloadEventLogCmd.cmdID.ToString("X2") + "]";
            }
        }

    }
}
