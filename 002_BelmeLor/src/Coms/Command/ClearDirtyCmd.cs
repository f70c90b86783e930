/*
 * Builds the fixed four-byte Clear Dirty Flag request frame and sets up a GenericRsp, built from
 * 200 and this command's ID, as the reply it expects.
 */
namespace BelmeLor.Coms.Command
{
	/// <summary>
	/// Implements the legacy clear dirty flag
	/// </summary>
	public class ClearDirtyCmd : ComCommand
	{
		private static readonly byte cmdID = 0x2C;

		public ClearDirtyCmd()
		{
			m_response = new GenericRsp(200, cmdID);
		}

		public override byte[] Data()
		{
			// Get a response frame
			byte[] p = new byte[(2 + 2)];

			p[0] = 0x17;
			p[1] = cmdID;

			// The CRC covers bytes 0-1 with seed 0xFFFF and is written into bytes 2-3, the last
			// two of the frame.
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
			get { return "Clear Dirty Flag [0x" + cmdID.ToString("X2") + "]"; }
		}
	}
}
