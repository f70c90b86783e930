/*
 * Builds a 5-byte frame: 0x17, command id 0x23, one value byte, then the CRC. It pairs with a
 * GenericRsp that waits 500 ms and checks for this command id.
 */
using System;

namespace BelmeLor.Coms.Command
{
    public class SetAtmoshpereCmd : ComCommand
    {
        private static readonly byte cmdID = 0x23;
        private static readonly int rtout = 500;
        private byte val;

        public SetAtmoshpereCmd(int atmos)
        {
            // The cast keeps the low 8 bits, so 300 is sent as 44.
            val = (byte)atmos;
            m_response = new GenericRsp(rtout, cmdID);
        }

        public override byte[] Data()
        {
            byte[] data = new byte[5];

            data[0] = 0x17;
            data[1] = cmdID;
            data[2] = val;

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
            get { return "Set Atmosphere [0x" + cmdID.ToString("X2") + "]"; }
        }
    }
}
