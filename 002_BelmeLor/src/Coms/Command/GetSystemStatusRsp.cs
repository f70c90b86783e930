/*
 * Decodes the 30-byte system status reply. FromBytes validates length, command id and CRC, and on
 * a 0x81 reply copies single bytes into fields that the read-only properties and flag enums
 * interpret. A 0x82 reply is still accepted, but it sets success false and leaves earlier values
 * untouched.
 */
namespace BelmeLor.Coms.Command
{
    public class GetSystemStatusRsp : ComResponse
    {
        const byte rlen = 30;
        const int tout = 500;

        byte auxModule, status, auxFirmware;
        bool gpsPresent;
        byte buildStatus, status2;
        byte fmstatus;
        uint fmvid;
        byte alertstatus;

        public GetSystemStatusRsp()
        {
            timeout = tout;
            rlength = rlen;
        }

        /// <summary>
        /// Bit masks for the Status byte; for example 0x0C means GPS_FIXED plus GPS_PRESENT.
        /// </summary>
        [System.FlagsAttribute]
        public enum STATUS_FLAGS : int
        {
            FIRMWARE_DEBUG = 0x80,
            CONFIG_DIRTY = 0x40,
            NOTIFY_PRESENT = 0x20,
            DATALIMIT_EXCEEDED = 0x10,
            GPS_FIXED = 0x08,
            GPS_PRESENT = 0x04,
            GPS_INMOTION = 0x02,
            IGNITION_OFF = 0x01,
        }

        /// <summary>
        /// Bit masks for the byte read from offset 15, which LinePowered tests.
        /// </summary>
        [System.FlagsAttribute]
        public enum STATUS_FLAGS2 : int
        {
            USB_POWER = 0x01,
        }


        /// <summary>
        /// Bit masks for the Alert byte read from offset 5.
        /// </summary>
        [System.FlagsAttribute]
        public enum ALERT_FLAGS : int
        {
            MALF = 0x80,
            LEVEL2 = 0x40,
            LEVEL1 = 0x20,
            RFALERT = 0x10
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            // Compares against rlen directly, which the constructor also copied into rlength.
            if (len == rlen &&
                (data[0] == 0x81 || data[0] == 0x82) &&
                data[1] == GetSystemStatusCmd.Command)
            {
                if (DataConv.checkCRC(ref data, len - 2,
                                      DataConv.Byte2Short(ref data, len - 2),
                                      0xFFFF))
                {
                    if (data[0] == 0x81)
                    {
                        auxModule = data[2];
                        status = data[3];
                        // Same test as STATUS_FLAGS.GPS_PRESENT, applied to the status byte.
                        gpsPresent = (data[3] & 0x04) == 0x04;
                        auxFirmware = data[4];
                        alertstatus = data[5];
                        buildStatus = data[6];
                        status2 = data[15];
                        fmstatus = data[16];
                        // Four bytes starting at offset 17.
                        fmvid = DataConv.Byte2Long(ref data, 17);
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                    return true;
                }
            }
            return false;
        }

        public override string ToString()
        {
            // A positive reply with module 2, firmware 5 and status 0x0C gives "2:5:12"; otherwise
            // the result is empty.
            return success ? AuxModule.ToString() + ":" +
                AuxFirmware.ToString() + ":" + Status.ToString() : "";
        }

        public byte AuxModule
        {
            get { return auxModule; }
        }

        public byte Status
        {
            get { return status; }
        }

        public byte Alert
        {
            get { return alertstatus; }
        }

        public byte AuxFirmware
        {
            get { return auxFirmware; }
        }

        public bool GPSPresent
        {
            get { return gpsPresent; }
        }

        public byte BuildStatus
        {
            get { return buildStatus; }
        }

        public byte FMStatus
        {
            get { return fmstatus;  }
        }

        public uint FMVendorID
        {
            get { return fmvid;  }
        }

        /// <summary>
        /// True when the USB_POWER bit is clear, so a status2 of 0x01 gives false and 0x00 gives
        /// true.
        /// </summary>
        public bool LinePowered { get { return (status2 & 0x01) != 0x01;  } }
    }
}
