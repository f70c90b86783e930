/*
 * Drives the program's wheel settings screens against a StandIn unit reached over loopback TCP,
 * and checks both what the screens show and what the unit holds afterwards. Every test but the
 * first template setup starts in OnMainScreen, which connects, plants the link in the home form's
 * connection manager, loads the unit's settings into the static MainFrm.m_unitProps and builds the
 * main form. Screens are driven by calling their private handlers by name. The forms those
 * handlers open are handled by actions registered with On before the click that shows them, so the
 * nesting of actions follows the order in which the program opens its forms. Results are checked
 * by reloading the unit's properties over the same connection with Load.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BelmeLor;
using BelmeLor.Coms;
using BelmeLor.Controls;
using ElroFen;
using ElroFen.Dialogs;
using Tests.Unit;
using Xunit;

namespace Tests.Program
{
    /// <summary>
    /// Settings > Wheel on the main screen of a connected unit stand-in: alert enables, the wheel list
    /// (sensor IDs, enables, alert levels) and the wheel templates.
    /// </summary>
    public class WheelSettingsJobTests
    {
        /// <summary>
        /// Takes the first open form of type T that is visible, or null; hidden forms of that type
        /// still in the open list are passed over.
        /// </summary>
        static T Opened<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }

        /// <summary>Acts once on the next visible form of type T.</summary>
        static void On<T>(Action<T> act) where T : Form
        {
            // Opened<T> is looked up again inside the action rather than captured, so act receives
            // whichever visible T exists when the action runs.
            App.When(() => Opened<T>() != null, () => act(Opened<T>()));
        }

        static void Click(Form form, string handler)
        {
            // The form itself is the sender, with empty event args, so the handler runs as if its
            // button were pressed. The handler name must match the form's method as written, and
            // its case differs between forms here.
            App.Call(form, handler, form, EventArgs.Empty);
        }

        /// <summary>Types the text into the box as keystrokes, as the text box takes them.</summary>
        static void Type(TextBox box, string text)
        {
            // Control.WndProc is protected, so it is fetched by reflection and invoked on the box
            // with one character message per char. Because WndProc is virtual, the call reaches
            // TextBox's own handling, so input limits such as a maximum length apply as they do
            // for real keystrokes, unlike setting Text. The sensor ID test relies on this when it
            // sees ABC1234 kept as ABC123.
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            // Clearing first makes each call replace the content instead of appending; the second
            // Type on the same box in the sensor ID test depends on this. Reading box.Handle below
            // also creates the window handle if the box has none yet.
            box.Text = "";
            foreach (char ch in text)
                wndProc.Invoke(box, new object[] { Message.Create(box.Handle, 0x0102, (IntPtr)ch, IntPtr.Zero) });
        }

        /// <summary>Answers the next text entry with the text typed in, and OK.</summary>
        static void Enter(string text)
        {
            // Must be called before whatever opens the text input dialog. Since the text goes
            // through Type, the dialog's box may keep less than was given.
            On<TextInputDialog>(d =>
            {
                Type(App.Field<TextBox>(d, "txtResults"), text);
                Click(d, "btnOk_click");
            });
        }

        static UnitProperties Load(Connection c)
        {
            var props = new UnitProperties();
            string msg;
            // A fresh UnitProperties with every setting requested means assertions see what the
            // unit holds now, not the program's copy in MainFrm.m_unitProps. A failed load fails
            // the test with the returned message.
            Assert.True(props.LoadProps(c, UnitProperties.PropertyMask.ALL_SETTINGS, 0, out msg), msg);
            return props;
        }

        /// <summary>
        /// The unit as the program holds it once connected: the link in Home's connection manager and
        /// its settings loaded into MainFrm.m_unitProps.
        /// </summary>
        static Connection Connect(StandIn unit, HomeFrm home)
        {
            var c = new Connection(new NulLLogTrace());
            c.connectTCP(IPAddress.Loopback, unit.Port, false);
            // Polls every 50 ms up to 100 times, about five seconds in all, and then goes on
            // without asserting that the link opened.
            for (int i = 0; i < 100 && c.State != Connection.ComState.OPEN; i++)
                Thread.Sleep(50);
            // BTConnMgr keeps its connection in a private field, so it is set by reflection; this
            // gives the home form's connection manager the TCP link together with the device
            // address below.
            typeof(BTConnMgr).GetField("m_connection", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(home.connMgr, c);
            home.connMgr.ConnectedDev = new BtDeviceWM5(unit.Address);
            // m_unitProps is static, so each test replaces it here, before MainFrm is constructed
            // in OnMainScreen.
            MainFrm.m_unitProps = Load(c);
            return c;
        }

        /// <summary>
        /// The main screen's Settings button, then Wheel; <paramref name="act"/> runs on the wheel
        /// screen, then Back leads to the main screen again, which refreshes.
        /// </summary>
        static void WheelSettings(MainFrm main, Action<SettingsWheelFrm> act)
        {
            // The SettingsFrm action registers the wheel form's action before it clicks Wheel, and
            // clicks its own Back only after the wheel action, including that form's Back, has
            // finished.
            On<SettingsFrm>(s =>
            {
                On<SettingsWheelFrm>(w =>
                {
                    act(w);
                    Click(w, "btnBack_click");
                });
                Click(s, "btnWheel_Click");
                Click(s, "btnBack_click");
            });
            // This click opens SettingsFrm and so starts the chain registered above. The tests
            // read values captured inside act after WheelSettings returns, so the whole chain runs
            // within this call.
            App.Call(main, "buttons_settingsClick", main, EventArgs.Empty);
            // Once the chain has returned, the main form's wheel and clock timers are stopped, so
            // they are not running for the rest of the test.
            App.Field<System.Windows.Forms.Timer>(main, "wheelTimer").Enabled = false;
            App.Field<System.Windows.Forms.Timer>(main, "clockUpdateOnMinutes").Enabled = false;
        }

        /// <summary>Wheel Configuration on the wheel screen; <paramref name="act"/> runs on the list.</summary>
        static void WheelList(SettingsWheelFrm w, Action<SettingsWheelListFrm> act)
        {
            // As in WheelSettings, the list's action is registered before the click that opens the
            // list.
            On<SettingsWheelListFrm>(act);
            Click(w, "btnWheelConf_click");
        }

        static ListView Rows(SettingsWheelListFrm l)
        {
            return App.Field<ListView>(l, "wheelList");
        }

        /// <summary>Ticks the row's check box alone.</summary>
        static void Tick(SettingsWheelListFrm l, int row)
        {
            // Every row is written, true only for the given index, so at most one row stays
            // ticked. An index past the last row leaves none ticked.
            foreach (ListViewItem item in Rows(l).Items)
                item.Checked = item.Index == row;
        }

        /// <summary>Connects to a stand-in and runs the test on the main screen.</summary>
        static void OnMainScreen(string name, string address, Action<MainFrm, Connection> test)
        {
            // App.Init runs before any form is built. populateFields then fills the main form from
            // m_unitProps before the test body runs.
            App.Init();
            using (var unit = new StandIn(name, address))
            using (var home = new HomeFrm())
            {
                Connection c = Connect(unit, home);
                using (var main = new MainFrm())
                {
                    App.Call(main, "populateFields");
                    test(main, c);
                }
                // Reached only when the test body returns normally; if an assertion throws, this
                // close is skipped and the using blocks still dispose the main form, home form and
                // unit.
                c.close();
            }
        }

        [Fact]
        public void TheWheelScreenTurnsTheUnitsPressureAndTemperatureAlertsOffAndOnAgain()
        {
            OnMainScreen("WHALERTS", "00:11:22:33:27:01", (main, c) =>
            {
                string pressure = null, temperature = null;
                WheelSettings(main, w =>
                {
                    // One click on each toggle turns both off, so both start enabled on this unit
                    // and both buttons then read Disabled.
                    Click(w, "btnPressAlert_click");
                    Click(w, "btnTempAlert_click");
                    pressure = App.Field<PPCToolTipButton>(w, "btnPressureAlert").BtnText;
                    temperature = App.Field<PPCToolTipButton>(w, "btnTempAlert").BtnText;
                });
                Assert.Equal("Disabled", pressure);
                Assert.Equal("Disabled", temperature);
                // A fresh Load shows that the change reached the unit, not only the program's
                // copy.
                UnitProperties unit = Load(c);
                Assert.False(unit.PressureAlertsEnabled.Value);
                Assert.False(unit.TemperatureAlertsEnabled.Value);

                // The second visit clicks only the pressure toggle, so pressure comes back on
                // while temperature stays off.
                WheelSettings(main, w => Click(w, "btnPressAlert_click"));
                Assert.True(Load(c).PressureAlertsEnabled.Value);
                Assert.False(Load(c).TemperatureAlertsEnabled.Value);
            });
        }

        [Fact]
        public void TheWheelListProgramsDeletesAndDisablesSensorsAndApplyOrSavingOnBackSendsThem()
        {
            OnMainScreen("WHLIST", "00:11:22:33:28:01", (main, c) =>
            {
                string deleted = null, applied = null, saving = null;
                WheelSettings(main, w => WheelList(w, l =>
                {
                    // Position 1: delete its sensor, then (ticked again) program a new one.
                    Tick(l, 0);
                    // Position 1 has a sensor, so Program deletes it, and the row's third column
                    // then reads Disabled.
                    Click(l, "btnProgram_Click");
                    deleted = Rows(l).Items[0].SubItems[2].Text;
                    Tick(l, 1);
                    Tick(l, 0);
                    // The ID answer is registered before the Program click that opens the dialog.
                    Enter("ABC123");
                    Click(l, "btnProgram_Click");
                    // Position 2: disabled.
                    Tick(l, 1);
                    Click(l, "btnProgram_Click");
                    Click(l, "btnApply_Click");
                    // Apply sends the list at once: reading the unit straight after already shows
                    // the new ID at index 0.
                    applied = Load(c).WheelInfo[0].sid;

                    // Position 3: disabled, then Back asks to save.
                    Tick(l, 2);
                    Click(l, "btnProgram_Click");
                    // The Yes answer is set up before Back; calling asked afterwards gives the
                    // text of the prompt it answered, which must contain Save changes?.
                    var asked = App.Answer(DialogResult.Yes);
                    Click(l, "btnBack_click");
                    saving = asked();
                }));
                Assert.Equal("Disabled", deleted);
                Assert.Equal("ABC123", applied);
                Assert.Contains("Save changes?", saving);
                UnitProperties unit = Load(c);
                Assert.Equal("ABC123", unit.WheelInfo[0].sid);
                Assert.Equal(1, unit.WheelInfo[0].en);
                Assert.Equal(0, unit.WheelInfo[1].en);
                Assert.Equal(0, unit.WheelInfo[2].en);
                // Position 4 (index 3) is not touched in the first visit, so it stays enabled.
                Assert.Equal(1, unit.WheelInfo[3].en);

                // A save on Back that can't reach the unit leaves the list with Retry, as Apply does.
                DialogResult left = DialogResult.None;
                WheelSettings(main, w => WheelList(w, l =>
                {
                    Tick(l, 3);
                    Click(l, "btnProgram_Click");
                    // Closing the link makes the save on Back fail. The OK answer is registered
                    // only once the Yes prompt has been seen, so it meets the message that follows
                    // the failed save.
                    c.close();
                    var asked = App.Answer(DialogResult.Yes);
                    App.When(() => asked() != null, () => App.Answer(DialogResult.OK));
                    Click(l, "btnBack_click");
                    left = l.DialogResult;
                }));
                Assert.Equal(DialogResult.Retry, left);
            });
        }

        [Fact]
        public void AlertLevelsMovedOnTheSliderAndTypedInReachTheUnitWithTheWheelListsApply()
        {
            OnMainScreen("WHLEVELS", "00:11:22:33:29:01", (main, c) =>
            {
                // original is the third position's L1 pressure level in the program's copy, before
                // any change.
                int original = MainFrm.m_unitProps.WheelInfo[2].hpa1, high = 0, temperature = 0, kept = 0;
                bool shown = false;
                string[] levels = null, opened = null;
                WheelSettings(main, w => WheelList(w, l =>
                {
                    On<SettingsWheelCalibrationFrm>(cal =>
                    {
                        // Manual > L1 Max Pressure and L2 Max Temperature start at the levels the sliders
                        // show, and OK as the pressure's opened keeps its level.
                        var press = App.Field<PTSlider>(cal, "pressSlider1");
                        var temp = App.Field<PTSlider>(cal, "tempSlider1");
                        // displayVal turns a raw level into the text the slider shows. The
                        // pressure's L1 is LimitHigh and the temperature's L2 is LimitHigh2,
                        // matching menu entries 1 and 7 opened next.
                        levels = new[] { App.Call(press, "displayVal", press.LimitHigh).ToString(), App.Call(temp, "displayVal", temp.LimitHigh2).ToString() };
                        // Both dialogs close unedited, the pressure one with OK and the
                        // temperature one with Cancel, so neither level should move.
                        opened = new[] { Opened(cal, 1, "btnOk_click"), Opened(cal, 7, "btnCancel_Click") };
                        // Read after OK, so it shows that OK with the starting text leaves the L1
                        // level as it was.
                        kept = press.LimitHigh;

                        // The pressure's L1 handle dragged 20 pixels up.
                        Point[] label = App.Field<Point[]>(press, "yHighLabel");
                        // The press lands five pixels inside the right edge, halfway between the
                        // first and fourth points of the L1 label.
                        var at = new Point(press.Width - 5, (label[0].Y + label[3].Y) / 2);
                        // Moving 20 pixels up the screen raises the level, as the later check that
                        // high is above original requires.
                        Mouse(press, "OnMouseDown", at);
                        Mouse(press, "OnMouseMove", new Point(at.X, at.Y - 20));
                        Mouse(press, "OnMouseUp", new Point(at.X, at.Y - 20));
                        high = press.LimitHigh;

                        // The temperature's L1 typed in through the Manual menu.
                        Enter("60");
                        // Menu entry 6 opens the dialog answered by the Enter above; the level
                        // read back afterwards is the stored raw value, not degrees.
                        App.Field<ContextMenu>(cal, "mnuContext").MenuItems[6].PerformClick();
                        temperature = App.Field<PTSlider>(cal, "tempSlider1").LimitHigh;
                        shown = press.Visible;
                        Click(cal, "btnApply_Click");
                    });
                    Tick(l, 2);
                    // Calibrate on the ticked third row opens the calibration form handled above.
                    // The list's Apply then sends the new levels, and Back leaves the list.
                    Click(l, "btnCalibrate_Click");
                    Click(l, "btnApply_Click");
                    Click(l, "btnBack_click");
                }));
                Assert.Equal(levels, opened);
                Assert.Equal(original, kept);
                Assert.True(high > original);
                Assert.True(shown);
                UnitProperties unit = Load(c);
                Assert.Equal(high, unit.WheelInfo[2].hpa1);
                Assert.Equal(temperature, unit.WheelInfo[2].hta1);
                // The unit keeps the raw level, and intToDEGC turns it back into the 60 typed in.
                Assert.Equal(60, (int)DataConv.intToDEGC(unit.WheelInfo[2].hta1));
            });
        }

        /// <summary>Opens the Manual menu's entry and closes it with the button, unedited; returns its starting text.</summary>
        static string Opened(SettingsWheelCalibrationFrm cal, int item, string button)
        {
            // Stays null if no dialog appears, since only the action sets it.
            string text = null;
            On<TextInputDialog>(d =>
            {
                text = App.Field<TextBox>(d, "txtResults").Text;
                Click(d, button);
            });
            App.Field<ContextMenu>(cal, "mnuContext").MenuItems[item].PerformClick();
            return text;
        }

        static void Mouse(Control c, string handler, Point at)
        {
            // Left button, one click, no wheel delta. The args are the handler's only argument, so
            // the named method must take a single MouseEventArgs, like the OnMouse methods of a
            // control.
            App.Call(c, handler, new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
        }

        /// <summary>
        /// Wheel Template on the wheel screen, the kind of template, the list's entry (for numeric:
        /// width and height), OK and Yes to the warning. Returns the warning.
        /// </summary>
        static string Template(SettingsWheelFrm w, string kind, int entry, int height)
        {
            string warned = null;
            On<SettingsWheel_TemplateMode>(m =>
            {
                // The kind clicked decides which dialog opens, so whichever of the two is visible
                // is taken, the numeric one first.
                Func<BelmeLor.TSForm> dialog = () => (BelmeLor.TSForm)Opened<SettingsWheel_NumericTemplateDialog>() ?? Opened<SettingsWheel_TemplateDialog>();
                App.When(() => dialog() != null, () =>
                {
                    BelmeLor.TSForm d = dialog();
                    if (d is SettingsWheel_NumericTemplateDialog)
                    {
                        var grid = App.Field<NumericSelectionControl>(d, "numericSelectionControl1");
                        // For numeric templates entry picks the horizontal button and height the
                        // vertical one; 3 and 2 give the warning about a 3 x 2 template.
                        grid.doHButtonsClick(entry, true);
                        grid.doVButtonsClick(height, true);
                    }
                    else
                    {
                        // The other kinds select the list entry at index entry, and height is not
                        // used.
                        App.Field<ElroFen.Controls.OwnerDrawnListBox>(d, "templateList").SelectedIndex = entry;
                    }
                    var asked = App.Answer(DialogResult.Yes);
                    Click(d, "btnOk_Click");
                    warned = asked();
                });
                // The kind is clicked last, after the dialog action is registered, and the wheel
                // screen's Template Mode click below opens this form.
                Click(m, kind);
            });
            Click(w, "btnTemplateMode_Click");
            return warned;
        }

        [Fact]
        public void NumericCustomAndStandardTemplatesChangeTheUnitsLayoutAndThePTTabRedraws()
        {
            // A custom template in the program's own format, in its Wheel Templates folder.
            WHTemplate trailer = WheelTemplates.GetNumericTemplate(2, 3, true);
            // A numeric template built for 2 and 3 holds six positions, as the later TemplateSize
            // of 6 shows. The ID and name given here are what the custom choice is checked
            // against.
            trailer.templateID = 7;
            trailer.templateName = "Trailer 3 axle";
            string folder = TSSettings.Instance.AppFolderPath + "Wheel Templates";
            Directory.CreateDirectory(folder);
            // Written as XML under a .tstmp name into the program's Wheel Templates folder, where
            // the custom dialog lists it. Being the list's entry 0, it is the one picked.
            File.WriteAllText(Path.Combine(folder, "trailer.tstmp"), XMLWheelTemplate.ToXML(trailer));

            OnMainScreen("WHTEMPLATE", "00:11:22:33:30:01", (main, c) =>
            {
                string numeric = null, custom = null, standard = null;
                int[] numericLayout = null;
                UnitProperties customUnit = null;
                WheelSettings(main, w =>
                {
                    numeric = Template(w, "btnNumeric_Click", 3, 2);
                    // The layout is captured straight after the numeric choice, before the custom
                    // and standard templates replace it.
                    numericLayout = Load(c).TemplateIndex.Select(i => i.Value).ToArray();
                    // The main screen may be painted before it places the new layout.
                    using (var bmp = new Bitmap(200, 200))
                        App.Field<wheelControl>(main, "wheelControl1").DrawToBitmap(bmp, new Rectangle(0, 0, 200, 200));

                    custom = Template(w, "btnCustom_Click", 0, 0);
                    customUnit = Load(c);

                    // Entry 7 of the standard list is expected to be the 4—4—4 template.
                    standard = Template(w, "btnStandard_Click", 7, 0);
                });
                Assert.Contains("A 3 x 2 template has been selected.  Changing the wheel template will erase the datalog.", numeric);
                Assert.Equal(new[] { 0, 1, 2, 8, 9, 10 }, numericLayout);
                Assert.Contains("A Trailer 3 axle template", custom);
                Assert.Equal(7, customUnit.TemplateType[0].Value);
                Assert.Equal(6, customUnit.TemplateSize[0].Value);
                Assert.Contains("A 4—4—4 template", standard);

                UnitProperties now = Load(c);
                Assert.Equal(1, now.TemplateType[0].Value);
                Assert.Same(WheelTemplates.WH444, WheelTemplates.MatchTemplateFromArray(now.TemplateIndex, 1));
                // After the template changes, the first 12 positions are disabled in the unit.
                Assert.All(now.WheelInfo.Take(12), wheel => Assert.Equal(0, wheel.en));
                // The main form's wheel control ends on the same WH444 object the unit matches, so
                // the main screen took up the new layout.
                Assert.Same(WheelTemplates.WH444, App.Field<wheelControl>(main, "wheelControl1").WHT);
            });
        }

        [Fact]
        public void ASensorIDTakesAsManyDigitsAsTheUnitAllowsAndOneInUseIsRefused()
        {
            OnMainScreen("WHSENSORID", "00:11:22:33:28:02", (main, c) =>
            {
                string typed = null;
                // The list form is built and shown directly, outside the wheel screen chain.
                using (var l = new SettingsWheelListFrm())
                {
                    l.Show();
                    Tick(l, 0);
                    Click(l, "btnProgram_Click");
                    Tick(l, 1);
                    Tick(l, 0);
                    On<TextInputDialog>(d =>
                    {
                        TextBox box = App.Field<TextBox>(d, "txtResults");
                        Type(box, "ABC1234");
                        // Of the seven characters typed, the box keeps six, as asserted below.
                        typed = box.Text;
                        // Position 2's sensor.
                        Type(box, Rows(l).Items[1].SubItems[1].Text);
                        Click(d, "btnOk_click");
                    });
                    Click(l, "btnProgram_Click");
                    Assert.Equal("ABC123", typed);
                    Assert.Equal("Disabled", Rows(l).Items[0].SubItems[2].Text);
                    Assert.False(MainFrm.m_unitProps.WheelInfo[0].WIDChanged);
                }

                // Once the protocol value is changed, the box keeps only four characters of
                // ABC123, so the allowed ID length follows the protocol.
                MainFrm.m_unitProps.Protocol.Value = 8233;
                using (var l = new SettingsWheelListFrm())
                {
                    l.Show();
                    Tick(l, 0);
                    Click(l, "btnProgram_Click");
                    Tick(l, 1);
                    Tick(l, 0);
                    On<TextInputDialog>(d =>
                    {
                        Type(App.Field<TextBox>(d, "txtResults"), "ABC123");
                        typed = App.Field<TextBox>(d, "txtResults").Text;
                        // Cancel leaves the position unprogrammed; only the length the box kept is
                        // checked.
                        Click(d, "btnCancel_Click");
                    });
                    Click(l, "btnProgram_Click");
                    Assert.Equal("ABC1", typed);
                }
            });
        }

        [Fact]
        public void TheAlertSlidersKeepLevelTwoBeyondLevelOneAndWithinTheUnitsLimits()
        {
            OnMainScreen("WHSLIDERS", "00:11:22:33:29:02", (main, c) =>
            {
                UnitProperties unit = MainFrm.m_unitProps;
                using (var cal = new SettingsWheelCalibrationFrm("1"))
                {
                    cal.Show();
                    var press = App.Field<PTSlider>(cal, "pressSlider1");
                    var temp = App.Field<PTSlider>(cal, "tempSlider1");
                    // Both bars have room on the handheld layout.
                    Assert.True(App.Field<int>(press, "barWidth") > 0);
                    Assert.True(App.Field<int>(temp, "barWidth") > 0);

                    // L1 raised past L2 takes L2 along, one above it.
                    press.adjustSliderFromOutside(PTSlider.SliderHandleDragged.HIGH1, press.LimitHigh2 + 5);
                    // For example, with L2 at 300, asking L1 for 305 puts L1 at 305 and L2 at 306.
                    Assert.Equal(press.LimitHigh + 1, press.LimitHigh2);
                    // L1 stops at the unit's highest L1 level, L2 at its highest L2 level.
                    press.adjustSliderFromOutside(PTSlider.SliderHandleDragged.HIGH1, unit.wheelMaxHPA2.Value);
                    // Asking L1 for the L2 maximum clamps it to wheelMaxHPA instead.
                    Assert.Equal(unit.wheelMaxHPA.Value, press.LimitHigh);
                    press.adjustSliderFromOutside(PTSlider.SliderHandleDragged.HIGH2, unit.wheelMaxHPA2.Value + 20);
                    Assert.Equal(unit.wheelMaxHPA2.Value, press.LimitHigh2);
                    // The low L1 stays the unit's smallest gap below the high L1.
                    press.adjustSliderFromOutside(PTSlider.SliderHandleDragged.HIGH1, press.LimitLow + 20);
                    press.adjustSliderFromOutside(PTSlider.SliderHandleDragged.LOW1, press.LimitHigh);
                    // L1 is first set 20 above the low level, then the low handle is asked for L1
                    // itself and stops the minimum gap below it; with L1 at 120 and a gap of 10,
                    // low ends at 110.
                    Assert.Equal(press.LimitHigh - unit.wheelMinHiLoPressDiff.Value, press.LimitLow);
                    // L2 lowered under L1 takes L1 along, one above it.
                    temp.adjustSliderFromOutside(PTSlider.SliderHandleDragged.HIGH2, temp.LimitHigh - 5);
                    // For example, with L1 at 80, asking L2 for 75 moves L1 down to 74.
                    Assert.Equal(temp.LimitHigh2 - 1, temp.LimitHigh);
                }
            });
        }
    }
}
