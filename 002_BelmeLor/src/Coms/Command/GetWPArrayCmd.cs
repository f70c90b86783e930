/*
 * Builds the 12-byte GET_WPARRAY request carrying eight wheel-position bytes, and attaches a
 * GetWPArrayRsp built with the caller's protocol value.
 */
using System;
using System.Windows.Forms;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// 0x4b GET_WPARRAY_CMD Command.
    /// </summary>
    public class GetWPArrayCmd : ComCommand
    {
        static readonly byte cmdID = 0x4b;
        private byte[] wpos;

        public GetWPArrayCmd(byte[] wheelPos, int protocol)
        {
            // Keeps a reference to the caller's array, not a copy, so changes made before Data()
            // is called are sent. The array needs at least eight entries or Data() throws
            // IndexOutOfRangeException.
            wpos = wheelPos;
            m_response = new GetWPArrayRsp(protocol); 
        }

        public override byte[] Data()
        {
            byte[] data = new byte[12];

            data[0] = 0x17;					// Payload length 
            data[1] = cmdID;
            data[2] = wpos[0];
            data[3] = wpos[1];
            data[4] = wpos[2];
            data[5] = wpos[3];
            data[6] = wpos[4];
            data[7] = wpos[5];
            data[8] = wpos[6];
            data[9] = wpos[7];
          
            // Bytes 2-9 carry wpos[0] to wpos[7]. The CRC covers bytes 0-9 and is written to bytes
            // 10-11.
            UInt16 crc = DataConv.calcCRC(ref data, 0, data.Length - 2, 0xffff);
            DataConv.Short2Byte(crc, ref data, data.Length - 2);

            return data;
        }

        public static byte Command { get { return cmdID; } }

        public override string Name
        {
            get
            {
                return "Get Wheel Position Array [0x" + cmdID.ToString("X2") + "]";
            }
        }

    }
}
