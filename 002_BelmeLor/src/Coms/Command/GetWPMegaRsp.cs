namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Decodes the legacy reply listing settings for six wheel sensors, in the order of the
    /// positions GetWPMegaCmd asked for. Until a successful decode, GetWheelData returns null.
    /// </summary>
    public class GetWPMegaRsp : ComResponse
    {
        /// <summary>
        /// The settings of one wheel position, as read from the unit and edited by the
        /// application. The change flags mark the entries a CHANGED_ONLY commit has to send.
        /// </summary>
        public class WPData
        {
            /// <summary>
            /// Sensor ID as hex text, as built by DataConv.ID2Str.
            /// </summary>
            public string sid;

            // enables, each 0 or 1
            public byte en;
            public byte rfaen;
            public byte rfrelay;
            public byte paen;
            public byte htaen;

            /// <summary>
            /// Signed pressure trim.
            /// </summary>
            public sbyte ptrim;

            // alarm thresholds; each goes out as one byte
            public int hpa1;
            public int hpa2;
            public int lpa1;
            public int lpa2;
            public int hta1;
            public int hta2;

            // change flags
            public bool AlertChanged;
            public bool WIDChanged;
            public bool RFAChanged;
            public bool RFRChanged;

            public WPData()
            {
            }

            /// <summary>
            /// A full copy, change flags included.
            /// </summary>
            public WPData(WPData src)
                : this(src, false)
            {
            }

            /// <summary>
            /// Copies every value of src. With clearChanged the copy starts with every change
            /// flag false, as for data just read from the unit; otherwise the flags are copied too.
            /// </summary>
            public WPData(WPData src, bool clearChanged)
            {
                sid = src.sid;
                en = src.en;
                rfaen = src.rfaen;
                rfrelay = src.rfrelay;
                paen = src.paen;
                htaen = src.htaen;
                ptrim = src.ptrim;
                hpa1 = src.hpa1;
                hpa2 = src.hpa2;
                lpa1 = src.lpa1;
                lpa2 = src.lpa2;
                hta1 = src.hta1;
                hta2 = src.hta2;

                if (!clearChanged)
                {
                    AlertChanged = src.AlertChanged;
                    WIDChanged = src.WIDChanged;
                    RFAChanged = src.RFAChanged;
                    RFRChanged = src.RFRChanged;
                }
            }
        }

        /// <summary>
        /// 2 header bytes + 6 wheels × 16 bytes + 2 CRC bytes = 100.
        /// </summary>
        private const byte rlen = 100;
        private const int tout = 1000;

        private WPData[] wheelData = new WPData[6];

        public GetWPMegaRsp()
        {
            timeout = tout;
            rlength = rlen;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len != rlen)
                return false;

            if (data[0] != DataConv.rspROK && data[0] != DataConv.rspRNOK)
                return false;

            if (data[1] != GetWPMegaCmd.Command)
                return false;

            // The last two bytes hold the CRC over every byte before them.
            ushort crc = DataConv.Byte2Short(ref data, len - 2);
            if (!DataConv.checkCRC(ref data, len - 2, crc, DataConv.rInitialCRC))
            {
                return false;
            }

            if (data[0] == DataConv.rspROK)
            {
                int offset = 2;
                for (int loop = 0; loop < 6; loop++)
                {
                    wheelData[loop] = new WPData();

                    // The legacy units use 16-bit IDs, so the first byte of each record (the top
                    // byte of a 24-bit ID on newer protocols) is skipped.
                    offset++;
                    uint iid = DataConv.Byte2Short(ref data, offset);
                    offset += 2;
                    wheelData[loop].sid = DataConv.ID2Str(iid);
                    // Bits 0x80, 0x40 and 0x20 of the flag byte become 0 or 1 values.
                    wheelData[loop].en = ((data[offset] & 0x80) != 0x00) ? (byte)1 : (byte)0;
                    wheelData[loop].rfaen = ((data[offset] & 0x40) != 0x00) ? (byte)1 : (byte)0;
                    wheelData[loop].rfrelay = ((data[offset] & 0x20) != 0x00) ? (byte)1 : (byte)0;
                    offset++;
                    wheelData[loop].ptrim = (sbyte)data[offset++];

                    // alarm thresholds
                    wheelData[loop].hpa1 = data[offset++];
                    wheelData[loop].hpa2 = data[offset++];
                    wheelData[loop].lpa1 = data[offset++];
                    wheelData[loop].lpa2 = data[offset++];
                    wheelData[loop].hta1 = data[offset++];
                    wheelData[loop].hta2 = data[offset++];

                    // The last 5 bytes of each record are skipped, keeping records 16 bytes apart.
                    offset += 5;
                }
                success = true;
            }
            else
            {
                success = false;
            }

            // A well-formed refusal also returns true; only success tells the two apart.
            return true;
        }

        public override string ToString()
        {
            return "";
        }

        public WPData GetWheelData(int idx)
        {
            return wheelData[idx];
        }
    }
}
