using System;
using BelmeLor.Coms;
using BelmeLor.Coms.Inet;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// This response command contains sensor record information that was received from
    /// the receiver to update all registered sensors
    /// </summary>
    public class GetSensorDataRsp : ComResponse 
    {
        /// <summary>
        /// rlen is the response frame length including 2 bytes of CRC.  It represents 16 bytes of sensor
        /// data for 6 wheels.
        /// </summary>
        private const byte rlen = 2 + (16 * 6) + 2;

        /// <summary>
        /// Response timeout
        /// </summary>
        private const int tout = 1000;

		/// <summary>
		/// Alert status is a bitmap flag that defines the various alert sample states
		/// </summary>
		[FlagsAttribute]
		public enum ALERT_STATUS
		{
			/// <summary>
			/// Zero means no alert bit is set. Other values are bit flags, and several can be set
			/// at once.
			/// </summary>
			PROTO_420_NO_ALERTS = 0x00,
			ALERT_HPALERT = 0x80,
			ALERT_HPLVL2 = 0x40,
			ALERT_LPALERT = 0x20,
			ALERT_LPLVL2 = 0x10,
			ALERT_HTALERT = 0x08,
			ALERT_HTLVL2 = 0x04,
		}
		/// <summary>
		/// Sensor status is a bitmap flag that defines the various sensor
		/// condition states
		/// </summary>
		[FlagsAttribute]
		public enum SENSOR_STATUS
		{
			STATUS_LOWBATT = 0x80,
			STATUS_MAGERROR = 0x10,
			STATUS_GENERALERROR = 0x08,
			STATUS_ASICERROR = 0x04,
			STATUS_RFALERT = 0x02,
			STATUS_CRITBATT = 0x01,
		}

		/// <summary>
		/// Wheel Real Time Data holds the current operating characteristics of the
		/// sensor mounted in the wheel position
		/// </summary>
		public class WheelRTD
		{
			public WheelRTD()
			{
			}

			/// <summary>
			/// A null clone leaves every field zero.
			/// </summary>
			public WheelRTD(WheelRTD clone)
			{
				if (clone != null)
				{
					this.press = clone.press;
					this.temp = clone.temp;
					this.txCount = clone.txCount;
					this.elapsed = clone.elapsed;
					this.alerts = clone.alerts;
					this.status = clone.status;
					this.voltage = clone.voltage;
					this.state = clone.state;
					this.RSSI = clone.RSSI;
				}
			}

			public byte press;
			public byte temp;
			public ushort txCount;
			public ushort elapsed;
			public byte alerts;
			public byte status;
			public byte voltage;
			public byte state;
			public int RSSI;
		}

		/// <summary>
		/// Active Sensor Real Time information
		/// </summary>
		private WheelRTD[] rtData;

        public GetSensorDataRsp()
        {
            timeout = tout;
            rlength = rlen;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
			// To Smaller OR To Bigger
            if (len != rlength) return false;

			// DataPacket Validation
			if ((data[0] != 0x81) && (data[0] != 0x82)) return false;
			// Byte 1 must echo the command id of the request.
			if (data[1] != GetSensorDataCmd.Command) return false;
			// The CRC, seeded with 0xFFFF, covers bytes 0 to 97 and is compared with bytes 98 and
			// 99.
			if (DataConv.checkCRC(ref data, len-2, DataConv.Byte2Short(ref data, len-2), 0xFFFF) == false)
			{
				return false;
			}

			// Must have a good response to extract data
			if (data[0] == 0x81)
			{
				// Skip mode and status bytes
				int i = 2;

				// Each wheel record is 16 bytes: 4 skipped, press, temp, txCount (2), elapsed (2),
				// 1 skipped, then alerts, status, voltage, state and RSSI. Wheel w starts at 2 +
				// 16w.
				rtData = new WheelRTD[6];
				for (int w = 0; w < 6; w++)
				{
					rtData[w] = new WheelRTD();

					// Skip body 1
					i += 4;
					rtData[w].press = data[i++];
					rtData[w].temp = data[i++];
					rtData[w].txCount = DataConv.Byte2Short(ref data, i); i += 2;
					rtData[w].elapsed = DataConv.Byte2Short(ref data, i); i += 2;
					i += 1;		// Protocol + Version
					rtData[w].alerts = data[i++];
					rtData[w].status = data[i++];
					rtData[w].voltage = data[i++];
					rtData[w].state = data[i++];
					// The cast truncates the scaled value. A raw 200 gives (int)87.6 - 140 = -53,
					// and the range runs from -140 for raw 0 to -29 for raw 255.
					rtData[w].RSSI = (int)(0.438 * data[i++]) - 140;
				}

				// Successful Extraction
				success = true;
			}
			else
			{
				// A 0x82 frame with a valid CRC still returns true, but rtData is not rebuilt.
				success = false;
			}
			return true;
        }

        public override string ToString()
        {
            if (success == false)
            {
                return "";
            }
            return "";
        }

		/// <summary>
		/// Retrieve a Wheel Real Time Data [RTD] object for a given wheel position.
		/// </summary>
		/// <param name="pos">valid wheel position 0-5</param>
		/// <returns>The SENSOR_RTD slot contents for the sneosr in wheel position 'pos'</returns>
		public WheelRTD GetWheelRTD(byte pos)
		{
			// pos must be between 0 and 5. rtData is null until a 0x81 frame has been parsed.
			return rtData[pos];
		}
    }
}
