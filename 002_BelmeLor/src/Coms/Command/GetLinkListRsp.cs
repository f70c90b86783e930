// Using libraries
using System;
using System.Collections.Generic;
using BelmeLor.Coms;
using BelmeLor.Coms.Serial;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// A class wrapper for rf link list command responses
    /// </summary>
    public class GetLinkListRsp : ComResponse
    {
        #region Constants
        public const ushort LINKS_PER_BLOCK = 32;
        /// <summary>
        /// 1 + 1 + 2 + 64 + 2 = 70 bytes.
        /// </summary>
        private const byte rlen = 1 + 1 + 2 + 2 * LINKS_PER_BLOCK + 2;     // Response cmd, Command, 2 bytes for length, 64 bytes of data (32 stamps) and then 2 bytes of crc
        private const int tout = 2000;                                      // Expect a response in under 2000 ms

        /// <summary>
        /// Constructor for the class
        /// </summary>
        public GetLinkListRsp()
            : base()
        {
            timeout = tout;
            rlength = rlen;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Needs exactly 70 bytes with 0x69 first and the command second. The CRC, seeded 0xFFFF,
        /// covers the first 68 bytes and is checked against the last two. Stamp i is at 4 + 2i. A
        /// count above 32 is cut to 32.
        /// </summary>
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            // Check its a valid response
            if (len == rlen && data[0] == 0x69 && data[1] == GetLinkListCmd.Command && DataConv.checkCRC(ref data, len - (2), DataConv.Byte2Short(ref data, len - 2), (ushort)0xFFFF))
            {
                success = true;
                // Only a successful parse replaces LinkList; a rejected reply leaves the previous
                // list.
                LinkList = new List<ushort>();

                // Get the length of the list
                ushort count = DataConv.Byte2Short(ref data, 2);

                // Read in data
                for (int i = 0; i < LINKS_PER_BLOCK && i < count; i++)
                {
                    ushort stamp = DataConv.Byte2Short(ref data, 4 + i * 2);
                    LinkList.Add(stamp);
                }

                return true;
            }

            return false;
        }
        #endregion

        #region Public Type helper (used by client)

        public List<ushort> LinkList { get; private set; }

        #region Overrides
        public override string ToString()
        {
            return "";
        }
        #endregion
        #endregion
    }
}
