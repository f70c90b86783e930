/*
 * Parses the 5-byte reply to GetDisplayAlertNotifyCmd. FromBytes takes a frame only when the
 * length, status byte, command echo and CRC all match. Only then does it record success and store
 * byte 2 for DisplayAlertNotify.
 */
namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Display alert notification setting: 1 on, 0 off, the byte SetDisplayAlertNotifyCmd writes.
    /// </summary>
    public class GetDisplayAlertNotifyRsp : ComResponse
    {
        /// <summary>
        /// Frame layout is status, command echo, value at 2, and CRC at 3-4.
        /// </summary>
        private const byte rlen = 5;
        private const int tout = 500;
        private byte val;

        public GetDisplayAlertNotifyRsp()
        {
            timeout = tout;
            rlength = rlen;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len == rlength)
            {
                if ((data[0] == 0x81) || (data[0] == 0x82))
                {
                    if (data[1] == GetDisplayAlertNotifyCmd.Command)
                    {
                        // The CRC sits in the last two bytes and covers the first len - 2 = 3
                        // bytes, seeded with 0xFFFF.
                        ushort checksum = DataConv.Byte2Short(ref data, len - 2);
                        if (DataConv.checkCRC(ref data, len - 2, checksum, 0xFFFF))
                        {
                            // A 0x82 frame returns true with success false and the old value kept.
                            if (data[0] == 0x81)
                            {
                                success = true;
                                val = data[2];
                            }
                            else success = false;
                            return true;
                        }
                    }
                }
            }
            // False means the frame is not this reply, and no field changes.
            return false;
        }

        public override string ToString()
        {
            return "";
        }

        public byte DisplayAlertNotify
        {
            get
            {
                // Stays 0 until a 0x81 frame is parsed.
                return val;
            }
        }
    }
}
