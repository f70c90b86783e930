using System;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// One datalog packet pushed by the unit after a log download command, laid out like a
    /// DownloadEventPacket: 0x40, the packet number at 1-2 (counting from 0 for each download
    /// command), logsPerPacket records of 16 bytes from 3, and a 2-byte check.
    /// </summary>
    public class LogDownloadPacket : ComResponse
    {
        private const int tout = 500;

        /// <summary>
        /// The size in bytes of a single log record
        /// </summary>
        private const int LogLength = 16;

        private byte[] iDest;
        private int iOffset;
        private bool iChecksum;
        private int iLogs;
        private ushort iPacketCount;

        /// <summary>
        /// The frame always carries logsPerPacket records; only the first packets records are
        /// copied into dest from offset, so a last, part-used packet does not overrun dest.
        /// checksum selects the 16-bit sum seeded 0 as the frame check, otherwise the CRC seeded
        /// 0xFFFF.
        /// </summary>
        public LogDownloadPacket(int logsPerPacket, ref byte[] dest, int offset, bool checksum, int packets)
        {
            timeout = tout;
            // 5 bytes of overhead plus the records, e.g. 8 logs per packet give 133 bytes.
            rlength = 5 + (logsPerPacket * LogLength);
            iDest = dest;
            iOffset = offset;
            iChecksum = checksum;
            iLogs = packets;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len != rlength) return false;

            if (data[0] != LogDownloadStub.Command) return false;

            ushort check = DataConv.Byte2Short(ref data, len - 2);
            if (iChecksum)
            {
                if (DataConv.checkSum16(ref data, len - 2, check, 0x00) == false)
                    return false;
            }
            else
            {
                if (DataConv.checkCRC(ref data, len - 2, check, 0xFFFF) == false)
                    return false;
            }

            iPacketCount = DataConv.Byte2Short(ref data, 1);
            // Records start at byte 3, after the header byte and the 2-byte packet number.
            Array.Copy(data, 3, iDest, iOffset, iLogs * LogLength);

            success = true;
            return true;
        }

        public override string ToString()
        {
            return "";
        }

        /// <summary>
        /// The packet number read from bytes 1 and 2.
        /// </summary>
        public ushort PacketCount
        {
            get { return iPacketCount; }
        }
    }
}
