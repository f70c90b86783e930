/*
 * Parses the 19-byte reply to the wheel global parameter request. FromBytes accepts a frame only
 * when its length, its ACK or NAK marker, its command ID and its trailing CRC all match. An ACK
 * then unpacks fifteen single-byte settings into fields that the read-only properties expose,
 * while a NAK only clears success.
 */
namespace BelmeLor.Coms.Command
{
	public class GetWheelGlobalParamRsp : ComResponse
	{
		// command length
		private const byte rlen = 19;

		// timout for this command
		private const int tout = 200;

		// responses
		private int maxWheelPos;
		private int templateType;
		/// <summary>
		/// Each field holds one raw payload byte (0 to 255) or a flag derived from one, and keeps
		/// its default or its value from the last ACK until a later ACK overwrites it.
		/// </summary>
		private bool pressureAlertEnable;
		private bool temperatureAlertEnable;
		private int maxHighPressureAlertLevel;
		private int minHighPressureAlertLevel;
		private int maxLowPressureAlertLevel;
		private int minLowPressureAlertLevel;
		private int maxHighTemperatureAlertLevel;
		private int minHighTemperatureAlertLevel;
		private int maxPressureAlertLevelTwoOffset;
		private int minPressureAlertLevelTwoOffset;
		private int maxTemperatureAlertLevelTwoOffset;
		private int minTemperatureAlertLevelTwoOffset;
		private int minHighLowPressureDiff;

		/// <summary>
		/// Setup command, timeout & attributes
		/// </summary>
		public GetWheelGlobalParamRsp()
		{
			// Setup base class fields
			timeout = tout;
			rlength = rlen;
		}

		/// <summary>
		/// Layout: byte 0 is 0x81 (ACK) or 0x82 (NAK), byte 1 the command ID, bytes 2-16 the
		/// payload, and bytes 17-18 the CRC over bytes 0-16, which is read out and handed to
		/// checkCRC as the expected value. Because len is tested first and the conditions
		/// short-circuit, no byte is read from a frame whose len is not 19.
		/// </summary>
		public override bool FromBytes(ref byte[] data, int len, ComLink link)
		{
			// check base class requirements (length & ack/nak for expected command)
			if (len == 19 && (data[0] == 0x81 || data[0] == 0x82) && data[1] == GetWheelGlobalParamCmd.Command
				&& DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF) == true)
			{
				// check for ACK
				if (data[0] == 0x81)
				{
					// update info
					maxWheelPos = data[2];
					templateType = data[3];
					// Any nonzero byte counts as enabled, so 1 and 255 both give true.
					pressureAlertEnable = data[4] == 0 ? false : true;
					temperatureAlertEnable = data[5] == 0 ? false : true;
					maxHighPressureAlertLevel = data[6];
					minHighPressureAlertLevel = data[7];
					maxLowPressureAlertLevel = data[8];
					minLowPressureAlertLevel = data[9];
					maxHighTemperatureAlertLevel = data[10];
					minHighTemperatureAlertLevel = data[11];
					maxPressureAlertLevelTwoOffset = data[12];
					minPressureAlertLevelTwoOffset = data[13];
					maxTemperatureAlertLevelTwoOffset = data[14];
					minTemperatureAlertLevelTwoOffset = data[15];
					minHighLowPressureDiff = data[16];

					success = true;
				}
				else
				{
					// A NAK leaves every parsed field as it was, so success being false tells a
					// caller that the properties were not refreshed by this frame.
					success = false;
				}

				// command recognised regardless of ACK/NAK status
				return true;
			}
			// False means the frame is not this reply at all, as opposed to a recognised NAK,
			// which returns true.
			return false;
		}

		public override string ToString()
		{
			if (success == true)
			{
				return "" + "";
			}
			else
			{
				return "";
			}
		}

		public bool PressureAlertEnabled
		{
			get
			{
				return pressureAlertEnable;
			}
		}
		public bool TemperatureAlertEnabled
		{
			get
			{
				return temperatureAlertEnable;
			}
		}
		public int MaxWheelPositions
		{
			get
			{
				return maxWheelPos;
			}
		}
		public int wheelMaxHPA
		{
			get
			{
				return maxHighPressureAlertLevel;
			}
		}
		public int wheelMinHPA
		{
			get
			{
				return minHighPressureAlertLevel;
			}
		}
		public int wheelMaxLPA
		{
			get
			{
				return maxLowPressureAlertLevel;
			}
		}
		public int wheelMinLPA
		{
			get
			{
				return minLowPressureAlertLevel;
			}
		}
		public int wheelMaxHTA
		{
			get
			{
				return maxHighTemperatureAlertLevel;
			}
		}
		public int wheelMinHTA
		{
			get
			{
				return minHighTemperatureAlertLevel;
			}
		}
		public int wheelMaxPressOffset
		{
			get
			{
				return maxPressureAlertLevelTwoOffset;
			}
		}
		public int wheelMinPressOffset
		{
			get
			{
				return minPressureAlertLevelTwoOffset;
			}
		}
		public int wheelMaxTempOffset
		{
			get
			{
				return maxTemperatureAlertLevelTwoOffset;
			}
		}
		public int wheelMinTempOffset
		{
			get
			{
				return minTemperatureAlertLevelTwoOffset;
			}
		}
		public int wheelMinHiLoPressDiff
		{
			get
			{
				return minHighLowPressureDiff;
			}
		}
	}
}
