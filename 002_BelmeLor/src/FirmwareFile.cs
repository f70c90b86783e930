/*
 * Loads a merged firmware file holding two 64 KB images, with the HW8 image at offset 0 and the
 * HW7 image at 0x10000, optionally followed by changelog text. The constructor reads the whole
 * file, verifies each image's leading CRC, and then copies header fields from fixed offsets into a
 * FirmwareDescriptor2. Any failure throws, so a constructed object always has both image CRCs
 * verified. The flag properties and ToString only read that descriptor.
 */
using System;
using System.IO;

namespace BelmeLor
{
    public class FirmwareFile
    {
        public const int HW8_FILE_SIZE = 0x010000;		// 64 Kb
        public const int HW7_FILE_SIZE = 0x010000;		// 64 kb
        /// <summary>
        /// Files shorter than 128 KB or longer than 256 KB are rejected; bytes beyond 128 KB are
        /// treated as changelog.
        /// </summary>
        private const int MIN_MERGED_FILE_SIZE = 0x020000;		// 128 Kb
        private const int MAX_MERGED_FILE_SIZE = 0x040000;		// 256 Kb

        public const int HW8_FILE_OFFSET = 0 * HW8_FILE_SIZE;
        public const int HW7_FILE_OFFSET = 1 * HW7_FILE_SIZE;

        /// <summary>
        /// Header offsets are relative to the start of each image. HW7 offsets are added to
        /// HW7_FILE_OFFSET when read, so the HW7 application field sits at absolute 0x1F1F0.
        /// </summary>
        private const int OFFSET_HW7_CRC = 0;
        private const int OFFSET_HW7_MINHW = OFFSET_HW7_CRC + 2;
        private const int OFFSET_HW7_MAXHW = OFFSET_HW7_MINHW + 2;
        private const int OFFSET_HW7_MINBOOT = OFFSET_HW7_MAXHW + 2;
        private const int OFFSET_HW7_APPL = 0xF1F0;

        private const int OFFSET_HW8_CRC = 0x00;
        private const int OFFSET_HW8_MINHW = OFFSET_HW8_CRC + 2;
        private const int OFFSET_HW8_MAXHW = OFFSET_HW8_MINHW + 2;
        private const int OFFSET_HW8_APPL = OFFSET_HW8_MAXHW + 2;
        private const int OFFSET_HW8_MINBOOT = OFFSET_HW8_APPL + 2;
        private const int OFFSET_HW8_PROTO = 0x10;
        private const int OFFSET_HW8_DISPLAY = 0x12;
        private const int OFFSET_HW8_RETAIN_NET = 0x14;
        private const int OFFSET_HW8_RETAIN_DATALOG = 0x16;
        private const int OFFSET_HW8_RETAIN_EVENTS = 0x18;
        private const int OFFSET_HW8_RETAIN_GENERAL = 0x1e;
        private const int OFFSET_HW8_APPLCONDITIONALBUILD = 0x1a;

        /// <summary>
        /// Bit masks tested against the conditional-build byte at offset 0x1a of the HW8 image.
        /// </summary>
        private const byte FLAGS_APPLCONDBUILD_DEBUG = 0x80;
        private const byte FLAGS_APPLCONDBUILD_ESPANOL = 0x20;
        private const byte FLAGS_APPLCONDBUILD_TIBBO = 0x08;
        private const byte FLAGS_APPLCONDBUILD_GPRS = 0x04;
        private const byte FLAGS_APPLCONDBUILD_MMSI = 0x01;

        /// <summary>
        /// Holds the entire file, including both images and any changelog. It is public, so callers
        /// can read or change it directly.
        /// </summary>
        public byte[] image;
        public string filepath;
        /// <summary>
        /// These are the CRC values read from each image header, already confirmed to match the
        /// computed ones.
        /// </summary>
        public ushort hw7_CRC;
        public ushort hw8_CRC;

        public FirmwareDescriptor2 fdesc;

        public string changelog
        {
            get
            {
                // Each byte after 128 KB becomes one char. Example: a 0x20010-byte file yields a
                // 16-character string, and a file of exactly 128 KB yields an empty string.
                if (image.Length <= MIN_MERGED_FILE_SIZE) return (string.Empty);

                int i = MIN_MERGED_FILE_SIZE;
                int n = 0;
                char[] c = new char[image.Length - MIN_MERGED_FILE_SIZE];

                while (i < image.Length)
                    c[n++] = (char)image[i++];

                return new string(c);
            }
        }

        public bool haschangelog
        {
            get { return (image.Length > MIN_MERGED_FILE_SIZE); }
        }

        /// <summary>
        /// A flags byte of 0xff makes every flag property false, regardless of its bits.
        /// </summary>
        public bool flag_debug
        { get { return (fdesc.FLAGS != 0xff && (fdesc.FLAGS & FLAGS_APPLCONDBUILD_DEBUG) != 0); } }

