/*
 * Builds the request that asks for the state of the endpoint with a given 32-bit handle. The
 * constructor sets a GetBTEndpointStateRsp as m_response to receive the reply.
 */
using System;

namespace BelmeLor.Coms.Command { 
    public class GetBTEndpointStateCmd : ComCommand {
        private static readonly byte cmdID = 0x10;
        public static byte Command { get { return cmdID; } }

        private UInt32 iHandle;

        public GetBTEndpointStateCmd(UInt32 handle) : base() {
            iHandle = handle;
            this.m_response = new GetBTEndpointStateRsp();
        }

        public override byte[] Data() {
            // The frame is 8 bytes: the 0x8C lead byte, the command ID, the 4-byte handle written
            // by Long2Byte at offsets 2 to 5, and then a CRC seeded with 0xFFFF over the first six
            // bytes, stored in the last two.
            byte[] d = new byte[8];

            d[0] = 0x8C;
            d[1] = cmdID;

            DataConv.Long2Byte(iHandle, ref d, 2);

            ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2,0xFFFF);
            DataConv.Short2Byte(crc, ref d, d.Length - 2);

            return d;
        }

        public override string Name { get { return "Get Bluetooth Proxy Endpoint State [0x" + cmdID.ToString("X2") + "]"; } }
    }
}
