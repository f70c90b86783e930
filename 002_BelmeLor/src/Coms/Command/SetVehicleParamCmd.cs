/*
 * Packs three vehicle slots, each with a count, a format and a name, plus a template byte list
 * into a fixed 100-byte frame whose CRC sits in bytes 98–99. The constructor copies the template
 * values at once, so later changes to the INT trackers do not alter the frame.
 */
using System;

namespace BelmeLor.Coms.Command
{
    public class SetVehicleParamCmd : ComCommand
    {
        private static readonly byte cmdID = 0x4A;
        private byte V1_count;
        private byte V2_count;
        private byte V3_count;
        private byte V1_format;
        private byte V2_format;
        private byte V3_format;
        private String V1_name;
        private String V2_name;
        private String V3_name;
        private Byte[] Template;


        public SetVehicleParamCmd(int v1cnt, int v2cnt, int v3cnt, int v1frmt, int v2frmt, int v3frmt, String v1name, String v2name, String v3name, INT[] template)
        {
            m_response = new GenericRsp(500, cmdID);

            V1_count = (byte)v1cnt;
            V2_count = (byte)v2cnt;
            V3_count = (byte)v3cnt;

            V1_format = (byte)v1frmt;
            V2_format = (byte)v2frmt;
            V3_format = (byte)v3frmt;

            V1_name = v1name;
            V2_name = v2name;
            V3_name = v3name;

            // A null template throws here. Each INT Value is cut to its low byte, so 260 becomes
            // 4.
            Template = new Byte[template.Length];

            for(int iter = 0; iter < template.Length; iter+=1)
                Template[iter] = (byte)template[iter].Value;
        }

        public override byte[] Data()
        {
            // Layout: header at 0–1, bytes 2–3 zero, counts at 4–6, formats at 7–9, name slots
            // starting at 10, 20 and 30, and the template from 40. Unused bytes stay zero.
            byte[] data = new byte[100];

            Array.Clear(data, 0, data.Length);

            data[0] = 0x17;
            data[1] = cmdID;
            data[4] = V1_count;
            data[5] = V2_count;
            data[6] = V3_count;
            data[7] = V1_format;
            data[8] = V2_format;
            data[9] = V3_format;

            DataConv.StringToArray(V1_name, 0, 9, ref data, 10);
            DataConv.StringToArray(V2_name, 0, 9, ref data, 20);
            DataConv.StringToArray(V3_name, 0, 9, ref data, 30);

            // Only 58 bytes (40–97) fit before the CRC; template bytes placed at 98–99 are
            // overwritten by the CRC, and a template longer than 60 makes Array.Copy throw.
            Array.Copy(Template, 0, data, 40, Template.Length);
            

            UInt16 crc = DataConv.calcCRC(ref data, 0, data.Length - 2);
            DataConv.Short2Byte(crc, ref data, data.Length - 2);

            return data;
        }

        public static byte Command
        {
            get { return cmdID; }
        }

        public override string Name
        {
            get { return "Set Vehicle Parameters [0x" + cmdID.ToString("X2") + "]"; }
        }
    }
}
