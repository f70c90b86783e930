namespace BelmeLor.Coms.Command
{
	/// <summary>
	/// Implements the legacy wedge command for sending setting strings
	/// to a POD-2800 or DP2600 to change settings.  This command MUST
	/// be class based because the response will change as we incrementally
	/// add new commands
	/// </summary>
	public class StartStringCmd : ComCommand
	{
		private static readonly byte cmdID = 0x50;

		/// <summary>
		/// Legacy wedge command to pass configuration strings into a POD-2800
		/// or DP26xx
		/// </summary>
		public StartStringCmd()
		{
			// Unlike the other commands here, no m_response is assigned in this constructor.
			m_notify = false;
		}

		public override byte[] Data()
		{
			// Get a response frame

			byte[] p = new byte[(2 + 2)];

			// The frame is 4 bytes: the 0x17 header, the id, and a CRC seeded with 0xFFFF over
			// those two bytes.
			p[0] = 0x17;
			p[1] = cmdID;

			ushort crc = DataConv.calcCRC(ref p, 0, p.Length - 2, 0xFFFF);
			DataConv.Short2Byte(crc, ref p, p.Length - 2);

			// Return packaged request
			return p;
		}

		public static byte Command
		{
			get { return cmdID; }
		}

		public override string Name
		{
			get { return "Start string [0x" + cmdID.ToString("X2") + "]"; }
		}
	}
}
