namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Sets the unit's Bluetooth mode. Five bytes: lead byte, ID, mode byte, then the CRC over
    /// bytes 0-2 in bytes 3-4.
    /// </summary>
    public class SetBluetoothCmd : ComCommand
    {
        /// <summary>
        /// The mode byte as GetConfigMegaRsp reports it (byte 5) and UnitProperties.BluetoothMode
        /// keeps it; 0 is the radio on. Callers cast the stored value, so no value is named here.
        /// </summary>
        public enum BTMode
        {
        }

        private static readonly byte cmdID = MessageDefs.Gen3.cmd_SET_BTOOTH_PARAM;
        private byte mode;

        public SetBluetoothCmd(BTMode btmode)
        {
            m_response = new GenericRsp(500, cmdID);
            // Only the low byte of the mode is sent.
            this.mode = (byte)btmode;
        }
        public override byte[] Data()
        {
            byte[] payload = new byte[5];
            payload[0] = MessageDefs.id_SOURCE_COMMAND;
            payload[1] = cmdID;
            payload[2] = mode;
            ushort crc = DataConv.calcCRC(ref payload, 0,
                payload.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref payload, payload.Length - 2);
            return payload;
        }
        public static byte Command
        {
            get
            {
                return cmdID;
            }
        }
        public override string Name
        {
            get
            {
                return "Set Bluetooth Mode [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
