/*
 * Walks the vehicle settings screens through the real connect path. Connected sets the device
 * environment variables, shows HomeFrm, and sets up App.When actions: one picks the unit in the
 * chooser and connects, and one, once the main screen's wheel timer runs, runs the test body and
 * disconnects. Hub and General set up App.On for the next screen before clicking the button that
 * opens it, because that click blocks in the screen's modal loop. Unit reads the settings back
 * over the home screen's link, so each test checks what the unit holds and not what the screens
 * display.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BelmeLor;
using BelmeLor.Controls;
using ElroFen;
using ElroFen.Dialogs;
using Tests.Unit;
using Xunit;

namespace Tests.Program
{
    /// <summary>
    /// MainFrm's Settings button, the SettingsFrm hub and the vehicle settings screens against the
    /// unit stand-in.
    /// </summary>
    public class VehicleSettingsJobTests
    {
        static void Click(Form form, string handler)
        {
            // The handlers are private, so they are called by name with the form as the sender.
            App.Call(form, handler, form, EventArgs.Empty);
        }

        static void Press(Control c)
        {
            // Control.OnClick is protected, so it is invoked by name; this raises the control's
            // Click event as a tap would, running the handlers the dialog attached.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
        }

        static string Text(Form form, string button)
        {
            return App.Field<PPCToolTipButton>(form, button).BtnText;
        }

        /// <summary>
        /// Connects to the unit through Home > Vehicle Search, runs <paramref name="connected"/> on
        /// the main screen, then disconnects.
        /// </summary>
        static void Connected(StandIn unit, Action<MainFrm> connected)
        {
            App.Init();
            // Both variables are set before the home screen and its search are created: BT_DEVICES
            // gets the unit's Device string and BT_INQUIRY_MS gets 300.
            Environment.SetEnvironmentVariable("BT_DEVICES", unit.Device);
            Environment.SetEnvironmentVariable("BT_INQUIRY_MS", "300");
            // A message that no step expects (an error) would wait for ever; past the limit every
            // modal form is cancelled, over and over, so that the test ends.
            DateTime limit = DateTime.Now.AddSeconds(90);
            // With no System.Threading import, Timer here is the Windows Forms timer, so its ticks
            // run on the UI thread inside any modal loop.
            var watchdog = new Timer { Interval = 500 };
            watchdog.Tick += delegate
            {
                // After the limit, the check repeats every 500 ms, so dialogs opened as a result
                // of a cancel are cancelled in turn.
                if (DateTime.Now > limit)
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                        if (f.Modal)
                            f.DialogResult = DialogResult.Cancel;
            };
            watchdog.Start();
            using (var home = new HomeFrm())
            {
                home.Show();
                // Waits until the chooser is showing and the unit's row reads "1online" in column
                // 0. Row is called again each time because the list keeps changing.
                App.When(() => MainFrm.btChooser != null && MainFrm.btChooser.Visible && Row(unit) != null && Row(unit)[0] == "1online", () =>
                {
                    var list = App.Field<ElroFen.Controls.deviceList>(MainFrm.btChooser, "devList");
                    // IndexOf matches by reference, which works because Row returns the list's own
                    // array.
                    list.SelectedIndex = list.Items.IndexOf(Row(unit));
                    App.Call(MainFrm.btChooser, "btnConnect_Click", MainFrm.btChooser, EventArgs.Empty);
                });
                // The main screen counts as connected only once its wheelTimer is enabled, and
                // only then does the test body run.
                App.When(() => MainFrm.instance != null && MainFrm.instance.Visible && App.Field<Timer>(MainFrm.instance, "wheelTimer").Enabled, () =>
                {
                    var main = (MainFrm)MainFrm.instance;
                    connected(main);
                    // Yes is set up for the confirmation asked on disconnect.
                    App.Answer(DialogResult.Yes);
                    Click(main, "buttons_disconnectedClick");
                });
                // The When actions above run while this search click is in progress; stopSearch
                // afterwards ends any search still running.
                App.Call(home, "btnBTSearch_Click", home, EventArgs.Empty);
                home.connMgr.stopSearch();
            }
            watchdog.Stop();
        }

        static string[] Row(StandIn unit)
        {
            var list = App.Field<ElroFen.Controls.deviceList>(MainFrm.btChooser, "devList");
            // Column 2 holds the address without colons, so "00:11:22:33:24:01" is matched as
            // "001122332401"; FirstOrDefault gives null while the unit is not yet listed.
            return list.Items.Cast<string[]>().FirstOrDefault(r => r[2] == unit.Address.Replace(":", ""));
        }

        /// <summary>
        /// Opens the hub from the main screen's Settings button, runs <paramref name="inHub"/> on
        /// it and goes back.
        /// </summary>
        static void Hub(MainFrm main, Action<SettingsFrm> inHub)
        {
            // Set up before the click, because the click returns only after the hub closes, and
            // Back inside the action closes it.
            App.On<SettingsFrm>(hub =>
            {
                inHub(hub);
                Click(hub, "btnBack_click");
            });
            Click(main, "buttons_settingsClick");
        }

        /// <summary>Opens General settings from the hub, runs the action on it and goes back.</summary>
        static void General(SettingsFrm hub, Action<SettingsGeneralFrm> act)
        {
            App.On<SettingsGeneralFrm>(gen =>
            {
                act(gen);
                Click(gen, "btnBack_click");
            });
            Click(hub, "btnGeneral_Click");
        }

        /// <summary>The unit's settings as the stand-in now holds them.</summary>
        static UnitProperties Unit()
        {
            var props = new UnitProperties();
            string msg;
            // Uses the link of HomeFrm.instance, the connection the connect path set up.
            Assert.True(props.LoadProps(HomeFrm.instance.connMgr.link, UnitProperties.PropertyMask.ALL_SETTINGS, 0, out msg), msg);
            return props;
        }

        [Fact]
        public void WithTheVehicleSettingsProtectedAWrongPasswordIsRefusedAndTheRightOneOpensTheHub()
        {
            using (var unit = new StandIn("VSLOCKED", "00:11:22:33:24:01"))
            {
                TSSettings.Instance.ScreenPassword = "4321";
                TSSettings.Instance.screenPassEnabled = true;
                // All vehicle settings screens are protected behind the password 4321.
                TSSettings.Instance.ScreensProtected = ScreenSecurity.Screens.VEHICLE_SETTINGS_ALL.ToString();
                // Locked, as the program starts; another test may have unlocked them.
                MainFrm.isLocked = true;
                bool opened = false, openedOnWrong = true;
                string before = null, after = null;
                try
                {
                    Connected(unit, main =>
                    {
                        var buttons = App.Field<ElroFen.Controls.ButtonsMainFrm>(main, "buttons");
                        // The private lock string is read before and after the password attempts:
                        // "_Locked" before and "_UnLocked" after.
                        before = App.Field<string>(buttons, "SettingsLockFileString");
                        // Fires once the hub shows, records that, and goes back so the settings
                        // click can return.
                        App.When(() => App.Shown<SettingsFrm>() != null, () =>
                        {
                            opened = true;
                            Click(App.Shown<SettingsFrm>(), "btnBack_click");
                        });
                        // The wrong password comes first, so opened must still be false after it;
                        // the right one then opens the hub.
                        foreach (string password in new[] { "1111", "4321" })
                        {
                            App.On<TextInputDialog>(d =>
                            {
                                App.Field<TextBox>(d, "txtResults").Text = password;
                                Click(d, "btnOk_click");
                            });
                            Click(main, "buttons_settingsClick");
                            // The snapshot is taken right after the wrong attempt's click returns,
                            // before the right password is tried.
                            if (password == "1111")
                                openedOnWrong = opened;
                        }
                        after = App.Field<string>(buttons, "SettingsLockFileString");
                    });
                }
                finally
                {
                    // Reset in finally so the password protection is off for later tests even when
                    // this one fails.
                    TSSettings.Instance.ScreenPassword = "RESET";
                    TSSettings.Instance.screenPassEnabled = false;
                    TSSettings.Instance.ScreensProtected = "";
                }
                Assert.Equal("_Locked", before);
                Assert.False(openedOnWrong);
                Assert.True(opened);
                Assert.Equal("_UnLocked", after);
            }
        }

        [Fact]
        public void GeneralSettingsReachTheUnitAndShowAgainWhenTheScreenReopens()
        {
            using (var unit = new StandIn("VSGENERAL", "00:11:22:33:25:01"))
            {
                UnitProperties held = null;
                string slider = null;
                string[] shown = null;
                // 09:30 three days ago, compared later with its short time and date form on the
                // reopened screen.
                DateTime clock = DateTime.Today.AddDays(-3).AddHours(9).AddMinutes(30);
                Connected(unit, main => Hub(main, hub =>
                {
                    General(hub, gen =>
                    {
                        // On the small layout the keyboard dialog hands the editing to a child of its own.
                        App.When(() => App.Shown<TextAZInputDialog>() != null && !App.Field<Timer>(App.Shown<TextAZInputDialog>(), "tmrLaunchChild").Enabled, () =>
                        {
                            var keys = App.Shown<TextAZInputDialog>();
                            // Cleared first so the name ends up as exactly TRUCK25.
                            App.Field<TextBox>(keys, "txtResults").Text = "";
                            foreach (char c in "TRUCK25")
                                App.Call(keys, "LetterButton_Click", new PPCToolTipButton { BtnText = c.ToString() }, EventArgs.Empty);
                            // Yes answers the question asked when OK is pressed.
                            App.Answer(DialogResult.Yes);
                            Click(keys, "btnOk_click");
                        });
                        Click(gen, "btnName_click");

                        // Set up before the clock click for a question asked during the clock
                        // change.
                        App.Answer(DialogResult.Yes);
                        App.On<SettingsGeneralFrm_ClockDialog>(d =>
                        {
                            App.Field<DateTimePicker>(d, "dtpDate").Value = clock;
                            App.Field<DateTimePicker>(d, "dtpTime").Value = clock;
                            Click(d, "btnOk_Click");
                        });
                        Click(gen, "btnClock_click");

                        // btn30 picks 30, which the unit then holds as LogInterval 30 and the
                        // screen shows as "30 Minutes".
                        App.On<SettingsGeneralFrm_LIntervalDialog>(d => Click(d, "btn30_click"));
                        Click(gen, "btnLogInterval_click");

                        App.On<SettingsGeneralFrm_AltitudeDialog>(d =>
                        {
                            // Pressing Auto turns automatic compensation off, which the unit later
                            // shows as false. The scrollbar value 450 is written as 90 * 5, and
                            // the button's caption then starts with "90 kPa".
                            Press(App.Field<CheckBox>(d, "chkAuto"));
                            App.Field<VScrollBar>(d, "vScrollBar1").Value = 90 * 5;
                            Click(d, "btnOK_click");
                        });
                        Click(gen, "btnAltitudeComp_click");
                        slider = Text(gen, "btnAltitudeComp");
                        // Cancel takes back the Auto box's change.
                        App.On<SettingsGeneralFrm_AltitudeDialog>(d =>
                        {
                            // Auto is pressed and then Cancel is chosen, so Auto must still read
                            // off afterwards.
                            Press(App.Field<CheckBox>(d, "chkAuto"));
                            Click(d, "btnCancel_click");
                        });
                        Click(gen, "btnAltitudeComp_click");
                        App.On<SettingsGeneralFrm_AltitudeDialog>(d =>
                        {
                            // An elevation of 1000 entered through the text input replaces the
                            // slider's 90, and the unit then holds 86.
                            App.On<TextInputDialog>(t =>
                            {
                                App.Field<TextBox>(t, "txtResults").Text = "1000";
                                Click(t, "btnOk_click");
                            });
                            Press(App.Field<PPCToolTipButton>(d, "btnElevation"));
                            Click(d, "btnOK_click");
                        });
                        Click(gen, "btnAltitudeComp_click");

                        // btnOnL2 sets relay mode 2, shown as "Closed for L2".
                        App.On<SettingsGeneralFrm_RelayMode>(d => Click(d, "btnOnL2_Click"));
                        Click(gen, "btnRelayMode_Click");
                        // These two buttons open no dialog here; afterwards alerts read Disabled
                        // and the cold formula reads Wet.
                        Click(gen, "btnAlertNotification_click");
                        Click(gen, "btnColdFormula_Click");
                    });
                    // Reopening General and reading every button's caption shows that the screen
                    // loads back what the unit now holds.
                    General(hub, gen => shown = new[] { "btnName", "btnClock", "btnLogInterval", "btnAltitudeComp", "btnRelayMode", "btnAlertNotification", "btnColdFormula" }
                        .Select(b => Text(gen, b)).ToArray());
                    // Read inside the hub, while the link is still connected.
                    held = Unit();
                }));
                Assert.Equal("TRUCK25", held.Name.Value);
                Assert.Equal(30, held.LogInterval.Value);
                Assert.False(held.AtmoCompAuto.Value);
                // 1000 m is 86.2 kPa; the slider had set 90.
                Assert.Equal(86, held.Atmosphere.Value);
                Assert.Equal(2, held.RelayMode.Value);
                Assert.False(held.DisplayAlertNotifications.Value);
                Assert.Equal(DataConv.ColdInflFormula.Wet, DataConv.decodeColdFormula(held.ColdConfig.Value));
                Assert.StartsWith("90 kPa", slider);
                // The clock is shown as short time, a space, then short date in the current
                // culture.
                Assert.Equal(new[] { "TRUCK25", clock.ToShortTimeString() + " " + clock.ToShortDateString(), "30 Minutes", "86 kPa at 1015 m",
                    "Closed for L2", "Disabled", "Wet" }, shown);
            }
        }

        [Fact]
        public void TheChosenAuxModuleModeReachesTheUnitAndTheDialogReopensOnIt()
        {
            using (var unit = new StandIn("VSAUX", "00:11:22:33:26:01"))
            {
                int held = -1, offered = -1;
                Connected(unit, main => Hub(main, hub =>
                {
                    // btnAUXEnabled0104 sets aux mode 4. Reopening the dialog offers 4 as
                    // returnVal, and Cancel then leaves the unit unchanged.
                    App.On<SettingsGeneralFrm_AuxMode>(d => Click(d, "btnAUXEnabled0104_Click"));
                    Click(hub, "btnAuxMode_Click");
                    App.On<SettingsGeneralFrm_AuxMode>(d =>
                    {
                        offered = d.returnVal;
                        Click(d, "btnCancel_click");
                    });
                    Click(hub, "btnAuxMode_Click");
                    held = Unit().AuxModuleMode.Value;
                }));
                Assert.Equal(4, held);
                Assert.Equal(4, offered);
            }
        }

        [Fact]
        public void TheChosenDisplayAccessLevelReachesTheUnit()
        {
            using (var unit = new StandIn("VSACCESS", "00:11:22:33:35:01"))
            {
                int held = -1;
                Connected(unit, main => Hub(main, hub =>
                {
                    // btnMonitor sets UserModeVal 2 on the unit.
                    App.On<SettingsDisplayFrm_AccessDialog>(d => Click(d, "btnMonitor_click"));
                    Click(hub, "btnDisplayAccess_Click");
                    held = Unit().UserModeVal.Value;
                }));
                Assert.Equal(2, held);
            }
        }

        [Fact]
        public void TheNameKeyboardRefusesKeysPastItsLimitAndNoToTheQuestionKeepsItOpen()
        {
            App.Init();
            // The limit is 20 characters, so of the 26 letters typed only the first 20, A to T,
            // stay.
            using (var dlg = new TextAZInputDialog("Unit Name", 20, "VS", "Unit Name", "Are you sure you want to change the unit name as above?"))
            {
                foreach (char c in "ABCDEFGHIJKLMNOPQRSTUVWXYZ")
                    App.Call(dlg, "LetterButton_Click", new PPCToolTipButton { BtnText = c.ToString() }, EventArgs.Empty);
                Assert.Equal("ABCDEFGHIJKLMNOPQRST", App.Field<TextBox>(dlg, "txtResults").Text);

                // Answering No leaves the dialog open, with DialogResult None and returnText still
                // empty.
                App.Answer(DialogResult.No);
                Click(dlg, "btnOk_click");
                Assert.Equal(DialogResult.None, dlg.DialogResult);
                Assert.Equal("", dlg.returnText);
            }
        }
    }
}
