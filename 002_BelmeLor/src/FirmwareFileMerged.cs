/*
 * Reads a merged firmware container and lists the firmware images inside it that belong to
 * hardware types 8 and 4. Data comes from one of two sources: the raw container bytes (from a file
 * or from a caller's array), which ProcessImage checks and parses, or a FirmwareMergedDesc built
 * from XML by ParseFirmwareDescriptor, which the descriptor constructor converts directly. The
 * private accessors (imagecount, image_hardware, image_offset and the rest) hide which source is
 * in use, because they test descriptor != null on every call. Each parsed image is a FirmwareImage
 * subclass that keeps a back reference and rereads its header bytes from the owner on every
 * property access. The Match and ContainsLater methods then filter validImages by a client's
 * hardware version, auxiliary module and application version.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace BelmeLor
{
	/// <summary>
	/// Only one of image and descriptor is expected to be populated. The byte constructors leave
	/// descriptor null, and the descriptor constructor leaves image null, so hasimage is false in
	/// descriptor mode.
	/// </summary>
	public class FirmwareFileMerged
	{
		/// <summary>
		/// The whole container as read, container header included. In byte mode, image offsets from
		/// the table index directly into this array.
		/// </summary>
		public byte[] image;
		/// <summary>
		/// When non-null, every accessor reads from here instead of image, and each image's header
		/// bytes come from its Header array.
		/// </summary>
		public FirmwareMergedDesc descriptor;
		/// <summary>
		/// Used only for error messages and display names. It is never reopened after construction.
		/// </summary>
		public string filepath;
		/// <summary>
		/// Decodes the embedded HTML block with the platform default encoding. It returns empty
		/// instead of throwing when haschangelog rejects the block.
		/// </summary>
		public string changelog
		{
			get
			{
				if (!haschangelog)
					return string.Empty;

				// Offset and length are absolute within image and are stored byte-swapped, which
				// is why both pass through SwapLong. haschangelog has already checked that they
				// fit.
				long offset = DataConv.SwapLong(DataConv.Byte2Long(ref image, DESC_HTML_OFFSET));
				long length = DataConv.SwapLong(DataConv.Byte2Long(ref image, DESC_HTMLLEN_OFFSET));
				return System.Text.Encoding.Default.GetString(image, (int)offset, (int)length);
			}
		}

		/// <summary>
		/// False in descriptor mode, for an image under MIN_FILE_SIZE, for a zero length, or when
		/// offset plus length passes the end. For example, a 1000-byte image with offset 900 and
		/// length 200 gives 1100 &gt; 1000, so the result is false.
		/// </summary>
		public bool haschangelog
		{
			get
			{
				if (!hasimage)
					return false;

				long offset = DataConv.SwapLong(DataConv.Byte2Long(ref image, DESC_HTML_OFFSET));
				long length = DataConv.SwapLong(DataConv.Byte2Long(ref image, DESC_HTMLLEN_OFFSET));

				if ((offset + length) > image.Length || length == 0)
					return false;

				return true;
			}
		}

		/// <summary>
		/// The header region of the container is DESC_LEN bytes, so no file shorter than that can
		/// be parsed. hasimage applies the same bound to arrays.
		/// </summary>
		private const int MIN_FILE_SIZE = 256;
		private const int DESC_LEN = 256;

		/// <summary>
		/// Layout of the container header: a CRC at 0 that covers everything from byte 2 to the
		/// end, a length at 2, a version byte at 10, an image count byte at 11, and the changelog
		/// offset and length at 12 and 16.
		/// </summary>
		private const int DESC_CRC_OFFSET = 0;
		private const int DESC_LEN_OFFSET = 2;
		private const int DESC_MAGIC_OFFSET = 6;
		private const uint DESC_MAGIC_NUMBER = ((uint)'B' << 24) + ((uint)'S' << 16) + ((uint)'M' << 8) + ((uint)'T');

		private const int DESC_VER_OFFSET = 10;
		private const int DESC_IMGCNT_OFFSET = 11;
		private const int DESC_HTML_OFFSET = 12;
		private const int DESC_HTMLLEN_OFFSET = 16;
		/// <summary>
		/// The image table starts here, with one DESC_IMG_DESC_LEN-byte entry per image. Entry i
		/// starts at 32 + 16*i, so entry 2 starts at byte 64.
		/// </summary>
		private const int DESC_IMAGES_OFFSET = 32;
		private const int DESC_IMG_DESC_LEN = 16;

		/// <summary>
		/// Fields within a table entry: the hardware type byte, the format byte (0 main, 1
		/// supplement), the select byte, and then byte-swapped 32-bit offset and size fields.
		/// </summary>
		private const int DESC_IMG_HWTYPE_OFFSET = 0;
		private const int DESC_IMG_FORMAT_OFFSET = 1;
		private const int DESC_IMG_SEL_OFFSET = 2;
		private const int DESC_IMG_OFFSET_OFFSET = 4;
		private const int DESC_IMG_SIZE_OFFSET = 8;

		public enum IMG_FORMAT
		{
			MAIN,
			SUPPLEMENT
		}

		/// <summary>
		/// Every image starts with a 2-byte CRC and the minimum and maximum hardware versions.
		/// These six bytes are the smallest image ProcessImage accepts.
		/// </summary>
		private const int IMG_MIN_SIZE = 6;
		private const int IMG_CRC_OFFSET = 0;
		private const int IMG_MINHW_OFFSET = 2;
		private const int IMG_MAXHW_OFFSET = 4;

		public const int HWTYPE_8 = 8;
		public const int HWTYPE_4 = 4;

		/// <summary>
		/// Holds the table entry values of one image. Its properties resolve the image's base
		/// through owner.image_offset on each call, so they always reflect the owner's current
		/// buffer.
		/// </summary>
		public class FirmwareImage
		{
			protected readonly FirmwareFileMerged owner;
			public readonly int index;
			public readonly int hardware;
			public readonly int format;
			public readonly int select;
			public readonly uint offset;
			public readonly uint length;

			protected FirmwareImage(FirmwareFileMerged ffm, int idx, int hw, int fmt, int sel, uint off, uint len)
			{
				owner = ffm;
				index = idx;
				hardware = hw;
				format = fmt;
				select = sel;
				offset = off;
				length = len;
			}

			/// <summary>
			/// Descriptor-mode constructor. It takes offset and size from the descriptor entry at
			/// idx and throws if the owner has no descriptor.
			/// </summary>
			protected FirmwareImage(FirmwareFileMerged ffm, int idx, int hw, int fmt)
			{
				if (ffm.descriptor == null)
					throw new Exception("Error parsing image. Descriptor assertion failed.");

				owner = ffm;
				index = idx;
				hardware = hw;
				format = fmt;
				select = ffm.descriptor.FirmwareImage[idx].Format;
				offset = (uint)ffm.descriptor.FirmwareImage[idx].Offset;
				length = (uint)ffm.descriptor.FirmwareImage[idx].Size;
			}

			public override string ToString()
			{
				string ret = "Generic Image HW:" + hardware.ToString() + " FMT:" + format.ToString();
				return ret;
			}

			/// <summary>
			/// Returns a default TMSVersion when image_offset cannot resolve the index
			/// (uint.MaxValue). Otherwise it parses the two bytes at IMG_MINHW_OFFSET past the
			/// image base.
			/// </summary>
			public TMSVersion ImageMinHW
			{
				get
				{
					TMSVersion val = new TMSVersion();
					byte[] localimage = owner.image;
					uint offset = owner.image_offset(index, out localimage);

					if (offset != UInt32.MaxValue)
					{
						ushort temp = DataConv.Byte2Short(ref localimage, (int)offset + IMG_MINHW_OFFSET);
						val.SetVersion(temp);
					}

					return val;
				}
			}

			public TMSVersion ImageMaxHW
			{
				get
				{
					TMSVersion val = new TMSVersion();
					byte[] localimage = owner.image;
					uint offset = owner.image_offset(index, out localimage);

					if (offset != UInt32.MaxValue)
					{
						ushort temp = DataConv.Byte2Short(ref localimage, (int)offset + IMG_MAXHW_OFFSET);
						val.SetVersion(temp);
					}

					return val;
				}
			}
		}

		/// <summary>
		/// Supplement images for hardware 4 carry no fields beyond the base class. The base
		/// constructor receives hardware 4 and format 1.
		/// </summary>
		public class FirmwareImageSuppHW4 : FirmwareImage
		{
			public FirmwareImageSuppHW4(FirmwareFileMerged ffm, int idx, int sel, uint offset, uint len)
				: base(ffm, idx, 4, 1, sel, offset, len)
			{

			}

			public FirmwareImageSuppHW4(FirmwareFileMerged ffm, int idx, FirmwareMergedDesc fmd)
				: base(ffm, idx, 4, 1)
			{

			}
		}

		/// <summary>
		/// Main image for hardware 4. Its header extends the common six bytes with an application
		/// version, a 32-bit flags word, a 32-bit mask and a build number.
		/// </summary>
		public class FirmwareImageMainHW4 : FirmwareImage
		{
			private const int IMGHW4_APPL_OFFSET = 6;
			private const int IMGHW4_FLAGS_OFFSET = 8;
			private const int IMGHW4_FMASK_OFFSET = 12;
			private const int IMGHW4_BUILD_OFFSET = 16;

			private const int HWTYPE4_FLAG_RELEASE = 0x00000001;

			private const int HWTYPE4_BUILDTYPE_NORMAL = 0x00;
			private const int HWTYPE4_BUILDTYPE_HWTEST = 0x01;
			private const int HWTYPE4_BUILDTYPE_CERT = 0x02;

			public FirmwareImageMainHW4(FirmwareFileMerged ffm, int idx, int sel, uint offset, uint len)
				: base(ffm, idx, 4, 0, sel, offset, len)
			{
				// These run after the base constructor has set owner and index, so the property
				// reads can already resolve the header. A mismatch aborts construction and so
				// aborts the whole container parse.
				if (ImageMinHW.Hardware != 4 || ImageMaxHW.Hardware != 4)
					throw new Exception("Main image " + idx.ToString() + " does not match specified HW type: " + Path.GetFileName(owner.filepath));
			}

			public FirmwareImageMainHW4(FirmwareFileMerged ffm, int idx, FirmwareMergedDesc fmd)
				: base(ffm, idx, 4, 0)
			{
				if (ImageMinHW.Hardware != 4 || ImageMaxHW.Hardware != 4)
					throw new Exception("Main image " + idx.ToString() + " does not match specified HW type.");
			}

			public TMSVersion ImageAppl
			{
				get
				{
					TMSVersion val = new TMSVersion();
					byte[] localimage = owner.image;
					uint offset = owner.image_offset(index, out localimage);

					if (offset != UInt32.MaxValue)
					{
						ushort temp = DataConv.Byte2Short(ref localimage, (int)offset + IMGHW4_APPL_OFFSET);
						val.SetVersion(temp);
					}

					return val;
				}
			}

			public UInt32 Flags
			{
				get
				{
					byte[] localimg;
					uint offset = owner.image_offset(index, out localimg);
					return DataConv.Byte2Long(ref localimg, (int)offset + IMGHW4_FLAGS_OFFSET);
				}
			}

			public UInt32 Mask
			{
				get
				{
					byte[] localimg;
					uint offset = owner.image_offset(index, out localimg);
					return DataConv.Byte2Long(ref localimg, (int)offset + IMGHW4_FMASK_OFFSET);
				}
			}

			/// <summary>
			/// Bit 0 of Flags marks a release build, so a clear bit reports Debug.
			/// </summary>
			public bool Debug
			{
				get
				{
					if ((Flags & HWTYPE4_FLAG_RELEASE) == 0)
						return true;
					return false;
				}
			}

			public UInt16 Buildnum
			{
				get
				{
					byte[] localimg;
					uint offset = owner.image_offset(index, out localimg);
					return DataConv.Byte2Short(ref localimg, (int)offset + IMGHW4_BUILD_OFFSET);
				}
			}

			/// <summary>
			/// Bits 1 to 3 of Flags select the build type. For Flags 0x13, (0x13 &gt;&gt; 1) &amp;
			/// 7 is 1, which gives "HWTest". Values 3 to 7 give null, and ToString shows that as
			/// "Invalid".
			/// </summary>
			public string BuildType
			{
				get
				{
					switch ((Flags >> 1) & 0x7)
					{
						case HWTYPE4_BUILDTYPE_NORMAL:
							return string.Empty;

						case HWTYPE4_BUILDTYPE_HWTEST:
							return "HWTest";

						case HWTYPE4_BUILDTYPE_CERT:
							return "Cert";
					}

					return null;
				}
			}

			/// <summary>
			/// Drops the low four bits, which Debug and BuildType decode. For example, 0x13 leaves
			/// 0x10.
			/// </summary>
			public UInt32 UnprocessedFlags
			{
				get
				{
					return (Flags & 0xfffffff0);
				}
			}

			/// <summary>
			/// True when any remaining flag bit is also set in Mask. With Flags 0x13 and Mask 0x10,
			/// the AND is 0x10, so the update is blocked.
			/// </summary>
			public bool BlockUpdate
			{
				get
				{
					if ((UnprocessedFlags & Mask) == 0)
						return false;

					return true;
				}
			}

			/// <summary>
			/// Format: "{version} b{build} {type}", followed by " Debug" when the release bit is
			/// clear. The Debug suffix is appended even when the build type is invalid.
			/// </summary>
			public override string ToString()
			{
				TMSVersion Ver = ImageAppl;
				string ret = "";

				if(BuildType == null)
					ret = "Invalid";
				else
					ret = "{" + Ver.ToString() + "} b{" + Buildnum.ToString() + "} {" + BuildType + "}";

				if (Debug)
					ret += " Debug";

				return ret;
			}
		}

		public class FirmwareImageSuppHW8 : FirmwareImage
		{
			public FirmwareImageSuppHW8(FirmwareFileMerged ffm, int idx, int sel, uint offset, uint len)
				: base(ffm, idx, 8, 1, sel, offset, len)
			{

			}

			public FirmwareImageSuppHW8(FirmwareFileMerged ffm, int idx, FirmwareMergedDesc fmd)
				: base(ffm, idx, 8, 1)
			{

			}
		}

		/// <summary>
		/// Main image for hardware 8. Beyond the common header it carries an application version, a
		/// minimum boot version, a protocol word, several retain versions, and the application and
		/// hardware condition bytes that the flag properties decode.
		/// </summary>
		public class FirmwareImageMainHW8 : FirmwareImage
		{
			private const int IMGHW8_APPL_OFFSET = 6;
			private const int IMGHW8_MINBOOT_OFFSET = 8;
			private const int IMGHW8_PROTO_OFFSET = 16;
			private const int IMGHW8_RETAINNET_OFFSET = 20;
			private const int IMGHW8_RETAINLOG_OFFSET = 22;
			private const int IMGHW8_RETAINEVENT_OFFSET = 24;
			private const int IMGHW8_RETAINGLOBAL_OFFSET = 29;
			private const int IMGHW8_APPCOND_OFFSET = 26;
			private const int IMGHW8_HWCOND_OFFSET = 31;

			private const int HWTYPE_8_MINVER = 0x838C;

			private const int HWTYPE8_APPCND_DEBUG = 0x80;
			/// <summary>
			/// Language is a 2-bit field under mask 0x60. 0x00 is English and 0x20 is Spanish. 0x40
			/// and 0x60 set neither language flag.
			/// </summary>
			private const int HWTYPE8_APPCND_LANG = 0x60;
			private const int HWTYPE8_APPCND_LANG_ENGLISH = 0x00;
			private const int HWTYPE8_APPCND_LANG_SPANISH = 0x20;
			private const int HWTYPE8_APPCND_HWTEST = 0x10;
			private const int HWTYPE8_APPCND_MMSI = 0x01;
			private const int HWTYPE8_HWCND_GSM = 0x04;
			private const int HWTYPE8_HWCND_ETH = 0x08;
			private const int HWTYPE8_APPCND_CANBUS = 0x02;

			public FirmwareImageMainHW8(FirmwareFileMerged ffm, int idx, int sel, uint offset, uint len)
				: base(ffm, idx, 8, 0, sel, offset, len)
			{
				// Besides the hardware range check, the application version's Short value must
				// reach HWTYPE_8_MINVER. An older main image makes the whole container fail.
				if (ImageMinHW.Hardware != 8 || ImageMaxHW.Hardware != 8)
					throw new Exception("Main image " + idx.ToString() + " does not match specified HW type: " + Path.GetFileName(owner.filepath));
				if (ImageAppl.Short < HWTYPE_8_MINVER)
					throw new Exception("Main image " + idx.ToString() + " does not match minimum supported version: " + Path.GetFileName(owner.filepath));
			}

			public FirmwareImageMainHW8(FirmwareFileMerged ffm, int idx, FirmwareMergedDesc fmd)
				: base(ffm, idx, 8, 0)
			{
				if (ImageMinHW.Hardware != 8 || ImageMaxHW.Hardware != 8)
					throw new Exception("Main image " + idx.ToString() + " does not match specified HW type.");
				if (ImageAppl.Short < HWTYPE_8_MINVER)
					throw new Exception("Main image " + idx.ToString() + " does not match minimum supported version.");
			}

			public TMSVersion ImageAppl
			{
				get
				{
					TMSVersion val = new TMSVersion();
					byte[] localimage = owner.image;
					uint offset = owner.image_offset(index, out localimage);

					if (offset != UInt32.MaxValue)
					{
						ushort temp = DataConv.Byte2Short(ref localimage, (int)offset + IMGHW8_APPL_OFFSET);
						val.SetVersion(temp);
					}

					return val;
				}
			}

			public TMSVersion ImageMinBoot
			{
				get
				{
					TMSVersion val = new TMSVersion();
					byte[] localimage = owner.image;
					uint offset = owner.image_offset(index, out localimage);

					if (offset != UInt32.MaxValue)
					{
						ushort temp = DataConv.Byte2Short(ref localimage, (int)offset + IMGHW8_MINBOOT_OFFSET);
						val.SetVersion(temp);
					}

					return val;
				}
			}

			/// <summary>
			/// Unlike the version properties, this returns the raw 16-bit word, or 0 when the index
			/// cannot be resolved.
			/// </summary>
			public UInt16 ImageProto
			{
				get
				{
					TMSVersion val = new TMSVersion();
					byte[] localimage = owner.image;
					uint offset = owner.image_offset(index, out localimage);

					if (offset != UInt32.MaxValue)
					{
						return DataConv.Byte2Short(ref localimage, (int)offset + IMGHW8_PROTO_OFFSET);
					}

					return 0;
				}
			}

			public TMSVersion ImageRetainNet
			{
				get
				{
					TMSVersion val = new TMSVersion();
					byte[] localimage = owner.image;
					uint offset = owner.image_offset(index, out localimage);

					if (offset != UInt32.MaxValue)
					{
						ushort temp = DataConv.Byte2Short(ref localimage, (int)offset + IMGHW8_RETAINNET_OFFSET);
						val.SetVersion(temp);
					}

					return val;
				}
			}

			public TMSVersion ImageRetainLog
			{
				get
				{
					TMSVersion val = new TMSVersion();
					byte[] localimage = owner.image;
					uint offset = owner.image_offset(index, out localimage);

					if (offset != UInt32.MaxValue)
					{
						ushort temp = DataConv.Byte2Short(ref localimage, (int)offset + IMGHW8_RETAINLOG_OFFSET);
						val.SetVersion(temp);
					}

					return val;
				}
			}

			public TMSVersion ImageRetainEvent
			{
				get
				{
					TMSVersion val = new TMSVersion();
					byte[] localimage = owner.image;
					uint offset = owner.image_offset(index, out localimage);

					if (offset != UInt32.MaxValue)
					{
						ushort temp = DataConv.Byte2Short(ref localimage, (int)offset + IMGHW8_RETAINEVENT_OFFSET);
						val.SetVersion(temp);
					}

					return val;
				}
			}

			public TMSVersion ImageRetainGlobal
			{
				get
				{
					TMSVersion val = new TMSVersion();
					byte[] localimage = owner.image;
					uint offset = owner.image_offset(index, out localimage);

					if (offset != UInt32.MaxValue)
					{
						ushort temp = DataConv.Byte2Short(ref localimage, (int)offset + IMGHW8_RETAINGLOBAL_OFFSET);
						val.SetVersion(temp);
					}

					return val;
				}
			}

			/// <summary>
			/// A single byte at header offset 26 that holds the debug, language, hardware test,
			/// MMSI and CAN bus bits. HWCond at offset 31 holds the GSM and Ethernet bits.
			/// </summary>
			public byte ImageAppCond
			{
				get
				{
					byte[] localimage = owner.image;
					uint offset = owner.image_offset(index, out localimage);

					if (offset != UInt32.MaxValue)
					{
						return localimage[offset + IMGHW8_APPCOND_OFFSET];
					}

					return 0;
				}
			}

			public byte ImageHWCond
			{
				get
				{
					byte[] localimage = owner.image;
					uint offset = owner.image_offset(index, out localimage);

					if (offset != UInt32.MaxValue)
					{
						return localimage[offset + IMGHW8_HWCOND_OFFSET];
					}

					return 0;
				}
			}

			public bool ImageFlagDebug
			{
				get
				{
					return ((ImageAppCond & HWTYPE8_APPCND_DEBUG) == HWTYPE8_APPCND_DEBUG);
				}
			}

			public bool ImageFlagEnglish
			{
				get
				{
					// Tests the whole language field, not a single bit. For example, AppCond 0x30
					// masks to 0x20, which reports Spanish and not English. The 0x10 bit of that
					// value also sets ImageFlagHWTest.
					return ((ImageAppCond & HWTYPE8_APPCND_LANG) == HWTYPE8_APPCND_LANG_ENGLISH);
				}
			}

			public bool ImageFlagSpanish
			{
				get
				{
					return ((ImageAppCond & HWTYPE8_APPCND_LANG) == HWTYPE8_APPCND_LANG_SPANISH);
				}
			}

			public bool ImageFlagHWTest
			{
				get
				{
					return ((ImageAppCond & HWTYPE8_APPCND_HWTEST) == HWTYPE8_APPCND_HWTEST);
				}
			}

			public bool ImageFlagMMSI
			{
				get
				{
					return ((ImageAppCond & HWTYPE8_APPCND_MMSI) == HWTYPE8_APPCND_MMSI);
				}
			}

			public bool ImageFlagGSM
			{
				get
				{
					return ((ImageHWCond & HWTYPE8_HWCND_GSM) == HWTYPE8_HWCND_GSM);
				}
			}

			public bool ImageFlagETH
			{
				get
				{
					return ((ImageHWCond & HWTYPE8_HWCND_ETH) == HWTYPE8_HWCND_ETH);
				}
			}

			/// <summary>
			/// The result starts with the application version, then adds "  Ethernet" and "
			/// GSM/GPRS" from HWCond, then "/English", "/Spanish", "/Hardware Test" and "/CAN Bus"
			/// from AppCond. The debug and MMSI bits are not shown.
			/// </summary>
			public override string ToString()
			{
				string ret = "Generic Image HW:" + hardware.ToString() + " FMT:" + format.ToString();

				TMSVersion ver = ImageAppl;
				ret = ver.ToString();

				int condition = ImageHWCond;
				if ((condition & HWTYPE8_HWCND_ETH) == HWTYPE8_HWCND_ETH)
					ret += "  Ethernet";
				if ((condition & HWTYPE8_HWCND_GSM) == HWTYPE8_HWCND_GSM)
					ret += "  GSM/GPRS";

				condition = ImageAppCond;
				if ((condition & HWTYPE8_APPCND_LANG) == HWTYPE8_APPCND_LANG_ENGLISH)
					ret += "/English";
				if ((condition & HWTYPE8_APPCND_LANG) == HWTYPE8_APPCND_LANG_SPANISH)
					ret += "/Spanish";
				if ((condition & HWTYPE8_APPCND_HWTEST) == HWTYPE8_APPCND_HWTEST)
					ret += "/Hardware Test";
				if ((condition & HWTYPE8_APPCND_CANBUS) == HWTYPE8_APPCND_CANBUS)
					ret += "/CAN Bus";
				return ret;
			}
		}

		/// <summary>
		/// Images are kept in table order, and only hardware 8 and 4 images are included.
		/// MatchImageListBest and ContainsLaterImage return the first hit in this order.
		/// </summary>
		public System.Collections.Generic.List<FirmwareImage> validImages = new System.Collections.Generic.List<FirmwareImage>();

		/// <summary>
		/// Checks that the file exists and meets the minimum size, reads all of it into image, and
		/// then runs the same validation as the array constructor.
		/// </summary>
		public FirmwareFileMerged(string path)
		{
			filepath = path;

			if (!File.Exists(path))
				throw new Exception("Unable to find image file: " + path);

			FileInfo fi = new FileInfo(path);

			if (fi.Length < MIN_FILE_SIZE)
				throw new Exception("File length is invalid: " + path);

			image = new byte[fi.Length];
			FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
			fs.Read(image, 0, (int)fi.Length);
			fs.Close();
			ProcessImage(image);
		}

		/// <summary>
		/// No minimum size is checked here. An array under MIN_FILE_SIZE that passes the CRC and
		/// length checks makes hasimage false, so imagecount gives 0 and ProcessImage throws the
		/// zero image count error.
		/// </summary>
		public FirmwareFileMerged(byte[] img, string path)
		{
			filepath = path;
			image = img;
			ProcessImage(image);
		}

		/// <summary>
		/// Validates in this order: file CRC, stored length, version, image count, table bounds,
		/// and then each image's bounds, size and CRC. The first failure throws. The parameter
		/// shadows the field, but both constructors pass the field itself.
		/// </summary>
		private void ProcessImage(byte[] image)
		{
			if (image == null)
				throw new Exception("Image reference is empty: " + filepath);

			// The stored file CRC is byte-swapped before it is compared. calcCRC covers from
			// DESC_LEN_OFFSET to the end, so the length field and everything after it are
			// protected.
			ushort crcFile = DataConv.SwapShort(DataConv.Byte2Short(ref image, DESC_CRC_OFFSET));

			if (DataConv.calcCRC(ref image, DESC_LEN_OFFSET, (int)(image.Length - DESC_LEN_OFFSET), 0xffff) != crcFile)
				throw new Exception("File CRC check failed: " + filepath);

			// The stored length must equal the actual array length exactly, so truncated or padded
			// data is rejected.
			UInt64 length = DataConv.SwapLong(DataConv.Byte2Long(ref image, DESC_LEN_OFFSET));

			if ((UInt64)length != (UInt64)image.Length)
				throw new Exception("File length check failed: " + filepath);

			if (image[DESC_VER_OFFSET] != 0x01)
				throw new Exception("File version " + image[DESC_VER_OFFSET].ToString("X") + " not supported: " + filepath);

			// imagecount reads byte 11 here because descriptor is null, which limits a container
			// to at most 255 images.
			if (imagecount == 0)
				throw new Exception("File with zero image count: " + filepath);

			// The table must fit inside the file before any entry is read. With 3 images the table
			// ends at 32 + 3*16 = 80 bytes.
			if ((long)DESC_IMAGES_OFFSET + (long)imagecount * DESC_IMG_DESC_LEN > image.Length)
				throw new Exception("File image count exceeds file length: " + filepath);

			for (int i = 0; i < imagecount; i++)
			{
				byte[] localimage = null;
				long image_off = image_offset(i, out localimage);
				long image_len = image_size(i);

				// Offset and length are added as long, so two 32-bit values cannot wrap. The end
				// of an image must not pass the end of the file.
				if (image_off == UInt32.MaxValue || (image_off + image_len) > image.Length)
					throw new Exception("Image " + i.ToString() + " has invalid offset/length value: " + filepath);

				// Images of other hardware types still pass the bounds and size checks, but they
				// are neither CRC-checked nor added to validImages.
				if (image_len < IMG_MIN_SIZE)
					throw new Exception("Image " + i.ToString() + " has invalid size: " + filepath);

				// Only interested in parsing HW8 and HW4 at the moment
				if (image_hardware(i) == HWTYPE_8 ||
					image_hardware(i) == HWTYPE_4)
				{
					// The image CRC sits in the image's first two bytes and is read without the
					// SwapShort applied to the file CRC. It covers the rest of the image, from
					// base + 2 for length - 2 bytes.
					crcFile = DataConv.Byte2Short(ref localimage, (int)image_off + IMG_CRC_OFFSET);
					
					if(DataConv.calcCRC(ref localimage, (int)image_off + 2, (int)image_len - 2, 0xffff) != crcFile)
						throw new Exception("Image " + i.ToString() + " has failed the CRC check: " + filepath);

					// Format 0 builds a main image, which checks its own hardware range and, for
					// hardware 8, the minimum version. Format 1 builds a supplement. Any other
					// format fails the whole file.
					switch (image_format(i))
					{
						case 0:
							if (image_hardware(i) == HWTYPE_8)
								validImages.Add(new FirmwareImageMainHW8(this, i, image_sel(i), image_offset(i, out localimage), image_size(i)));
							else if(image_hardware(i) == HWTYPE_4)
								validImages.Add(new FirmwareImageMainHW4(this, i, image_sel(i), image_offset(i, out localimage), image_size(i)));
							break;

						case 1:
							if (image_hardware(i) == HWTYPE_8)
								validImages.Add(new FirmwareImageSuppHW8(this, i, image_sel(i), image_offset(i, out localimage), image_size(i)));
							else if (image_hardware(i) == HWTYPE_4)
								validImages.Add(new FirmwareImageSuppHW4(this, i, image_sel(i), image_offset(i, out localimage), image_size(i)));
							break;

						default:
							throw new Exception("Image " + i.ToString() + " has unknown format type: " + filepath);
					}
				}
			}
		}

		/// <summary>
		/// Descriptor mode does no CRC or length checks. Entries whose hardware is not 8 or 4, or
		/// whose format is not 0 or 1, are skipped silently. Main images still validate their
		/// hardware range against the entry's Header bytes.
		/// </summary>
		public FirmwareFileMerged(FirmwareMergedDesc fd)
		{
			descriptor = fd;

			// Convert descriptor into validImages
			for (int i = 0; i < fd.FirmwareImage.Length; i++)
			{
				if(fd.FirmwareImage[i].Hardware == HWTYPE_8)
					switch(fd.FirmwareImage[i].Format)
					{
						case 0:
							validImages.Add(new FirmwareImageMainHW8(this, i, fd));
							break;
						case 1:
							validImages.Add(new FirmwareImageSuppHW8(this, i, fd));
							break;
					}
				else if(fd.FirmwareImage[i].Hardware == HWTYPE_4)
					switch(fd.FirmwareImage[i].Format)
					{
						case 0:
							validImages.Add(new FirmwareImageMainHW4(this, i, fd));
							break;
						case 1:
							validImages.Add(new FirmwareImageSuppHW4(this, i, fd));
							break;
					}
			}
		}

		/// <summary>
		/// Returns true once a main image qualifies: the client hardware lies within its range, and
		/// the client's appl is no newer than the image's. recommended is set only when the image
		/// is strictly newer. For example, appl equal to the image version gives true with
		/// recommended false. The loop stops at the first qualifying image.
		/// </summary>
		public bool ContainsLaterImage(ushort hardware, ushort appl, UnitProperties.AUX_MODULE module, bool standardonly, out bool recommended)
		{
			recommended = false;
			bool foundLater = false;

			System.Collections.Generic.List<FirmwareImage> matching = new System.Collections.Generic.List<FirmwareImage>();

			// We do extra checking here because it's trickier than simply checking the appl version of the matches
			// Need to check the hardware and all conditions as well.
			for(int i = 0; i < validImages.Count && !foundLater; i++)
			{
				FirmwareImage fi = validImages[i];

				// Check if the hardware of the client is within range
				if (hardware >= fi.ImageMinHW.Short && hardware <= fi.ImageMaxHW.Short)
				{
					if (validImages[i].GetType() == typeof(FirmwareImageMainHW8))
					{
						FirmwareImageMainHW8 fimain = (FirmwareImageMainHW8)fi;
						// Equivalent to !standardonly || !ImageFlagHWTest, so hardware test images
						// count only when standard-only filtering is off.
						if (((standardonly) && (fimain.ImageFlagHWTest == false)) || (!standardonly))
						{
							// See if the HW conditions match
							if ((module != UnitProperties.AUX_MODULE.AUX_PORT_TIBBO || fimain.ImageFlagETH) &&
								(module != UnitProperties.AUX_MODULE.AUX_PORT_G24 || fimain.ImageFlagGSM))
							{
								// Requires the Tibbo module to have the Ethernet flag and the G24
								// module to have the GSM flag. Any other module adds no hardware
								// condition.
								if (appl <= fimain.ImageAppl.Short)
								{
									foundLater = true;
									recommended = (appl < fimain.ImageAppl.Short);
								}
							}
						}
					}
					else if (validImages[i].GetType() == typeof(FirmwareImageMainHW4))
					{
						FirmwareImageMainHW4 fimain = (FirmwareImageMainHW4)fi;

						// Hardware 4 main images are matched on hardware range and version only,
						// with no module or standard-only filtering.
						if (appl <= fimain.ImageAppl.Short)
						{
							foundLater = true;
							recommended = (appl < fimain.ImageAppl.Short);
						}
					}
				}
			}

			return foundLater;
		}

		/// <summary>
		/// Applies the same filters as ContainsLaterImage without the version test and returns
		/// every match in table order. Supplement images are never returned.
		/// </summary>
		public FirmwareImage[] MatchImageList(ushort hardware, UnitProperties.AUX_MODULE module, bool standardonly)
		{
			System.Collections.Generic.List<FirmwareImage> hwmatching = new System.Collections.Generic.List<FirmwareImage>();

			// We do extra checking here because it's trickier than simply checking the appl version of the matches
			// Need to check the hardware and all conditions as well.
			for (int i = 0; i < validImages.Count; i++)
			{
				if (validImages[i].GetType() == typeof(FirmwareImageMainHW8))
				{
					FirmwareImageMainHW8 fi = (FirmwareImageMainHW8)validImages[i];

					// Check if the hardware of the client is within range
					if (hardware >= fi.ImageMinHW.Short && hardware <= fi.ImageMaxHW.Short)
					{
						// See if the HW conditions match
						if ((module != UnitProperties.AUX_MODULE.AUX_PORT_TIBBO || fi.ImageFlagETH) &&
							(module != UnitProperties.AUX_MODULE.AUX_PORT_G24 || fi.ImageFlagGSM))
						{
							// If we are to apply the standard only constraint then test for this
							// flag in the image.
							if ((standardonly) && (fi.ImageFlagHWTest == true))
								continue;

							// If we got this far then it matched
							hwmatching.Add(fi);
						}
					}
				}
				else if (validImages[i].GetType() == typeof(FirmwareImageMainHW4))
				{
					FirmwareImageMainHW4 fi = (FirmwareImageMainHW4)validImages[i];

					// Check if the hardware of the client is within range
					if (hardware >= fi.ImageMinHW.Short && hardware <= fi.ImageMaxHW.Short)
					{
						hwmatching.Add(fi);
					}
				}
			}

			return hwmatching.ToArray();
		}

		/// <summary>
		/// Returns the first main image in range whose hardware flags suit the module, or null if
		/// none does. No standard-only filtering is applied, so a hardware test image can be
		/// chosen.
		/// </summary>
		public FirmwareImage MatchImageListBest(ushort hardware, UnitProperties.AUX_MODULE module)
		{
			// We do extra checking here because it's trickier than simply checking the appl version of the matches
			// Need to check the hardware and all conditions as well.
			for (int i = 0; i < validImages.Count; i++)
			{
				if (validImages[i].GetType() == typeof(FirmwareImageMainHW8))
				{
					FirmwareImageMainHW8 fimain = (FirmwareImageMainHW8)validImages[i];

					// Check if the hardware of the client is within range
					if (hardware >= fimain.ImageMinHW.Short && hardware <= fimain.ImageMaxHW.Short)
					{
						// See if the HW conditions match
						if ((module == UnitProperties.AUX_MODULE.AUX_PORT_TIBBO) || (module == UnitProperties.AUX_MODULE.AUX_PORT_UNUSED))
						{
							// For hardware 8 images, Tibbo or an unused port needs the Ethernet
							// flag and G24 needs the GSM flag. Any other module never selects a
							// hardware 8 image.
							if(fimain.ImageFlagETH)
								return fimain;
						}
						if (module == UnitProperties.AUX_MODULE.AUX_PORT_G24)
						{
							if (fimain.ImageFlagGSM)
								return fimain;
						}
					}
				}
				else if (validImages[i].GetType() == typeof(FirmwareImageMainHW4))
				{
					FirmwareImageMainHW4 fimain = (FirmwareImageMainHW4)validImages[i];

					// Check if the hardware of the client is within range
					if (hardware >= fimain.ImageMinHW.Short && hardware <= fimain.ImageMaxHW.Short)
					{
						return fimain;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Collects every hardware 8 and hardware 4 main image in table order, without checking
		/// hardware range. Supplement images are left out.
		/// </summary>
		public FirmwareImage[] MatchImageListSupp(ushort hardware)
		{
			System.Collections.Generic.List<FirmwareImage> validMatches = new System.Collections.Generic.List<FirmwareImage>();

			for (int i = 0; i < validImages.Count; i++)
			{
				if (validImages[i].GetType() == typeof(FirmwareImageMainHW8))
				{
					validMatches.Add(validImages[i]);
				}
				else if (validImages[i].GetType() == typeof(FirmwareImageMainHW4))
				{
					validMatches.Add(validImages[i]);
				}
			}

			return validMatches.ToArray();
		}

		/// <summary>
		/// Appends the file name in parentheses to the ToString property's version list.
		/// </summary>
		public string ToStringFilename
		{
			get
			{
				return ToString + " (" + Path.GetFileName(filepath) + ")";
			}
		}

		/// <summary>
		/// Builds a "/"-joined list of distinct main image versions. Hardware 8 entries skip
		/// hardware test images, and hardware 4 entries add " b" and the build number. When nothing
		/// qualifies, it falls back to the file name.
		/// </summary>
		public string ToString
		{
			get
			{
				System.Collections.Generic.List<string> vers = new System.Collections.Generic.List<string>();

				for (int i = 0; i < validImages.Count; i++)
				{
					if (validImages[i].GetType() == typeof(FirmwareImageMainHW8))
					{
						FirmwareImageMainHW8 fi8 = (FirmwareImageMainHW8)validImages[i];

						if (fi8.ImageFlagHWTest == false)
						{
							string temp = fi8.ImageAppl.ToString();
							if (!vers.Contains(temp))
								vers.Add(temp);
						}
					}
					else if (validImages[i].GetType() == typeof(FirmwareImageMainHW4))
					{
						FirmwareImageMainHW4 fi4 = (FirmwareImageMainHW4)validImages[i];
						string temp = fi4.ImageAppl.ToString() + " b" + fi4.Buildnum.ToString();
						if (!vers.Contains(temp))
							vers.Add(temp);
					}
				}

				if (vers.Count == 0)
					return Path.GetFileName(filepath);

				string retval = string.Empty;
				foreach (string s in vers)
				{
					if (retval.Length != 0)
						retval += "/";
					retval += s;
				}

				return retval;
			}
		}

		/// <summary>
		/// In descriptor mode, the entry count. Otherwise, header byte 11, or 0 when there is no
		/// usable image. ProcessImage relies on that 0 to reject short arrays.
		/// </summary>
		private int imagecount
		{
			get
			{
				if (descriptor != null)
					return descriptor.FirmwareImage.Length;

				if (hasimage)
					return (int)image[DESC_IMGCNT_OFFSET];
				
				return 0;
			}
		}

		/// <summary>
		/// This and the sibling accessors return 0 for an out-of-range index. In byte mode they
		/// compute the table entry address the same way, as 32 + idx*16 + field offset.
		/// </summary>
		private int image_hardware(int idx)
		{
			if (descriptor != null)
			{
				if (idx < descriptor.FirmwareImage.Length)
					return descriptor.FirmwareImage[idx].Hardware;
			}
			else
				if (idx < imagecount)
					return (int)image[DESC_IMAGES_OFFSET + idx * 16 + DESC_IMG_HWTYPE_OFFSET];
			
			return 0;
		}

		private int image_format(int idx)
		{
			if (descriptor != null)
			{
				if (idx < descriptor.FirmwareImage.Length)
					return descriptor.FirmwareImage[idx].Format;
			}
			else
				if (idx < imagecount)
					return (int)image[DESC_IMAGES_OFFSET + idx * 16 + DESC_IMG_FORMAT_OFFSET];

			return 0;
		}

		private int image_sel(int idx)
		{
			if (descriptor != null)
			{
				if (idx < descriptor.FirmwareImage.Length)
					return descriptor.FirmwareImage[idx].Select;
			}
			else
				if (idx < imagecount)
					return (int)image[DESC_IMAGES_OFFSET + idx * 16 + DESC_IMG_SEL_OFFSET];

			return 0;
		}

		/// <summary>
		/// Returns the image base together with the buffer to read it from. In descriptor mode that
		/// is 0 into the entry's Header array. In byte mode it is the absolute offset into image.
		/// It returns uint.MaxValue when idx is out of range.
		/// </summary>
		private uint image_offset(int idx, out byte[] buffer)
		{
			buffer = null;

			if (descriptor != null)
			{
				if (idx < descriptor.FirmwareImage.Length)
				{
					buffer = descriptor.FirmwareImage[idx].Header;
					return 0;
				}
			}
			else
			{
				buffer = image;

				if (idx < imagecount)
					return DataConv.SwapLong(DataConv.Byte2Long(ref image, DESC_IMAGES_OFFSET + idx * 16 + DESC_IMG_OFFSET_OFFSET));
			}

			return uint.MaxValue;
		}

		private uint image_size(int idx)
		{
			if (descriptor != null)
			{
				if (idx < descriptor.FirmwareImage.Length)
					return (uint)descriptor.FirmwareImage[idx].Size;
			}
			else
				if (idx < imagecount)
					return DataConv.SwapLong(DataConv.Byte2Long(ref image, DESC_IMAGES_OFFSET + idx * 16 + DESC_IMG_SIZE_OFFSET));

			return 0;
		}

		/// <summary>
		/// True when the raw buffer exists and is at least MIN_FILE_SIZE long. It is always false
		/// in descriptor mode because image stays null.
		/// </summary>
		private bool hasimage
		{
			get
			{
				return !(image == null || image.Length < MIN_FILE_SIZE);
			}
		}

		/// <summary>
		/// Deserializes XML text into the FirmwareMergedDesc that the descriptor constructor
		/// consumes. XmlSerializer throws on malformed input.
		/// </summary>
		public static FirmwareMergedDesc ParseFirmwareDescriptor(string desc)
		{
			XmlSerializer mySerializer = new XmlSerializer(typeof(FirmwareMergedDesc));
			StringReader stringReader = new StringReader(desc);

			return (FirmwareMergedDesc)mySerializer.Deserialize(stringReader);
		}
	}
}
