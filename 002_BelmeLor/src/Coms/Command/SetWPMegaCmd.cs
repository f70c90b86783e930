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

                wheelInfo[i].ToRecord(ref buffer, bpos);
                bpos += 16;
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
