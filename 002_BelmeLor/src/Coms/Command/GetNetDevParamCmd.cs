/*
 * Builds the four-byte GET_NETDEV_PARAM request (header, command ID, two-byte CRC over the first
 * two bytes) and attaches a GetNetDevParamRsp to parse the reply. The static Command lets that
 * response match the echoed ID.
 */
namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// 0x90 GET_NETDEV_PARAM Command 
    /// 
    /// Get the XM Bee devices network parameters
    /// 
    /// </summary>
    public class GetNetDevParamCmd : ComCommand
    {
        static readonly byte cmdID = 0x90;

        public GetNetDevParamCmd()
        {
            m_response = new GetNetDevParamRsp();
        }


        public override byte[] Data()
        {
            byte[] data = new byte[4];
            data[0] = 0x17;                 // Payload length 
            data[1] = cmdID;

            // Seed 0xffff is the same one every CRC in these commands uses. Short2Byte writes the
            // result into bytes 2-3.
            ushort crc = DataConv.calcCRC(ref data, 0, data.Length - 2, 0xffff);
            DataConv.Short2Byte(crc, ref data, data.Length - 2);

            return data;
        }

        public static byte Command { get { return cmdID; } }

        public override string Name
        {
            get
            {
                return "Get Network Device Parameters [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
