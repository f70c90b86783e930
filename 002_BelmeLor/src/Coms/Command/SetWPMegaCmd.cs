using System;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Implements the legacy SetWPMega command: writes up to six wheel records.
    /// </summary>
    public class SetWPMegaCmd : ComCommand
    {
        private static readonly byte cmdID = MessageDefs.cmd_SET_WPMEGA;

        byte[] wheelPos = new byte[6];
        GetWPMegaRsp.WPData[] wheelInfo = new GetWPMegaRsp.WPData[6];


        public SetWPMegaCmd(ref byte[] wpos, ref GetWPMegaRsp.WPData[] winfo, int offset, int count)
        {
            m_response = new GenericRsp(500, cmdID);

            // Always fills 6 slots. Slots at or beyond count get position 0xFF and an empty
            // WPData. offset + count must stay within both arrays.
            for (int i = 0; i < 6; i++)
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
            // The header matches GetWPMegaCmd: byte 2 stays zero and the six positions fill bytes
            // 3 to 8. The records follow from 9 in the GetWPMegaRsp layout, so 9 + 6 × 16 = 105
            // leaves exactly the 2 CRC bytes.
            byte[] buffer = new byte[107];

            Array.Clear(buffer, 0, buffer.Length);

            buffer[0] = MessageDefs.id_SOURCE_COMMAND;
            buffer[1] = cmdID;

            int bpos = 9;

            for (int i = 0; i < 6; i++)
            {
                buffer[3 + i] = wheelPos[i];

                UInt32 sid = 0;

                bool ret;

                try
                {
                    // Null or non-hex text throws here and is caught, leaving the sid bytes zero.
                    sid = UInt32.Parse(wheelInfo[i].sid, System.Globalization.NumberStyles.HexNumber);
                    ret = true;
                }
                catch (Exception)
                {
                    ret = false;
                }

                if (wheelInfo[i].sid != null && ret != false)
                {
                    // Only the low 24 bits are sent: bits 16 to 23 first, then the low 16 bits.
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
                // As in SetWPArrayCmd, 0x20 goes into the first of the last 5 record bytes, and
                // the remaining four stay zero.
                buffer[bpos] = 0x20;

                bpos += 5;
            }

            ushort crc = DataConv.calcCRC(ref buffer, 0, buffer.Length - 2, DataConv.rInitialCRC);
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
