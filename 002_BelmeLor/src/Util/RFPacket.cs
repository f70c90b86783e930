/*
 * Turns one sensor radio frame into decoded readings. The byte-array constructors copy the payload
 * into raw, convert signal strength through SetRSSI, and call parsePacket. parsePacket reads the
 * header to pick the ID layout, decrypts when flagged, classifies the packet, and fills the
 * pressure, temperature, error, voltage and firmware fields. A separate constructor builds a DATA
 * packet directly from a WheelRTD summary without using raw. Results are public fields read after
 * construction, and ToString returns the hex text of the bytes the packet came from.
 */
using System;
namespace BelmeLor.Util {
    public class RFPacket {

        #region Constructors
        public RFPacket() { }
        /// <summary>
        /// Sets only the ID fields, converting the string with DataConv.Str2ID. Every other field
        /// keeps its default.
        /// </summary>
        public RFPacket(string id) {
            this.IDstr = id;
            this.IDval = DataConv.Str2ID(id);
        }
        /// <summary>
        /// Builds a DATA packet from an already decoded WheelRTD instead of radio bytes, so
        /// parsePacket is not called and raw and rawstr stay unset.
        /// </summary>
        public RFPacket(string id, BelmeLor.Coms.Command.GetSensorDataRsp.WheelRTD rtd) {
            this.IDstr = id;
            this.IDval = DataConv.Str2ID(id);

            // The packet count is fixed at 5, pres is press times 6, and both deviations are set
            // to zero.
            this.pktCount = 5;
            this.pres = (int)rtd.press*6;
            this.mindev = this.maxdev = 0;

            // The receive time is back-dated by elapsed minutes. For example, an elapsed value of
            // 3 gives a time three minutes before now.
            this.received = DateTime.UtcNow.AddMinutes(-rtd.elapsed);
            this.rssi = rtd.RSSI;

            // Here temp holds ByteToDEGC plus 40. parsePacket, by contrast, stores the raw byte.
            this.temp = (int)(DataConv.ByteToDEGC(rtd.temp) + 40f);
            this.voltage = rtd.voltage;

            // Status bit 0x08 sets both errAsic and errGeneral. Bit 0x04 sets errAsic, 0x01 sets
            // errBattCrit, and 0x10 sets errMag.
            this.errAsic = (rtd.status & 0x04) != 0 || (rtd.status & 0x08) != 0;
            this.errBattCrit = (rtd.status & 0x01) != 0;
            this.errGeneral = (rtd.status & 0x08) != 0;
            this.errMag = (rtd.status & 0x10) != 0;

            pktType = PacketType.DATA;
        }

        /// <summary>
        /// rawData holds the packet count in byte 0 and signal bytes in 1 and 2, with the payload
        /// from byte 3. Version 0 copies 6 payload bytes and treats bytes 1 and 2 as one 16-bit
        /// RSSI. Version 1 copies 14 bytes, reads byte 1 as own RSSI and byte 2 as relay RSSI, and
        /// marks the packet relayed when byte 2 is nonzero. Any other version throws. Array.Copy
        /// throws if rawData is shorter than 3 plus the payload length.
        /// </summary>
        public RFPacket(byte[] rawData, byte atmosphere, int ver) {
            this.version = ver;
            switch (version) {
                case 0: // regular 6 byte data payload from SCAN, no relay, regular 3 byte ID, no encryption DES or AES
                    this.raw = new byte[6];
                    Array.Copy(rawData, 3, this.raw, 0, this.raw.Length);
                    pktCount = rawData[0];
                    SetRSSI((rawData[1] << 8) | rawData[2]);
                    this.rawstr = DataConv.ByteToHexString(ref rawData, 0, rawData.Length, 0);
                    break;
                case 1: // 14 byte data payload + 1 additional CRC/IDLink, possible indirect route, DES/AES/NONE/AUTO
                    this.raw = new byte[14];
                    Array.Copy(rawData, 3, this.raw, 0, this.raw.Length);
                    pktCount = rawData[0];
                    SetRSSI(rawData[1], rawData[2]);
                    if (rawData[2] > 0) {
                        this.relayed = true;
                    }
                    this.rawstr = DataConv.ByteToHexString(ref rawData, 0, rawData.Length, 0);
                    break;
                default:
                    throw new Exception();
            }
            this.parsePacket(atmosphere);
        }
        /// <summary>
        /// Takes the fields already split out by the caller. The version is chosen by length alone:
        /// 6 gives version 0, and any other length gives version 1, which allows the 4-byte ID
        /// layout in parsePacket.
        /// </summary>
        public RFPacket(byte[] rawData, byte pktCount,int rssi, byte atmosphere, int offset, int len) {
            this.raw = new byte[len];
            Array.Copy(rawData, offset, this.raw, 0, len);
            this.pktCount = pktCount;
            this.SetRSSI(rssi);
            switch (len) {
                case 6:
                    version = 0;
                    break;
                default:
                   version = 1;
                   break;
            }

            this.rawstr = DataConv.ByteToHexString(ref rawData, offset, len, 0);
            parsePacket(atmosphere);
        }
        #endregion


