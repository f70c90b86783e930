// Part of the stand-in for the tyre-pressure monitoring unit: the live sensor readings (0x1E),
// computed from the time since start, the general-purpose block (0x3E, 0x3F) and injected client
// events (0x88).
// Each wheel with an enabled sensor transmits every 3 to 6 seconds; a reading is the one of its
// last transmission. Pressures swing slowly around 120 (720 kPa; 125 on the first two positions)
// and temperatures warm from 25 C towards 35 C. Template position 2 (the third wheel) swings
// around 132 by 12 over 90 seconds, so with the default high-pressure level of 140 it raises a
// level-1 high-pressure alert for about 20 seconds of every 90, from start on.
using System;
using System.Diagnostics;
using BelmeLor;

namespace UnitStandIn
{
    public partial class Unit
    {
        private const int SwingingWheel = 2;

        // What a sensor last sent: whether one is heard at all, its transmission count, the
        // whole minutes since, and its pressure and temperature bytes.
        private struct Reading
        {
            public bool Heard;
            public ushort TxCount;
            public ushort Age;
            public byte Pressure;
            public byte Temperature;
        }

        private Stopwatch uptime;
        private readonly byte[] gp = new byte[32];
        private byte lastEventCode;
        private readonly byte[] lastEventData = new byte[9];

        private void InitLive()
        {
            uptime = Stopwatch.StartNew();

            // Version 3 block of 4 bytes: [0x32][config: normal role, no maintenance][CRC16].
            byte[] block = { 0x32, 0x00 };
            ushort crc = DataConv.calcCRC(ref block, 0, 2, 0xFFFF);
            gp[0] = block[0];
            gp[1] = block[1];
            PutU16(gp, 2, crc);
        }

        private void RegisterLive()
        {
            Register(0x1E, 10, 100, GetSensorData);
            Register(0x3E, 5, 5, GetGPData);
            Register(0x3F, 6, 4, SetGPData);
            Register(0x88, 14, 4, InjectEvent);
        }

        /// <summary>
        /// The current pressure reading of template position 0..WheelCount-1 (0 without a sensor).
        /// </summary>
        public byte Pressure(int position)
        {
            lock (Sync)
            {
                return ReadingAt(position).Pressure;
            }
        }

        /// <summary>
        /// The current temperature reading of template position 0..WheelCount-1 (0 without a
        /// sensor).
        /// </summary>
        public byte Temperature(int position)
        {
            lock (Sync)
            {
                return ReadingAt(position).Temperature;
            }
        }

        // The caller holds Sync.
        private Reading ReadingAt(int position)
        {
            Reading r = new Reading();
            if (position >= WheelCount)
                return r;
            WheelSetting w = wheels[position];
            if (!w.Enabled || w.Sid == 0)
                return r;

            double now = uptime.Elapsed.TotalSeconds;
            double interval = 3 + (w.Sid % 4);
            double offset = (w.Sid % 5) * 0.7;
            long count = (long)Math.Floor((now + offset) / interval);
            double heard = count * interval - offset;
            r.Heard = true;
            r.TxCount = (ushort)(count + 1);
            r.Age = (ushort)((now - heard) / 60);

            double centre, swing, cycle;
            if (position == SwingingWheel)
            {
                centre = 132;
                swing = 12;
                cycle = 90;
            }
            else
            {
                centre = (position < 2) ? 125 : 120;
                swing = 2;
                cycle = 40 + 3 * position;
            }
            double pressure = centre + swing * Math.Sin(2 * Math.PI * heard / cycle + position) + w.PTrim;
            // Temperature byte = 40 + 2 * C.
            double temperature = 90 + 20 * (1 - Math.Exp(-heard / 600)) + 2 * Math.Sin(2 * Math.PI * heard / (55 + 2 * position) + position);
            r.Pressure = (byte)Math.Max(0, Math.Min(255, Math.Round(pressure)));
            r.Temperature = (byte)Math.Max(0, Math.Min(255, Math.Round(temperature)));
            return r;
        }

