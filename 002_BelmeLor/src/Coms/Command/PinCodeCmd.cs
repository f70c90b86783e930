/*
 * Builds the 25-byte PIN request carrying an old PIN, a new PIN and a mode byte, and pairs it with
 * a GenericRsp for the same command ID.
 */
using System;

namespace BelmeLor.Coms.Command
{
	public class PinCodeCmd : ComCommand
	{
		private readonly static byte cmdID = 0x5F;

        /// <summary>
        /// OLD PIN
        /// </summary>
        private UInt16 OldPin;

        /// <summary>
        /// NEW PIN
        /// </summary>
        private UInt16 NewPin;

        /// <summary>
        /// MODE:
        ///  1 = set New Pin
        ///  2 = Pin override
        ///  3 = bypass Pin Code
        /// </summary>
        private byte Mode;

        /// <summary>
        /// Each member's number is the byte sent in the mode slot, so NORMAL goes out as 0 and
        /// DEAUTH as 4.
        /// </summary>
        public enum PIN_MODE
        {
            NORMAL = 0,
            SET = 1,
            OVERRIDE = 2,
            BYPASS = 3,
            DEAUTH = 4,
        }

        /// <summary>
        /// Pin Code Command
        /// </summary>
        public PinCodeCmd(UInt16 oldpin, UInt16 newpin, PIN_MODE mode)
		{
			m_response = new GenericRsp(500, cmdID);
            OldPin = oldpin;
            NewPin = newpin;
            Mode = (byte)mode;
		}

		public override byte[] Data()
		{
			// Layout: old PIN at bytes 2-3, new PIN at 11-12, mode at 20, and the CRC over bytes
			// 0-22 at 23-24. Every other byte stays zero from the clear below.
			byte[] req = new byte[25];

			Array.Clear(req, 0, req.Length);

			req[0] = 23;
			req[1] = cmdID;


			DataConv.Short2Byte(OldPin, ref req, 2);
			DataConv.Short2Byte(NewPin, ref req, 2 + 9);
            req[2 + 9 + 9] = Mode;


			ushort crc = DataConv.calcCRC(ref req, 0, req.Length - 2, 0xFFFF);
			DataConv.Short2Byte(crc, ref req, req.Length - 2);
			return req;
		}

		public static byte Command { get { return cmdID; } }
        public override string Name { get { return "Set PIN [0x" + cmdID.ToString("X2") + "]"; } }
    }
}
