using System;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Adds a client event to the unit's event log. 14-byte frame: lead byte, ID, event code at 2,
    /// nine event data bytes at 3-11 (zero where data is shorter), CRC at 12-13.
    /// </summary>
    public class InjectEventCmd : ComCommand
    {
        private static readonly byte cmdID = MessageDefs.Gen3.cmd_INJECT_CLIENT_EVENT;
        private byte iCode;
        private byte[] iData;

        /// <summary>
        /// data must hold at most nine bytes. Only the reference is kept.
        /// </summary>
        public InjectEventCmd(byte evCode, byte[] data)
        {
            iCode = evCode;
            iData = data;
            m_response = new GenericRsp(500, cmdID);
        }

        public override byte[] Data()
        {
            byte[] d = new byte[14];

            d[0] = MessageDefs.id_SOURCE_COMMAND;
            d[1] = cmdID;
            d[2] = iCode;
            Array.Copy(iData, 0, d, 3, iData.Length);

            ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref d, d.Length - 2);

            return d;
        }

        public static byte Command
        {
            get { return cmdID; }
        }

        public override string Name
        {
            get { return "Inject Client Event [0x" + cmdID.ToString("X2") + "]"; }
        }
    }
}
