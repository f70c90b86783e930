using System;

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

            /// <summary>
            /// Reads the 16-byte wheel record at offset: [0] top byte of a 24-bit ID, read only with
            /// longId, [1..2] the low 16 bits, [3] flags (en 0x80, rfaen 0x40, rfrelay 0x20),
            /// [4] signed trim, [5..10] hpa1, hpa2, lpa1, lpa2, hta1, hta2, [11..15] unused.
            /// </summary>
            public static WPData FromRecord(ref byte[] data, int offset, bool longId)
            {
                WPData w = new WPData();
                uint iid = longId ? (uint)data[offset] << 16 : 0;
                iid |= DataConv.Byte2Short(ref data, offset + 1);
                w.sid = DataConv.ID2Str(iid);
                w.en = ((data[offset + 3] & 0x80) != 0x00) ? (byte)1 : (byte)0;
                w.rfaen = ((data[offset + 3] & 0x40) != 0x00) ? (byte)1 : (byte)0;
                w.rfrelay = ((data[offset + 3] & 0x20) != 0x00) ? (byte)1 : (byte)0;
                // The trim is signed, so 0xFF reads as -1.
                w.ptrim = (sbyte)data[offset + 4];
                w.hpa1 = data[offset + 5];
                w.hpa2 = data[offset + 6];
                w.lpa1 = data[offset + 7];
                w.lpa2 = data[offset + 8];
                w.hta1 = data[offset + 9];
                w.hta2 = data[offset + 10];
                return w;
            }

            /// <summary>
            /// Writes this wheel as a 16-byte record at offset of a cleared buffer, in the layout
            /// FromRecord reads. Only the low 24 bits of sid are sent; a null or non-hex sid leaves
            /// the 3 ID bytes zero. 0x20 goes into the first of the last 5 bytes, the rest stay zero.
            /// </summary>
            public void ToRecord(ref byte[] buffer, int offset)
            {
                UInt32 sid;
                if (this.sid != null && UInt32.TryParse(this.sid, System.Globalization.NumberStyles.HexNumber, null, out sid))
                {
                    buffer[offset] = (byte)(sid >> 16);
                    DataConv.Short2Byte((UInt16)(sid & 0xFFFF), ref buffer, offset + 1);
                }
                buffer[offset + 3] |= (byte)((en != 0) ? 0x80 : 0x00);
                buffer[offset + 3] |= (byte)((rfaen != 0) ? 0x40 : 0x00);
                buffer[offset + 3] |= (byte)((rfrelay != 0) ? 0x20 : 0x00);
                buffer[offset + 4] = (byte)ptrim;
                buffer[offset + 5] = (byte)hpa1;
                buffer[offset + 6] = (byte)hpa2;
                buffer[offset + 7] = (byte)lpa1;
                buffer[offset + 8] = (byte)lpa2;
                buffer[offset + 9] = (byte)hta1;
                buffer[offset + 10] = (byte)hta2;
                buffer[offset + 11] = 0x20;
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
                // The legacy units use 16-bit IDs, so the first byte of each record (the top byte of
                // a 24-bit ID on newer protocols) is skipped.
                for (int loop = 0; loop < 6; loop++)
                {
                    wheelData[loop] = WPData.FromRecord(ref data, 2 + loop * 16, false);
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
