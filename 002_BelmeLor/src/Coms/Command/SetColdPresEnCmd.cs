/*
 * Builds a 5-byte frame: 0x17, command id 0x5E, 1 or 0 for the enable flag, then the CRC. A
 * GenericRsp waits 500 ms for the matching command.
 */
using System;

namespace BelmeLor.Coms.Command
{
    public class SetColdPresEnCmd : ComCommand
    {
        private static readonly byte cmdID = 0x5E;
        private bool enabled;

        public SetColdPresEnCmd(bool en)
        {
            m_response = new GenericRsp(500,cmdID);
            enabled = en;
        }

        public override byte[] Data()
        {
            byte[] data = new byte[5];

            Array.Clear(data, 0, data.Length);

            data[0] = 0x17;
            data[1] = cmdID;
            // true is sent as exactly 1 and false as 0; no other values occur.
            data[2] = (byte)(enabled ? 1 : 0);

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
            get { return "Set Cold Pressure Enable [0x" + cmdID.ToString("X2") + "]"; }
        }
    }
}
