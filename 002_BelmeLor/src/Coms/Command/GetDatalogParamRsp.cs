/*
 * Parses the 15-byte reply to GET_DATALOG_PARAM and holds the datalogger counters it carries, for
 * the caller to read after an exchange. FromBytes accepts a frame only if its length, echoed
 * command ID and trailing CRC all match, and then decides success from the first byte. The
 * constructor sets the base class's timeout and expected length, so the link reads exactly this
 * many bytes.
 */
using System;
using System.Windows.Forms;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// 0x81 GET_DATALOG_PARAM_RSP Response
    /// 
    /// In response to 0x28 GET_DATALOG_PARAM
    /// </summary>
    public class GetDatalogParamRsp : ComResponse
    {
        const byte rlen = 15;
        const int  tout = 500;

        UInt32 logCount;
        UInt32 maxLogs;
        int logInterval;
        byte logsperpacket;

        public GetDatalogParamRsp()            
        {
            timeout = tout;
            rlength = rlen;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            // Returning true means the frame was recognised, even when it reports failure. False
            // means it is not a valid reply to this command, and nothing is changed.
            if (len == rlen && (data[0] == 0x81 || data[0] == 0x82) && data[1] == GetDatalogParamCmd.Command
                 && DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xffff))
            {
                if (data[0] == 0x81)    // Original firmware reports success incorrectly, reports the error as 0x82
                {
                    // Bytes 2-5 and 6-9 hold the two 32-bit counters, byte 10 an interval code
                    // converted by IntervalD2H, and byte 11 the logs-per-packet count. On an 0x82
                    // reply none of these fields change.
                    logCount = DataConv.Byte2Long(ref data, 2);
                    maxLogs = DataConv.Byte2Long(ref data, 6);
                    logInterval = DataConv.IntervalD2H(data[10]);
                    logsperpacket = data[11];

                    success = true;
                }
                else success = false;

                return true;
            }

            return false;
        }

        public UInt32 LogCount
        {
            get
            {
                return logCount;
            }
        }

        public UInt32 MaxLogs
        {
            get
            {
                return maxLogs;
            }
        }

        public int LogInterval
        {
            get
            {
                return logInterval;
            }
        }

        public  byte LogsPerPacket
        {
            get
            {
                return logsperpacket;
            }
        }



        public override string ToString()
        {
            if (success)
                return ("");
            else
                return ("");
        }
    }
}
