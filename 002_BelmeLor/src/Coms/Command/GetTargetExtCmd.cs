/*
 * Builds the 4-byte request frame for command 0xE9 and attaches a GetTargetExtRsp to receive the
 * reply; the frame is header byte 0x17, the command ID, and a CRC over those two bytes seeded with
 * 0xFFFF.
 */
namespace BelmeLor.Coms.Command
{
    public class GetTargetExtCmd : ComCommand
    {
        static readonly byte cmdID = 0xE9;

        public GetTargetExtCmd()
        {
            m_response = new GetTargetExtRsp();
        }

        public override byte[] Data()
        {
            byte[] d = new byte[4] { 0x17, cmdID, 0, 0 };

            ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref d, d.Length - 2);

            return d;
        }

        // Properties
        public static byte Command
        {
            get { return cmdID; }
        }
        public override string Name
        {
            get { return "Get Target Parameters Ext [0x" + cmdID.ToString("X2") + "]"; }
        }
    }
}
