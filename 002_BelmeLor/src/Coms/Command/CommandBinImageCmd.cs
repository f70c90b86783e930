/*
 * Builds the 6-byte frame for a bin-image operation. The frame holds 0x17, the command id, the
 * image selector, the operation and a CRC. A single generic reply with a 10000 timeout is
 * expected.
 */
namespace BelmeLor.Coms.Command
{
    public class CommandBinImageCmd : ComCommand
    {
        private static readonly byte cmdID = 0xA2; // 162d

        public enum BinImageCommand
        {
            BINIMAGE_ERASE,
            BINIMAGE_VERIFY,
            BINIMAGE_PROGRAM
        }

        int imageSelect;
        BinImageCommand imageCommand;

        public CommandBinImageCmd(int select, BinImageCommand imgCommand)
        {
            imageSelect = select;
            imageCommand = imgCommand;

            m_response = new GenericRsp(10000, cmdID);
        }

        public override byte[] Data()
        {
            byte[] buffer = new byte[6]{ (byte)0x17, cmdID, 0x00, 0x00, (byte)0x00, (byte)0x00 };

            // Both values are truncated to one byte, so a selector of 256 is sent as 0; the enum
            // goes out as 0, 1 or 2.
            buffer[2] = (byte)imageSelect;
            buffer[3] = (byte)imageCommand;

            // CRC seeded with 0xFFFF over the first 4 bytes, stored in the last two.
            ushort crc = DataConv.calcCRC(ref buffer, 0, buffer.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref buffer, buffer.Length - 2);

            return buffer;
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
                return "Command Bin Image [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
