// Stands in for the handheld's Bluetooth stack (InTheHand.Net). An end point is a unit's address
// and the service asked for; BluetoothClient.Connect routes it to the unit's TCP port on 127.0.0.1.
using System;

namespace InTheHand.Net
{
    public sealed class BluetoothEndPoint
    {
        internal readonly BluetoothAddress Address;
        internal readonly Guid Service;

        public BluetoothEndPoint(BluetoothAddress address, Guid service)
        {
            Address = address;
            Service = service;
        }
    }
}
