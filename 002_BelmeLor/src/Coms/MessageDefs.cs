/*
 * Holds the byte codes of the serial command protocol as compile-time constants. These cover frame
 * source and status identifiers, top-level command ids, and nested classes that group Gen3, Gen4,
 * boot-loader and TS proxy codes along with the proxy's result, session-reason and session-state
 * enumerations. Request builders such as GetSectionCRCCmd put id_SOURCE_COMMAND in byte 0 and a
 * command id in byte 1. Response classes accept 0x81 or 0x82 in byte 0, the values of
 * id_TARGET_ACK and id_TARGET_NAK. Because these are const, their values are compiled into
 * callers, so changing one takes effect in another assembly only when that assembly is rebuilt.
 */
namespace BelmeLor.Coms
{
    public class MessageDefs
    {
        // source IDs
        public const byte id_SOURCE_NAK = 0xE0;
        public const byte id_SOURCE_ACK = 0xE1;
        /// <summary>
        /// GetGPRSParam2Cmd, SetSessionCmd and the other request builders write this value into
        /// byte 0 of their frames.
        /// </summary>
        public const byte id_SOURCE_COMMAND = 0x17;

        // target IDs
        public const byte id_TARGET_FAIL = 0x80;
        /// <summary>
        /// GetGPRSParam2Rsp and GetNetDevParamRsp parse fields only for 0x81, and treat 0x82 as a
        /// valid reply with success false.
        /// </summary>
        public const byte id_TARGET_ACK = 0x81;
        public const byte id_TARGET_NAK = 0x82;
        public const byte id_TARGET_CMD = 0x18;

        /// <summary>
        /// 'P' and 'Q' are 0x50 and 0x51, so 'P' shares its byte with cmd_SET_SESSION.
        /// </summary>
        public const byte cmd_START_STRING = (byte)'P';
        public const byte cmd_END_STRING = (byte)'Q';

        /// <summary>
        /// Top-level command ids, mostly in get/set pairs where set is get plus one, for example
        /// 0x22 and 0x23.
        /// </summary>
        public const byte cmd_GET_ATMOSPHERE = 0x22;
        public const byte cmd_SET_ATMOSPHERE = 0x23;
        public const byte cmd_LOG_DOWNLOAD = 0x40;
        public const byte cmd_ABORT_LOG_DOWNLOAD = 0x42;
        public const byte cmd_GET_UNLOCKSTATUS = 0x26;
        public const byte cmd_SET_UNLOCKSTATUS = 0x27;
        public const byte cmd_GET_DIRTY = 0x2C;
        /// <summary>
        /// cmd_GET_DIRTY and cmd_CLEAR_DIRTY have the same value, so a switch over command bytes
        /// can hold only one of them as a case label.
        /// </summary>
        public const byte cmd_CLEAR_DIRTY = 0x2C;
        public const byte cmd_GET_TARGETPARAM = 0x2D;
        /// <summary>
        /// 0x29 is also the value of cmd_SET_DATALOG_PARAM.
        /// </summary>
        public const byte cmd_GET_SYSPARAM = 0x29;

