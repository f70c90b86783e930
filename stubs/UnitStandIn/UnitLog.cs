// Part of the stand-in for the tyre-pressure monitoring unit: its data log.
// Every logging interval the unit writes one 16-byte record per template position into a ring of
// LogMax records, from the highest and lowest pressure and the highest temperature it read there since
// the last record. It describes the ring (GetDatalogParam2 0x28), finds the record of a time
// (GetDatalogTimestamp 0x47) and streams records in packets after a log download (LogDownload2 0x40)
// until the last packet, an abort (0x42), any other request or the end of the connection.
// Records are written every LogIntervalSeconds (--log-interval) from start-up on; once the interval
// setting is changed (0x29), every interval that setting names, none while it is off.
using System;
using System.Diagnostics;
using System.Threading;
using BelmeLor;

namespace UnitStandIn
{
    public partial class Unit
    {
        private const int LogSize = 16;
        private const uint LogMax = 4096;
        private const byte LogsPerPacket = 8;
        // 0: a packet ends in the 16-bit sum of its bytes, otherwise in their CRC.
        private const byte LogPacketCRC = 0;

        // Flag word of a sensor record (bytes 9-10). Both record types carry a binary time stamp;
        // the first says the low limit is a cold-pressure one, the second that it is a plain minimum.
        private const ushort LogTypeCold = 0x8000;
        private const ushort LogTypeMin = 0xC000;
        private const ushort LogSensorEnabled = 0x1000;
        private const ushort LogMaxTempAlert = 0x0400;
        private const ushort LogMinPresAlert = 0x0200;
        private const ushort LogMaxPresAlert = 0x0100;
        private const ushort LogPresAlertEn = 0x80;
        private const ushort LogTempAlertEn = 0x40;
        private const ushort LogPowerCycle = 0x20;
        private const ushort LogIgnition = 0x10;
        private const ushort LogValid = 0x02;

        // The ring: logCount records stored, logPtr the slot the next one goes to. logGen is when
        // this log was started.
        private byte[] logRing = new byte[LogMax * LogSize];
        private uint logCount;
        private uint logPtr;
        private DateTime logGen;
        private bool logPowerCycle = true;

        // Seconds between records, and the interval setting they were taken from.
        private int logPeriod;
        private byte logPeriodCode;

        // Highs and lows per template position since the last record (null: none taken yet).
        private byte[] logMaxP;
        private byte[] logMinP;
        private byte[] logMaxT;
        // Seconds since power-up, and when the next records are due.
        private readonly Stopwatch logSince = Stopwatch.StartNew();
        private double logDue;
        private Timer logTimer;

        private Thread logStream;
        private volatile bool logStop;

        partial void RegisterLog()
        {
            lock (Sync)
            {
                logGen = Clock;
                logPeriod = LogIntervalSeconds;
                logPeriodCode = logIntervalCode;
            }

            RequestLength[0x28] = 4;
            Handlers[0x28] = GetDatalogParam2;
            RequestLength[0x40] = 14;
            Handlers[0x40] = LogDownload2;
            RequestLength[0x42] = 4;
            Handlers[0x42] = AbortLogDownload;
            RequestLength[0x47] = 8;
            Handlers[0x47] = GetDatalogTimestamp;

            logTimer = new Timer(LogTick, null, 0, 1000);
        }

        // Once a second: takes the readings into the highs and lows, and writes the records when the
        // interval is over. The first records are written at power-up.
        private void LogTick(object state)
        {
            lock (Sync)
            {
                if (logIntervalCode != logPeriodCode)
                {
                    logPeriodCode = logIntervalCode;
                    int period = DataConv.IntervalD2H(logPeriodCode) * 60;
                    logDue += period - logPeriod;
                    logPeriod = period;
                }

                if (logMaxP == null || logMaxP.Length != WheelCount)
                {
                    logMaxP = new byte[WheelCount];
                    logMinP = new byte[WheelCount];
                    logMaxT = new byte[WheelCount];
                    for (int p = 0; p < WheelCount; p++)
                    {
                        logMaxP[p] = logMinP[p] = Pressure(p);
                        logMaxT[p] = Temperature(p);
                    }
                }

                for (int p = 0; p < WheelCount; p++)
                {
                    byte pressure = Pressure(p);
                    byte temperature = Temperature(p);
                    if (pressure > logMaxP[p])
                        logMaxP[p] = pressure;
                    if (pressure < logMinP[p])
                        logMinP[p] = pressure;
                    if (temperature > logMaxT[p])
                        logMaxT[p] = temperature;
                }

                // Records keep to their schedule; one more than an interval late starts it anew.
                double now = logSince.Elapsed.TotalSeconds;
                if (now < logDue || logPeriod == 0)
                    return;

                LogWrite();
                logDue = (now < logDue + logPeriod) ? logDue + logPeriod : now + logPeriod;
                logMaxP = null;
            }
        }

