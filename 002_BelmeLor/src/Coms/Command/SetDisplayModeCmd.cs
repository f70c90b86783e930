
/*
 * Builds the command that sets the indicator display mode, taking a one-byte mode followed by a
 * CRC. The reply is a GenericRsp bound to this command ID.
 */
namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Sets the indicator display mode for unit feedback of the receipt of sensor data packets
    /// </summary>
    public class SetDisplayModeCmd : ComCommand
    {
        private static readonly byte cmdID = 0x3D;
        public static byte Command { get { return cmdID; } }

        private byte displayMode;
        public SetDisplayModeCmd(int dMode)
            : base()
        {
            this.m_response = new GenericRsp(200, cmdID);
            // The int mode is cast to byte. Only its low 8 bits are kept; in an unchecked context,
            // 258 would be sent as 2.
            displayMode = (byte)dMode;
        }

        public override byte[] Data()
        {
            byte[] d = new byte[5];

            d[0] = 0x17;
            d[1] = cmdID;
            d[2] = displayMode;

            ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref d, d.Length - 2);

            return d;
        }

        public override string Name { get { return "Set Display Mode [0x" + cmdID.ToString("X2") + "]"; } }
    }
}
