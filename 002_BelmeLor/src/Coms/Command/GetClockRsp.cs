// Using libraries
using System;
using BelmeLor.Coms;
using BelmeLor.Coms.Serial;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// A class wrapper for general unit command responses
    /// </summary>
    public class GetClockRsp : ComResponse
    {
        #region Constants
        /// <summary>
        /// 1 + 1 + 4 + 1 + 2 = 9 bytes.
        /// </summary>
        private const byte rlen = 1 + 1 + 4 + 1 + 2;    // Response cmd, Command, 4 bytes of data (uint), 1 byte (timezone), 2 byte crc (0xFF)
        private const int tout = 500;                   // Expect a response in under 500 ms
        #endregion

        #region Fields
        DateTime time;
        int tz;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for the class
        /// </summary>
        public GetClockRsp()
            : base()
        {
            timeout = tout;
            rlength = rlen;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// The length is checked against the literal 9, which must stay equal to rlen.
        /// </summary>
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            // Check its a valid response
            if (len == 9 && ((data[0] == ((byte)ResponseFlag.FLAG_OK)) || (data[0] == ((byte)ResponseFlag.FLAG_ERR))) && data[1] == GetClockCmd.Command && DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
            {
                if (data[0] == ((byte)ResponseFlag.FLAG_OK))
                {
                    success = true;

                    // Bytes 2-5 hold the stamp and byte 6 the time zone, stored as 0-255.
                    uint stamp = DataConv.Byte2Long(ref data, 2);
                    time = DataConv.BinaryToDate(stamp);
                    tz = (int)data[6];
                }
                else
                    success = false;

                return true;
            }
            
            return false;
        }
        #endregion

        #region Public Type helper (used by client)

        public DateTime Clock { get { return time; } }

        #region Overrides
        public override string ToString()
        {
            if (success)
            {
                // Only the time is shown; the time zone is left out.
                return "Unit time : " + time.ToString();
            }

            return "";
        }
        #endregion
        #endregion
    }
}
