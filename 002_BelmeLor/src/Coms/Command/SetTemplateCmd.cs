/*
 * Builds the 31-byte request that sends a vehicle template: its type, its size and one index byte
 * per entry of the given array.
 */
using System;

namespace BelmeLor.Coms.Command
{
	public class SetTemplateCmd : ComCommand
	{
		private readonly static byte cmdID = 0x73;

		private byte templateSize;
		private byte templateType;
		private byte[] templateIndex;

		public SetTemplateCmd(int tsize, int ttype, INT[] tarray)
		{
			m_response = new GenericRsp(500, cmdID);
			templateIndex = new byte[tarray.Length];
			templateSize = (byte)tsize;
			templateType = (byte)ttype;

			for (int i = 0; i < tarray.Length; i++)
			{
				// Each Value is cast to a byte, so only its low eight bits are sent.
				templateIndex[i] = (byte)tarray[i].Value;
			}
		}
		public override byte[] Data()
		{
			byte[] req = new byte[31];

			Array.Clear(req, 0, req.Length);

			req[0] = 23;
			req[1] = cmdID;
			req[3] = templateType;
			req[4] = templateSize;

			// Indexes start at byte 5, and with the CRC at bytes 29-30 at most 24 entries fit.
			Array.Copy(templateIndex, 0, req, 5, templateIndex.Length);

			ushort crc = DataConv.calcCRC(ref req, 0, req.Length - 2, 0xFFFF);
			DataConv.Short2Byte(crc, ref req, req.Length - 2);
			return req;
		}

		public static byte Command { get { return cmdID; } }
		public override string Name { get { return "Set Template [0x" + cmdID.ToString("X2") + "]"; } }
	}
}
