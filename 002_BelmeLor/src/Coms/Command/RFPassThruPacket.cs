using System;
using BelmeLor.Coms;
using BelmeLor.Coms.Serial;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Parses version 0 and version 1 packets
    /// </summary>
    public class RFPassThruPacket : ComResponse
    {
        #region Fields
        private const int tout = 500;                                       // Expect a response in under 500 ms
        private ushort iPacketCount;                                        // Numbere in sequence of this packet (total number of packets sent with this link's transport layer)
        public byte[] iPayload;                                             // Upper layers data, may only be up to a certian length
        private bool iChecksum;                                             // The result of the version 0's checksum algorithim, not a checksum of the data itself
        #endregion

        #region Properties
        /// <summary>
        /// Indicates the version of this packet: Version 0 and version 1 packets have different sizes
        /// </summary>
        public int Version { get; private set; }

        /// <summary>
        /// Constructor for the class, sets the required length
        /// </summary>
        public RFPassThruPacket(int version)
            : base()
        {
            Version = version;
            timeout = tout;

            // Version 0 is 14 bytes: 1 cmd, 11 payload, 2 CRC. Version 1 is 22 bytes, of which
            // only 17 payload bytes are copied, leaving bytes 18 and 19 out. Any other version
            // throws.
            switch (Version)
            {
                case 0: rlength = 14 /* 1 cmd, 11 payload, 2 checksum */;
                    iPayload = new byte[11]; break;
                case 1: rlength = 22;
                    iPayload = new byte[17]; break;
                default: throw new Exception();
            }
        }
        #endregion

        #region Overrides
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            // Check its a valid response
            if (len == rlength && data[0] == RFPassThruStub.Command && DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
            {
                // The same iPayload array is overwritten on every accepted packet, so callers
                // holding it see later data.
                Array.Copy(data, 1, iPayload, 0, iPayload.Length);
                success = true;

                return true;
                
            }

            return false;
        }
        #endregion

        #region Overrides
        public override string ToString()
        {
            if (success)
            {

            }

            return "";
        }
        #endregion
    }
}
