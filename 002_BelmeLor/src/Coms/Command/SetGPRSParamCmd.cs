/*
 * Builds the 56-byte request that sets the cellular APN name, user, password and roaming flag,
 * with a GenericRsp built from 200 and the command ID as the expected reply.
 */
using System;
using System.Collections.Generic;

namespace BelmeLor.Coms.Command
{
	/// <summary>
	/// Implements the welge command to set the GPRS/Cellular parameters. This
	/// command MUST be class based because the response may change
	/// </summary>
	public class SetGPRSParamCmd : ComCommand
	{
		private static readonly byte cmdID = 0x69;

		byte[] apnName;
		byte[] apnUser;
		byte[] apnPass;
		bool allowRoam;

		public SetGPRSParamCmd(string apn, string user, string password, bool roam)
		{
			// Each string is cut to its first 15 characters, so a 20-character APN goes through
			// Remove(15, 5); a null argument throws when Length is read.
			if (apn.Length > 15)
			{
				apn = apn.Remove(15, apn.Length - 15);
			}
			if (user.Length > 15)
			{
				user = user.Remove(15, user.Length - 15);
			}
			if (password.Length > 15)
			{
				password = password.Remove(15, password.Length - 15);
			}
			m_response = new GenericRsp(200, cmdID);
			apnName = DataConv.StringToArray(apn, 0, apn.Length);
			apnUser = DataConv.StringToArray(user, 0, user.Length);
			apnPass = DataConv.StringToArray(password, 0, password.Length);
			allowRoam = roam;
		}

		public override byte[] Data()
		{
			// Get a response frame
			byte[] p = new byte[56];
			System.Array.Clear(p, 0, p.Length);

			p[0] = 0x17;
			p[1] = cmdID;
			// Field layout is APN at 2, user at 18, password at 34 and the roam flag at 50; unused
			// bytes stay zero and the CRC over bytes 0-53 fills 54-55.
			System.Array.Copy(apnName, 0, p, 2, apnName.Length);
			System.Array.Copy(apnUser, 0, p, 18, apnUser.Length);
			System.Array.Copy(apnPass, 0, p, 34, apnPass.Length);
			p[50] = allowRoam ? (byte)0x01 : (byte)0x00;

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
			get { return "Set GPRS/Cellular Parameters [0x" + cmdID.ToString("X2") + "]"; }
		}
	}
}
