// Part of the stand-in for the server that relays to units: the proxy protocol.
// Requests [0x8C][command][payload][CRC16 big-endian], replies [0x69][command][payload][CRC16],
// CRC-16 with poly 0x1021 seeded 0xFFFF over every byte before it. A client first sets up a tunnel
// to one of the units (SetupNetTunnel 1); then it may open or close a session on that unit
// (ProxySession 2) and forward framed requests to it (ProxyForward 3), the reply coming back
// inside the proxy's. GetNetEndpointList (8) lists the units the server knows. One client is
// served at a time; the tunnel's connection to its unit ends with the client's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BelmeLor;

namespace ProxyStandIn
{
    public class Proxy
    {
        // MessageDefs.TSProxy.RESULT.
        private const byte Success = 1;
        private const byte Failed = 255;
        private const byte Offline = 253;
        private const byte Timeout = 252;
        private const byte Deauthorised = 249;

        private const int TargetsPerBlock = 32;
        private const int SessionTimeout = 1000;

        // Target id and TCP port of each unit, in the order given.
        private readonly List<KeyValuePair<uint, int>> units;

        // The tunnel: its target (0 for none) and its connection to the unit.
        private uint tunnelTarget;
        private Socket unit;

        public Proxy(Dictionary<uint, int> units)
        {
            this.units = units.ToList();
        }

        public void Serve(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Proxy listening on 127.0.0.1:{0} for {1}", port,
                string.Join(", ", units.Select(u => u.Key.ToString("X8") + " at port " + u.Value)));

            while (true)
            {
                Socket s = listener.AcceptSocket();
                s.NoDelay = true;
                try
                {
                    ReadFrames(s);
                }
                catch (SocketException)
                {
                }
                s.Close();
                CloseTunnel();
            }
        }

        private void ReadFrames(Socket s)
        {
            byte[] head = new byte[12];
            while (true)
            {
                s.ReceiveTimeout = 0;
                if (Receive(s, head, 0, 1) < 1)
                    return;
                // The rest of a frame must follow within a second.
                s.ReceiveTimeout = 1000;
                if (Receive(s, head, 1, 1) < 1)
                    return;

                int length;
                switch (head[0] == 0x8C ? head[1] : -1)
                {
                    case 1: length = 76; break;
                    case 2: length = 6; break;
                    case 3:
                        if (Receive(s, head, 2, 10) < 10)
                            return;
                        length = 14 + GetU16(head, 6);
                        break;
                    case 8: length = 6; break;
                    default:
                        Console.Error.WriteLine("Frame {0:X2} {1:X2} ignored", head[0], head[1]);
                        Drain(s);
                        continue;
                }

                byte[] frame = new byte[length];
                int have = (head[1] == 3) ? 12 : 2;
                Array.Copy(head, frame, have);
                if (Receive(s, frame, have, length - have) < length - have)
                    return;
                ushort crc = DataConv.calcCRC(ref frame, 0, length - 2, 0xFFFF);
                if (crc != GetU16(frame, length - 2))
                {
                    Console.Error.WriteLine("Proxy command {0} with a bad CRC ignored", frame[1]);
                    continue;
                }

                byte[] reply;
                switch (frame[1])
                {
                    case 1: reply = SetupNetTunnel(frame); break;
                    case 2: reply = ProxySession(frame); break;
                    case 3: reply = ProxyForward(frame); break;
                    default: reply = GetNetEndpointList(frame); break;
                }
                s.Send(reply);
            }
        }

