using System;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Class for responses to "user" commands. Just checks the CRC
    /// <see cref="ComResponse.timeout"/> and <see cref="ComResponse.rlength"/> need to be set in derived constructor.
    /// </summary>
    public class UserResponse : ComResponse
    {
        private bool CheckCRC;

        /// <summary>
        /// When crc is false, any frame of the expected length counts as a success.
        /// </summary>
        public UserResponse(int responseLen, int tout, bool crc)
        {
            this.timeout = tout;
            this.rlength = responseLen;
            this.CheckCRC = crc;
        }

        /// <summary>
        /// By default the CRC is checked.
        /// </summary>
        public UserResponse(int responseLen, int tout)
            : this (responseLen, tout, true) { }

        /// <summary>
        /// Test the data against CRC
        /// </summary>
        /// <param name="data">The data buffer.</param>
        /// <param name="len">Length of the data (for CRC checking).</param>
        /// <param name="link">The ComLink class (which started the process, for error reporting)</param>
        /// <returns>True if it could attempt decoding</returns>
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            // On a length mismatch, success is left as it was. The CRC sits in the last two bytes
            // and covers the ones before it.
            if (len == rlength)
            {
                //Check CRC
                if ((CheckCRC == false) || (DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2))))
                {
                    success = true;
                }
            }
            return success;
        }
        /// <summary>
        /// Represent the command as a string
        /// </summary>
        /// <returns>String representation of the command</returns>
        public override string ToString()
        {
            return (success) ? "CRC GOOD" : "CRC BAD";
        }
    }
}
