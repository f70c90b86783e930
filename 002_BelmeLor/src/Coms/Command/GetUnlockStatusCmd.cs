
/*
 * Requests the unlock status of one feature, identified by a byte the caller supplies.
 * GetUnlockStatusRsp is set to receive the answer.
 */
namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Returns the unlock status of the given feature
    /// </summary>
    public class GetUnlockStatusCmd : ComCommand
    {
        private static readonly byte cmdID = 0x26;

        private byte Feature;
        public static byte Command { get { return cmdID; } }

        public GetUnlockStatusCmd(byte feature)
            : base()
        {
            this.Feature = feature;
            this.m_response = new GetUnlockStatusRsp();
        }

        public override byte[] Data()
        {
            // The frame is 5 bytes: the 0x17 lead byte, the command ID, the feature byte exactly
            // as given (its range is not checked here), and the CRC over bytes 0 to 2, with seed
            // 0xFFFF, in bytes 3 and 4.
            byte[] d = new byte[5];

            d[0] = 0x17;
            d[1] = cmdID;
            d[2] = this.Feature;

            ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref d, d.Length - 2);

            return d;
        }

        public override string Name { get { return "Get Unlock Status [0x" + cmdID.ToString("X2") + "]"; } }
    }
}
