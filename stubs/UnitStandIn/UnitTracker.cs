// Part of the stand-in for the tyre-pressure monitoring unit: RF pass-through for the handheld's
// sensor tracker (SetRFPassThru2 0x96). While it is on, the unit passes on every transmission it
// hears, each in a packet of its own: those of its own wheels' sensors (the readings of
// UnitLive.cs, one packet per transmission) and those of a few sensors of other vehicles in
// range, whose readings and signal drift with time as well. It stays on while other requests are
// answered, until it is turned off or the client goes.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using BelmeLor;

namespace UnitStandIn
{
    public partial class Unit
    {
        // SetRFPassThru2 modes; a unit of this protocol level is asked for the second.
        private const byte RFOff = 0;
        private const byte RFOnV2 = 2;

        // Byte 0 of every pass-through packet.
        private const byte RFPacketId = 0x44;
        private const int RFPacketLength = 22;

        // Flag bits of the third data byte, above the two high pressure bits.
        private const byte RFBattCrit = 0x08;

        // A sensor of another vehicle in range: its id, whether it sends the short (16-bit) id
        // form, where its pressure byte centres, its flags, and where its signal byte centres.
        private class Stranger
        {
            public uint Sid;
            public bool ShortId;
            public double Pressure;
            public byte Flags;
            public int Signal;
        }

        private Stranger[] strangers;
        private Thread rfStream;
        private volatile bool rfStop;

        partial void RegisterTracker()
        {
            // A trailer's two dry-fit sensors, a hub-mounted external one, and an old sensor with a
            // 16-bit id and a flat battery.
            uint other = ((serial + 0x155) & 0x3FF) << 6;
            strangers = new Stranger[]
            {
                new Stranger { Sid = 0x200000u | other, Pressure = 100, Signal = 95 },
                new Stranger { Sid = 0x200001u | other, Pressure = 104, Signal = 92 },
                new Stranger { Sid = 0x400000u | ((serial * 7) & 0xFFFF), Pressure = 80, Signal = 85 },
                new Stranger { Sid = 0x8000u | (serial & 0x7FFF), ShortId = true, Pressure = 60, Flags = RFBattCrit, Signal = 70 }
            };

            Register(0x96, 5, 4, SetRFPassThru2);
        }

        // [2] mode: 0 off, 2 on with 22-byte packets. Turning it on takes the session that the
        // handheld opens for the tracker (2); turning it off stops the packets before the ACK.
        private byte[] SetRFPassThru2(byte[] req)
        {
            RFStopStream();
            if (req[2] == RFOff)
                return Reply(req[1], true, null, 4);

            lock (Sync)
            {
                if (req[2] != RFOnV2 || session != 2)
                    return Reply(req[1], false, null, 4);
            }
            Send(Reply(req[1], true, null, 4));
            Socket to = client;
            rfStop = false;
            rfStream = new Thread(() => RFSendPackets(to));
            rfStream.IsBackground = true;
            rfStream.Start();
            return null;
        }

        private void RFStopStream()
        {
            rfStop = true;
            if (rfStream != null)
                rfStream.Join();
            rfStream = null;
        }

        // Every tenth of a second, a packet for each sensor that has transmitted since; the first
        // ones for transmissions after the start.
        private void RFSendPackets(Socket to)
        {
            Dictionary<uint, ushort> last = new Dictionary<uint, ushort>();
            bool first = true;
            while (!rfStop && Connected && client == to)
            {
                List<byte[]> packets = new List<byte[]>();
                lock (Sync)
                {
                    for (int p = 0; p < WheelCount; p++)
                    {
                        Reading r = ReadingAt(p);
                        WheelSetting w = wheels[p];
                        if (r.Heard && RFHeardAgain(last, w.Sid, r.TxCount, first))
                            packets.Add(RFPacket(w.Sid, false, r.TxCount, 3, 150 + (int)((w.Sid + r.TxCount) % 11),
                                (byte)(20 + r.Temperature / 2), r.Pressure, 0));
                    }
                    foreach (Stranger s in strangers)
                    {
                        Reading r = StrangerAt(s);
                        if (RFHeardAgain(last, s.Sid, r.TxCount, first))
                            packets.Add(RFPacket(s.Sid, s.ShortId, r.TxCount, 1 + r.TxCount % 2, s.Signal + (int)(12 * Math.Sin(r.TxCount / 5.0)),
                                r.Temperature, r.Pressure, s.Flags));
                    }
                }
                first = false;
                foreach (byte[] f in packets)
                {
                    if (rfStop || client != to)
                        return;
                    Send(f);
                }
                Thread.Sleep(100);
            }
        }

