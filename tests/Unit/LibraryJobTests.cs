/*
 * Runs library jobs against StandIn units through outside processes. socat presents a unit's TCP
 * port as a serial pty, and a ProxyStandIn process run under mono relays proxy sessions to a unit.
 * The helpers start these tools with their output redirected, and finally blocks kill them even
 * when an assertion fails. The event log test injects events over a plain TCP link and downloads
 * them packet by packet.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BelmeLor;
using BelmeLor.Coms.Command;
using BelmeLor.Util;
using Xunit;
using ProxyDefs = BelmeLor.Coms.MessageDefs.TSProxy;

namespace Tests.Unit
{
    /// <summary>
    /// The library's jobs for a caller beyond the programs' own use: the RS232 link, the proxy
    /// tunnel and the event-log download, each against the stand-ins.
    /// </summary>
    public class LibraryJobTests
    {
        static int FreePort()
        {
            // Binding port 0 lets the OS pick a free loopback port; it is read and released for
            // the caller to use.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static Process Start(string file, string arguments)
        {
            return Process.Start(new ProcessStartInfo(file, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
        }

        static void Stop(Process p)
        {
            // Kills the process only if it is still running, then waits for it to exit in either
            // case.
            if (!p.HasExited)
                p.Kill();
            p.WaitForExit();
        }

        /// <summary>Starts the proxy stand-in on a free port, relaying to the unit as target.</summary>
        static Process StartProxy(int port, uint target, StandIn unit)
        {
            // The exe is found relative to the test assembly's folder, four levels up and then
            // into the ProxyStandIn build output.
            string exe = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(LibraryJobTests).Assembly.Location),
                "../../../../stubs/ProxyStandIn/bin/Debug/net48/ProxyStandIn.exe"));
            // The arguments are the listen port, then the target ID as eight hex digits joined by
            // = to the unit's port. For example, port 5000, target 0x00334502 and unit port 6000
            // give 5000 00334502=6000 after the exe path.
            Process p = Start("mono", string.Format("\"{0}\" {1} {2:X8}={3}", exe, port, target, unit.Port));
            // Tries to connect up to 100 times at 100 ms intervals, about ten seconds, and stops
            // at the first success; the process is returned even if it never accepted.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (var c = new TcpClient())
                        c.Connect(IPAddress.Loopback, port);
                    break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            return p;
        }

        static Connection ConnectTCP(StandIn unit)
        {
            var c = new Connection(new NulLLogTrace());
            // Unlike the other tests' Connect, this does not wait for OPEN.
            c.connectTCP(IPAddress.Loopback, unit.Port, false);
            return c;
        }

        [Fact]
        public void ACallerLoadsTheUnitOverAnRS232Link()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string tty = Path.Combine(dir, "ttyUnit");
            using (var unit = new StandIn("SERIAL1", "00:11:22:33:45:01"))
            {
                // socat creates a pty, links it at tty and relays its raw bytes to the unit's TCP
                // port.
                Process socat = Start("socat", string.Format("pty,link={0},rawer tcp:127.0.0.1:{1}", tty, unit.Port));
                try
                {
                    // The link appears once socat has made the pty; this waits up to five seconds
                    // for it.
                    for (int i = 0; i < 100 && !File.Exists(tty); i++)
                        Thread.Sleep(50);
                    // Maps COM7 to the pty path, matching the port number 7 opened below.
                    Environment.SetEnvironmentVariable("SERIAL_PORTS", "COM7=" + tty);

                    var c = new Connection(new NulLLogTrace());
                    c.connectRS232(7, 115200);
                    var props = new UnitProperties();
                    string msg;
                    Assert.True(props.LoadProps(c, UnitProperties.PropertyMask.ALL_SETTINGS, 0, out msg), msg);
                    Assert.Equal(Connection.ComType.SERIAL, c.Type);
                    Assert.Equal("SERIAL1", props.Name.Value);
                    Assert.Equal(0x00334501u, props.UnitID.Value);
                    c.close();
                    c.flush();
                }
                finally
                {
                    // The mapping is removed and socat stopped even when an assertion fails, then
                    // the temp folder holding the link is deleted.
                    Environment.SetEnvironmentVariable("SERIAL_PORTS", null);
                    Stop(socat);
                    Directory.Delete(dir, true);
                }
            }
        }

        [Fact]
        public void AnRS232PortThatIsNotThereLeavesTheConnectionClosed()
        {
            var c = new Connection(new NulLLogTrace());
            // No SERIAL_PORTS mapping is set here, so port 99 leads nowhere: the send returns null
            // and the connection is CLOSED.
            c.connectRS232(99, 115200);
            Assert.Null(c.sendBlocking(new GetTargetCmd()));
            Assert.Equal(Connection.ComState.CLOSED, c.State);
        }

        [Fact]
        public void ACallerReachesTheUnitThroughTheProxyTunnel()
        {
            using (var unit = new StandIn("PROXY1", "00:11:22:33:45:02"))
            {
                int port = FreePort();
                Process proxy = StartProxy(port, 0x00334502, unit);
                try
                {
                    var tunnel = new TSProxy(new NulLLogTrace());
                    // The tunnel names the unit by its ID, 0x00334502, the same target the proxy
                    // was started with, so the session succeeds.
                    Assert.Equal(ProxyDefs.RESULT.SUCCESS, tunnel.Connect(IPAddress.Loopback, port, 0x00334502, "tests", "LibraryJobTests", 0));
                    Assert.True(tunnel.SetSession(ProxyDefs.SESSION_STATE.UNRESTRICTED, ProxyDefs.SESSION_REASON.NONE));
                    // Requests through the tunnel are addressed by unit ID; the reply's Serial
                    // must be that same ID.
                    var rsp = tunnel.sendBlocking(0x00334502, new GetTargetCmd()) as GetTargetRsp;
                    Assert.NotNull(rsp);
                    Assert.Equal(0x00334502u, rsp.Serial);
                    tunnel.close();
                    tunnel.flush();
                }
                finally
                {
                    Stop(proxy);
                }
            }
        }

        [Fact]
        public void TheProxyRelaysOnlyToTheTunnelsUnitAndAServerThatIsNotThereGivesATimeout()
        {
            using (var unit = new StandIn("PROXY2", "00:11:22:33:45:03"))
            {
                int port = FreePort();
                Process proxy = StartProxy(port, 0x00334503, unit);
                try
                {
                    var tunnel = new TSProxy(new NulLLogTrace());
                    // The proxy serves only 0x00334503, so asking for 0x00AABBCC gives OFFLINE. A
                    // send to the served unit then returns null, while the tunnel itself stays
                    // OPEN.
                    Assert.Equal(ProxyDefs.RESULT.OFFLINE, tunnel.Connect(IPAddress.Loopback, port, 0x00AABBCC, "tests", "LibraryJobTests", 0));
                    Assert.Null(tunnel.sendBlocking(0x00334503, new GetTargetCmd()));
                    Assert.Equal(Connection.ComState.OPEN, tunnel.State);
                    tunnel.close();
                    tunnel.flush();
                }
                finally
                {
                    Stop(proxy);
                }
            }

            var none = new TSProxy(new NulLLogTrace());
            // A fresh FreePort has nothing listening on it, so Connect reports TIMEOUT.
            Assert.Equal(ProxyDefs.RESULT.TIMEOUT, none.Connect(IPAddress.Loopback, FreePort(), 0x00334503, "tests", "LibraryJobTests", 0));
        }

        [Fact]
        public void ACallerDownloadsTheUnitsEventLog()
        {
            using (var unit = new StandIn("EVENTS1", "00:11:22:33:45:04"))
            {
                Connection c = ConnectTCP(unit);
                // Five events fill one packet of four and part of a second.
                for (int i = 0; i < 5; i++)
                    Assert.True(EventInjector.InjectMaintModeEvent(c, i % 2 == 0, EventInjector.EventSource.MobileClient));

                var param = c.sendBlocking(new GetEventLogParamCmd()) as GetEventLogParamRsp;
                Assert.True(param.Success);
                Assert.Equal(5u, param.EventCount);

                // The download is asked for with 1 and 4 and must report four events; the event
                // data then arrives in separate packets.
                var download = c.sendBlocking(new DownloadEventLogCmd(1, 4)) as DownloadEventLogRsp;
                Assert.True(download.Success);
                Assert.Equal(4, download.EventCount);
                var events = new System.Collections.Generic.List<byte[]>();
                // Packets are requested at the per-packet size the download gave until four events
                // are held; the inner bound drops any events past four in the last packet.
                while (events.Count < download.EventCount)
                {
                    var packet = c.sendBlocking(new DownloadEventStub(download.EventsPerPacket)) as DownloadEventPacket;
                    Assert.True(packet.Success);
                    for (int i = 0; i < packet.EventCount && events.Count < download.EventCount; i++)
                        events.Add(packet.EventData(i));
                }
                // Events 1..4: maintenance mode off, on, off, on (event data byte 0: 1 off, 0 on).
                Assert.Equal(new byte[] { 1, 0, 1, 0 }, events.ConvertAll(e => e[5]).ToArray());
                // events[3], the last one collected, must begin with the log's timestamp as a
                // binary date, read from offset 0.
                byte[] newest = events[3];
                Assert.Equal(DataConv.DateToBinary(param.EventTimestamp), DataConv.Byte2Long(ref newest, 0));

                // A range the log cannot serve is refused, yet the link stays open.
                Assert.False(c.sendBlocking(new DownloadEventLogCmd(3, 5)).Success);
                Assert.Equal(Connection.ComState.OPEN, c.State);
                c.close();
            }
        }
    }
}
