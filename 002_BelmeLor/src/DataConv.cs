/*
 * Static helpers for a byte-oriented device protocol and for showing its values. They pack and
 * unpack big-endian integers in frames and compute XOR, additive and CRC-16 checks. They convert
 * DateTime to and from three packed encodings: a digit-per-nibble RTC word, a bitfield word, and
 * seconds since 2000. They also decode sensor type bits from ids and scale raw pressure,
 * temperature and GPS fields into display units. Every CRC entry point funnels into one bitwise
 * routine whose default preload is 0xFFFF, and each check* method recomputes a value and compares
 * it. The cold-inflation group reads the formula and base temperature from one control byte, then
 * dispatches to a wet or dry formula, whose inverses are CorrelatePressure and
 * CorrelateTemperature.
 */
using System;
using BelmeLor.Coms.Command;
using CommonPPC.Localization;
using System.Runtime.InteropServices;

namespace BelmeLor
{
    public class DataConv
    {
        // Discussed at length here: http://stackoverflow.com/questions/730268/unique-random-string-generation
        private static readonly Random sRandomGen = new Random();
        /// <summary>
        /// Pool of 62 letters and digits; GenerateRandomString picks each output character by a
        /// uniform random index into this string.
        /// </summary>
        private const string _chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890";
        /// <summary>
        /// Sentinel returned by BinaryToDate when a packed word is empty, all ones or not a valid
        /// date; callers compare against it to detect "no date".
        /// </summary>
        public static readonly System.DateTime NULL_TIME = new DateTime(1753, 1, 1, 0, 0, 0);

        // Reply status bytes and the CRC preload every frame uses.
        public const ushort rInitialCRC = 0xFFFF;
        public const byte rspROK = 0x81;
        public const byte rspRNOK = 0x82;
        public const byte rspMaint = 0x83;

        //epoch date time
        private static DateTime START_TIME = new DateTime(2000, 1, 1, 0, 0, 0);

        /// <summary>
        /// The left shift moves the low byte up, and the ushort cast drops everything above bit 15,
        /// so 0x1234 becomes 0x3412.
        /// </summary>
        public static ushort SwapShort(ushort x)
        {
            return (ushort)((x << 8) | (x >> 8));
        }

        /// <summary>
        /// Swaps the two bytes in place; offset + 1 must be inside the array or the indexer throws.
        /// </summary>
        public static void SwapShort(ref byte[] data, int offset)
        {
            byte t = data[offset];
            data[offset] = data[offset + 1];
            data[offset + 1] = t;
        }

        /// <summary>
        /// Each shifted term is masked down to exactly one byte lane, reversing the order:
        /// 0x11223344 becomes 0x44332211.
        /// </summary>
        public static uint SwapLong(uint x)
        {
            return ((x << 8) & 0xff0000) | ((x << 24) & 0xff000000) |
                ((x >> 8) & 0xff00) | ((x >> 24) & 0xff);
        }

        /// <summary>
        /// Reverses four bytes in place by swapping the outer pair and then the inner pair; needs
        /// offset + 3 inside the array.
        /// </summary>
        public static void SwapLong(ref byte[] data, int offset)
        {
            byte t = data[offset];
            data[offset] = data[offset + 3];
            data[offset + 3] = t;
            t = data[offset + 1];
            data[offset + 1] = data[offset + 2];
            data[offset + 2] = t;
        }

        /// <summary>
        /// Writes the most significant byte first, so 0x0102030405060708 lands as 01 02 … 08
        /// starting at data[offset]; eight bytes of room are required.
        /// </summary>
        public static void LongLong2Byte(ulong x, ref byte[] data, int offset)
        {
            data[offset] = (byte)((x >> 56) & 0xFF);
            data[offset + 1] = (byte)((x >> 48) & 0xFF);
            data[offset + 2] = (byte)((x >> 40) & 0xFF);
            data[offset + 3] = (byte)((x >> 32) & 0xFF);
            data[offset + 4] = (byte)((x >> 24) & 0xFF);
            data[offset + 5] = (byte)((x >> 16) & 0xFF);
            data[offset + 6] = (byte)((x >> 8) & 0xFF);
            data[offset + 7] = (byte)(x & 0xFF);
        }

        /// <summary>
        /// Big-endian write of a 32-bit value: 0x01020304 becomes bytes 01 02 03 04 from
        /// data[offset].
        /// </summary>
        public static void Long2Byte(uint x, ref byte[] data, int offset)
        {
            data[offset] = (byte)((x >> 24) & 0xFF);
            data[offset + 1] = (byte)((x >> 16) & 0xFF);
            data[offset + 2] = (byte)((x >> 8) & 0xFF);
            data[offset + 3] = (byte)(x & 0xFF);
        }

        /// <summary>
        /// Big-endian write, the high byte first; Byte2Short reads it back.
        /// </summary>
        public static void Short2Byte(ushort x, ref byte[] data, int offset)
        {
            data[offset] = (byte)((x >> 8) & 0xFF);
            data[offset + 1] = (byte)(x & 0xFF);
        }

        /// <summary>
        /// Inverse of Short2Byte: bytes 0x12, 0x34 give 0x1234.
        /// </summary>
        public static ushort Byte2Short(ref byte[] data, int offset)
        {
            return (ushort)((data[offset] << 8) | data[offset + 1]);
        }

        /// <summary>
        /// Inverse of Long2Byte: data[offset] becomes the top byte of the result.
        /// </summary>
        public static uint Byte2Long(ref byte[] data, int offset)
        {
            return (uint)((((uint)data[offset]) << 24) | (((uint)data[offset + 1]) << 16) | (((uint)data[offset + 2]) << 8) | (data[offset + 3]));
        }

        /// <summary>
        /// Each byte is widened to ulong before shifting, because an int shift count is taken
        /// modulo 32 and a shift by 56 would otherwise wrap to a shift by 24.
        /// </summary>
        public static ulong Byte2LongLong(ref byte[] data, int offset)
        {
            return (ulong)((((ulong)data[offset]) << 56) |
                (((ulong)data[offset + 1]) << 48) |
                (((ulong)data[offset + 2]) << 40) |
                (((ulong)data[offset + 3]) << 32) |
                (((ulong)data[offset + 4]) << 24) |
                (((ulong)data[offset + 5]) << 16) |
                (((ulong)data[offset + 6]) << 8) |
                (data[offset + 7]));
        }

        /// <summary>
        /// Returns a new array holding len bytes from offset; Array.Copy throws if that range runs
        /// past the source.
        /// </summary>
        public static byte[] Byte2Array(ref byte[] data, int offset, int len)
        {
            byte[] arrayContainer = new byte[len];

            Array.Copy(data, offset, arrayContainer, 0, len);
            return arrayContainer;
        }

