/*
 * Checks the library's Connection over TCP against StandIn units: a full settings load with moving
 * readings, a refused request, and one left unanswered. Each test opens its own unit and link
 * through Connect, which waits for the link to open and fails at once if it does not.
 */
using System;
using System.Net;
using System.Threading;
using BelmeLor;
using BelmeLor.Coms;
using BelmeLor.Coms.Command;
using Xunit;

namespace Tests.Unit
{
    public class ConnectionTests
    {
        static Connection Connect(StandIn unit)
        {
            var c = new Connection(new NulLLogTrace());
            c.connectTCP(IPAddress.Loopback, unit.Port, false);
            // Polls up to 100 × 50 ms, about five seconds, then asserts OPEN, so later failures
            // are not blamed on a link still opening.
            for (int i = 0; i < 100 && c.State != Connection.ComState.OPEN; i++)
                Thread.Sleep(50);
            Assert.Equal(Connection.ComState.OPEN, c.State);
            return c;
        }

        [Fact]
        public void ALibraryCallerLoadsTheUnitAndItsReadingsMove()
        {
            using (var unit = new StandIn("TRUCK1", "00:11:22:33:44:55"))
            {
                Connection c = Connect(unit);
                var props = new UnitProperties();
                string msg;
                Assert.True(props.LoadProps(c, UnitProperties.PropertyMask.ALL_SETTINGS, 0, out msg), msg);
                Assert.Equal("TRUCK1", props.Name.Value);
                // The unit ID is expected to be the last three bytes of the address, so 33:44:55
                // gives 0x00334455.
                Assert.Equal(0x00334455u, props.UnitID.Value);
                Assert.True(props.TemplateSize[0].Value > 0);

                // Real-time data is loaded twice, seven seconds apart. The per-wheel transmit
                // counts must differ between the two loads, showing the readings advance.
                Assert.True(props.loadRTD(0, true, c));
                byte[] first = Array.ConvertAll(props.WheelRTD, w => w.press);
                ushort[] counts = Array.ConvertAll(props.WheelRTD, w => w.txCount);
                Thread.Sleep(7000);
                Assert.True(props.loadRTD(0, true, c));
                Assert.NotEqual(counts, Array.ConvertAll(props.WheelRTD, w => w.txCount));
                c.close();
            }
        }

        [Fact]
        public void ARefusedRequestIsAnsweredWithANakAndTheLinkStays()
        {
            using (var unit = new StandIn("TRUCK2", "00:11:22:33:44:56"))
            {
                Connection c = Connect(unit);
                // GetCalCmd(23) comes back as a response with Success false rather than as null,
                // and the link is still open afterwards.
                var rsp = c.sendBlocking(new GetCalCmd(23));
                Assert.NotNull(rsp);
                Assert.False(rsp.Success);
                Assert.Equal(Connection.ComState.OPEN, c.State);
                c.close();
            }
        }

        [Fact]
        public void AnUnansweredRequestTimesOutAndClosesTheLink()
        {
            using (var unit = new StandIn("TRUCK3", "00:11:22:33:44:57"))
            {
                Connection c = Connect(unit);
                // sendBlocking gives null for this request. The link is then expected to reach
                // CLOSED within 40 × 50 ms, about two seconds.
                Assert.Null(c.sendBlocking(new GetTargetExtCmd()));
                for (int i = 0; i < 40 && c.State != Connection.ComState.CLOSED; i++)
                    Thread.Sleep(50);
                Assert.Equal(Connection.ComState.CLOSED, c.State);
            }
        }
    }
}
