// Stands in for the handheld's Bluetooth stack (InTheHand.Net). There is no radio here: the local
// address comes from the BT_LOCAL_ADDRESS environment variable (12 hex digits, colons allowed),
// else from this machine's first network interface with a hardware address, else it is all zeros,
// which the app takes as "no address read". Connections are routed over TCP on 127.0.0.1 by
// BluetoothClient.
using System;
using System.Net.NetworkInformation;

namespace InTheHand.Net.Bluetooth
{
    public sealed class BluetoothRadio
    {
        private BluetoothRadio()
        {
        }

        public static BluetoothRadio PrimaryRadio
        {
            get
            {
                return new BluetoothRadio();
            }
        }

        public BluetoothAddress LocalAddress
        {
            get
            {
                string address = Environment.GetEnvironmentVariable("BT_LOCAL_ADDRESS");
                if (!string.IsNullOrEmpty(address))
                    return BluetoothAddress.Parse(address);
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    byte[] mac = nic.GetPhysicalAddress().GetAddressBytes();
                    if (mac.Length == 6 && Array.Exists(mac, b => b != 0))
                    {
                        Array.Reverse(mac);
                        return new BluetoothAddress(mac);
                    }
                }
                return new BluetoothAddress(new byte[6]);
            }
        }
    }
}
