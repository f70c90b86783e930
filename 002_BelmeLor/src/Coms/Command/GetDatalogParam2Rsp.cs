/*
 * Parses the 32-byte reply to the datalog parameter command into log counters, a pointer, a
 * start/end time range, the interval, per-packet settings and a generation time. FromBytes accepts
 * a frame only when its length is exact, its first byte is 0x81 or 0x82, its second byte is
 * GetDatalogParamCmd.Command and its trailing CRC matches. It returns true for both first bytes,
 * but only 0x81 fills the fields and sets success. The constructor's bcd flag selects the decoder
 * for the start and end times.
 */
using System;

using BelmeLor;

namespace BelmeLor.Coms.Command
{
    public class GetDatalogParam2Rsp : ComResponse
    {
        /// <summary>
        /// Expected frame length; the last two bytes hold the CRC.
        /// </summary>
        private static readonly byte rlen = 32;
        private static readonly int tout = 500;

        private UInt32 logCount;
        private UInt32 maxLogs;
        private UInt32 datalogPtr;
        private DateTime startTime;
        private DateTime endTime;
        int logInterval;
        byte logsperpacket;
        byte packetCRC;
        DateTime logGen;
        private bool usebcd;

        public GetDatalogParam2Rsp(bool bcd)
        {
            timeout = tout;
            rlength = rlen;
            usebcd = bcd;
        }

        public override bool FromBytes(ref byte[] data, int len,ComLink link)
        {
            // The CRC is computed over the first len-2 bytes and compared with the 16-bit value
            // read from the final two. Because && short-circuits, the length check runs before any
            // byte is read.
            if ((len == rlength) && ((data[0] == 0x81) || (data[0] == 0x82)) &&
                (data[1] == GetDatalogParamCmd.Command) && DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2)))
            {
                // A 0x82 frame is consumed, but it leaves success false and all fields as they
                // were.
                if(data [0] == 0x81)
                {
                    // Layout: 32-bit values at offsets 2, 6 and 10, start and end at 14 and 18,
                    // the interval code at 22, the per-packet count at 23, the packet CRC byte at
                    // 24 and the generation time at 25–28. Byte 29 is not read.
                    logCount = DataConv.Byte2Long(ref data, 2);
                    maxLogs = DataConv.Byte2Long(ref data, 6);
                    datalogPtr = DataConv.Byte2Long(ref data, 10);

                    logInterval = DataConv.IntervalD2H(data[22]);
                    logsperpacket = data[23];

                    packetCRC = data[24];

                    // If either date fails to convert, both fall back to NULL_TIME, so a bad start
                    // also discards a good end.
                    try
                    {
                        if(usebcd)
                        {
                            startTime = DataConv.BinaryToDate(DataConv.Byte2Long(ref data, 14));
                            endTime = DataConv.BinaryToDate(DataConv.Byte2Long(ref data, 18));
                        }
                        else
                        {
                            startTime = DataConv.RTCD2H(DataConv.Byte2Long(ref data, 14));
                            endTime = DataConv.RTCD2H(DataConv.Byte2Long(ref data, 18));
                        }
                    }
                    catch(Exception)
                    {
                        startTime = DataConv.NULL_TIME;
                        endTime = DataConv.NULL_TIME;
                    }

                    try
                    {
                        // The generation time always uses BinaryToDate, whatever the bcd flag
                        // says.
                        logGen = DataConv.BinaryToDate(DataConv.Byte2Long(ref data, 25));
                    }
                    catch(Exception)
                    {
                        logGen = DataConv.NULL_TIME;
                    }

                    success = true;
                }
                else
                {
                    success = false;
                }

                return true;
            }

            return false;
        }


        public UInt32 LogCount
        {
            get { return logCount; }
        }

        public UInt32 MaxLogs
        {
            get { return maxLogs; }
        }

        public UInt32 DataLogPtr
        {
            get { return datalogPtr; }
        }

        public DateTime StartTime
        {
            get { return startTime; }
        }

        public DateTime EndTime
        {
            get { return endTime; }
        }

        public int LogInterval
        {
            get { return logInterval;  }
        }

        public byte LogsPerPacket
        {
            get { return logsperpacket; }
        }

        public byte PacketCRC
        {
            get { return packetCRC; }
        }

        public DateTime LogGen
        {
            get { return logGen; }
        }

        public override String ToString()
        {
            return "";

        }
    }
}
