/*
 * Builds an eleven-byte Get Wheel Position Mega request carrying six wheel-position bytes and
 * attaches a GetWPMegaRsp to decode the reply.
 */
namespace BelmeLor.Coms.Command
{
	/// <summary>
	/// Implements the legacy GetWPMega Command
	/// </summary>
	public class GetWPMegaCmd : ComCommand
	{
		private static readonly byte cmdID = 0x74;

		private byte[] wpos;
		public GetWPMegaCmd(byte[] wheelPos)
		{
			// The array is kept by reference, so changes made to it before Data() is called appear
			// in the frame; it needs at least six entries.
			wpos = wheelPos;
			m_response = new GetWPMegaRsp();
		}

		public override byte[] Data()
		{
			// Get a response frame
			byte[] p = new byte[11];

			p[0] = 0x17;
			p[1] = cmdID;
			// Byte 2 stays zero; wheel positions fill bytes 3-8, and the CRC over bytes 0-8 fills
			// bytes 9-10.
			p[3] = wpos[0];
			p[4] = wpos[1];
			p[5] = wpos[2];
			p[6] = wpos[3];
			p[7] = wpos[4];
			p[8] = wpos[5];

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
			get { return "Get Wheel Position Mega [0x" + cmdID.ToString("X2") + "]"; }
		}
	}
}
