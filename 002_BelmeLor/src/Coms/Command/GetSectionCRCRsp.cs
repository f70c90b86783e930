namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Response frame, 6 bytes: [0] 0x81 ACK or 0x82 NAK, [1] command id, [2..3] section CRC,
    /// [4..5] frame CRC over bytes 0 to 3, seeded 0xFFFF.
    /// </summary>
    public class GetSectionCRCRsp : ComResponse
    {
        // command length
        private const byte rlen = 6;

        // timout for this command
        private const int tout = 5000;

        // responses
        private ushort crc;

        /// <summary>
        /// Setup command, timeout & attributes
        /// </summary>
        public GetSectionCRCRsp()
        {
            // Setup base class fields
            timeout = tout;
            rlength = rlen;
        }
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            // check base class requirements (length & ack/nak for expected command)
            if (len == 6 && (data[0] == 0x81 || data[0] == 0x82) && data[1] == GetSectionCRCCmd.Command
                && DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF) == true)
            {
                // check for ACK
                if (data[0] == 0x81)
                {
                    // On NAK this field is not written, so CRC keeps its earlier value.
                    crc = DataConv.Byte2Short(ref data, 2);
                    success = true;
                }
                else
                {
                    success = false;
                }

                // command recognised regardless of ACK/NAK status
                return true;
            }
            // Wrong length, id or frame CRC means the frame is not this command's reply.
            return false;
        }
        public override string ToString()
        {
            if (success == true)
            {
                return "" + "";
            }
            else
            {
                return "";
            }
        }

        public ushort CRC { get { return crc; } }
    }
}
