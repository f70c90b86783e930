/*
 * Exercises the main screen's settings save and load against a StandIn unit over a loopback TCP
 * link, and checks that the file chooser refuses a file lacking the section marker. The first test
 * puts a Connection into the home screen's BTConnMgr by setting its private field and loads the
 * unit's settings into MainFrm's static m_unitProps. It then saves twice, changes the unit's name
 * and threshold, loads the first listed saved file back, and checks that the unit holds its saved
 * values again. Every modal dialog is answered ahead of time by OnForm timers and App.Answer,
 * because each click handler blocks until its dialog closes.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BelmeLor;
using BelmeLor.Coms;
using ElroFen;
using Tests.Unit;
using Xunit;

namespace Tests.Program
{
    public class SettingsFileJobTests
    {
        /// <summary>
        /// Acts once on the next visible form of type T that opens on this thread.
        /// </summary>
        static void OnForm<T>(Action<T> act) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread through whatever message loop is
            // running, including a modal dialog's, so it can find and act on a dialog while the
            // handler that opened it is still blocked.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    // Only visible forms count, so a form that has been built but not yet shown is
                    // passed over until its modal loop shows it.
                    if (f is T && f.Visible)
                    {
                        // Stopped before acting, so the action runs once even though the form
                        // stays open while it runs.
                        timer.Stop();
                        act((T)f);
                        return;
                    }
                }
            };
            timer.Start();
        }

        static string Folder()
        {
            // A new GUID-named folder on each call keeps every test's files apart from other tests
            // and earlier runs.
            string folder = Path.Combine(Path.GetTempPath(), "tests-settings-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The trailing separator lets callers append a file name directly.
            return folder + Path.DirectorySeparatorChar;
        }

        static UnitProperties Load(Connection c)
        {
            var props = new UnitProperties();
            string msg;
            // The message from LoadProps becomes the assertion's message, so a refused load
            // reports the unit's reason.
            Assert.True(props.LoadProps(c, UnitProperties.PropertyMask.ALL_SETTINGS, 0, out msg), msg);
            return props;
        }

        [Fact]
        public void ASavedSettingsFileLoadsBackTheUnitsNameAndThreshold()
        {
            App.Init();
            // Ending in a backslash, as the folder browser leaves it.
            string folder = Folder();
            // Trimming and then appending one backslash leaves exactly one at the end, whatever
            // Folder returned.
            TSSettings.Instance.XMLSettingsPath = folder.TrimEnd(Path.DirectorySeparatorChar) + "\\";
            using (var unit = new StandIn("TRUCK8", "00:11:22:33:44:68"))
            using (var home = new HomeFrm())
            {
                var c = new Connection(new NulLLogTrace());
                c.connectTCP(IPAddress.Loopback, unit.Port, false);
                // Polls up to 100 times at 50 ms, about 5 seconds, for the link to open; there is
                // no assertion here, so a link that never opens fails at Load.
                for (int i = 0; i < 100 && c.State != Connection.ComState.OPEN; i++)
                    Thread.Sleep(50);
                // m_connection is private and is set directly, so the main screen's code finds a
                // live link without a device search; ConnectedDev gives that link the unit's
                // address.
                typeof(BTConnMgr).GetField("m_connection", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(home.connMgr, c);
                home.connMgr.ConnectedDev = new BtDeviceWM5(unit.Address);
                MainFrm.m_unitProps = Load(c);
                // Kept so the values after the change and after the reload can be compared with
                // the original.
                int threshold = MainFrm.m_unitProps.WheelInfo[0].hpa1;
                using (var main = new MainFrm())
                {
                    // populateFields is run by hand so the main screen's fields are filled from
                    // m_unitProps before the save handler reads them.
                    App.Call(main, "populateFields");

                    for (int n = 0; n < 2; n++)
                    {
                        // The answers are set up before each click, because btnSaveSettings_Click
                        // blocks in its confirm dialog and then in the result message.
                        OnForm<SettingsImportExportDialog>(d => d.DialogResult = DialogResult.Yes);
                        var saved = App.Answer(DialogResult.OK);
                        App.Call(main, "btnSaveSettings_Click", main, EventArgs.Empty);
                        // saved() returns the text of the message that was answered with OK.
                        Assert.Contains("have been saved to", saved());
                    }
                    // A second save on the same day is added beside the first, not over it.
                    Assert.Equal(2, Directory.GetFiles(folder, "*.tsxml").Length);

                    string msg;
                    MainFrm.m_unitProps.Name.Value = "OTHER";
                    MainFrm.m_unitProps.WheelInfo[0].hpa1 = threshold + 5;
                    // Committing general and wheel settings covers both the name and hpa1.
                    Assert.True(MainFrm.m_unitProps.CommitProps(c, UnitProperties.PropertyMask.GENERAL_SETTINGS | UnitProperties.PropertyMask.WHEEL_SETTINGS, out msg), msg);
                    // The stand-in's hardware has no UPS, LED, GPS or CAN settings, so none is sent and refused.
                    Assert.Equal("", msg);
                    // Read back from the unit, not from m_unitProps, to show the change reached
                    // it.
                    UnitProperties changed = Load(c);
                    Assert.Equal("OTHER", changed.Name.Value);
                    Assert.Equal(threshold + 5, changed.WheelInfo[0].hpa1);

                    // The confirm dialog is set up only once the chooser is showing, because it
                    // opens from inside the chooser's select handler.
                    OnForm<SettingsInExp_SelectFileDialog>(d =>
                    {
                        OnForm<SettingsImportExportDialog>(s => s.DialogResult = DialogResult.Yes);
                        // The first listed file is chosen; both saved files hold the original name
                        // and threshold, so either one gives the same result.
                        App.Field<ElroFen.Controls.OwnerDrawnListBox>(d, "FileList").SelectedIndex = 0;
                        App.Call(d, "btnSelectFile_Click", d, EventArgs.Empty);
                    });
                    App.Call(main, "btnLoadSettings_Click", main, EventArgs.Empty);

                    // A new load shows that loading the file wrote TRUCK8 and the original
                    // threshold back to the unit, replacing OTHER and threshold + 5.
                    UnitProperties reloaded = Load(c);
                    Assert.Equal("TRUCK8", reloaded.Name.Value);
                    Assert.Equal(threshold, reloaded.WheelInfo[0].hpa1);
                }
                c.close();
            }
        }

        [Fact]
        public void AFileWithoutTheSectionMarkerIsNotTakenForASettingsFile()
        {
            App.Init();
            string folder = Folder();
            // The file has the .tsxml extension the chooser lists, but its content lacks the
            // section marker.
            File.WriteAllText(folder + "notes.tsxml", "<UnitParams/>");
            TSSettings.Instance.XMLSettingsPath = folder;
            // When the folder holds no file it accepts, building the chooser throws
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => new SettingsInExp_SelectFileDialog());
        }
    }
}
