/*
 * Builds the 5-byte real-time data request for one position. The frame holds 0x17, the command id,
 * the position and a CRC over those three bytes. The reply is parsed by GetRTData2Rsp.
 */
namespace BelmeLor.Coms.Command
{
    public class GetRTData2Cmd : ComCommand
    {
        private static readonly byte cmdID = 0x48;  // 72

        byte position;


        public GetRTData2Cmd(byte pos)
        {
            position = pos;
            m_response = new GetRTData2Rsp();
        }

        public override byte[] Data()
        {
            byte[] data = new byte[5] { 0x17, cmdID, position, 0x00, 0x00 }; // 5 Bytes

            ushort crc = DataConv.calcCRC(ref data, 0, data.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref data, data.Length - 2);

            return data;
        }


        public static byte Command
        {
            get
            {
                return cmdID;
            }
        }


        public override string Name
        {
            get
            {
                return "Get Real-time data [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
