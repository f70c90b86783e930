using System;

namespace BelmeLor.Coms.Command
{
    public class SetWPArrayCmd : ComCommand
    {
        private static readonly byte cmdID = 0x4C; // 76 decimal

        byte[] wheelPos = new byte[8];
        GetWPMegaRsp.WPData[] wheelInfo = new GetWPMegaRsp.WPData[8];


        public SetWPArrayCmd(ref byte[] wpos, ref GetWPMegaRsp.WPData[] winfo, int offset, int count )
        {
            m_response = new GenericRsp(500, cmdID);

            // Always fills 8 slots. Slots at or beyond count get position 0xFF and an empty
            // WPData. offset + count must stay within both arrays.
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

            // Wheel records start at 10, after the 2 header bytes and 8 position bytes. Each
            // record is 16 bytes, so 10 + 8 × 16 = 138 leaves exactly the 2 CRC bytes.
            int bpos = 10;

            for (int i = 0; i < 8; i++)
            {
                buffer[2 + i] = wheelPos[i];

                UInt32 sid = 0;

                bool ret;

                try
                {
                    // Null or non-hex text throws here and is caught, leaving the 3 sid bytes
                    // zero.
                    sid = UInt32.Parse(wheelInfo[i].sid, System.Globalization.NumberStyles.HexNumber);
                    ret = true;
                }
                catch (Exception)
                {
                    ret = false;
                }

                if (wheelInfo[i].sid != null && ret != false)
                {
                    // Only the low 24 bits are sent: bits 16 to 23 first, then the low 16 bits. A
                    // sid above 0xFFFFFFFF never reaches here, because Parse throws.
                    buffer[bpos++] = (byte)(sid >> 16);
                    DataConv.Short2Byte((UInt16)(sid & 0xFFFF), ref buffer, bpos);
                    bpos += 2;
                }
                else
                {
                    bpos += 3;
                }

                // Flags share one byte (en 0x80, rfaen 0x40, rfrelay 0x20). OR-ing relies on the
                // buffer having been cleared.
                buffer[bpos] |= (byte)((wheelInfo[i].en != 0) ? 0x80 : 0x00);
                buffer[bpos] |= (byte)((wheelInfo[i].rfaen != 0) ? 0x40 : 0x00);
                buffer[bpos] |= (byte)((wheelInfo[i].rfrelay != 0) ? 0x20 : 0x00);
                bpos++;

                buffer[bpos++] = (byte)wheelInfo[i].ptrim;
                buffer[bpos++] = (byte)wheelInfo[i].hpa1;
                buffer[bpos++] = (byte)wheelInfo[i].hpa2;
                buffer[bpos++] = (byte)wheelInfo[i].lpa1;
                buffer[bpos++] = (byte)wheelInfo[i].lpa2;
                buffer[bpos++] = (byte)wheelInfo[i].hta1;
                buffer[bpos++] = (byte)wheelInfo[i].hta2;
                // 0x20 goes into the first of the last 5 record bytes, and the remaining four stay
                // zero.
                buffer[bpos] = 0x20;
                
                bpos += 5;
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
