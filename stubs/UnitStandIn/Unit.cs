// Part of the stand-in for the tyre-pressure monitoring unit: the members shared with the data-log
// part (UnitLog.cs), the TCP listener, the frame reader and the dispatch through Handlers.
// Frames: request [0x17][cmd][payload][CRC16 big-endian]; reply [0x81 ACK | 0x82 NAK][cmd][payload]
// [CRC16]; CRC-16 with poly 0x1021 seeded 0xFFFF over every byte before it. There is no length
// field: each command id has a fixed request length.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BelmeLor;

namespace UnitStandIn
{
    public partial class Unit
    {
        /// <summary>
        /// Seconds between data-log records (--log-interval), for the data-log part.
        /// </summary>
        public static int LogIntervalSeconds = 60;

        /// <summary>
        /// Request length (whole frame including 0x17, id and CRC) per command id. An id missing
        /// here gets no reply.
        /// </summary>
        protected readonly Dictionary<byte, int> RequestLength = new Dictionary<byte, int>();

        /// <summary>
        /// Handler per command id. It gets the whole request frame, its CRC already checked, and
        /// returns the whole reply frame, or null for no reply. Handlers run on the reader thread,
        /// one at a time, and take Sync themselves for the state they touch.
        /// </summary>
        protected readonly Dictionary<byte, Func<byte[], byte[]>> Handlers = new Dictionary<byte, Func<byte[], byte[]>>();

        /// <summary>
        /// Counted for every request frame read, before its handler runs; a stream stops when it
        /// changes.
        /// </summary>
        public int FramesReceived;

        /// <summary>
        /// False once the client is gone.
        /// </summary>
        public volatile bool Connected;

        /// <summary>
        /// Positions in the unit's wheel template (the first vehicle's size).
        /// </summary>
        public int WheelCount;

        /// <summary>
        /// Guards the unit's state.
        /// </summary>
        public object Sync = new object();

        // Reply length per command id, for the NAK that a frame with a bad CRC gets.
        private readonly Dictionary<byte, int> nakLength = new Dictionary<byte, int>();

        // Guards the socket writes, so that frames never interleave.
        private readonly object writeLock = new object();
        private Socket client;

        partial void RegisterLog();

        // Further parts of the stand-in, each in a file of its own, add their commands here.
        partial void RegisterVehicle();
        partial void RegisterWheels();
        partial void RegisterNetwork();
        partial void RegisterFirmware();
        partial void RegisterTracker();
        partial void RegisterEventLog();

        // Called after each client is gone, with the listener; the firmware part restarts the
        // unit here after a reset.
        partial void Restart(TcpListener listener);

        public Unit(string name, string bluetoothName, string bluetoothAddress, uint serial)
        {
            InitState(name, bluetoothName, bluetoothAddress, serial);
            RegisterCore();
            RegisterLog();
            RegisterVehicle();
            RegisterWheels();
            RegisterNetwork();
            RegisterFirmware();
            RegisterTracker();
            RegisterEventLog();
        }

        /// <summary>
        /// [ok ? 0x81 : 0x82][cmd][payload, zero-padded to totalLength - 2][CRC16 big-endian].
        /// A null payload gives a reply of zeros, as a NAK has.
        /// </summary>
        public static byte[] Reply(byte cmd, bool ok, byte[] payload, int totalLength)
        {
            byte[] frame = new byte[totalLength];
            if (payload != null)
                Array.Copy(payload, 0, frame, 2, payload.Length);
            return Seal(frame, cmd, ok);
        }

        // Sets the status and command bytes of a reply built at its frame offsets, and its CRC.
        private static byte[] Seal(byte[] frame, byte cmd, bool ok)
        {
            frame[0] = ok ? (byte)0x81 : (byte)0x82;
            frame[1] = cmd;
            ushort crc = DataConv.calcCRC(ref frame, 0, frame.Length - 2, 0xFFFF);
            frame[frame.Length - 2] = (byte)(crc >> 8);
            frame[frame.Length - 1] = (byte)crc;
            return frame;
        }