        public const byte cmd_GET_NAME = 0x24;
        public const byte cmd_SET_NAME = 0x25;
        public const byte cmd_GET_RTC = 0xA8;
        public const byte cmd_SET_RTC = 0xA9;
        public const byte cmd_GET_DATALOG_PARAM = 0x28;
        public const byte cmd_SET_DATALOG_PARAM = 0x29;
        public const byte cmd_GET_GPDATA32 = 0x3E;
        public const byte cmd_SET_GPDATA32 = 0x3F;
        public const byte cmd_GET_DISPLAY_MODE = 0x3C;
        public const byte cmd_SET_DISPLAY_MODE = 0x3D;
        public const byte cmd_GET_USER_MODE = 0x20;
        public const byte cmd_SET_USER_MODE = 0x21;
        public const byte cmd_GET_DISPLAY_ALERT_NOTIFY = 0x78;
        public const byte cmd_SET_DISPLAY_ALERT_NOTIFY = 0x79;
        public const byte cmd_GET_DISPLAY_PARAM = 0x63;
        public const byte cmd_GET_NETREGPARAM = 0x66;
        public const byte cmd_SET_NETREGPARAM = 0x67;
        /// <summary>
        /// 0x68 is repeated as Gen3.cmd_GET_GPRS_PARAM, the id GetGPRSParam2Cmd sends.
        /// </summary>
        public const byte cmd_GET_GPRSPARAM = 0x68;
        public const byte cmd_SET_GPRSPARAM = 0x69;
        public const byte cmd_GET_NETSERVPARAM = 0x6A;
        public const byte cmd_SET_NETSERVPARAM = 0x6B;
        public const byte cmd_GET_NETDEVPARAM = 0x90;
        public const byte cmd_SET_NETDEVPARAM = 0x91;
        public const byte cmd_GET_IMSI = 0x71;
        public const byte cmd_GET_WPMEGA = 0x74;
        public const byte cmd_SET_WPMEGA = 0x75;
        public const byte cmd_GET_TEMPLATE = 0x76;
        /// <summary>
        /// The template pair does not follow the set-is-get-plus-one pattern: 0x76 versus 0x73.
        /// </summary>
        public const byte cmd_SET_TEMPLATE = 0x73;
        public const byte cmd_RF_SIM = 6;
        public const byte cmd_RF_SIM2 = 7;
        public const byte cmd_TARGET_OVERRIDE = 0xE5;
        public const byte cmd_GET_WHEEL_GLOBAL_PARAM = 0x34;
        public const byte cmd_SET_WHEEL_GLOBAL_PARAM = 0x35;
        public const byte cmd_GET_WP_GLOBAL_PARAM_EXT = 0x56;
        public const byte cmd_GET_RTDATA = 0x36;
        public const byte cmd_GET_RTDATA2 = 0x48;
        public const byte cmd_GET_EVENTLOG_PARAM = 0x46;
        public const byte cmd_GET_SYSTEM_STATUS = 0x3B;
        public const byte cmd_GET_RELAYPARAM = 0xAA;
        /// <summary>
        /// 0xAB here and Gen3.cmd_SET_RELAY_MODE are the same byte, so SetRelayCmd and
        /// SetRelayModeCmd produce the same command id and differ only in how their mode byte is
        /// supplied.
        /// </summary>
        public const byte cmd_SET_RELAYPARAM = 0xAB;

        public const byte cmd_DOWNLOAD_EVENTLOG = 0x41;
        public const byte cmd_SET_SESSION = 0x50;
        public const byte cmd_GET_SESSION = 0x58;
        public const byte cmd_NET_REGISTER = 0x9D;
        public const byte cmd_NET_CONNECT = 0x9E;
        public const byte cmd_NET_REGISTER2 = 0x9F;
        public const byte cmd_NET_REGISTER2ACK = 0x87;
        public const byte cmd_NET_KEEPALIVE = 0xA5;
        public const byte cmd_GET_PROTOCOL_VER = 0x3A;
        public const byte cmd_GET_MOTION = 0x30;
        public const byte cmd_SET_MOTION = 0x31;
        /// <summary>
        /// Same value as cmd_SET_SESSION, the id SetSessionCmd uses.
        /// </summary>
        public const byte cmd_START_STOP_SESSION = 0x50;
        public const byte cmd_WRITE_BIN_IMAGE = 0xA0;
        public const byte cmd_READ_BIN_IMAGE = 0xA1;
        public const byte cmd_CMD_BIN_IMAGE = 0xA2;
        /// <summary>
        /// Id used by GetSectionCRCCmd for its 16-byte request.
        /// </summary>
        public const byte cmd_GET_SECTION_CRC = 0xA3;
        public const byte cmd_RESET_REQUEST = 5;


