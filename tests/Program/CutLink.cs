using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Tests.Unit;

namespace Tests.Program
{
    /// <summary>
    /// Passes a unit stand-in's connections through a port of its own; once armed, it stops the
    /// stand-in and itself after passing on a given number of the unit's bytes, so a link ends
    /// mid-transfer and the unit stays out of reach.
    /// </summary>
    public sealed class CutLink : IDisposable
    {
        public readonly int Port;
        readonly StandIn unit;
        readonly TcpListener listener;
        int left = -1;

        public CutLink(StandIn unit)
        {
            this.unit = unit;
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        /// <summary>The BT_DEVICES entry that reaches the unit through this link.</summary>
        public string Device
        {
            get { return unit.Address + ",LANLEREX_" + unit.Name + "," + Port; }
        }

        /// <summary>Stops the unit once it has sent this many more bytes.</summary>
        public void CutAfter(int bytes)
        {
            Volatile.Write(ref left, bytes);
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient near = listener.AcceptTcpClient();
                    var far = new TcpClient();
                    try
                    {
                        far.Connect(IPAddress.Loopback, unit.Port);
                    }
                    catch (SocketException)
                    {
                        near.Close();
                        continue;
                    }
                    new Thread(() => Pass(near, far, false)) { IsBackground = true }.Start();
                    new Thread(() => Pass(far, near, true)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        void Pass(TcpClient from, TcpClient to, bool fromUnit)
        {
            byte[] b = new byte[1];
            try
            {
                while (from.GetStream().Read(b, 0, 1) == 1)
                {
                    to.GetStream().Write(b, 0, 1);
                    if (fromUnit && Volatile.Read(ref left) >= 0 && Interlocked.Decrement(ref left) < 0)
                    {
                        listener.Stop();
                        unit.Dispose();
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            from.Close();
            to.Close();
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}