        // One sensor record per template position, all with the same time stamp:
        // [0..1] sensor id (low 16 bits), [2] position, [3] highest pressure, [4] lowest pressure,
        // [5] highest temperature, [6] high-pressure limit, [7] low-pressure limit, [8] temperature
        // limit, [9..10] flags, [11..14] time (DateToBinary), [15] XOR of [0..14] seeded 0xA5.
        // The caller holds Sync.
        private void LogWrite()
        {
            uint stamp = DataConv.DateToBinary(Clock);
            ushort common = (ushort)((coldPressureEnabled ? LogTypeCold : LogTypeMin) | LogIgnition
                | (pressureAlerts ? LogPresAlertEn : 0) | (temperatureAlerts ? LogTempAlertEn : 0)
                | (logPowerCycle ? LogPowerCycle : 0));

            for (int p = 0; p < logMaxP.Length; p++)
            {
                WheelSetting w = wheels[p];
                ushort flags = common;
                if (w.Enabled && w.Sid != 0)
                {
                    flags |= LogSensorEnabled | LogValid;
                    if (pressureAlerts && logMaxP[p] > w.Hpa1)
                        flags |= LogMaxPresAlert;
                    if (pressureAlerts && logMinP[p] < w.Lpa1)
                        flags |= LogMinPresAlert;
                    if (temperatureAlerts && logMaxT[p] > w.Hta1)
                        flags |= LogMaxTempAlert;
                }

                int o = (int)logPtr * LogSize;
                DataConv.Short2Byte((ushort)w.Sid, ref logRing, o);
                logRing[o + 2] = (byte)p;
                logRing[o + 3] = logMaxP[p];
                logRing[o + 4] = logMinP[p];
                logRing[o + 5] = logMaxT[p];
                logRing[o + 6] = w.Hpa1;
                logRing[o + 7] = w.Lpa1;
                logRing[o + 8] = w.Hta1;
                DataConv.Short2Byte(flags, ref logRing, o + 9);
                DataConv.Long2Byte(stamp, ref logRing, o + 11);
                logRing[o + 15] = DataConv.calcCheckSum8(ref logRing, o, 15, 0xA5);

                logPtr = (logPtr + 1) % LogMax;
                if (logCount < LogMax)
                    logCount++;
            }
            logPowerCycle = false;
        }

        // The slot of the oldest record. The caller holds Sync.
        private uint LogOldest
        {
            get { return logCount < LogMax ? 0 : logPtr; }
        }

        private DateTime LogTime(uint index)
        {
            return DataConv.BinaryToDate(DataConv.Byte2Long(ref logRing, (int)index * LogSize + 11));
        }

        // Times on the wire: binary from protocol 0x202A on, RTC BCD before.
        private uint LogStamp(DateTime time)
        {
            return Protocol >= 0x202A ? DataConv.DateToBinary(time) : DataConv.RTCH2D(time);
        }

        // [2..5] count, [6..9] ring size, [10..13] write slot, [14..17] oldest and [18..21] newest
        // time, [22] interval setting, [23] records per packet, [24] packet CRC flag, [25..28] when
        // the log was started.
        private byte[] GetDatalogParam2(byte[] req)
        {
            byte[] f = new byte[32];
            lock (Sync)
            {
                DataConv.Long2Byte(logCount, ref f, 2);
                DataConv.Long2Byte(LogMax, ref f, 6);
                DataConv.Long2Byte(logPtr, ref f, 10);
                if (logCount > 0)
                {
                    DataConv.Long2Byte(LogStamp(LogTime(LogOldest)), ref f, 14);
                    DataConv.Long2Byte(LogStamp(LogTime((logPtr + LogMax - 1) % LogMax)), ref f, 18);
                }
                f[22] = logIntervalCode;
                f[23] = LogsPerPacket;
                f[24] = LogPacketCRC;
                DataConv.Long2Byte(DataConv.DateToBinary(logGen), ref f, 25);
            }
            return Seal(f, req[1], true);
        }