        /// <summary>
        /// Codes reached through the nested name, for example MessageDefs.Gen3.cmd_GET_MALF_CODE;
        /// some repeat top-level values, such as cmd_GET_DATALOG_PARAM at 0x28.
        /// </summary>
        public class Gen3
        {
            public const byte cmd_GET_CONFIG_MEGA = 0x70;
            public const byte cmd_SET_ALT_COMP = 0x5C;
            public const byte cmd_SET_CONTRAST_LEVEL = 0x2F;
            public const byte cmd_SET_COLD_PRES_EN = 0x5E;
            public const byte cmd_SET_GLOBAL_ALERT_EN = 0x6F;
            public const byte cmd_SET_RELAY_MODE = 0xAB;

            public const byte cmd_SET_RFALERT_CFG = 0x6D;

            /// <summary>
            /// Same 0x6D as cmd_SET_RFALERT_CFG, so either name yields the same byte.
            /// </summary>
            public const byte cmd_SET_RFALERT_CONFIG = 0x6D;
            public const byte cmd_PIN_CODE = 0x5F;
            public const byte cmd_GET_SYSTEM_LIMITS = 0x4F;
            public const byte cmd_GET_DATALOG_PARAM = 0x28;
            public const byte cmd_GET_VEH_PARAM = 0x49;
            public const byte cmd_GET_GPRS_PARAM = 0x68;
            public const byte cmd_GET_WPOS_ARRAY = 0x4B;
            public const byte cmd_GET_SENSOR_DATA = 0x1E;



            public const byte cmd_SET_VEHICLE_PARAM = 0x4A;
            public const byte cmd_SET_WPOS_ARRAY = 0x4C;

            public const byte cmd_GET_DATALOG_TIMESTAMP = 0x47;
            public const byte cmd_SET_RF_PASS_THRU = 0x5B;
            public const byte cmd_SET_RF_PASS_THRU2 = 0x96;
            public const byte cmd_RF_PASS_THRU_STUB = 0x44;
            public const byte cmd_GET_GPS_PARAM = 0x9A;
            public const byte cmd_GET_GPS_SAT = 0xA4;
            public const byte cmd_GET_CONN_STATUS = 0x99;
            public const byte cmd_SET_AUX_UART_MODE = 0x94;
            public const byte cmd_SET_BTOOTH_PARAM = 0x93;
            public const byte cmd_GET_BTOOTH_PARAM = 0x6C;
            /// <summary>
            /// 0x8C also appears as TSProxy.PROXY_REQUEST.
            /// </summary>
            public const byte cmd_GET_NET_STATUS = 0x8C;
            public const byte cmd_INJECT_CLIENT_EVENT = 0x88;
            public const byte cmd_RESTORE_DEFAULTS = 0x8F;
            public const byte cmd_GET_GP_CAL = 0x97;
            public const byte cmd_SET_GP_CAL = 0x98;
            public const byte cmd_GET_GSMPARAMEXT = 0x8A;
            public const byte cmd_SET_GSMPARAMEXT = 0x8B;

            public const byte cmd_GET_MALF_CODE = 0x60;
            public const byte cmd_CLR_MALF_CODE = 0x61;

            public const byte cmd_START_HW_TEST = 0xDF;
            public const byte cmd_GET_HW_TEST_RESULT = 0xDE;
        };

        public class Gen4
        {
            public const byte cmd_GET_TARGETPARAM_EXT = 0xE9;
            public const byte cmd_GET_FMI = 0xED;
            public const byte cmd_SET_FMI = 0xEE;

            public const byte cmd_GET_UPS = 0xF3;
            public const byte cmd_SET_UPS = 0xF4;
        };

        public class Boot
        {
            public const byte cmd_STAY_IN_TARGET = 0x7A;
            public const byte cmd_TARGET_PARAMS = 0x7B;
            public const byte cmd_FLASH_REQUEST = 3;
        }

