/*
 * Builds the five-byte request for command 0x9a, which carries no payload, and attaches a
 * GetGPSParamRsp as the reply to wait for.
 */
namespace BelmeLor.Coms.Command
{
    public class GetGPSParamCmd : ComCommand 
    {
        private static readonly byte cmdID = 0x9a;
        
        public GetGPSParamCmd()
        {
            m_response = new GetGPSParamRsp();
        }

        public override byte[] Data()
        {
            byte[] data;
            ushort crc;

            
            // Lead byte 0x17, command ID and one zero byte; the last two zeros are overwritten by
            // the CRC.
            data = new byte[5] {0x17, cmdID, 0x00, 0x00, 0x00};

            // The CRC covers only the first three bytes (Length - 2).
            crc = DataConv.calcCRC(ref data, 0, data.Length - 2, DataConv.rInitialCRC);
            DataConv.Short2Byte(crc, ref data, data.Length - 2);
            return data;
        }

        public static byte Command
        {
            get { return cmdID; }
        }

        public override string Name
        {
            get { return "Get GPS Param Command [0x" + cmdID.ToString("X2") + "]"; }
        }

    }
}