        /// <summary>
        /// First payload byte. parsePacket reads the ID layout, the relay flag (0x80) and the
        /// encryption flag (0x20) from it.
        /// </summary>
        public byte Header;
        public string IDstr;
        public uint IDval;
        public int version;
        public byte pktCount;
        public int temp;
        public int rssi;
        public bool relayed;
        public int relayRSSI;
        /// <summary>
        /// pres is abs minus twice the atmosphere byte, floored at zero. abs is the scaled sensor
        /// reading.
        /// </summary>
        public int pres;
        public int abs;
        public int mindev;
        public int maxdev;
        public bool errAsic;
        public bool errBattCrit;
        public bool errGeneral;
        public bool errMag;
        public DateTime received;
        public byte[] raw;
        /// <summary>
        /// In the 3-byte ID layout this is set to 3. In the mtype 3 layout it comes from
        /// FieldGet(Header, 0, 3). The deviation nibbles are read only when it equals 4.
        /// </summary>
        public uint plen;
        public PacketType pktType = PacketType.UNKNOWN;
        /// <summary>
        /// The value -1 in voltage, txcount and firmware means the packet did not report that
        /// value.
        /// </summary>
        public double voltage = -1;
        public int txcount = -1;
        public int firmware = -1;
        public sensorMode mode = sensorMode.NORMAL;
        /// <summary>
        /// Hex text of the input bytes, refreshed after decryption. It stays empty for packets
        /// built by the constructors that take no raw bytes.
        /// </summary>
        String rawstr = String.Empty;

        public int debugID = 0;
        public string debugField = String.Empty;
        public string debugValue = String.Empty;

        public void SetRSSI(int rssi) {
            SetRSSI(rssi, 0);
        }

        public void SetRSSI(int rssi, int relayRSSI) {
            // Linear conversion truncated toward zero. For example, a reading of 200 gives 87.6
            // minus 140, which is -52.4, stored as -52. The one-argument overload passes 0 for the
            // relay, so relayRSSI becomes -140.
            this.rssi = (int)((rssi * 0.438) - 140);
            this.relayRSSI = (int)((relayRSSI * 0.438) - 140);
        }

