/*
 * Builds the 4-byte system limits request: 0x17, command id 0x4F, then a CRC over those two bytes
 * in the last two. The constructor attaches a GetSystemLimitsRsp for the reply.
 */
using System;
using BelmeLor;

namespace BelmeLor.Coms.Command
{
    public class GetSystemLimitsCmd : ComCommand
    {
        private static readonly byte cmdID = 0x4F;

        public GetSystemLimitsCmd()
        {
            m_response = new GetSystemLimitsRsp();
        }

        public override byte[] Data()
        {
            byte[] data = new byte[4];

            data[0] = 0x17;
            data[1] = cmdID;

            UInt16 crc = DataConv.calcCRC(ref data, 0, data.Length - 2);
            DataConv.Short2Byte(crc, ref data, data.Length - 2);

            return data;
        }

        /// <summary>
        /// Static, so GetSystemLimitsRsp can match the echoed command byte.
        /// </summary>
        public static byte Command
        {
            get { return cmdID; }
        }

        public override string Name
        {
            get { return "Get System Limits [0x" + cmdID.ToString("X2") + "]"; }
        }

    }

}
