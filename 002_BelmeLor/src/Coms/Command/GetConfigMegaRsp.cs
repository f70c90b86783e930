// Using libraries
using System;
using BelmeLor.Coms;
using BelmeLor.Coms.Serial;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// A class wrapper for general unit command responses
    /// </summary>
    public class GetConfigMegaRsp : ComResponse
    {
        #region Constants
        /// <summary>
        /// The frame totals 50 bytes. FromBytes reads fields from offsets 2 through 47 and the CRC
        /// from offsets 48 and 49, so a layout change must keep this sum and those offsets in step.
        /// </summary>
        private const byte rlen = 16 + 32 + 2;      // Response cmd, Command, 16 bytes of data (7 values, 32 bytes of data (46 values ,2 byte crc (0xFF))
        private const int tout = 500;               // Expect a response in under 500 ms
        #endregion

        #region Fields
        /// <summary>
        /// Each field here is written only when FromBytes reads an OK frame. Before that, or after
        /// an error frame, the properties return their defaults: zero, false or null.
        /// </summary>
        private byte atmoCompAuto;
        private byte atmoCompVal;
        private byte atmoCompSupport;

        private byte lcdUserMode;
        private byte lcdContrast;

        private string unitName;

        private byte coldPressureEnabled;
        private byte pressureAlertsEnabled;
        private byte temperatureAlertsEnabled;
        private byte sensorAlertEnabled;
        
        private byte displayAlertNotificationEnabled;
        private byte relayMode;
        private byte rfAlertTimeout;

        private byte bluetoothMode;

        private bool auxillaryPresent;
        private byte auxillaryMode;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for the class
        /// </summary>
        public GetConfigMegaRsp()
            : base()
        {
            timeout = tout;
            rlength = rlen;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Returns true for any well-formed reply to GetConfigMegaCmd, whether it carries the OK or
        /// the error flag, and success tells the two apart. It returns false and leaves success and
        /// all fields unchanged in four cases: the length is not 50, the first byte is neither
        /// flag, the command byte differs, or the CRC check against the value at offset 48 fails.
        /// </summary>
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            // Check its a valid response
            if (len == rlen && ((data[0] == ((byte)ResponseFlag.FLAG_OK)) || (data[0] == ((byte)ResponseFlag.FLAG_ERR))) && data[1] == GetConfigMegaCmd.Command && DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
            {
                if (data[0] == ((byte)ResponseFlag.FLAG_OK))
                {
                    atmoCompAuto = data[2];
                    atmoCompVal = data[3];
                    atmoCompSupport = data[4];

                    bluetoothMode = data[5];

                    // Byte 6 holds two values: bit 7 clear means present, and the low seven bits
                    // give the mode. For example, 0x05 gives present true and mode 5, while 0x83
                    // gives present false and mode 3.
                    auxillaryPresent = (data[6] & 0x80) == 0 ? true : false;
                    auxillaryMode = (byte)(data[6] & 0x7F);

                    lcdUserMode = data[7];
                    lcdContrast = data[8];
                    // The name takes the 32 bytes at offsets 9 through 40. The remaining settings
                    // start at offset 41 in an order that differs from the field declarations,
                    // with temperature alerts last at 47.
                    unitName = DataConv.ArrayToString(ref data, 9, 32);

                    coldPressureEnabled = data[41];
                    pressureAlertsEnabled = data[42];
                    sensorAlertEnabled = data[43];
                    displayAlertNotificationEnabled = data[44];

                    relayMode = data[45];
                    rfAlertTimeout = data[46];
                    temperatureAlertsEnabled = data[47];

                    success = true;
                }
                else
                    success = false;

                // An error-flag reply still returns true, because it is the expected response; it
                // reports the failure through success.
                return true;
            }
            
            return false;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Returns an empty string in every case, since the success branch adds nothing.
        /// </summary>
        public override string ToString()
        {
            if (success)
            {
            }

            return "";
        }
        #endregion

        #region Public Type helper (used by client)

        public byte AtmoCompAuto { get { return atmoCompAuto; } }
        public byte AtmoCompValue { get { return atmoCompVal; } }
        public byte AtmoCompSupport { get { return atmoCompSupport; } }

        public byte LcdUserMode { get { return lcdUserMode; } }
        public byte LcdContrast { get { return lcdContrast; } }

        public string UnitName { get { return unitName; } }

        public byte ColdPressureEnabled { get { return coldPressureEnabled; } }
        public byte PressureAlertsEnabled { get { return pressureAlertsEnabled; } }
        public byte TemperatureAlertsEnabled { get { return temperatureAlertsEnabled; } }
        public byte SensorAlertsEnabled { get { return sensorAlertEnabled; } }

        public byte DisplayAlertNotificationEnabled { get { return displayAlertNotificationEnabled; } }
        public byte RelayMode { get { return relayMode; } }
        public byte RfAlertTimeout { get { return rfAlertTimeout; } }

        public byte BluetoothMode { get { return bluetoothMode; } }

        public byte AuxillaryMode { get { return auxillaryMode; } }
        public bool AuxillaryPresent { get { return auxillaryPresent; } }
        #endregion
    }
}