        /// <summary>
        /// Constants for requests handled by the TS proxy: frame ids, numbered sub-commands, and
        /// enums for override targets, results and sessions.
        /// </summary>
        public class TSProxy
        {
            /// <summary>
            /// Values are 0, 1 and 2 in declaration order, stored as ushort.
            /// </summary>
            public enum EP_OVERRIDE_INDEX : ushort
            {
                FORCE_EPCLOSE,
                FORCE_EPRXTXCLEAR,
                FORCE_CLIENTCLOSE
            };

            public const byte PROXY_REQUEST = 0x8C;
            /// <summary>
            /// 0x69 is also the value of cmd_SET_GPRSPARAM.
            /// </summary>
            public const byte PROXY_RESPONSE = 0x69;

            public const byte CMD_GETPROXYVER = 0;
            public const byte CMD_SETUPNETTUNNEL = 1;
            public const byte CMD_SETSESSION = 2;
            public const byte CMD_CMDFORWARD = 3;
            public const byte CMD_SETPKTFILTER = 4;
            public const byte CMD_CLRPKTFILTER = 5;
            public const byte CMD_GETTUNNELSTATE = 6;
            public const byte CMD_UPDATECHANNELSTATE = 7;
            public const byte CMD_GETNETENDPOINTLIST = 8;
            public const byte CMD_GETNETENDPOINTSTATE = 9;
            public const byte CMD_GETLINKLIST = 10;
            public const byte CMD_GETLINKSTATE = 11;
            public const byte CMD_SETPROXYOVERRIDE = 12;
            public const byte CMD_GETFILTERLIST = 13;
            public const byte CMD_SETUPBTTUNNEL = 14;
            public const byte CMD_GETBTENDPOINTLIST = 15;
            public const byte CMD_GETBTENDPOINTSTATE = 16;
            /// <summary>
            /// Sub-command numbers run from 0 to 16 and then jump to 22; 17 to 21 have no constant
            /// in this class.
            /// </summary>
            public const byte CMD_SETUPNETTUNNEL2 = 22;


            /// <summary>
            /// PENDING and SUCCESS count up from 0 and failure codes count down from 255, so values
            /// 2 to 247 match no member.
            /// </summary>
            public enum RESULT
            {
                PENDING = 0,
                SUCCESS = 1,
                FAILED = 255,
                BADPARAMS = 254,
                OFFLINE = 253,
                TIMEOUT = 252,
                BUSY = 251,
                ALREADYDONE = 250,
                NET_TUNNEL_DEAUTHORISED = 249,
                SESSION_INACTIVE = 248
            };

            /// <summary>
            /// Reason codes are numbered 0 to 11 without gaps.
            /// </summary>
            public enum SESSION_REASON
            {
                NONE = 0,
                DATALOG_SYNC = 1,
                EVENTLOG_SYNC = 2,
                SETTING_UPDATE = 3,
                SENSOR_TRACKER = 4,
                FIRMWARE_UPDATE = 5,
                ADMIN_OVERRIDE = 6,
                RS232 = 7,
                USB = 8,
                BLUETOOTH = 9,
                SENSOR_BUDDY = 10,
                INFLATOR = 11
            };

            /// <summary>
            /// Values are not in declaration order: RESTRICTED is 2 and RESTRICTEDSTICKY is 3,
            /// listed after UNRESTRICTED_EXCLUSIVE at 100. Casting an int outside 0 to 3 and 100
            /// yields an unnamed value rather than an error.
            /// </summary>
            public enum SESSION_STATE
            {
                NONE = 0,
                UNRESTRICTED = 1,
                UNRESTRICTED_EXCLUSIVE = 100,
                RESTRICTED = 2,
                RESTRICTEDSTICKY = 3
            };

        }
    }
}
