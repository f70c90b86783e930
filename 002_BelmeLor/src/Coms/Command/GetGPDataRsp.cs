namespace BelmeLor.Coms.Command
{
	/// <summary>
	/// Response frame, 5 bytes: status, command id, one data byte, then the frame CRC over the
	/// first 3 bytes.
	/// </summary>
	public class GetGPDataRsp : ComResponse
	{
		// command length
		private const byte rlen = 5;

		// timout for this command
		private const int tout = 500;

		// responses
		private byte iData;

		/// <summary>
		/// Setup command, timeout & attributes
		/// </summary>
		public GetGPDataRsp()
		{
			// Setup base class fields
			timeout = tout;
			rlength = rlen;
		}

		/// <summary>
		/// A NAK still returns true, so the frame counts as answered; only success is false. Data
		/// is left unchanged.
		/// </summary>
		public override bool FromBytes(ref byte[] data, int len, ComLink link)
		{
			// check base class requirements (length & ack/nak for expected command)
			if (len == this.rlength && (data[0] == 0x81 || data[0] == 0x82) && data[1] == GetGPDataCmd.Command
				&& DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF) == true)
			{
				// check for ACK
				if (data[0] == 0x81)
				{
					iData = data[2];

					// update info
					success = true;
				}
				else
				{
					success = false;
				}
				// command recognised regardless of ACK/NAK status
				return true;
			}
			return false;
		}

		public byte Data
		{
			get
			{
				return iData;
			}
		}

		public override string ToString()
		{
			if (success == true)
			{
				return "";
			}
			return "";
		}
	}
}
