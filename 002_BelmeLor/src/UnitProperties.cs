/*
 * Keeps a host-side copy of one unit's settings, identity and live wheel readings, and moves it to
 * and from the unit through blocking request/response commands on a Connection. LoadProps first
 * reads the protocol number. It then goes through the sections chosen in a PropertyMask in a fixed
 * order, using one command set below protocol 0x2000 and another at or above it, and stops at the
 * first missing or refused response. CommitProps checks the protocol and the serial, takes a
 * restricted session, sends Set commands for the chosen sections (with CHANGED_ONLY, only fields
 * whose Changed flag is set), and then releases the session. The template arrays filled under
 * WHEEL_TEMPLATE set how many wheel positions the wheel, live-data and snapshot code walk. The
 * static helpers wrap the session, PIN and calibration commands, and GetCal and SetCal find an
 * item's size by using its CAL_ID value as an index into CalibrationTable.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using System.Net;

using CommonPPC.Localization;


using BelmeLor.Coms;
using BelmeLor.Coms.Command;

namespace BelmeLor
{
    //========================================
    public class UnitProperties
    {
        /// <summary>
        /// Calibration item numbers. Each value is sent as a byte in GetCalCmd and SetCalCmd.
        /// GetCal and SetCal also use it directly as the index into CalibrationTable, so each
        /// member's value must equal the position of its entry in that table. A new item has to be
        /// appended to both, in the same order.
        /// </summary>
        public enum CAL_ID
        {
            REG_NOMINAL_TIMEOUT         = 0,
            REG_LEVEL1_TIMEOUT          = 1,
            REG_LEVEL2_TIMEOUT          = 2,
            GPS_POS_LOG_INTERVAL        = 3,
            DATALOG_PRES_DEVIATION      = 4,
            DATALOG_TEMP_DEVIATION      = 5,
            FM_TCP_LISTEN_PORT          = 6,
            GPS_STATIONARY_TRESHOLD     = 7,
            GPS_MOTION_LOG_INTERVAL     = 8,
            SER_AUTH_PIN_CODE           = 9,
            COLD_CONFIG                 = 10,
            ALERT_HYST_KPA              = 11,
            ALERT_HYST_C                = 12,
            GPS_POS_LOG_HEADING         = 13,
            GPS_POS_LOG_SPEED           = 14,
            BT_NAME_PREFIX              = 15,
            PIN_CODE_STRICT             = 16,
            GPS_POS_STOP_THRESHOLD      = 17,
            RECEIVER_LED_BRIGHTNESS     = 18,
            J1939_CAN_ENABLE            = 19,
            GPS_IMU_ENABLE              = 20,
            UPS_POWER_SAVER             = 21,
            FMI_UART_SELECT             = 22,
            GNSS_SELECT                 = 23
        };

        /// <summary>
        /// Describes one calibration item. The name string is display text used only by ToString;
        /// id is the item number; proto is a protocol number recorded with the item; gen4only is a
        /// flag. The fields are readonly, so an entry cannot be changed once the table is built.
        /// </summary>
        public struct CalibrationEntry
        {
            public readonly string name;
            public readonly byte id;
            /// <summary>
            /// Byte count of the item's value. GetCal and SetCal handle only 1 or 2 and return
            /// false for any other size, such as the 4 of BT_NAME_PREFIX.
            /// </summary>
            public readonly int size;
            /// <summary>
            /// Protocol number stored with the item, either a ProtoDefs member or a literal. For
            /// example, the hysteresis items carry 0x2074, the same threshold LoadProps and
            /// CommitProps test before touching them.
            /// </summary>
            public readonly int proto;
            /// <summary>
            /// Only the five-argument constructor can set this to true. The four-argument form
            /// always stores false.
            /// </summary>
            public readonly bool gen4only;

            //---------------------------------------
            public CalibrationEntry(string name, byte id, int size, int proto)
            {
                // A struct constructor has to assign every field, so gen4only is given an explicit
                // false here even though it is not a parameter.
                this.gen4only = false;
                this.name = name;
                this.id = id;
                this.size = size;
                this.proto = proto;
            }

            //---------------------------------------
            public CalibrationEntry(string name, byte id, int size, int proto, bool gen4only)
            {
                this.name = name;
                this.id = id;
                this.size = size;
                this.proto = proto;
                this.gen4only = gen4only;
            }

            //---------------------------------------
            public override string ToString()
            {
                // Plain string concatenation, so the braces appear literally. The id is shown as
                // six uppercase hex digits: id 15 with name BT_NAME_PREFIX gives "{BT_NAME_PREFIX}
                // ({00000F})".
                return "{" + this.name + "} ({" + this.id.ToString("X6") + "})";
            }
        }
        /// <summary>
        /// Twenty-four entries, where entry i has id i, because lookups use (int)CAL_ID as the
        /// array index. For example, GetCal with CAL_ID.J1939_CAN_ENABLE reads entry 19, whose size
        /// of 1 makes the result the first response byte. Reordering or removing an entry changes
        /// the size used for every later item.
        /// </summary>
        public static CalibrationEntry[] CalibrationTable = new CalibrationEntry[]
        {
            new CalibrationEntry("REG_NOMINAL_TIMEOUT", 0, 1, (int)ProtoDefs.TWOPOINTOH),
            new CalibrationEntry("REG_LEVEL1_TIMEOUT", 1, 1, (int)ProtoDefs.TWOPOINTOH),
            new CalibrationEntry("REG_LEVEL2_TIMEOUT", 2, 1, (int)ProtoDefs.TWOPOINTOH),
            new CalibrationEntry("GPS_POS_LOG_INTERVAL", 3, 1, (int)ProtoDefs.TWOPOINTOH),
            new CalibrationEntry("DATALOG_PRES_DEVIATION", 4, 1, (int)ProtoDefs.TWOPOINTOH),
            new CalibrationEntry("DATALOG_TEMP_DEVIATION", 5, 1, (int)ProtoDefs.TWOPOINTOH),
            new CalibrationEntry("FM_TCP_LISTEN_PORT", 6, 2, (int)ProtoDefs.PINSUPPORT),
            new CalibrationEntry("GPS_STATIONARY_TRESHOLD", 7, 1, (int)ProtoDefs.PINSUPPORT),
            new CalibrationEntry("GPS_MOTION_LOG_INTERVAL", 8, 1, (int)ProtoDefs.PINSUPPORT),
            new CalibrationEntry("SER_AUTH_PIN CODE", 9, 2, (int)ProtoDefs.PINSUPPORT),
            new CalibrationEntry("COLD_BASE_TEMP", 10, 1, 0x2068),
            new CalibrationEntry("ALERT_HYST_KPA", 11, 1, 0x2074),
            new CalibrationEntry("ALERT_HYST_C", 12, 1, 0x2074),
            new CalibrationEntry("GPS_POS_LOG_HEADING", 13, 1, 0x2077),
            new CalibrationEntry("GPS_POS_LOG_SPEED", 14, 1, 0x2077),
            new CalibrationEntry("BT_NAME_PREFIX", 15, 4, (int)ProtoDefs.RFTEXPAND_SUPPORT),
            new CalibrationEntry("PIN_CODE_STRICT", 16, 1, (int)ProtoDefs.ADVPINSUPPRT),
            new CalibrationEntry("GPS_POS_STOP_THRESHOLD", 17, 1, 0x2085),
            new CalibrationEntry("RECEIVER_LED_BRIGHTNESS", 18, 1, 0x2103),
            new CalibrationEntry("J1939_CAN_ENABLE", 19, 1, 0x2109),
            new CalibrationEntry("GPS_IMU_ENABLE", 20, 1, 0x2109),
            new CalibrationEntry("UPS_POWER_SAVER", 21, 1, 0x210A, true),
            new CalibrationEntry("FMI_UART_SELECT", 22, 1, 0x210A, true),
            new CalibrationEntry("GNSS_SELECT", 23, 1, 0x210B, true)
        };

        /// <summary>
        /// Section selector for loading and committing, combined with bitwise OR and tested with
        /// (mask &amp; flag) != 0. ALL_SETTINGS, 0x3F, is exactly the OR of the six section bits
        /// 0x01 through 0x20.
        /// </summary>
        public enum PropertyMask
        {
            NO_SETTINGS             = 0,
            GENERAL_SETTINGS        = 0x0001,
            DATALOG_SETTINGS        = 0x0002,
            DISPLAY_SETTINGS        = 0x0004,
            NETWORK_SETTINGS        = 0x0008,
            WHEEL_SETTINGS          = 0x0010,
            WHEEL_TEMPLATE          = 0x0020,
            /// <summary>
            /// Only CommitProps looks at this bit. With it set, each write is sent only when one of
            /// its fields reports Changed. It lies outside ALL_SETTINGS, so it has to be added on
            /// purpose: ALL_SETTINGS | CHANGED_ONLY is 0x803F.
            /// </summary>
            CHANGED_ONLY            = 0x8000,
            ALL_SETTINGS            = 0x003F
        }
        /// <summary>
        /// Protocol numbers that are compared against Protocol.Value with &gt;= to decide whether a
        /// command or calibration item may be used. Several names share a value (four at 0x202a,
        /// two at 0x2040), and such enum aliases compare identically. RESETCRCREQ and PROGRAMACKREQ
        /// lie below 0x2000, the range handled by the older command paths.
        /// </summary>
        public enum ProtoDefs
        {
            TWOPOINTOH              = 0x2000,
            DATALOGPARAM2           = 0x202a,
            RFPASSTHRUSESSIONREQ    = 0x2024,
            LASTMOTIONSUPPORT       = 0x2028,
            RESETCRCREQ             = 0x040a,
            PROGRAMACKREQ           = 0x0423,
            GPSSUPPORT              = 0x2037,
            EXTENDEDTEMPSUPPORT     = 0x202a,
            CELLTHROTTLESUPPORT     = 0x202a,
            NETDEVPARAMSUPPORT      = 0x202a,
            BLUETOOTH_CONTROL       = 0x202b,
            AUXILLARY_CONTROL       = 0x202e,
            CONNSTATUSSUPPORT       = 0x2040,
            CUSTOMTEMPLATESUPPORT   = 0x2040,
            ADVAUXMODESUPPORT       = 0x2042,
            SUPPIMAGESUPPORT        = 0x207d,
            GPSSATSUPPORT           = 0x2050,
            FMVISUPPORT             = 0x2051,
            PINSUPPORT              = 0x2061,
            RFRELAYSUPPORT          = 0x2075,
            RFTEXPAND_SUPPORT       = 0x207a,
            RFRELAYSUPPORTEND       = 0x207e,
            COLD_CONFIG             = 0x2082,
            ADVPINSUPPRT            = 0x2083
        }

        /// <summary>
        /// One bit per malfunction, matching the malfCodes value loaded from GetMALFCodeRsp. With
        /// [Flags], ToString lists the set members, so 0x0180 prints as "MALF_BT, MALF_GPS".
        /// </summary>
        [Flags]
        public enum MALF_CODES
        {
            MALF_NVRAM1         = 0x0001,
            MALF_NVRAM2         = 0x0002,
            MALF_RTC            = 0x0004,
            MALF_ALTIMETER      = 0x0008,
            MALF_DFLASH         = 0x0010,
            MALF_PLL            = 0x0020,
            MALF_STACK          = 0x0040,
            MALF_BT             = 0x0080,
            MALF_GPS            = 0x0100,
            MALF_SIMPIN         = 0x0200,
            MALF_CELL           = 0x0400,
            MALF_KBI            = 0x0800,
            MALF_FMV            = 0x1000,
            MALF_INVALIDDISPFW  = 0x2000,
            MALF_INVALIDFW      = 0x4000,
            MALF_TEST           = 0x8000
        }
        /// <summary>
        /// Index i names the flag 1 &lt;&lt; i in MALF_CODES, so the 16 entries cover the 16 bits.
        /// For example, MALF_GPS is 0x0100, bit 8, and entry 8 is "GPS". The order must follow
        /// MALF_CODES exactly.
        /// </summary>
        public static readonly string[] MALF_NAMES =
        {
            "NVRAM1",
            "NVRAM2",
            "RTC",
            "Altimeter",
            "Dataflash",
            "PLL",
            "Stack",
            "Bluetooth",
            "GPS",
            "SIM PIN",
            "Cellular",
            "KBI",
            "FMV",
            "Display Firmware",
            "Firmware",
            "TEST"
        };

        /// <summary>
        /// Abbreviated labels indexed the same way as MALF_NAMES. For example, bit 13
        /// (MALF_INVALIDDISPFW, 0x2000) maps to "DFW".
        /// </summary>
        public static readonly string[] MALF_NAMES_SHORT =
        {
            "NV1",
            "NV2",
            "RTC",
            "ALT",
            "DFL",
            "PLL",
            "STK",
            "BT",
            "GPS",
            "PIN",
            "CELL",
            "KBI",
            "FMV",
            "DFW",
            "FW",
            "TST"
        };

        /// <summary>
        /// Bit masks within one status byte, highest bit first. The enum has no [Flags], so a
        /// combined value such as 0x0C prints as a number rather than as a list of names.
        /// </summary>
        public enum SYSTEM_STATUS
        {
            FIRMWARE_DEBUG  = 0x80,
            CONFIG_CONFIGURED = 0x40,
            ALERT_PRESENT   = 0x20,
            DATA_THROTTLED  = 0x10,
            GPS_FIXED       = 0x08,
            GPS_PRESENT     = 0x04,
            GPS_MOVING      = 0x02,
            IGNITION_ON     = 0x01
        }

        /// <summary>
        /// Bit masks for the BuildStatus value. Bits 0x40, 0x20 and 0x01 have no member.
        /// </summary>
        public enum BUILD_STATUS
        {
            FIRMWARE_DEBUG  = 0x80,
            HW_TEST         = 0x10,
            TIBBO_SUPPORT   = 0x08,
            GSM_SUPPORT     = 0x04,
            CAN_SUPPORT     = 0x02
        }

        /// <summary>
        /// Masks for the top five bits of a condition byte. The low three bits have no member.
        /// </summary>
        public enum RegConditionFlag2
        {
            THROTTLE_EN     = 0x80,
            GPS_FIX         = 0x40,
            GPS_PRESENT     = 0x20,
            GPS_MOTION      = 0x10,
            IGNITION        = 0x08
        }

        /// <summary>
        /// The four two-bit codes 0 to 3, each with a member.
        /// </summary>
        public enum RegNetworkInterface
        {
            RegInterfaceGPRSRoam    = 0x00,
            RegInterfaceGPRSHome    = 0x01,
            RegInterfaceEthernet    = 0x02,
            RegInterfaceBluetooth   = 0x03
        }

        /// <summary>
        /// Values are implicit, 0 to 6 in declaration order. Inserting a member in the middle would
        /// renumber everything after it, so any new member belongs at the end.
        /// </summary>
        public enum AUX_MODULE
        {
            AUX_PORT_NONE,
            AUX_PORT_RS232,
            AUX_PORT_G20,
            AUX_PORT_TIBBO,
            AUX_PORT_G24,
            AUX_PORT_RFRELAY,
            AUX_PORT_UNUSED
        }

        /// <summary>
        /// Byte codes read into AuxModuleMode and sent back with SetAUXModeCmd after a byte cast.
        /// The codes are not contiguous; for example, 0x02 and 0x07 to 0x0F have no member.
        /// </summary>
        public enum AUX_MODULE_MODE
        {
            AUX_OFF_MMSI103DP       = 0x00,
            AUX_ON_MMSI103          = 0x01,
            AUX_OFF_MMSI104DP       = 0x03,
            AUX_ON_MMSI104          = 0x04,
            AUX_ON_EXTRFDP          = 0x05,
            AUX_OFF_CANDP           = 0x06,
            AUX_ON_GENERIC20        = 0x10,
            AUX_OFF_GENERIC20TCP    = 0x1A,
            AUX_OFF_GENERIC20UDP    = 0x1B,
            AUX_OFF_GENERIC20TCPSLIP = 0x1C,
            AUX_ON_BELMELOR        = 0x20,
            AUX_OFF_GPSINPUT        = 0x28,
            AUX_OFF_RFPASSTHRU      = 0x29,
            AUX_OFF_PTCRB_DIAG      = 0x2A,
            AUX_BT_RFMETER          = 0x2B,
            AUX_ON_GENERICDO        = 0x2C,
            AUX_ON_BHK              = 0x2D,
            AUX_ON_BHKDP            = 0x2E
        }

        /// <summary>
        /// A label table where each element's position is its code. The "N/A" entries fill
        /// unassigned positions so that every named label keeps its index. Inserting or removing
        /// one element shifts the label of every later code.
        /// </summary>
        public static string[] AUX_GPRS_FIRMWARE =
        {
            "N/A",
            "44R", "58R", "61R", "76R",
            "N/A", "N/A", "N/A", "N/A", "N/A", "N/A", "N/A", "N/A", "N/A", "N/A", "N/A", "N/A", "N/A", "N/A", "N/A",
            "80R-EDGE",
            "N/A", "N/A",
            "B2R-EDGE",
            "N/A", "N/A",
            "B6R-EDGE",
            "N/A", "N/A", "N/A", "N/A", "N/A", "N/A", "N/A",
            "76R-HSPA",
            "N/A",
            "36R-HSPA",
            "N/A",
            "86R-HSPA",
            "N/A",
            "HE910-2X",
            "LE910C1-AP (AUS)",
            "LE910C1-NF (N.America)"
        };

        /// <summary>
        /// Same position-as-code layout as the table above, with "N/A" at index 0 and a label at
        /// every later position. Order matters in the same way.
        /// </summary>
        public static string[] AUX_TIBBO_FIRMWARE =
        {
            "N/A",
            "3.54", "3.55", "3.56",
            "3.61", "3.62", "3.63",
            "3.66",
            "3.70",
            "C001", "C002",
            "3.71", "3.72",
            "3.81", "3.91",
            "3.6X",
            "C003", "C004", "C005", "C006"
        };

        /// <summary>
        /// Thirteen of the eighteen modes have their own text. AUX_ON_EXTRFDP, AUX_OFF_PTCRB_DIAG,
        /// AUX_ON_GENERICDO, AUX_ON_BHK, AUX_ON_BHKDP and any undefined value cast to the enum fall
        /// through to the fallback; for example, (AUX_MODULE_MODE)0x02 gives "AUX Reserved".
        /// </summary>
        public static string AuxModuleString(AUX_MODULE_MODE mode)
        {
            switch (mode)
            {
                case AUX_MODULE_MODE.AUX_OFF_MMSI103DP:
                    return "AUX disabled (MMSI-0103 via Display Port)";
                case AUX_MODULE_MODE.AUX_ON_MMSI103:
                    return "AUX enabled MMSI-0103";
                case AUX_MODULE_MODE.AUX_OFF_MMSI104DP:
                    return "AUX disabled (MMSI-0104 via Display Port)";
                case AUX_MODULE_MODE.AUX_ON_MMSI104:
                    return "AUX enabled MMSI-0104";
                case AUX_MODULE_MODE.AUX_OFF_CANDP:
                    return "AUX disabled (CAN Bus via Display Port)";
                case AUX_MODULE_MODE.AUX_ON_GENERIC20:
                    return "AUX enabled Generic-0200";
                case AUX_MODULE_MODE.AUX_OFF_GENERIC20TCP:
                    return "AUX disabled (Generic-0200 via TCP)";
                case AUX_MODULE_MODE.AUX_OFF_GENERIC20TCPSLIP:
                    return "AUX disabled (Generic-0200 via TCP/SLIP)";
                case AUX_MODULE_MODE.AUX_OFF_GENERIC20UDP:
                    return "AUX disabled (Generic-0200 via UDP)";
                case AUX_MODULE_MODE.AUX_ON_BELMELOR:
                    return "AUX TS Direct (Reserved)";
                case AUX_MODULE_MODE.AUX_OFF_GPSINPUT:
                    return "AUX OFF (GPS Input Test)";
                case AUX_MODULE_MODE.AUX_OFF_RFPASSTHRU:
                    return "AUX OFF (RF Pass Test)";
                case AUX_MODULE_MODE.AUX_BT_RFMETER:
                    return "AUX Bluetooth (RF Meter)";
            }

            //default
            return "AUX Reserved";
        }

        /// <summary>
        /// Feature numbers passed as a byte to GetUnlockStatusCmd. LoadProps queries only MMSI,
        /// whose answer fills the FtrMMSI fields.
        /// </summary>
        public enum FEATURE_ID
        {
            DATALOG                 = 0xF0,
            MMSI                    = 0xF1
        }

        /// <summary>
        /// Explicit values. TSProxy is set to 102, well apart from the three interface codes 1 to
        /// 3.
        /// </summary>
        public enum ConnectionInterface
        {
            Cellular                = 1,
            Ethernet                = 2,
            Bluetooth               = 3,
            TSProxy                 = 102
        }

        /// <summary>
        /// Stored in PinMode. On the unit this setting is the PIN_CODE_STRICT calibration byte with
        /// the opposite sense: a strict byte of 0x00 loads as BT_USB and any other byte as BT_ONLY,
        /// and committing BT_ONLY writes 0x01 while BT_USB writes 0x00.
        /// </summary>
        public enum PinModes
        {
            BT_ONLY                 = 0,
            BT_USB                  = 1
        }

        // System
        public U32              UnitID                      = new U32();
        /// <summary>
        /// Sixteen-bit protocol number, reread from GetProtocolRsp at the start of both LoadProps
        /// and CommitProps. Values below 0x2000 select the older command sets there and in
        /// NeedsCommitment, and loadRTD also splits at 0x0420.
        /// </summary>
        public U16              Protocol                    = new U16();
        /// <summary>
        /// The PIN stored on the unit under SER_AUTH_PIN_CODE. It is read by PINGet and written
        /// back by CommitProps. It is separate from the pin argument of LoadProps, which is used
        /// only to authenticate.
        /// </summary>
        public U16              Pin                         = new U16();
        /// <summary>
        /// Tracks Changed like the other field wrappers. It is loaded only on the 4.0 path, under
        /// DATALOG_SETTINGS, and only at protocol PINSUPPORT or higher; otherwise it keeps its
        /// initial value.
        /// </summary>
        public ChangeTracker<PinModes> PinMode              = new ChangeTracker<PinModes>();
        /// <summary>
        /// The version fields hold TMSVersion objects. The copy constructor rebuilds each one from
        /// its Short form, so a copy never shares a version object with its source.
        /// </summary>
        public TMSVERSION       Firmware                    = new TMSVERSION();
        public U32              FirmwareBuild               = new U32();
        /// <summary>
        /// Hardware.Value.Hardware equal to 4 enables the extended target query, the FMI, UPS and
        /// calibration reads in LoadProps, and the matching UPS and calibration writes in
        /// CommitProps.
        /// </summary>
        public TMSVERSION       Hardware                    = new TMSVERSION();
        public TMSVERSION       Boot                        = new TMSVERSION();
        public STRING           Name                        = new STRING();
        public INT              RelayMode                   = new INT();
        /// <summary>
        /// RTC is the unit clock as read; RTCstamp is host UTC time taken right after that read.
        /// Together they give the unit's time at a known host instant.
        /// </summary>
        public DATE             RTC                         = new DATE();
        public DATE             RTCstamp                    = new DATE();
        /// <summary>
        /// Atmospheric compensation value. The 4.0 commit path sends it as a byte through
        /// SetAltCompCmd, so only the low eight bits are written: 300 would be sent as 44.
        /// </summary>
        public INT              Atmosphere                  = new INT();
        public INT              BluetoothMode               = new INT();
        /// <summary>
        /// Vehicle count used to size TemplateSize and TemplateType. LoadProps sets it to 1 on
        /// every call, and only index 0 of those arrays is then filled. loadRTD adds up
        /// TemplateSize over this count to size WheelRTD.
        /// </summary>
        public INT              SupportedVehicles           = new INT();
        public INT              LogInterval                 = new INT();
        /// <summary>
        /// Capacity of the log store. It is the divisor when LoadProps computes LogUsage.
        /// </summary>
        public U32              LogMax                      = new U32();
        /// <summary>
        /// Fill level in whole percent, computed by LoadProps. The copy constructor stores 0 when
        /// the source never had a valid value.
        /// </summary>
        public INT              LogUsage                    = new INT();
        public INT              LogsPerPacket               = new INT();
        public DATE             LogGen                      = new DATE();
        public DATE             LogStartTime                = new DATE();
        public DATE             LogEndTime                  = new DATE();
        /// <summary>
        /// On the 4.0 path this is true when the datalog response's PacketCRC field is zero.
        /// </summary>
        public BOOL             LogChecksum                 = new BOOL();
        public BOOL             GPSPresent                  = new BOOL();
        public BOOL             PressureAlertsEnabled       = new BOOL();
        public BOOL             TemperatureAlertsEnabled    = new BOOL();
        public BOOL             ColdPressureEnabled         = new BOOL();
        public BOOL             LinePowered                 = new BOOL();
        public BYTE             FMStatus                    = new BYTE();
        public U32              FMVendorID                  = new U32();

        // Display
        public U32              DisplayID                   = new U32();
        public TMSVERSION       DisplayFirmware             = new TMSVERSION();
        public TMSVERSION       DisplayFirmwareImage        = new TMSVERSION();
        public TMSVERSION       DisplayBoot                 = new TMSVERSION();
        public TMSVERSION       DisplayHardware             = new TMSVERSION();
        public BOOL             DisplayPresent              = new BOOL();
        public BOOL             DisplayAlertNotifications   = new BOOL();

        /// <summary>
        /// Loaded as UPSStatus != 0 rather than from a separate field. CommitProps writes it back
        /// as the EnableUPSManagement command with 1 or 0.
        /// </summary>
        public BOOL             UPSEnable = new BOOL();
        public BYTE             UPSType = new BYTE();
        public BYTE             UPSHealth = new BYTE();
        public BYTE             UPSStatus = new BYTE();
        public U16              SupplyVoltageMv = new U16();
        /// <summary>
        /// Timeouts in hours, sent as single bytes with SetUPSCmd. They are loaded from the
        /// InitiontimeoutHours and ChargeTimeoutHours response fields.
        /// </summary>
        public BYTE             UPSIgnitionTimeout = new BYTE();
        public BYTE             UPSChargeTimeout = new BYTE();
        /// <summary>
        /// These three fields hold the one-byte calibration items RECEIVER_LED_BRIGHTNESS,
        /// J1939_CAN_ENABLE and GPS_IMU_ENABLE. They are read and written only on hardware 4 at
        /// protocol 0x2109 or higher, and the two enables are stored on the unit as 1 or 0.
        /// </summary>
        public BYTE             LEDBrightness = new BYTE();
        public BOOL             CANEnabled = new BOOL();
        public BOOL             GPSEnabled = new BOOL();

        /// <summary>
        /// Identity strings set only from GetTargetExtRsp, so they stay at their initial values
        /// unless the unit reports hardware 4 on the 4.0 path.
        /// </summary>
        public STRING           MACAddress = new STRING();
        public STRING           BTAddress = new STRING();
        public STRING           CCID1 = new STRING();
        public STRING           CCID2 = new STRING();
        public STRING           IMEI = new STRING();
        public STRING           CellFW = new STRING();

        /// <summary>
        /// One hardware test record. The copy constructor assigns the same List instance rather
        /// than a copy, so results added through either object appear in both.
        /// </summary>
        public struct HWTestResult
        {
            public int testID;
            public UInt32 passed;
            public UInt32 supported;
            public DateTime testdate;
        }
        public List<HWTestResult> HWTestResults = new List<HWTestResult>();

        // RPU Gen 4 common
        public INT              UserModeVal                 = new INT();
        /// <summary>
        /// Holds a DisplayMode value. On the 4.0 path LoadProps derives it from the vehicle
        /// template format rather than reading it.
        /// </summary>
        public INT              DisplayModeVal              = new INT();
        public enum UserMode
        {
            UserModeLocked  = 0x00,
            UserModeMinimum = 0x01,
            UserModeFull    = 0x02
        }
        public enum DisplayMode
        {
            DisplayGraphic  = 0x00,
            DisplayNumeric  = 0x01
        }

        // RPU Gen 4 Network Stuff
        public enum NetworkInterface
        {
            NetInterfaceNone    = 0x00,
            NetInterfaceGPRS    = 0x01,
            NetInterfaceEthernet = 0x02,
            NetInterfaceAuto    = 0x03,
            NetInterfaceDual    = 0x04
        }

        /// <summary>
        /// Holds a NetworkInterface value. When it equals NetInterfaceNone, CommitProps skips every
        /// network write and NeedsCommitment ignores all network Changed flags.
        /// </summary>
        public INT              NetInterface                = new INT();
        /// <summary>
        /// Read from the registration response and sent back with the registration write. Its
        /// Changed flag triggers that whole write on both commit paths.
        /// </summary>
        public INT              NetInterfaceSelect          = new INT();

        /// <summary>
        /// Holds a RegistrationMode code, taken from the Control field of GetNetRegParamRsp.
        /// </summary>
        public INT              RegMode                     = new INT();
        /// <summary>
        /// Holds a RegistrationHostType. RegHostIP makes CommitProps parse RegHost as an address
        /// and send its bytes; any other value sends RegHost as text.
        /// </summary>
        public INT              RegHostType                 = new INT();
        public STRING           RegHost                     = new STRING();
        public INT              RegPort                     = new INT();
        public INT              RegInterval                 = new INT();
        /// <summary>
        /// Code 0x02 has no member, so a unit reporting it falls outside these names.
        /// </summary>
        public enum RegistrationMode
        {
            RegModeDisabled                     = 0x00,
            RegModeIntervalOnly                 = 0x01,
            RegModeIntervalAlerts               = 0x03,
            RegModeIntervalOnlyTCP              = 0x04,
            RegModeIntervalAlertsTCP            = 0x05,
        }
        public enum RegistrationHostType
        {
            RegHostIP                           = 0x00,
            RegHostName                         = 0x01,
        }

        /// <summary>
        /// Access point settings. The 2.0 commit path sends them with SetGPRSParamCmd, and the 4.0
        /// path with SetGPRSParam2Cmd.
        /// </summary>
        public STRING           ApnName                     = new STRING();
        public STRING           ApnUsername                 = new STRING();
        public STRING           ApnPassword                 = new STRING();
        public BOOL             ApnRoam                     = new BOOL();

        public STRING           NetDeviceID                 = new STRING();
        public STRING           NetUserID                   = new STRING();
        /// <summary>
        /// Usage counters read from GetNetDevParamRsp. CommitProps does not send them.
        /// </summary>
        public INT              NetTcpUsage                 = new INT();
        public INT              NetUdpUsage                 = new INT();
        /// <summary>
        /// Data limit sent with SetNetDevParamCmd. When it is non-zero, the commit forces the
        /// automatic reset flag on, whatever CellLimitResetEnabled holds.
        /// </summary>
        public INT              CellDataLimit               = new INT();
        public BOOL             CellLimitResetEnabled       = new BOOL();
        public INT              CellLimitResetDay           = new INT();

        /// <summary>
        /// True only when the unit reports exactly 0x01.
        /// </summary>
        public BOOL             DNSSupported                = new BOOL();
        public IPADDRESS        DNSPrimary                  = new IPADDRESS();
        public IPADDRESS        DNSSecondary                = new IPADDRESS();

        /// <summary>
        /// Holds a DHCP_SUPPORT code from GetNetservParamRsp.
        /// </summary>
        public INT              DHCPSupport                 = new INT();
        public enum DHCP_SUPPORT
        {
            DHCP_DYNAMIC_ONLY           = 0x00,
            DHCP_STATIC_ONLY            = 0x01,
            DHCP_BOTH                   = 0x02
        }
        /// <summary>
        /// True only when the response byte is exactly 0x01; it is sent back as a bool with the
        /// other address settings.
        /// </summary>
        public BOOL             DHCPEnabled                 = new BOOL();
        public IPADDRESS        NetIP                       = new IPADDRESS();
        public U16              NetPort                     = new U16();
        public IPADDRESS        NetMask                     = new IPADDRESS();
        public IPADDRESS        NetGateway                  = new IPADDRESS();

        // Vehicle Template
        public INT              MaxWheelPos                 = new INT();
        /// <summary>
        /// Per-vehicle arrays, null until LoadProps runs with WHEEL_TEMPLATE, SetTemplate is
        /// called, or the copy constructor copies them. Only index 0 is used by the load, commit,
        /// wheel and snapshot code.
        /// </summary>
        public INT[]            TemplateType;
        /// <summary>
        /// Number of wheel positions for each vehicle. TemplateSize[0] sizes TemplateIndex and
        /// WheelInfo and bounds every wheel loop.
        /// </summary>
        public INT[]            TemplateSize;
        /// <summary>
        /// One entry per wheel position. GetWheelSnapshot reports the entry as the snapshot's
        /// position byte.
        /// </summary>
        public INT[]            TemplateIndex;
        /// <summary>
        /// A plain BOOL whose Value, not its Changed flag, decides whether CommitProps sends the
        /// template.
        /// </summary>
        public BOOL             TemplateChanged             = new BOOL();
        /// <summary>
        /// Template format codes. The 2.0 load stores 1 for a unit-reported type of 0 and 0 for
        /// anything else.
        /// </summary>
        public enum TemplateMode
        {
            TemplateNumeric = 0x00,
            Template4x3     = 0x01
        }

        // Wheel Configuration
        public GetWPMegaRsp.WPData[] WheelInfo;
        /// <summary>
        /// Level-1 alert and offset limits. They come from GetWheelGlobalParamRsp on the 2.0 path
        /// and from GetSystemLimitsRsp on the 4.0 path.
        /// </summary>
        public INT              wheelMaxHPA                  = new INT();
        public INT              wheelMinHPA                  = new INT();
        public INT              wheelMaxLPA                  = new INT();
        public INT              wheelMinLPA                  = new INT();
        public INT              wheelMaxHTA                  = new INT();
        public INT              wheelMinHTA                  = new INT();
        public INT              wheelMaxPressOffset          = new INT();
        public INT              wheelMinPressOffset          = new INT();
        public INT              wheelMaxTempOffset           = new INT();
        public INT              wheelMinTempOffset           = new INT();
        public INT              wheelMinHiLoPressDiff        = new INT();

        /// <summary>
        /// Level-2 limits, filled only on the 4.0 path from GetSystemLimitsRsp.
        /// </summary>
        public INT              wheelMaxHPA2                 = new INT();
        public INT              wheelMinHPA2                 = new INT();
        public INT              wheelMaxLPA2                 = new INT();
        public INT              wheelMinLPA2                 = new INT();
        public INT              wheelMaxHTA2                 = new INT();
        public INT              wheelMinHTA2                 = new INT();

        /// <summary>
        /// Default alert levels. They come from GetWPGlobalDefaultsRsp on the 2.0 path and from
        /// GetSystemLimitsRsp on the 4.0 path.
        /// </summary>
        public INT              wheelDefHiPress              = new INT();
        public INT              wheelDefHiPress2             = new INT();
        public INT              wheelDefLoPress              = new INT();
        public INT              wheelDefLoPress2             = new INT();
        public INT              wheelDefHiTemp               = new INT();
        public INT              wheelDefHiTemp2              = new INT();

        /// <summary>
        /// One-byte calibration values ALERT_HYST_KPA and ALERT_HYST_C. They are read only at
        /// protocol 0x2074 or higher, and a lower protocol leaves the previous value in place.
        /// </summary>
        public INT              HystPressure                 = new INT();
        public INT              HystTemperature              = new INT();
        /// <summary>
        /// Byte from the COLD_CONFIG calibration item. GetWheelSnapshot decodes both a formula and
        /// a base temperature from it through DataConv.
        /// </summary>
        public INT              ColdConfig                   = new INT();

        // Live sensor data
        public GetSensorDataRsp.WheelRTD[] WheelRTD;

        // Malfunction codes
        public U32              malfCodes                   = new U32();

        /// <summary>
        /// Null until a 4.0 general-settings load on hardware 4 at protocol 0x2108 or higher. Each
        /// load replaces it with an array sized to the response's code list, and the copy
        /// constructor leaves it null when the source has none.
        /// </summary>
        public INT[]            fmiCodes;

        /// <summary>
        /// True when the configuration byte is non-zero. It is written back together with
        /// Atmosphere in SetAltCompCmd.
        /// </summary>
        public BOOL             AtmoCompAuto                = new BOOL();
        /// <summary>
        /// Holds an ATMO_COMP_SUPPORT code reported by the unit.
        /// </summary>
        public INT              AtmoCompSupport             = new INT();
        public BOOL             SensorAlertEnabled          = new BOOL();
        /// <summary>
        /// Sent as a single byte through SetRFAlertConfigCmd on the 4.0 path.
        /// </summary>
        public INT              RFAlertTimeout              = new INT();

        /// <summary>
        /// AuxModule and AuxFirmware are reported by the unit. AuxModuleMode is writable through
        /// SetAUXModeCmd. AuxFMTCP holds the two-byte FM_TCP_LISTEN_PORT calibration item.
        /// </summary>
        public INT              AuxModule                   = new INT();
        public INT              AuxModuleMode               = new INT();
        public U16              AuxFMTCP                    = new U16();
        public INT              AuxFirmware                 = new INT();
        /// <summary>
        /// Holds bits described by BUILD_STATUS.
        /// </summary>
        public INT              BuildStatus                 = new INT();

        public enum ATMO_COMP_SUPPORT
        {
            ATMO_COMP_STATIC_ONLY                   = 0,
            ATMO_COMP_REALTIME_ONLY                 = 1,
            ATMO_COMP_STATIC_AND_REALTIME           = 2
        }

        /// <summary>
        /// Derived from the unlock status byte: 0xFF means not supported and 0x00 means locked. Any
        /// other value counts as supported and unlocked.
        /// </summary>
        public BOOL             FtrMMSISupported            = new BOOL();
        public BOOL             FtrMMSILocked               = new BOOL();
        public U16              FtrMMSIVersion              = new U16();

        /// <summary>
        /// Public result of the most recent LoadProps. It is reset to true at the start of each
        /// call and cleared by the first failing step.
        /// </summary>
        public bool             loadSuccess                 = true;
        /// <summary>
        /// Set to true when none of the three protocol queries in LoadProps got a successful
        /// answer.
        /// </summary>
        public bool             errOnProtocolCMD;
        /// <summary>
        /// Written only by LoadProps on the 4.0 path. It reports a refused PIN even though loading
        /// goes on.
        /// </summary>
        public bool             PINFailed { get; private set; }

        //----------------------------------------
        public delegate void AsyncPropOperationCompleted(
            Connection c,
            UnitProperties uprops,
            bool success,
            OperationMode operation,
            string msg);

        /// <summary>
        /// Tells a completion callback which operation finished. It is also passed to
        /// GenerateTaskList.
        /// </summary>
        public enum OperationMode
        {
            LOAD_PROPS              = 0x00,
            COMMIT_PROPS            = 0x01
        }

        //----------------------------------------
        public UnitProperties()
        {
        }

        //----------------------------------------
        public UnitProperties(UnitProperties clone)
        {
            // Each field is copied by hand, so a field added to the class is carried over only if
            // a line is added here. Fields not named here, such as GPSPresent, DisplayBoot and
            // TemplateChanged, keep their initial values in the copy.
            this.UnitID.Value = clone.UnitID.Value;
            this.Protocol.Value = clone.Protocol.Value;
            this.Pin.Value = clone.Pin.Value;
            this.PinMode.Value = clone.PinMode.Value;
            // A new TMSVersion is built from the Short form instead of assigning the source's
            // object, so changing one copy's version does not change the other's.
            this.Firmware.Value = new TMSVersion(clone.Firmware.Value.Short);
            this.FirmwareBuild.Value = clone.FirmwareBuild.Value;
            this.Hardware.Value = new TMSVersion(clone.Hardware.Value.Short);
            this.Boot.Value = new TMSVersion(clone.Boot.Value.Short);
            this.Name.Value = clone.Name.Value;
            this.RelayMode.Value = clone.RelayMode.Value;
            this.RTC.Value = clone.RTC.Value;
            this.RTCstamp.Value = clone.RTCstamp.Value;
            this.Atmosphere.Value = clone.Atmosphere.Value;
            this.SupportedVehicles.Value = clone.SupportedVehicles.Value;
            this.LogInterval.Value = clone.LogInterval.Value;
            this.LogMax.Value = clone.LogMax.Value;
            // Fields guarded by Valid take 0 when the source never received a value. The other
            // fields copy Value as it stands.
            this.LogUsage.Value = clone.LogUsage.Valid ? clone.LogUsage.Value : 0;
            this.LogsPerPacket.Value = clone.LogsPerPacket.Valid ? clone.LogsPerPacket.Value : 0;
            this.LogGen.Value = clone.LogGen.Value;
            this.LogStartTime.Value = clone.LogStartTime.Value;
            this.LogEndTime.Value = clone.LogEndTime.Value;
            this.LogChecksum.Value = clone.LogChecksum.Value; 
            this.PressureAlertsEnabled.Value = clone.PressureAlertsEnabled.Value;
            this.TemperatureAlertsEnabled.Value = clone.TemperatureAlertsEnabled.Value;
            this.ColdPressureEnabled.Value = clone.ColdPressureEnabled.Value;
            this.DisplayPresent.Value = clone.DisplayPresent.Value;
            this.DisplayID.Value = clone.DisplayID.Value;
            this.DisplayFirmware.Value = new TMSVersion(clone.DisplayFirmware.Value.Short);
            this.DisplayFirmwareImage.Value = new TMSVersion(clone.DisplayFirmwareImage.Value.Short);
            this.DisplayHardware.Value = new TMSVersion(clone.DisplayHardware.Value.Short);
            this.DisplayAlertNotifications.Value = clone.DisplayAlertNotifications.Value;
            // The list reference is shared, not duplicated.
            this.HWTestResults = clone.HWTestResults;
            this.BluetoothMode.Value = clone.BluetoothMode.Value;
            this.AuxModuleMode.Value = clone.AuxModuleMode.Value;
            this.AuxFMTCP.Value = clone.AuxFMTCP.Value;
            this.UserModeVal.Value = clone.UserModeVal.Valid ? clone.UserModeVal.Value : 0;
            this.DisplayModeVal.Value = clone.DisplayModeVal.Value;
            this.NetInterface.Value = clone.NetInterface.Value;
            this.NetInterfaceSelect.Value = clone.NetInterfaceSelect.Valid ? clone.NetInterfaceSelect.Value : 0;
            this.RegMode.Value = clone.RegMode.Value;
            this.RegHostType.Value = clone.RegHostType.Value;
            this.RegHost.Value = clone.RegHost.Value;
            this.RegPort.Value = clone.RegPort.Value;
            this.RegInterval.Value = clone.RegInterval.Value;
            this.ApnName.Value = clone.ApnName.Value;
            this.ApnUsername.Value = clone.ApnUsername.Value;
            this.ApnPassword.Value = clone.ApnPassword.Value;
            this.ApnRoam.Value = clone.ApnRoam.Value;
            this.DNSSupported.Value = clone.DNSSupported.Value;
            this.DNSPrimary.Value = clone.DNSPrimary.Value;
            this.DNSSecondary.Value = clone.DNSSecondary.Value;
            this.DHCPSupport.Value = clone.DHCPSupport.Value;
            this.DHCPEnabled.Value = clone.DHCPEnabled.Value;
            this.NetIP.Value = clone.NetIP.Value;
            this.NetPort.Value = clone.NetPort.Value;
            this.NetMask.Value = clone.NetMask.Value;
            this.NetGateway.Value = clone.NetGateway.Value;
            this.MaxWheelPos.Value = clone.MaxWheelPos.Value;
            this.LinePowered.Value = clone.LinePowered.Value;
            this.FMStatus.Value = clone.FMStatus.Value;
            this.FMVendorID.Value = clone.FMVendorID.Value;
            // The source's TemplateType, TemplateSize, TemplateIndex and WheelInfo must all be
            // non-null, because their lengths are read without a check. Each element gets a fresh
            // INT, so editing one template does not touch the other.
            this.TemplateType = new INT[clone.TemplateType.Length];
            for (int i = 0; i < this.TemplateType.Length; ++i)
            {
                this.TemplateType[i] = new INT();
                this.TemplateType[i].Value = clone.TemplateType[i].Value;
            }
            this.TemplateSize = new INT[clone.TemplateSize.Length];
            for (int i = 0; i < this.TemplateSize.Length; ++i)
            {
                this.TemplateSize[i] = new INT();
                this.TemplateSize[i].Value = clone.TemplateSize[i].Value;
            }
            this.TemplateIndex = new INT[clone.TemplateIndex.Length];
            for (int i = 0; i < this.TemplateIndex.Length; ++i)
            {
                this.TemplateIndex[i] = new INT();
                this.TemplateIndex[i].Value = clone.TemplateIndex[i].Value;
            }
            // Each wheel record goes through the WPData copy constructor, so the copy's array
            // holds its own records.
            this.WheelInfo = new GetWPMegaRsp.WPData[clone.WheelInfo.Length];
            for (int i = 0; i < this.WheelInfo.Length; ++i)
            {
                this.WheelInfo[i] = new GetWPMegaRsp.WPData(clone.WheelInfo[i]);
            }
            this.wheelMaxHPA.Value = clone.wheelMaxHPA.Value;
            this.wheelMinHPA.Value = clone.wheelMinHPA.Value;
            this.wheelMaxLPA.Value = clone.wheelMaxLPA.Value;
            this.wheelMinLPA.Value = clone.wheelMinLPA.Value;
            this.wheelMaxHTA.Value = clone.wheelMaxHTA.Value;
            this.wheelMinHTA.Value = clone.wheelMinHTA.Value;
            this.wheelMaxPressOffset.Value = clone.wheelMaxPressOffset.Valid   ? clone.wheelMaxPressOffset.Value : 0;
            this.wheelMinPressOffset.Value = clone.wheelMinPressOffset.Valid   ? clone.wheelMinPressOffset.Value : 0;
            this.wheelMaxTempOffset.Value = clone.wheelMaxTempOffset.Valid     ? clone.wheelMaxTempOffset.Value : 0;
            this.wheelMinTempOffset.Value = clone.wheelMinTempOffset.Valid     ? clone.wheelMinTempOffset.Value : 0;
            this.wheelMinHiLoPressDiff.Value = clone.wheelMinHiLoPressDiff.Valid     ? clone.wheelMinHiLoPressDiff.Value : 0;
            this.wheelMaxHPA2.Value = clone.wheelMaxHPA2.Value;
            this.wheelMinHPA2.Value = clone.wheelMinHPA2.Value;
            this.wheelMaxLPA2.Value = clone.wheelMaxLPA2.Value;
            this.wheelMinLPA2.Value = clone.wheelMinLPA2.Value;
            this.wheelMaxHTA2.Value = clone.wheelMaxHTA2.Value;
            this.wheelMinHTA2.Value = clone.wheelMinHTA2.Value;
            this.wheelDefHiPress.Value = clone.wheelDefHiPress.Value;
            this.wheelDefHiPress2.Value = clone.wheelDefHiPress2.Value;
            this.wheelDefLoPress.Value = clone.wheelDefLoPress.Value;
            this.wheelDefLoPress2.Value = clone.wheelDefLoPress2.Value;
            this.wheelDefHiTemp.Value = clone.wheelDefHiTemp.Value;
            this.wheelDefHiTemp2.Value = clone.wheelDefHiTemp2.Value;
            this.HystPressure.Value = clone.HystPressure.Valid ? clone.HystPressure.Value : 0;
            this.HystTemperature.Value = clone.HystTemperature.Valid ? clone.HystTemperature.Value : 0;

            this.malfCodes.Value = clone.malfCodes.Value;
            // fmiCodes may be null on a source that never loaded them; the copy then stays null as
            // well.
            if (clone.fmiCodes != null)
            {
                this.fmiCodes = new INT[clone.fmiCodes.Length];
                for (int i = 0; i < this.fmiCodes.Length; ++i)
                {
                    this.fmiCodes[i] = new INT();
                    this.fmiCodes[i].Value = clone.fmiCodes[i].Value;
                }
            }

            this.AuxFirmware.Value = clone.AuxFirmware.Valid ? clone.AuxFirmware.Value : 0;
            this.AuxModule.Value = clone.AuxModule.Valid ? clone.AuxModule.Value : 0;
            this.BuildStatus.Value = clone.BuildStatus.Valid ? clone.BuildStatus.Value : 0;

            // Live data exists only after loadRTD; without it the copy's WheelRTD stays null, and
            // loadRTD will allocate it on first use.
            if (clone.WheelRTD != null)
            {
                this.WheelRTD = new GetSensorDataRsp.WheelRTD[clone.WheelRTD.Length];
                for (int i = 0; i < this.WheelRTD.Length; ++i)
                {
                    this.WheelRTD[i] = new GetSensorDataRsp.WheelRTD(clone.WheelRTD[i]);
                }
            }

            this.AtmoCompAuto.Value = clone.AtmoCompAuto.Value;
            this.AtmoCompSupport.Value = clone.AtmoCompSupport.Value;
            this.SensorAlertEnabled.Value = clone.SensorAlertEnabled.Value;
            this.RFAlertTimeout.Value = clone.RFAlertTimeout.Value;
            this.CellDataLimit.Value = clone.CellDataLimit.Value;
            this.CellLimitResetDay.Value = clone.CellLimitResetDay.Value;
            this.CellLimitResetEnabled.Value = clone.CellLimitResetEnabled.Value;
            this.NetDeviceID.Value = clone.NetDeviceID.Value;
            this.NetUserID.Value = clone.NetUserID.Value;
            this.NetTcpUsage.Value = clone.NetTcpUsage.Valid ? clone.NetTcpUsage.Value : 0;
            this.NetUdpUsage.Value = clone.NetUdpUsage.Valid ? clone.NetUdpUsage.Value : 0;
            this.FtrMMSISupported.Value = clone.FtrMMSISupported.Value;
            this.FtrMMSILocked.Value = clone.FtrMMSILocked.Value;
            this.FtrMMSIVersion.Value = clone.FtrMMSIVersion.Value;

            this.ColdConfig.Value = clone.ColdConfig.Value;

            this.UPSEnable.Value = clone.UPSEnable.Value;
            this.UPSType.Value = clone.UPSType.Value;
            this.UPSHealth.Value = clone.UPSHealth.Value;
            this.UPSStatus.Value = clone.UPSStatus.Value;
            this.SupplyVoltageMv.Value = clone.SupplyVoltageMv.Value;
            this.UPSIgnitionTimeout.Value = clone.UPSIgnitionTimeout.Value;
            this.UPSChargeTimeout.Value = clone.UPSChargeTimeout.Value;

            this.LEDBrightness.Value = clone.LEDBrightness.Value;
            this.CANEnabled.Value = clone.CANEnabled.Value;
            this.GPSEnabled.Value = clone.GPSEnabled.Value;

            this.MACAddress.Value = clone.MACAddress.Value;
            this.BTAddress.Value = clone.BTAddress.Value;
            this.CCID1.Value = clone.CCID1.Value;
            this.CCID2.Value = clone.CCID2.Value;
            this.IMEI.Value = clone.IMEI.Value;
            this.CellFW.Value = clone.CellFW.Value;            
        }

        //----------------------------------------
        public bool LoadPropsAsync(Form parent, bool showProgress, AsyncPropOperationCompleted completionCB, Connection c, PropertyMask propmask, UInt32 pin)
        {
            return true;
        }

        //----------------------------------------
        private void LoadPropsThread(object p)
        {
            // p must be an object[] in this order: Form, bool showProgress, Connection,
            // PropertyMask, UInt32 pin, completion callback. Unboxing needs the exact boxed type,
            // so an int in slot 4 would throw InvalidCastException. A null p does nothing.
            object[] arg = (object[])p;
            if (arg != null)
            {
                AsyncPropOperationCompleted cb = (UnitProperties.AsyncPropOperationCompleted)arg[5];
                string msg = string.Empty;
                // Runs the whole synchronous load on the thread executing this method, then
                // reports the result through the callback.
                bool result = LoadProps((Form)arg[0], (bool)arg[1], (Connection)arg[2], (PropertyMask)arg[3], (UInt32)arg[4], out msg);

                // Exceptions thrown by the callback are caught and discarded so they do not escape
                // the worker.
                try
                {
                    if (cb != null)
                        cb((Connection)arg[2], this, result, OperationMode.LOAD_PROPS, msg);
                }
                catch { }
            }
        }

        //----------------------------------------
        public bool LoadProps(Connection c, PropertyMask propMask, UInt16 pin, out string msg)
        {
            // Widens the 16-bit PIN to UInt32. 0xFFFF still selects the bypass attempt. The
            // 0x10000 override value cannot be expressed as a UInt16, so it is reachable only
            // through the other overload.
            return LoadProps(null, false, c, propMask, (UInt32)pin, out msg);
        }

        //----------------------------------------
        public bool LoadProps(Form parent, bool showProgress, Connection c, PropertyMask propMask, UInt32 pin, out string msg)
        {
            // Stays null unless showProgress is set. Every later use of pg is guarded by
            // showProgress.
            IPAQProgressForm pg = null;

            // Resets the result flags so that a previous failed call does not affect this one.
            loadSuccess = true;
            PINFailed = false;
            // msg is cleared here and not assigned again in this method. Next, SupportedVehicles
            // is fixed at 1. WHEEL_SETTINGS also pulls in the datalog, display and template
            // sections, because the wheel loops read TemplateSize[0], which the template section
            // fills. A mask of 0x10 therefore becomes 0x36.
            msg = string.Empty;

            // Assume nothing but the Main panel
            this.SupportedVehicles.Value = 1;

            // If a wheel setting is selected, we also need to collect the WPMega command
            if ((propMask & PropertyMask.WHEEL_SETTINGS) != 0)
                propMask |= PropertyMask.DATALOG_SETTINGS | PropertyMask.DISPLAY_SETTINGS | PropertyMask.WHEEL_TEMPLATE;

            if (loadSuccess)
            {
                // Up to three attempts. The loop breaks on the first good answer. If all three
                // fail, loadSuccess is false, errOnProtocolCMD is true, Protocol keeps its earlier
                // value, and every later section is skipped.
                for (int tries = 0; tries < 3; tries++)
                {
                    var cmd = new GetProtocolCmd();
                    var rsp = c.sendBlocking(cmd) as GetProtocolRsp;
                    if (rsp != null && rsp.Success)
                    {
                        this.Protocol.Value = rsp.Protocol;
                        errOnProtocolCMD = false;
                        loadSuccess = true;
                        break;
                    }
                    else
                    {
                        errOnProtocolCMD = true;
                        loadSuccess = false;
                    }
                }
            }

            // Sections run in a fixed order. Each one runs only if its mask bit is set and nothing
            // before it has failed, so the first missing or refused response ends the load.
            if (loadSuccess)
            {
                // construct GUI
                if (showProgress)
                {
                    // Built from the already expanded mask, so a load asked for WHEEL_SETTINGS
                    // alone shows four task rows.
                    string[] tasks = GenerateTaskList(OperationMode.LOAD_PROPS, propMask);
                    pg = new IPAQProgressForm(Strings.TSCommon_Collecting_Settings, tasks);
                    // Hands this object to the progress form before it is launched.
                    pg.UProps4Reconnect = this;
                    if (pg == null)
                        showProgress = false;
                    pg.Launch();
                }
 
                // 2.0 protocol collection
                if (this.Protocol.Value < 0x2000)
                {
                    // Older command set. Each section reports progress as (progressPct++) * 100 /
                    // progressMax, so the first update always shows 0%. FinishItem then closes the
                    // row as done or as an error.
                    if (loadSuccess && (propMask & UnitProperties.PropertyMask.GENERAL_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        // Three commands follow, so the updates show 0, 33 and 66 percent before
                        // the row is finished.
                        int progressMax = 3;

                        // Hardware information
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                            // Reads the serial and the boot, firmware and hardware versions.
                            // CommitProps later checks that serial against the unit.
                            GetTargetCmd cmd = new GetTargetCmd();
                            GetTargetRsp rsp = c.sendBlocking(cmd) as GetTargetRsp;

                            if (rsp != null && rsp.Success)
                            {
                                this.UnitID.Value = rsp.Serial;
                                this.Boot.Value = rsp.Boot;
                                this.Firmware.Value = rsp.Firmware;
                                this.Hardware.Value = rsp.Hardware;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                            // The unit name is read with its own command on this path; the 4.0
                            // path takes it from the configuration block instead.
                            GetNameCmd cmd = new GetNameCmd();
                            GetNameRsp rsp = c.sendBlocking(cmd) as GetNameRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.Name.Value = rsp.Name;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        // Relay mode
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                            // Reads the relay setting into RelayMode.
                            GetRelayCmd cmd = new GetRelayCmd();
                            GetRelayRsp rsp = c.sendBlocking(cmd) as GetRelayRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.RelayMode.Value = rsp.RelayParam;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        // Closes the General row as done or as an error. A failure here also stops
                        // every later section, because each one checks loadSuccess.
                        if (showProgress)
                        {
                            if (loadSuccess)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_General, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_General, false, "Error");
                        }
                    }

                    if (loadSuccess && (propMask & UnitProperties.PropertyMask.DATALOG_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        // Divisor 4 + SupportedVehicles, which is 5, over four commands, so the
                        // row shows 0, 20, 40 and 60 percent before FinishItem.
                        int progressMax = 4 + this.SupportedVehicles.Value;

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Data_logging, (progressPct++) * 100 / progressMax);

                            GetClockCmd cmd = new GetClockCmd();
                            GetClockRsp rsp = c.sendBlocking(cmd) as GetClockRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.RTC.Value = rsp.Clock;
                                // Records host UTC right after the clock answer, pairing the unit
                                // time with a known host time.
                                this.RTCstamp.Value = System.DateTime.UtcNow;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Data_logging, (progressPct++) * 100 / progressMax);

                            // Reads the interval, log capacity, logs per packet and current log
                            // count.
                            GetDatalogParamCmd cmd = new GetDatalogParamCmd();
                            GetDatalogParamRsp rsp = c.sendBlocking(cmd) as GetDatalogParamRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.LogInterval.Value = rsp.LogInterval;
                                this.LogMax.Value = rsp.MaxLogs;
                                this.LogsPerPacket.Value = rsp.LogsPerPacket;
                                // Integer percentage: a LogCount of 250 with MaxLogs of 1000 gives
                                // 250 * 100 / 1000 = 25.
                                this.LogUsage.Value = (int)(((rsp.LogCount * 100) / rsp.MaxLogs));
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Data_logging, (progressPct++) * 100 / progressMax);

                            // On this path the alert enables, the wheel position count and the
                            // level-1 limits all come from one response.
                            GetWheelGlobalParamCmd cmd = new GetWheelGlobalParamCmd();
                            GetWheelGlobalParamRsp rsp = c.sendBlocking(cmd) as GetWheelGlobalParamRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.PressureAlertsEnabled.Value = rsp.PressureAlertEnabled;
                                this.TemperatureAlertsEnabled.Value = rsp.TemperatureAlertEnabled;
                                this.MaxWheelPos.Value = rsp.MaxWheelPositions;
                                this.wheelMaxHPA.Value = rsp.wheelMaxHPA;
                                this.wheelMaxHTA.Value = rsp.wheelMaxHTA;
                                this.wheelMaxLPA.Value = rsp.wheelMaxLPA;
                                this.wheelMaxPressOffset.Value = rsp.wheelMaxPressOffset;
                                this.wheelMaxTempOffset.Value = rsp.wheelMaxTempOffset;
                                this.wheelMinHiLoPressDiff.Value = rsp.wheelMinHiLoPressDiff;
                                this.wheelMinHPA.Value = rsp.wheelMinHPA;
                                this.wheelMinHTA.Value = rsp.wheelMinHTA;
                                this.wheelMinLPA.Value = rsp.wheelMinLPA;
                                this.wheelMinPressOffset.Value = rsp.wheelMinPressOffset;
                                this.wheelMinTempOffset.Value = rsp.wheelMinTempOffset;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Data_logging, (progressPct++) * 100 / progressMax);

                            // Reads the atmospheric compensation value into Atmosphere.
                            GetAtmoshpereCmd cmd = new GetAtmoshpereCmd();
                            GetAtmosphereRsp rsp = c.sendBlocking(cmd) as GetAtmosphereRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.Atmosphere.Value = rsp.Value;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (showProgress)
                        {
                            if (loadSuccess)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Data_logging, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Data_logging, false, "Error");
                        }
                    }

                    if (loadSuccess && (propMask & UnitProperties.PropertyMask.DISPLAY_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        // Four commands, so the row shows 0, 25, 50 and 75 percent.
                        int progressMax = 4;

                        // Hardware information
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Display_unit, (progressPct++) * 100 / progressMax);

                            GetDisplayParamCmd cmd = new GetDisplayParamCmd();
                            GetDisplayParamRsp rsp = c.sendBlocking(cmd) as GetDisplayParamRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.DisplayFirmware.Value = rsp.Firmware;
                                this.DisplayBoot.Value = rsp.Boot;
                                this.DisplayHardware.Value = rsp.Hardware;
                                this.DisplayID.Value = rsp.Serial;
                                // Any non-zero Present byte counts as a display being connected.
                                this.DisplayPresent.Value = (rsp.Present != 0);
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        // User Mode
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Display_unit, (progressPct++) * 100 / progressMax);

                            GetUserModeCmd cmd = new GetUserModeCmd();
                            GetUserModeRsp rsp = c.sendBlocking(cmd) as GetUserModeRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.UserModeVal.Value = rsp.UserMode;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        // Display Mode
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Display_unit, (progressPct++) * 100 / progressMax);

                            GetDisplayModeCmd cmd = new GetDisplayModeCmd();
                            GetDisplayModeRsp rsp = c.sendBlocking(cmd) as GetDisplayModeRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.DisplayModeVal.Value = rsp.DisplayMode;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        // Display Alerts
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Display_unit, (progressPct++) * 100 / progressMax);

                            GetDisplayAlertNotifyCmd cmd = new GetDisplayAlertNotifyCmd();
                            GetDisplayAlertNotifyRsp rsp = c.sendBlocking(cmd) as GetDisplayAlertNotifyRsp;
                            if (rsp != null && rsp.Success)
                            {
                                // Only the exact byte 0x01 turns notifications on; any other value
                                // reads as off.
                                this.DisplayAlertNotifications.Value = (rsp.DisplayAlertNotify == 0x01);
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (showProgress)
                        {
                            if (loadSuccess)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Display_unit, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Display_unit, false, "Error");
                        }
                    }

                    if (loadSuccess && (propMask & UnitProperties.PropertyMask.NETWORK_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        int progressMax = 4;

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                            // Interface, registration host and its type, port, mode and interval
                            // come from one response.
                            GetNetRegParamCmd cmd = new GetNetRegParamCmd();
                            GetNetRegParamRsp rsp = c.sendBlocking(cmd) as GetNetRegParamRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.NetInterface.Value = rsp.Interface;
                                this.NetInterfaceSelect.Value = rsp.InterfaceSelect;
                                this.RegHostType.Value = rsp.HostType;
                                this.RegHost.Value = rsp.Host;
                                this.RegPort.Value = rsp.Port;
                                this.RegMode.Value = rsp.Control;
                                this.RegInterval.Value = rsp.Interval;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                            // On this path the roaming flag arrives as a bool, while the 4.0 path
                            // compares a byte with zero.
                            GetGPRSParamCmd cmd = new GetGPRSParamCmd();
                            GetGPRSParamRsp rsp = c.sendBlocking(cmd) as GetGPRSParamRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.ApnName.Value = rsp.APN;
                                this.ApnUsername.Value = rsp.Username;
                                this.ApnPassword.Value = rsp.Password;
                                this.ApnRoam.Value = rsp.Roam;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                            // The IMSI is stored in NetUserID, the same field the 4.0 path fills
                            // from the device-parameter response.
                            GetIMSICmd cmd = new GetIMSICmd();
                            GetIMSIRsp rsp = c.sendBlocking(cmd) as GetIMSIRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.NetUserID.Value = rsp.IMSI;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                            // DNS and DHCP flags are true only for the exact byte 0x01. The
                            // address fields are copied as received.
                            GetNetservParamCmd cmd = new GetNetservParamCmd();
                            GetNetservParamRsp rsp = c.sendBlocking(cmd) as GetNetservParamRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.DNSSupported.Value = (rsp.DNSSupported == 0x01);
                                this.DNSPrimary.Value = rsp.DNSPrimary;
                                this.DNSSecondary.Value = rsp.DNSSecondary;
                                this.DHCPSupport.Value = rsp.DHCPSupport;
                                this.DHCPEnabled.Value = (rsp.DHCPEnabled == 0x01);
                                this.NetIP.Value = rsp.NetIP;
                                this.NetGateway.Value = rsp.NetGateway;
                                this.NetMask.Value = rsp.NetMask;
                                this.NetPort.Value = rsp.NetPort;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (showProgress)
                        {
                            if (loadSuccess)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Networking, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Networking, false, "Error");
                        }
                    }

                    if (loadSuccess && (propMask & UnitProperties.PropertyMask.WHEEL_TEMPLATE) != 0)
                    {
                        int progressPct = 0;
                        int progressMax = 1;

                        // Template
                        this.TemplateSize = new INT[this.SupportedVehicles.Value];
                        // Both arrays are replaced before the request. If it then fails, they hold
                        // only null entries and the previous template is gone.
                        this.TemplateType = new INT[this.SupportedVehicles.Value];
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Wheel_Template, (progressPct++) * 100 / progressMax);

                            GetTemplateCmd cmd = new GetTemplateCmd();
                            GetTemplateRsp rsp = c.sendBlocking(cmd) as GetTemplateRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.TemplateSize[0] = new INT();
                                this.TemplateType[0] = new INT();
                                this.TemplateSize[0].Value = rsp.TemplateSize;
                                // Stored value 1 for a unit-reported type of 0, and 0 for any
                                // other type.
                                this.TemplateType[0].Value = (rsp.TemplateType == 0) ? 1 : 0;

                                // TemplateIndex is sized from the reported size, so the response's
                                // index array must hold at least that many entries.
                                this.TemplateIndex = new INT[this.TemplateSize[0].Value];
                                for (int j = 0; j < this.TemplateSize[0].Value; j++)
                                {
                                    this.TemplateIndex[j] = new INT();
                                    this.TemplateIndex[j].Value = rsp.TemplateIndex[j];
                                }
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }
                        if (showProgress)
                        {
                            if (loadSuccess)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Wheel_Template, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Wheel_Template, false, "Error");
                        }
                    }

                    if (loadSuccess && (propMask & UnitProperties.PropertyMask.WHEEL_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        // Divisor for the wheel row. A template of 14 positions gives max(1, 14 /
                        // 6 + 2) = 4, matching three batches plus the defaults request, shown as
                        // 0, 25, 50 and 75 percent.
                        int progressMax = Math.Max(1, (this.TemplateSize[0].Value / 6) + 2);

                        // Wheel Information
                        if (loadSuccess)
                        {
                            int pos = 0;
                            // Entries start as null and are filled batch by batch. A failure
                            // part-way leaves the remaining entries null.
                            this.WheelInfo = new GetWPMegaRsp.WPData[this.TemplateSize[0].Value];

                            while (loadSuccess && pos < this.TemplateSize[0].Value)
                            {
                                // Up to six positions per request. For 14 positions the batches
                                // cover 0 to 5, 6 to 11, and 12 to 13 with the last four slots
                                // left zero.
                                int count = Math.Min((this.TemplateSize[0].Value - pos), 6);

                                // unused request slots stay zero
                                byte[] positions = new byte[6];
                                Array.Clear(positions, 0, positions.Length);
                                int i;
                                for (i = 0; i < count; i++)
                                {
                                    // Positions are sent as bytes, so the template must have at
                                    // most 256 positions for each one to be distinct.
                                    positions[i] = (byte)(pos + i);
                                }

                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Wheel_Configuration, (progressPct++) * 100 / progressMax);

                                GetWPMegaCmd cmd = new GetWPMegaCmd(positions);
                                GetWPMegaRsp rsp = c.sendBlocking(cmd) as GetWPMegaRsp;
                                if (rsp != null && rsp.Success)
                                {
                                    for (i = 0; i < count; i++)
                                    {
                                        // The first count records of the response are copied field
                                        // by field into new WPData objects at their template
                                        // positions.
                                        GetWPMegaRsp.WPData data = rsp.GetWheelData(i);
                                        this.WheelInfo[pos + i] = new GetWPMegaRsp.WPData();
                                        this.WheelInfo[pos + i].sid = data.sid;
                                        this.WheelInfo[pos + i].en = data.en;
                                        this.WheelInfo[pos + i].hpa1 = data.hpa1;
                                        this.WheelInfo[pos + i].lpa1 = data.lpa1;
                                        this.WheelInfo[pos + i].hta1 = data.hta1;
                                        this.WheelInfo[pos + i].hpa2 = data.hpa2;
                                        this.WheelInfo[pos + i].lpa2 = data.lpa2;
                                        this.WheelInfo[pos + i].hta2 = data.hta2;
                                    }
                                    // Advances only after an accepted batch. A failed batch ends
                                    // the loop through loadSuccess.
                                    pos += count;
                                }
                                else
                                {
                                    loadSuccess = false;
                                }
                            }
                        }
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Wheel_Configuration, (progressPct++) * 100 / progressMax);

                            // Reads the default alert levels for both levels.
                            GetWPGlobalDefaultsCmd cmd = new GetWPGlobalDefaultsCmd();
                            GetWPGlobalDefaultsRsp rsp = c.sendBlocking(cmd) as GetWPGlobalDefaultsRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.wheelDefHiPress.Value = rsp.WheelDefHiPress;
                                this.wheelDefHiPress2.Value = rsp.WheelDefHiPress2;
                                this.wheelDefLoPress.Value = rsp.WheelDefLoPress;
                                this.wheelDefLoPress2.Value = rsp.WheelDefLoPress2;
                                this.wheelDefHiTemp.Value = rsp.WheelDefHiTemp;
                                this.wheelDefHiTemp2.Value = rsp.WheelDefHiTemp2;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (showProgress)
                        {
                            if (loadSuccess)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Wheel_Configuration, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Wheel_Configuration, false, "Error");
                        }
                    }
                }
                // 4.0 protocol collection
                else
                {
                    // Base Target Information
                    if (loadSuccess)
                    {
                        // Newer command set, in this order: target information, extended target
                        // information on hardware 4, USB deauthentication, PIN handling, then the
                        // selected sections.
                        var cmd = new GetTargetCmd();
                        var rsp = c.sendBlocking(cmd) as GetTargetRsp;

                        if (rsp != null && rsp.Success)
                        {
                            this.UnitID.Value = rsp.Serial;
                            this.Boot.Value = rsp.Boot;
                            this.Firmware.Value = rsp.Firmware;
                            this.Hardware.Value = rsp.Hardware;
                        }
                        else
                        {
                            loadSuccess = false;
                        }
                    }

                    // Extended target information
                    if (loadSuccess && this.Hardware.Value.Hardware == 4)
                    {
                        // The extended query is sent only when the hardware version reads 4, and
                        // adds the build number, interface addresses, SIM identifiers, IMEI and
                        // cellular firmware.
                        var cmd = new GetTargetExtCmd();
                        var rsp = c.sendBlocking(cmd) as GetTargetExtRsp;

                        if (rsp != null && rsp.Success)
                        {
                            this.FirmwareBuild.Value = rsp.FirmwareBuild;
                            this.MACAddress.Value = rsp.MACAddress;
                            this.BTAddress.Value = rsp.BTAddress;
                            this.CCID1.Value = rsp.CCID1;
                            this.CCID2.Value = rsp.CCID2;
                            this.IMEI.Value = rsp.IMEI;
                            this.CellFW.Value = rsp.CellFW;
                        }
                        else
                        {
                            loadSuccess = false;
                        }
                    }

                    // Deauthenticate unit if connected over USB
                    if (loadSuccess && c.Type == Connection.ComType.USB)
                    {
                        // Over USB, any PIN state already held on the link is cleared with a
                        // DEAUTH request before the PIN step.
                        loadSuccess = DeauthPIN(c);
                        // Waits 100 ms and then flushes the link before the next command.
                        System.Threading.Thread.Sleep(100);
                        c.Link.Flush();
                    }

                    if (loadSuccess)
                    {
                        // Authenticate PIN
                        bool pinFailed = false;
                        // 0xFFFF tries a bypass (with default-PIN fallback) and 0x10000 requests
                        // an override. Every other value is cast to 16 bits for normal
                        // authentication, so 0x10005 would authenticate with 5.
                        if (pin == 0xFFFF)
                            loadSuccess = PINBypass(c, out pinFailed);
                        else if (pin == 0x10000)
                        {
                            loadSuccess = PINOverride(c, out pinFailed);
                            // PINOverride's out value means "accepted", so it is inverted here. An
                            // accepted override gives false, a refused one gives true, and no
                            // response leaves false while loadSuccess stops the load.
                            pinFailed = loadSuccess && !pinFailed;
                        }
                        else
                            loadSuccess = PINAuthenticate(c, (UInt16)pin, out pinFailed);

                        // A refused PIN does not stop the load: loadSuccess stays true whenever
                        // the unit answered, and only PINFailed records the refusal.
                        PINFailed = pinFailed;
                    }

                    // General settings
                    if (loadSuccess && (propMask & UnitProperties.PropertyMask.GENERAL_SETTINGS) != 0)
                    {
                        // Progress counter for the General row. It starts at 0 so the first update
                        // shows 0%.
                        int progressPct     = 0;
                        // Hardware 4 runs seven update steps against a divisor of 6, showing 0,
                        // 16, 33, 50, 66, 83 and 100. Other hardware runs four steps, showing 0,
                        // 25, 50 and 75.
                        int progressMax     = this.Hardware.Value.Hardware == 4 ? 6 : 4;

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                            // One block of configuration covers many settings. Every flag byte
                            // counts as true when it is non-zero.
                            var cmd = new GetConfigMegaCmd();
                            var rsp = c.sendBlocking(cmd) as GetConfigMegaRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.Atmosphere.Value = rsp.AtmoCompValue;
                                this.AtmoCompAuto.Value = (rsp.AtmoCompAuto != 0x00);
                                this.AtmoCompSupport.Value = rsp.AtmoCompSupport;
                                this.BluetoothMode.Value = rsp.BluetoothMode;
                                this.AuxModuleMode.Value = rsp.AuxillaryMode;
                                this.Name.Value = rsp.UnitName;
                                this.ColdPressureEnabled.Value = (rsp.ColdPressureEnabled != 0x00);
                                this.PressureAlertsEnabled.Value = (rsp.PressureAlertsEnabled != 0x00);
                                this.TemperatureAlertsEnabled.Value = (rsp.TemperatureAlertsEnabled != 0x00);
                                this.SensorAlertEnabled.Value = (rsp.SensorAlertsEnabled != 0x00);
                                this.DisplayAlertNotifications.Value = (rsp.DisplayAlertNotificationEnabled != 0x00);
                                this.RelayMode.Value = rsp.RelayMode;
                                this.RFAlertTimeout.Value = rsp.RfAlertTimeout;
                                this.UserModeVal.Value = rsp.LcdUserMode;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                            // Reads the GPS presence, auxiliary module and firmware codes, build
                            // bits, line power and FM status.
                            var cmd = new GetSystemStatusCmd();
                            var rsp = c.sendBlocking(cmd) as GetSystemStatusRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.GPSPresent.Value = rsp.GPSPresent;
                                this.AuxModule.Value = rsp.AuxModule;
                                this.AuxFirmware.Value = rsp.AuxFirmware;
                                this.BuildStatus.Value = rsp.BuildStatus;
                                this.LinePowered.Value = rsp.LinePowered;
                                this.FMStatus.Value = rsp.FMStatus;
                                this.FMVendorID.Value = rsp.FMVendorID;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                            // Asks for the MMSI feature's unlock status and version.
                            var cmd = new GetUnlockStatusCmd((byte)FEATURE_ID.MMSI);
                            var rsp = c.sendBlocking(cmd) as GetUnlockStatusRsp;
                            if (rsp != null && rsp.Success)
                            {
                                // Status 0xFF marks the feature as absent and 0x00 as present but
                                // locked; any other value is present and unlocked.
                                this.FtrMMSISupported.Value = (rsp.Status != 0xFF);
                                this.FtrMMSILocked.Value = (rsp.Status == 0x00);
                                this.FtrMMSIVersion.Value = rsp.Version;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                            // The whole malfunction bit set, read by the names in MALF_CODES.
                            var cmd = new GetMALFCodeCmd();
                            var rsp = c.sendBlocking(cmd) as GetMALFCodeRsp;
                            if (rsp != null && rsp.Success)
                            {
                                this.malfCodes.Value = rsp.Code;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        // The progress step advances even when the protocol is below 0x2108, so
                        // the hardware-4 step count stays at seven whatever the protocol.
                        if (loadSuccess && this.Hardware.Value.Hardware == 4)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                            if (this.Protocol.Value >= 0x2108)
                            {
                                var cmd = new GetFMICmd();
                                var rsp = c.sendBlocking(cmd) as GetFMIRsp;
                                if (rsp != null && rsp.Success)
                                {
                                    // Replaces fmiCodes with an array exactly as long as the
                                    // reported code list.
                                    this.fmiCodes = new INT[rsp.Codes.Length];
                                    for (int i = 0; i < rsp.Codes.Length; ++i)
                                    {
                                        this.fmiCodes[i] = new INT();
                                        this.fmiCodes[i].Value = rsp.Codes[i];
                                    }
                                }
                                else
                                {
                                    loadSuccess = false;
                                }
                            }
                        }

                        if (loadSuccess && this.Hardware.Value.Hardware == 4)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                            if (this.Protocol.Value >= 0x2108)
                            {
                                var cmd = new GetUPSCmd();
                                var rsp = c.sendBlocking(cmd) as GetUPSRsp;
                                if (rsp != null && rsp.Success)
                                {
                                    // UPSEnable is derived from a non-zero UPSStatus byte, while
                                    // UPSStatus keeps the raw byte.
                                    this.UPSEnable.Value = (rsp.UPSStatus != 0x00);
                                    this.UPSType.Value = rsp.UPSType;
                                    this.UPSHealth.Value = rsp.UPSHealth;
                                    this.UPSStatus.Value = rsp.UPSStatus;
                                    this.SupplyVoltageMv.Value = rsp.VoltageMV;
                                    this.UPSIgnitionTimeout.Value = rsp.InitiontimeoutHours;
                                    this.UPSChargeTimeout.Value = rsp.ChargeTimeoutHours;
                                }
                                else
                                {
                                    loadSuccess = false;
                                }
                            }
                        }

                        if (loadSuccess && this.Hardware.Value.Hardware == 4)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                            if (this.Protocol.Value >= 0x2109)
                            {
                                UInt32 val1 = 0U, val2 = 0U, val3 = 0U;
                                // The || chain stops at the first failed read, so later items are
                                // not requested once one fails. On success each value holds the
                                // item's single byte.
                                if (!GetCal(c, CAL_ID.GPS_IMU_ENABLE, out val1) ||
                                    !GetCal(c, CAL_ID.J1939_CAN_ENABLE, out val2) ||
                                    !GetCal(c, CAL_ID.RECEIVER_LED_BRIGHTNESS, out val3))
                                {
                                    loadSuccess = false;
                                }
                                else
                                {
                                    // The two enables are true for any non-zero byte; brightness
                                    // keeps the low byte.
                                    this.GPSEnabled.Value = (val1 != 0U);
                                    this.CANEnabled.Value = (val2 != 0U);
                                    this.LEDBrightness.Value = (byte)val3;
                                }
                            }
                        }

                        if (showProgress)
                        {
                            if (loadSuccess)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_General, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_General, false, "Error");
                        }
                    }

                    // Datalog settings
                    if (loadSuccess && (propMask & UnitProperties.PropertyMask.DATALOG_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        // Divisor 5 over four steps, so the Data logging row shows 0, 20, 40 and
                        // 60 percent.
                        int progressMax = 4 + this.SupportedVehicles.Value;

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Data_logging, (progressPct++) * 100 / progressMax);

                            var cmd = new GetClockCmd();
                            var rsp = c.sendBlocking(cmd) as GetClockRsp;

                            if (rsp != null && rsp.Success)
                            {
                                this.RTC.Value = rsp.Clock;
                                this.RTCstamp.Value = System.DateTime.UtcNow;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Data_logging, (progressPct++) * 100 / progressMax);

                            // Passes whether the protocol is at or above DATALOGPARAM2, telling
                            // the command which form to use.
                            var cmd = new GetDatalogParam2Cmd((this.Protocol.Value >= (UInt16)ProtoDefs.DATALOGPARAM2));
                            var rsp = c.sendBlocking(cmd) as GetDatalogParam2Rsp;

                            if (rsp != null && rsp.Success)
                            {
                                this.LogInterval.Value = rsp.LogInterval;
                                this.LogMax.Value = rsp.MaxLogs;
                                // Same integer percentage as the older path; for example, 500 logs
                                // of 2000 gives 25.
                                this.LogUsage.Value = (int)(((rsp.LogCount * 100) / rsp.MaxLogs));
                                this.LogsPerPacket.Value = rsp.LogsPerPacket;
                                this.LogGen.Value = rsp.LogGen;
                                this.LogStartTime.Value = rsp.StartTime;
                                // LogChecksum is true when the reported PacketCRC field is zero.
                                this.LogChecksum.Value = rsp.PacketCRC == 0;
                                this.LogEndTime.Value = rsp.EndTime;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Data_logging, (progressPct++) * 100 / progressMax);

                            // Level-1 and level-2 limits, minimum pressure difference and default
                            // alert levels all come from this single response.
                            var cmd = new GetSystemLimitsCmd();
                            var rsp = c.sendBlocking(cmd) as GetSystemLimitsRsp;

                            if (rsp != null && rsp.Success)
                            {
                                this.wheelMaxHPA.Value = rsp.maxHighPressureAlertLevel1;
                                this.wheelMaxHTA.Value = rsp.maxHighTemperatureAlertLevel1;
                                this.wheelMaxLPA.Value = rsp.maxLowPressureAlertLevel1;

                                this.wheelMaxHPA2.Value = rsp.maxHighPressureAlertLevel2;
                                this.wheelMaxHTA2.Value = rsp.maxHighTemperatureAlertLevel2;
                                this.wheelMaxLPA2.Value = rsp.maxLowPressureAlertLevel2;

                                this.wheelMinHiLoPressDiff.Value = rsp.minHighLowPressureDiff;
                                this.wheelMinHPA.Value = rsp.minHighPressureAlertLevel1;
                                this.wheelMinHTA.Value = rsp.minHighTemperatureAlertLevel1;
                                this.wheelMinLPA.Value = rsp.minLowPressureAlertLevel1;

                                this.wheelMinHPA2.Value = rsp.minHighPressureAlertLevel2;
                                this.wheelMinHTA2.Value = rsp.minHighTemperatureAlertLevel2;
                                this.wheelMinLPA2.Value = rsp.minLowPressureAlertLevel2;
                                
                                this.wheelDefHiPress.Value = rsp.defHighPressureAlertLevel1;
                                this.wheelDefHiPress2.Value = rsp.defHighPressureAlertLevel2;
                                this.wheelDefLoPress.Value = rsp.defLowPressureAlertLevel1;
                                this.wheelDefLoPress2.Value = rsp.defLowPressureAlertLevel2;
                                this.wheelDefHiTemp.Value = rsp.defHighTemperatureAlertLevel1;
                                this.wheelDefHiTemp2.Value = rsp.defHighTemperatureAlertLevel2;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Data_logging, (progressPct++) * 100 / progressMax);

                            // The stored PIN is read only at protocol PINSUPPORT or higher, even
                            // though it belongs to the datalog section here. A lower protocol
                            // leaves Pin and PinMode untouched.
                            if (this.Protocol.Value >= (UInt16)ProtoDefs.PINSUPPORT)
                            {
                                // Units below ADVPINSUPPRT have no strict setting, so their mode
                                // stays BT_ONLY.
                                PinModes pinMode = PinModes.BT_ONLY;
                                if (this.Protocol.Value >= (UInt16)ProtoDefs.ADVPINSUPPRT) 
                                {
                                    var cmd = new GetCalCmd((byte)CAL_ID.PIN_CODE_STRICT);
                                    var rsp = c.sendBlocking(cmd) as GetCalRsp;
                                    if (rsp != null && rsp.Success)
                                    {
                                        // A strict byte of 0x00 means BT_USB; any other byte
                                        // leaves BT_ONLY.
                                        if (rsp.Data[0] == 0x00)
                                            pinMode = PinModes.BT_USB;
                                    }
                                    else
                                    {
                                        loadSuccess = false;
                                    }
                                }
                                UInt16 existPin = 0x0000;
                                // PINGet is skipped once the strict read has failed. Pin and
                                // PinMode are stored together only after both reads succeed.
                                if (loadSuccess && PINGet(c, out existPin))
                                {
                                    this.Pin.Value = existPin;
                                    this.PinMode.Value = pinMode;
                                }
                                else
                                {
                                    loadSuccess = false;
                                }
                            }
                        }

                        if (showProgress)
                        {
                            if (loadSuccess)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Data_logging, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Data_logging, false, "Error");
                        }
                    }

                    // Display settings
                    if (loadSuccess && (propMask & UnitProperties.PropertyMask.DISPLAY_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        // A single command, so the Display row shows only 0% before FinishItem.
                        int progressMax = 1;

                        // Hardware information
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Display_unit, (progressPct++) * 100 / progressMax);

                            var cmd = new GetDisplayParamCmd();
                            var rsp = c.sendBlocking(cmd) as GetDisplayParamRsp;

                            if (rsp != null && rsp.Success)
                            {
                                this.DisplayFirmware.Value = rsp.Firmware;
                                this.DisplayBoot.Value = rsp.Boot;
                                this.DisplayHardware.Value = rsp.Hardware;
                                this.DisplayID.Value = rsp.Serial;
                                this.DisplayPresent.Value = (rsp.Present != 0);
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (showProgress)
                        {
                            if (loadSuccess)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Display_unit, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Display_unit, false, "Error");
                        }
                    }

                    // Network settings
                    if (loadSuccess && (propMask & UnitProperties.PropertyMask.NETWORK_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        // Five steps, showing 0, 20, 40, 60 and 80 percent. The steps still
                        // advance when a protocol check skips their command.
                        int progressMax = 5;

                        // Host Registration
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                            var cmd = new GetNetRegParamCmd();
                            var rsp = c.sendBlocking(cmd) as GetNetRegParamRsp;

                            if (rsp != null && rsp.Success)
                            {
                                this.NetInterface.Value = rsp.Interface;
                                this.NetInterfaceSelect.Value = rsp.InterfaceSelect;
                                this.RegHostType.Value = rsp.HostType;
                                this.RegHost.Value = rsp.Host;
                                this.RegPort.Value = rsp.Port;
                                this.RegMode.Value = rsp.Control;
                                this.RegInterval.Value = rsp.Interval;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                            // The newer GPRS response reports roaming as a byte, and any non-zero
                            // value counts as on.
                            var cmd = new GetGPRSParam2Cmd();
                            var rsp = c.sendBlocking(cmd) as GetGPRSParam2Rsp;

                            if (rsp != null && rsp.Success)
                            {
                                this.ApnName.Value = rsp.ApnName;
                                this.ApnUsername.Value = rsp.ApnUser;
                                this.ApnPassword.Value = rsp.ApnPassword;
                                this.ApnRoam.Value = (rsp.Roam != 0x00);
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                            // Usage counters and cellular limits are read only at protocol
                            // NETDEVPARAMSUPPORT or higher; below that they keep their earlier
                            // values.
                            if (this.Protocol.Value >= (UInt16)ProtoDefs.NETDEVPARAMSUPPORT)
                            {
                                var cmd = new GetNetDevParamCmd();
                                var rsp = c.sendBlocking(cmd) as GetNetDevParamRsp;

                                if (rsp != null && rsp.Success)
                                {
                                    this.NetUserID.Value = rsp.iDevUser;
                                    this.NetDeviceID.Value = rsp.iDevID;
                                    this.NetTcpUsage.Value = rsp.iDataUsageTCP;
                                    this.NetUdpUsage.Value = rsp.iDataUsageUDP;
                                    this.CellDataLimit.Value = rsp.iDataLimit;
                                    // Auto-clear is on only for the exact byte 0x01.
                                    this.CellLimitResetEnabled.Value = (rsp.iAutoClear == 0x01);
                                    this.CellLimitResetDay.Value = rsp.iDataResetDay;
                                }
                                else
                                {
                                    loadSuccess = false;
                                }
                            }
                        }

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                            var cmd = new GetNetservParamCmd();
                            var rsp = c.sendBlocking(cmd) as GetNetservParamRsp;

                            if (rsp != null && rsp.Success)
                            {
                                this.DNSSupported.Value = (rsp.DNSSupported == 0x01);
                                this.DNSPrimary.Value = rsp.DNSPrimary;
                                this.DNSSecondary.Value = rsp.DNSSecondary;
                                this.DHCPSupport.Value = rsp.DHCPSupport;
                                this.DHCPEnabled.Value = (rsp.DHCPEnabled == 0x01);
                                this.NetIP.Value = rsp.NetIP;
                                this.NetGateway.Value = rsp.NetGateway;
                                this.NetMask.Value = rsp.NetMask;
                                this.NetPort.Value = rsp.NetPort;
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }

                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                            // The FM TCP port is the two-byte FM_TCP_LISTEN_PORT item, read only
                            // at protocol PINSUPPORT or higher.
                            if (this.Protocol.Value >= (UInt16)ProtoDefs.PINSUPPORT)
                            {
                                var cmd = new GetCalCmd((byte)CAL_ID.FM_TCP_LISTEN_PORT);
                                var rsp = c.sendBlocking(cmd) as GetCalRsp;

                                if (rsp != null && rsp.Success)
                                {
                                    byte [] b2 = rsp.Data;
                                    // Turns the first two data bytes into the port number.
                                    this.AuxFMTCP.Value = DataConv.Byte2Short(ref b2, 0);
                                }
                                else
                                {
                                    loadSuccess = false;
                                }
                            }
                        }

                        if (showProgress)
                        {
                            if (loadSuccess)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Networking, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Networking, false, "Error");
                        }
                    }

                    if (loadSuccess && (propMask & UnitProperties.PropertyMask.WHEEL_TEMPLATE) != 0)
                    {
                        int progressPct = 0;
                        int progressMax = 1;

                        // Template
                        this.TemplateSize = new INT[this.SupportedVehicles.Value];
                        // As on the older path, both arrays are replaced before the request, so a
                        // failure leaves them with null entries.
                        this.TemplateType = new INT[this.SupportedVehicles.Value];
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Wheel_Template, (progressPct++) * 100 / progressMax);

                            // The vehicle parameter response carries the maximum positions,
                            // vehicle 1 size and format, and the index list.
                            var cmd = new GetVehicleParamCmd();
                            var rsp = c.sendBlocking(cmd) as GetVehicleParamRsp;

                            if (rsp != null && rsp.Success)
                            {
                                this.MaxWheelPos.Value = rsp.MaxWheelPos;
                                this.TemplateSize[0] = new INT();
                                this.TemplateType[0] = new INT();
                                // The size is capped at the unit's maximum: a reported size of 20
                                // with MaxWheelPos 16 stores 16. The wheel loops never go past
                                // what the unit supports.
                                this.TemplateSize[0].Value = Math.Min(rsp.Vehicle1Size, rsp.MaxWheelPos);
                                this.TemplateType[0].Value = rsp.Vehicle1Format;
                                // Format 0x01 gives DisplayModeVal 0 (DisplayGraphic); every other
                                // format gives 1 (DisplayNumeric).
                                this.DisplayModeVal.Value = (rsp.Vehicle1Format == 0x01) ? 0 : 1;

                                // TemplateIndex follows the capped size, so index entries past
                                // that size are dropped.
                                this.TemplateIndex = new INT[this.TemplateSize[0].Value];
                                for (int j = 0; j < this.TemplateSize[0].Value; j++)
                                {
                                    this.TemplateIndex[j] = new INT();
                                    this.TemplateIndex[j].Value = rsp.VehicleTemplate[j];
                                }
                            }
                            else
                            {
                                loadSuccess = false;
                            }
                        }
                        if (showProgress)
                        {
                            if (loadSuccess)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Wheel_Template, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Wheel_Template, false, "Error");
                        }
                    }

                    if (loadSuccess && (propMask & UnitProperties.PropertyMask.WHEEL_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        // Divisor max(1, size / 8) + 3. For 18 positions that is 5, against six
                        // steps (cold config, three batches, two hysteresis reads), so the row
                        // shows 0 to 100 in steps of 20.
                        int progressMax = Math.Max(1, (this.TemplateSize[0].Value / 8)) + 3;

                        // Cold Installation Config
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Wheel_Configuration, (progressPct++) * 100 / progressMax);

                            // Read only at protocol COLD_CONFIG or higher; the value is the item's
                            // first byte.
                            if (this.Protocol.Value >= (UInt16)ProtoDefs.COLD_CONFIG)
                            {
                                var cmd = new GetCalCmd((byte)CAL_ID.COLD_CONFIG);
                                var rsp = c.sendBlocking(cmd) as GetCalRsp;

                                if (rsp != null && rsp.Success)
                                {
                                    byte [] da = rsp.Data;
                                    this.ColdConfig.Value = da[0];
                                }
                                else
                                {
                                    loadSuccess = false;
                                }
                            }
                            else
                            {
                                // Older units get 0 so that GetWheelSnapshot always decodes a
                                // defined value.
                                this.ColdConfig.Value = 0;
                            }
                        }

                        // Wheel Information
                        if (loadSuccess) 
                        {
                            int pos = 0;
                            // A new array with null entries. A batch that fails leaves the rest of
                            // them null.
                            this.WheelInfo = new GetWPMegaRsp.WPData[this.TemplateSize[0].Value];

                            while (loadSuccess && pos < this.TemplateSize[0].Value)
                            {
                                // Up to eight positions per request on this path. For 18 positions
                                // the batches cover 0 to 7, 8 to 15, and 16 to 17.
                                int count = Math.Min((this.TemplateSize[0].Value - pos), 8);
                                int i;

                                // unused request slots stay zero
                                byte[] positions = new byte[8];
                                Array.Clear(positions, 0, positions.Length);
                                for (i = 0; i < count; i++)
                                {
                                    positions[i] = (byte)(pos + i);
                                }

                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Wheel_Configuration, (progressPct++) * 100 / progressMax);

                                // The protocol number is passed so the command can match the
                                // unit's wheel record layout.
                                var cmd = new GetWPArrayCmd(positions, this.Protocol.Value);
                                var rsp = c.sendBlocking(cmd) as GetWPArrayRsp;
                                if (rsp != null && rsp.Success)
                                {
                                    for (i = 0; i < count; i++)
                                    {
                                        GetWPMegaRsp.WPData data = rsp.GetWheelData(i);
                                        // Each record is rebuilt through the two-argument WPData
                                        // constructor instead of copying fields one by one as the
                                        // older path does.
                                        this.WheelInfo[pos + i] = new GetWPMegaRsp.WPData(data, true);
                                    }
                                    pos += count;
                                }
                                else
                                {
                                    loadSuccess = false;
                                }
                            }                            
                        }

                        // Pressure Hysterisis
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Wheel_Configuration, (progressPct++) * 100 / progressMax);

                            // Read only at protocol 0x2074 or higher. Below that HystPressure
                            // keeps its earlier value, while the progress step still advances.
                            if (this.Protocol.Value >= 0x2074)
                            {
                                var cmd = new GetCalCmd((byte)CAL_ID.ALERT_HYST_KPA);
                                var rsp = c.sendBlocking(cmd) as GetCalRsp;

                                if (rsp != null && rsp.Success)
                                {
                                    this.HystPressure.Value = rsp.Data[0];
                                }
                                else
                                {
                                    loadSuccess = false;
                                }
                            }
                        }

                        // Temperature Hysterisis
                        if (loadSuccess)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Wheel_Configuration, (progressPct++) * 100 / progressMax);

                            if (this.Protocol.Value >= 0x2074)
                            {
                                var cmd = new GetCalCmd((byte)CAL_ID.ALERT_HYST_C);
                                var rsp = c.sendBlocking(cmd) as GetCalRsp;

                                if (rsp != null && rsp.Success)
                                {
                                    this.HystTemperature.Value = rsp.Data[0];
                                }
                                else
                                {
                                    loadSuccess = false;
                                }
                            }
                        }

                        if (showProgress)
                        {
                            if (loadSuccess)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Wheel_Configuration, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Wheel_Configuration, false, "Error");
                        }
                    }
                }

                if (showProgress)
                {
                    // Closes the progress form after all sections, whether or not they succeeded.
                    pg.Shutdown();
                }
            }

            // True only when the protocol query and every selected step got accepted answers. A
            // refused PIN still returns true with PINFailed set.
            return loadSuccess;
        }

        //----------------------------------------
        public bool CommitPropsAsync(Form parent, bool showProgress, AsyncPropOperationCompleted completionCB, Connection c, PropertyMask propmask)
        {
            return true;
        }

        //----------------------------------------
        private void CommitPropsThread(object p)
        {
            // p must be an object[] of Form, bool showProgress, Connection, PropertyMask and
            // callback, in that order. Unlike LoadPropsThread, an exception thrown by the callback
            // is not caught here.
            object[] arg = (object[])p;
            if (arg != null)
            {
                AsyncPropOperationCompleted cb = (UnitProperties.AsyncPropOperationCompleted)arg[4];
                string msg = string.Empty;
                bool result = CommitProps((Form)arg[0], (bool)arg[1], (Connection)arg[2], (PropertyMask)arg[3], out msg);
                if (cb != null)
                    cb((Connection)arg[2], this, result, OperationMode.COMMIT_PROPS, msg);
            }
        }

        //----------------------------------------
        public bool CommitProps(Connection c, PropertyMask propMask, out string msg)
        {
            // Runs a commit with no parent form and no progress display.
            return CommitProps(null, false, c, propMask, out msg);
        }

        //----------------------------------------
        public bool CommitProps(Form parent, bool showProgress, Connection c, PropertyMask propMask, out string msg)
        {
            IPAQProgressForm pg = null;
            // success turns false only when a response is missing (or a helper fails outright),
            // and that stops all later writes.
            bool success = true;
            // Set when the unit answers but refuses a write. Later writes still go ahead, and the
            // refused field keeps its Changed flag.
            bool info_nack = false;
            msg = string.Empty;

            // construct GUI
            if (showProgress)
            {
                // The task list depends only on the section bits, so CHANGED_ONLY adds no row.
                string[] tasks = GenerateTaskList(OperationMode.COMMIT_PROPS, propMask);
                pg = new IPAQProgressForm("Writing settings", tasks);
                pg.Launch();
            }
            if (pg == null)
                showProgress = false;

            if (success)
            {
                // Prelim, gather protocol
                GetProtocolCmd cmd0 = new GetProtocolCmd();
                // The protocol query gets ten retries here, before any write is attempted.
                cmd0.Retries = 10;
                GetProtocolRsp rsp0 = c.sendBlocking(cmd0) as GetProtocolRsp;
                if (rsp0 != null && rsp0.Success)
                {
                    // Protocol is refreshed so that the unit's current protocol, not the one from
                    // the last load, picks the command set.
                    this.Protocol.Value = rsp0.Protocol;
                }
                else
                {
                    success = false;
                }
            }

            if (success)
            {
                // After a reconnect the unit may be a different one than expected; make sure the serial still matches
                GetTargetCmd cmd0 = new GetTargetCmd();
                GetTargetRsp rsp0 = c.sendBlocking(cmd0) as GetTargetRsp;
                if (rsp0 != null && rsp0.Success)
                {
                    if (this.UnitID.Value != rsp0.Serial)
                    {
                        success = false;
                    }
                }
                else
                {
                    success = false;
                }
            }

            if (success)
            {
                if (this.Protocol.Value < 0x2000)
                {
                    if (success)
                    {
                        // A restricted session is taken before any write on the older path. If it
                        // fails, no setting is sent.
                        success = SetSession(c, MessageDefs.TSProxy.SESSION_STATE.RESTRICTED, MessageDefs.TSProxy.SESSION_REASON.SETTING_UPDATE);
                    }

                    if (success && (propMask & UnitProperties.PropertyMask.GENERAL_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        int progressMax = 3;

                        if (success)
                        {
                            // Every write uses this test: without CHANGED_ONLY the write is always
                            // sent, and with it only when the field's Changed flag is set.
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.Name.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                                SetNameCmd cmd = new SetNameCmd(this.Name.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                // Response handling shared by the writes: no response stops the
                                // commit, a refusal sets info_nack and moves on, and an accepted
                                // write clears Changed.
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.Name.Changed = false;
                            }
                        }
                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.RelayMode.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                                SetRelayCmd cmd = new SetRelayCmd(this.RelayMode.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.RelayMode.Changed = false;
                            }
                        }
                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.ColdPressureEnabled.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                                SetColdPresEnCmd cmd = new SetColdPresEnCmd(this.ColdPressureEnabled.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.ColdPressureEnabled.Changed = false;
                            }
                        }

                        if (showProgress)
                        {
                            if (success)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_General, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_General, false, "Error");
                        }
                    }

                    if (success && (propMask & UnitProperties.PropertyMask.DATALOG_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        // Divisor 3 + SupportedVehicles, which is 4, for the two datalog writes on
                        // this path.
                        int progressMax = 3 + this.SupportedVehicles.Value;

                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.LogInterval.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Data_logging, (progressPct++) * 100 / progressMax);

                                SetDatalogParamCmd cmd = new SetDatalogParamCmd(this.LogInterval.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.LogInterval.Changed = false;
                            }
                        }
                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.Atmosphere.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Data_logging, (progressPct++) * 100 / progressMax);

                                SetAtmoshpereCmd cmd = new SetAtmoshpereCmd(this.Atmosphere.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.Atmosphere.Changed = false;
                            }
                        }
                    }

                    if (success && (propMask & UnitProperties.PropertyMask.DISPLAY_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        // Three display writes, shown as 0, 33 and 66 percent when all are sent.
                        int progressMax = 3;

                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.UserModeVal.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Display_unit, (progressPct++) * 100 / progressMax);

                                SetUserModeCmd cmd = new SetUserModeCmd(this.UserModeVal.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.UserModeVal.Changed = false;
                            }
                        }
                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.DisplayModeVal.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Display_unit, (progressPct++) * 100 / progressMax);

                                SetDisplayModeCmd cmd = new SetDisplayModeCmd(this.DisplayModeVal.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.DisplayModeVal.Changed = false;
                            }
                        }
                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.DisplayAlertNotifications.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Display_unit, (progressPct++) * 100 / progressMax);

                                SetDisplayAlertNotifyCmd cmd = new SetDisplayAlertNotifyCmd(this.DisplayAlertNotifications.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.DisplayAlertNotifications.Changed = false;
                            }
                        }

                        if (showProgress)
                        {
                            if (success)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Display_unit, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Display_unit, false, "Error");
                        }
                    }

                    if (success && (propMask & UnitProperties.PropertyMask.NETWORK_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        int progressMax = 3;

                        // No network writes are sent while the interface reads NetInterfaceNone,
                        // whatever the Changed flags say.
                        if (this.NetInterface.Value != (int)NetworkInterface.NetInterfaceNone)
                        {
                            if (success)
                            {
                                if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY
                                    || this.RegHost.Changed
                                    || this.RegPort.Changed
                                    || this.RegMode.Changed
                                    || this.RegInterval.Changed
                                    || this.NetInterfaceSelect.Changed)
                                {
                                    if (showProgress)
                                        pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                                    SetNetRegParamCmd cmd = null;
                                    // RegHostIP sends the host as address bytes; any other host
                                    // type sends it as a string.
                                    if (this.RegHostType.Value == (int)RegistrationHostType.RegHostIP)
                                    {
                                        // IPAddress.Parse throws FormatException when RegHost is
                                        // not valid address text, and nothing in this method
                                        // catches it.
                                        IPAddress ip = IPAddress.Parse(this.RegHost.Value);
                                        cmd = new SetNetRegParamCmd(ip.GetAddressBytes(), this.RegPort.Value, this.RegMode.Value, this.RegInterval.Value, this.NetInterfaceSelect.Value);
                                    }
                                    else
                                    {
                                        cmd = new SetNetRegParamCmd(this.RegHost.Value, this.RegPort.Value, this.RegMode.Value, this.RegInterval.Value, this.NetInterfaceSelect.Value);
                                    }

                                    GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                    if (rsp == null)
                                        success = false;
                                    else if (!rsp.Success)
                                        info_nack = true;
                                    else
                                    {
                                        // The five fields are written together, so all five flags
                                        // are cleared together after an accepted write.
                                        this.RegHost.Changed = false;
                                        this.RegPort.Changed = false;
                                        this.RegMode.Changed = false;
                                        this.RegInterval.Changed = false;
                                        this.NetInterfaceSelect.Changed = false;
                                    }
                                }
                            }
                            if (success)
                            {
                                if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY
                                    || this.ApnName.Changed
                                    || this.ApnUsername.Changed
                                    || this.ApnPassword.Changed
                                    || this.ApnRoam.Changed)
                                {
                                    if (showProgress)
                                        pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                                    SetGPRSParamCmd cmd = new SetGPRSParamCmd(this.ApnName.Value, this.ApnUsername.Value, this.ApnPassword.Value, this.ApnRoam.Value);
                                    GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                    if (rsp == null)
                                        success = false;
                                    else if (!rsp.Success)
                                        info_nack = true;
                                    else
                                    {
                                        // The four access point fields share one command, so their
                                        // flags are cleared together.
                                        this.ApnName.Changed = false;
                                        this.ApnUsername.Changed = false;
                                        this.ApnPassword.Changed = false;
                                        this.ApnRoam.Changed = false;
                                    }
                                }
                            }
                            if (success)
                            {
                                if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY
                                    || this.DHCPEnabled.Changed
                                    || this.NetIP.Changed
                                    || this.NetGateway.Changed
                                    || this.NetMask.Changed
                                    || this.NetPort.Changed
                                    || this.DNSPrimary.Changed
                                    || this.DNSSecondary.Changed)
                                {
                                    if (showProgress)
                                        pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                                    SetNetservParamCmd cmd = new SetNetservParamCmd(this.DHCPEnabled.Value, this.NetIP.Value, this.NetGateway.Value, this.NetMask.Value, this.NetPort.Value, this.DNSPrimary.Value, this.DNSSecondary.Value);
                                    GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                    if (rsp == null)
                                        success = false;
                                    else if (!rsp.Success)
                                        info_nack = true;
                                    else
                                    {
                                        // All seven address and DNS flags belong to one write and
                                        // are cleared as a group.
                                        this.DHCPEnabled.Changed = false;
                                        this.NetIP.Changed = false;
                                        this.NetGateway.Changed = false;
                                        this.NetMask.Changed = false;
                                        this.NetPort.Changed = false;
                                        this.DNSPrimary.Changed = false;
                                        this.DNSSecondary.Changed = false;
                                    }
                                }
                            }
                        }

                        if (showProgress)
                        {
                            if (success)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Networking, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Networking, false, "Error");
                        }
                    }

                    // The template is sent only when TemplateChanged.Value is true, even for a
                    // full commit.
                    if (success && (propMask & UnitProperties.PropertyMask.WHEEL_TEMPLATE) != 0 && this.TemplateChanged.Value)
                    {
                        int progressPct = 0;
                        int progressMax = 1;

                        // Vehicle Template (index snuck in here)
                        if (success)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Wheel_Template, (progressPct++) * 100 / progressMax);

                            // Sends vehicle 0's size, type and the whole TemplateIndex array.
                            SetTemplateCmd cmd = new SetTemplateCmd(this.TemplateSize[0].Value, this.TemplateType[0].Value, this.TemplateIndex);
                            GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                            if (rsp == null)
                                success = false;
                            else if (!rsp.Success)
                                info_nack = true;
                        }

                        if (showProgress)
                        {
                            if (success)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Wheel_Template, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Wheel_Template, false, "Error");
                        }
                    }

                    if (success && (propMask & UnitProperties.PropertyMask.WHEEL_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        // Rounds up to one step per six-position batch: 14 positions gives (14 +
                        // 5) / 6 = 3.
                        int progressMax = (this.TemplateSize[0].Value + 5) / 6;

                        if (success)
                        {
                            int pos = 0;

                            // Wheel Information...
                            byte[] positions;
                            GetWPMegaRsp.WPData[] data;
                            int posMax;

                            int changedCount = 0;

                            // All positions
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY)
                            {
                                // A full commit sends every template position in order, using
                                // WheelInfo itself as the data source.
                                positions = new byte[this.TemplateSize[0].Value];
                                data = this.WheelInfo;
                                posMax = this.TemplateSize[0].Value;

                                for (int i = 0; i < this.TemplateSize[0].Value; i++)
                                {
                                    positions[i] = (byte)i;
                                }
                            }
                            // Changed positions only
                            else
                            {
                                // A first pass counts positions with any of the three change flags
                                // set, so the arrays below can be sized exactly.
                                for (int i = 0; i < this.TemplateSize[0].Value; i++)
                                {
                                    changedCount += (this.WheelInfo[i].AlertChanged || this.WheelInfo[i].WIDChanged || this.WheelInfo[i].RFAChanged) ? 1 : 0;
                                }

                                // Compacts the changed positions. With 10 positions of which 2 and
                                // 7 changed, positions becomes {2, 7}, data holds those two
                                // records, and posMax is 2, giving one batch.
                                positions = new byte[changedCount];
                                data = new GetWPMegaRsp.WPData[changedCount];
                                posMax = changedCount;

                                int j = 0;
                                for (int i = 0; i < this.TemplateSize[0].Value; i++)
                                {
                                    if (this.WheelInfo[i].AlertChanged || this.WheelInfo[i].WIDChanged || this.WheelInfo[i].RFAChanged)
                                    {
                                        positions[j] = (byte)i;
                                        data[j] = this.WheelInfo[i];
                                        j++;
                                    }
                                }
                            }


                            while (success && pos < posMax)
                            {
                                // Up to six records per write. pos and count select a slice of the
                                // positions and data arrays rather than copying them.
                                int count = Math.Min((posMax - pos), 6);

                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Wheel_Configuration, (progressPct++) * 100 / progressMax);

                                SetWPMegaCmd cmd = new SetWPMegaCmd(ref positions, ref data, pos, count);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;

                               // The loop moves on after a refusal as well, so every batch is
                               // attempted unless a response is missing.
                               pos += count;                                
                            }

                            if (success)
                            {
                                // Change flags are cleared for every template position once the
                                // loop ends without a missing response.
                                for(int i = 0; i < this.TemplateSize[0].Value; i++)
                                {
                                    this.WheelInfo[i].AlertChanged = false;
                                    this.WheelInfo[i].WIDChanged = false;
                                    this.WheelInfo[i].RFAChanged = false;
                                }
                            }
                        }

                        if (showProgress)
                        {
                            if (success)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Wheel_Configuration, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Wheel_Configuration, false, "Error");
                        }
                    }

                    // On this path the alert enables are written last. This block also finishes
                    // the Data logging progress row.
                    if (success && (propMask & UnitProperties.PropertyMask.DATALOG_SETTINGS) != 0)
                    {
                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.PressureAlertsEnabled.Changed || this.TemperatureAlertsEnabled.Changed)
                            {
                                SetWheelGlobalParamCmd cmd = new SetWheelGlobalParamCmd(this.PressureAlertsEnabled.Value, this.TemperatureAlertsEnabled.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                {
                                    this.PressureAlertsEnabled.Changed = false;
                                    this.TemperatureAlertsEnabled.Changed = false;
                                }
                            }
                        }

                        if (showProgress)
                        {
                            if (success)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Data_logging, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Data_logging, false, "Error");
                        }
                    }

                    if (c.State == Connection.ComState.OPEN)
                    {
                        // success is assigned the result of this call, so on the older path the
                        // session release decides the return value whenever the connection is
                        // still open.
                        success = SetSession(c, MessageDefs.TSProxy.SESSION_STATE.NONE, MessageDefs.TSProxy.SESSION_REASON.NONE);
                    }
                }
                else
                {
                    if (success)
                    {
                        // The newer path also takes a restricted session before any write.
                        success = SetSession(c, MessageDefs.TSProxy.SESSION_STATE.RESTRICTED, MessageDefs.TSProxy.SESSION_REASON.SETTING_UPDATE);

                        if (!success && c.State == Connection.ComState.OPEN)
                        {
                            // This message is given only when the session is refused while the
                            // link stays open; it is set before any write is attempted.
                            msg = "Unable to obtain exclusive access to unit as it may be busy. Please try again.";
                        }

                    }

                    if (success && (propMask & UnitProperties.PropertyMask.GENERAL_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        // Seven progress steps for a full commit: name, relay, cold pressure, RF
                        // timeout, Bluetooth, auxiliary mode and PIN, shown as 0, 14, 28, 42, 57,
                        // 71 and 85 percent.
                        int progressMax = 7;

                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.Name.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                                SetNameCmd cmd = new SetNameCmd(this.Name.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.Name.Changed = false;
                            }
                        }

                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.RelayMode.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                                SetRelayCmd cmd = new SetRelayCmd(this.RelayMode.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.RelayMode.Changed = false;
                            }
                        }

                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.ColdPressureEnabled.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                                SetColdPresEnCmd cmd = new SetColdPresEnCmd(this.ColdPressureEnabled.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.ColdPressureEnabled.Changed = false;
                            }
                        }

                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.RFAlertTimeout.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                                SetRFAlertConfigCmd cmd = new SetRFAlertConfigCmd((byte)this.RFAlertTimeout.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.RFAlertTimeout.Changed = false;
                            }
                        }

                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.BluetoothMode.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                                // The stored integer is cast straight to the command's mode enum,
                                // so it must hold one of that enum's values.
                                SetBluetoothCmd cmd = new SetBluetoothCmd((SetBluetoothCmd.BTMode)this.BluetoothMode.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                {
                                    this.BluetoothMode.Changed = false;
                                }
                            }
                        }

                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.AuxModuleMode.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                                // The auxiliary mode is sent as its byte code.
                                SetAUXModeCmd cmd = new SetAUXModeCmd((byte)this.AuxModuleMode.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                {
                                    this.AuxModuleMode.Changed = false;
                                }
                            }
                        }

                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.Pin.Changed || this.PinMode.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_General, (progressPct++) * 100 / progressMax);

                                byte[] a = new byte[4];
                                // The PIN goes into the start of a four-byte buffer for the
                                // two-byte SER_AUTH_PIN_CODE item.
                                DataConv.Short2Byte(this.Pin.Value, ref a, 0);

                                var cmd = new SetCalCmd((byte)CAL_ID.SER_AUTH_PIN_CODE, a);
                                var rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.Pin.Changed = false;

                                if (success && this.Protocol.Value >= (UInt16)ProtoDefs.ADVPINSUPPRT)
                                {
                                    // The strict byte is the inverse of the mode: BT_ONLY writes
                                    // 0x01 and BT_USB writes 0x00. This matches how LoadProps
                                    // reads it.
                                    var cmd2 = new SetCalCmd((byte)CAL_ID.PIN_CODE_STRICT, (byte)((this.PinMode.Value == PinModes.BT_ONLY) ? 0x01 : 0x00));
                                    var rsp2 = c.sendBlocking(cmd2) as GenericRsp;
                                    if (rsp2 == null)
                                        success = false;
                                    else if (!rsp2.Success)
                                        info_nack = true;
                                    else
                                        this.PinMode.Changed = false;
                                }
                            }
                        }

                        // UPS writes are sent only to hardware 4 at protocol 0x2108 or higher.
                        // Each of the three writes has its own Changed test.
                        if(success && this.Hardware.Value.Hardware == 4 && this.Protocol.Value >= 0x2108)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.UPSEnable.Changed)
                            {
                                // Management is switched on with 0x01 and off with 0x00.
                                var cmd = new SetUPSCmd(SetUPSCmd.UPSCommand.EnableUPSManagement, (this.UPSEnable.Value ? (byte)0x01 : (byte)0x00));
                                var rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.UPSEnable.Changed = false;
                            }

                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.UPSChargeTimeout.Changed)
                            {
                                var cmd = new SetUPSCmd(SetUPSCmd.UPSCommand.ChargeTimeoutHours, this.UPSChargeTimeout.Value);
                                var rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.UPSChargeTimeout.Changed = false;
                            }

                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.UPSIgnitionTimeout.Changed)
                            {
                                var cmd = new SetUPSCmd(SetUPSCmd.UPSCommand.IgnitionTimeoutHours, this.UPSIgnitionTimeout.Value);
                                var rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.UPSIgnitionTimeout.Changed = false;
                            }
                        }

                        // SetCal reports three outcomes: accepted clears Changed, a refusal sets
                        // info_nack, and no response (or an unsupported item size) stops the
                        // commit.
                        if(success && this.Hardware.Value.Hardware == 4 && this.Protocol.Value >= 0x2109)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.LEDBrightness.Changed)
                            {
                                bool NAK = false;
                                if (SetCal(c, CAL_ID.RECEIVER_LED_BRIGHTNESS, (UInt32)this.LEDBrightness.Value, out NAK))
                                    this.LEDBrightness.Changed = false;
                                else if (NAK)
                                    info_nack = true;
                                else
                                    success = false;
                            }
                        }
                        if (success && this.Hardware.Value.Hardware == 4 && this.Protocol.Value >= 0x2109)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.GPSEnabled.Changed)
                            {
                                bool NAK = false;
                                // The bool is written as the one-byte value 1 or 0.
                                if (SetCal(c, CAL_ID.GPS_IMU_ENABLE, (UInt32)(this.GPSEnabled.Value ? 0x01 : 0x00), out NAK))
                                    this.GPSEnabled.Changed = false;
                                else if (NAK)
                                    info_nack = true;
                                else
                                    success = false;
                            }
                        }
                        if (success && this.Hardware.Value.Hardware == 4 && this.Protocol.Value >= 0x2109)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.CANEnabled.Changed)
                            {
                                bool NAK = false;
                                if (SetCal(c, CAL_ID.J1939_CAN_ENABLE, (UInt32)(this.CANEnabled.Value ? 0x01 : 0x00), out NAK))
                                    this.CANEnabled.Changed = false;
                                else if (NAK)
                                    info_nack = true;
                                else
                                    success = false;
                            }
                        }
                        if (success && this.Hardware.Value.Hardware == 4 && this.Protocol.Value >= 0x2109)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.LEDBrightness.Changed)
                            {
                                bool NAK = false;
                                if (SetCal(c, CAL_ID.RECEIVER_LED_BRIGHTNESS, (UInt32)this.LEDBrightness.Value, out NAK))
                                    this.LEDBrightness.Changed = false;
                                else if (NAK)
                                    info_nack = true;
                                else
                                    success = false;
                            }
                        }

                        if (showProgress)
                        {
                            if (success)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_General, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_General, false, "Error");

                        }
                    }

                    if (success && (propMask & UnitProperties.PropertyMask.DATALOG_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        // Divisor 4 + SupportedVehicles, which is 5, over up to four datalog
                        // writes.
                        int progressMax = 4 + this.SupportedVehicles.Value;

                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.LogInterval.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Data_logging, (progressPct++) * 100 / progressMax);

                                // At protocol PINSUPPORT or higher, the interval is also written
                                // to the GPS_MOTION_LOG_INTERVAL item before the datalog command.
                                if (this.Protocol.Value >= (UInt16)ProtoDefs.PINSUPPORT)
                                {
                                    byte[] a = new byte[4];
                                    // Only the low byte is sent, so an interval of 300 would be
                                    // written as 44.
                                    a[0] = (byte)this.LogInterval.Value;
                                    var cmd1 = new SetCalCmd((byte)CAL_ID.GPS_MOTION_LOG_INTERVAL, a);
                                    var rsp1 = c.sendBlocking(cmd1) as GenericRsp;
                                    if (rsp1 == null)
                                        success = false;
                                    else if (!rsp1.Success)
                                        info_nack = true;
                                }

                                // The datalog write goes ahead after a refused calibration write.
                                // LogInterval's Changed flag is cleared only when this second
                                // write is accepted.
                                if (success)
                                {
                                    SetDatalogParamCmd cmd = new SetDatalogParamCmd(this.LogInterval.Value);
                                    GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                    if (rsp == null)
                                        success = false;
                                    else if (!rsp.Success)
                                        info_nack = true;
                                    else
                                        this.LogInterval.Changed = false;
                                }
                            }
                        }

                        if (success)
                        {
                            // One command carries all four alert enables, so a change to any of
                            // them resends all four.
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.PressureAlertsEnabled.Changed || this.TemperatureAlertsEnabled.Changed || this.SensorAlertEnabled.Changed || this.DisplayAlertNotifications.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Data_logging, (progressPct++) * 100 / progressMax);

                                SetGlobalAlertEnCmd cmd = new SetGlobalAlertEnCmd(this.PressureAlertsEnabled.Value, this.TemperatureAlertsEnabled.Value, this.SensorAlertEnabled.Value, this.DisplayAlertNotifications.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                {
                                    this.PressureAlertsEnabled.Changed = false;
                                    this.TemperatureAlertsEnabled.Changed = false;
                                    this.SensorAlertEnabled.Changed = false;
                                    this.DisplayAlertNotifications.Changed = false;
                                }
                            }
                        }

                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.Atmosphere.Changed || this.AtmoCompAuto.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Data_logging, (progressPct++) * 100 / progressMax);

                                // Automatic compensation and the value are sent together, the
                                // value cut to one byte.
                                SetAltCompCmd cmd = new SetAltCompCmd(this.AtmoCompAuto.Value, (byte)this.Atmosphere.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                {
                                    this.Atmosphere.Changed = false;
                                    this.AtmoCompAuto.Changed = false;
                                }
                            }
                        }
                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.ColdPressureEnabled.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Data_logging, (progressPct++) * 100 / progressMax);

                                SetColdPresEnCmd cmd = new SetColdPresEnCmd(this.ColdPressureEnabled.Value);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.ColdPressureEnabled.Changed = false;
                            }
                        }

                        if (showProgress)
                        {
                            if (success)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Data_logging, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Data_logging, false, "Error");
                        }
                    }

                    // The display's access level is the only display setting written on this path.
                    if (success && (propMask & UnitProperties.PropertyMask.DISPLAY_SETTINGS) != 0)
                    {
                        if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.UserModeVal.Changed)
                        {
                            // Always reported as 0% because this is the only step in the row.
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Display_unit, 0);

                            SetUserModeCmd cmd = new SetUserModeCmd(this.UserModeVal.Value);
                            GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                            if (rsp == null)
                                success = false;
                            else if (!rsp.Success)
                                info_nack = true;
                            else
                                this.UserModeVal.Changed = false;
                        }

                        if (showProgress)
                        {
                            if (success)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Display_unit, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Display_unit, false, "Error");
                        }
                    }

                    if (success && (propMask & UnitProperties.PropertyMask.NETWORK_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        // Up to five network writes: registration, access point, address settings,
                        // data limit and FM TCP port.
                        int progressMax = 5;

                        if (this.NetInterface.Value != (int)NetworkInterface.NetInterfaceNone)
                        {
                            if (success)
                            {
                                if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY
                                    || this.RegHostType.Changed
                                    || this.RegHost.Changed
                                    || this.RegPort.Changed
                                    || this.RegMode.Changed
                                    || this.RegInterval.Changed
                                    || this.NetInterfaceSelect.Changed
                                    )
                                {
                                    if (showProgress)
                                        pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                                    SetNetRegParamCmd cmd = null;
                                    if (this.RegHostType.Value == (int)RegistrationHostType.RegHostIP)
                                    {
                                        IPAddress ip = IPAddress.Parse(this.RegHost.Value);
                                        cmd = new SetNetRegParamCmd(ip.GetAddressBytes(), this.RegPort.Value, this.RegMode.Value, this.RegInterval.Value, this.NetInterfaceSelect.Value);
                                    }
                                    else
                                    {
                                        cmd = new SetNetRegParamCmd(this.RegHost.Value, this.RegPort.Value, this.RegMode.Value, this.RegInterval.Value, this.NetInterfaceSelect.Value);
                                    }

                                    GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                    if (rsp == null)
                                        success = false;
                                    else if (!rsp.Success)
                                        info_nack = true;
                                    else
                                    {
                                        this.RegHostType.Changed = false;
                                        this.RegHost.Changed = false;
                                        this.RegPort.Changed = false;
                                        this.RegMode.Changed = false;
                                        this.RegInterval.Changed = false;
                                        this.NetInterfaceSelect.Changed = false;
                                    }
                                }
                            }
                            if (success)
                            {
                                // The access point is written for hardware 4 or when the interface
                                // is GPRS. Other units skip it.
                                if (this.Hardware.Value.Hardware == 4 || this.NetInterface.Value == (int)NetworkInterface.NetInterfaceGPRS)
                                {
                                    if((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.ApnName.Changed || this.ApnUsername.Changed || this.ApnPassword.Changed || this.ApnRoam.Changed)
                                    {
                                        if (showProgress)
                                            pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                                        SetGPRSParam2Cmd cmd = new SetGPRSParam2Cmd(this.ApnName.Value, this.ApnUsername.Value, this.ApnPassword.Value, this.ApnRoam.Value, 15, 0, false);
                                        GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                        if (rsp == null)
                                            success = false;
                                        else if (!rsp.Success)
                                            info_nack = true;
                                        else
                                        {
                                            this.ApnName.Changed = false;
                                            this.ApnUsername.Changed = false;
                                            this.ApnPassword.Changed = false;
                                            this.ApnRoam.Changed = false;
                                        }
                                    }
                                }
                            }

                            if (success)
                            {
                                if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY
                                    || this.DHCPEnabled.Changed
                                    || this.NetIP.Changed
                                    || this.NetGateway.Changed
                                    || this.NetMask.Changed
                                    || this.NetPort.Changed
                                    || this.DNSPrimary.Changed
                                    || this.DNSSecondary.Changed)
                                {
                                    if (showProgress)
                                        pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                                    SetNetservParamCmd cmd = new SetNetservParamCmd(this.DHCPEnabled.Value, this.NetIP.Value, this.NetGateway.Value, this.NetMask.Value, this.NetPort.Value, this.DNSPrimary.Value, this.DNSSecondary.Value);
                                    GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                    if (rsp == null)
                                        success = false;
                                    else if (!rsp.Success)
                                        info_nack = true;
                                    else
                                    {
                                        this.DHCPEnabled.Changed = false;
                                        this.NetIP.Changed = false;
                                        this.NetGateway.Changed = false;
                                        this.NetMask.Changed = false;
                                        this.NetPort.Changed = false;
                                        this.DNSPrimary.Changed = false;
                                        this.DNSSecondary.Changed = false;
                                    }
                                }
                            }

                            if (success)
                            {
                                if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.CellDataLimit.Changed || this.CellLimitResetEnabled.Changed || this.CellLimitResetDay.Changed || this.CellDataLimit.Changed)
                                {
                                    if (showProgress)
                                        pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                                    // The first flag is always true. The reset flag is the stored
                                    // choice only when the limit is 0; a limit of 500 with reset
                                    // disabled still sends true.
                                    SetNetDevParamCmd cmd = new SetNetDevParamCmd(true, (this.CellDataLimit.Value == 0) ? this.CellLimitResetEnabled.Value : true, this.CellLimitResetDay.Value, this.CellDataLimit.Value);
                                    GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                    if (rsp == null)
                                        success = false;
                                    else if (!rsp.Success)
                                        info_nack = true;
                                    else
                                    {
                                        // The three data-limit flags are cleared together after an
                                        // accepted write.
                                        this.CellDataLimit.Changed = false;
                                        this.CellLimitResetEnabled.Changed = false;
                                        this.CellLimitResetDay.Changed = false;
                                    }
                                }
                            }
                            if (success)
                            {
                                if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.AuxFMTCP.Changed)
                                {
                                    if (showProgress)
                                        pg.ProgressControl.UpdateItem(Strings.TSCommon_Networking, (progressPct++) * 100 / progressMax);

                                    byte[] a = new byte[4];
                                    // The port fills the first two bytes of the four-byte
                                    // calibration buffer.
                                    DataConv.Short2Byte(this.AuxFMTCP.Value, ref a, 0);

                                    var cmd = new SetCalCmd((byte)CAL_ID.FM_TCP_LISTEN_PORT, a);
                                    var rsp = c.sendBlocking(cmd) as GenericRsp;
                                    if (rsp == null)
                                        success = false;
                                    else if (!rsp.Success)
                                        info_nack = true;
                                    else
                                        this.AuxFMTCP.Changed = false;
                                }
                            }
                        }

                        if (showProgress)
                        {
                            if (success)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Networking, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Networking, false, "Error");
                        }
                    }

                    if (success && (propMask & UnitProperties.PropertyMask.WHEEL_TEMPLATE) != 0 && this.TemplateChanged.Value)
                    {
                        int progressPct = 0;
                        int progressMax = 2;

                        // Vehicle Template (index snuck in here)
                        if (success)
                        {
                            if (showProgress)
                                pg.ProgressControl.UpdateItem(Strings.TSCommon_Wheel_Template, (progressPct++) * 100 / progressMax);

                            // Only vehicle 1's size, format and index list carry data; the other
                            // arguments are zeros and empty strings.
                            SetVehicleParamCmd cmd = new SetVehicleParamCmd(this.TemplateSize[0].Value, 0, 0, this.TemplateType[0].Value, 0, 0, string.Empty, string.Empty, string.Empty, this.TemplateIndex);
                            GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                            if (rsp == null)
                                success = false;
                            else if (!rsp.Success)
                            {
                                // A refusal counts as a hard failure only when the size is above
                                // the unit's maximum: 20 positions against MaxWheelPos 16 stops
                                // the commit, while other refusals only set info_nack.
                                if (this.TemplateSize[0].Value > this.MaxWheelPos.Value)
                                    success = false;
                                else
                                    info_nack = true;
                            }
                        }

                        if (showProgress)
                        {
                            if (success)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Wheel_Template, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Wheel_Template, false, "Error");
                        }
                    }

                    if (success && (propMask & UnitProperties.PropertyMask.WHEEL_SETTINGS) != 0)
                    {
                        int progressPct = 0;
                        // Divisor ceil(size / 6) + 3; for example, 18 positions gives 3 + 3 = 6.
                        int progressMax = ((this.TemplateSize[0].Value + 5) / 6) + 3;

                        // Cold Installation Config
                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.ColdConfig.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Wheel_Configuration, (progressPct++) * 100 / progressMax);

                                // The cold configuration byte goes first in a four-byte buffer.
                                byte[] b = new byte[4];
                                b[0] = (byte)this.ColdConfig.Value;
                                var cmd = new SetCalCmd((byte)CAL_ID.COLD_CONFIG, b);
                                var rsp = c.sendBlocking(cmd) as GenericRsp;

                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.ColdConfig.Changed = false;
                            }
                        }

                        // Wheel Information
                        if (success)
                        {
                            int pos = 0;

                            // Wheel Information...
                            byte[] positions;
                            GetWPMegaRsp.WPData[] data;
                            int posMax;

                            int changedCount = 0;

                            // All positions
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY)
                            {
                                positions = new byte[this.TemplateSize[0].Value];
                                data = this.WheelInfo;
                                posMax = this.TemplateSize[0].Value;

                                for (int i = 0; i < this.TemplateSize[0].Value; i++)
                                {
                                    positions[i] = (byte)i;
                                }
                            }
                            // Changed positions only
                            else
                            {
                                for (int i = 0; i < this.TemplateSize[0].Value; i++)
                                {
                                    // On this path a position also counts as changed when
                                    // RFRChanged is set.
                                    changedCount += (this.WheelInfo[i].AlertChanged || this.WheelInfo[i].WIDChanged || this.WheelInfo[i].RFAChanged || this.WheelInfo[i].RFRChanged) ? 1 : 0;
                                }

                                positions = new byte[changedCount];
                                data = new GetWPMegaRsp.WPData[changedCount];
                                posMax = changedCount;

                                int j = 0;
                                for (int i = 0; i < this.TemplateSize[0].Value; i++)
                                {
                                    if (this.WheelInfo[i].AlertChanged || this.WheelInfo[i].WIDChanged || this.WheelInfo[i].RFAChanged || this.WheelInfo[i].RFRChanged)
                                    {
                                        positions[j] = (byte)i;
                                        data[j] = this.WheelInfo[i];
                                        j++;
                                    }
                                }
                            }

                            while (success && pos < posMax)
                            {
                                // Up to eight records per write on the newer path.
                                int count = Math.Min((posMax - pos), 8);

                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Wheel_Configuration, (progressPct++) * 100 / progressMax);

                                // Like the older path, the command takes a slice of the shared
                                // arrays by offset and count.
                                SetWPArrayCmd cmd = new SetWPArrayCmd(ref positions, ref data, pos, count);
                                GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;

                                pos += count;
                            }

                            if (success)
                            {
                                for (int i = 0; i < this.TemplateSize[0].Value; i++)
                                {
                                    this.WheelInfo[i].AlertChanged = false;
                                    this.WheelInfo[i].WIDChanged = false;
                                    this.WheelInfo[i].RFAChanged = false;
                                }
                            }
                        }

                        // Pressure Hysterisis
                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.HystPressure.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Wheel_Configuration, (progressPct++) * 100 / progressMax);

                                byte[] a = new byte[4];
                                // Only the low byte of each hysteresis value is written.
                                a[0] = (byte)this.HystPressure.Value;

                                var cmd = new SetCalCmd((byte)CAL_ID.ALERT_HYST_KPA, a);
                                var rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.HystPressure.Changed = false;
                            }
                        }

                        // Temperature Hysterisis
                        if (success)
                        {
                            if ((propMask & UnitProperties.PropertyMask.CHANGED_ONLY) != UnitProperties.PropertyMask.CHANGED_ONLY || this.HystTemperature.Changed)
                            {
                                if (showProgress)
                                    pg.ProgressControl.UpdateItem(Strings.TSCommon_Wheel_Configuration, (progressPct++) * 100 / progressMax);

                                byte[] a = new byte[4];
                                a[0] = (byte)this.HystTemperature.Value;

                                var cmd = new SetCalCmd((byte)CAL_ID.ALERT_HYST_C, a);
                                var rsp = c.sendBlocking(cmd) as GenericRsp;
                                if (rsp == null)
                                    success = false;
                                else if (!rsp.Success)
                                    info_nack = true;
                                else
                                    this.HystTemperature.Changed = false;
                            }
                        }

                        if (showProgress)
                        {
                            if (success)
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Wheel_Configuration, true, "Done");
                            else
                                pg.ProgressControl.FinishItem(Strings.TSCommon_Wheel_Configuration, false, "Error");
                        }
                    }

                    if (c.State == Connection.ComState.OPEN)
                    {
                        // Releases the session. On this path the result is not assigned, so the
                        // return value still reflects the writes.
                        SetSession(c, MessageDefs.TSProxy.SESSION_STATE.NONE, MessageDefs.TSProxy.SESSION_REASON.SETTING_UPDATE);
                    }
                }
            }

            if (showProgress)
            {
                pg.Shutdown();
            }

            // A refusal takes precedence over a hard failure when choosing the message. Any
            // earlier message is replaced in either case.
            if (info_nack)
            {
                msg = "Not all settings were succesfully restored. Please verify that all settings are correct.";
            }
            else if (!success)
            {
                msg = "Not all settings were succesfully restored. The connection has been terminated due to an error.";
            }

            // False when a response went missing or a check failed. Refused writes alone still
            // return true with the warning message.
            return success;
        }


        //----------------------------------------
        public bool NeedsCommitment()
        {
            // Returns true at the first Changed flag found, checking the same command set as
            // CommitProps by protocol. The fields are listed explicitly; a Changed flag not named
            // here, such as those of HystPressure, AuxFMTCP or the UPS settings, does not make
            // this return true.
            if (this.Protocol.Value < 0x2000)
            {
                if (this.Name.Changed) return true;
                if (this.RelayMode.Changed) return true;
                if (this.LogInterval.Changed) return true;
                if (this.Atmosphere.Changed) return true;
                if (this.UserModeVal.Changed) return true;
                if (this.DisplayAlertNotifications.Changed) return true;
                // Network flags count only when an interface is configured, matching the skip in
                // CommitProps.
                if (this.NetInterface.Value != (int)NetworkInterface.NetInterfaceNone)
                {
                    if (this.RegHost.Changed || this.RegPort.Changed || this.RegMode.Changed || this.RegInterval.Changed) return true;
                    if (this.ApnName.Changed || this.ApnUsername.Changed || this.ApnPassword.Changed || this.ApnRoam.Changed) return true;
                    if (this.DHCPEnabled.Changed || this.NetIP.Changed || this.NetGateway.Changed || this.NetMask.Changed || this.NetPort.Changed || this.DNSPrimary.Changed || this.DNSSecondary.Changed || this.NetInterfaceSelect.Changed) return true;
                }


                // Reads TemplateSize[0] and WheelInfo, so both must be loaded before calling;
                // otherwise a NullReferenceException is thrown.
                for (int i = 0; i < this.TemplateSize[0].Value; i++)
                {
                    if (this.WheelInfo[i].AlertChanged || this.WheelInfo[i].WIDChanged || this.WheelInfo[i].RFAChanged) return true;
                }

                if (this.PressureAlertsEnabled.Changed) return true;
                if (this.TemperatureAlertsEnabled.Changed) return true;
            }
            // 4.0
            else
            {
                // Main
                if (this.Name.Changed) return true;
                if (this.RelayMode.Changed) return true;
                if (this.RFAlertTimeout.Changed) return true;
                if (this.LogInterval.Changed) return true;

                // Alerts on Units
                if (this.PressureAlertsEnabled.Changed || this.TemperatureAlertsEnabled.Changed || this.SensorAlertEnabled.Changed) return true;
                // Notifyer on Display
                if (this.DisplayAlertNotifications.Changed || this.DisplayModeVal.Changed) return true;
                // Atmo
                if (this.Atmosphere.Changed || this.AtmoCompAuto.Changed) return true;
                // Cold
                if (this.ColdPressureEnabled.Changed || this.ColdConfig.Changed) return true;

                if (this.BluetoothMode.Changed) return true;
                if (this.AuxModuleMode.Changed) return true;

                if (this.Pin.Changed || this.PinMode.Changed) return true;

                if (this.NetInterface.Value != (int)NetworkInterface.NetInterfaceNone)
                {
                    if (this.RegHostType.Changed || this.RegHost.Changed || this.RegPort.Changed || this.RegMode.Changed || this.RegInterval.Changed) return true;
                    if (this.ApnName.Changed || this.ApnUsername.Changed || this.ApnPassword.Changed || this.ApnRoam.Changed) return true;
                    if (this.DHCPEnabled.Changed || this.NetIP.Changed || this.NetGateway.Changed || this.NetMask.Changed || this.NetPort.Changed || this.DNSPrimary.Changed || this.DNSSecondary.Changed || this.NetInterfaceSelect.Changed) return true;
                    if (this.CellDataLimit.Changed || this.CellLimitResetDay.Changed || this.CellLimitResetEnabled.Changed) return true;
                }

                // Unlike the other fields, the template counts as changed through the Value of
                // TemplateChanged.
                if (this.TemplateChanged.Value) return true;

                // As on the older path, only the alert, identifier and RFA flags of each position
                // are checked.
                for (int i = 0; i < this.TemplateSize[0].Value; i++)
                {
                    if (this.WheelInfo[i].AlertChanged || this.WheelInfo[i].WIDChanged || this.WheelInfo[i].RFAChanged) return true;
                }
            }

            return false;
        }

        //----------------------------------------
        private string[] GenerateTaskList(OperationMode opmode, PropertyMask propMask)
        {
            // Rows are added in a fixed order: General, Data logging, Display unit, Networking,
            // Wheel Template, Wheel Configuration. The opmode argument does not change the list,
            // so ALL_SETTINGS always yields six rows.
            List<string> tasks = new List<string>();

            if ((propMask & UnitProperties.PropertyMask.GENERAL_SETTINGS) != 0)
                tasks.Add(Strings.TSCommon_General);
            if ((propMask & UnitProperties.PropertyMask.DATALOG_SETTINGS) != 0)
                tasks.Add(Strings.TSCommon_Data_logging);
            if ((propMask & UnitProperties.PropertyMask.DISPLAY_SETTINGS) != 0)
                tasks.Add(Strings.TSCommon_Display_unit);
            if ((propMask & UnitProperties.PropertyMask.NETWORK_SETTINGS) != 0)
                tasks.Add(Strings.TSCommon_Networking);
            if ((propMask & UnitProperties.PropertyMask.WHEEL_TEMPLATE) != 0)
                tasks.Add(Strings.TSCommon_Wheel_Template);
            if ((propMask & UnitProperties.PropertyMask.WHEEL_SETTINGS) != 0)
                tasks.Add(Strings.TSCommon_Wheel_Configuration);

            return tasks.ToArray();
        }

        public bool loadRTD(int position, bool loadAll, Connection c)
        {
            // Uses the protocol from the last load or commit to pick the command set.
            return loadRTD(position, loadAll, c, this.Protocol.Value);
        }
        public bool loadRTD(int position, bool loadAll, Connection c, UInt16 protocol)
        {
            bool success = true;
            // The total position count over all vehicles. It sizes WheelRTD only on the first
            // allocation.
            int templateTotal = 0;

            for (int i = 0; i < this.SupportedVehicles.Value; i++)
            {
                templateTotal += this.TemplateSize[i].Value;
            }

            int position2 = 0;
            // The array is allocated once. A later call after a template change keeps the old
            // length.
            if (this.WheelRTD == null)
            {
                this.WheelRTD = new GetSensorDataRsp.WheelRTD[templateTotal];
                for (int i = 0; i < WheelRTD.Length; i++)
                {
                    this.WheelRTD[i] = new GetSensorDataRsp.WheelRTD();
                }
            }

            // A single-position read starts at position; a full read starts at 0. A position at or
            // past the array length sends nothing and returns true.
            if (!loadAll)
            {
                position2 = position;
            }

            while (success && position2 < WheelRTD.Length)
            {
                // Marked 0xFF before each request. The two older branches leave this value on
                // success, while the 4.0 branches replace the whole entry.
                WheelRTD[position2].state = 0xFF;

                // 2.0.x
                if (protocol < 0x0420)
                {
                    // Protocols below 0x0420 read one position per request, with only a
                    // low-battery flag, mapped to status 0x80.
                    var cmd1 = new GetRTDataCmd((byte)position2);
                    var rsp1 = c.sendBlocking(cmd1) as GetRTDataRsp;

                    if (rsp1 != null && rsp1.Success)
                    {
                        WheelRTD[position2].temp = rsp1.Temperature;
                        WheelRTD[position2].press = rsp1.Pressure;
                        WheelRTD[position2].txCount = rsp1.TXCount;
                        WheelRTD[position2].status = (byte)((rsp1.LowBattery == true) ? 0x80 : 0x00);
                        WheelRTD[position2].alerts = 0;

                        position2 += 1;
                    }
                    else
                    {
                        success = false;
                    }

                }
                // 3.0.x
                else if(protocol < 0x2000)
                {
                    // Protocols from 0x0420 to below 0x2000 also read one position per request,
                    // with richer alert data.
                    var cmd1 = new GetRTData2Cmd((byte)position2);
                    var rsp1 = c.sendBlocking(cmd1) as GetRTData2Rsp;

                    if (rsp1 != null && rsp1.Success)
                    {
                        WheelRTD[position2].temp = rsp1.getWheelRTD.temp;
                        WheelRTD[position2].press = rsp1.getWheelRTD.press;
                        WheelRTD[position2].txCount = rsp1.getWheelRTD.txCount;
                        // Alert bits are remapped to the layout GetWheelSnapshot reads: high
                        // pressure 0x80 with level 2 at 0x40, low pressure 0x20 with 0x10, high
                        // temperature 0x08 with 0x04.
                        WheelRTD[position2].alerts = ((rsp1.getWheelRTD.alerts & GetRTData2Rsp.ALERT_STATUS.ALERT_HPALERT) != 0) ? (byte)0x80 : (byte)0x00;
                        WheelRTD[position2].alerts |= ((rsp1.getWheelRTD.alerts & GetRTData2Rsp.ALERT_STATUS.ALERT_HPLVL2) != 0) ? (byte)0x40 : (byte)0x00;
                        WheelRTD[position2].alerts |= ((rsp1.getWheelRTD.alerts & GetRTData2Rsp.ALERT_STATUS.ALERT_LPALERT) != 0) ? (byte)0x20 : (byte)0x00;
                        WheelRTD[position2].alerts |= ((rsp1.getWheelRTD.alerts & GetRTData2Rsp.ALERT_STATUS.ALERT_LPLVL2) != 0) ? (byte)0x10 : (byte)0x00;
                        WheelRTD[position2].alerts |= ((rsp1.getWheelRTD.alerts & GetRTData2Rsp.ALERT_STATUS.ALERT_HTALERT) != 0) ? (byte)0x08 : (byte)0x00;
                        WheelRTD[position2].alerts |= ((rsp1.getWheelRTD.alerts & GetRTData2Rsp.ALERT_STATUS.ALERT_HTLVL2) != 0) ? (byte)0x04 : (byte)0x00;
                        // Status bits: low battery 0x80, RF alert 0x02, sensor alert 0x08. These
                        // are the same bits GetWheelSnapshot tests.
                        WheelRTD[position2].status = (byte)((rsp1.getWheelRTD.loBatt != 0x00) ? 0x80 : 0x00);
                        WheelRTD[position2].status |= (byte)((rsp1.getWheelRTD.alerts & GetRTData2Rsp.ALERT_STATUS.ALERT_RF) != 0 ? 0x02 : 0x00);
                        WheelRTD[position2].status |= (byte)((rsp1.getWheelRTD.alerts & GetRTData2Rsp.ALERT_STATUS.ALERT_SENSOR) != 0 ? 0x08 : 0x00);

                        position2 += 1;
                    }
                    else
                    {
                        success = false;
                    }                   
                }
                // 4.0.x
                else
                {
                    if (loadAll)
                    {
                        byte[] positions = new byte[6];

                        int i;
                        for (i = 0; i < 6; i++)
                        {
                            // Batches of six, with slots past the end sent as 0xFF. For 10
                            // positions, the second request asks for 6 to 9 and two 0xFF slots.
                            positions[i] = (position2 + i) < WheelRTD.Length ? (byte)(position2 + i) : (byte)0xFF;
                        }

                        var cmd1 = new GetSensorDataCmd(positions);
                        var rsp1 = c.sendBlocking(cmd1) as GetSensorDataRsp;

                        if (rsp1 != null && rsp1.Success)
                        {
                            for (i = 0; i < 6; i++)
                            {
                                // Only in-range slots are stored, so the 0xFF padding never writes
                                // outside the array.
                                if ((position2 + i) < WheelRTD.Length)
                                    WheelRTD[position2 + i] = rsp1.GetWheelRTD((byte)i);
                            }

                            // Moves on by a full batch; with 10 positions, position2 goes 0, 6,
                            // 12, and the loop ends.
                            position2 += 6;
                        }
                        else
                        {
                            success = false;
                        }
                    }
                    else
                    {
                        // A single-position request on the 4.0 path stores the first record of the
                        // response.
                        var cmd1 = new GetSensorDataCmd((byte) position2);
                        var rsp1 = c.sendBlocking(cmd1) as GetSensorDataRsp;

                        if (rsp1 != null && rsp1.Success)
                        {
                            WheelRTD[position2] = rsp1.GetWheelRTD(0);

                            position2 += 1;
                        }
                        else
                        {
                            success = false;
                        }
                    }

                }

                // One or All?
                if (!loadAll)
                    break;
            }

            return success;
        }
        public UnitDataSnapshot5.WheelSnapshot GetWheelSnapshot(int iPos)
        {
            // makes sure request is possible for templates without any known vehicles
            if (this.SupportedVehicles.Value == 0 && iPos >= this.TemplateSize[0].Value)
                return null;

            // Any iPos outside TemplateIndex, WheelInfo or WheelRTD throws
            // IndexOutOfRangeException, except in the early-return case above.
            UnitDataSnapshot5.WheelSnapshot ret = new UnitDataSnapshot5.WheelSnapshot();
            ret.position = (byte)this.TemplateIndex[iPos].Value;
            // A position counts as valid only when its en field is exactly 1. Invalid positions
            // return the alert limits only.
            ret.valid = (this.WheelInfo[iPos].en == 1) ? true : false;
            ret.hplvl1 = (byte)this.WheelInfo[iPos].hpa1;
            ret.hplvl2 = (byte)this.WheelInfo[iPos].hpa2;
            ret.lplvl1 = (byte)this.WheelInfo[iPos].lpa1;
            ret.lplvl2 = (byte)this.WheelInfo[iPos].lpa2;
            ret.htlvl1 = (byte)this.WheelInfo[iPos].hta1;
            ret.htlvl2 = (byte)this.WheelInfo[iPos].hta2;

            if (ret.valid)
            {
                // The sensor ID is the last four hex digits of sid: "1A2B3C4D" gives 0x3C4D =
                // 15437, and a shorter sid such as "7F" is parsed whole as 127. Non-hex text
                // throws FormatException.
                ret.sensorID = UInt16.Parse(this.WheelInfo[iPos].sid.Substring(Math.Max(0, this.WheelInfo[iPos].sid.Length - 4)), System.Globalization.NumberStyles.HexNumber);
                ret.sensorKey = this.WheelInfo[iPos].sid;
                ret.pressure = this.WheelRTD[iPos].press;
                // A single reading has no range, so maximum and minimum pressure are set to the
                // current value.
                ret.pressureMax = this.WheelRTD[iPos].press;
                ret.pressureMin = this.WheelRTD[iPos].press;
                ret.temperature = this.WheelRTD[iPos].temp;
                // The cold inflation value comes from the current pressure and temperature,
                // combined with the formula and base temperature decoded from ColdConfig.
                ret.cold = DataConv.calcColdInfl(DataConv.decodeColdFormula(this.ColdConfig.Value), (int)ret.pressure, (int)ret.temperature, (int)DataConv.decodeColdBaseTemp(this.ColdConfig.Value));
                // Status bits: 0x80 low battery, 0x01 critical battery, 0x02 RF alert, 0x08 sensor
                // error, 0x04 ASIC error.
                ret.lobatt = ((this.WheelRTD[iPos].status & 0x80) != 0) ? true : false;
                ret.critbatt = ((this.WheelRTD[iPos].status & 0x01) != 0) ? true : false;
                ret.txcount = this.WheelRTD[iPos].txCount;
                ret.age = this.WheelRTD[iPos].elapsed;
                ret.state = this.WheelRTD[iPos].state;
                ret.voltage = this.WheelRTD[iPos].voltage;
                ret.rfalert = ((this.WheelRTD[iPos].status & 0x02) != 0) ? true : false;
                ret.serr = ((this.WheelRTD[iPos].status & 0x08) != 0) ? true : false;
                ret.asicerr = ((this.WheelRTD[iPos].status & 0x04) != 0) ? true : false;

                // Each alert type is a pair of bits turned into a level: 0xC0 gives hpalert 2,
                // 0x80 gives 1, and 0x40 alone gives 0, because the level-2 bit counts only with
                // the alert bit.
                if ((this.WheelRTD[iPos].alerts & 0x80) != 0)
                {
                    if ((this.WheelRTD[iPos].alerts & 0x40) != 0)
                    {
                        ret.hpalert = 2;
                    }
                    else
                    {
                        ret.hpalert = 1;
                    }
                }
                else
                {
                    ret.hpalert = 0;
                }

                // Low pressure uses bit 0x20 for the alert and 0x10 for level 2.
                if ((this.WheelRTD[iPos].alerts & 0x20) != 0)
                {
                    if ((this.WheelRTD[iPos].alerts & 0x10) != 0)
                    {
                        ret.lpalert = 2;
                    }
                    else
                    {
                        ret.lpalert = 1;
                    }
                }
                else
                {
                    ret.lpalert = 0;
                }


                // High temperature uses bit 0x08 for the alert and 0x04 for level 2.
                if ((this.WheelRTD[iPos].alerts & 0x08) != 0)
                {
                    if ((this.WheelRTD[iPos].alerts & 0x04) != 0)
                    {
                        ret.htalert = 2;
                    }
                    else
                    {
                        ret.htalert = 1;
                    }
                }
                else
                {
                    ret.htalert = 0;
                }
            }
            return ret;
        }

    #region static
        //========================================
        public static bool SetSession(Connection c, MessageDefs.TSProxy.SESSION_STATE state, MessageDefs.TSProxy.SESSION_REASON reason)
        {
            // Defaults to disconnecting when the session command fails.
            return SetSession(c, state, reason, true);
        }

        //========================================
        public static bool SetSession(Connection c, MessageDefs.TSProxy.SESSION_STATE state, MessageDefs.TSProxy.SESSION_REASON reason, bool closeOnError)
        {
            // A TSProxy connection handles sessions itself and is the only path that receives
            // reason.
            TSProxy ts = c as TSProxy;

            if (ts == null)
            {
                // The first flag is true for any state but NONE, and the second only for
                // RESTRICTED.
                var cmd = new SetSessionCmd((state != MessageDefs.TSProxy.SESSION_STATE.NONE), (state == MessageDefs.TSProxy.SESSION_STATE.RESTRICTED));
                cmd.DisconnectOnError = closeOnError;
                var rsp = c.sendBlocking(cmd) as GenericRsp;

                if (rsp == null || !rsp.Success)
                {
                    return false;
                }
                else
                {
                    if (state != MessageDefs.TSProxy.SESSION_STATE.NONE)
                    {
                        // After opening a session, the direct path waits 200 ms before returning
                        // success.
                        System.Threading.Thread.Sleep(200);
                    }
                    return true;
                }
            }
            else
            {
                return ts.SetSession(state, reason);
            }
        }

        //========================================
        public static bool GetSession(Connection c, out bool session)
        {
            // session stays false unless the unit answers successfully.
            session = false;

            var cmd = new GetSessionCmd();
            var rsp = c.sendBlocking(cmd) as GetSessionRsp;

            if (rsp == null || !rsp.Success)
            {
                return false;
            }
            else
            {
                session = rsp.Session;
                return true;
            }
        }

        //----------------------------------------
        public static bool DeauthPIN(Connection c)
        {
            // True only when the unit accepts the DEAUTH request.
            var cmd = new PinCodeCmd(0, 0, PinCodeCmd.PIN_MODE.DEAUTH);
            var rsp = c.sendBlocking(cmd) as GenericRsp;
            return (rsp != null && rsp.Success == true);
        }

        //----------------------------------------
        public static bool TryDefaultPIN(Connection c, out bool pinFailed)
        {
            // Tries PIN 0 in normal mode. The return value means "got a response" and pinFailed
            // means "refused".
            var cmd = new PinCodeCmd(0, 0, PinCodeCmd.PIN_MODE.NORMAL);
            var rsp = c.sendBlocking(cmd) as GenericRsp;
            pinFailed = false;

            if (rsp == null)
                return false;
            pinFailed = (rsp.Success != true);
            return true;
        }

        //----------------------------------------
        public static bool PINAuthenticate(Connection c, UInt16 pin, out bool pinFailed)
        {
            // The same PIN fills both PIN arguments. It returns true whenever any response
            // arrives, and a refusal shows only in pinFailed.
            var cmd = new PinCodeCmd((UInt16)pin, (UInt16)pin, PinCodeCmd.PIN_MODE.NORMAL);
            var rsp = c.sendBlocking(cmd) as GenericRsp;
            pinFailed = false;
            if (rsp == null)
                return false;
            pinFailed = (rsp.Success != true);
            return true;
        }

        //----------------------------------------
        public static bool PINBypass(Connection c, out bool pinFailed)
        {
            // Tries a bypass first and returns true at once if it is accepted.
            var cmd = new PinCodeCmd(0, 0, PinCodeCmd.PIN_MODE.BYPASS);
            var rsp = c.sendBlocking(cmd) as GenericRsp;
            pinFailed = false;
            if (rsp == null)
                return false;
            else if (rsp.Success == true)
                return true;
            else
                pinFailed = true;
            // After a refused bypass, the default-PIN attempt decides both results. For example,
            // if the default PIN is accepted, this returns true with pinFailed false.
            return TryDefaultPIN(c, out pinFailed);
        }

        //----------------------------------------
        public static bool PINOverride(Connection c, out bool success)
        {
            var cmd = new PinCodeCmd(0, 0, PinCodeCmd.PIN_MODE.OVERRIDE);
            var rsp = c.sendBlocking(cmd) as GenericRsp;
            // Unlike the other PIN helpers, the out value here means "accepted", and the return
            // value means only "got a response".
            success = (rsp != null && rsp.Success == true);
            return (rsp == null) ? false : true;
        }

        //----------------------------------------
        public static bool PINGet(Connection c, out UInt16 pin)
        {
            pin = 0x0000;

            var cmd = new GetCalCmd((byte)CAL_ID.SER_AUTH_PIN_CODE);
            var rsp = c.sendBlocking(cmd) as GetCalRsp;
            if (rsp != null && rsp.Success)
            {
                byte[] d = rsp.Data;
                // The PIN is the first two data bytes of the SER_AUTH_PIN_CODE item; it stays 0
                // when the read fails.
                pin = DataConv.Byte2Short(ref d, 0);
                return true;
            }
            return false;
        }

        //----------------------------------------
        public static bool GetCal(Connection c, CAL_ID id, out UInt32 value)
        {
            var cmd = new GetCalCmd((byte)id);
            var rsp = c.sendBlocking(cmd) as GetCalRsp;
            // value is 0 on every failure path.
            value = 0;
            if (rsp != null && rsp.Success)
            {
                byte[] d = rsp.Data;

                // The item's size comes from CalibrationTable: one byte is taken as is and two
                // bytes are combined. Any other size returns false even after an accepted
                // response.
                if (UnitProperties.CalibrationTable[(int)id].size == 1)
                    value = (UInt32)d[0];
                else if (UnitProperties.CalibrationTable[(int)id].size == 2)
                    value = (UInt32)DataConv.Byte2Short(ref d, 0);
                else
                    return false;
                return true;
            }
            return false;
        }

        //----------------------------------------
        public static bool SetCal(Connection c, CAL_ID id, UInt32 value, out bool nak)
        {
            nak = false;

            // Values always travel in a four-byte buffer. A size-1 item keeps the low byte, so 300
            // becomes 44. A size-2 item truncates to 16 bits, so 70000 becomes 4464.
            byte[] b = new byte[4];
            if (UnitProperties.CalibrationTable[(int)id].size == 1)
                b[0] = (byte)value;
            else if (UnitProperties.CalibrationTable[(int)id].size == 2)
                DataConv.Short2Byte((UInt16)value, ref b, 0);
            else
                return false;

            var cmd = new SetCalCmd((byte)id, b);
            var rsp = c.sendBlocking(cmd) as GenericRsp;
            if (rsp == null)
            {
                return false;
            }
            else if (!rsp.Success)
            {
                // A refusal returns false with nak set, so callers can tell it apart from a
                // missing response.
                nak = true;
                return false;
            }
            else
            {
                return true;
            }
        }
    #endregion


        //----------------------------------------
        public bool TemplateMatch(UnitProperties props)
        {
            // Compares type, size and index arrays in that order, first by length and then element
            // by element. Any null array on either side throws NullReferenceException.
            if (this.TemplateType.Length != props.TemplateType.Length)
                return false;
            for(int i=0; i<this.TemplateType.Length; i++)
            {
                if (this.TemplateType[i].Value != props.TemplateType[i].Value)
                    return false;
            }
            if (this.TemplateSize.Length != props.TemplateSize.Length)
                return false;
            for (int i = 0; i < this.TemplateSize.Length; i++)
            {
                if (this.TemplateSize[i].Value != props.TemplateSize[i].Value)
                    return false;
            }
            if (this.TemplateIndex.Length != props.TemplateIndex.Length)
                return false;
            for (int i = 0; i < this.TemplateIndex.Length; i++)
            {
                if (this.TemplateIndex[i].Value != props.TemplateIndex[i].Value)
                    return false;
            }
            return true;
        }

        //----------------------------------------
        public void SetTemplate(INT[] ttype, INT[] tsize, INT[] tidx)
        {
            // Every element gets a fresh INT, so the caller's arrays can change later without
            // affecting this object.
            this.TemplateType = new INT[ttype.Length];
            for (int i = 0; i < this.TemplateType.Length; i++)
            {
                this.TemplateType[i] = new INT();
                this.TemplateType[i].Value = ttype[i].Value;
            }
            // TemplateSize takes the length of ttype, so tsize must have at least that many
            // entries, and any extra entries are ignored.
            this.TemplateSize = new INT[ttype.Length];
            for (int i = 0; i < this.TemplateSize.Length; i++)
            {
                this.TemplateSize[i] = new INT();
                this.TemplateSize[i].Value = tsize[i].Value;
            }
            // TemplateIndex follows tidx's own length. TemplateChanged and WheelInfo are not
            // touched here.
            this.TemplateIndex = new INT[tidx.Length];
            for (int i = 0; i < tidx.Length; i++)
            {
                this.TemplateIndex[i] = new INT();
                this.TemplateIndex[i].Value = tidx[i].Value;
            }
        }
    }
}