        /// <summary>
        /// Returns false rather than throwing when either range runs past its array, and true for
        /// len 0 when both offsets are within their lengths.
        /// </summary>
        public static bool ArrayCompare(byte[] aa, int oa, byte[] ab, int ob, int len)
        {
            if (aa.Length < oa + len)
            {
                return false;
            }

            if (ab.Length < ob + len)
            {
                return false;
            }


            for (int i = 0; i < len; i++)
            {
                if (aa[oa + i] != ab[ob + i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Concatenates the two arrays into a new one: all of a1, then all of a2.
        /// </summary>
        public static T[] JoinBlocks<T>(T[] a1, T[] a2) where T : struct
        {
            T[] Out = new T[a1.Length + a2.Length];

            Array.Copy(a1, Out, a1.Length);
            Array.Copy(a2, 0, Out, a1.Length, a2.Length);

            return Out;
        }

        /// <summary>
        /// Maps the hardware code 2, 7 or 8 to a label; any other code returns "Unknown" straight
        /// from the default branch.
        /// </summary>
        public static string HW2String(TMSVersion hwVersion)
        {
            string endstr = string.Empty;

            switch (hwVersion.Hardware)
            {
                case 2:
                    endstr += "Gen I";
                    break;
                case 7:
                    endstr += "Display";
                    break;
                case 8:
                    endstr += "Gen II";
                    break;
                default:
                    return "Unknown";
            }

            return endstr;
        }

        /// <summary>
        /// Maps a logging interval in minutes to its device code 1 to 5; any other minute count
        /// gives 0, which IntervalD2H maps back to 0.
        /// </summary>
        public static int IntervalH2D(int minutes)
        {
            switch (minutes)
            {
                case 15:
                    return 1;
                case 30:
                    return 2;
                case 60:
                    return 3;
                case 120:
                    return 4;
                case 240:
                    return 5;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Inverse of IntervalH2D: code 3 gives 60 minutes, and unknown codes give 0.
        /// </summary>
        public static int IntervalD2H(int ival)
        {
            switch (ival)
            {
                case 1:
                    return 15;
                case 2:
                    return 30;
                case 3:
                    return 60;
                case 4:
                    return 120;
                case 5:
                    return 240;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Packs one decimal digit per field: two year digits in bits 24 to 31, month tens in bit
        /// 23 and units in 19 to 22, day in 13 to 18, hour in 7 to 12, minute in 0 to 6. Seconds
        /// are dropped, and years before 2000 give 0. For example, 2015-03-07 14:25 packs to
        /// 0x1518EA25.
        /// </summary>
        public static uint RTCH2D(System.DateTime dt)
        {
            uint rtc = 0;

            if (dt.Year < 2000)
            {
                return rtc;
            }

            rtc |= (uint)(((dt.Year - 2000) / 10) << 28);
            rtc |= (uint)(((dt.Year - 2000) % 10) << 24);

            rtc |= (uint)(((dt.Month / 10)) << 23);
            rtc |= (uint)(((dt.Month % 10)) << 19);

            rtc |= (uint)(((dt.Day / 10)) << 17);
            rtc |= (uint)(((dt.Day % 10)) << 13);

            rtc |= (uint)(((dt.Hour / 10)) << 11);
            rtc |= (uint)(((dt.Hour % 10)) << 7);

            rtc |= (uint)(((dt.Minute / 10)) << 4);
            rtc |= (uint)(((dt.Minute % 10)));

            return rtc;
        }

        /// <summary>
        /// Reverses RTCH2D using the same bit positions, with tens masks sized to each field (1 bit
        /// for month, 2 for day and hour, 3 for minute). Seconds come back as 0. The word must hold
        /// a real date: a zero word decodes to month 0, and the DateTime constructor throws on
        /// that.
        /// </summary>
        public static System.DateTime RTCD2H(uint rtc)
        {
            int year = (int)(((int)(rtc >> 28) & 0xF) * 10 + ((int)(rtc >> 24) & 0xF)) + 2000;
            int month = (int)(((int)(rtc >> 23) & 0x1) * 10 + ((int)(rtc >> 19) & 0xF));
            int day = (int)(((int)(rtc >> 17) & 0x3) * 10 + ((int)(rtc >> 13) & 0xF));
            int hour = (int)(((int)(rtc >> 11) & 0x3) * 10 + ((int)(rtc >> 7) & 0xF));
            int min = (int)(((int)(rtc >> 4) & 0x7) * 10 + ((int)(rtc) & 0xF));

            System.DateTime dt = new System.DateTime(year, month, day, hour, min, 0);

            return dt;
        }

        /// <summary>
        /// Copies bytes as character codes 0 to 255 until the first zero byte or the end of the
        /// array: {0x41, 0x42, 0, 0x43} gives "AB".
        /// </summary>
        public static string NameD2H(byte[] data)
        {
            char[] chstr = new char[data.Length];
            int j = 0;

            while (j < data.Length && data[j] != 0)
            {
                chstr[j] = (char)data[j];
                j++;
            }

            return new string(chstr, 0, j);
        }

        /// <summary>
        /// Builds a zero-terminated byte string one slot longer than the name; the byte cast keeps
        /// only the low 8 bits of each char.
        /// </summary>
        public static byte[] NameH2D(string name)
        {
            int j = 0;

            byte[] bytes = new byte[name.Length + 1];

            for (j = 0; j < name.Length; j++)
            {
                bytes[j] = (byte)name[j];
            }

            // After the loop j equals name.Length, so this fills the extra slot with the
            // terminator.
            bytes[j] = 0;

            return bytes;
        }

        /// <summary>
        /// Width grows with magnitude: 0x1A gives "1A", 0x1234 gives "1234", 0x123456 gives
        /// "123456". X6 is a minimum width, so larger ids print all their digits.
        /// </summary>
        public static string ID2Str(uint id)
        {
            if (id <= 0xFF)
            {
                return id.ToString("X2");
            }
            else if (id <= 0xFFFF)
            {
                return id.ToString("X4");
            }
            else
            {
                return id.ToString("X6");
            }
        }

        /// <summary>
        /// Parses a hex string without prefix, the form ID2Str produces; invalid text throws
        /// FormatException and values above uint.MaxValue throw OverflowException.
        /// </summary>
        public static uint Str2ID(string id)
        {
            return uint.Parse(id, System.Globalization.NumberStyles.HexNumber); ;
        }
        /// <summary>
        /// The type code is bits 18 to 23 of the id, kept at positions 2 to 7 after the shift, so
        /// bits 16 and 17 never affect it. For example, 0x14ABCD gives 0x14, which is "Wet 870MHz".
        /// Codes not listed, including 0, fall to the default label.
        /// </summary>
        public static string ID2TypeStr(uint id, bool shortFormat)
        {
            string rStr;
            switch ((id & 0xFC0000)>>16)
            {
                case 0x10:
                case 0x14:
                    rStr = "Wet 870MHz";
                    break;
                case 0x20:
                case 0x24:
                    rStr = "Dryfit 916MHz";
                    break;
                case 0x30:
                case 0x34:
                    rStr = "Dryfit 870MHz";
                    break;
                case 0x40:
                case 0x44:
                    rStr = "External 916MHz";
                    break;
                case 0x50:
                case 0x54:
                    rStr = "External 870MHz";
                    break;
                default:
                    rStr = "Wet 916MHz";
                    break;
            }

            //swap for short form
            if (shortFormat)
            {
                // "Dryfit 916MHz" becomes "Dry 916", "External 870MHz" becomes "Ext 870", and "Wet
                // 916MHz" becomes "Wet 916".
                rStr = rStr.Replace("Dryfit", "Dry").Replace("External", "Ext").Replace("MHz", "");
            }

            return rStr;
        }

        /// <summary>
        /// Uses the same type code as ID2TypeStr and returns false only for the four external
        /// codes, so unknown codes count as internal; keep the tables in step with ID2TypeStr.
        /// </summary>
        public static bool ID2Internal(uint id)
        {
            uint typ = (id & 0xFC0000) >> 16;
            //bit 2 can be zero or one making 0x10, 0x14 count as same. Since value is shifted, 4 bit promotes to 0x04.
            //Just do it the long way to make sure - compiler will probably convert it to a jump table anyway :)

            switch (typ)
            {
                case 0x40:
                case 0x44:
                case 0x50:
                case 0x54:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// True only for the Dryfit codes 0x20, 0x24, 0x30 and 0x34 that ID2TypeStr names.
        /// </summary>
        public static bool ID2Dry(uint id)
        {
            uint typ = (id & 0xFC0000) >> 16;
            //bit 2 can be zero or one making 0x10, 0x14 count as same. Since value is shifted, 4 bit promotes to 0x04.

            switch (typ)
            {
                case 0x20:
                case 0x24:
                case 0x30:
                case 0x34:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The exact complement of ID2Internal: true for the External codes and nothing else.
        /// </summary>
        public static bool ID2External(uint id)
        {
            uint typ = (id & 0xFC0000) >> 16;
            //bit 2 can be zero or one making 0x10, 0x14 count as same. Since value is shifted, 4 bit promotes to 0x04.

            switch (typ)
            {
                case 0x40:
                case 0x44:
                case 0x50:
                case 0x54:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// XOR of the preload with every byte in the range, so byte order does not matter: preload
        /// 0 and bytes 0x12, 0x34 give 0x26.
        /// </summary>
        public static byte calcCheckSum8(ref byte[] data, int offset, int len, byte preload)
        {
            byte sum = preload;

            for (int i = 0; i < len; i++)
            {
                sum ^= data[offset + i];
            }

            return sum;
        }

        /// <summary>
        /// Plain sum kept modulo 65536, because the compound assignment casts back to ushort:
        /// preload 0xFFFF plus one byte of 0x01 gives 0x0000.
        /// </summary>
        public static ushort calcCheckSum16(ref byte[] data, int offset, int len, ushort preload)
        {
            ushort sum = preload;

            for (int i = 0; i < len; i++)
            {
                sum += (ushort)data[offset + i];
            }

            return sum;
        }

        /// <summary>
        /// Uses the 0xFFFF frame preload with no bounds checking.
        /// </summary>
        public static ushort calcCRC(ref byte[] data, int offset, int len)
        {
            return calcCRC(ref data, offset, len, rInitialCRC, false);
        }

        public static ushort calcCRC(ref byte[] data, int offset, int len, ushort preload)
        {
            return calcCRC(ref data, offset, len, preload, false);
        }


        /// <summary>
        /// Bitwise CRC-16 with polynomial 0x1021. Each byte is fed from bit 7 down to bit 0 with no
        /// reflection and no final XOR, which with preload 0xFFFF are the CRC-16/CCITT-FALSE
        /// parameters. A running CRC can be passed in as preload to continue over several buffers.
        /// </summary>
        public static ushort calcCRC(ref byte[] data, int offset, int len, ushort preload, bool checkBounds)
        {
            ushort CRC = preload;
            byte xbyte;
            byte bits;

            for (int i = 0; i < len; i++)
            {
                xbyte = 0;
                // With checkBounds set, positions past the end of the array are fed in as zero
                // bytes instead of throwing, so a fixed frame length can be checked against a
                // shorter buffer.
                if (checkBounds == false || offset + i < data.Length)
                {
                    xbyte = data[offset + i];
                }

                // The counter is a byte, so decrementing it from 0 wraps to 0xFF; that wrap ends
                // the loop after bit 0, where a ">= 0" test would never fail.
                for (bits = 7; bits != 0xff; bits--)
                {
                    // The carry is the current data bit XORed with the CRC's top bit; a carry of 1
                    // after the shift applies the polynomial.
                    byte carry = (byte)(((xbyte >> bits) & 1) ^ (CRC >> 15));
                    CRC <<= 1;
                    if (0 != carry)
                    {
                        CRC ^= 0x1021;
                    }
                }
            }

            return CRC;
        }


        /// <summary>
        /// Recomputes the XOR checksum over the range and reports whether it equals the expected
        /// byte.
        /// </summary>
        public static bool checkSum8(ref byte[] data, int offset, int len, byte checksum, byte preload)
        {
            return (calcCheckSum8(ref data, offset, len, preload) == checksum);
        }

        /// <summary>
        /// The preload parameter is a byte, widened to ushort before summing.
        /// </summary>
        public static bool checkSum16(ref byte[] data, int offset, int len, ushort checksum, byte preload)
        {
            return (calcCheckSum16(ref data, offset, len, preload) == checksum);
        }

        /// <summary>
        /// Recomputes the CRC over offset and length using the given preload and compares it with
        /// the expected value.
        /// </summary>
        public static bool checkCRC(ref byte[] data, int offset, int length, ushort CRC, ushort preload)
        {
            return (calcCRC(ref data, offset, length, preload) == CRC);
        }

        /// <summary>
        /// These overloads start at index 0 of the array.
        /// </summary>
        public static bool checkSum8(ref byte[] data, int len, byte checksum, byte preload)
        {
            return (calcCheckSum8(ref data, 0, len, preload) == checksum);
        }

        public static bool checkSum16(ref byte[] data, int len, ushort checksum, byte preload)
        {
            return (calcCheckSum16(ref data, 0, len, preload) == checksum);
        }

        /// <summary>
        /// Uses the default 0xFFFF preload.
        /// </summary>
        public static bool checkCRC(ref byte[] data, int length, ushort CRC)
        {
            return (calcCRC(ref data, 0, length, rInitialCRC) == CRC);
        }

        public static bool checkCRC(ref byte[] data, int length, ushort CRC, ushort preload)
        {
            return (calcCRC(ref data, 0, length, preload) == CRC);
        }

        /// <summary>
        /// Returns def for any parse failure, including null, non-digit text and values above
        /// 65535, since the catch takes every exception; parsing uses the current culture.
        /// </summary>
        public static ushort StringToUInt16(string txt, ushort def)
        {
            ushort v = 0;
            try
            {
                v = ushort.Parse(txt);
            }
            catch
            {
                return def;
            }
            return v;
        }
        /// <summary>
        /// len counts hex characters and must be even, or the result is null: "1A2B" with len 4
        /// gives {0x1A, 0x2B}. Non-hex pairs throw from byte.Parse, and a range past the text
        /// throws from Substring.
        /// </summary>
        public static byte[] HexStringToByte(string txt, int offset, int len)
        {
            if (len % 2 != 0)
            {
                return null;
            }

            byte[] array = new byte[len / 2];

            for (int i = 0; i < len; i += 2)
            {
                array[i / 2] = byte.Parse(txt.Substring(offset + i, 2), System.Globalization.NumberStyles.HexNumber);
            }
            return array;
        }

        /// <summary>
        /// Same as the full overload, with a space after each byte that is not followed by a line
        /// break.
        /// </summary>
        public static string ByteToHexString(ref byte[] data, int offset, int len, int crperiod)
        {
            return ByteToHexString(ref data, offset, len, crperiod, true);
        }

        /// <summary>
        /// With crperiod 0 everything stays on one line. Otherwise a line break follows each byte
        /// whose index is a multiple of crperiod, so with 4 the first line holds byte 0 alone and
        /// each later line holds four bytes. When space is set, the text ends with a trailing space
        /// unless a break came last.
        /// </summary>
        public static string ByteToHexString(ref byte[] data, int offset, int len, int crperiod, bool space)
        {
            string txt = string.Empty;

            for (int i = 0; i < len; i++)
            {
                txt += data[offset + i].ToString("X2");
                if (crperiod == 0)
                {
                    if (space)
                    {
                        txt += " ";
                    }
                }
                else if (i % crperiod == 0)
                {
                    txt += "\r\n";
                }
                else
                {
                    if (space)
                    {
                        txt += " ";
                    }
                }
            }

            return txt;
        }

        /// <summary>
        /// Each char becomes its UTF-16 code as an int; BinaryToString reverses this.
        /// </summary>
        public static int[] StringToBinary(string txt, int offset, int len)
        {
            int[] array = new int[len];

            for (int i = 0; i < len; i++)
            {
                array[i] = (int)(txt[offset + i]);
            }

            return array;
        }

        /// <summary>
        /// Each int is cast to char, keeping only its low 16 bits.
        /// </summary>
        public static string BinaryToString(int[] data, int offset,int len)
        {
            string result = string.Empty;

            for (int i = 0; i < len; i++)
            {
                result += (char)data[offset + i];
            }

            return result;
        }

        /// <summary>
        /// Requires offset + len within the text, or the string indexer throws; each char keeps
        /// only its low 8 bits.
        /// </summary>
        public static byte[] StringToArray(string txt, int offset, int len)
        {
            byte[] array = new byte[len];

            for (int i = 0; i < len; i++)
            {
                array[i] = (byte)(txt[offset + i]);
            }

            return array;
        }

        /// <summary>
        /// Clears the destination range first, then copies only while text remains, so "AB" written
        /// with len 4 gives 41 42 00 00.
        /// </summary>
        public static void StringToArray(string txt, int toffset, int len, ref byte[] data, int doffset)
        {
            Array.Clear(data, doffset, len);

            for (int i = 0; (i < len) && ((toffset + i) < txt.Length); i++)
            {
                data[doffset + i] = (byte)(txt[toffset + i]);
            }
        }

        /// <summary>
        /// Formats each byte as four hex digits, so 0x1A gives "001A".
        /// </summary>
        public static string UInt16ToString(ref byte[] data, int offset, int len)
        {
            string result = "";

            for (int i = 0; i < len; i++)
            {
                result += data[offset + i].ToString("X04");
            }

            return result;
        }


        /// <summary>
        /// Two uppercase hex digits per byte with no separators: {0x0A, 0xFF} gives "0AFF".
        /// </summary>
        public static string ByteToString(ref byte[] data, int offset, int len)
        {
            string result = "";

            for (int i = 0; i < len; i++)
            {
                result += data[offset + i].ToString("X02");
            }

            return result;
        }

        /// <summary>
        /// Both branches stop at the first zero byte or after len bytes. With checkvalid,
        /// characters outside the letter, digit, punctuation, separator and whitespace classes are
        /// skipped. That drops control bytes other than whitespace, and also math and currency
        /// symbols, so "a+b" gives "ab".
        /// </summary>
        public static string ArrayToString(ref byte[] data, int offset, int len, bool checkvalid)
        {
            if (checkvalid)
            {
                string str = string.Empty;

                for (int i = 0; (i < len) && (data[offset + i] != '\0'); i++)
                {
                    char c = (char)data[offset + i];

                    if (Char.IsLetterOrDigit(c) || Char.IsPunctuation(c) || Char.IsSeparator(c) || Char.IsNumber(c) || Char.IsWhiteSpace(c))
                    {
                        str += c;
                    }
                    //don't add the character just discard it, it must be broken
                }

                return str;
            }
            else
            {
                string str = string.Empty;

                for (int i = 0; (i < len) && (data[offset + i] != '\0'); i++)
                {
                    char c = (char)data[offset + i];

                    if (c == '\0')
                    {
                        break;
                    }
                    else
                    {
                        str += (char)data[offset + i];
                    }
                }

                return str;
            }
        }

        /// <summary>
        /// Defaults to the filtering branch.
        /// </summary>
        public static string ArrayToString(ref byte[] data, int offset, int len)
        {
            return ArrayToString(ref data, offset, len, true);
        }

        /// <summary>
        /// Puts the separator only between items: {"a", "b"} with "," gives "a,b", and an empty
        /// array gives an empty string.
        /// </summary>
        public static string FlattenStringArray(string[] vals, string seperator)
        {
            string tstr = string.Empty;

            for (int i = 0; i < vals.Length; i++)
            {
                if (i > 0)
                {
                    tstr += seperator;
                }

                tstr += vals[i];
            }

            return tstr;
        }

        /// <summary>
        /// Takes the low byte of each char and then encodes to Base64: "AB" gives "QUI=".
        /// </summary>
        public static string stringToB64(string vals)
        {
            return Convert.ToBase64String(StringToArray(vals, 0, vals.Length));
        }

        /// <summary>
        /// The decoded bytes pass through the filtering ArrayToString, so the result stops at the
        /// first zero byte and loses characters it rejects; a round trip through stringToB64 keeps
        /// only text that passes those checks.
        /// </summary>
        public static string B64toString(string vals)
        {
            byte[] b = System.Convert.FromBase64String(vals);
            return ArrayToString(ref b, 0, b.Length);
        }

        /// <summary>
        /// Size 0 returns the empty string right away; otherwise each of the size characters is
        /// drawn from _chars with the shared generator.
        /// </summary>
        public static string GenerateRandomString(int size)
        {
            if (size == 0)
            {
                return string.Empty;
            }

            char[] chars = new char[size];
            for (int i = 0; i < size; i++)
            {
                chars[i] = _chars[sRandomGen.Next(_chars.Length)];
            }
            return new string(chars);
        }

        /// <summary>
        /// Base year shared by DateToBinary, BinaryToDate and the guard in DateToY2KO.
        /// </summary>
        const UInt32 Y2KO = 2000;

        /// <summary>
        /// Bitfield layout: year minus 2000 in bits 26 to 31, month 22 to 25, day 17 to 21, hour 12
        /// to 16, minute 6 to 11, second 0 to 5. For example, 2015-03-07 14:25:30 gives 0x3CCEE65E.
        /// Years before 2000 return 0, which BinaryToDate reads as no date.
        /// </summary>
        public static UInt32 DateToBinary(DateTime val)
        {
            UInt32 dt = 0;

            if (val.Year < Y2KO)
            {
                return 0;
            }

            dt |= (UInt32)((val.Year - Y2KO) << 26);
            dt |= (UInt32)(val.Month << 22);
            dt |= (UInt32)(val.Day << 17);
            dt |= (UInt32)(val.Hour << 12);
            dt |= (UInt32)(val.Minute << 6);
            dt |= (UInt32)(val.Second);

            return dt;
        }

        /// <summary>
        /// Both 0 and 0xFFFFFFFF are treated as no date. Fields that do not form a real date, such
        /// as month 0 or 13, make the DateTime constructor throw, which is caught, so every failure
        /// returns NULL_TIME.
        /// </summary>
        public static DateTime BinaryToDate(UInt32 val)
        {
            if (val == 0xFFFFFFFF || val == 0)
            {

            }
            else
            {
                try
                {
                    int year = (int)((val >> 26) & 0x3F) + (int)Y2KO;
                    int month = (int)((val >> 22) & 0xF);
                    int day = (int)((val >> 17) & 0x1F);
                    int hour = (int)((val >> 12) & 0x1F);
                    int min = (int)((val >> 6) & 0x3F);
                    int sec = (int)((val) & 0x3F);

                    DateTime dt = new DateTime(year, month, day, hour, min, sec);

                    return dt;
                }
                catch
                { }
            }
            return NULL_TIME;
        }


        /// <summary>
        /// Interprets offset as seconds after 2000-01-01 00:00 UTC and returns a UTC DateTime: 60
        /// gives 00:01:00.
        /// </summary>
        public static DateTime Y2KOToDate(UInt32 offset)
        {
            return new DateTime(2000, 1, 1, 0, 0, 0, System.DateTimeKind.Utc) + new System.TimeSpan(0, 0, 0, (int)offset);
        }

        /// <summary>
        /// DateTime subtraction ignores Kind, so a local or unspecified input is counted as if it
        /// were UTC. Fractional seconds are cut off by the cast, and years before 2000 throw.
        /// </summary>
        public static UInt32 DateToY2KO(DateTime date)
        {
            if (date.Year < Y2KO)
            {
                throw (new Exception("Cannot convert dates prior to January 1st, 2000"));
            }

            TimeSpan timeDif = date - new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            return (UInt32)timeDif.TotalSeconds;
        }

        /// <summary>
        /// Six kPa per raw count: 50 gives 300.
        /// </summary>
        public static float ByteToKPA(int val)
        {
            return val * 6.0f;
        }

        /// <summary>
        /// The arithmetic is int, so the quotient is truncated before becoming float. Adding 57,
        /// about half of 115, rounds count × 100 / 115 to the nearest whole psi: 50 gives 5057 /
        /// 115 = 43.
        /// </summary>
        public static float ByteToPSI(int val)
        {
            return ((val * 100) + 57) / 115;
        }

        /// <summary>
        /// Same scale as ByteToKPA.
        /// </summary>
        public static float intToKPA(int val)
        {
            return val * 6.0f;
        }

        /// <summary>
        /// Same rounded int result as ByteToPSI.
        /// </summary>
        public static float intToPSI(int val)
        {
            return ((val * 100) + 57) / 115;
        }

        public static float floatToKPA(float val)
        {
            return val * 6.0f;
        }

        /// <summary>
        /// Float form of the same scale, without truncation: 50 gives about 43.97.
        /// </summary>
        public static float floatToPSI(float val)
        {
            return (float)((val * 100.0f + 57.0f) / 115.0f);
        }

        /// <summary>
        /// Moves the raw value one count away from 40 before halving: 40 becomes 41 and gives 0.5,
        /// 39 becomes 38 and gives -1.0, 60 becomes 61 and gives 10.5.
        /// </summary>
        public static float ByteToDEGC(byte val)
        {
            float temp = (float)val;

            if (temp >= 40)
            {
                temp++;
            }
            else
            {
                temp--;
            }

            return (temp - 40.0f) / 2.0f;
        }

        public static float ByteToDEGF(byte val)
        {
            return C2F(ByteToDEGC(val));
        }

        /// <summary>
        /// Half a kPa per count in this scale.
        /// </summary>
        public static float ST_uintToKPA(int val)
        {
            return (float)(val * 0.5f);
        }

        /// <summary>
        /// 0.0725 psi per count, roughly the 0.5 kPa step of ST_uintToKPA in psi.
        /// </summary>
        public static float ST_uintToPSI(int val)
        {
            return (float)(val * 0.07251500338315964); // 10.150= > 70 PSI
        }

        /// <summary>
        /// Inverse of ST_uintToPSI; the result is not rounded to a whole count.
        /// </summary>
        public static float ST_PSIToUInt(float val)
        {
            return (float)(val / 0.07251500338315964);
        }

        /// <summary>
        /// One degree per count, offset by 40: 65 gives 25.
        /// </summary>
        public static float ST_uintToDEGC(int val)
        {
            return val - 40.0f;
        }

        /// <summary>
        /// Adding 0.5 before the int cast rounds positive Fahrenheit values to the nearest degree:
        /// 65 gives 25 °C, then 77.5, then 77.
        /// </summary>
        public static int ST_uintToDEGF(int val)
        {
            return (int)((val - 40.0f) * 9.0f / 5.0f + 32.5f);
        }

        /// <summary>
        /// Half a degree per count, offset by 80: 130 gives 25.
        /// </summary>
        public static float logToDEGC(int val)
        {
            return (float)((val - 80.0f) / 2.0f);
        }

        /// <summary>
        /// (val - 80) × 9 / 10 is half-degree Celsius times 1.8; the extra 0.5 stays in the float
        /// result, so 130 gives 77.5.
        /// </summary>
        public static float logToDEGF(int val)
        {
            return (float)((val - 80.0f) * 9.0f / 10.0f + 32.5f);
        }

        /// <summary>
        /// Half a degree per count, offset by 40: 90 gives 25; DEGCToInt is the inverse.
        /// </summary>
        public static float intToDEGC(int val)
        {
            return (float)((val - 40.0f) / 2.0f);
        }

        /// <summary>
        /// 90 gives 25 °C and returns 77.5, since the float keeps the added 0.5.
        /// </summary>
        public static float intToDEGF(int val)
        {
            return (float)((val - 40.0f) * 9.0f / 10.0f + 32.5f);
        }

        /// <summary>
        /// Same one-count nudge away from 40 as ByteToDEGC, but with offset 80: 130 becomes 131 and
        /// gives 25.5.
        /// </summary>
        public static float floatToDEGC(float val)
        {
            if (val >= 40)
            {
                val++;
            }
            else
            {
                val--;
            }

            return (float)((val - 80.0f) / 2.0f);
        }

        public static float floatToDEGF(float val)
        {
            return (float)((val - 80.0f) * 9.0f / 10.0f + 32.5f);
        }

        /// <summary>
        /// Int division truncates: 305 gives 50. The byte cast keeps only the low 8 bits, so
        /// results above 255 (from 1536 kPa) wrap.
        /// </summary>
        public static byte KPAToByte(int val)
        {
            return (byte)(val / 6);
        }

        /// <summary>
        /// Inverse of ByteToPSI: 44 psi gives (5060 - 57) / 100 = 50.
        /// </summary>
        public static byte PSIToByte(int val)
        {
            return (byte)(((val * 115) - 57) / 100);
        }

        /// <summary>
        /// Same truncating division as KPAToByte, without the byte limit.
        /// </summary>
        public static int KPAToInt(int val)
        {
            return (val / 6);
        }

        /// <summary>
        /// Same formula as PSIToByte, without the byte limit.
        /// </summary>
        public static int PSIToInt(int val)
        {
            return (int)((val * 115) - 57) / 100;
        }

        /// <summary>
        /// Inverse of intToDEGC: 25 gives 90.
        /// </summary>
        public static int DEGCToInt(int val)
        {
            return (int)(((float)(val * 2.0f)) + 40.0f);
        }

        /// <summary>
        /// Fahrenheit goes to whole Celsius through a truncating cast, then to counts: 77 gives 25,
        /// then 90.
        /// </summary>
        public static int DEGFToInt(int val)
        {
            return DEGCToInt((int)F2C(val));
        }

        /// <summary>
        /// Same formula as DEGCToInt; the byte cast keeps the low 8 bits, so results outside 0 to
        /// 255 wrap.
        /// </summary>
        public static byte DEGCToByte(int val)
        {
            val = (int)((float)(val * 2.0f) + 40.0f);
            return (byte)val;
        }

        public static byte DEGFToByte(int val)
        {
            return DEGCToByte((int)F2C(val));
        }

        /// <summary>
        /// The member order gives N, E, S and W the values 0 to 3, which compassDirectionFromAngle
        /// reaches by dividing an angle by 90; the order must not change.
        /// </summary>
        enum CompassDirection
        {
            N,
            E,
            S,
            W
        }

        /// <summary>
        /// Expects angles from 0 up to but not including 360. Exact multiples of 90 give one letter
        /// (90 gives "E"). Otherwise a quadrant pair is built (45 gives "NE"). When the
        /// whole-degree part is not a multiple of 45, the nearer cardinal is put in front: 22.5
        /// gives "NNE", 67.5 gives "ENE", 200 gives "SSW".
        /// </summary>
        public static string compassDirectionFromAngle(float angle)
        {
            string dirStr = "";

            if ((angle % 90.0) == 0.0)
            {
                dirStr = ((CompassDirection)((int)(angle / 90.0))).ToString();
            }
            else
            {
                dirStr = (angle > 90.0) && (angle < 270.0) ? "S" : "N";
                dirStr += (angle < 180.0) ? "E" : "W";

                if ((int)(angle) % 45 != 0.0)
                {
                    if (((angle - 22.5) % 90.0) == 0.0)
                    {
                        dirStr = ((CompassDirection)((int)((angle - 22.5) / 90.0))).ToString() + dirStr;
                    }
                    else
                    {
                        dirStr = ((CompassDirection)((int)(((angle + 22.5) / 90.0) % 4))).ToString() + dirStr;
                    }
                }
            }

            return dirStr;
        }

        /// <summary>
        /// Divides by 0.14504 psi per kPa: 30 psi gives about 206.84 kPa.
        /// </summary>
        public static decimal PSI2KPA(decimal PSI)
        {
            return PSI / 0.14504M;
        }

        /// <summary>
        /// Moves the value 3 kPa further from zero before scaling: 200 gives 203 × 0.14504 =
        /// 29.44312, and -200 gives -29.44312.
        /// </summary>
        public static decimal KPA2PSI(decimal KPA)
        {
            if (KPA < 0)
            {
                return ((KPA - 3) * 0.14504M);
            }
            else
            {
                return ((KPA + 3) * 0.14504M);
            }
        }

        /// <summary>
        /// Plain scaling, without the 3 kPa offset that KPA2PSI adds.
        /// </summary>
        public static float K2P(float kpa)
        {
            return kpa * 0.14504f;
        }

        public static float C2F(float C)
        {
            return (C * 9.0f) / 5.0f + 32.0f;
        }

        public static float F2C(float F)
        {
            return (F - 32.0f) * 5.0f / 9.0f;
        }

        #region COLD INFLATION

        public enum ColdInflFormula
        {
            //Warning ordering must be maintained
            Dry,
            /// <summary>
            /// Dry has value 0 and Wet has value 1.
            /// </summary>
            Wet,
            // Not a formula: the number of formulas above, used as a modulus when stepping
            // through them. It stays last.
            CountST
        }

        /// <summary>
        /// Only bit 0x40 of the control byte matters here: set means Wet, clear means Dry.
        /// </summary>
        public static ColdInflFormula decodeColdFormula(int control)
        {
            if ((control & 0x40) != 0x40)
            {
                return ColdInflFormula.Dry;
            }
            else
            {
                return ColdInflFormula.Wet;
            }
        }

        /// <summary>
        /// The low nibble encodes the base temperature in 5-degree steps from code 1 upward; code 0
        /// falls back to 20. Code 5 gives 0, and code 9 gives 20.
        /// </summary>
        public static byte decodeColdBaseTemp(int control)
        {
            return (byte)(((control & 0xF) == 0x00) ? 20 : ((control & 0xF) - 0x1) * 5 - 20);
        }

        /// <summary>
        /// Inverse of the two decoders: Wet at 20 degrees gives 0x40 | 9 = 0x49. Only temperatures
        /// from -20 to 50 fit the low nibble; 55 gives 16, which sets bit 4 and leaves a nibble of
        /// 0.
        /// </summary>
        public static byte encodeColdConfig(ColdInflFormula formula, int temperature)
        {
            byte control = (byte)((formula == ColdInflFormula.Wet) ? 0x40 : 0x00);

            return (byte)(control | ((temperature + 20) / 5 + 1));
        }

        /// <summary>
        /// No unit conversion is applied, so the result stays in raw pressure counts.
        /// </summary>
        public static int calcColdInfl(ColdInflFormula formula, int bytePress, int byteTemp, int baseTemp)
        {
            return calcColdInfl(formula, bytePress, byteTemp, baseTemp, null);
        }

        /// <summary>
        /// Wet, and any value other than Dry, uses the quadratic formula; Dry uses the linear
        /// legacy one. A null metric returns raw counts, false returns psi truncated to int, and
        /// true returns kPa.
        /// </summary>
        public static int calcColdInfl(ColdInflFormula formula, int bytePress, int byteTemp, int baseTemp, bool? metric)
        {
            int press = 0;

            switch (formula)
            {
                case ColdInflFormula.Wet:
                default:
                    press = calcColdInfl(bytePress, byteTemp, baseTemp);
                    break;
                case ColdInflFormula.Dry:
                    press = calcColdInflLegacy(bytePress, byteTemp, baseTemp);
                    break;
            }

            if (metric == null)
            { }
            else if (!(bool)metric)
            {
                press = (int)intToPSI(press);
            }
            else
            {
                press = (int)intToKPA(press);
            }

            return press;
        }

        /// <summary>
        /// tempRef re-encodes baseTemp as in encodeColdConfig, so (tempRef - 1) × 5 is baseTemp +
        /// 20, and byteTemp / 2 is the measured temperature + 20 on the intToDEGC scale. tmp is
        /// therefore the rise above base in degrees. Example: base 20, byteTemp 100 and bytePress
        /// 250 give tmp 10 and fac 1040. numer is 21730000 / 1040 = 20894, and 20894 / 87 = 240
        /// cold counts.
        /// </summary>
        private static int calcColdInfl(int bytePress, int byteTemp, int baseTemp)
        {
            byte tempRef = (byte)(((baseTemp + 20) / 5) + 1);
            sbyte tmp = (sbyte)((byteTemp / 2) - ((tempRef - 1) * 5));
            short fac = (short)(tmp * 4 + 1000);

            int numer = -200 * tmp * tmp + 87000 * bytePress;
            numer /= fac;
            fac = (short)(numer / 87);

            // Clamps to 0 to 255, so the result always fits a byte-sized pressure count.
            if (fac < 0)
            {
                fac = 0;
            }
            else if (fac > 255)
            {
                fac = 255;
            }

            return fac;
        }

        /// <summary>
        /// Inverse of the wet cold formula: converts cold counts to psi, applies hot = cold × (1 +
        /// 0.004Δ) + 0.002Δ² with Δ the rise over base, then converts back. Example: cold 240 (209
        /// psi), byteTemp 100 and base 20 give 217.56, truncated to 217, then 248 counts. Δ of 0
        /// returns the input, skipping the lossy psi round trip.
        /// </summary>
        public static int CorrelatePressure(ColdInflFormula formula, int byteCold, int byteTemp, int baseTemp)
        {
            if (formula == ColdInflFormula.Dry)
            {
                return CorrelatePressureLegacy(byteCold, byteTemp, baseTemp);
            }

            //equation from http://www.moderntyre.com.au/moderntyre/joomla/images/stories/tirepressurefollowupwebsams.pdf

            float kpaCold = DataConv.intToPSI(byteCold);
            float tempDelta = DataConv.intToDEGC(byteTemp) - baseTemp;

            if (tempDelta != 0)
            {
                return DataConv.PSIToInt((int)(kpaCold * (1 + 0.004 * tempDelta) + 0.002 * tempDelta * tempDelta));
            }

            return byteCold;
        }

        /// <summary>
        /// Finds the temperature at which cold pressure byteCold would read as bytePress. Dry
        /// inverts the legacy linear formula in raw counts. Wet solves 0.002Δ² + 0.004·cold·Δ +
        /// (cold − hot) = 0 in psi, takes the positive root, and returns base + Δ (truncated) as a
        /// raw temperature count.
        /// </summary>
        public static int CorrelateTemperature(ColdInflFormula formula, int bytePress, int byteCold, int baseTemp)
        {
            if (formula == ColdInflFormula.Dry)
            {
                baseTemp = DataConv.DEGCToInt(baseTemp);

                // Avoids dividing by zero; raising both values by one keeps their difference,
                // which is what the formula scales.
                if (bytePress == 0)
                {
                    bytePress++;
                    byteCold++;
                }

                return baseTemp - ((byteCold - bytePress) * 600 / bytePress);
            }

            //equation from http://www.moderntyre.com.au/moderntyre/joomla/images/stories/tirepressurefollowupwebsams.pdf

            float kpaCold = DataConv.intToPSI(byteCold);
            float kpaHot = DataConv.intToPSI(bytePress);

            //http://www.wolframalpha.com/input/?i=solve+(a*x*x)%2Bb*x%2Bc+%3D0
            
            float a = 0.002f;
            float b = 0.004f * kpaCold;
            float c = (kpaCold - kpaHot);
            
            //laziness, just shove the unsimplified equation in directly brought to you by my new friend http://www.codeproject.com/Articles/9738/C-Math-Equation-Evaluator

            float tempDelta = (-b + (float)Math.Sqrt((b * b) - (4 * a * c))) / (2 * a);

            return DataConv.DEGCToInt(baseTemp + (int)tempDelta);
        }

        /// <summary>
        /// baseTemp becomes raw temperature counts first, so both temperatures share a scale.
        /// Example: base 20 becomes 80, and with byteTemp 100 and bytePress 250, 250 + 250 × (-20)
        /// / 600 = 250 − 8 = 242; int division truncates toward zero.
        /// </summary>
        private static int calcColdInflLegacy(int bytePress, int byteTemp, int baseTemp)
        {
            baseTemp = DataConv.DEGCToInt(baseTemp);

            return (bytePress + (bytePress * (baseTemp - byteTemp) / 600));
        }

        /// <summary>
        /// Inverse of the legacy formula: cold 242, base 80 and temperature 100 give 242 × 600 /
        /// 580 = 250.
        /// </summary>
        private static int CorrelatePressureLegacy(int byteCold, int byteTemp, int baseTemp)
        {
            baseTemp = DataConv.DEGCToInt(baseTemp);
            return byteCold * 600 / (600 + (baseTemp - byteTemp));
        }
        #endregion

        /// <summary>
        /// Scales by 0.6214 and rounds to two decimals: 100 gives 62.14.
        /// </summary>
        public static float KPH2MPH(float k)
        {
            return ((float)Math.Round((k * 0.6214), 2));
        }

        /// <summary>
        /// Copies the marshalled form of obj into a new array of Marshal.SizeOf(obj) bytes, going
        /// through a temporary unmanaged buffer that is freed before returning.
        /// </summary>
        public static byte[] StructureToByteArray(object obj)
        {
            int len = Marshal.SizeOf(obj);

            byte[] arr = new byte[len];

            System.IntPtr ptr = Marshal.AllocHGlobal(len);

            Marshal.StructureToPtr(obj, ptr, true);

            Marshal.Copy(ptr, arr, 0, len);

            Marshal.FreeHGlobal(ptr);

            return arr;
        }

        /// <summary>
        /// obj supplies the type and size, then is replaced by a new boxed instance read from the
        /// bytes; bytearray must hold at least that many bytes or Marshal.Copy throws.
        /// </summary>
        public static void ByteArrayToStructure(byte[] bytearray, ref object obj)
        {
            int len = Marshal.SizeOf(obj);

            System.IntPtr i = Marshal.AllocHGlobal(len);

            Marshal.Copy(bytearray, 0, i, len);

            obj = Marshal.PtrToStructure(i, obj.GetType());

            Marshal.FreeHGlobal(i);

        }

        /// <summary>
        /// Decodes a 9-byte record at offset. Byte 0 holds the latitude hemisphere bit and whole
        /// degrees, bytes 1 and 2 a fraction, and byte 3 whole longitude degrees with its fraction
        /// in bytes 4 and 5. Byte 6 holds the longitude sign bit and speed, byte 7 an error value,
        /// and byte 8 heading and fix.
        /// </summary>
        public static BelmeLor.Coms.Command.GPSData ByteToGPSStruct(byte[] data, int offset)
        {
            BelmeLor.Coms.Command.GPSData gps = new BelmeLor.Coms.Command.GPSData();

            // The low five bits count 11.25-degree steps, 32 of which make a full circle; the top
            // three bits are the fix value.
            gps.gpsheading = (int)((data[offset + 8] & 31) * 11.25);

            gps.gpsfix = data[offset + 8] >> 5;

            gps.gpsspeed = (byte)(data[offset + 6] & 0x7F);

            gps.gpserror = data[offset + 7];

            // When the error byte has its top bit set and is not 0xFF, bits 2 to 6 carry extra
            // speed in steps of 2 and only the low three bits remain as error. For example, 0x8A
            // adds 4 to the speed and leaves error 2.
            if (((gps.gpserror & 0x80) == 0x80) && (gps.gpserror != 0xFF))
            {
                gps.gpsspeed += (byte)((gps.gpserror & 0x7C) >> 1);

                gps.gpserror &= (byte)(0x7);
            }


            // The big-endian 16-bit fraction is in units of 1/60000 degree: 0x75, 0x30 (30000)
            // adds 0.5.
            double dec = (double)(data[offset + 5] | data[offset + 4] << 8) / 60000;

            double whl = (double)data[offset + 3];

            gps.gpslong = whl + dec;

            // A set top bit in byte 6 makes the longitude negative.
            if ((data[offset + 6] & 0x80) == 0x80)
            {
                gps.gpslong *= -1;
            }

            dec = (double)(data[offset + 2] | data[offset + 1] << 8) / 60000;

            whl = (double)(data[offset] & 0x7F);

            gps.gpslat = whl + dec;

            // Latitude uses the opposite sense: a clear top bit in byte 0 makes it negative.
            if ((data[offset] & 0x80) != 0x80)
            {
                gps.gpslat *= -1;
            }

            // Keeps the undecoded 9 bytes; fewer than 9 bytes after offset makes Array.Copy throw.
            gps.rawdata = new byte[9];

            System.Array.Copy(data, offset, gps.rawdata, 0, 9);

            return gps;
        }

        /// <summary>
        /// Times before START_TIME return 0. Otherwise the result is whole seconds since that
        /// epoch, with fractions cut off.
        /// </summary>
        public static long DateToDB(DateTime val)
        {
            if (val < START_TIME)
            {
                return (0);
            }

            //seconds offset from utc epoch
            return (long)((val - START_TIME).TotalSeconds);
        }

        /// <summary>
        /// Inverse of DateToDB: 0 gives the epoch itself, and 86400 gives one day later.
        /// </summary>
        public static DateTime DBToDate(long val)
        {
            return START_TIME + new System.TimeSpan(0, 0, 0, (int)val);
        }

        /// <summary>
        /// A negative span gives an empty string. The int cast truncates, so spans just under zero
        /// seconds count as 0 and format as under one minute.
        /// </summary>
        public static string TimeDiff(DateTime from, DateTime to)
        {
            TimeSpan regspan = to - from;

            if ((int)regspan.TotalSeconds >= 0)
            {
                return TimeDiff(regspan);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Spans under 60 minutes show minutes, with "&lt;1" below one minute. Under 24 hours show
        /// hours plus leftover minutes, so 90 minutes gives 1 hour 30 minutes. Up to 365 days show
        /// days plus leftover hours, and anything longer is "1+ year". Unit words come from the
        /// localized Strings table.
        /// </summary>
        public static string TimeDiff(TimeSpan regspan)
        {
            string text = Strings.Common_N_A;

            if ((int)regspan.TotalMinutes < 60)
            {
                if (regspan.TotalMinutes < 1)
                {
                    text = "<1 " + Strings.Unit_Minute;
                }
                else if ((int)regspan.TotalMinutes == 1)
                {
                    text = ((int)regspan.TotalMinutes).ToString() + " " + Strings.Unit_Minute;
                }
                else
                {
                    text = ((int)regspan.TotalMinutes).ToString() + " " + Strings.Common_Minutes;
                }
            }
            else if ((int)regspan.TotalHours < 24)
            {
                if ((int)regspan.TotalHours == 1)
                {
                    text = ((int)regspan.TotalHours).ToString() + " " + Strings.Unit_Hour;
                }
                else
                {
                    text = ((int)regspan.TotalHours).ToString() + " " + Strings.Unit_hours;
                }
                if (regspan.Minutes != 0)
                {
                    text += " " + regspan.Minutes.ToString() + " " + Strings.Common_Minutes;
                }
            }
            else
            {
                if ((int)regspan.TotalDays == 1)
                {
                    text = ((int)regspan.TotalDays).ToString() + " " + Strings.Unit_Day;
                }
                else if ((int)regspan.TotalDays <= 365)
                {
                    text = ((int)regspan.TotalDays).ToString() + " " + Strings.Unit_Days;
                }
                else
                {
                    text = ("1+ " + Strings.Unit_year);
                    return text;
                }
                if (regspan.Hours != 0)
                {
                    text += " " + regspan.Hours.ToString() + " " + Strings.Unit_hours;
                }
            }

            return text;
        }

        /// <summary>
        /// value is passed by copy, so the compound assignment only changes the returned result,
        /// never the caller's variable.
        /// </summary>
        public static int FlagSet(int value, int flags)
        {
            return value |= flags;
        }

        public static int FlagClear(int value, int flags)
        {
            return value &= ~flags;
        }

        /// <summary>
        /// True only when every bit of flag is set in value: 0b0110 tested for 0b0011 is false. A
        /// flag of 0 is always true.
        /// </summary>
        public static bool FlagTest(int value, int flag)
        {
            return ((value & flag) == flag);
        }

        public static uint FlagSet(uint value, uint flags)
        {
            return value |= flags;
        }

        public static uint FlagClear(uint value, uint flags)
        {
            return value &= ~flags;
        }

        public static bool FlagTest(uint value, uint flag)
        {
            return ((value & flag) == flag);
        }

        /// <summary>
        /// Throws when field needs more than fieldlen bits. The mask is built by clearing the bits
        /// below fieldpos and then those above fieldpos + fieldlen − 1, so only the field's bits
        /// remain. For fieldpos 4 and fieldlen 3 the mask is 0x70, and writing 5 into 0xFF gives
        /// 0x8F | 0x50 = 0xDF.
        /// </summary>
        public static uint FieldSet(uint value, uint field, int fieldpos, int fieldlen)
        {
            uint mask = 0xffffffff;

            if (field > (Math.Pow(2,fieldlen)-1))
            {
                throw (new Exception("Field overflow"));
            }

            mask >>= fieldpos;
            mask <<= fieldpos;

            mask <<= (32 - (fieldpos + fieldlen)); //shift off top bits
            mask >>= (32 - (fieldpos + fieldlen)); //shift back

            value = DataConv.FlagClear(value, mask);


            value = DataConv.FlagSet(value, field << fieldpos);

            return value;
        }

        /// <summary>
        /// Drops the bits above the field by shifting it to the top, then shifts right by 32 −
        /// fieldlen to bring it down to bit 0: 0xDF with fieldpos 4 and fieldlen 3 gives 5.
        /// </summary>
        public static uint FieldGet(uint value, int fieldpos, int fieldlen)
        {
            value <<= (32 - (fieldlen + fieldpos)); //shift off top bits
            value >>= (32 - (fieldlen + fieldpos)) + fieldpos; //shift back and off bottom
            return value;
        }

        /// <summary>
        /// Same extraction on 64 bits, where shift counts are taken modulo 64.
        /// </summary>
        public static ulong FieldGet(ulong value, int fieldpos, int fieldlen)
        {
            value <<= (64 - (fieldlen + fieldpos)); //shift off top bits
            value >>= (64 - (fieldlen + fieldpos)) + fieldpos; //shift back and off bottom
            return value;
        }

        /// <summary>
        /// Key bytes read by crypt; the array length sets the modulus for the key position.
        /// </summary>
        static byte[] key = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        //Encrypted and decrypts payload starting at offset, does not alter data in place but returns new array:
        //encrypt - set to true if data is to be encrypted
        //offset - start offset for processing
        //length - number of bytes to process or leave at 0 for all
        //returns new array modified
        public static byte[] crypt(byte iv, byte idl, byte[] payload, bool encrypt, int offset, int length)
        {
            // With length 0 the copy is payload.Length long, so the range check below passes only
            // when offset is 0.
            byte[] copy = new byte[(length == 0) ? payload.Length : length];

            if (copy.Length > payload.Length - offset)
            {
                throw (new Exception("Invalid offset/length"));
            }

            // iv picks the starting key position modulo the table length: with 16 entries, iv 20
            // starts at index 4.
            int keyidx = iv % key.Length;

            for (int b = 0; b < copy.Length; b++)
            {
                // Each byte is XORed with the current key byte and idl; XOR undoes itself, so
                // decrypting with the same iv and idl restores the data as long as the key
                // positions advance identically.
                copy[b] = (byte)(payload[offset + b] ^ key[keyidx] ^ idl);

                // The step of 1 to 4 always comes from the low two bits of the ciphertext byte
                // (the output when encrypting, the input when decrypting), which keeps both sides
                // on the same key positions. A ciphertext byte 0x07 steps by 4.
                byte stp = (byte)(((encrypt ? copy[b] : payload[offset + b]) & 3) + 1);

                // Wraps the key position around the end of the table.
                keyidx = (keyidx + stp) % key.Length;
            }

            return copy;
        }


    }
}
