// Using libraries
using System;
using BelmeLor.Coms;
using BelmeLor.Coms.Serial;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// A class wrapper for general unit command responses
    /// </summary>
    public class GetCalRsp : ComResponse
    {
        #region Constants
        /// <summary>
        /// 1 + 1 + 4 + 2 = 8 bytes.
        /// </summary>
        private const byte rlen = 1 + 1 + 4 + 2;        // Response cmd, Command, 4 bytes of data (4 values), 2 byte crc (0xFF)
        private const int tout = 500;                   // Expect a response in under 500 ms
        #endregion

        #region Fields
        /// <summary>
        /// Data returns this same array, which is overwritten in place on each successful parse.
        /// </summary>
        private byte[] iData = new byte[4];
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for the class
        /// </summary>
        public GetCalRsp()
            : base()
        {
            timeout = tout;
            rlength = rlen;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// A FLAG_ERR reply returns true with success false and leaves iData unchanged.
        /// </summary>
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            // Check its a valid response
            if (len == rlen && ((data[0] == ((byte)ResponseFlag.FLAG_OK)) || (data[0] == ((byte)ResponseFlag.FLAG_ERR))) && data[1] == GetCalCmd.Command && DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
            {
                if (data[0] == ((byte)ResponseFlag.FLAG_OK))
                {
                    iData[0] = data[2];
                    iData[1] = data[3];
                    iData[2] = data[4];
                    iData[3] = data[5];
                    
                    success = true;
                }
                else
                    success = false;

                return true;
            }
            
            return false;
        }
        #endregion

        #region Public Type helper (used by client)

        public byte[] Data { get { return iData; } }

        #region Overrides
        public override string ToString()
        {
            if (success)
            {
            }

            return "";
        }
        #endregion
        #endregion
    }
}
