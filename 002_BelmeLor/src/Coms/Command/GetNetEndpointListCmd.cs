/*
 * Builds the six-byte request for one block of the network endpoint list, chosen by a 16-bit block
 * index, and pairs it with a GetNetEndpointListRsp that parses the reply.
 */
using System;
using System.Collections.Generic;

namespace BelmeLor.Coms.Command
{
    public class GetNetEndpointListCmd : ComCommand
    {
        private static readonly byte cmdID = 0x08;
        private UInt16 iBlockIndex;

        public GetNetEndpointListCmd(UInt16 blockIndex) : base()
        {
            iBlockIndex = blockIndex;
            m_response = new GetNetEndpointListRsp();
        }

        public override byte[] Data()
        {
            // Bytes 2-3 take the block index and bytes 4-5 the CRC over bytes 0-3; both pairs
            // start at zero.
            byte[] req = new byte[] { 140, cmdID, 0, 0, 0, 0 };

            DataConv.Short2Byte(iBlockIndex, ref req, 2);

            ushort crc = DataConv.calcCRC(ref req, 0, req.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref req, req.Length - 2);
            return req;
        }

        public static byte Command { get { return cmdID; } }
        public override string Name { get { return "Get Proxy Network Endpoint List [0x" + cmdID.ToString("X2") + "]"; } }
    }
}
