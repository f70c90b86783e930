using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests.Unit
{
    /// <summary>
    /// Starts the unit stand-in on a free port of this machine and stops it again.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        public readonly int Port;
        public readonly string Name;
        public readonly string Address;
        readonly Process process;

        public StandIn(string name, string address, params string[] options)
        {
            // Binding port 0 lets the OS pick a free port; the listener stops at once so the child
            // process can bind that port itself.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Name = name;
            Address = address;
            string exe = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(StandIn).Assembly.Location),
                "../../../../stubs/UnitStandIn/bin/Debug/net48/UnitStandIn.exe"));
            process = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} {2} LANLEREX_{2} {3} {4}", exe, Port, name, address, string.Join(" ", options)))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            // Polls up to 100 times at 100 ms intervals, about ten seconds; if the child never
            // listens, the constructor still returns without error.
            for (int i = 0; i < 100 && !Listening(); i++)
                Thread.Sleep(100);
        }

        /// <summary>The BT_DEVICES entry that puts this unit in range of the Bluetooth stand-in.</summary>
        public string Device
        {
            get { return Address + ",LANLEREX_" + Name + "," + Port; }
        }

        bool Listening()
        {
            try
            {
                using (var c = new TcpClient())
                {
                    // A successful connect means the child is accepting; a refused connection
                    // throws SocketException and yields false.
                    c.Connect(IPAddress.Loopback, Port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            // WaitForExit ensures the process has ended before Dispose returns.
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
        }
    }
}
