// Stands in for the handheld's Bluetooth stack (InTheHand.Net). The units offer only the serial
// port service, which BluetoothClient routes to the unit's TCP port on 127.0.0.1.
using System;

namespace InTheHand.Net.Bluetooth
{
    public static class BluetoothService
    {
        // The Serial Port Profile's service class id (Bluetooth assigned number 0x1101).
        public static readonly Guid SerialPort = new Guid("00001101-0000-1000-8000-00805F9B34FB");
    }
}
