/*
 * Builds the 36-byte Set Name request from a unit name of at most 31 characters and expects a
 * GenericRsp built from 500 and the command ID.
 */
using System;

namespace BelmeLor.Coms.Command
{
	/// <summary>
	/// Implements the legacy wedge command for setting the name for unit identification
	/// </summary>
	public class SetNameCmd : ComCommand
	{
		private static readonly byte cmdID = 0x25;
		private byte[] namedata;

		public SetNameCmd(string name)
		{
			// Longer names are rejected with an exception rather than truncated.
			if (name.Length > 31)
			{
				throw new Exception("Unit name cannot be more than 31 characters in size");
			}
			m_response = new GenericRsp(500, cmdID);
			namedata = DataConv.NameH2D(name);
		}

		public override byte[] Data()
		{
			// Get a response frame
			byte[] p = new byte[36];
			Array.Clear(p,0,p.Length);

			p[0] = 0x17;
			p[1] = cmdID;
			// Name bytes start at offset 2; everything after them stays zero up to the CRC in
			// bytes 34-35.
			Array.Copy(namedata, 0, p, 2, namedata.Length);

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
			get { return "Set Name [0x" + cmdID.ToString("X2") + "]"; }
		}
	}
}
