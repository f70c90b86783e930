/*
 * Builds the fixed four-byte RF pass-through request and expects a GenericRsp built from 500 and
 * the command ID.
 */
namespace BelmeLor.Coms.Command
{
	/// <summary>
	/// Implements the RF pass through command
	/// </summary>
	public class SetRFPassThruCmd : ComCommand
	{
		private static readonly byte cmdID = 0x5B;

		public SetRFPassThruCmd()
		{
			m_response = new GenericRsp(500, cmdID);
		}

		public override byte[] Data()
		{
			// Get a response frame
			byte[] p = new byte[(2 + 2)];

			p[0] = 0x17;
			p[1] = cmdID;

			// The CRC is taken over the lead byte and the command ID, seeded with 0xFFFF, and is
			// stored in bytes 2-3.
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
			get { return "Set RF Pass Thru Command [0x" + cmdID.ToString("X2") + "]"; }
		}
	}
}
