/*
 * Builds the five-byte Set Relay Mode request (Gen3 command 0xAB), whose single parameter byte is
 * the relay mode, and pairs it with a GenericRsp for the reply.
 */
using System;

namespace BelmeLor.Coms.Command
{


    public class SetRelayModeCmd : ComCommand
    {
        /// <summary>
        /// Relay mode values a caller can cast to byte for the constructor; for example,
        /// (byte)RelayMode.RELAY_CLOSEONCRITICAL sends 2. The constructor itself accepts any byte.
        /// </summary>
        public enum RelayMode
        {
            RELAY_DISABLED = 0,
            RELAY_CLOSEONALERT = 1,
            RELAY_CLOSEONCRITICAL = 2,
            RELAY_OPENLOWPOWER = 3
        };

        private static readonly byte cmdID = MessageDefs.Gen3.cmd_SET_RELAY_MODE;

        private byte RMode;

        public SetRelayModeCmd(byte relaymode)
        {
            m_response = new GenericRsp(500, cmdID);
            this.RMode = relaymode;
        }
        public override byte[] Data()
        {
            byte[] payload = new byte[5];

            Array.Clear(payload, 0, payload.Length);
            payload[0] = MessageDefs.id_SOURCE_COMMAND;
            payload[1] = cmdID;
            // Byte 2 is the mode; the CRC over bytes 0 to 2 fills bytes 3 and 4.
            payload[2] = RMode;
            ushort crc = DataConv.calcCRC(ref payload, 0, payload.Length - 2, 0xFFFF);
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
                return "Set Relay Mode [0x" + cmdID.ToString("X2") + "]";
            }
        }


    }
}
