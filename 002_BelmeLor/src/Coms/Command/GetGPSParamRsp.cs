
/*
 * Parses the 24-byte reply to GetGPSParamCmd into a GPSData. It checks length, status byte,
 * command echo and CRC before decoding anything.
 */
namespace BelmeLor.Coms.Command
{
    public class GetGPSParamRsp : ComResponse
    {
        private const byte rlen = 24;
        private const int tout = 500;

        public const int GPSFIX_NOFIX = 0;
        public const int GPSFIX_GOOD = 1;
        public const int GPSFIX_10SEC = 2;
        public const int GPSFIX_30SEC = 3;
        public const int GPSFIX_60SEC = 4;
        public const int GPSFIX_120SEC = 5;
        public const int GPSFIX_180SEC = 6;
        public const int GPSFIX_240SEC = 7;

        /// <summary>
        /// Created empty in the constructor, so it is set before any reply has been parsed.
        /// </summary>
        public GPSData gData;

        public GetGPSParamRsp()
            : base()
        {
            gData = new GPSData();
            timeout = tout;
            rlength = rlen;
        }


        /// <summary>
        /// Same acceptance rules as the other replies: exact length of 24, status 0x81 or 0x82,
        /// matching command id, and a CRC over bytes 0 to 21 equal to bytes 22 and 23. A frame
        /// failing any check returns false and leaves gData alone.
        /// </summary>
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len == rlength)
            {
                if (data[0] == 0x81 || data[0] == 0x82)
                {
                    if (data[1] == GetGPSParamCmd.Command && DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
                    {
                        // Only 0x81 replaces gData, decoding from offset 2; 0x82 is accepted but
                        // reported as unsuccessful.
                        if (data[0] == 0x81)
                        {
                            gData = DataConv.ByteToGPSStruct(data, 2);
                            success = true;
                        }
                        else
                        {
                            success = false;
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        public override string ToString()
        {
            if (this.success)
            {
                return "";
            }
            else
            {
                return "";
            }
        }
    }
}