        // [2..5] target, [6..7] buffer size, [8..9] timeout compensation, [10..41] owner,
        // [42..73] client. Reply [2] result: SUCCESS once the unit is reached, OFFLINE for a
        // target the server does not know or a unit it cannot reach.
        private byte[] SetupNetTunnel(byte[] req)
        {
            uint target = GetU32(req, 2);
            CloseTunnel();
            byte result = Offline;
            foreach (KeyValuePair<uint, int> u in units)
            {
                if (u.Key != target)
                    continue;
                Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    s.Connect(IPAddress.Loopback, u.Value);
                    s.NoDelay = true;
                    unit = s;
                    tunnelTarget = target;
                    result = Success;
                    Console.WriteLine("Tunnel to {0:X8} for {1} ({2})", target, GetText(req, 10, 32), GetText(req, 42, 32));
                }
                catch (SocketException)
                {
                    s.Close();
                }
            }
            byte[] f = new byte[5];
            f[2] = result;
            return Seal(f, req[1]);
        }

        // [2] session state, [3] reason. The unit's session is opened (restricted for state 2,
        // RESTRICTED) or closed (state 0, NONE) with its SetSession (0x50). Reply [2] result:
        // SUCCESS when the unit took it, FAILED when it refused, TIMEOUT without its answer,
        // NET_TUNNEL_DEAUTHORISED without a tunnel.
        private byte[] ProxySession(byte[] req)
        {
            byte[] f = new byte[5];
            if (unit == null)
                f[2] = Deauthorised;
            else
            {
                byte[] set = new byte[5];
                set[0] = 0x17;
                set[1] = 0x50;
                set[2] = (byte)(req[2] == 0 ? 0 : (req[2] == 2 ? 1 : 2));
                PutU16(set, 3, DataConv.calcCRC(ref set, 0, 3, 0xFFFF));
                byte[] answer = Exchange(set, 4, SessionTimeout);
                f[2] = (answer == null) ? Timeout : (answer[0] == 0x81 ? Success : Failed);
            }
            return Seal(f, req[1]);
        }

        // [2..5] target (0: the tunnel's), [6..7] payload length, [8..9] reply length, [10..11]
        // reply timeout (ms), the payload from [12]. The payload goes to the unit and the reply
        // it gives within the timeout comes back: [2] result, [3..4] reply length, the reply from
        // [5] (7 + the reply length bytes in all). A forward without payload takes what the unit
        // sends next (a packet it streams). TIMEOUT when the whole reply did not come,
        // NET_TUNNEL_DEAUTHORISED for a target without a tunnel.
        private byte[] ProxyForward(byte[] req)
        {
            uint target = GetU32(req, 2);
            int plen = GetU16(req, 6);
            int rlen = GetU16(req, 8);
            int timeout = GetU16(req, 10);
            byte[] f = new byte[7 + rlen];

            if (unit == null || (target != 0 && target != tunnelTarget))
                f[2] = Deauthorised;
            else
            {
                byte[] payload = new byte[plen];
                Array.Copy(req, 12, payload, 0, plen);
                byte[] answer = Exchange(payload, rlen, Math.Max(timeout, 1));
                if (answer == null)
                    f[2] = (unit == null) ? Offline : Timeout;
                else
                {
                    f[2] = Success;
                    PutU16(f, 3, rlen);
                    Array.Copy(answer, 0, f, 5, rlen);
                }
            }
            return Seal(f, req[1]);
        }

        // [2..3] block. Reply [2..3] the units in the block, from [4] 32 records of [0..1] handle
        // (the unit's place in the list, from 1) and [2..5] target id.
        private byte[] GetNetEndpointList(byte[] req)
        {
            byte[] f = new byte[TargetsPerBlock * 6 + 6];
            int first = GetU16(req, 2) * TargetsPerBlock;
            int n = Math.Max(0, Math.Min(TargetsPerBlock, units.Count - first));
            PutU16(f, 2, n);
            for (int i = 0; i < n; i++)
            {
                PutU16(f, 4 + i * 6, first + i + 1);
                PutU32(f, 6 + i * 6, units[first + i].Key);
            }
            return Seal(f, req[1]);
        }

        // Sends a request to the tunnel's unit (none for an empty one) and reads a reply of
        // replyLength bytes within timeout ms. Before a request, what the unit sent unasked is
        // dropped. Null when the reply did not come whole; the tunnel ends when the unit has gone.
        private byte[] Exchange(byte[] request, int replyLength, int timeout)
        {
            byte[] reply = new byte[replyLength];
            try
            {
                if (request.Length > 0)
                {
                    while (unit.Available > 0)
                        unit.Receive(new byte[unit.Available]);
                    unit.Send(request);
                }
                unit.ReceiveTimeout = timeout;
                int n = Receive(unit, reply, 0, replyLength);
                if (n == 0 && replyLength > 0)
                {
                    Console.WriteLine("Unit {0:X8} has gone", tunnelTarget);
                    CloseTunnel();
                }
                return n == replyLength ? reply : null;
            }
            catch (SocketException)
            {
                CloseTunnel();
                return null;
            }
        }

        private void CloseTunnel()
        {
            if (unit != null)
                unit.Close();
            unit = null;
            tunnelTarget = 0;
        }

        // Reads count bytes into buffer at offset. Returns count, 0 when the other end has closed
        // the connection, or -1 when the bytes stopped arriving before the receive timeout.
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

        // Discards input until it has been quiet for 100 ms.
        private static void Drain(Socket s)
        {
            byte[] rest = new byte[256];
            s.ReceiveTimeout = 100;
            while (Receive(s, rest, 0, 1) > 0)
            {
            }
        }

        private static byte[] Seal(byte[] frame, byte cmd)
        {
            frame[0] = 0x69;
            frame[1] = cmd;
            PutU16(frame, frame.Length - 2, DataConv.calcCRC(ref frame, 0, frame.Length - 2, 0xFFFF));
            return frame;
        }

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
