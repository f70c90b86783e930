/*
 * Sends up to eight wheel positions with their records in one 140-byte frame. The constructor
 * takes a window of the caller's arrays, and Data lays out the header, the eight position bytes
 * and eight 16-byte records, then appends a CRC.
 */
using System;

namespace BelmeLor.Coms.Command
{
    public class SetWPArrayCmd : ComCommand
    {
        private static readonly byte cmdID = 0x4C; // 76 decimal

        byte[] wheelPos = new byte[8];
        GetWPMegaRsp.WPData[] wheelInfo = new GetWPMegaRsp.WPData[8];


        /// <summary>
        /// Copies entries offset to offset+count-1; a count above 8 uses only the first eight.
        /// Example: offset 8 and count 3 fill slots 0 to 2 from wpos[8..10] and winfo[8..10]. Slots
        /// 3 to 7 get position 0xFF and a fresh WPData. The caller's arrays must reach
        /// offset+count, or indexing throws.
        /// </summary>
        public SetWPArrayCmd(ref byte[] wpos, ref GetWPMegaRsp.WPData[] winfo, int offset, int count )
        {
            m_response = new GenericRsp(500, cmdID);

            for (int i = 0; i < 8; i++)
            {
                wheelInfo[i] = new GetWPMegaRsp.WPData();

                if (i < count)
                {
                    wheelPos[i] = wpos[offset + i];
                    wheelInfo[i] = winfo[offset + i];
                }
                else
                {
                    wheelPos[i] = 0xFF;
                }
            }
        }

        public override byte[] Data()
        {
            byte[] buffer = new byte[140];

            Array.Clear(buffer, 0, buffer.Length);

            buffer[0] = 0x17; // 23 -- Protocol version
            buffer[1] = cmdID;

            // Records start after the 2 header bytes and 8 position bytes. Eight records of 16
            // bytes end at 138, leaving bytes 138 and 139 for the CRC.
            int bpos = 10;

            for (int i = 0; i < 8; i++)
            {
                buffer[2 + i] = wheelPos[i];

                wheelInfo[i].ToRecord(ref buffer, bpos);
                bpos += 16;
            }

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
                return "Set Wheel Position Mega [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
