using System;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Target Status response base class, derived from ComResponse 
    /// </summary>
    public class GetTargetRsp : ComResponse
    {
        // command length
        private const byte rlen = 14;

        // timout for this command
        private const int tout = 500;

        // responses
        private TMSVersion firmware;
        private TMSVersion boot;
        private TMSVersion hardware;
        private UInt32 serial;

        /// <summary>
        /// Setup command, timeout & attributes
        /// </summary>
        public GetTargetRsp()
        {
            // Setup base class fields
            timeout = tout;
            rlength = rlen;
        }

        /// <summary>
        /// Response frame, 14 bytes: three 16-bit versions at 2, 4 and 6, a 32-bit serial at 8 to
        /// 11, then the frame CRC at 12 and 13.
        /// </summary>
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            // check base class requirements (length & ack/nak for expected command)
            if (len == 14 && (data[0] == 0x81 || data[0] == 0x82) && data[1] == GetTargetCmd.Command
                && DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF) == true)
            {
                // check for ACK
                if (data[0] == 0x81)
                {
                    // update info
                    success = true;
                    // success is set before the fields are parsed. Byte order follows DataConv.
                    firmware = new TMSVersion(DataConv.Byte2Short(ref data, 2));
                    boot = new TMSVersion(DataConv.Byte2Short(ref data, 4));
                    hardware = new TMSVersion(DataConv.Byte2Short(ref data, 6));
                    serial = DataConv.Byte2Long(ref data, 8);
                }
                else
                {
                    success = false;
                }

                // command recognised regardless of ACK/NAK status
                return true;
            }
            return false;
        }

        public TMSVersion Firmware { get { return firmware; } }
        public TMSVersion Boot { get { return boot; } }
        public TMSVersion Hardware { get { return hardware; } }
        public UInt32 Serial { get { return serial; } }
        /// <summary>
        /// The versions are only dereferenced on success. After a NAK on a new instance they are
        /// still unset. The serial is always 8 hex digits, so 255 shows as 000000FF.
        /// </summary>
        public override string ToString()
        {
            if (success == true)
            {
                return "Firmware : " + firmware.ToString() +
                        "\r\nHardware : " + hardware.ToString() +
                        "\r\nBoot : " + boot.ToString() +
                        "\r\nSerial : " + serial.ToString("X8");
            }
            else
            {
                return "";
            }
        }
    }
}
