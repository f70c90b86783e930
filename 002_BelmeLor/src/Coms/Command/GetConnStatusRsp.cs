namespace BelmeLor.Coms.Command
{
	/// <summary>
	/// Get the overall state of the wireless communications
	/// </summary>
	public class GetConnStatusRsp : ComResponse
	{
		private const byte rlen = 15;
		private const int tout = 500;
		/// <summary>
		/// The channel currently selected by the system
		/// </summary>
		private byte channel;
		/// <summary>
		/// Wether PIN authorization was successful (if needed)
		/// </summary>
		private byte pinauth;
		/// <summary>
		/// The number of commands currently being processed in the system
		/// </summary>
		private byte busy;
		/// <summary>
		/// Current overall status of the link
		/// </summary>
		private ushort channelstate;
		/// <summary>
		/// Number of times the WAN system has switch between CDMA / GSM / GPRS during a logon attempt
		/// </summary>
		private ushort channelsession;
		/// <summary>
		/// If the passthrough connection is in DRI or PC mode
		/// </summary>
		private byte displaymode;

		public GetConnStatusRsp()
		{
			timeout = tout;
			rlength = rlen;
		}

		public override bool FromBytes(ref byte[] data, int len, ComLink link)
		{
			// rlength is 15, set in the constructor.
			if(len == rlength)
			{
				if((data[0] == 0x81) || (data[0] == 0x82))
				{
					if(data[1] == GetConnStatusCmd.Command)
					{
						// The last two bytes hold the CRC over the bytes before them, seeded with
						// 0xFFFF.
						ushort checksum = DataConv.Byte2Short(ref data, len - 2);
						if(DataConv.checkCRC(ref data, len - 2, checksum, 0xFFFF))
						{
							// A 0x82 frame returns true with success false, and the fields keep
							// whatever an earlier parse stored.
							if(data[0] == 0x81)
							{
								// Byte 3 and bytes 11-12 are not read. The two-byte values sit at
								// 6-7 and 8-9.
								channel = data[2];
								pinauth = data[4];
								busy = data[5];
								channelstate = DataConv.Byte2Short(ref data, 6);
								channelsession = DataConv.Byte2Short(ref data, 8);
								displaymode = data[10];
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

		public override string ToString()
		{
			if(success)
			{
				return "";
			}
			return "";
		}

		public byte Channel
		{
			get
			{
				return channel;
			}
		}
		public byte PinAuthorized
		{
			get
			{
				return pinauth;
			}
		}
		public byte Busy
		{
			get
			{
				return busy;
			}
		}
		public ushort ChannelState
		{
			get
			{
				return channelstate;
			}
		}
		public ushort ChannelSession
		{
			get
			{
				return channelsession;
			}
		}
		public byte DisplayMode
		{
			get
			{
				return displaymode;
			}
		}
	}
}