        /// <summary>
        /// Works in three passes: the header selects the ID layout and the packet type code, the
        /// type code selects the packet category, and the category selects which payload bytes are
        /// decoded. Every early return leaves pktType UNKNOWN, with received already set to now.
        /// </summary>
        private void parsePacket(byte atmosphere) {
            this.received = DateTime.UtcNow;
            pktType = PacketType.UNKNOWN;
            plen = 0;

            Header = raw[0];
            // A two-bit layout code taken from the header. Value 0 is the 3-byte ID form, 3 is the
            // extended form, and 1 and 2 are not decoded.
            uint mtype = DataConv.FieldGet(Header, 3, 2);

            uint IDstart = 0;
            uint ptype = 0; // 0 = DATA | INDUCED, 1 = DEBUG, 5 = DIAGNOSTIC
            uint DATAstart = 0;
            // Version 0 payloads are only 6 bytes, so any layout other than 0 is abandoned here.
            if (mtype != 0 && version < 1) {
                // version 0 packets only support the 3 byte ID format
                return;
            }
            // This only ever sets relayed to true. A flag already set by the version 1 constructor
            // is never cleared.
            if ((Header & 0x80) == 0x80) { // header package: relayed packet
                relayed = true;
            }
            switch (mtype) {
                // The ID comes from bytes 1 and 2; for example, 0x12 and 0x34 give 0x1234. Sensor
                // data begins at byte 3.
                case 0: // 0b00 - 3 byte id
                    ptype = DataConv.FieldGet(Header, 0, 3);
                    IDval = ((uint)raw[1]) << 8 | raw[2];
                    IDstr = DataConv.ID2Str(IDval);
                    IDstart = 3;
                    plen = 3;
                    break;
                case 1:
                case 2:
                    return;
                // The ID is built from bytes 1 to 3. Byte 4 supplies the packet type from
                // FieldGet(raw[4], 0, 4) and the first crypt argument from FieldGet(raw[4], 4, 4).
                // Data begins at byte 5.
                case 3:
                    // 4 byte ID, payload optionally encrypted (DES or AES)
                    this.IDval = ((uint)raw[1]) << 16 | ((uint)raw[2]) << 8 | raw[3];
                    this.IDstr = DataConv.ID2Str(this.IDval);
                    IDstart = 5;
                    plen = DataConv.FieldGet(Header, 0, 3);

                    ptype = DataConv.FieldGet(raw[4], 0, 4);
                    // When header bit 0x20 is set, the output of DataConv.crypt overwrites raw
                    // from index 5 onward, in place. rawstr is then rebuilt so that ToString shows
                    // the decrypted bytes.
                    if ((Header & 0x20) == 0x20) {
                        byte[] decrypt = DataConv.crypt((byte)DataConv.FieldGet(raw[4], 4, 4), raw[3], raw, false, 5, 4);
                        for (int i = 0; i < decrypt.Length; i++) // copy decrypted data back to raw array
                            raw[5 + i] = decrypt[i];
                        rawstr = DataConv.ByteToHexString(ref raw, 0, raw.Length, 0);
                    }
                    break;
            }
            DATAstart = IDstart;
            // Type codes 0, 2 and 3 are sensor readings, split into INDUCED or DATA by bit 0x80 of
            // the third data byte. Code 1 is DEBUG, 5 is DIAGNOSTIC, and 4 or any other code
            // returns with UNKNOWN.
            switch (ptype) {
                case 0:
                case 2:
                case 3:
                    if ((raw[DATAstart + 2] & 0x80) == 0x80) {
                        pktType = PacketType.INDUCED;
                    } else {
                        pktType = PacketType.DATA;
                    }
                    break;
                case 1: // debug 8882, 8883
                    pktType = PacketType.DEBUG;
                    break;
                case 4:
                    // programming ID packets are not handled here
                    return;
                case 5:
                    pktType = PacketType.DIAGNOSTIC;
                    break;
                default:
                    return;
            }

            switch (pktType) {
                case PacketType.DATA:

                    // Bit 0x40 is the general error. The specific flags are read only when it is
                    // clear; otherwise they keep their earlier values.
                    this.errGeneral = (raw[DATAstart + 2] & 0x40) == 0x40;
                    if (!this.errGeneral) {
                        this.errAsic = (raw[DATAstart + 2] & 0x04) == 0x04;
                        this.errBattCrit = (raw[DATAstart + 2] & 0x08) == 0x08;
                        this.errMag = (raw[DATAstart + 2] & 0x10) == 0x10;
                    }
                    // The raw temperature byte is stored without an offset.
                    this.temp = raw[DATAstart];
                    // The reading is 10 bits: the low 8 from data byte 1 and the top 2 from the
                    // low bits of data byte 2. For example, 0x20 with low bits 01 gives 288. Type
                    // 3 scales by 0.512/0.5, giving 294 after truncation; other types multiply by
                    // 4, giving 1152.
                    if (ptype == 3) { // IDENC == 0x11
                        this.abs = (int)((raw[DATAstart + 1] | ((raw[DATAstart + 2] & 0x03) << 8)) * 0.512f / 0.5f);
                    } else { // IDENC == 0x00
                        this.abs = 4 * (raw[DATAstart + 1] | ((raw[DATAstart + 2] & 0x03) << 8));
                    }
                    // With an atmosphere of 100 and abs of 1152, pres is 1152 minus 200, which is
                    // 952. Negative results become 0.
                    this.pres = Math.Max(0, this.abs - atmosphere * 2);

                    // Outside this layout and length, mindev and maxdev stay 0: the low nibble of
                    // data byte 3 is min and the high nibble is max.
                    if (mtype == 3 && this.plen == 4)
                    {
                        this.mindev = raw[DATAstart + 3] & 0x0F;
                        this.maxdev = (raw[DATAstart + 3] >> 4) & 0x0F;
                    }
                    break;
                case PacketType.INDUCED:
                case PacketType.DIAGNOSTIC:
                    // Firmware is data byte 0 and mode is the low two bits of byte 1. Voltage is
                    // the low 6 bits of byte 2 times 0.0368 plus 1.73, rounded to two places. For
                    // example, 32 gives 2.9076, stored as 2.91.
                    this.firmware = raw[DATAstart];
                    this.mode = (RFPacket.sensorMode)(raw[DATAstart + 1] & 0x03);
                    this.voltage = Math.Round((((raw[DATAstart + 2] & 0x3F) * 0.0368) + 1.73), 2);

                    if (this.pktType == PacketType.DIAGNOSTIC) {
                        // Only diagnostic packets from firmware 0x22 and later carry a count. It
                        // takes the upper 6 bits of byte 1 shifted into 0 to 63, joined with bits
                        // 0x40 and 0x80 of byte 2 in place. So 0xFC and 0xC0 give 255.
                        if (this.firmware >= 0x22) {
                            this.txcount = ((raw[DATAstart + 1] & 0xfc) >> 2) | (raw[DATAstart + 2] & 0xc0);
                        } else {
                            this.txcount = -1;
                        }
                    }

                    break;
            }
        }
        
