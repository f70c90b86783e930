/*
 * Builds the five-byte request for command 0x21, which carries one user-mode byte and a CRC. It
 * expects a GenericRsp with a 200 timeout and a CRC check.
 */
namespace BelmeLor.Coms.Command
{
    public class SetUserModeCmd : ComCommand
    {
        private static readonly byte cmdID = 0x21;    // [33]

        private byte usermode;

        public SetUserModeCmd(int uMode)
        {
            m_response = new GenericRsp(200, cmdID);
            // The cast keeps only the low 8 bits, so 257 is sent as 1.
            usermode = (byte)uMode;
        }

        public override byte[] Data()
        {
            byte[] data;
            ushort crc;
           
            data = new byte[5] { 0x17, cmdID, usermode, 0x00, 0x00 };

            // The CRC covers the lead byte, the ID and the mode byte.
            crc = DataConv.calcCRC(ref data, 0, data.Length - 2, DataConv.rInitialCRC);
            DataConv.Short2Byte(crc, ref data, data.Length - 2);
            return data;
        }

        public static byte Command
        {
            get { return cmdID; }
        }


        public override string Name
        {
            get { return "Set User Mode [0x" + cmdID.ToString("X2") + "]"; }
        }
    }
}