        // True when the transmission count of a sensor has moved on since the last look.
        private static bool RFHeardAgain(Dictionary<uint, ushort> last, uint sid, ushort count, bool first)
        {
            ushort before;
            bool again = !first && (!last.TryGetValue(sid, out before) || before != count);
            last[sid] = count;
            return again;
        }

        // A stranger transmits every 4 to 7 seconds; its pressure swings by 3 around its centre
        // and its temperature byte (40 + C) warms from 20 C towards 30 C. The caller holds Sync.
        private Reading StrangerAt(Stranger s)
        {
            Reading r = new Reading();
            double now = uptime.Elapsed.TotalSeconds;
            double interval = 4 + (s.Sid % 4);
            long count = (long)Math.Floor(now / interval);
            double heard = count * interval;
            r.Heard = true;
            r.TxCount = (ushort)(count + 1);
            r.Age = (ushort)((now - heard) / 60);
            r.Pressure = (byte)Math.Round(s.Pressure + 3 * Math.Sin(2 * Math.PI * heard / 70 + s.Sid % 7));
            r.Temperature = (byte)Math.Round(60 + 10 * (1 - Math.Exp(-heard / 900)));
            return r;
        }

        // [0] 0x44, then the payload: [1] copies heard, [2] signal (dBm = 0.438x - 140), [3] the
        // relay's signal (0: heard directly), [4..17] the sensor's transmission; [18..19] zero,
        // [20..21] CRC. The transmission: [0] header, the id form in bits 4-3 (3: 24-bit id at
        // [1..3], [4] packet type 0 with no encryption, data from [5]; 0: 16-bit id at [1..2], data
        // from [3]) and, in the 24-bit form, the data length in bits 2-0. Data: temperature byte
        // (40 + C), the absolute pressure in 2 kPa steps as 10 bits (low 8, then bits 1-0 of the
        // flags byte). pressure is a live-reading byte (6 kPa steps above the unit's atmosphere).
        private byte[] RFPacket(uint sid, bool shortId, ushort count, int copies, int signal, byte temperature, byte pressure, byte flags)
        {
            byte[] f = new byte[RFPacketLength];
            f[0] = RFPacketId;
            f[1] = (byte)copies;
            f[2] = (byte)signal;
            int o = 4;
            int data;
            if (shortId)
            {
                f[o] = 0x00;
                PutU16(f, o + 1, (int)(sid & 0xFFFF));
                data = o + 3;
            }
            else
            {
                f[o] = 0x18 | 3;
                f[o + 1] = (byte)(sid >> 16);
                PutU16(f, o + 2, (int)(sid & 0xFFFF));
                f[o + 4] = 0;
                data = o + 5;
            }
            int absolute = (int)Math.Round((6 * pressure + atmosphere) / 2.0);
            f[data] = temperature;
            f[data + 1] = (byte)absolute;
            f[data + 2] = (byte)(flags | ((absolute >> 8) & 0x03));
            ushort crc = DataConv.calcCRC(ref f, 0, RFPacketLength - 2, 0xFFFF);
            PutU16(f, RFPacketLength - 2, crc);
            return f;
        }
    }
}
