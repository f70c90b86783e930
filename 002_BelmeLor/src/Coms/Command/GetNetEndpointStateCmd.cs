/*
 * Builds the 8-byte query for one endpoint. The frame holds 0x8C, the command id, the 4-byte
 * target written by Long2Byte at offset 2 and a CRC in the last two bytes. The reply is parsed by
 * GetNetEndpointStateRsp.
 */
namespace BelmeLor.Coms.Command
{
    public class GetNetEndpointStateCmd : ComCommand
    {
        private static readonly byte cmdID = 0x09;

        uint iTarget;

        public GetNetEndpointStateCmd(uint target)
        {
            iTarget = target;

            m_response = new GetNetEndpointStateRsp();
        }


        public override byte[] Data()
        {
            byte[] data = new byte[8] { 0x8C, cmdID, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

            DataConv.Long2Byte(iTarget, ref data, 2);

            // The CRC covers bytes 0 to 5, so the target must be written first.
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
                return "Get Proxy Endpoint State [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
