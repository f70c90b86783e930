/*
 * Bluetooth records are converted between field-based classes and fixed-size byte buffers. Each
 * class has a constructor that parses fields from a byte array and a ToArray method that writes
 * them back at the same offsets into a new zero-filled buffer. Two-byte numbers are stored high
 * byte first. Bytes past the last field stay zero, so ToArray returns a buffer larger than the
 * bytes a parse constructor reads.
 */
namespace ElroFen
{
    #region structures
    /// <summary>
    /// This structure defines a bluetooth security attribute. 
    /// The structure holds the security attribute for a bluetooth service. 
    /// </summary>
    public class BT_SECURITY_ATTRIBUTE
    {
        /// <summary>
        /// Size of the ToArray buffer. Only the first seven bytes carry flags; the remaining 57
        /// stay zero.
        /// </summary>
        private const int BT_SECURITY_ATTRIBUTE_LEN = 64;
        private byte authenticate;
        private byte authorize;
        private byte encrypt;
        private byte incomingConnection;
        private byte allowConnectionless;
        private byte broadcast;
        private byte reserved;
        /// <summary>
        /// Sets every flag to 1 and reserved to 2.
        /// </summary>
        public BT_SECURITY_ATTRIBUTE()
        {
            authenticate = 1;
            authorize = 1;
            encrypt = 1;
            incomingConnection = 1;
            allowConnectionless = 1;
            broadcast = 1;
            reserved = 2;
        }
        /// <summary>
        /// Reads the seven fields from bytes 0 to 6 in declaration order, so data must hold at
        /// least seven bytes or indexing throws.
        /// </summary>
        public BT_SECURITY_ATTRIBUTE(ref byte[] data)
        {
            authenticate = data[0];
            authorize = data[1];
            encrypt = data[2];
            incomingConnection = data[3];
            allowConnectionless = data[4];
            broadcast = data[5];
            reserved = data[6];
        }
        public byte[] ToArray()
        {
            byte[] data = new byte[BT_SECURITY_ATTRIBUTE_LEN];
            data[0] = authenticate;
            data[1] = authorize;
            data[2] = encrypt;
            data[3] = incomingConnection;
            data[4] = allowConnectionless;
            data[5] = broadcast;
            data[6] = reserved;
            return data;
        }
    }
    /// <summary>
    /// This structure defines a bluetooth service.
    /// </summary>
    public class BT_SERVICE
    {
        /// <summary>
        /// Size of the ToArray buffer. Bytes 260 to 319 are never written and stay zero.
        /// </summary>
        private const int BT_SERVICE_LEN = 320;
        public byte protocolDescriptor;
        public byte profileDescriptor;
        public ushort identifier;
        public byte[] serviceName;
        public BT_SERVICE()
        {
        }
        public BT_SERVICE(ref byte[] data)
        {
            // Layout: byte 0 is the protocol descriptor, byte 1 the profile descriptor, bytes 2
            // and 3 the identifier, and the name starts at byte 4 and ends at the first zero byte.
            serviceName = new byte[255];
            protocolDescriptor = data[0];
            profileDescriptor = data[1];
            // Big-endian: bytes 0x12 at offset 2 and 0x34 at offset 3 give identifier 0x1234.
            identifier = (ushort)(data[3] | (data[2] << 8));
            for (int i = 4; i < 260; i++)
            {
                if (data[i] == 0) break;
                serviceName[i - 4] = data[i];
            }
        }
        /// <summary>
        /// serviceName must be assigned first, because the parameterless constructor leaves it
        /// null. The copy stops at the name's first zero byte, and the buffer's own zero at that
        /// position serves as the terminator.
        /// </summary>
        public byte[] ToArray()
        {
            byte[] data = new byte[BT_SERVICE_LEN];

            data[0] = protocolDescriptor;
            data[1] = profileDescriptor;
            // Writes the high byte first to mirror the parse: 0x1234 becomes 0x12 then 0x34.
            data[2] = (byte)(identifier >> 8);
            data[3] = (byte)(identifier & 0x00ff);
            for (int i = 4; i < 260; i++)
            {
                if (serviceName[i - 4] == 0) break;
                data[i] = serviceName[i - 4];
            }
            return data;
        }
    }

    /// <summary>
    /// This structure defines a bluetooth device. 
    /// </summary>
    public class BT_DEVICE
    {
        /// <summary>
        /// Size of the ToArray buffer. Fields fill bytes 0 to 14, and bytes 15 to 23 stay zero.
        /// </summary>
        private const int BT_DEVICE_LEN = 24;
        public byte[] bdAddress;
        public byte pageScanRepetitionMode;
        public byte pageScanPeriodMode;
        public byte pageScanMode;
        public ushort serviceClass;
        public byte majorDeviceClass;
        public byte minorDeviceClass;
        public byte[] clockOffset;
        public BT_DEVICE()
        {
        }
        /// <summary>
        /// Reads a record that starts at data[offset], using bytes offset to offset + 14, so data
        /// needs at least offset + 15 bytes.
        /// </summary>
        public BT_DEVICE(ref byte[] data, int offset)
        {
            bdAddress = new byte[6];
            clockOffset = new byte[2];

            bdAddress[0] = data[0 + offset];
            bdAddress[1] = data[1 + offset];
            bdAddress[2] = data[2 + offset];
            bdAddress[3] = data[3 + offset];
            bdAddress[4] = data[4 + offset];
            bdAddress[5] = data[5 + offset];
            pageScanRepetitionMode = data[6 + offset];
            pageScanPeriodMode = data[7 + offset];
            pageScanMode = data[8 + offset];
            // Service class is big-endian: byte 9 is high and byte 10 is low.
            serviceClass = (ushort )(data[10 + offset] | (data[9 + offset] << 8));
            majorDeviceClass = data[11 + offset];
            minorDeviceClass = data[12 + offset];
            clockOffset[0] = data[13 + offset];
            clockOffset[1] = data[14 + offset];
        }
        /// <summary>
        /// bdAddress and clockOffset must be non-null. The parameterless constructor leaves both
        /// unset.
        /// </summary>
        public byte[] ToArray()
        {
            byte[] data = new byte[BT_DEVICE_LEN];

            data[0] = bdAddress[0];
            data[1] = bdAddress[1];
            data[2] = bdAddress[2];
            data[3] = bdAddress[3];
            data[4] = bdAddress[4];
            data[5] = bdAddress[5];
            data[6] = this.pageScanRepetitionMode;
            data[7] = this.pageScanPeriodMode;
            data[8] = this.pageScanMode;
            data[9] = (byte)(this.serviceClass >> 8);
            data[10] = (byte)(this.serviceClass & 0x00ff);
            data[11] = this.majorDeviceClass;
            data[12] = this.minorDeviceClass;
            data[13] = clockOffset[0];
            data[14] = clockOffset[1];

            return data;
        }
    }
    #endregion
}
