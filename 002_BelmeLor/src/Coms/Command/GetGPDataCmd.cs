namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Builds a 5-byte request: 0x17, the command id, the index, and then a 2-byte CRC over the
    /// first three bytes.
    /// </summary>
    public class GetGPDataCmd : ComCommand
    {
        private static readonly byte cmdID = 0x3E;

        private int iIdx;

        /// <summary>
        /// Read the GP data at the given index from the RTU.
        /// </summary>
        public GetGPDataCmd(int idx)
        {
            this.iIdx = idx;
            m_response = new GetGPDataRsp();
        }

        public override byte[] Data()
        {
            // The index is cut to one byte, so idx 256 is sent as 0.
            byte[] cmddata = { 0x17,    // msg length
                                 cmdID, // command id
                                 (byte) iIdx,   // idx
                                 0x00, 0x00 // place for CRC
                             };
            
            ushort crc = DataConv.calcCRC(ref cmddata, 0, cmddata.Length - 2);

            DataConv.Short2Byte(crc, ref cmddata, cmddata.Length - 2);

            return cmddata;
        }

        public static byte Command { get { return cmdID; } }

        public override string Name
        {
            get { return "Get GP Data [0x" + cmdID.ToString("X2") + "]"; }
        }
    }
}
