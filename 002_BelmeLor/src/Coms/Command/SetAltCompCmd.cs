using System;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Sets the altitude (atmosphere) compensation. Six bytes: lead byte, ID, automatic flag at 2,
    /// atmosphere value at 3, CRC at 4-5; the two values in the order GetConfigMegaRsp reads them.
    /// </summary>
    public class SetAltCompCmd : ComCommand
    {
        private static readonly byte cmdID = MessageDefs.Gen3.cmd_SET_ALT_COMP;
        private static readonly int rtout = 500;
        private bool auto;
        private byte val;

        public SetAltCompCmd(bool automatic, byte atmosphere)
        {
            auto = automatic;
            val = atmosphere;
            m_response = new GenericRsp(rtout, cmdID);
        }

        public override byte[] Data()
        {
            byte[] data = new byte[6];

            data[0] = MessageDefs.id_SOURCE_COMMAND;
            data[1] = cmdID;
            data[2] = (byte)(auto ? 1 : 0);
            data[3] = val;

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
            get { return "Set Altitude Compensation [0x" + cmdID.ToString("X2") + "]"; }
        }
    }
}
