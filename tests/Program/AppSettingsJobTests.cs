/*
 * Tests Home > App Settings and the screens behind it by calling the forms' private click handlers
 * through reflection, all on the test thread. Each dialog opens modally inside the click that
 * shows it. So a test first registers a 50 ms polling timer with On, then clicks, and the timer
 * acts on the dialog from within that modal loop. Every test shares the TSSettings singleton and
 * the unlock window that ScreenSecurity keeps. The constructor points the data-log folder at a
 * folder of the test's own. Dispose puts the folders and password settings back, stops leftover
 * timers, deletes the folders and closes the window.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelmeLor;
using ElroFen;
using ElroFen.Dialogs;
using Xunit;

namespace Tests.Program
{
    /// <summary>
    /// Home > App Settings and the screens it leads to: units, folders, screen security; the licence form.
    /// </summary>
    public class AppSettingsJobTests : IDisposable
    {
        /// <summary>
        /// Unlike App.When's limit, which is per wait, this one deadline covers the whole test.
        /// </summary>
        readonly Timer watchdog = new Timer { Interval = 200 };
        /// <summary>
        /// Every timer On makes, so that Dispose can stop any whose form never came; otherwise it
        /// would keep polling and act on a later test's dialog.
        /// </summary>
        readonly System.Collections.Generic.List<Timer> waiting = new System.Collections.Generic.List<Timer>();
        /// <summary>
        /// Each folder made by Folder, deleted with its contents in Dispose.
        /// </summary>
        readonly System.Collections.Generic.List<string> made = new System.Collections.Generic.List<string>();
        readonly HomeFrm home;
        /// <summary>
        /// Captured before the constructor and the tests overwrite them, so that Dispose can
        /// restore both paths.
        /// </summary>
        readonly string logFolder = TSSettings.Instance.LogFolderPath, settingsFolder = TSSettings.Instance.XMLSettingsPath;

        public AppSettingsJobTests()
        {
            // Must come first, before any timer is made or the home screen shown.
            App.Init();
            // Past the limit every modal form is cancelled, so a broken job ends the test.
            DateTime limit = DateTime.Now.AddSeconds(40);
            watchdog.Tick += delegate
            {
                if (DateTime.Now > limit)
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        f.DialogResult = DialogResult.Cancel;
            };
            watchdog.Start();
            // The settings keep folder paths with a trailing separator, as the hub test's expected
            // values show.
            TSSettings.Instance.LogFolderPath = Folder("logs") + Path.DirectorySeparatorChar;
            home = new HomeFrm();
            home.Show();
        }

        /// <summary>Leaves the folders as they were, the password off and the unlock window closed.</summary>
        public void Dispose()
        {
            TSSettings.Instance.LogFolderPath = logFolder;
            TSSettings.Instance.XMLSettingsPath = settingsFolder;
            // The timers stop before the home screen is disposed, so no pending action fires on
            // forms that are closing.
            watchdog.Stop();
            waiting.ForEach(t => t.Stop());
            made.ForEach(f => Directory.Delete(f, true));
            home.connMgr.stopSearch();
            home.Dispose();
            // "RESET" is the value that the refusal test expects to find untouched.
            TSSettings.Instance.ScreenPassword = "RESET";
            TSSettings.Instance.screenPassEnabled = false;
            TSSettings.Instance.ScreensProtected = "";
            // Ends any unlock window the test opened, so the next test starts with protected
            // screens shut.
            Lock();
        }

        /// <summary>A new folder away from the temporary one, whose subfolders come and go while the folder browser reads them.</summary>
        string Folder(string name)
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(App).Assembly.Location), "tests-" + name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Recorded before returning, so even a folder that a failing test never uses is
            // removed.
            made.Add(folder);
            return folder;
        }

        /// <summary>Acts once on the next visible form of type T that opens on this thread.</summary>
        Timer On<T>(Func<T, bool> which, Action<T> act) where T : Form
        {
            // A Windows Forms timer ticks on this thread's message loop, so it also fires while a
            // dialog opened by Click is modal.
            var timer = new Timer { Interval = 50 };
            waiting.Add(timer);
            timer.Tick += delegate
            {
                // Copied first, because act may open or close forms and so change OpenForms during
                // the loop.
                foreach (T f in Application.OpenForms.OfType<T>().ToList())
                {
                    if (f.Visible && which(f))
                    {
                        // Stopped before act, so a nested modal loop that act opens cannot tick
                        // this timer again on the same form.
                        timer.Stop();
                        act(f);
                        return;
                    }
                }
            };
            timer.Start();
            // Returned so that a caller can cancel the wait when its form may never come, as
            // LogFolder does.
            return timer;
        }

        /// <summary>Types the text into the next text-entry dialog of this title and presses OK.</summary>
        void Enter(string title, string text)
        {
            // The title filter lets several Enter waits be pending at once, each taking only its
            // own dialog, such as "New Password:" and then "Confirm New Password:".
            On<TextInputDialog>(d => App.Field<Label>(d, "lblTitle").Text == title, d =>
            {
                App.Field<TextBox>(d, "txtResults").Text = text;
                App.Call(d, "btnOk_click", d, EventArgs.Empty);
            });
        }

        static void Click(Form f, string handler)
        {
            // Private handlers are found by name and called with the form as sender. A misspelt
            // name makes GetMethod return null, and the call then throws.
            App.Call(f, handler, f, EventArgs.Empty);
        }

        /// <summary>Ends the unlock window, as its timer does.</summary>
        static void Lock()
        {
            // The handler is static, so it is invoked with no target and a null sender.
            typeof(ScreenSecurity).GetMethod("tmrPasswordTimeout_Tick", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { null, EventArgs.Empty });
        }

        /// <summary>Home > App Settings, acting on the hub once it shows.</summary>
        void AppSettings(Action<HomeSettingsFrm_ProgramSettings> act)
        {
            On<HomeSettingsFrm_ProgramSettings>(h => true, h =>
            {
                act(h);
                // Only a hub that the act left open is closed with Back, so that the Click below
                // can return.
                if (h.DialogResult == DialogResult.None)
                    Click(h, "btnBack_Click");
            });
            // The hub opens inside this call, which is why the wait above is registered first.
            Click(home, "btnAppSettings_Click");
        }

        /// <summary>
        /// The hub's Datalog Folder, a screen that checks its protection on every screen size; true
        /// when the folder browser opened (it is cancelled again).
        /// </summary>
        bool LogFolder(HomeSettingsFrm_ProgramSettings h)
        {
            bool opened = false;
            // It shows while it asks for the password; one whose check failed is already on its
            // way out with Abort.
            Timer t = On<TSForm>(f => f.GetType().Name == "FolderBrowserForm" && f.TopLevelForm, f =>
            {
                // A browser that passed its check is still open here, with DialogResult None; one
                // refused after a wrong password already has Abort.
                opened = f.DialogResult == DialogResult.None;
                Click(f, "btnCancel_Click");
            });
            Click(h, "btnLogFolder_Click");
            // When no browser came, the pending wait is dropped so that it cannot catch a later
            // one.
            t.Stop();
            return opened;
        }

        bool LogFolder()
        {
            bool opened = false;
            // Opens the hub just to press Datalog Folder and closes it again.
            AppSettings(h => opened = LogFolder(h));
            return opened;
        }

        [Fact]
        public void TheAppSettingsHubSetsTheUnitsAndBothFolders()
        {
            // The pressure button flips IsKPA; the old value is asserted against and then restored
            // at the end.
            bool kpa = TSSettings.Instance.IsKPA;
            string logs = Folder("picked-logs"), files = Folder("picked-files");
            string[] shown = null;
            AppSettings(h =>
            {
                On<HomeSettingsFrm_UnitMeasurement>(u => true, u =>
                {
                    Click(u, "btnPressure_click");
                    Click(u, "btnOK_click");
                });
                Click(h, "btnUnits_Click");
                foreach (string folder in new[] { logs, files })
                {
                    On<Form>(f => f.GetType().Name == "FolderBrowserForm", f =>
                    {
                        // The path is handed over with backslashes, the form in which the program
                        // stores folder paths.
                        f.GetType().GetProperty("SelectedPath").SetValue(f, folder.Replace(Path.DirectorySeparatorChar, '\\'));
                        Click(f, "btnOk_Click");
                    });
                    // One browser wait is registered per loop pass, just before its click, so each
                    // folder goes to the right button.
                    Click(h, folder == logs ? "btnLogFolder_Click" : "btnSettingsFolder_Click");
                }
                // Read while the hub is still open, because the labels are gone once it closes.
                shown = new[] { App.Field<Label>(h, "lblLogFolder").Text, App.Field<Label>(h, "lblSettingsFolder").Text };
            });
            Assert.Equal(!kpa, TSSettings.Instance.IsKPA);
            // For example, a folder /t/tests-picked-logs-ab is expected back as
            // \t\tests-picked-logs-ab\.
            string logsSet = logs.Replace(Path.DirectorySeparatorChar, '\\') + "\\";
            string filesSet = files.Replace(Path.DirectorySeparatorChar, '\\') + "\\";
            Assert.Equal(logsSet, TSSettings.Instance.LogFolderPath);
            Assert.Equal(filesSet, TSSettings.Instance.XMLSettingsPath);
            Assert.Equal(new[] { logsSet, filesSet }, shown);
            TSSettings.Instance.IsKPA = kpa;
        }

        /// <summary>
        /// Answers the next password prompt with the password, or cancels it when null; says
        /// whether one came.
        /// </summary>
        Func<bool> Prompt(string password)
        {
            bool asked = false;
            // The password prompt is told apart from other text dialogs by its "Locked Screen"
            // title.
            On<TextInputDialog>(d => App.Field<Label>(d, "lblTitle").Text == "Locked Screen", d =>
            {
                asked = true;
                App.Field<TextBox>(d, "txtResults").Text = password;
                // A null password presses Cancel, so a prompt that comes anyway is still recorded
                // as asked.
                Click(d, password == null ? "btnCancel_Click" : "btnOk_click");
            });
            return () => asked;
        }

        [Fact]
        public void APasswordSetWithItsProtectedScreensIsAskedForThereUntilItIsTurnedOff()
        {
            AppSettings(h =>
            {
                On<HomeSettingsFrm_Security>(f => true, f =>
                {
                    Click(f, "btnEnableSecurity_Click");
                    Enter("New Password:", "2468");
                    Click(f, "btnNewPW_Click");
                    Enter("Confirm New Password:", "2468");
                    Click(f, "btnNewPWConfirm_Click");
                    // With nothing protected yet the list says that it has picked some.
                    On<Form>(m => m.GetType().Name == "MessageBoxForm", m => m.DialogResult = DialogResult.OK);
                    On<HomeSettingsFrm_SecurityScreenSelect>(s => true, s =>
                    {
                        // The OR keeps screens that were already ticked and adds the two tagged
                        // ones.
                        foreach (ListViewItem i in App.Field<ListView>(s, "screenList").Items)
                            i.Checked |= (string)i.Tag == "HOME_DATALOG_BROWSER" || (string)i.Tag == "VEHICLE_SETTINGS_IMPORT";
                        Click(s, "btnOK_click");
                    });
                    // The screen list is confirmed before OK on the security form stores the whole
                    // setup.
                    Click(f, "btnScreenLevelSecurity_Click");
                    Click(f, "btnOK_click");
                });
                Click(h, "btnSecurity_Click");
            });
            Assert.True(TSSettings.Instance.screenPassEnabled);
            // ScreensProtected holds the protected screen tags separated by '*'.
            Assert.Contains("HOME_DATALOG_BROWSER", TSSettings.Instance.ScreensProtected.Split('*'));
            // The recommended screens include the data-log folder.
            Func<bool> asked = Prompt("2468");
            Assert.True(LogFolder());
            Assert.True(asked());
            // The data-log browser, ticked above, asks too.
            Lock();
            asked = Prompt("2468");
            using (var browser = new DatalogBrowser())
            {
                browser.Show();
                Assert.True(asked());
                // After the right password the browser stays open rather than closing itself.
                Assert.Equal(DialogResult.None, browser.DialogResult);
            }
            // So does the settings file list, which the tall layout opens too.
            Lock();
            asked = Prompt("2468");
            // Gives the file list a folder the test owns; Dispose restores the old path.
            TSSettings.Instance.XMLSettingsPath = Folder("files") + Path.DirectorySeparatorChar;
            using (var files = new SettingsInExp_SelectFileDialog())
            {
                files.Show();
                Assert.True(asked());
            }

            // Turning it off asks for no password.
            Lock();
            AppSettings(h =>
            {
                On<HomeSettingsFrm_Security>(f => true, f =>
                {
                    // Pressing Enable Security again with the password on turns it off.
                    Click(f, "btnEnableSecurity_Click");
                    Click(f, "btnOK_click");
                });
                Click(h, "btnSecurity_Click");
            });
            Assert.False(TSSettings.Instance.screenPassEnabled);
            // Cancels any prompt, so if one came the log folder would stay shut and both
            // assertions would fail.
            asked = Prompt(null);
            Assert.True(LogFolder());
            Assert.False(asked());
        }

        [Fact]
        public void ANewPasswordOutOfRangeOrUnconfirmedIsRefused()
        {
            // Shown without the hub, so each Click below returns at once unless it opens a modal
            // dialog.
            using (var f = new HomeSettingsFrm_Security())
            {
                f.Show();
                Click(f, "btnEnableSecurity_Click");
                Func<string> outOfRange = null;
                bool stayed = false;
                On<TextInputDialog>(d => App.Field<Label>(d, "lblTitle").Text == "New Password:", d =>
                {
                    // 999 is below the 1000 lower bound that the error message states.
                    App.Field<TextBox>(d, "txtResults").Text = "999";
                    // Registered before OK, because the error message box opens inside that press.
                    outOfRange = App.Answer(DialogResult.OK);
                    Click(d, "btnOk_click");
                    // The refusal must leave the same dialog open with no result, so the retry
                    // below goes to it.
                    stayed = d.Visible && d.DialogResult == DialogResult.None;
                    App.Field<TextBox>(d, "txtResults").Text = "1234";
                    Click(d, "btnOk_click");
                });
                Click(f, "btnNewPW_Click");
                // 4321 differs from the 1234 accepted above, so the pair does not match.
                Enter("Confirm New Password:", "4321");
                Click(f, "btnNewPWConfirm_Click");
                Func<string> mismatch = App.Answer(DialogResult.OK);
                Click(f, "btnOK_click");

                Assert.Contains("The entry must be a number from 1000 to 999999.", outOfRange());
                Assert.True(stayed);
                Assert.Contains("\"New password\" did not match \"Confirm New\" password.", mismatch());
                // The form stays open and neither the enabled flag nor the password changes.
                Assert.Equal(DialogResult.None, f.DialogResult);
                Assert.False(TSSettings.Instance.screenPassEnabled);
                Assert.Equal("RESET", TSSettings.Instance.ScreenPassword);
            }
        }

        [Fact]
        public void AWrongPasswordKeepsAProtectedScreenShutAndTheRightOneUnlocksItUntilTheWindowEnds()
        {
            // Protection is set straight in the settings, without the security screens.
            TSSettings.Instance.ScreenPassword = "2468";
            TSSettings.Instance.screenPassEnabled = true;
            TSSettings.Instance.ScreensProtected = "HOME_DATALOG_FOLDER";

            // 1357 is wrong, so the browser is refused after the prompt.
            Func<bool> asked = Prompt("1357");
            Assert.False(LogFolder());
            Assert.True(asked());
            // Its result is not kept; the assertion below shows that the right password opened the
            // browser.
            Prompt("2468");
            Assert.True(LogFolder());

            // While the unlock window lasts, the browser opens without a prompt, so this
            // Cancel-answering wait stays pending.
            asked = Prompt(null);
            Assert.True(LogFolder());
            Assert.False(asked());
            // With the window closed, the still-pending wait cancels the next prompt, and the
            // folder stays shut.
            Lock();
            Assert.False(LogFolder());
            Assert.True(asked());
        }

        [Fact]
        public void TheLicenceFormShowsTheDeviceCodeAndStoresATypedKey()
        {
            // Kept so that the shared settings get their old key back at the end.
            string before = TSSettings.Instance.LicenseKey;
            using (var licence = new LicenseFrm())
            {
                licence.Show();
                // The device code shown is the unsecured Bluetooth address that HomeFrm holds.
                Assert.Equal("Device code: " + HomeFrm.btAddrUnsecured, App.Field<Label>(licence, "lblDeviceCode").Text);
                App.Field<TextBox>(licence, "txtKey").Text = "ABC123";
                Click(licence, "btnOk_Click");
                Assert.Equal(DialogResult.OK, licence.DialogResult);
            }
            // Read back from the settings store.
            typeof(TSSettings).GetField("licensekey", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(TSSettings.Instance, "");
            // With the private field blanked, "ABC123" can only be read back if OK stored it
            // beyond that field.
            Assert.Equal("ABC123", TSSettings.Instance.LicenseKey);
            TSSettings.Instance.LicenseKey = before;
        }
    }
}
