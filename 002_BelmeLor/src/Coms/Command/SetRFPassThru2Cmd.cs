namespace BelmeLor.Coms.Command
{
	/// <summary>
	/// Implements the RF pass through command that takes a mode: off, on, or on with the version 1
	/// packet layout that RFPassThruPacket reads.
	/// </summary>
	public class SetRFPassThru2Cmd : ComCommand
	{
		/// <summary>
		/// Sent as the mode byte, so the values are fixed: 0 off, 1 on, 2 on with version 1
		/// packets.
		/// </summary>
		public enum RFMode
		{
			Disable = 0,
			ENABLED = 1,
			ENABLED_V2 = 2
		}

		private static readonly byte cmdID = MessageDefs.Gen3.cmd_SET_RF_PASS_THRU2;
		private RFMode iMode;

		public SetRFPassThru2Cmd(RFMode mode)
		{
			iMode = mode;
			m_response = new GenericRsp(500, cmdID);
		}

		public override byte[] Data()
		{
			// Five bytes: lead byte, ID, mode byte, then the CRC over bytes 0-2 in bytes 3-4.
			byte[] p = new byte[5];

			p[0] = MessageDefs.id_SOURCE_COMMAND;
			p[1] = cmdID;
			p[2] = (byte)iMode;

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
			get { return "Set RF Pass Thru 2 Command [0x" + cmdID.ToString("X2") + "]"; }
		}
	}
}