        // Alert bits of a reading against its wheel's levels: 0x80 high pressure (with 0x40 at
        // level 2), 0x20 low pressure (with 0x10 at level 2), 0x08 high temperature (with 0x04 at
        // level 2); each kind only while its alerts are enabled. The caller holds Sync.
        private byte Alerts(int position, Reading r)
        {
            if (!r.Heard)
                return 0;
            WheelSetting w = wheels[position];
            byte alerts = 0;
            if (pressureAlerts)
            {
                if (r.Pressure > w.Hpa2)
                    alerts |= 0xC0;
                else if (r.Pressure > w.Hpa1)
                    alerts |= 0x80;
                if (r.Pressure < w.Lpa2)
                    alerts |= 0x30;
                else if (r.Pressure < w.Lpa1)
                    alerts |= 0x20;
            }
            if (temperatureAlerts)
            {
                if (r.Temperature > w.Hta2)
                    alerts |= 0x0C;
                else if (r.Temperature > w.Hta1)
                    alerts |= 0x08;
            }
            return alerts;
        }

        // [2..7] six positions (0xFF unused). The reply holds a 16-byte record per position from
        // [2], in request order: [0..2] sensor id, [3] wheel flags, [4] pressure, [5] temperature,
        // [6..7] transmissions, [8..9] minutes since the last, [11] alerts, [12] sensor status,
        // [13] battery (tenths of a volt), [14] state (1 heard), [15] RSSI (dBm = 0.438x - 140).
        // A position without a heard sensor gets an empty record.
        private byte[] GetSensorData(byte[] req)
        {
            byte[] f = new byte[100];
            lock (Sync)
            {
                for (int i = 0; i < 6; i++)
                {
                    int pos = req[2 + i];
                    Reading r = ReadingAt(pos);
                    if (!r.Heard)
                        continue;
                    WheelSetting w = wheels[pos];
                    int o = 2 + 16 * i;
                    f[o] = (byte)(w.Sid >> 16);
                    PutU16(f, o + 1, (int)(w.Sid & 0xFFFF));
                    f[o + 3] = (byte)((w.Enabled ? 0x80 : 0) | (w.RFAlert ? 0x40 : 0) | (w.RFRelay ? 0x20 : 0));
                    f[o + 4] = r.Pressure;
                    f[o + 5] = r.Temperature;
                    PutU16(f, o + 6, r.TxCount);
                    PutU16(f, o + 8, r.Age);
                    f[o + 11] = Alerts(pos, r);
                    f[o + 12] = 0;
                    f[o + 13] = (byte)(30 - w.Sid % 3);
                    f[o + 14] = 1;
                    f[o + 15] = (byte)(150 + (w.Sid + r.TxCount) % 11);
                }
            }
            return Seal(f, req[1], true);
        }

        // [2] index into the 32-byte block; the reply carries that byte at [2].
        private byte[] GetGPData(byte[] req)
        {
            byte[] f = new byte[5];
            lock (Sync)
            {
                if (req[2] >= gp.Length)
                    return Reply(req[1], false, null, 5);
                f[2] = gp[req[2]];
            }
            return Seal(f, req[1], true);
        }

        // [2] index, [3] byte.
        private byte[] SetGPData(byte[] req)
        {
            lock (Sync)
            {
                if (req[2] >= gp.Length)
                    return Reply(req[1], false, null, 4);
                gp[req[2]] = req[3];
            }
            return Reply(req[1], true, null, 4);
        }

        // [2] event code, [3..11] event data (for maintenance mode: [3] 0 on, 1 off, [4] source).
        private byte[] InjectEvent(byte[] req)
        {
            lock (Sync)
            {
                lastEventCode = req[2];
                Array.Copy(req, 3, lastEventData, 0, lastEventData.Length);
            }
            Console.WriteLine("Client event 0x{0:X2} ({1:X2} {2:X2})", req[2], req[3], req[4]);
            return Reply(req[1], true, null, 4);
        }
    }
}