        public bool flag_espanol
        { get { return (fdesc.FLAGS != 0xff && (fdesc.FLAGS & FLAGS_APPLCONDBUILD_ESPANOL) != 0); } }

        public bool flag_tibbo
        {
            get
            {
                return (fdesc.FLAGS != 0xff && (fdesc.FLAGS & FLAGS_APPLCONDBUILD_TIBBO) != 0);
            }
        }

        public bool flag_gprs
        {
            get
            {
                return (fdesc.FLAGS != 0xff && (fdesc.FLAGS & FLAGS_APPLCONDBUILD_GPRS) != 0);
            }
        }

        public bool flag_mmsi
        { get { return (fdesc.FLAGS != 0xff && (fdesc.FLAGS & FLAGS_APPLCONDBUILD_MMSI) != 0); } }


        public FirmwareFile(string path)
        {
            filepath = path;

            if (!File.Exists(path))
                throw new Exception("Unable to find image file " + path);

            UInt16 crc;

            FileInfo fi = new FileInfo(path);
            if (fi.Length < MIN_MERGED_FILE_SIZE || fi.Length > MAX_MERGED_FILE_SIZE)
                throw new Exception("File length is invalid " + path);

            // Read whole thing to memory

            image = new byte[fi.Length];
            FileStream fs = new FileStream(filepath,
                FileMode.Open, FileAccess.Read);
            fs.Read(image, 0, (int)fi.Length);
            fs.Close();


            // Each image starts with a 2-byte CRC over its remaining 0xFFFE bytes with seed
            // 0xffff. A mismatch in either image rejects the file.
            hw8_CRC = DataConv.Byte2Short(ref image, OFFSET_HW8_CRC);             // CRC 
            crc = DataConv.calcCRC(ref image, OFFSET_HW8_CRC + 2, HW8_FILE_SIZE - 2, 0xffff);
            if (crc != hw8_CRC)
                throw new Exception("HW8 image CRC failed " + path);

            hw7_CRC = DataConv.Byte2Short(ref image, OFFSET_HW7_CRC + HW7_FILE_OFFSET);             // CRC 
            crc = DataConv.calcCRC(ref image, OFFSET_HW7_CRC + 2 + HW7_FILE_OFFSET, HW7_FILE_SIZE - 2, 0xffff);
            if (crc != hw7_CRC)
                throw new Exception("HW7 image CRC failed " + path);
            
            fdesc = new FirmwareDescriptor2();
            // Only the HW8 image supplies the flags, protocol, display and retention fields. The
            // HW7 header contributes just application, hardware-range and boot values.
            fdesc.FLAGS = image[OFFSET_HW8_APPLCONDITIONALBUILD];
            fdesc.HW8_APPL = DataConv.Byte2Short(ref image, OFFSET_HW8_APPL);
            fdesc.HW8_PROTO = DataConv.Byte2Short(ref image, OFFSET_HW8_PROTO);

            fdesc.HW8_MINHW = DataConv.Byte2Short(ref image, OFFSET_HW8_MINHW);
            fdesc.HW8_MAXHW = DataConv.Byte2Short(ref image, OFFSET_HW8_MAXHW);
            fdesc.HW8_MINBOOT = DataConv.Byte2Short(ref image, OFFSET_HW8_MINBOOT);
            fdesc.HW8_DISPLAY = DataConv.Byte2Short(ref image, OFFSET_HW8_DISPLAY);
            fdesc.HW8_RETAIN_NET = DataConv.Byte2Short(ref image, OFFSET_HW8_RETAIN_NET);
            fdesc.HW8_RETAIN_GENERAL = DataConv.Byte2Short(ref image, OFFSET_HW8_RETAIN_GENERAL);
            fdesc.HW8_RETAIN_EVENTS = DataConv.Byte2Short(ref image, OFFSET_HW8_RETAIN_EVENTS);
            fdesc.HW8_RETAIN_DATALOG = DataConv.Byte2Short(ref image, OFFSET_HW8_RETAIN_DATALOG);

            fdesc.HW7_APPL = DataConv.Byte2Short(ref image, OFFSET_HW7_APPL + HW7_FILE_OFFSET);
            fdesc.HW7_MINHW = DataConv.Byte2Short(ref image, OFFSET_HW7_MINHW + HW7_FILE_OFFSET);
            fdesc.HW7_MAXHW = DataConv.Byte2Short(ref image, OFFSET_HW7_MAXHW + HW7_FILE_OFFSET);
            fdesc.HW7_MINBOOT = DataConv.Byte2Short(ref image, OFFSET_HW7_MINBOOT + HW7_FILE_OFFSET);

            fdesc.FLAGS = fdesc.FLAGS;
        }

        /// <summary>
        /// Formats the HW8 application value through TMSVersion; the HW7 value plays no part.
        /// </summary>
        public override string ToString()
        {
            TMSVersion tv = new TMSVersion((UInt16)fdesc.HW8_APPL);
            return tv.ToString();
        }
    }
}
