/*
 * Builds the 10-byte request frame for command 0x1E (header byte 0x17, the command ID, six
 * wheel-position bytes and a two-byte CRC) and attaches a GetSensorDataRsp to receive the reply.
 */
namespace BelmeLor.Coms.Command
{
    public class GetSensorDataCmd : ComCommand
    {
        static readonly byte cmdID = 0x1E;

        byte[] wpos;

        public GetSensorDataCmd(byte wheelPos)
        {
            // A single position goes in the first slot, and the other five slots are filled with
            // 0xFF.
            wpos = new byte[6] { wheelPos, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
            m_response = new GetSensorDataRsp();
        }
        /// <summary>
        /// Data reads elements 0 to 5, so the array needs at least six entries; the array is kept
        /// by reference.
        /// </summary>
        public GetSensorDataCmd(byte[] wheelPos)
        {
            wpos = wheelPos;
            m_response = new GetSensorDataRsp();
        }

        public override byte[] Data()
        {
            byte[] d = new byte[10] { 0x17, cmdID, wpos[0], wpos[1], wpos[2], wpos[3], wpos[4], wpos[5], 0, 0 };

            // The CRC covers bytes 0 to 7 with seed 0xFFFF and fills the two trailing zero bytes.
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
            get { return "Get Sensor Data [0x" + cmdID.ToString("X2") + "]"; }
        }
    }
}
