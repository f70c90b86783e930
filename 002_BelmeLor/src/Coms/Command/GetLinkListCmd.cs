/*
 * Requests one block of the proxy link list, chosen by a 16-bit block index. GetLinkListRsp is set
 * as m_response to receive the reply.
 */
using System;
using System.Collections.Generic;


namespace BelmeLor.Coms.Command {
    public class GetLinkListCmd : ComCommand {
        private static readonly byte cmdID = 0x0A;
        public static byte Command { get { return cmdID; } }

        private UInt16 iBlockIndex;

        public GetLinkListCmd(UInt16 blockIndex) : base() {
            iBlockIndex = blockIndex;
            this.m_response = new GetLinkListRsp();
        }

        public override byte[] Data() {
            // The frame is 6 bytes: 0x8C, the command ID, the block index written by Short2Byte
            // into bytes 2 and 3, and the CRC over bytes 0 to 3 (seed 0xFFFF) in bytes 4 and 5.
            byte[] d = new byte[6];

            d[0] = 0x8C;
            d[1] = cmdID;

            DataConv.Short2Byte(iBlockIndex, ref d, 2);
            ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2,0xFFFF);
            DataConv.Short2Byte(crc, ref d, d.Length - 2);

            return d;
        }

        public override string Name { get { return "Get Proxy Link List [0x" + cmdID.ToString("X2") + "]"; } }
    }
}
