// Stands in for the handheld's Bluetooth stack (InTheHand.Net). A Bluetooth address here is only
// the key that names a unit in the BT_DEVICES list; BluetoothClient routes it to a TCP port on
// 127.0.0.1.
using System;
using System.Globalization;

namespace InTheHand.Net
{
    public sealed class BluetoothAddress
    {
        private readonly ulong m_address;

        // Byte 0 is the least significant byte (the last two digits of the printed form), the
        // order the stacks' 6-byte address arrays use.
        public BluetoothAddress(byte[] address)
        {
            for (int i = 5; i >= 0; i--)
                m_address = (m_address << 8) | address[i];
        }

        // Takes 12 hex digits, with or without colons between the bytes.
        public static BluetoothAddress Parse(string bluetoothString)
        {
            string hex = bluetoothString.Replace(":", "");
            if (hex.Length != 12)
                throw new FormatException("A Bluetooth address has 12 hex digits: " + bluetoothString);

            ulong value = ulong.Parse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            byte[] bytes = new byte[6];
            for (int i = 0; i < 6; i++)
                bytes[i] = (byte)(value >> (8 * i));
            return new BluetoothAddress(bytes);
        }

        public byte[] ToByteArray()
        {
            byte[] bytes = new byte[6];
            for (int i = 0; i < 6; i++)
                bytes[i] = (byte)(m_address >> (8 * i));
            return bytes;
        }

        // 12 upper-case hex digits, no separators.
        public override string ToString()
        {
            return m_address.ToString("X12", CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            BluetoothAddress other = obj as BluetoothAddress;
            return other != null && other.m_address == m_address;
        }

        public override int GetHashCode()
        {
            return m_address.GetHashCode();
        }
    }
}
