// Stands in for the handheld's Bluetooth stack (InTheHand.Net). One unit of the BT_DEVICES list
// (address,name,port); Port is the TCP port on 127.0.0.1 that BluetoothClient routes the unit to.
namespace InTheHand.Net.Sockets
{
    public sealed class BluetoothDeviceInfo
    {
        private readonly BluetoothAddress m_address;
        private readonly string m_name;
        internal readonly int Port;

        internal BluetoothDeviceInfo(BluetoothAddress address, string name, int port)
        {
            m_address = address;
            m_name = name;
            Port = port;
        }

        public BluetoothAddress DeviceAddress
        {
            get
            {
                return m_address;
            }
        }

        public string DeviceName
        {
            get
            {
                return m_name;
            }
        }
    }
}
