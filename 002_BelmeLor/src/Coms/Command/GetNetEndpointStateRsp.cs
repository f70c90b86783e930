/*
 * Decodes the 46-byte proxy reply to GetNetEndpointStateCmd. A frame is accepted on exact length,
 * the PROXY_RESPONSE header, a matching command byte and a valid CRC. success is then set whatever
 * the result status is. Session fields are filled only when ResponseStatus is SUCCESS; otherwise
 * they keep earlier values, and RemoteIP stays null on a fresh object.
 */
using System;


namespace BelmeLor.Coms.Command
{
    public class GetNetEndpointStateRsp : ComResponse
    {
        private static readonly byte rlen = 46;
        private static readonly int tout = 2000;

        public MessageDefs.TSProxy.RESULT ResponseStatus { get; private set; }
        public byte SessionState { get; private set; }
        public byte SessionReason { get; private set; }
        public ushort SessionOwner { get; private set; }
        public byte[] RemoteIP { get; private set; }
        public Int32 RemotePort { get; private set; }
        public DateTime ConnectionTime { get; private set; }
        public UInt64 BytesSent { get; private set; }
        public UInt64 BytesReceived { get; private set; }
        public UInt32 Timeouts { get; private set; }
        public UInt32 Flushes { get; private set; }
        public UInt16 Handle { get; private set; }

        public GetNetEndpointStateRsp()
        {
            timeout = tout;
            rlength = rlen;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            // The nested ifs act as one chained && condition; any mismatch falls through to return
            // false.
            if (len == rlen)
                if (data[0] == MessageDefs.TSProxy.PROXY_RESPONSE)
                    if(data[1] == GetNetEndpointStateCmd.Command)
                        if(DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2)))
                        {
                            // success only means a well-formed frame arrived; callers must check
                            // ResponseStatus for the proxy's own outcome.
                            success = true;

                            ResponseStatus = (MessageDefs.TSProxy.RESULT)(data[2]);

                            if (ResponseStatus == MessageDefs.TSProxy.RESULT.SUCCESS)
                            {
                                // Offsets: state 3, reason 4, owner 5–6 (byte 7 is not read), IP
                                // 8–11, port 12–13, connection time 14–17, sent 18–25, received
                                // 26–33, timeouts 34–37, flushes 38–41, handle 42–43, CRC 44–45.
                                SessionState = data[3];
                                SessionReason = data[4];
                                SessionOwner = DataConv.Byte2Short(ref data, 5);
                                RemoteIP = DataConv.Byte2Array(ref data, 8, 4);
                                // The unsigned 16-bit port is widened to Int32, so it ranges from
                                // 0 to 65535.
                                RemotePort = DataConv.Byte2Short(ref data, 12);
                                // Uses Y2KOToDate, unlike the date decoders in the other
                                // responses.
                                ConnectionTime = DataConv.Y2KOToDate(DataConv.Byte2Long(ref data, 14));
                                BytesSent = DataConv.Byte2LongLong(ref data, 18);
                                BytesReceived = DataConv.Byte2LongLong(ref data, 26);
                                Timeouts = DataConv.Byte2Long(ref data, 34);
                                Flushes = DataConv.Byte2Long(ref data, 38);
                                Handle = DataConv.Byte2Short(ref data, 42);
                            }

                            return true;
                        }
            
            return false;
        }

        public override String ToString()
        {
            return "";
        }
    }
}
