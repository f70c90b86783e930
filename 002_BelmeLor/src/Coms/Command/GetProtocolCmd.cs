/*
 * Encodes the parameterless 0x3A protocol-version request as a 4-byte frame and attaches a
 * GetProtocolRsp to parse the reply.
 */
using System;

namespace BelmeLor.Coms.Command
{
    public class GetProtocolCmd : ComCommand
    {
        private static readonly byte cmdID = 0x3A;

        public GetProtocolCmd()
        {
            m_response = new GetProtocolRsp();
        }

        public override byte[] Data()
        {
            // Only the 0x17 lead byte and the ID come before the CRC, which fills bytes 2-3, and
            // each call builds a new array.
            byte[] d = new byte[0x04];
            d[0] = 0x17;
            d[1] = cmdID;
            ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref d, d.Length - 2);
            return d;
        }

        public static byte Command
        {
            get
            {
                return GetProtocolCmd.cmdID;
            }
        }

        public override string Name
        {
            get
            {
                return "Get Protocol Version [0x" + GetProtocolCmd.cmdID.ToString("X2") + "]";
            }
        }
    }
}