        // [2..5] a time. The reply's [2..5] is the slot of the oldest record stamped at or after
        // it, 0xFFFFFFFF when there is none.
        private byte[] GetDatalogTimestamp(byte[] req)
        {
            uint t = DataConv.Byte2Long(ref req, 2);
            DateTime when = DataConv.NULL_TIME;
            try
            {
                when = Protocol >= 0x202A ? DataConv.BinaryToDate(t) : DataConv.RTCD2H(t);
            }
            catch (ArgumentException)
            {
            }
            if (when == DataConv.NULL_TIME)
                return Reply(req[1], false, null, 8);

            byte[] f = new byte[8];
            uint found = 0xFFFFFFFF;
            lock (Sync)
            {
                for (uint n = 0; n < logCount; n++)
                {
                    uint i = (LogOldest + n) % LogMax;
                    if (LogTime(i) >= when)
                    {
                        found = i;
                        break;
                    }
                }
            }
            DataConv.Long2Byte(found, ref f, 2);
            return Seal(f, req[1], true);
        }

        // [2..5] first and [6..9] last slot, inclusive and across the end of the ring, [10] bit 7
        // suppress event, [11] milliseconds between packets. Refused unless every slot in the range
        // holds a record. The ACK goes out before the first packet.
        private byte[] LogDownload2(byte[] req)
        {
            uint first = DataConv.Byte2Long(ref req, 2);
            uint last = DataConv.Byte2Long(ref req, 6);
            int delay = req[11];

            LogStopStream();

            uint n;
            lock (Sync)
            {
                bool stored = logCount > 0 && first < LogMax && last < LogMax
                    && (logCount == LogMax || (first <= last && last < logPtr));
                if (!stored)
                    return Reply(req[1], false, null, 4);
                n = (first <= last ? last - first : LogMax - first + last) + 1;
            }

            int frames = Volatile.Read(ref FramesReceived);
            Send(Reply(req[1], true, null, 4));
            logStop = false;
            logStream = new Thread(() => LogSendPackets(first, n, delay, frames));
            logStream.IsBackground = true;
            logStream.Start();
            return null;
        }

        private byte[] AbortLogDownload(byte[] req)
        {
            LogStopStream();
            return Reply(req[1], true, null, 4);
        }

        private void LogStopStream()
        {
            logStop = true;
            if (logStream != null)
                logStream.Join();
            logStream = null;
        }

        // Packets of 5 + LogsPerPacket * 16 bytes: [0] 0x40, [1..2] packet number from 0, the
        // records from [3] (the last packet filled up with zeros), and the sum or CRC of all that.
        private void LogSendPackets(uint first, uint n, int delay, int frames)
        {
            int length = 5 + LogsPerPacket * LogSize;
            uint sent = 0;
            for (ushort packet = 0; sent < n; packet++)
            {
                if (logStop || !Connected || Volatile.Read(ref FramesReceived) != frames)
                    return;

                byte[] f = new byte[length];
                f[0] = 0x40;
                DataConv.Short2Byte(packet, ref f, 1);
                lock (Sync)
                {
                    for (int r = 0; r < LogsPerPacket && sent < n; r++, sent++)
                        Array.Copy(logRing, (int)((first + sent) % LogMax) * LogSize, f, 3 + r * LogSize, LogSize);
                }
                ushort check = (LogPacketCRC == 0) ? DataConv.calcCheckSum16(ref f, 0, length - 2, 0) : DataConv.calcCRC(ref f, 0, length - 2, 0xFFFF);
                DataConv.Short2Byte(check, ref f, length - 2);
                Send(f);

                if (sent < n)
                    Thread.Sleep(delay);
            }
        }
    }
}
