// Part of the stand-in for the tyre-pressure monitoring unit: its state and the commands that read
// and write it (identify, settings, template, wheel settings, calibration, clock, sessions, PIN).
// Each Get builds its reply from the state and each Set changes it, so a reload shows the change.
// A refused request gets a NAK of the reply's full length.
using System;
using BelmeLor;

namespace UnitStandIn
{
    public partial class Unit
    {
        // Versions are TMSVersion words: hardware nibble, major nibble, minor byte. Hardware 8 is
        // a second-generation unit (not 4, so the extended target, FMI and UPS reads stay off).
        private const ushort Protocol = 0x2083;
        // The firmware part changes the firmware version when the unit restarts into a new image.
        private ushort firmwareVersion = 0x8412;
        private const ushort BootVersion = 0x8103;
        private const ushort HardwareVersion = 0x8200;
        private const ushort DisplayFirmwareVersion = 0x7105;
        private const ushort DisplayBootVersion = 0x7101;
        private const ushort DisplayHardwareVersion = 0x7100;

        // Positions the unit can hold; the vehicle template area holds 48 position codes.
        private const int MaxWheelPos = 24;
        private const int TemplateArea = 48;

        // The settings of one wheel position.
        private class WheelSetting
        {
            public uint Sid;
            public bool Enabled;
            public bool RFAlert;
            public bool RFRelay;
            public sbyte PTrim;
            public byte Hpa1, Hpa2, Lpa1, Lpa2, Hta1, Hta2;
        }

        // A calibration value: its size in bytes and the protocol level that introduced it.
        private class Calibration
        {
            public readonly int Size;
            public readonly int Level;
            public uint Value;

            public Calibration(int size, int level, uint value)
            {
                Size = size;
                Level = level;
                Value = value;
            }
        }

        private const int CalFmTcpPort = 6;
        private const int CalPin = 9;

        // Identity
        private string name;
        private string bluetoothName;
        private string bluetoothAddress;
        private uint serial;
        private uint displaySerial;
        private byte displayPresent;

        // Clock, kept in UTC: the offset from this machine's clock, and the time zone byte.
        private TimeSpan clockOffset;
        private byte timeZone;

        // Vehicle template: size, format and name per vehicle, and the position codes.
        private readonly byte[] vehicleSize = new byte[3];
        private readonly byte[] vehicleFormat = new byte[3];
        private readonly string[] vehicleName = new string[3];
        private readonly byte[] template = new byte[TemplateArea];
        private readonly WheelSetting[] wheels = new WheelSetting[MaxWheelPos];

        // System limits and defaults of the alert thresholds (pressure and temperature bytes).
        private readonly byte maxHP1 = 200, maxHP2 = 210, minHP1 = 20, minHP2 = 25, defHP1 = 140, defHP2 = 150;
        private readonly byte maxLP1 = 180, maxLP2 = 170, minLP1 = 10, minLP2 = 5, defLP1 = 105, defLP2 = 95;
        private readonly byte maxHT1 = 200, maxHT2 = 220, minHT1 = 80, minHT2 = 90, defHT1 = 150, defHT2 = 170;
        private readonly byte minHiLoPressDiff = 5;

        // General configuration (the config-mega values)
        private bool atmoCompAuto;
        private byte atmosphere;
        private byte atmoCompSupport;
        private byte bluetoothMode;
        private byte auxModule;
        private byte auxFirmware;
        private byte auxMode;
        private byte lcdUserMode;
        private byte lcdContrast;
        private bool coldPressureEnabled;
        private bool pressureAlerts;
        private bool sensorAlerts;
        private bool displayAlertNotify;
        private bool temperatureAlerts;
        private byte relayMode;
        private byte rfAlertTimeout;
        private uint malfCodes;
        private bool upsEnable;
        private byte upsChargeHours;
        private byte upsIgnitionHours;

        // Data-log interval code (0 off, 1..5 = 15, 30, 60, 120, 240 minutes), set by 0x29.
        private byte logIntervalCode;

        private Calibration[] cal;

