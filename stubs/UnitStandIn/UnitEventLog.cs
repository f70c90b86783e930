// Part of the stand-in for the tyre-pressure monitoring unit: its event log.
// Every client event the unit takes (0x88, UnitLive.cs), such as maintenance mode switched on or
// off, goes into the log as one 16-byte record; when the log is full the oldest one goes. It
// describes the log (GetEventLogParam 0x46) and sends a range of events in packets after a
// download request (DownloadEventLog 0x41).
using System;
using System.Collections.Generic;
using BelmeLor;

namespace UnitStandIn
{
    public partial class Unit
    {
        private const int EventSize = 16;
        private const int EventMax = 512;
        private const byte EventsPerPacket = 4;

        // The events held, the oldest first, and when the log was started.
        private readonly List<byte[]> events = new List<byte[]>();
        private DateTime eventsSince;

        partial void RegisterEventLog()
        {
            lock (Sync)
            {
                eventsSince = Clock;
            }

            Register(0x46, 4, 20, GetEventLogParam);
            Register(0x41, 14, 12, DownloadEventLog);

            Func<byte[], byte[]> inject = Handlers[0x88];
            Handlers[0x88] = req =>
            {
                byte[] reply = inject(req);
                if (reply != null && reply[0] == 0x81)
                    LogEvent(req[2], req, 3);
                return reply;
            };
        }

        // [0..3] time (DateToBinary), [4] event code, [5..13] the event's nine data bytes, taken
        // from data at offset.
        private void LogEvent(byte code, byte[] data, int offset)
        {
            byte[] e = new byte[EventSize];
            lock (Sync)
            {
                DataConv.Long2Byte(DataConv.DateToBinary(Clock), ref e, 0);
                e[4] = code;
                Array.Copy(data, offset, e, 5, 9);
                if (events.Count == EventMax)
                    events.RemoveAt(0);
                events.Add(e);
            }
        }

        // [2..5] events held, [6..7] how many the log holds at most, [8..11] the time of the
        // newest event, or when the log was started while it holds none.
        private byte[] GetEventLogParam(byte[] req)
        {
            byte[] f = new byte[20];
            lock (Sync)
            {
                PutU32(f, 2, (uint)events.Count);
                PutU16(f, 6, EventMax);
                if (events.Count > 0)
                    Array.Copy(events[events.Count - 1], 0, f, 8, 4);
                else
                    PutU32(f, 8, DataConv.DateToBinary(eventsSince));
            }
            return Seal(f, req[1], true);
        }

        // [2..5] first and [6..9] last event, inclusive, counted from the oldest held (0). Refused
        // unless the log holds them all. The reply ([2..3] events to come, [4] events per packet)
        // goes out first, then packets of 5 + EventsPerPacket * 16 bytes: [0] 0x41, [1..2] events
        // in the packet, the events from [3] (the last packet filled up with zeros), and the
        // 16-bit sum of all that, seeded 0.
        private byte[] DownloadEventLog(byte[] req)
        {
            uint first = GetU32(req, 2);
            uint last = GetU32(req, 6);
            List<byte[]> range;
            lock (Sync)
            {
                if (first > last || last >= events.Count)
                    return Reply(req[1], false, null, 12);
                range = events.GetRange((int)first, (int)(last - first + 1));
            }

            byte[] r = new byte[12];
            PutU16(r, 2, range.Count);
            r[4] = EventsPerPacket;
            Send(Seal(r, req[1], true));

            int length = 5 + EventsPerPacket * EventSize;
            for (int sent = 0; sent < range.Count; )
            {
                byte[] f = new byte[length];
                f[0] = 0x41;
                int n = Math.Min(EventsPerPacket, range.Count - sent);
                PutU16(f, 1, n);
                for (int i = 0; i < n; i++, sent++)
                    Array.Copy(range[sent], 0, f, 3 + i * EventSize, EventSize);
                PutU16(f, length - 2, DataConv.calcCheckSum16(ref f, 0, length - 2, 0));
                Send(f);
            }
            return null;
        }
    }
}
