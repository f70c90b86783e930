/*
 * Covers downloading a unit's log into .tm2 files, joining a later download onto a stored one, and
 * showing saved logs in the viewer and the browser. Attach connects a Connection over loopback TCP
 * to a StandIn, puts it into the home screen's manager and loads the unit's properties into the
 * static MainFrm.m_unitProps, so each MainFrm is created only after it. Forms the program opens
 * modally are handled by OnForm, whose timer ticks inside their loops. Each test works in its own
 * temporary log folder set in the settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BelmeLor;
using BelmeLor.Coms;
using BelmeLor.Coms.Command;
using ElroFen;
using Tests.Unit;
using Xunit;

namespace Tests.Program
{
    public class DataLogJobTests
    {
        /// <summary>
        /// Sets the unit's clock (0xA9: [2..5] UTC time as DateToBinary, [6] time zone), so the
        /// stand-in stamps its next records later without a test waiting for them.
        /// </summary>
        class SetClockCmd : ComCommand
        {
            /// <summary>
            /// The UTC time written into the frame by Data.
            /// </summary>
            readonly DateTime time;

            public SetClockCmd(DateTime utc)
            {
                time = utc;
                // The response waits for a reply to cmd_SET_RTC.
                m_response = new GenericRsp(2000, MessageDefs.cmd_SET_RTC);
            }

            public override byte[] Data()
            {
                // Nine bytes: source, command, four time bytes at 2 to 5, byte 6 left at 0 as
                // never set, and a CRC at 7 and 8.
                byte[] d = new byte[9];
                d[0] = MessageDefs.id_SOURCE_COMMAND;
                d[1] = MessageDefs.cmd_SET_RTC;
                DataConv.Long2Byte(DataConv.DateToBinary(time), ref d, 2);
                // The CRC covers the first seven bytes, seeded with 0xFFFF, and is written after
                // them.
                DataConv.Short2Byte(DataConv.calcCRC(ref d, 0, 7, 0xFFFF), ref d, 7);
                return d;
            }

            public override string Name
            {
                get { return "Set Clock"; }
            }
        }

        /// <summary>Acts once on the next visible form of type T that opens on this thread.</summary>
        static void OnForm<T>(Func<T, bool> which, Action<T> act) where T : Form
        {
            // The same timer approach as a modal dialog's loop needs, but with a filter for which
            // form to act on.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // The list is copied first because act may open or close forms while the loop
                // runs.
                foreach (T f in Application.OpenForms.OfType<T>().ToList())
                {
                    if (f.Visible && which(f))
                    {
                        timer.Stop();
                        act(f);
                        return;
                    }
                }
            };
            timer.Start();
        }

        static string Folder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "tests-logs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The path ends with a separator because callers append file names straight onto it.
            return folder + Path.DirectorySeparatorChar;
        }

        static Connection Connect(StandIn unit)
        {
            var c = new Connection(new NulLLogTrace());
            c.connectTCP(IPAddress.Loopback, unit.Port, false);
            // Waits up to 100 times 50 ms, five seconds, for the link to open; the assert then
            // fails the test if it never does.
            for (int i = 0; i < 100 && c.State != Connection.ComState.OPEN; i++)
                Thread.Sleep(50);
            Assert.Equal(Connection.ComState.OPEN, c.State);
            return c;
        }

        /// <summary>Connects the home screen's link to the unit and loads it, as the connect path does.</summary>
        static Connection Attach(HomeFrm home, StandIn unit)
        {
            Connection c = Connect(unit);
            // Puts the connection into the manager's private field, so the home screen uses it as
            // if it had connected itself.
            typeof(BTConnMgr).GetField("m_connection", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(home.connMgr, c);
            home.connMgr.ConnectedDev = new BtDeviceWM5(unit.Address);
            var props = new UnitProperties();
            string msg;
            Assert.True(props.LoadProps(c, UnitProperties.PropertyMask.ALL_SETTINGS, 0, out msg), msg);
            // Static, so MainFrm objects created afterwards read these properties.
            MainFrm.m_unitProps = props;
            return c;
        }

        static string Label(MainFrm main, string name)
        {
            return App.Field<Control>(main, name).Text;
        }

        static string Shown(DateTime t)
        {
            // Local short time, two spaces, then short date: the form the date labels are compared
            // with.
            return t.ToLocalTime().ToShortTimeString() + "  " + t.ToLocalTime().ToShortDateString();
        }

        [Fact]
        public void SyncDownloadsTheWholeLogThenJoinsOnlyTheNewRecords()
        {
            App.Init();
            string folder = Folder();
            TSSettings.Instance.LogFolderPath = folder;
            using (var unit = new StandIn("DLSYNC", "00:11:22:33:46:01", "--log-interval", "1"))
            using (var home = new HomeFrm())
            {
                Connection c = Attach(home, unit);
                using (var main = new MainFrm())
                {
                    // With a one-second interval the unit has logged a few records before the
                    // first download.
                    Thread.Sleep(2500);
                    App.Call(main, "tabDLdl_Click", main, EventArgs.Empty);
                    // Before any download the start label shows N\A.
                    Assert.Equal("N\\A", Label(main, "lblDLStart"));

                    App.Call(main, "btnDLdl_Click", main, EventArgs.Empty);
                    string[] files = Directory.GetFiles(folder, "*.tm2");
                    Assert.Single(files);
                    var first = new DataLogFile(files[0]);
                    // The file name is the unit name, an underscore and the generation stamp in
                    // hex.
                    Assert.Equal("DLSYNC_" + DataConv.DateToBinary(first.iDataLog.LogInfo.genStamp).ToString("X") + ".tm2", Path.GetFileName(files[0]));
                    Assert.True(first.iDataLog.LogInfo.logCount > 0);
                    Assert.Equal(Shown(first.iDataLog.LogInfo.startTime), Label(main, "lblDLStart"));
                    Assert.Equal(Shown(first.iDataLog.LogInfo.endTime), Label(main, "lblDLEnd"));

                    // Records stamped within a minute of the stored end are not asked for again.
                    Thread.Sleep(1500);
                    Assert.True(c.sendBlocking(new SetClockCmd(DateTime.UtcNow.AddMinutes(2))).Success);
                    Thread.Sleep(2500);
                    App.Call(main, "btnDLdl_Click", main, EventArgs.Empty);

                    var joined = new DataLogFile(files[0]);
                    DataLog.LogRange ring = new DataLog().dev_logRange(c, MainFrm.m_unitProps);
                    uint onUnit = DataLog.LogRange.range(ring.rangeStart, ring.rangeEnd, ring.maxLogs);
                    Assert.Equal(first.iDataLog.LogInfo.startTime, joined.iDataLog.LogInfo.startTime);
                    Assert.True(joined.iDataLog.LogInfo.endTime > first.iDataLog.LogInfo.endTime.AddMinutes(1));
                    // The joined count is at least one more than before and below the unit's
                    // total, since records already stored are not fetched again.
                    Assert.InRange(joined.iDataLog.LogInfo.logCount, first.iDataLog.LogInfo.logCount + 1, onUnit - 1);
                    Assert.Equal(Shown(joined.iDataLog.LogInfo.endTime), Label(main, "lblDLEnd"));
                    // The second download also leaves a file with _1 added to the name.
                    Assert.True(File.Exists(files[0].Replace(".tm2", "_1.tm2")));
                }
                c.close();
            }
        }

        [Fact]
        public void TheViewerDrawsTheSyncedLogAndItsTogglesZoomAndTimeBarRedrawIt()
        {
            App.Init();
            TSSettings.Instance.LogFolderPath = Folder();
            using (var unit = new StandIn("DLVIEW", "00:11:22:33:46:02", "--log-interval", "1"))
            using (var home = new HomeFrm())
            {
                Connection c = Attach(home, unit);
                using (var main = new MainFrm())
                {
                    App.Call(main, "populateFields");
                    Thread.Sleep(2500);
                    App.Call(main, "tabDLdl_Click", main, EventArgs.Empty);
                    App.Call(main, "btnDLdl_Click", main, EventArgs.Empty);
                    // All but the newest records are moved three days back, so the log is long
                    // enough for the viewer to zoom and slide.
                    string file = Directory.GetFiles(TSSettings.Instance.LogFolderPath, "*.tm2")[0];
                    byte[] b = File.ReadAllBytes(file);
                    // Records start after six bytes plus the current header length and are 16
                    // bytes each, with a four-byte time at offset 11.
                    int header = 6 + DataLogFile.CUR_HEADER_LEN;
                    // The last record's time is taken as the newest.
                    uint newest = DataConv.Byte2Long(ref b, b.Length - 16 + 11);
                    for (int o = header; o < b.Length; o += 16)
                        if (DataConv.Byte2Long(ref b, o + 11) < newest)
                            DataConv.Long2Byte(DataConv.DateToY2KO(DataConv.Y2KOToDate(DataConv.Byte2Long(ref b, o + 11)).AddDays(-3)), ref b, o + 11);
                    File.WriteAllBytes(file, b);

                    string[] seen = null;
                    OnForm<DatalogViewerFrm>(v => true, v =>
                    {
                        Func<string> wheel = () => App.Field<Label>(v, "lblWheel").Text;
                        Func<string> date = () => App.Field<Label>(v, "lblDate").Text;
                        var bar = App.Field<ElroFen.Controls.TimeScaleBar>(v, "iXAxis");
                        var s = new System.Collections.Generic.List<string> { wheel(), date() };
                        App.Call(v, "btnScaleT_Click", v, EventArgs.Empty);
                        s.Add(wheel());
                        App.Call(v, "btnScaleP_Click", v, EventArgs.Empty);
                        s.Add(wheel());
                        // The handler is shared by both zoom buttons, so the sender chooses zoom
                        // out.
                        App.Call(v, "btnZoomIn_Out_Click", App.Field<Control>(v, "btnZoomOut"), EventArgs.Empty);
                        s.Add(date());
                        DateTime before = bar.timeBegin;
                        // Dragging on the bar to the right brings earlier records into view.
                        int x = (App.Field<int>(bar, "xTSliderBegin") + App.Field<int>(bar, "xTSliderEnd")) / 2;
                        App.Call(bar, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, bar.Height / 2, 0));
                        App.Call(bar, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x + 30, bar.Height / 2, 0));
                        App.Call(bar, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x + 30, bar.Height / 2, 0));
                        s.Add((bar.timeBegin < before).ToString());
                        seen = s.ToArray();
                        // Back closes the viewer, which lets btnDLViewer_Click return.
                        App.Call(v, "btnBack_click", v, EventArgs.Empty);
                    });
                    App.Call(main, "btnDLViewer_Click", main, EventArgs.Empty);

                    Assert.NotNull(seen);
                    Assert.Equal("Wheel 1 - Pressure", seen[0]);
                    Assert.StartsWith("1 day from", seen[1]);
                    Assert.Equal("Wheel 1 - Prs vs Tmp", seen[2]);
                    Assert.Equal("Wheel 1 - Temperature", seen[3]);
                    Assert.StartsWith("2 days from", seen[4]);
                    Assert.Equal("True", seen[5]);
                }
                c.close();
            }
        }

        /// <summary>Downloads the unit's whole log and saves it as a sync names it.</summary>
        static void SaveLog(StandIn unit, string folder, int waitMs)
        {
            Connection c = Connect(unit);
            var props = new UnitProperties();
            string msg;
            Assert.True(props.LoadProps(c, UnitProperties.PropertyMask.ALL_SETTINGS, 0, out msg), msg);
            Thread.Sleep(waitMs);
            var log = new DataLog();
            DataLog.LogRange r = log.dev_logRange(c, props);
            // Downloads from range start to end, then log_parse and LogInfo give the file its
            // contents and header.
            uint n = log.dev_download(c, props, r.rangeStart, r.rangeEnd, null, "", 1);
            log.log_parse(null, "");
            log.LogInfo = new DataLogFile.DataLogInfo(props, r.startDate, r.endDate, r.genDate, n);
            // Names the file as a sync does: unit name, underscore, generation date in hex.
            Assert.True(new DataLogFile(log).Save(folder + props.Name.Value + "_" + DataConv.DateToBinary(r.genDate).ToString("X") + ".tm2"));
            c.close();
        }

        [Fact]
        public void TheBrowserListsSavedLogsWithoutAUnitAndViewsThem()
        {
            App.Init();
            string folder = Folder();
            using (var unit = new StandIn("DLLONG", "00:11:22:33:46:03", "--log-interval", "1"))
                SaveLog(unit, folder, 2500);
            using (var unit = new StandIn("DLSHORT", "00:11:22:33:46:04"))
                SaveLog(unit, folder, 0);
            TSSettings.Instance.LogFolderPath = folder;

            using (var browser = new DatalogBrowser())
            {
                browser.Show();
                var list = App.Field<ElroFen.Controls.OwnerDrawnListBox>(browser, "DLList1");
                var rows = list.Items.Cast<object[]>().ToList();
                // Each browser row holds the unit name first; the order is not fixed, hence the
                // sort.
                Assert.Equal(new[] { "DLLONG", "DLSHORT" }, rows.Select(r => (string)r[0]).OrderBy(x => x));
                var layouts = App.Field<WHTemplate[]>(browser, "WHTs");
                Assert.All(layouts, Assert.NotNull);
                int longRow = rows.FindIndex(r => (string)r[0] == "DLLONG");
                // The later of the row's two times is at index 2.
                Assert.True((DateTime)rows[longRow][2] >= (DateTime)rows[longRow][1]);

                bool viewed = false;
                OnForm<DatalogViewerFrm>(v => true, v =>
                {
                    viewed = true;
                    App.Call(v, "btnBack_click", v, EventArgs.Empty);
                });
                list.SelectedIndex = longRow;
                App.Call(browser, "btnView_Click", browser, EventArgs.Empty);
                Assert.True(viewed);

                var asked = App.Answer(DialogResult.OK);
                // With two rows, 1 - longRow picks the other one.
                list.SelectedIndex = 1 - longRow;
                App.Call(browser, "btnView_Click", browser, EventArgs.Empty);
                // The short log is refused with a message, answered OK, and no viewer opens.
                Assert.Contains("There is insufficient data to display.", asked());
            }
        }

        [Fact]
        public void WithNoFolderSetTheBrowserAsksForOneNewFolderMakesOneAndTheChoiceIsKept()
        {
            App.Init();
            // Away from the temporary folder, whose subfolders come and go while the tree reads them.
            string parent = Path.Combine(Path.GetDirectoryName(typeof(App).Assembly.Location), "tests-logs-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(parent);
            // The folder in the backslash form that the browser and the settings store.
            string shown = parent.Replace(Path.DirectorySeparatorChar, '\\');
            // An empty folder setting makes the browser ask for one while it is being built.
            TSSettings.Instance.LogFolderPath = "";

            // Past the limit every modal form is cancelled, so a broken job ends the test.
            DateTime limit = DateTime.Now.AddSeconds(30);
            var watchdog = new System.Windows.Forms.Timer { Interval = 200 };
            watchdog.Tick += delegate
            {
                if (DateTime.Now > limit)
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        f.DialogResult = DialogResult.Cancel;
            };
            watchdog.Start();

            // Yes to the question that the folder is not set, which opens the folder browser.
            var asked = App.Answer(DialogResult.Yes);
            Func<string> confirmed = null;
            // On the small screen the new-folder dialog hands the typing to a copy of itself that it owns.
            OnForm<ElroFen.Dialogs.TextAZInputDialog>(d => Screen.PrimaryScreen.Bounds.Height >= 641 || d.Owner is ElroFen.Dialogs.TextAZInputDialog, d =>
            {
                App.Field<TextBox>(d, "txtResults").Text = "made";
                confirmed = App.Answer(DialogResult.Yes);
                App.Call(d, "btnOk_click", d, EventArgs.Empty);
            });
            // The folder browser is found by its type name and driven through reflection.
            OnForm<Form>(f => f.GetType().Name == "FolderBrowserForm", f =>
            {
                // The path is given without the trailing backslash.
                f.GetType().GetProperty("SelectedPath").SetValue(f, shown.TrimEnd('\\'));
                App.Call(f, "btnNewFldr_Click", f, EventArgs.Empty);
                App.Call(f, "btnOk_Click", f, EventArgs.Empty);
            });
            // All the dialogs above open while the browser is being built, so the asserts follow
            // its construction.
            using (var browser = new DatalogBrowser())
            {
                watchdog.Stop();
                Assert.Contains("The datalog download folder was not set.", asked());
                Assert.Contains("Are you want to create this new folder?", confirmed());
                Assert.True(Directory.Exists(Path.Combine(parent, "made")));
                Assert.Equal(shown + "made\\", TSSettings.Instance.LogFolderPath);
            }
            // Clearing the private field makes the property read the stored value again, as a new
            // start would.
            typeof(TSSettings).GetField("logFolderPath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(TSSettings.Instance, null);
            Assert.Equal(shown + "made\\", TSSettings.Instance.LogFolderPath);
            Directory.Delete(parent, true);
        }
    }
}
