/*
 * Parses the five-byte reply that carries one atmosphere byte at offset 2. FromBytes returns true
 * for any reply with the right length, first byte and command id whose checksum matches. Only a
 * first byte of 0x81 sets success and Value; 0x82 clears success.
 */
namespace BelmeLor.Coms.Command
{
	/// <summary>
	/// Atmosphere value reported by the unit
	/// </summary>
	public class GetAtmosphereRsp : ComResponse
	{
		private const byte rlen = 5;
		private const int tout = 200;
		private byte val;

		public GetAtmosphereRsp()
		{ 
			timeout = tout;
			rlength = rlen;
		}
		public override bool FromBytes(ref byte[] data, int len, ComLink link)
		{
			if(len == rlength)
			{
				if((data[0] == 0x81) || (data[0] == 0x82))
				{
					if(data[1] == GetAtmoshpereCmd.Command)
					{
						// The CRC covers bytes 0 to 2 and is stored in bytes 3 and 4.
						ushort checksum = DataConv.Byte2Short(ref data, len - 2);
						if(DataConv.checkCRC(ref data, len - 2, checksum, 0xFFFF))
						{
							if(data[0] == 0x81)
							{
								success = true;
								val = data[2];
							}
							else success = false;
							return true;
						}
					}
				}
			}
			return false;
		}

		public override string ToString()
		{
			if(success)
			{
				return "";
			}
			return "";
		}

		public byte Value
		{
			get
			{
				return val;
			}
		}
	}
}
