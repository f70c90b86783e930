/*
 * Builds the 5-byte frame that sets the auxiliary mode. The frame holds 0x17, the command id, the
 * mode byte and a CRC over those three bytes. A generic reply with a 500 timeout is expected.
 */
using System;


namespace BelmeLor.Coms.Command
{
    public class SetAUXModeCmd : ComCommand
    {
        private static readonly byte cmdID = 0x94;

        byte auxMode;

        public SetAUXModeCmd(byte mode)
        {
            m_response = new GenericRsp(500, cmdID);

            auxMode = mode;
        }

        public override byte[] Data()
        {
            byte[] buffer = new byte[5];

            Array.Clear(buffer, 0, buffer.Length);

            buffer[0] = 0x17; // Protocol version
            buffer[1] = cmdID;
            buffer[2] = auxMode;

            // Bytes 3 and 4 stay zero until the CRC of bytes 0 to 2 overwrites them.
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
                return "Set Auxillary UART Mode [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
