/*
 * Drives the program's connect path against StandIn units found through the BT_DEVICES list: Home
 * starts the home screen, Search presses Vehicle Search, waits for the chooser to list the unit
 * online, connects, and hands the loaded main screen to a callback. Handlers given to App.When are
 * registered before the button call that opens the chooser, because that call returns only after
 * the chooser and the main screen have closed. Each callback must leave the main screen by
 * disconnecting or by answering the reconnect question. Every test that searches calls stopSearch
 * at its end.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelmeLor;
using BelmeLor.Controls;
using ElroFen;
using Tests.Unit;
using Xunit;

namespace Tests.Program
{
    /// <summary>
    /// Home's Bluetooth button, Vehicle Search, the chooser and the main screen against unit stand-ins.
    /// </summary>
    public class ConnectJobTests
    {
        /// <summary>Home as Main starts it, with the Bluetooth stand-in seeing the given units.</summary>
        static HomeFrm Home(params StandIn[] units)
        {
            // App.Init runs first so each test starts from the same program state before the
            // variables below are read.
            App.Init();
            // The variables are process-wide, so each call replaces the previous test's list; with
            // no units the list joined by ";" is empty.
            Environment.SetEnvironmentVariable("BT_DEVICES", string.Join(";", units.Select(u => u.Device)));
            Environment.SetEnvironmentVariable("BT_INQUIRY_MS", "300");
            var home = new HomeFrm();
            home.Show();
            return home;
        }

        static ElroFen.Controls.deviceList Devices
        {
            // Reads the chooser's private device list; valid only while MainFrm.btChooser exists.
            get { return App.Field<ElroFen.Controls.deviceList>(MainFrm.btChooser, "devList"); }
        }

        /// <summary>The chooser's row for an address ([0] state, [1] name, [2] address), or null.</summary>
        static string[] Row(string address)
        {
            // Returning null while the chooser is missing or hidden keeps the App.When conditions
            // false instead of throwing.
            if (MainFrm.btChooser == null || !MainFrm.btChooser.Visible)
                return null;
            // The chooser stores addresses without colons, so "00:11:22:33:12:01" and
            // "001122331201" both match the same row.
            return Devices.Items.Cast<string[]>().FirstOrDefault(r => r[2] == address.Replace(":", ""));
        }

        static void Select(string address)
        {
            // If the row is absent, IndexOf(null) gives -1 and the selection is cleared, so
            // callers select only after Row has found the address.
            Devices.SelectedIndex = Devices.Items.IndexOf(Row(address));
        }

        static T Field<T>(string name)
        {
            return App.Field<T>(MainFrm.instance, name);
        }

        static void Click(Control c)
        {
            // Raises the protected Control.OnClick through reflection, which fires Click as a tap
            // would without needing a mouse.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Home > Vehicle Search: once the chooser lists the unit online it is selected and connected;
        /// <paramref name="connected"/> then runs on the main screen with the unit loaded and must close
        /// it. Returns the unit's row as the chooser listed it, when the search handler has dealt with the
        /// main screen's result.
        /// </summary>
        static string[] Search(HomeFrm home, StandIn unit, Action<MainFrm> connected)
        {
            string[] listed = null;
            // Waits for the state "1online", not just any row, because a known unit can be listed
            // before it answers.
            App.When(() => Row(unit.Address) != null && Row(unit.Address)[0] == "1online", () =>
            {
                // The row is copied before Connect runs, so later changes to the chooser do not
                // alter what is returned.
                listed = (string[])Row(unit.Address).Clone();
                Select(unit.Address);
                App.Call(MainFrm.btChooser, "btnConnect_Click", MainFrm.btChooser, EventArgs.Empty);
            });
            // An enabled wheelTimer is treated as the point where the unit is loaded; the callback
            // runs only once all three conditions hold.
            App.When(() => MainFrm.instance != null && MainFrm.instance.Visible && Field<Timer>("wheelTimer").Enabled,
                () => connected((MainFrm)MainFrm.instance));
            App.Call(home, "btnBTSearch_Click", home, EventArgs.Empty);
            return listed;
        }

        static Func<string> Disconnect(MainFrm main)
        {
            // The Yes answer is set up before the click because the click asks a question; the
            // returned function gives that question's text afterwards.
            var asked = App.Answer(DialogResult.Yes);
            App.Call(main, "buttons_disconnectedClick", main, EventArgs.Empty);
            return asked;
        }

        static void Poll(MainFrm main)
        {
            // secondCount is zeroed before the tick handler is called directly, so each Poll runs
            // the tick from the same count whatever the running timer had reached.
            typeof(MainFrm).GetField("secondCount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, 0);
            App.Call(main, "wheelTimer_Tick", main, EventArgs.Empty);
        }

        [Fact]
        public void TheBluetoothButtonTurnsTheRadioOffAndOnAgainAndSearches()
        {
            using (var home = Home())
            {
                btRadioMode mode;
                // The radio starts on, so the first click below turns it off.
                Assert.True(home.btOn);
                // The button reads its images once, and again only when one is renamed.
                var onOff = App.Field<ElroFen.Controls.ButtonWImgBg>(home, "btnBTOnOff");
                // Paints into a throwaway bitmap and returns the cached bmpUp, so reference
                // equality shows whether the image was loaded again.
                Func<Bitmap> painted = () =>
                {
                    using (var g = Graphics.FromImage(new Bitmap(onOff.Width, onOff.Height)))
                        App.Call(onOff, "OnPaint", new PaintEventArgs(g, onOff.ClientRectangle));
                    return App.Field<Bitmap>(onOff, "bmpUp");
                };
                Bitmap on = painted();
                // Two paints with no rename return the same bitmap object.
                Assert.Same(on, painted());
                App.Call(home, "btnBTOnOff_Click", home, EventArgs.Empty);
                // After the click the button's image name changes, so the next paint loads a new
                // bitmap.
                Assert.NotSame(on, painted());
                BtStackWM5.BthGetMode(out mode);
                Assert.Equal(btRadioMode.PowerOff, mode);
                Assert.Equal("homeBTOFF_up.png", App.Field<ElroFen.Controls.ButtonWImgBg>(home, "btnBTOnOff").StrImgUp);
                // With the radio off, Vehicle Search is disabled.
                Assert.False(App.Field<ElroFen.Controls.ButtonWImgBg>(home, "btnBTSearch").Enabled);

                App.Call(home, "btnBTOnOff_Click", home, EventArgs.Empty);
                BtStackWM5.BthGetMode(out mode);
                Assert.NotEqual(btRadioMode.PowerOff, mode);
                Assert.Equal("homeBTON_up.png", App.Field<ElroFen.Controls.ButtonWImgBg>(home, "btnBTOnOff").StrImgUp);
                Assert.True(App.Field<ElroFen.Controls.ButtonWImgBg>(home, "btnBTSearch").Enabled);
                // Turning the radio on starts a search; it is stopped so it does not run on into
                // the next test.
                Assert.True(home.connMgr.Searching);
                home.connMgr.stopSearch();
            }
        }

        [Fact]
        public void VehicleSearchListsTheRunningUnitAndConnectShowsItsNameSerialFirmwareAndClock()
        {
            using (var unit = new StandIn("SEARCH", "00:11:22:33:12:01"))
            using (var home = Home(unit))
            {
                string name = null, serial = null, firmware = null, clock = null;
                // The labels are read inside the callback because the main screen is gone once
                // Search returns.
                string[] listed = Search(home, unit, main =>
                {
                    name = Field<Label>("lblName").Text;
                    serial = Field<Label>("lblSerial").Text;
                    firmware = Field<Label>("lblFirmware").Text;
                    clock = Field<Label>("lblClock").Text;
                    Disconnect(main);
                });
                Assert.Equal("SEARCH", listed[1]);
                Assert.Equal("SEARCH", name);
                Assert.Equal("00331201", serial);
                // The stand-in's firmware version word 0x8412: hardware 8, version 4.18.
                Assert.Equal("8-4.18", firmware);
                // The clock label holds today's date, so the unit's clock is read and shown in
                // local form.
                Assert.Contains(DateTime.Now.ToShortDateString(), clock);
                // Connecting stores the unit in the settings under its address without colons.
                Assert.Contains("331201", TSSettings.Instance.DeviceAddresses);
                home.connMgr.stopSearch();
            }
        }

        [Fact]
        public void AKnownUnitThatIsNotRunningShowsOfflineAndConnectingToItFailsWithTheQuestion()
        {
            using (var home = Home())
            {
                // Records a known unit that no StandIn serves, so the chooser lists it from the
                // settings without it answering.
                home.connMgr.addConnectedDeviceToXML("OFFLINE", "001122331202");
                string state = null;
                App.When(() => Row("001122331202") != null, () =>
                {
                    state = Row("001122331202")[0];
                    Select("001122331202");
                    App.Call(MainFrm.btChooser, "btnConnect_Click", MainFrm.btChooser, EventArgs.Empty);
                });
                Func<string> asked = null;
                // Answering No to the reconnect question ends the attempt, so the search call can
                // return.
                App.When(() => MainFrm.instance != null && MainFrm.instance.Visible, () => asked = App.Answer(DialogResult.No));
                App.Call(home, "btnBTSearch_Click", home, EventArgs.Empty);
                // A known unit that does not answer is listed with state "3offline".
                Assert.Equal("3offline", state);
                Assert.Contains("Several connection attempts have been made.", asked());
                Assert.False(home.connMgr.BT_IsConnected());
                home.connMgr.stopSearch();
            }
        }

        [Fact]
        public void LongPressingAKnownUnitAndConfirmingRemovesItFromTheListAndTheSettings()
        {
            using (var home = Home())
            {
                home.connMgr.addConnectedDeviceToXML("FORGET", "001122331301");
                string asked = null;
                bool gone = false;
                App.When(() => Row("001122331301") != null, () =>
                {
                    Select("001122331301");
                    var answer = App.Answer(DialogResult.Yes);
                    // Calls the long-press handler with the list as sender; the Yes answer set
                    // just before confirms the removal.
                    App.Call(MainFrm.btChooser, "devList_OnMouseHold", Devices, EventArgs.Empty);
                    asked = answer();
                    // Checked before the chooser closes, since Row returns null for a hidden
                    // chooser too.
                    gone = Row("001122331301") == null;
                    // Closing the chooser with Home lets btnBTSearch_Click return.
                    App.Call(MainFrm.btChooser, "btnHome_Click", MainFrm.btChooser, EventArgs.Empty);
                });
                App.Call(home, "btnBTSearch_Click", home, EventArgs.Empty);
                Assert.Contains("Remove unit \"FORGET\" from selection list?", asked);
                Assert.True(gone);
                Assert.DoesNotContain("001122331301", TSSettings.Instance.DeviceAddresses);
                Assert.DoesNotContain("FORGET", TSSettings.Instance.DeviceNames);
                home.connMgr.stopSearch();
            }
        }

        [Fact]
        public void RemovingTheOnlyKnownUnitEmptiesTheSettings()
        {
            App.Init();
            // Works on BTConnMgr directly, with no form shown.
            var mgr = new BTConnMgr();
            // Removes every unit left by earlier tests so the one added below is the only one; a
            // null list counts as empty.
            foreach (string addr in mgr.deviceAddrs ?? new string[0])
                mgr.removeDeviceFromMemoryAndXML("", addr);
            mgr.addConnectedDeviceToXML("ONLY", "001122331302");
            mgr.removeDeviceFromMemoryAndXML("ONLY", "001122331302");
            // Removing the last unit leaves both settings as empty strings, with no separator left
            // over.
            Assert.Equal("", TSSettings.Instance.DeviceAddresses);
            Assert.Equal("", TSSettings.Instance.DeviceNames);
        }

        [Fact]
        public void APointerPassingOverTheUnitListWithNoButtonDownDoesNotScrollIt()
        {
            App.Init();
            using (var form = new Form())
            using (var list = new ElroFen.Controls.deviceList { Size = new Size(220, 220) })
            {
                form.Controls.Add(list);
                form.Show();
                // One row in the chooser's layout: state, name, address without colons.
                list.Items.Add(new[] { "1online", "CJ", "001122334455" });
                list.Refresh();
                var move = typeof(Control).GetMethod("OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic);
                // Moves the pointer from y 82 to y 0 with MouseButtons.None; the scroll bar must
                // stay at 0, as only a drag with a button down scrolls.
                foreach (int y in new[] { 82, 0 })
                    move.Invoke(list, new object[] { new MouseEventArgs(MouseButtons.None, 0, 100, y, 0) });
                Assert.Equal(0, App.Field<VScrollBar>(list, "vs").Value);
            }
        }

        [Fact]
        public void ThePTTabShowsEachWheelsReadingsCyclesThemAndColoursAWheelPastItsThreshold()
        {
            using (var unit = new StandIn("PTTAB", "00:11:22:33:14:01"))
            using (var home = Home(unit))
            {
                var viewed = new System.Collections.Generic.List<wheelControl.RTDViewingState>();
                int wheels = 0, drawn = 0, level = -1;
                string sensor = null, press = null, alert = null, expectedSensor = null, expectedPress = null;
                string[] ages = null;
                Search(home, unit, main =>
                {
                    UnitProperties props = MainFrm.m_unitProps;
                    var wc = Field<wheelControl>("wheelControl1");
                    // The number of wheels comes from the first entry of the unit's template size.
                    wheels = props.TemplateSize[0].Value;
                    for (int i = 0; i < wheels; i++)
                    {
                        // The reading is written in white over the wheel.
                        using (var bmp = new Bitmap(40, 60))
                        using (Graphics g = Graphics.FromImage(bmp))
                        {
                            main.drawWheel(wc, g, new Rectangle(0, 0, 40, 60), false, true, i);
                            if (props.WheelRTD[i].txCount > 0 && Enumerable.Range(0, 40 * 60).Any(p => bmp.GetPixel(p % 40, p / 40).ToArgb() == Color.White.ToArgb()))
                                drawn++;
                        }
                    }
                    var tab = Field<ElroFen.Controls.ButtonWImgBg>("tabPT");
                    for (int i = 0; i < 3; i++)
                    {
                        Click(tab);
                        viewed.Add(wc.RTDViewing);
                    }

                    // Selecting wheel 0 fills the RTD labels that are read next.
                    main.doWheelControlSelection(true, 0, Rectangle.Empty);
                    sensor = Field<Label>("lblRTDSensorID").Text;
                    expectedSensor = props.WheelInfo[0].sid;
                    press = Field<Label>("lblRTDPress").Text;
                    // The expected pressure is built with DataConv, so the test follows the
                    // conversion instead of fixing a number.
                    expectedPress = DataConv.ByteToPSI(props.WheelRTD[0].press) + " PSI";
                    // Each sensor was heard within the last few seconds: under a minute.
                    ages = Enumerable.Range(0, wheels).Select(i => { main.DisplaySelectedWheelData(true, i); return Field<Label>("lblRTDAge").Text; }).ToArray();

                    string msg;
                    // Both pressure thresholds of wheel 2 are set to 60 and committed to the unit;
                    // the Poll after it refreshes the alert levels, which should give level 3 and
                    // "Max L2".
                    props.WheelInfo[2].hpa1 = props.WheelInfo[2].hpa2 = 60;
                    props.CommitProps(home.connMgr.link, UnitProperties.PropertyMask.WHEEL_SETTINGS, out msg);
                    Poll(main);
                    level = Field<int[]>("alertLevels")[2];
                    main.doWheelControlSelection(true, 2, Rectangle.Empty);
                    alert = Field<Label>("lblRTDALPress").Text;
                    Disconnect(main);
                });
                Assert.True(wheels > 0);
                Assert.Equal(wheels, drawn);
                Assert.Equal(3, viewed.Distinct().Count());
                Assert.Contains(wheelControl.RTDViewingState.Pressure, viewed);
                Assert.Contains(wheelControl.RTDViewingState.Temperature, viewed);
                Assert.Contains(wheelControl.RTDViewingState.Cold_Pressure, viewed);
                Assert.Equal(expectedSensor, sensor);
                Assert.Equal(expectedPress, press);
                Assert.All(ages, a => Assert.Equal("Age: recently synchronized", a));
                Assert.Equal(3, level);
                Assert.Equal("Max L2", alert);
                home.connMgr.stopSearch();
            }
        }

        [Fact]
        public void TheInfoTabShowsNameSerialClockAuxModuleFirmwareAndHardware()
        {
            using (var unit = new StandIn("INFOTAB", "00:11:22:33:15:01"))
            using (var home = Home(unit))
            {
                bool shown = false;
                string[] texts = null;
                Search(home, unit, main =>
                {
                    Click(Field<ElroFen.Controls.ButtonWImgBg>("tabInfo"));
                    // In WinForms a lower child index is higher in the z-order, so Info_Container
                    // before PT_Container means the info panel is in front.
                    shown = Field<bool>("isInfoShown") && main.Controls.GetChildIndex(Field<Panel>("Info_Container")) < main.Controls.GetChildIndex(Field<Panel>("PT_Container"));
                    texts = new[] { "lblName", "lblSerial", "lblClock", "lblAuxModule", "lblFirmware", "lblHardware" }
                        .Select(n => Field<Label>(n).Text).ToArray();
                    Disconnect(main);
                });
                Assert.True(shown);
                Assert.Equal("INFOTAB", texts[0]);
                Assert.Equal("00331501", texts[1]);
                Assert.Contains(DateTime.Now.ToShortDateString(), texts[2]);
                Assert.Equal("None", texts[3]);
                Assert.Equal("8-4.18", texts[4]);
                // The stand-in's hardware version word 0x8200.
                Assert.Equal("8-2.0", texts[5]);
                home.connMgr.stopSearch();
            }
        }

        [Fact]
        public void DisconnectAsksThenReturnsHomeWithTheLinkClosed()
        {
            using (var unit = new StandIn("DISCONNECT", "00:11:22:33:22:01"))
            using (var home = Home(unit))
            {
                Func<string> asked = null;
                Search(home, unit, main => asked = Disconnect(main));
                Assert.Contains("This will disconnect you from DISCONNECT", asked());
                // After disconnecting, the home screen drops its main screen and the manager keeps
                // no link, connection or device.
                Assert.Null(App.Field<MainFrm>(home, "mainFrm"));
                Assert.Null(home.connMgr.link);
                Assert.False(home.connMgr.BT_IsConnected());
                Assert.Null(home.connMgr.ConnectedDev);
                home.connMgr.stopSearch();
            }
        }

        [Fact]
        public void ALostLinkIsReconnectedWhileTheUnitIsBackAndPastTheLimitTheQuestionComes()
        {
            // The second StandIn uses the same name and address, so after the switch the program
            // sees the same unit again.
            using (var unit = new StandIn("RECONNECT", "00:11:22:33:23:01"))
            using (var again = new StandIn("RECONNECT", "00:11:22:33:23:01"))
            using (var home = Home(unit))
            {
                bool back = false;
                Func<string> asked = null;
                Search(home, unit, main =>
                {
                    // The unit comes back on another port of this machine, at the same address.
                    Environment.SetEnvironmentVariable("BT_DEVICES", again.Device);
                    // Disposing the first unit drops the link; the Poll after it makes the main
                    // screen notice and reconnect through the new list.
                    unit.Dispose();
                    Poll(main);
                    // Registered inside the callback, this waits until the wheel timer runs again
                    // after the reconnect.
                    App.When(() => Field<Timer>("wheelTimer").Enabled, () =>
                    {
                        back = home.connMgr.BT_IsConnected() && Field<Label>("lblName").Text == "RECONNECT";
                        // With the second unit gone too, the next Poll cannot reconnect and asks
                        // the question, answered No.
                        again.Dispose();
                        asked = App.Answer(DialogResult.No);
                        Poll(main);
                    });
                });
                Assert.True(back);
                Assert.Contains("Several connection attempts have been made.", asked());
                Assert.False(home.connMgr.BT_IsConnected());
                home.connMgr.stopSearch();
            }
        }

        [Fact]
        public void ASyncCutOffMidDownloadSavesTheWholeRecordTimesItGotAndReconnects()
        {
            // A fresh folder per run, ending with a separator, so the only .tm2 file found below
            // is this test's.
            string folder = Path.Combine(Path.GetTempPath(), "tests-logs-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            TSSettings.Instance.LogFolderPath = folder;
            // A one-second log interval fills the unit's log during the four-second wait below.
            using (var unit = new StandIn("CUTSYNC", "00:11:22:33:16:01", "--log-interval", "1"))
            using (var link = new CutLink(unit))
            using (var home = Home())
            {
                // Home is made with no units, then the list is pointed at the cutting link, so the
                // program reaches the unit only through CutLink while Search still matches its
                // address.
                Environment.SetEnvironmentVariable("BT_DEVICES", link.Device);
                Func<string> partial = null, asked = null;
                uint onUnit = 0;
                string name = null;
                bool tab = true;
                Search(home, unit, main =>
                {
                    System.Threading.Thread.Sleep(4000);
                    App.Call(main, "tabDLdl_Click", main, EventArgs.Empty);
                    DataLog.LogRange r = new DataLog().dev_logRange(home.connMgr.link, MainFrm.m_unitProps);
                    onUnit = DataLog.LogRange.range(r.rangeStart, r.rangeEnd, r.maxLogs);
                    partial = App.Answer(DialogResult.OK);
                    // The unit stops after the replies before the packets (4 + 32 + 4 bytes), three
                    // packets of eight records (133 bytes each) and part of the fourth.
                    link.CutAfter(40 + 3 * 133 + 60);
                    App.Call(main, "btnDLdl_Click", main, EventArgs.Empty);
                    name = Field<Label>("lblName").Text;
                    tab = Field<ElroFen.Controls.ButtonWImgBg>("tabDL").Enabled;
                    // The No answer is set up for the reconnect question asked after the failed
                    // download.
                    asked = App.Answer(DialogResult.No);
                });
                Assert.Contains("Unable to retrieve all log data. Downloaded parts have been saved.", partial());
                // 24 records came, ten to a time; the two whole times are kept.
                var saved = new DataLogFile(Directory.GetFiles(folder, "*.tm2").Single());
                Assert.Equal(20u, saved.iDataLog.LogInfo.logCount);
                Assert.True(onUnit > 32);
                // After the cut the main screen shows "Disconnected" and disables the download
                // tab.
                Assert.Equal("Disconnected", name);
                Assert.False(tab);
                Assert.Contains("Several connection attempts have been made.", asked());
                Assert.Null(home.connMgr.link);
                home.connMgr.stopSearch();
            }
        }
    }
}
