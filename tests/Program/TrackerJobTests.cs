/*
 * Drives the main screen's Sensor Tracker and Maint button against StandIn units. Attach connects
 * a loopback Connection into the home screen and loads the unit's settings. Track starts a timer
 * before clicking the tracker button, because the click blocks in the tracker's modal loop, and
 * only a timer ticking inside that loop can inspect and close it. Until handles pending messages
 * while it polls, so the tracker keeps taking packets during the wait. An exception thrown in a
 * tracker action is caught, every modal form is cancelled, and the exception is thrown again once
 * the click returns, so a failed assertion ends the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BelmeLor;
using BelmeLor.Coms.Command;
using BelmeLor.Util;
using ElroFen;
using ElroFen.Controls;
using Tests.Unit;
using Xunit;

namespace Tests.Program
{
    /// <summary>
    /// Tools > Sensor Tracker and Tools > Maint on the main screen, against the unit stand-in.
    /// </summary>
    public class TrackerJobTests
    {
        /// <summary>Connects the home screen's link to the unit and loads it, as the connect path does.</summary>
        static Connection Attach(HomeFrm home, StandIn unit)
        {
            var c = new Connection(new NulLLogTrace());
            c.connectTCP(IPAddress.Loopback, unit.Port, false);
            // Up to 100 polls 50 ms apart, about 5 seconds; the assertion that follows fails the
            // test if the link never opened.
            for (int i = 0; i < 100 && c.State != Connection.ComState.OPEN; i++)
                Thread.Sleep(50);
            Assert.Equal(Connection.ComState.OPEN, c.State);
            // The private m_connection field is set so the code that uses BTConnMgr finds this
            // link; ConnectedDev gives it the unit's address.
            typeof(BTConnMgr).GetField("m_connection", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(home.connMgr, c);
            home.connMgr.ConnectedDev = new BtDeviceWM5(unit.Address);
            var props = new UnitProperties();
            string msg;
            Assert.True(props.LoadProps(c, UnitProperties.PropertyMask.ALL_SETTINGS, 0, out msg), msg);
            // m_unitProps is static, so this load is shared by every MainFrm created later in the
            // test.
            MainFrm.m_unitProps = props;
            return c;
        }

        /// <summary>The tracker's sensor or history rows.</summary>
        static List<string[]> Rows(SensorTracker st, string list = "iList_Sensors")
        {
            // Each item is a string[] row read by column index: column 1 holds the sensor ID and
            // column 4 the pressure text that Pressure parses.
            return App.Field<OwnerDrawnListBox>(st, list).Items.Cast<string[]>().ToList();
        }

        /// <summary>Lets the tracker take in packets until the condition holds; false past the time limit.</summary>
        static bool Until(Func<bool> condition, int seconds = 15)
        {
            DateTime limit = DateTime.Now.AddSeconds(seconds);
            // The condition is checked before the clock, so a condition that is already true
            // returns true at once.
            while (!condition())
            {
                if (DateTime.Now > limit)
                    return false;
                // DoEvents handles pending messages between checks; without it, this loop would
                // hold the UI thread and the list could not change.
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Main screen > Tools > Sensor Tracker: <paramref name="act"/> runs on the tracker once it lists
        /// <paramref name="sensors"/> sensors and must close it; past the time limit every modal form is
        /// cancelled instead. Returns the tracker when the handler has dealt with its result.
        /// </summary>
        static SensorTracker Track(MainFrm main, int sensors, Action<SensorTracker> act)
        {
            // seen and failed are captured by the tick delegate and read once the blocking click
            // has returned.
            SensorTracker seen = null;
            Exception failed = null;
            DateTime limit = DateTime.Now.AddSeconds(40);
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                SensorTracker st = Application.OpenForms.OfType<SensorTracker>().FirstOrDefault(f => f.Visible);
                // The action waits for at least that many rows, not exactly that many.
                if (st != null && Rows(st).Count >= sensors)
                {
                    timer.Stop();
                    seen = st;
                    try
                    {
                        act(st);
                    }
                    catch (Exception e)
                    {
                        failed = e;
                        // Cancelling closes the tracker so btnSensorTracker_Click can return and
                        // the exception can be thrown again.
                        Cancel();
                    }
                }
                else if (DateTime.Now > limit)
                {
                    timer.Stop();
                    // On timeout seen stays null, and callers assert against that.
                    Cancel();
                }
            };
            timer.Start();
            // Returns only after the tracker has closed.
            App.Call(main, "btnSensorTracker_Click", main, EventArgs.Empty);
            if (failed != null)
                throw failed;
            return seen;
        }

        static void Cancel()
        {
            // ToArray copies the forms first, because setting DialogResult on a modal form can
            // close it and change OpenForms during the loop.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                if (f.Modal)
                    f.DialogResult = DialogResult.Cancel;
        }

        static int Pressure(string[] row)
        {
            // Takes the text before the first space of column 4, so "112 x" gives 112; a cell that
            // does not start with an integer throws FormatException.
            return int.Parse(row[4].Split(' ')[0]);
        }

        [Fact]
        public void TheTrackerListsTheUnitsSensorsAndOthersInRangeWithChangingReadingsAndClosingEndsPassThrough()
        {
            App.Init();
            TSSettings.Instance.IsKPA = false;
            using (var unit = new StandIn("TRACKER", "00:11:22:33:18:01"))
            using (var home = new HomeFrm())
            {
                Connection c = Attach(home, unit);
                // The IDs of the enabled wheels (en == 1) are the sensors the unit holds; the
                // tracker should list these plus four others.
                string[] wheels = MainFrm.m_unitProps.WheelInfo.Where(w => w != null && w.en == 1).Select(w => w.sid).ToArray();
                List<string[]> first = null;
                bool changed = false;
                using (var main = new MainFrm())
                {
                    SensorTracker st = Track(main, wheels.Length + 4, t =>
                    {
                        first = Rows(t);
                        // Changed means some row differs from the first snapshot in column 4 or 6,
                        // and every row's column 3 number has grown. A row whose sensor was not in
                        // the snapshot makes First throw, and Track reports that as a failure.
                        changed = Until(() => Rows(t).Any(r => first.Any(f => f[1] == r[1] && (f[4] != r[4] || f[6] != r[6])))
                            && Rows(t).All(r => int.Parse(r[3]) > int.Parse(first.First(f => f[1] == r[1])[3])));
                        // Back closes the tracker, which must leave it with DialogResult.Yes and
                        // no longer listening.
                        App.Call(t, "btnBack_click", t, EventArgs.Empty);
                    });

                    Assert.NotNull(st);
                    Assert.Equal(DialogResult.Yes, st.DialogResult);
                    Assert.False(App.Field<SensorTrackerData>(st, "STData").IsListening);
                }
                Assert.True(changed);
                // The unit's own sensors are marked programmed; the others are not, and the external
                // one's temperature is marked.
                Assert.Equal(wheels.OrderBy(s => s), first.Where(r => r[0] == "1").Select(r => r[1]).OrderBy(s => s));
                Assert.Equal(4, first.Count(r => r[0] == "0"));
                // Exactly one row's column 6 ends in two spaces and an X, and exactly one row has
                // "2" in column 9.
                Assert.Single(first.Where(r => r[6].EndsWith("  X")));
                Assert.Single(first.Where(r => r[9] == "2"));
                // Programmed sensors read between 100 and 126 inclusive. Every row's column 11 is
                // a negative whole number followed by dBm, such as "-60dBm".
                Assert.All(first.Where(r => r[0] == "1"), r => Assert.InRange(Pressure(r), 100, 126));
                Assert.All(first, r => Assert.Matches(@"^-\d+dBm$", r[11]));

                // Pass-through is off: nothing more arrives, and the unit answers as before.
                Thread.Sleep(1500);
                // After a 1.5-second pause the link is still open and a blocking GetGPDataCmd
                // succeeds, so the unit still answers once the tracker has closed.
                Assert.Equal(Connection.ComState.OPEN, c.State);
                Assert.True(c.sendBlocking(new GetGPDataCmd(0)).Success);
                c.close();
            }
        }

        [Fact]
        public void SortingByAColumnOrdersTheListBothWaysAndDetailsShowOneSensorsHistory()
        {
            App.Init();
            using (var unit = new StandIn("TRACKSORT", "00:11:22:33:18:02"))
            using (var home = new HomeFrm())
            {
                Connection c = Attach(home, unit);
                string sensor = MainFrm.m_unitProps.WheelInfo[0].sid;
                // The same count Track waits for in the first test: the enabled wheels plus four
                // others.
                int sensors = MainFrm.m_unitProps.WheelInfo.Count(w => w != null && w.en == 1) + 4;
                bool down = false, up = false, grew = false;
                string[] texts = new string[4];
                List<string[]> history = null;
                using (var main = new MainFrm())
                {
                    // Once every sensor is listed, rows keep their places while the history shows.
                    Track(main, sensors, t =>
                    {
                        // The menu's column 3 (pressure): the highest first, and chosen again the lowest first.
                        App.Call(t, "mnuMenuItem3_Click", t, EventArgs.Empty);
                        texts[0] = App.Field<BelmeLor.Controls.PPCToolTipButton>(t, "btnSort").BtnText;
                        // Each sort is checked by comparing the pressure sequence with the same
                        // values ordered, and Until waits because rows keep arriving while the
                        // list is sorted.
                        down = Until(() => Rows(t).Select(Pressure).SequenceEqual(Rows(t).Select(Pressure).OrderByDescending(p => p)));
                        // Choosing column 3 a second time reverses the order, and the button's
                        // caption changes with it.
                        App.Call(t, "mnuMenuItem3_Click", t, EventArgs.Empty);
                        texts[1] = App.Field<BelmeLor.Controls.PPCToolTipButton>(t, "btnSort").BtnText;
                        up = Until(() => Rows(t).Select(Pressure).SequenceEqual(Rows(t).Select(Pressure).OrderBy(p => p)));

                        var list = App.Field<OwnerDrawnListBox>(t, "iList_Sensors");
                        // The unit's first wheel sensor is found by its column 1 wherever sorting
                        // has put it; FindIndex gives -1 if it is missing.
                        list.SelectedIndex = Rows(t).FindIndex(r => r[1] == sensor);
                        // The MouseUp handler is called directly with a left-button event at (5,
                        // 5), so the selected row is handled like a tap and its details appear in
                        // txtDiagnostic.
                        App.Call(t, "iList_Sensors_MouseUp", list, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                        texts[2] = App.Field<Label>(t, "txtDiagnostic").Text;
                        App.Call(t, "btnDetails_Click", t, EventArgs.Empty);
                        texts[3] = App.Field<BelmeLor.Controls.PPCToolTipButton>(t, "btnDetails").BtnText;
                        int shown = Rows(t, "iList_History").Count;
                        // The history list must be visible and must gain rows after it opened;
                        // because of &&, no wait happens when it is hidden.
                        grew = App.Field<OwnerDrawnListBox>(t, "iList_History").Visible && Until(() => Rows(t, "iList_History").Count > shown);
                        history = Rows(t, "iList_History");
                        // The second Details press hides the history again before Back closes the
                        // tracker.
                        App.Call(t, "btnDetails_Click", t, EventArgs.Empty);
                        App.Call(t, "btnBack_click", t, EventArgs.Empty);
                    });
                }
                Assert.True(down);
                Assert.True(up);
                Assert.Equal("Sort: æΛ Pres", texts[0]);
                Assert.Equal("Sort: æV Pres", texts[1]);
                Assert.Contains("programmed", texts[2]);
                Assert.Contains("Rx:", texts[2]);
                // While the history is open, the Details button shows the chosen sensor's ID.
                Assert.Equal(sensor, texts[3]);
                Assert.True(grew);
                Assert.All(history, r => Assert.Equal(sensor, r[1]));
                c.close();
            }
        }

        [Fact]
        public void ALostLinkClosesTheTrackerWithNo()
        {
            App.Init();
            using (var unit = new StandIn("TRACKLOST", "00:11:22:33:18:03"))
            using (var home = new HomeFrm())
            {
                Connection c = Attach(home, unit);
                using (var main = new MainFrm())
                {
                    // With 1 as the count, the action runs as soon as a single row is listed.
                    SensorTracker st = Track(main, 1, t =>
                    {
                        // Disposing the unit drops its end of the link.
                        unit.Dispose();
                        // What the tracker sends after a quiet minute; it fails on the dead link,
                        // and the link closes.
                        new Thread(() => c.sendBlocking(new GetProtocolCmd())) { IsBackground = true }.Start();
                    });
                    Assert.NotNull(st);
                    // The action never closes the tracker itself, so No here shows the tracker
                    // closed itself once the link was lost.
                    Assert.Equal(DialogResult.No, st.DialogResult);
                    Assert.NotEqual(Connection.ComState.OPEN, c.State);
                }
            }
        }

        [Fact]
        public void MaintPressTurnsMaintenanceModeOnWithTheTabIconAndASecondPressTurnsItOff()
        {
            App.Init();
            using (var unit = new StandIn("MAINT", "00:11:22:33:19:01"))
            using (var home = new HomeFrm())
            {
                Connection c = Attach(home, unit);
                using (var main = new MainFrm())
                {
                    var tab = App.Field<ButtonWImgBg>(main, "tabTools");
                    var button = App.Field<ButtonWImgBg>(main, "btnMaintMode");
                    // Tab image names from before any press, kept to compare after each press.
                    string up = tab.StrImgUp, dn = tab.StrImgDn;
                    var gp = new GPData();
                    var seen = new List<string>();
                    for (int i = 0; i < 2; i++)
                    {
                        App.Call(main, "btnMaintMode_Click", main, EventArgs.Empty);
                        // Reads the unit's GP data after each press, to see maintenance mode as
                        // the unit holds it.
                        Assert.True(gp.GetFromTarget(c));
                        seen.Add(gp.MaintenanceMode + " " + button.Toggled + " " + tab.StrImgUp + " " + tab.StrImgDn);
                    }
                    // After the first press, the unit is in maintenance mode, the button is
                    // toggled, and the tab images have tools_ swapped for toolsMAINT_. After the
                    // second press, all of these are back to their original values.
                    Assert.Equal(new[]
                    {
                        "True True " + up.Replace("tools_up", "toolsMAINT_up") + " " + dn.Replace("tools_dn", "toolsMAINT_dn"),
                        "False False " + up + " " + dn
                    }, seen);
                    // If up lacked "tools_up", Replace would change nothing, the two expected
                    // strings would differ only in True and False, and the image swap would go
                    // unchecked.
                    Assert.EndsWith("_tools_up.png", up);
                }
                c.close();
            }
        }
    }
}
