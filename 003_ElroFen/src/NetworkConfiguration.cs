using System;
using BelmeLor;

namespace ElroFen
{
	public class NetworkConfiguration
	{
		/// <summary>
		/// Int values of UnitProperties.NetworkInterface, so they compare directly with
		/// UnitProperties.NetInterface.Value.
		/// </summary>
		public static class NetworkInterfaceType
		{
			public const int Mobile = (int)UnitProperties.NetworkInterface.NetInterfaceGPRS;
			public const int Wired = (int)UnitProperties.NetworkInterface.NetInterfaceEthernet;
		}
	}
}