        // Network
        private byte netInterface;
        private byte netInterfaceSelect;
        private byte regHostType;
        private readonly byte[] regHost = new byte[48];
        private ushort regPort;
        private byte regMode;
        private byte regInterval;
        private string apnName, apnUser, apnPassword;
        private bool apnRoam;
        private byte billDay;
        private byte gprsDataLimit;
        private ushort gprsDataUsage;
        private string netDevUser;
        private DateTime usageResetDate;
        private uint tcpUsage;
        private bool usageAutoClear;
        private byte usageResetDay;
        private byte usageLimit;
        private byte usageLimitExt;
        private readonly byte[] dnsPrimary = new byte[4];
        private readonly byte[] dnsSecondary = new byte[4];
        private readonly byte[] netIP = new byte[4];
        private readonly byte[] netGateway = new byte[4];
        private readonly byte[] netMask = new byte[4];
        private ushort netPort;
        private bool dnsSupported;
        private bool dhcpSupport;
        private bool dhcpEnabled;

        // Session (0 none, 1 restricted, 2 unrestricted) and PIN state of the connected client.
        private byte session;
        private bool pinAuthenticated;

        private void InitState(string unitName, string btName, string btAddress, uint unitSerial)
        {
            name = unitName;
            bluetoothName = btName;
            bluetoothAddress = btAddress;
            serial = unitSerial;
            displaySerial = 0x07000000 | unitSerial;
            displayPresent = 1;

            clockOffset = TimeSpan.Zero;
            timeZone = (byte)(sbyte)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours;

            // A 2-4-4 truck (template 1, codes 0, 3, 4 to 11): ten wheels with sensors.
            byte[] codes = { 0, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
            vehicleSize[0] = (byte)codes.Length;
            vehicleFormat[0] = 1;
            vehicleName[0] = vehicleName[1] = vehicleName[2] = string.Empty;
            Array.Copy(codes, template, codes.Length);
            WheelCount = codes.Length;
            for (int p = 0; p < MaxWheelPos; p++)
            {
                WheelSetting w = new WheelSetting();
                if (p < codes.Length)
                {
                    // Dry-fit 916 MHz sensors (type 0x20), numbered from the serial.
                    w.Sid = 0x200000u | ((unitSerial & 0x3FF) << 6) | (uint)p;
                    w.Enabled = true;
                    w.RFAlert = true;
                }
                w.Hpa1 = defHP1;
                w.Hpa2 = defHP2;
                w.Lpa1 = defLP1;
                w.Lpa2 = defLP2;
                w.Hta1 = defHT1;
                w.Hta2 = defHT2;
                wheels[p] = w;
            }

            atmoCompAuto = true;
            atmosphere = 101;
            // 2: the user may switch the automatic compensation off and set the pressure.
            atmoCompSupport = 2;
            bluetoothMode = 0;
            auxModule = 0;
            auxFirmware = 0;
            auxMode = 0;
            lcdUserMode = 0;
            lcdContrast = 5;
            coldPressureEnabled = false;
            pressureAlerts = true;
            sensorAlerts = true;
            displayAlertNotify = true;
            temperatureAlerts = true;
            relayMode = 0;
            rfAlertTimeout = 15;
            malfCodes = 0;
            upsEnable = false;
            upsChargeHours = 4;
            upsIgnitionHours = 2;
            logIntervalCode = 3;

            // Ids 0..23 at the positions of their ids. Ids above this unit's protocol level are
            // refused.
            cal = new Calibration[]
            {
                new Calibration(1, 0x2000, 30),     // 0 REG_NOMINAL_TIMEOUT
                new Calibration(1, 0x2000, 10),     // 1 REG_LEVEL1_TIMEOUT
                new Calibration(1, 0x2000, 5),      // 2 REG_LEVEL2_TIMEOUT
                new Calibration(1, 0x2000, 10),     // 3 GPS_POS_LOG_INTERVAL
                new Calibration(1, 0x2000, 5),      // 4 DATALOG_PRES_DEVIATION
                new Calibration(1, 0x2000, 5),      // 5 DATALOG_TEMP_DEVIATION
                new Calibration(2, 0x2061, 4000),   // 6 FM_TCP_LISTEN_PORT
                new Calibration(1, 0x2061, 5),      // 7 GPS_STATIONARY_TRESHOLD
                new Calibration(1, 0x2061, 60),     // 8 GPS_MOTION_LOG_INTERVAL
                new Calibration(2, 0x2061, 0),      // 9 SER_AUTH_PIN_CODE (0: no PIN)
                new Calibration(1, 0x2068, 0x09),   // 10 COLD_CONFIG (dry, base 20 C)
                new Calibration(1, 0x2074, 2),      // 11 ALERT_HYST_KPA
                new Calibration(1, 0x2074, 2),      // 12 ALERT_HYST_C
                new Calibration(1, 0x2077, 30),     // 13 GPS_POS_LOG_HEADING
                new Calibration(1, 0x2077, 10),     // 14 GPS_POS_LOG_SPEED
                new Calibration(4, 0x207A, 0),      // 15 BT_NAME_PREFIX
                new Calibration(1, 0x2083, 1),      // 16 PIN_CODE_STRICT
                new Calibration(1, 0x2085, 5),      // 17 GPS_POS_STOP_THRESHOLD
                new Calibration(1, 0x2103, 50),     // 18 RECEIVER_LED_BRIGHTNESS
                new Calibration(1, 0x2109, 0),      // 19 J1939_CAN_ENABLE
                new Calibration(1, 0x2109, 0),      // 20 GPS_IMU_ENABLE
                new Calibration(1, 0x210A, 0),      // 21 UPS_POWER_SAVER
                new Calibration(1, 0x210A, 0),      // 22 FMI_UART_SELECT
                new Calibration(1, 0x210B, 0)       // 23 GNSS_SELECT
            };

            netInterface = 0;
            netInterfaceSelect = 0;
            regHostType = 0;
            regPort = 0;
            regMode = 0;
            regInterval = 0;
            apnName = "internet";
            apnUser = string.Empty;
            apnPassword = string.Empty;
            apnRoam = false;
            billDay = 1;
            gprsDataLimit = 0;
            gprsDataUsage = 0;
            netDevUser = string.Empty;
            usageResetDate = DateTime.UtcNow;
            tcpUsage = 0;
            usageAutoClear = false;
            usageResetDay = 1;
            usageLimit = 0;
            usageLimitExt = 0;
            new byte[] { 192, 168, 1, 1 }.CopyTo(dnsPrimary, 0);
            new byte[] { 192, 168, 1, 50 }.CopyTo(netIP, 0);
            new byte[] { 192, 168, 1, 1 }.CopyTo(netGateway, 0);
            new byte[] { 255, 255, 255, 0 }.CopyTo(netMask, 0);
            netPort = 5000;
            dnsSupported = true;
            dhcpSupport = true;
            dhcpEnabled = true;

            InitLive();
        }

        // A new client starts without a session and unauthenticated.
        private void ClientGone()
        {
            lock (Sync)
            {
                session = 0;
                pinAuthenticated = false;
            }
        }

        /// <summary>
        /// The unit's clock now, in UTC (the handheld shows it with ToLocalTime).
        /// </summary>
        public DateTime Clock
        {
            get
            {
                lock (Sync)
                {
                    return DateTime.UtcNow + clockOffset;
                }
            }
        }

        private void RegisterCore()
        {
            // Reply lengths of the data-log commands, from the library's response classes, for
            // the NAK of a bad frame: GetDatalogParam2Rsp 32, GenericRsp 4, GetDatalogTimeRsp 8.
            nakLength[0x28] = 32;
            nakLength[0x40] = 4;
            nakLength[0x42] = 4;
            nakLength[0x47] = 8;

            Register(0x3A, 4, 6, GetProtocol);
            Register(0x2D, 4, 14, GetTarget);
            Register(0x5F, 25, 4, PinCode);
            Register(0x70, 4, 50, GetConfigMega);
            Register(0x3B, 4, 30, GetSystemStatus);
            Register(0x26, 5, 7, GetUnlockStatus);
            Register(0x60, 4, 8, GetMALFCode);
            Register(0xA8, 4, 9, GetClock);
            Register(0xA9, 9, 4, SetClock);
            Register(0x4F, 4, 36, GetSystemLimits);
            Register(0x97, 9, 8, GetCal);
            Register(0x98, 13, 4, SetCal);
            Register(0x63, 4, 15, GetDisplayParam);
            Register(0x66, 5, 64, GetNetRegParam);
            Register(0x67, 64, 4, SetNetRegParam);
            Register(0x68, 4, 85, GetGPRSParam2);
            Register(0x69, 85, 4, SetGPRSParam2);
            Register(0x90, 4, 50, GetNetDevParam);
            Register(0x91, 10, 4, SetNetDevParam);
            Register(0x6A, 4, 30, GetNetservParam);
            Register(0x6B, 30, 4, SetNetservParam);
            Register(0x49, 6, 100, GetVehicleParam);
            Register(0x4A, 100, 4, SetVehicleParam);
            Register(0x4B, 12, 132, GetWPArray);
            Register(0x4C, 140, 4, SetWPArray);
            Register(0x50, 5, 4, SetSession);
            Register(0x25, 36, 4, SetName);
            Register(0xAB, 5, 4, SetRelay);
            Register(0x5E, 5, 4, SetColdPresEn);
            Register(0x6D, 5, 4, SetRFAlertConfig);
            Register(0x93, 5, 4, SetBluetooth);
            Register(0x94, 5, 4, SetAUXMode);
            Register(0xF4, 13, 4, SetUPS);
            Register(0x29, 6, 4, SetDatalogParam);
            Register(0x6F, 9, 4, SetGlobalAlertEn);
            Register(0x5C, 6, 4, SetAltComp);
            RegisterLive();
        }

        // ---- identify ----

        private byte[] GetProtocol(byte[] req)
        {
            byte[] f = new byte[6];
            PutU16(f, 2, Protocol);
            return Seal(f, req[1], true);
        }

        private byte[] GetTarget(byte[] req)
        {
            byte[] f = new byte[14];
            PutU16(f, 2, firmwareVersion);
            PutU16(f, 4, BootVersion);
            PutU16(f, 6, HardwareVersion);
            PutU32(f, 8, serial);
            return Seal(f, req[1], true);
        }

        // [2..3] old PIN, [11..12] new PIN, [20] mode: 0 normal, 1 set, 2 override, 3 bypass,
        // 4 deauthenticate. Without a PIN (0) every mode but deauthenticate authenticates.
        private byte[] PinCode(byte[] req)
        {
            ushort oldPin = GetU16(req, 2);
            ushort newPin = GetU16(req, 11);
            bool ok;
            lock (Sync)
            {
                ushort pin = (ushort)cal[CalPin].Value;
                switch (req[20])
                {
                    case 0:
                        ok = (pin == 0 || oldPin == pin);
                        break;
                    case 1:
                        ok = (pin == 0 || oldPin == pin || pinAuthenticated);
                        if (ok)
                            cal[CalPin].Value = newPin;
                        break;
                    case 2:
                    case 3:
                        ok = (pin == 0);
                        break;
                    case 4:
                        pinAuthenticated = false;
                        return Reply(req[1], true, null, 4);
                    default:
                        ok = false;
                        break;
                }
                if (ok)
                    pinAuthenticated = true;
            }
            return Reply(req[1], ok, null, 4);
        }

        private byte[] GetConfigMega(byte[] req)
        {
            byte[] f = new byte[50];
            lock (Sync)
            {
                f[2] = atmoCompAuto ? (byte)1 : (byte)0;
                f[3] = atmosphere;
                f[4] = atmoCompSupport;
                f[5] = bluetoothMode;
                // Bit 7 set: no auxiliary module.
                f[6] = (byte)((auxModule == 0 ? 0x80 : 0x00) | (auxMode & 0x7F));
                f[7] = lcdUserMode;
                f[8] = lcdContrast;
                PutText(f, 9, 32, name);
                f[41] = coldPressureEnabled ? (byte)1 : (byte)0;
                f[42] = pressureAlerts ? (byte)1 : (byte)0;
                f[43] = sensorAlerts ? (byte)1 : (byte)0;
                f[44] = displayAlertNotify ? (byte)1 : (byte)0;
                f[45] = relayMode;
                f[46] = rfAlertTimeout;
                f[47] = temperatureAlerts ? (byte)1 : (byte)0;
            }
            return Seal(f, req[1], true);
        }

        // [5] alert summary: 0x80 malfunction, 0x40 a level-2 alert, 0x20 a level-1 alert.
        private byte[] GetSystemStatus(byte[] req)
        {
            byte[] f = new byte[30];
            lock (Sync)
            {
                f[2] = auxModule;
                f[3] = 0;
                f[4] = auxFirmware;
                byte summary = (malfCodes != 0) ? (byte)0x80 : (byte)0x00;
                for (int p = 0; p < WheelCount; p++)
                {
                    byte alerts = Alerts(p, ReadingAt(p));
                    if ((alerts & 0x54) != 0)
                        summary |= 0x40;
                    else if (alerts != 0)
                        summary |= 0x20;
                }
                f[5] = summary;
                f[6] = 0;
                // [15] bit 0 clear: powered from the vehicle, not USB.
                f[15] = 0;
                f[16] = 0;
                PutU32(f, 17, 0);
            }
            return Seal(f, req[1], true);
        }

        // No feature is unlockable on this unit: status 0xFF (not supported) for every feature.
        private byte[] GetUnlockStatus(byte[] req)
        {
            byte[] f = new byte[7];
            f[2] = 0xFF;
            PutU16(f, 3, 0);
            return Seal(f, req[1], true);
        }

        private byte[] GetMALFCode(byte[] req)
        {
            byte[] f = new byte[8];
            lock (Sync)
            {
                PutU32(f, 2, malfCodes);
            }
            return Seal(f, req[1], true);
        }

        private byte[] GetClock(byte[] req)
        {
            byte[] f = new byte[9];
            PutU32(f, 2, DataConv.DateToBinary(Clock));
            lock (Sync)
            {
                f[6] = timeZone;
            }
            return Seal(f, req[1], true);
        }

        // [2..5] the new UTC time (DateToBinary), [6] time zone in hours.
        private byte[] SetClock(byte[] req)
        {
            DateTime time = DataConv.BinaryToDate(GetU32(req, 2));
            if (time == DataConv.NULL_TIME)
                return Reply(req[1], false, null, 4);
            lock (Sync)
            {
                clockOffset = time - DateTime.UtcNow;
                timeZone = req[6];
            }
            return Reply(req[1], true, null, 4);
        }

        private byte[] GetSystemLimits(byte[] req)
        {
            byte[] f = new byte[36];
            f[2] = maxHP1;
            f[3] = maxHP2;
            f[4] = minHP1;
            f[5] = minHP2;
            f[6] = defHP1;
            f[7] = defHP2;
            f[8] = maxLP1;
            f[9] = maxLP2;
            f[10] = minLP1;
            f[11] = minLP2;
            f[12] = defLP1;
            f[13] = defLP2;
            f[14] = maxHT1;
            f[15] = maxHT2;
            f[16] = minHT1;
            f[17] = minHT2;
            f[18] = defHT1;
            f[19] = defHT2;
            f[20] = minHiLoPressDiff;
            return Seal(f, req[1], true);
        }

        // ---- calibration ----

        // The calibration of an id this unit knows, or null.
        private Calibration Cal(byte id)
        {
            return (id < cal.Length && cal[id].Level <= Protocol) ? cal[id] : null;
        }

        // [6] id. Reply [2..5]: the value in its size, big-endian, from [2].
        private byte[] GetCal(byte[] req)
        {
            byte[] f = new byte[8];
            lock (Sync)
            {
                Calibration c = Cal(req[6]);
                if (c == null)
                    return Reply(req[1], false, null, 8);
                if (c.Size == 1)
                    f[2] = (byte)c.Value;
                else if (c.Size == 2)
                    PutU16(f, 2, (int)c.Value);
                else
                    PutU32(f, 2, c.Value);
            }
            return Seal(f, req[1], true);
        }

        // [6] id, [7..10] the value in its size, big-endian, from [7].
        private byte[] SetCal(byte[] req)
        {
            lock (Sync)
            {
                Calibration c = Cal(req[6]);
                if (c == null)
                    return Reply(req[1], false, null, 4);
                if (c.Size == 1)
                    c.Value = req[7];
                else if (c.Size == 2)
                    c.Value = GetU16(req, 7);
                else
                    c.Value = GetU32(req, 7);
            }
            return Reply(req[1], true, null, 4);
        }

        // ---- display ----

        private byte[] GetDisplayParam(byte[] req)
        {
            byte[] f = new byte[15];
            lock (Sync)
            {
                f[2] = displayPresent;
                PutU16(f, 3, DisplayFirmwareVersion);
                PutU16(f, 5, DisplayBootVersion);
                PutU16(f, 7, DisplayHardwareVersion);
                PutU32(f, 9, displaySerial);
            }
            return Seal(f, req[1], true);
        }

        // ---- network ----

        // [3] host type (0 IPv4 at [4..7], 1 name at [4..51]), [52..53] port, [54] mode,
        // [55] interval, [56] interface (0 none), [57] interface select.
        private byte[] GetNetRegParam(byte[] req)
        {
            byte[] f = new byte[64];
            lock (Sync)
            {
                f[3] = regHostType;
                Array.Copy(regHost, 0, f, 4, regHost.Length);
                PutU16(f, 52, regPort);
                f[54] = regMode;
                f[55] = regInterval;
                f[56] = netInterface;
                f[57] = netInterfaceSelect;
            }
            return Seal(f, req[1], true);
        }

        // [3] 1 name / 0 address, [4..51] host, [52..53] port, [54] mode, [55] interval,
        // [56] interface select.
        private byte[] SetNetRegParam(byte[] req)
        {
            lock (Sync)
            {
                regHostType = req[3];
                Array.Copy(req, 4, regHost, 0, regHost.Length);
                regPort = GetU16(req, 52);
                regMode = req[54];
                regInterval = req[55];
                netInterfaceSelect = req[56];
            }
            return Reply(req[1], true, null, 4);
        }

        // [2] APN, [26] user, [50] password (24 bytes each), [74] roam, [75] bill day,
        // [76] data limit, [77..78] data usage.
        private byte[] GetGPRSParam2(byte[] req)
        {
            byte[] f = new byte[85];
            lock (Sync)
            {
                PutText(f, 2, 24, apnName);
                PutText(f, 26, 24, apnUser);
                PutText(f, 50, 24, apnPassword);
                f[74] = apnRoam ? (byte)1 : (byte)0;
                f[75] = billDay;
                f[76] = gprsDataLimit;
                PutU16(f, 77, gprsDataUsage);
            }
            return Seal(f, req[1], true);
        }

        // The layout of the 0x68 reply, with [77] clear usage.
        private byte[] SetGPRSParam2(byte[] req)
        {
            lock (Sync)
            {
                apnName = GetText(req, 2, 24);
                apnUser = GetText(req, 26, 24);
                apnPassword = GetText(req, 50, 24);
                apnRoam = (req[74] != 0);
                billDay = req[75];
                gprsDataLimit = req[76];
                if (req[77] != 0)
                    gprsDataUsage = 0;
            }
            return Reply(req[1], true, null, 4);
        }

        // [2..17] device id, [18..33] user, [34..37] last usage reset (DateToBinary),
        // [40..41] and [47] TCP usage, [42] auto clear, [43] reset day, [44] limit (255: the
        // larger limit, in [46]).
        private byte[] GetNetDevParam(byte[] req)
        {
            byte[] f = new byte[50];
            lock (Sync)
            {
                PutText(f, 2, 16, serial.ToString("X8"));
                PutText(f, 18, 16, netDevUser);
                PutU32(f, 34, DataConv.DateToBinary(usageResetDate));
                PutU16(f, 40, (int)(tcpUsage & 0xFFFF));
                f[42] = usageAutoClear ? (byte)1 : (byte)0;
                f[43] = usageResetDay;
                f[44] = usageLimit;
                f[46] = usageLimitExt;
                f[47] = (byte)(tcpUsage >> 16);
            }
            return Seal(f, req[1], true);
        }

        // [2] clear usage, [3] auto clear, [4] reset day, [5] limit (255: larger), [7] the larger
        // limit's excess.
        private byte[] SetNetDevParam(byte[] req)
        {
            lock (Sync)
            {
                if (req[2] != 0)
                {
                    tcpUsage = 0;
                    usageResetDate = Clock;
                }
                usageAutoClear = (req[3] != 0);
                usageResetDay = req[4];
                usageLimit = req[5];
                usageLimitExt = req[7];
            }
            return Reply(req[1], true, null, 4);
        }

        // [2] DNS1, [6] DNS2, [10] IP, [14..15] port, [16] gateway, [20] mask, [24] DNS supported,
        // [26] DHCP supported, [27] DHCP enabled.
        private byte[] GetNetservParam(byte[] req)
        {
            byte[] f = new byte[30];
            lock (Sync)
            {
                Array.Copy(dnsPrimary, 0, f, 2, 4);
                Array.Copy(dnsSecondary, 0, f, 6, 4);
                Array.Copy(netIP, 0, f, 10, 4);
                PutU16(f, 14, netPort);
                Array.Copy(netGateway, 0, f, 16, 4);
                Array.Copy(netMask, 0, f, 20, 4);
                f[24] = dnsSupported ? (byte)1 : (byte)0;
                f[26] = dhcpSupport ? (byte)1 : (byte)0;
                f[27] = dhcpEnabled ? (byte)1 : (byte)0;
            }
            return Seal(f, req[1], true);
        }

        // The layout of the 0x6A reply, with [27] DHCP enabled.
        private byte[] SetNetservParam(byte[] req)
        {
            lock (Sync)
            {
                Array.Copy(req, 2, dnsPrimary, 0, 4);
                Array.Copy(req, 6, dnsSecondary, 0, 4);
                Array.Copy(req, 10, netIP, 0, 4);
                netPort = GetU16(req, 14);
                Array.Copy(req, 16, netGateway, 0, 4);
                Array.Copy(req, 20, netMask, 0, 4);
                dhcpEnabled = (req[27] != 0);
            }
            return Reply(req[1], true, null, 4);
        }

        // ---- vehicle template and wheel settings ----

        // [2] max positions, [4..6] vehicle sizes, [7..9] formats (1 graphic), [10], [20], [30]
        // names, [40..87] the position code of each template position.
        private byte[] GetVehicleParam(byte[] req)
        {
            byte[] f = new byte[100];
            lock (Sync)
            {
                f[2] = MaxWheelPos;
                for (int v = 0; v < 3; v++)
                {
                    f[4 + v] = vehicleSize[v];
                    f[7 + v] = vehicleFormat[v];
                    PutText(f, 10 + 10 * v, 10, vehicleName[v]);
                }
                Array.Copy(template, 0, f, 40, TemplateArea);
            }
            return Seal(f, req[1], true);
        }

        // The layout of the 0x49 reply. Refused when the vehicles hold no position or more than
        // the unit can. Another layout than the one held starts afresh, as the handheld takes it:
        // every position disabled, without a sensor, at the default thresholds, and the data log
        // erased.
        private byte[] SetVehicleParam(byte[] req)
        {
            if (req[4] == 0 || req[4] + req[5] + req[6] > MaxWheelPos)
                return Reply(req[1], false, null, 4);
            lock (Sync)
            {
                bool changed = false;
                for (int i = 0; i < TemplateArea; i++)
                    changed |= template[i] != req[40 + i];
                for (int v = 0; v < 3; v++)
                    changed |= vehicleSize[v] != req[4 + v] || vehicleFormat[v] != req[7 + v];
                if (changed)
                {
                    for (int p = 0; p < MaxWheelPos; p++)
                    {
                        WheelSetting w = new WheelSetting();
                        w.Hpa1 = defHP1;
                        w.Hpa2 = defHP2;
                        w.Lpa1 = defLP1;
                        w.Lpa2 = defLP2;
                        w.Hta1 = defHT1;
                        w.Hta2 = defHT2;
                        wheels[p] = w;
                    }
                    logCount = 0;
                    logPtr = 0;
                    logGen = Clock;
                }
                for (int v = 0; v < 3; v++)
                {
                    vehicleSize[v] = req[4 + v];
                    vehicleFormat[v] = req[7 + v];
                    vehicleName[v] = GetText(req, 10 + 10 * v, 10);
                }
                Array.Copy(req, 40, template, 0, TemplateArea);
                WheelCount = vehicleSize[0];
            }
            return Reply(req[1], true, null, 4);
        }

        // One 16-byte wheel record: [0] id bits 23-16, [1..2] id bits 15-0, [3] flags (0x80
        // enabled, 0x40 RF alert, 0x20 RF relay), [4] pressure trim, [5..10] hpa1, hpa2, lpa1,
        // lpa2, hta1, hta2.
        private static void PutWheel(byte[] f, int offset, WheelSetting w)
        {
            f[offset] = (byte)(w.Sid >> 16);
            PutU16(f, offset + 1, (int)(w.Sid & 0xFFFF));
            f[offset + 3] = (byte)((w.Enabled ? 0x80 : 0) | (w.RFAlert ? 0x40 : 0) | (w.RFRelay ? 0x20 : 0));
            f[offset + 4] = (byte)w.PTrim;
            f[offset + 5] = w.Hpa1;
            f[offset + 6] = w.Hpa2;
            f[offset + 7] = w.Lpa1;
            f[offset + 8] = w.Lpa2;
            f[offset + 9] = w.Hta1;
            f[offset + 10] = w.Hta2;
        }

        // [2..9] eight positions; the reply holds their records from [2]. 0xFF gives an empty
        // record; a position the unit can't hold is refused.
        private byte[] GetWPArray(byte[] req)
        {
            byte[] f = new byte[132];
            lock (Sync)
            {
                for (int i = 0; i < 8; i++)
                {
                    byte pos = req[2 + i];
                    if (pos == 0xFF)
                        continue;
                    if (pos >= MaxWheelPos)
                        return Reply(req[1], false, null, 132);
                    PutWheel(f, 2 + 16 * i, wheels[pos]);
                }
            }
            return Seal(f, req[1], true);
        }

        // [2..9] eight positions (0xFF unused), from [10] their records in the 0x4B layout.
        // Refused as a whole when a position is one the unit can't hold.
        private byte[] SetWPArray(byte[] req)
        {
            for (int i = 0; i < 8; i++)
            {
                if (req[2 + i] != 0xFF && req[2 + i] >= MaxWheelPos)
                    return Reply(req[1], false, null, 4);
            }
            lock (Sync)
            {
                for (int i = 0; i < 8; i++)
                {
                    byte pos = req[2 + i];
                    if (pos == 0xFF)
                        continue;
                    int r = 10 + 16 * i;
                    WheelSetting w = wheels[pos];
                    w.Sid = ((uint)req[r] << 16) | GetU16(req, r + 1);
                    w.Enabled = (req[r + 3] & 0x80) != 0;
                    w.RFAlert = (req[r + 3] & 0x40) != 0;
                    w.RFRelay = (req[r + 3] & 0x20) != 0;
                    w.PTrim = (sbyte)req[r + 4];
                    w.Hpa1 = req[r + 5];
                    w.Hpa2 = req[r + 6];
                    w.Lpa1 = req[r + 7];
                    w.Lpa2 = req[r + 8];
                    w.Hta1 = req[r + 9];
                    w.Hta2 = req[r + 10];
                }
            }
            return Reply(req[1], true, null, 4);
        }

        // ---- sessions and general settings ----

        // [2] 0 none, 1 restricted, 2 unrestricted. A unit with a PIN refuses a session to a
        // client that has not given it.
        private byte[] SetSession(byte[] req)
        {
            lock (Sync)
            {
                if (req[2] > 2 || (req[2] != 0 && cal[CalPin].Value != 0 && !pinAuthenticated))
                    return Reply(req[1], false, null, 4);
                session = req[2];
            }
            return Reply(req[1], true, null, 4);
        }

        // [2..33] the name and its NUL; a name without one is refused.
        private byte[] SetName(byte[] req)
        {
            string text = GetText(req, 2, 32);
            if (text.Length > 31)
                return Reply(req[1], false, null, 4);
            lock (Sync)
            {
                name = text;
            }
            return Reply(req[1], true, null, 4);
        }

        // [2] relay mode 0..3.
        private byte[] SetRelay(byte[] req)
        {
            if (req[2] > 3)
                return Reply(req[1], false, null, 4);
            lock (Sync)
            {
                relayMode = req[2];
            }
            return Reply(req[1], true, null, 4);
        }

        private byte[] SetColdPresEn(byte[] req)
        {
            lock (Sync)
            {
                coldPressureEnabled = (req[2] != 0);
            }
            return Reply(req[1], true, null, 4);
        }

        // [2] RF alert timeout in minutes.
        private byte[] SetRFAlertConfig(byte[] req)
        {
            lock (Sync)
            {
                rfAlertTimeout = req[2];
            }
            return Reply(req[1], true, null, 4);
        }

        private byte[] SetBluetooth(byte[] req)
        {
            lock (Sync)
            {
                bluetoothMode = req[2];
            }
            return Reply(req[1], true, null, 4);
        }

        private byte[] SetAUXMode(byte[] req)
        {
            lock (Sync)
            {
                auxMode = (byte)(req[2] & 0x7F);
            }
            return Reply(req[1], true, null, 4);
        }

        // [2] 100 enable (param 0/1), 1 charge timeout hours, 2 ignition timeout hours, 123 reset;
        // [3] param.
        private byte[] SetUPS(byte[] req)
        {
            lock (Sync)
            {
                switch (req[2])
                {
                    case 100:
                        upsEnable = (req[3] != 0);
                        break;
                    case 1:
                        upsChargeHours = req[3];
                        break;
                    case 2:
                        upsIgnitionHours = req[3];
                        break;
                    case 123:
                        break;
                    default:
                        return Reply(req[1], false, null, 4);
                }
            }
            return Reply(req[1], true, null, 4);
        }

        // [2] interval code 0 (off) or 1..5, [3] clear the log. The library never sets the clear flag; the
        // log itself is kept by UnitLog.cs.
        private byte[] SetDatalogParam(byte[] req)
        {
            if (req[2] > 5)
                return Reply(req[1], false, null, 4);
            lock (Sync)
            {
                logIntervalCode = req[2];
            }
            return Reply(req[1], true, null, 4);
        }

        // [2] pressure alerts, [3] sensor alerts, [4] display notifications, [5] temperature
        // alerts.
        private byte[] SetGlobalAlertEn(byte[] req)
        {
            lock (Sync)
            {
                pressureAlerts = (req[2] != 0);
                sensorAlerts = (req[3] != 0);
                displayAlertNotify = (req[4] != 0);
                temperatureAlerts = (req[5] != 0);
            }
            return Reply(req[1], true, null, 4);
        }

        // [2] automatic, [3] atmosphere.
        private byte[] SetAltComp(byte[] req)
        {
            lock (Sync)
            {
                atmoCompAuto = (req[2] != 0);
                atmosphere = req[3];
            }
            return Reply(req[1], true, null, 4);
        }
    }
}
