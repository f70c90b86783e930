/*
 * Builds the fixed four-byte Get Target Parameters request and attaches a GetTargetRsp to decode
 * the reply.
 */
namespace BelmeLor.Coms.Command
{
	/// <summary>
	/// Implements the legacy Get Target Command
	/// </summary>
	public class GetTargetCmd : ComCommand
	{
		private static readonly byte cmdID = 0x2D;

		public GetTargetCmd()
		{
			m_response = new GetTargetRsp();
		}

		public override byte[] Data()
		{
			// Get a response frame
			byte[] p = new byte[(2 + 2)];

			p[0] = 0x17;
			p[1] = cmdID;

			// The CRC covers only the lead byte and the command ID, seeded with 0xFFFF, and fills
			// the last two of the four bytes.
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
			get { return "Get Target Parameters [0x" + cmdID.ToString("X2") + "]"; }
		}
	}
}
