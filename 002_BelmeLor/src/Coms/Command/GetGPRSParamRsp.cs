/*
 * Parses the 56-byte reply that holds the GPRS access settings: three 16-byte text fields and a
 * roaming byte. A true result means a frame for this command with a matching CRC. The fields are
 * filled only when the first byte is 0x81.
 */
namespace BelmeLor.Coms.Command
{
	/// <summary>
	/// State GPRS connection parameters
	/// </summary>
	public class GetGPRSParamRsp : ComResponse
	{
		private const byte rlen = 56;
		private const int tout = 500;
		private string apn = string.Empty;
		private string username = string.Empty;
		private string password = string.Empty;
		private bool roam;

		public GetGPRSParamRsp()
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
					if(data[1] == GetGPRSParamCmd.Command)
					{
						ushort checksum = DataConv.Byte2Short(ref data, len - 2);
						if(DataConv.checkCRC(ref data, len - 2, checksum, 0xFFFF))
						{
							if(data[0] == 0x81)
							{
								// The text fields sit back to back, each 16 bytes long: APN at
								// offset 2, username at 18 and password at 34, with the roaming
								// byte at 50.
								apn = DataConv.ArrayToString(ref data, 2, 16);
								username = DataConv.ArrayToString(ref data, 18, 16);
								password = DataConv.ArrayToString(ref data, 34, 16);
								// Only a byte of exactly 1 counts as roaming, so 0, 2 or 255 all
								// give false.
								roam = (data[50] == 1);
								success = true;
							}
							else success = false;
							return true;
						}
					}
				}
			}
			return false;
		}

		public string APN
		{
			get
			{
				return apn;
			}
		}
		public string Username
		{
			get
			{
				return username;
			}
		}
		public string Password
		{
			get
			{
				return password;
			}
		}
		public bool Roam
		{
			get
			{
				return roam;
			}
		}
		public override string ToString()
		{
			if(success)
			{
				return "";
			}
			return "";
		}
	}
}