        /// <summary>
        /// Writes a frame to the connected client at once; nothing when no client is connected.
        /// A handler's reply is written as soon as the handler returns, and a frame sent after
        /// that goes out after the reply. A frame sent while a handler is still running goes out
        /// before that handler's reply, so a handler that starts a stream can Send its own reply
        /// first and return null.
        /// </summary>
        public void Send(byte[] frame)
        {
            lock (writeLock)
            {
                if (!Connected)
                    return;
                try
                {
                    client.Send(frame);
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>
        /// Serves one client at a time on 127.0.0.1:port, the next one after a disconnect.
        /// </summary>
        public void Serve(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Unit \"{0}\" (Bluetooth \"{1}\", {2}), serial {3:X8}, listening on 127.0.0.1:{4}",
                name, bluetoothName, bluetoothAddress, serial, port);

            while (true)
            {
                Socket s = listener.AcceptSocket();
                s.NoDelay = true;
                lock (writeLock)
                {
                    client = s;
                    Connected = true;
                }
                try
                {
                    ReadFrames(s);
                }
                catch (SocketException)
                {
                }
                lock (writeLock)
                {
                    Connected = false;
                    client = null;
                }
                s.Close();
                ClientGone();
                Restart(listener);
            }
        }

        // Reads and answers frames until the client closes the connection.
        private void ReadFrames(Socket s)
        {
            byte[] head = new byte[2];
            while (true)
            {
                s.ReceiveTimeout = 0;
                if (Receive(s, head, 0, 1) < 1)
                    return;

                // The rest of a frame must follow within a second; a frame cut short is dropped.
                s.ReceiveTimeout = 1000;
                if (head[0] != 0x17)
                {
                    Console.Error.WriteLine("Frame of source 0x{0:X2} ignored", head[0]);
                    if (!Drain(s))
                        return;
                    continue;
                }

                int n = Receive(s, head, 1, 1);
                if (n == 0)
                    return;
                int length;
                if (n < 0 || !RequestLength.TryGetValue(head[1], out length))
                {
                    Interlocked.Increment(ref FramesReceived);
                    if (n > 0)
                        Console.Error.WriteLine("Unknown command 0x{0:X2} ignored", head[1]);
                    if (!Drain(s))
                        return;
                    continue;
                }

                byte[] frame = new byte[length];
                frame[0] = head[0];
                frame[1] = head[1];
                n = Receive(s, frame, 2, length - 2);
                if (n == 0)
                    return;
                Interlocked.Increment(ref FramesReceived);
                if (n < 0)
                {
                    Console.Error.WriteLine("Command 0x{0:X2} cut short, dropped", head[1]);
                    continue;
                }

                byte[] reply;
                ushort crc = DataConv.calcCRC(ref frame, 0, length - 2, 0xFFFF);
                if (crc != (ushort)((frame[length - 2] << 8) | frame[length - 1]))
                {
                    Console.Error.WriteLine("Command 0x{0:X2} with a bad CRC refused", head[1]);
                    int rlength;
                    reply = nakLength.TryGetValue(head[1], out rlength) ? Reply(head[1], false, null, rlength) : null;
                }
                else
                {
                    reply = Handlers[head[1]](frame);
                }
                if (reply != null)
                    Send(reply);
            }
        }

        // Reads count bytes into buffer at offset. Returns count, 0 when the client has closed the
        // connection, or -1 when the bytes stopped arriving before the receive timeout.
        private static int Receive(Socket s, byte[] buffer, int offset, int count)
        {
            int done = 0;
            while (done < count)
            {
                int n;
                try
                {
                    n = s.Receive(buffer, offset + done, count - done, SocketFlags.None);
                }
                catch (SocketException e)
                {
                    if (e.SocketErrorCode == SocketError.TimedOut || e.SocketErrorCode == SocketError.WouldBlock)
                        return -1;
                    throw;
                }
                if (n == 0)
                    return 0;
                done += n;
            }
            return done;
        }

        // Discards input until it has been quiet for 100 ms. False when the client has closed the
        // connection.
        private static bool Drain(Socket s)
        {
            byte[] rest = new byte[256];
            s.ReceiveTimeout = 100;
            while (true)
            {
                int n = Receive(s, rest, 0, 1);
                if (n == 0)
                    return false;
                if (n < 0)
                    return true;
            }
        }

        // Registers a command of the core: its request length, the length of its reply (for the
        // NAK of a bad frame) and its handler.
        private void Register(byte cmd, int requestLength, int replyLength, Func<byte[], byte[]> handler)
        {
            RequestLength[cmd] = requestLength;
            nakLength[cmd] = replyLength;
            Handlers[cmd] = handler;
        }

        // Big-endian fields and NUL-padded ASCII text at frame offsets.
        private static void PutU16(byte[] f, int offset, int value)
        {
            f[offset] = (byte)(value >> 8);
            f[offset + 1] = (byte)value;
        }

        private static void PutU32(byte[] f, int offset, uint value)
        {
            f[offset] = (byte)(value >> 24);
            f[offset + 1] = (byte)(value >> 16);
            f[offset + 2] = (byte)(value >> 8);
            f[offset + 3] = (byte)value;
        }

        private static ushort GetU16(byte[] f, int offset)
        {
            return (ushort)((f[offset] << 8) | f[offset + 1]);
        }

        private static uint GetU32(byte[] f, int offset)
        {
            return ((uint)f[offset] << 24) | ((uint)f[offset + 1] << 16) | ((uint)f[offset + 2] << 8) | f[offset + 3];
        }

        // Writes at most length - 1 characters, so the field always ends with a NUL.
        private static void PutText(byte[] f, int offset, int length, string text)
        {
            for (int i = 0; i < text.Length && i < length - 1; i++)
                f[offset + i] = (byte)text[i];
        }

        private static string GetText(byte[] f, int offset, int length)
        {
            int n = 0;
            while (n < length && f[offset + n] != 0)
                n++;
            char[] c = new char[n];
            for (int i = 0; i < n; i++)
                c[i] = (char)f[offset + i];
            return new string(c);
        }
    }
}
