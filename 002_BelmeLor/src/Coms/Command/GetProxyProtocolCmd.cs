/*
 * Builds the 4-byte proxy request 0x8C, command id, CRC. The constructor attaches a
 * GetProxyProtocolRsp, which checks the echoed byte against Command.
 */
using System;
using BelmeLor;

namespace BelmeLor.Coms.Command
{
    public class GetProxyProtocolCmd : ComCommand
    {
        private static readonly byte cmdID;

        public GetProxyProtocolCmd()
        {
            m_response = new GetProxyProtocolRsp();
        }

        public override byte[] Data()
        {
            byte[] data = new byte[4];

            data[0] = 0x8C;
            data[1] = cmdID;

            UInt16 crc = DataConv.calcCRC(ref data, 0, data.Length - 2);
            DataConv.Short2Byte(crc, ref data, data.Length - 2);

            return data;
        }

        public static byte Command
        {
            get { return cmdID; }
        }

        public override string Name
        {
            get { return "Get Proxy Protocol Version [0x" + cmdID.ToString("X2") + "]"; }
        }

        /// <summary>
        /// The static constructor is the only place the readonly id is set; it is 0x00, so Name
        /// shows "[0x00]".
        /// </summary>
        static GetProxyProtocolCmd()
        {
            cmdID = 0x00;
        }
    }

}
