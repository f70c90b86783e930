
/*
 * Builds the command that turns alert notification from the display unit on or off, with a
 * GenericRsp bound to this command ID as the reply.
 */
namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Set the CM20 to notify the TS200 of Alert conditions detected by the display unit
    /// </summary>
    public class SetDisplayAlertNotifyCmd : ComCommand
    {
        private static readonly byte cmdID = 0x79;
        public static byte Command { get { return cmdID; } }

        private bool alertNotify;
        public SetDisplayAlertNotifyCmd(bool aNotify)
            : base()
        {
            // The response is a GenericRsp built with this command's ID, so the reply is checked
            // against 0x79.
            this.m_response = new GenericRsp(200, cmdID);
            alertNotify = aNotify;
        }

        public override byte[] Data()
        {
            byte[] d = new byte[5];

            d[0] = 0x17;
            d[1] = cmdID;
            // The single payload byte is 1 for true and 0 for false, followed by a CRC over bytes
            // 0 to 2 (seed 0xFFFF).
            d[2] = (byte)(alertNotify ? 1 : 0);

            ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref d, d.Length - 2);

            return d;
        }

        public override string Name { get { return "Set Display Alert Notification [0x" + cmdID.ToString("X2") + "]"; } }
    }
}
