/*
 * Drives the network settings screens end to end against a StandIn unit. Each test starts Home
 * with the unit's device named in the environment, searches and connects, opens a network screen
 * from Settings, enters values through the pad dialogs, commits with OK, reopens the screen to
 * read its button texts, and reads the unit's settings back over the link. Handlers are queued
 * with App.On, App.When and App.Answer before the press that raises the form or dialog they
 * handle, so every helper registers first and presses second. MainFrm.m_unitProps is static and
 * shared, so the one test that replaces it puts the old value back.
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
    /// The network screens of the settings hub and the Info tab's network status, against a unit
    /// stand-in with a network module: each screen is reached from the main screen's Settings button,
    /// changed, committed and opened again.
    /// </summary>
    public class NetworkSettingsJobTests
    {
        /// <summary>
        /// Builds a shown HomeFrm for one unit. The environment variables are set before HomeFrm is
        /// constructed so the search it runs can read them.
        /// </summary>
        static HomeFrm Home(StandIn unit)
        {
            App.Init();
            // BT_DEVICES carries the unit's Device, which is the device the chooser in Search
            // waits to list.
            Environment.SetEnvironmentVariable("BT_DEVICES", unit.Device);
            Environment.SetEnvironmentVariable("BT_INQUIRY_MS", "300");
            var home = new HomeFrm();
            home.Show();
            return home;
        }

        /// <summary>
        /// Home > Vehicle Search > Connect; <paramref name="connected"/> runs on the main screen with the
        /// unit loaded and disconnects.
        /// </summary>
        static void Search(HomeFrm home, StandIn unit, Action<MainFrm> connected)
        {
            // Waits until the chooser lists a row whose first cell is "1online", then selects
            // index 0, the first row, and connects.
            App.When(() => MainFrm.btChooser != null && MainFrm.btChooser.Visible
                && App.Field<ElroFen.Controls.deviceList>(MainFrm.btChooser, "devList").Items.Cast<string[]>().Any(r => r[0] == "1online"), () =>
            {
                App.Field<ElroFen.Controls.deviceList>(MainFrm.btChooser, "devList").SelectedIndex = 0;
                App.Call(MainFrm.btChooser, "btnConnect_Click", MainFrm.btChooser, EventArgs.Empty);
            });
            // A running wheelTimer on a visible main screen is taken as the sign the unit is
            // loaded; only then is connected called.
            App.When(() => MainFrm.instance != null && MainFrm.instance.Visible && App.Field<Timer>(MainFrm.instance, "wheelTimer").Enabled,
                () => connected((MainFrm)MainFrm.instance));
            // The search starts only here, after both waits are registered, so neither handler can
            // miss the screen it waits for.
            App.Call(home, "btnBTSearch_Click", home, EventArgs.Empty);
            // The search is stopped once the click returns, so it does not go on after the test's
            // flow is done.
            home.connMgr.stopSearch();
        }

        static void Disconnect(MainFrm main)
        {
            // Yes is queued before the press so the question the disconnect raises is answered and
            // control can return to Home.
            App.Answer(DialogResult.Yes);
            App.Call(main, "buttons_disconnectedClick", main, EventArgs.Empty);
        }

        /// <summary>The main screen's Settings button; <paramref name="act"/> runs on the hub and leaves it.</summary>
        static void Settings(MainFrm main, Action<SettingsFrm> act)
        {
            // The hub handler is queued before the press that opens SettingsFrm.
            App.On<SettingsFrm>(act);
            App.Call(main, "buttons_settingsClick", main, EventArgs.Empty);
        }

        /// <summary>A hub button; <paramref name="act"/> runs on the screen it opens and closes it.</summary>
        static void Open<T>(SettingsFrm hub, string button, Action<T> act) where T : Form
        {
            // As with Settings, the handler for T is queued before the hub button that opens it is
            // pressed.
            App.On<T>(act);
            App.Call(hub, button, hub, EventArgs.Empty);
        }

        static void Back(SettingsFrm hub)
        {
            App.Call(hub, "btnBack_click", hub, EventArgs.Empty);
        }

        /// <summary>Presses a screen's button and enters the text in the number or address pad it opens.</summary>
        static void Enter(Form screen, string button, string text)
        {
            // The pad handler writes txtResults directly and presses OK, so no key buttons are
            // pressed; the same handler serves number and address pads.
            App.On<TextInputDialog>(d =>
            {
                App.Field<TextBox>(d, "txtResults").Text = text;
                App.Call(d, "btnOk_click", d, EventArgs.Empty);
            });
            App.Call(screen, button, screen, EventArgs.Empty);
        }

        /// <summary>Presses a screen's button and types the text on the letter pad it opens.</summary>
        static void Type(Form screen, string button, string text)
        {
            // Same as Enter, but for TextAZInputDialog, the pad the cellular screen opens for APN,
            // user and password.
            App.On<TextAZInputDialog>(d =>
            {
                App.Field<TextBox>(d, "txtResults").Text = text;
                App.Call(d, "btnOk_click", d, EventArgs.Empty);
            });
            App.Call(screen, button, screen, EventArgs.Empty);
        }

        static void Press(Form screen, string button)
        {
            App.Call(screen, button, screen, EventArgs.Empty);
        }

        static string[] Texts(Form screen, params string[] buttons)
        {
            // Reads each named PPCToolTipButton's BtnText in the order given, which is the order
            // the assertions compare against.
            return buttons.Select(b => App.Field<PPCToolTipButton>(screen, b).BtnText).ToArray();
        }

        /// <summary>The network settings the unit holds now, read over the program's link.</summary>
        static UnitProperties Held(HomeFrm home)
        {
            var props = new UnitProperties();
            string msg;
            // Loads only NETWORK_SETTINGS from the unit over the link, not from m_unitProps, so a
            // test sees what the unit really keeps; a failed load fails the test with msg as the
            // message.
            Assert.True(props.LoadProps(home.connMgr.link, UnitProperties.PropertyMask.NETWORK_SETTINGS, 0, out msg), msg);
            return props;
        }

        static string Dotted(byte[] a)
        {
            return string.Join(".", a);
        }

        [Fact]
        public void EthernetAddressGatewayMaskAndPortAreKeptByTheUnitAndAnOctetOver255IsRefused()
        {
            // The unit is started with "--aux" "ethernet"; the last test's unit, started without
            // these arguments, shows N/A for network status.
            using (var unit = new StandIn("NWETHER", "00:11:22:33:31:01", "--aux", "ethernet"))
            using (var home = Home(unit))
            {
                string refused = null;
                string[] shown = null;
                UnitProperties held = null;
                Search(home, unit, main =>
                {
                    Settings(main, hub =>
                    {
                        Open<SettingsNetworkFrm_NWProperties>(hub, "btnEthernet_Click", nw =>
                        {
                            // The IP pad first gets an octet of 256, which OK refuses with a
                            // message; the queued OK answers it and its text lands in refused. A
                            // valid address is then entered and OK is pressed again on the same
                            // dialog.
                            App.On<TextInputDialog>(d =>
                            {
                                var box = App.Field<TextBox>(d, "txtResults");
                                box.Text = "10.1.2.256";
                                var asked = App.Answer(DialogResult.OK);
                                App.Call(d, "btnOk_click", d, EventArgs.Empty);
                                refused = asked();
                                box.Text = "10.1.2.3";
                                App.Call(d, "btnOk_click", d, EventArgs.Empty);
                            });
                            // Press, not Enter, because the IP pad's two-step handler is already
                            // queued above.
                            Press(nw, "btnIPAddy_Click");
                            Enter(nw, "btnGateway_Click", "10.1.2.254");
                            Enter(nw, "btnSubnet_Click", "255.255.0.0");
                            Enter(nw, "btnListenPort_Click", "7000");
                            // OK commits the four values to the unit and closes the screen.
                            Press(nw, "btnOK_click");
                        });
                        // Opened a second time so the button texts show what the screen loads
                        // after the commit, not what was typed.
                        Open<SettingsNetworkFrm_NWProperties>(hub, "btnEthernet_Click", nw =>
                        {
                            shown = Texts(nw, "btnIPAddy", "btnGateway", "btnSubnet", "btnListenPort");
                            Press(nw, "btnCancel_click");
                        });
                        // Read while the hub is still open and the link is up, before Back leaves
                        // Settings.
                        held = Held(home);
                        Back(hub);
                    });
                    Disconnect(main);
                });
                Assert.Contains("four numbers from 0 to 255", refused);
                // The IP shown is the second, valid entry, so the refused one was never kept.
                Assert.Equal(new[] { "10.1.2.3", "10.1.2.254", "255.255.0.0", "7000" }, shown);
                Assert.Equal("10.1.2.3", Dotted(held.NetIP.Value));
                Assert.Equal("10.1.2.254", Dotted(held.NetGateway.Value));
                Assert.Equal("255.255.0.0", Dotted(held.NetMask.Value));
                Assert.Equal(7000, held.NetPort.Value);
            }
        }

        [Fact]
        public void PrimaryAndSecondaryDnsAreKeptByTheUnit()
        {
            using (var unit = new StandIn("NWDNS", "00:11:22:33:32:01", "--aux", "ethernet"))
            using (var home = Home(unit))
            {
                string[] shown = null;
                UnitProperties held = null;
                Search(home, unit, main =>
                {
                    Settings(main, hub =>
                    {
                        Open<SettingsNetworkFrm_DNSProperties>(hub, "btnDNS_Click", dns =>
                        {
                            // Both DNS values go through the address pad before OK commits them
                            // together.
                            Enter(dns, "btnPrimary_Click", "10.1.2.53");
                            Enter(dns, "btnSecondary_Click", "10.1.3.53");
                            Press(dns, "btnOK_click");
                        });
                        Open<SettingsNetworkFrm_DNSProperties>(hub, "btnDNS_Click", dns =>
                        {
                            shown = Texts(dns, "btnPrimary", "btnSecondary");
                            Press(dns, "btnCancel_click");
                        });
                        held = Held(home);
                        Back(hub);
                    });
                    Disconnect(main);
                });
                Assert.Equal(new[] { "10.1.2.53", "10.1.3.53" }, shown);
                Assert.Equal("10.1.2.53", Dotted(held.DNSPrimary.Value));
                Assert.Equal("10.1.3.53", Dotted(held.DNSSecondary.Value));
            }
        }

        [Fact]
        public void AFailedDnsCommitPutsBackTheUnitsOwnDnsAndTheUnitKeepsIt()
        {
            using (var unit = new StandIn("NWDNSFAIL", "00:11:22:33:32:02", "--aux", "ethernet"))
            using (var home = Home(unit))
            {
                string error = null, restored = null;
                Func<string> searchFailed = null;
                UnitProperties held = null;
                Search(home, unit, main =>
                {
                    // A PIN is set on the unit and this handheld's authentication dropped, so the
                    // unit refuses the session the commit asks for.
                    bool nak;
                    // Sets a PIN of 1234 on the unit; with the following DeauthPIN, the commit
                    // that OK starts has no authenticated session.
                    Assert.True(UnitProperties.SetCal(home.connMgr.link, UnitProperties.CAL_ID.SER_AUTH_PIN_CODE, 1234, out nak));
                    Assert.True(UnitProperties.DeauthPIN(home.connMgr.link));
                    Settings(main, hub => Open<SettingsNetworkFrm_DNSProperties>(hub, "btnDNS_Click", dns =>
                    {
                        Enter(dns, "btnPrimary_Click", "10.1.2.53");
                        // The error box is answered with OK before the press, and asked returns
                        // its text once OK has run.
                        var asked = App.Answer(DialogResult.OK);
                        Press(dns, "btnOK_click");
                        error = asked();
                        // Read from m_unitProps straight after the failed OK; the primary DNS
                        // there is back to the unit's own value, not the one typed.
                        restored = Dotted(MainFrm.m_unitProps.DNSPrimary.Value);
                        // Read inside the handler, before the failed screen closes the forms, to
                        // show the unit still holds its original primary DNS.
                        held = Held(home);
                        // The failed screen closes every form up to Home, which reports the
                        // failed search.
                        searchFailed = App.Answer(DialogResult.OK);
                    }));
                });
                // If Bluetooth is off on Home after the failure path, it is switched back on
                // before the search is stopped.
                if (!home.btOn)
                    App.Call(home, "btnBTOnOff_Click", home, EventArgs.Empty);
                home.connMgr.stopSearch();
                Assert.Contains("Error writing network properties.", error);
                // restored and held agree, so the screen reverted to what the unit actually keeps.
                Assert.Equal("192.168.1.1", restored);
                Assert.Equal("192.168.1.1", Dotted(held.DNSPrimary.Value));
                Assert.Contains("Vehicle search failed", searchFailed());
            }
        }

        [Fact]
        public void CancelOnTheEthernetAndDnsScreensLeavesTheUnitsPropertiesAsTheyWere()
        {
            // No unit or link here; the two screens are built directly and fill from the static
            // m_unitProps.
            App.Init();
            // The shared static is saved so the finally block can restore it for the other tests.
            UnitProperties kept = MainFrm.m_unitProps;
            try
            {
                // Known values are set so a changed IP or DNS after Cancel would show in the
                // assertions.
                var props = MainFrm.m_unitProps = new UnitProperties();
                props.NetIP.Value = new byte[] { 192, 168, 1, 50 };
                props.NetGateway.Value = new byte[] { 192, 168, 1, 1 };
                props.NetMask.Value = new byte[] { 255, 255, 255, 0 };
                props.DNSPrimary.Value = new byte[] { 192, 168, 1, 1 };
                props.DNSSecondary.Value = new byte[] { 0, 0, 0, 0 };
                using (var nw = new SettingsNetworkFrm_NWProperties())
                {
                    nw.Show();
                    Enter(nw, "btnIPAddy_Click", "10.1.2.3");
                    Press(nw, "btnCancel_click");
                }
                using (var dns = new SettingsNetworkFrm_DNSProperties())
                {
                    dns.Show();
                    Enter(dns, "btnPrimary_Click", "10.1.2.53");
                    Press(dns, "btnCancel_click");
                }
                // The typed IP and DNS never reached props, so Cancel dropped the edits made on
                // both screens.
                Assert.Equal("192.168.1.50", Dotted(props.NetIP.Value));
                Assert.Equal("192.168.1.1", Dotted(props.DNSPrimary.Value));
            }
            finally
            {
                MainFrm.m_unitProps = kept;
            }
        }

        [Fact]
        public void CellularApnUserPasswordPortAndRoamingAreKeptByTheUnit()
        {
            using (var unit = new StandIn("NWCELL", "00:11:22:33:33:01", "--aux", "cellular"))
            using (var home = Home(unit))
            {
                string[] shown = null;
                UnitProperties held = null;
                Search(home, unit, main =>
                {
                    Settings(main, hub =>
                    {
                        Open<SettingsNetworkFrm_CellProperties>(hub, "btnCellular_Click", cell =>
                        {
                            Type(cell, "btnAPN_Click", "fleet.apn");
                            Type(cell, "btnUser_Click", "driver");
                            Type(cell, "btnPassword_Click", "secret");
                            Enter(cell, "btnListeningPort_Click", "6100");
                            // One press toggles roaming; from this unit's state it reads Enabled
                            // and the unit then holds ApnRoam true.
                            Press(cell, "btnRoaming_click");
                            Press(cell, "btnOK_click");
                        });
                        Open<SettingsNetworkFrm_CellProperties>(hub, "btnCellular_Click", cell =>
                        {
                            shown = Texts(cell, "btnAPN", "btnUser", "btnPassword", "btnListeningPort", "btnRoaming");
                            Press(cell, "btnCancel_click");
                        });
                        held = Held(home);
                        Back(hub);
                    });
                    Disconnect(main);
                });
                Assert.Equal(new[] { "fleet.apn", "driver", "secret", "6100", "Enabled" }, shown);
                Assert.Equal("fleet.apn", held.ApnName.Value);
                Assert.Equal("driver", held.ApnUsername.Value);
                Assert.Equal("secret", held.ApnPassword.Value);
                // The cellular listening port is stored in NetPort, the same property the Ethernet
                // test checks for its listen port.
                Assert.Equal(6100, held.NetPort.Value);
                Assert.True(held.ApnRoam.Value);
            }
        }

        [Fact]
        public void ServerRegistrationModePortIntervalAndAddressAreKeptByTheUnit()
        {
            using (var unit = new StandIn("NWREG", "00:11:22:33:34:01", "--aux", "cellular"))
            using (var home = Home(unit))
            {
                string[] shown = null;
                string chosen = null;
                bool enabled = false;
                UnitProperties held = null;
                Search(home, unit, main =>
                {
                    Settings(main, hub =>
                    {
                        Open<SettingsNetworkRegistrationDialog>(hub, "btnRegistration_Click", reg =>
                        {
                            // The mode picker's handler is queued before btnRegMode_click opens
                            // it; btnRegNAlerts gives RegModeIntervalAlerts, shown as
                            // "Registration & Alerts".
                            App.On<SettingsNetworkRegistrationFrm_RegMode>(m => Press(m, "btnRegNAlerts_click"));
                            Press(reg, "btnRegMode_click");
                            chosen = Texts(reg, "btnRegMode")[0];
                            // Port and server address must be enabled once a mode with
                            // registration is chosen, or the entries below would have no effect.
                            enabled = App.Field<PPCToolTipButton>(reg, "btnPort").Enabled && App.Field<PPCToolTipButton>(reg, "btnServerAddress").Enabled;
                            Enter(reg, "btnPort_Click", "9000");
                            // A single press moves the interval to the value the unit then holds,
                            // 15, shown as "15 Minutes".
                            Press(reg, "btnInterval_Click");
                            Enter(reg, "btnServerAddress_Click", "10.20.30.40");
                            Press(reg, "btnOK_click");
                        });
                        Open<SettingsNetworkRegistrationDialog>(hub, "btnRegistration_Click", reg =>
                        {
                            shown = Texts(reg, "btnRegMode", "btnPort", "btnInterval", "btnServerAddress");
                            Press(reg, "btnCancel_click");
                        });
                        held = Held(home);
                        Back(hub);
                    });
                    Disconnect(main);
                });
                Assert.Equal("Registration & Alerts", chosen);
                Assert.True(enabled);
                Assert.Equal(new[] { "Registration & Alerts", "9000", "15 Minutes", "10.20.30.40" }, shown);
                // RegMode holds an int, so the enum member is cast to compare.
                Assert.Equal((int)UnitProperties.RegistrationMode.RegModeIntervalAlerts, held.RegMode.Value);
                Assert.Equal(9000, held.RegPort.Value);
                Assert.Equal(15, held.RegInterval.Value);
                Assert.Equal("10.20.30.40", held.RegHost.Value);
            }
        }

        [Fact]
        public void AnIntervalOfOverNinetyNineMinutesIsKeptWhenTheScreenIsConfirmed()
        {
            using (var unit = new StandIn("NWREGLONG", "00:11:22:33:34:02", "--aux", "cellular"))
            using (var home = Home(unit))
            {
                string shown = null;
                UnitProperties held = null;
                Search(home, unit, main =>
                {
                    Settings(main, hub =>
                    {
                        // The value is set in m_unitProps before the dialog opens so the dialog
                        // loads 120; since 120 is over 99, the test checks that OK shows and
                        // commits it unchanged rather than altering it.
                        MainFrm.m_unitProps.RegInterval.Value = 120;
                        Open<SettingsNetworkRegistrationDialog>(hub, "btnRegistration_Click", reg =>
                        {
                            shown = Texts(reg, "btnInterval")[0];
                            Press(reg, "btnOK_click");
                        });
                        held = Held(home);
                        Back(hub);
                    });
                    Disconnect(main);
                });
                Assert.Equal("120 Minutes", shown);
                Assert.Equal(120, held.RegInterval.Value);
            }
        }

        /// <summary>The Info tab after a status tick: its status text, and the signal meter's reading when shown.</summary>
        static string[] Status(MainFrm main)
        {
            // secondCount is private, so it is set to 1 through reflection before the tick is run
            // by hand.
            typeof(MainFrm).GetField("secondCount", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(main, 1);
            // The tick is called directly instead of waiting on the timer, so the Info tab is
            // refreshed at once.
            App.Call(main, "wheelTimer_Tick", main, EventArgs.Empty);
            var rssi = App.Field<RSSICtrl>(main, "iGSMRSSI");
            // The meter's SigVal is returned only when iGSMRSSI is visible; otherwise the second
            // entry is null.
            return new[] { App.Field<Label>(main, "iNetStatusLabel").Text, rssi.Visible ? rssi.SigVal : null };
        }

        [Fact]
        public void TheInfoTabShowsTheUnitsRegistrationCellularStateSignalAndMessage()
        {
            using (var unit = new StandIn("NWSTATUS", "00:11:22:33:15:11", "--aux", "cellular"))
            using (var home = Home(unit))
            {
                string[] disabled = null, registered = null;
                Search(home, unit, main =>
                {
                    // The Info tab is opened before the first status read so its label and meter
                    // are the ones refreshed.
                    App.Call(main, "tabInfo_Click", main, EventArgs.Empty);
                    disabled = Status(main);
                    UnitProperties props = MainFrm.m_unitProps;
                    // Registration is turned on with IntervalOnly, a port and a host, then
                    // committed; CHANGED_ONLY limits the write to the properties changed here.
                    props.RegMode.Value = (int)UnitProperties.RegistrationMode.RegModeIntervalOnly;
                    props.RegPort.Value = 9000;
                    props.RegHost.Value = "10.20.30.40";
                    string msg;
                    props.CommitProps(home.connMgr.link, UnitProperties.PropertyMask.NETWORK_SETTINGS | UnitProperties.PropertyMask.CHANGED_ONLY, out msg);
                    // The second read follows the commit, so the status text reflects the unit's
                    // new registration state.
                    registered = Status(main);
                    Disconnect(main);
                });
                // Before the commit the registration line reads Disabled and the last line Idle,
                // while the cellular line already shows the network.
                Assert.Equal("Disabled\r\nRegistered, home [LOCAL]->A\r\nIdle", disabled[0]);
                // Only the unit suffix is checked, since the signal value itself is not fixed by
                // this test.
                Assert.EndsWith("dBm", disabled[1]);
                Assert.Equal("Registered\r\nServer 10.20.30.40\r\nRegistered, home [LOCAL]->A\r\nOnline", registered[0]);
            }
        }

        [Fact]
        public void AUnitWithoutANetworkModuleHasNoNetworkStatus()
        {
            // Created without the "--aux" argument, unlike the other units, so the unit has no
            // network module.
            using (var unit = new StandIn("NWNONE", "00:11:22:33:15:12"))
            using (var home = Home(unit))
            {
                string[] status = null;
                Search(home, unit, main =>
                {
                    App.Call(main, "tabInfo_Click", main, EventArgs.Empty);
                    status = Status(main);
                    Disconnect(main);
                });
                // Only the status text is checked; the meter entry is not asserted for this unit.
                Assert.Equal("N/A", status[0]);
            }
        }
    }
}
