/*
 * Builds the six-byte Set Wheel Global Param request (command 0x35), which carries pressure-alert
 * and temperature-alert enable flags, with a GenericRsp for the reply.
 */
namespace BelmeLor.Coms.Command
{
    public class SetWheelGlobalParamCmd : ComCommand
    {
        private static readonly byte cmdID = MessageDefs.cmd_SET_WHEEL_GLOBAL_PARAM;



        bool pressureAlert;
        bool temperatureAlert;

        public SetWheelGlobalParamCmd(bool pressalert, bool tempalert)
        {
            m_response = new GenericRsp(200, cmdID);
            pressureAlert = pressalert;
            temperatureAlert = tempalert;
        }
        public override byte[] Data()
        {
            // Byte 2 is the pressure flag and byte 3 the temperature flag, each 1 or 0; the CRC
            // over bytes 0 to 3 fills bytes 4 and 5.
            byte[] payload = new byte[6];
            payload[0] = MessageDefs.id_SOURCE_COMMAND;
            payload[1] = cmdID;
            payload[2] = (byte)(pressureAlert ? 1 : 0);
            payload[3] = (byte)(temperatureAlert ? 1 : 0);
            ushort crc = DataConv.calcCRC(ref payload, 0,
                payload.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref payload, payload.Length - 2);
            return payload;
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
                // Reads "Set Wheel Global Param [0x35]", since X2 gives two uppercase hex digits.
                return "Set Wheel Global Param [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
