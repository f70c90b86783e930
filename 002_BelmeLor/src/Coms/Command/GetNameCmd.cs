namespace BelmeLor.Coms.Command
{
	/// <summary>
	/// Implements the legacy wedge command for getting the unit name for identification
	/// </summary>
	public class GetNameCmd : ComCommand
	{
		private static readonly byte cmdID = 0x24;

		public GetNameCmd()
		{
			m_response = new GetNameRsp();
		}

		public override byte[] Data()
		{
			// Get a response frame
			byte[] p = new byte[(2 + 2)];

			// This is a 4-byte request with no payload. The unit name comes back through
			// GetNameRsp.
			p[0] = 0x17;
			p[1] = cmdID;

			ushort crc = DataConv.calcCRC(ref p, 0, p.Length - 2, 0xFFFF);
			DataConv.Short2Byte(crc, ref p, p.Length - 2);

			return p;
		}

		public static byte Command
		{
			get { return cmdID; }
		}

		public override string Name
		{
			get { return "Get Name [0x" + cmdID.ToString("X2") + "]"; }
		}
	}
}
