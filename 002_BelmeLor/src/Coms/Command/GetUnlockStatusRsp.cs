/*
 * Parses the seven-byte unlock-status reply: a status byte at offset 2, a 16-bit version from
 * offsets 3 and 4, then the CRC in bytes 5 and 6. A 0x82 first byte still counts as a valid reply,
 * but it leaves both values untouched and success false.
 */
using System;

namespace BelmeLor.Coms.Command
{
	/// <summary>
	/// State unlock block
	/// </summary>
	public class GetUnlockStatusRsp : ComResponse
	{
		private const byte rlen = 7;
		private const int tout = 500;
		private byte status;
		private ushort version;

		public GetUnlockStatusRsp()
		{
			timeout = tout;
			rlength = rlen;
		}

		public override bool FromBytes(ref byte[] data, int len, ComLink link)
		{
			if(len == rlen)
			{
				if((data[0] == 0x81) || (data[0] == 0x82))
				{
					if(data[1] == GetUnlockStatusCmd.Command)
					{
						ushort checksum = DataConv.Byte2Short(ref data, len - 2);
						if(DataConv.checkCRC(ref data, len - 2, checksum, 0xFFFF))
						{
							if(data[0] == 0x81)
							{
								success = true;
								status = data[2];
								version = DataConv.Byte2Short(ref data, 3);
							}
							else success = false;
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The stored byte is widened to int, so the value ranges from 0 to 255.
		/// </summary>
		public int Status
		{
			get
			{
				return status;
			}
		}
		public ushort Version
		{
			get
			{
				return version;
			}
		}

		public override string ToString()
		{
			return "";
		}
	}
}