         [Flags]
        public enum RCON_BITFIELD : int {
            POR = 0x0001,
            BOR = 0x0002,
            IDLE = 0x0004,
            SLEEP = 0x0008,
            WDTO = 0x0010,
            SWDTEN = 0x0020,
            SWR = 0x0040,
            EXTR = 0x0080,
            PMSLP = 0x0100,
            CM = 0x0200,
            DPSLP = 0x0400,
            SBOREN = 0x2000,
            IOPUWR = 0x4000,
            TRAPR = 0x8000
             };

        [Flags]
        public enum REN_BITFIELD : int {
            LVIRF = 0x0001,
            IAWRF = 0x0002,
            RPERF = 0x0004,
            SPXFR = 0x0008,
            WDTRF = 0x0010,
            TRAP = 0x0080
        };

        [Flags]
        public enum SPX_BITFIELD : int {
            NO_ERR = 0x00,
            ADC_UND = 0x01,
            ADC_OVR = 0x02,
            VMIN_ERR = 0x10,
            BOND_ERR = 0x40,
            I2C_ERR = 0x80
        };

        public enum DEBUG_ID : int {
            SPX = 0x1,
            RCON = 0x2,
            REN = 0x3,
            NVS = 0x4
        }

        /// <summary>
        /// parsePacket casts a two-bit value into this enum, so it only yields INITIAL through
        /// BURST. NORMAL is the field default.
        /// </summary>
        public enum sensorMode : int {
            UNKNOWN = -1,
            INITIAL = 0,
            STORAGE = 1,
            NORMAL = 2,
            BURST = 3
        }

        private string EnumFlagsToString<T>(UInt32 bitfield) {
            string result = String.Empty;
            return result;
        }
        
        /// <summary>
        /// The high nibble is the major version and the low nibble the minor, in decimal. So 0x22
        /// gives "2.2" and 0x1A gives "1.10". The result is empty while firmware is -1.
        /// </summary>
        public string strFirmware {
            get {
                string name = "";
                if (this.firmware > -1) {
                    int major = (this.firmware & 0xf0) >> 4;
                    int minor = (this.firmware & 0x0f);

                    name = major.ToString("0") + "." + minor.ToString("0");
                }
                return name;
            }
        }
        
        /// <summary>
        /// Returns rawstr, so it is empty for packets not built from bytes.
        /// </summary>
        public override string ToString() {
            return this.rawstr;
        }
    }
}
