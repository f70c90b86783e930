using System;

namespace BelmeLor.Coms.Command
{
	/// <summary>
	/// Implements the welge command to set network service parameters.  This
	/// command MUST be class based because the response may change due to a
	/// reset condition.
	/// </summary>
	public class SetNetservParamCmd : ComCommand
	{
		private static readonly byte cmdID = 0x6B;

		bool dhcpEnabled;
		byte[] netIP;
		byte[] netGateway;
		byte[] netMask;
		UInt16 netPort;
		byte[] dnsPrimary;
		byte[] dnsSecondary;

		public SetNetservParamCmd(bool dhcpEn,byte[] ip, byte[] gateway, byte[] mask,int port, byte[] dns1, byte[] dns2)
		{
			m_response = new GenericRsp(500, cmdID);
			dhcpEnabled = dhcpEn;
			netIP = ip;
			netGateway = gateway;
			netMask = mask;
			// The cast keeps only the low 16 bits, so 70000 becomes 4464.
			netPort = (UInt16)port;
			dnsPrimary = dns1;
			dnsSecondary = dns2;
		}

		public override byte[] Data()
		{
			// Get a response frame
			byte[] p = new byte[30];
			System.Array.Clear(p, 0, p.Length);

			p[0] = 0x17;
			p[1] = cmdID;
			// Layout: DNS1 at 2, DNS2 at 6, IP at 10, port at 14, gateway at 16, mask at 20, DHCP
			// flag at 27, CRC at 28. Each address array must be at most 4 bytes, or it overruns
			// the next field.
			System.Array.Copy(dnsPrimary, 0, p, 2, dnsPrimary.Length);
			System.Array.Copy(dnsSecondary, 0, p, 6, dnsSecondary.Length);
			System.Array.Copy(netIP, 0, p, 10, netIP.Length);
			DataConv.Short2Byte(netPort, ref p, 14);
			System.Array.Copy(netGateway, 0, p, 16, netGateway.Length);
			System.Array.Copy(netMask, 0, p, 20, netMask.Length);
			p[27] = dhcpEnabled ? (byte)0x01 : (byte)0x00;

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
			get { return "Set Network Service Parameters [0x" + cmdID.ToString("X2") + "]"; }
		}
	}
}
