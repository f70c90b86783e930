using System;
using System.IO;
using System.Linq;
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
    /// <summary>
    /// Settings > Program Firmware against the unit stand-in, with firmware files made here to the
    /// merged file format that FirmwareFileMerged reads.
    /// </summary>
    public class FirmwareJobTests
    {
        // ---- firmware files ----

        static void PutBE(byte[] b, int offset, int value)
        {
            b[offset] = (byte)(value >> 8);
            b[offset + 1] = (byte)value;
        }

        static void PutLE(byte[] b, int offset, int value)
        {
            for (int i = 0; i < 4; i++)
                b[offset + i] = (byte)(value >> (8 * i));
        }

        static ushort Crc(byte[] b, int offset, int length)
        {
            return DataConv.calcCRC(ref b, offset, length, 0xFFFF);
        }

        /// <summary>
        /// An image: its CRC (big-endian) over the bytes after it, the hardware range, and for a
        /// main image the application version and the version from which the unit keeps its settings.
        /// </summary>
        static byte[] Image(int size, ushort minHW, ushort maxHW, ushort appl, ushort retainGlobal)
        {
            var image = new byte[size];
            for (int i = 32; i < size; i++)
                image[i] = (byte)(i * 7 + appl);
            PutBE(image, 2, minHW);
            PutBE(image, 4, maxHW);
            PutBE(image, 6, appl);
            PutBE(image, 29, retainGlobal);
            PutBE(image, 0, Crc(image, 2, size - 2));
            return image;
        }

        /// <summary>
        /// The 256-byte descriptor (CRC and length little-endian, "BSMT", format 1, the image count,
        /// the change log's place, 16 bytes per image from 32: hardware type, format 0 main / 1
        /// supplementary, select, offset and size), the images, then the change log.
        /// </summary>
        static byte[] FirmwareFile(params byte[][] images)
        {
            byte[] log = System.Text.Encoding.ASCII.GetBytes("<html><body>Changes</body></html>");
            int length = 256 + images.Sum(i => i.Length) + log.Length;
            var file = new byte[length];
            System.Text.Encoding.ASCII.GetBytes("BSMT").CopyTo(file, 6);
            file[10] = 1;
            file[11] = (byte)images.Length;
            int offset = 256;
            for (int n = 0; n < images.Length; n++)
            {
                int entry = 32 + 16 * n;
                file[entry] = 8;
                file[entry + 1] = (byte)(n == 0 ? 0 : 1);
                file[entry + 2] = (byte)n;
                PutLE(file, entry + 4, offset);
                PutLE(file, entry + 8, images[n].Length);
                images[n].CopyTo(file, offset);
                offset += images[n].Length;
            }
            PutLE(file, 12, offset);
            PutLE(file, 16, log.Length);
            log.CopyTo(file, offset);
            PutLE(file, 2, length);
            ushort crc = Crc(file, 2, length - 2);
            file[0] = (byte)crc;
            file[1] = (byte)(crc >> 8);
            return file;
        }

        /// <summary>
        /// A file for the stand-in's hardware (0x8200) with firmware 8-4.21, which keeps the unit's
        /// settings only from itself on, and a supplementary image.
        /// </summary>
        static byte[] Firmware8421()
        {
            return FirmwareFile(Image(5000, 0x8000, 0x82FF, 0x8415, 0x8415), Image(700, 0x7000, 0x70FF, 0x7106, 0));
        }

        static string AppFolder(params Tuple<string, byte[]>[] files)
        {
            string folder = Path.Combine(Path.GetTempPath(), "tests-firmware-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Firmware"));
            foreach (var f in files)
                File.WriteAllBytes(Path.Combine(folder, "Firmware", f.Item1), f.Item2);
            return folder + Path.DirectorySeparatorChar;
        }

        // ---- driving the program ----

        /// <summary>App.When with the longer time limit that the programming and restart take.</summary>
        static void When(Func<bool> condition, Action act)
        {
            App.When(condition, act, 60);
        }

        static T Opened<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }

        static UnitProperties Load(Connection c)
        {
            var props = new UnitProperties();
            string msg;
            Assert.True(props.LoadProps(c, UnitProperties.PropertyMask.ALL_SETTINGS, 0, out msg), msg);
            return props;
        }

        /// <summary>
        /// Home > Vehicle Search connects the unit; its first wheel's high-pressure level is set to
        /// 151; Settings > Firmware programs the file with Keep Settings as given and waits out the
        /// restart. Returns what the screen listed and showed, and the unit's settings after it.
        /// </summary>
        static Tuple<string, string, string, UnitProperties> Program(StandIn unit, bool keep)
        {
            App.Init();
            Environment.SetEnvironmentVariable("BT_DEVICES", unit.Device);
            Environment.SetEnvironmentVariable("BT_INQUIRY_MS", "300");
            // When programming fails, the screen shows its error on the programming thread, where
            // no cancel from this thread reaches it; the run is then ended instead of left hanging.
            using (new System.Threading.Timer(delegate
            {
                Console.Error.WriteLine("Firmware programming did not end; the test run is stopped.");
                Environment.Exit(1);
            }, null, 120000, Timeout.Infinite))
            using (var home = new HomeFrm())
            {
                home.Show();
                string listed = null, build = null, current = null;
                UnitProperties after = null;
                When(() => MainFrm.btChooser != null && MainFrm.btChooser.Visible &&
                           App.Field<ElroFen.Controls.deviceList>(MainFrm.btChooser, "devList").Items.Cast<string[]>().Any(r => r[0] == "1online"), () =>
                {
                    var devices = App.Field<ElroFen.Controls.deviceList>(MainFrm.btChooser, "devList");
                    devices.SelectedIndex = devices.Items.Cast<string[]>().ToList().FindIndex(r => r[0] == "1online");
                    App.Call(MainFrm.btChooser, "btnConnect_Click", MainFrm.btChooser, EventArgs.Empty);
                });
                When(() => MainFrm.instance != null && MainFrm.instance.Visible && App.Field<System.Windows.Forms.Timer>(MainFrm.instance, "wheelTimer").Enabled, () =>
                {
                    var main = (MainFrm)MainFrm.instance;
                    string msg;
                    MainFrm.m_unitProps.WheelInfo[0].hpa1 = 151;
                    Assert.True(MainFrm.m_unitProps.CommitProps(home.connMgr.link, UnitProperties.PropertyMask.WHEEL_SETTINGS, out msg), msg);

                    When(() => Opened<SettingsFrm>() != null, () =>
                        App.Call(Opened<SettingsFrm>(), "btnFirmware_Click", Opened<SettingsFrm>(), EventArgs.Empty));
                    When(() => Opened<SettingsProgramFirmware>() != null, () =>
                    {
                        var fw = Opened<SettingsProgramFirmware>();
                        listed = App.Field<ComboBox>(fw, "iFirmwareCombo").Text;
                        build = App.Field<ComboBox>(fw, "iBuildCombo").Text;
                        App.Field<CheckBox>(fw, "iKeepSettings").Checked = keep;
                        // The countdown before reconnecting, 55 seconds, is cut short.
                        typeof(SettingsProgramFirmware).GetField("seconds", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(fw, 6);
                        When(() => App.Field<Label>(fw, "msgBox").Text == "Firmware updated successfully.", () =>
                        {
                            current = App.Field<Label>(fw, "lblCurrent").Text;
                            after = Load(home.connMgr.link);
                            fw.DialogResult = DialogResult.OK;
                            Opened<SettingsFrm>().DialogResult = DialogResult.OK;
                        });
                        App.Answer(DialogResult.Yes);
                        App.Call(fw, "btnProgram_Click", fw, EventArgs.Empty);
                    });
                    App.Call(main, "buttons_settingsClick", main, EventArgs.Empty);

                    App.Answer(DialogResult.Yes);
                    App.Call(main, "buttons_disconnectedClick", main, EventArgs.Empty);
                });
                App.Call(home, "btnBTSearch_Click", home, EventArgs.Empty);
                home.connMgr.stopSearch();
                return Tuple.Create(listed, build, current, after);
            }
        }

        [Fact]
        public void AFirmwareFileIsProgrammedAndAfterTheRestartTheUnitRunsItWithItsSettingsKept()
        {
            App.Init();
            TSSettings.Instance.AppFolderPath = AppFolder(Tuple.Create("fw8421.bin", Firmware8421()));
            using (var unit = new StandIn("FW12", "00:11:22:33:12:12"))
            {
                var seen = Program(unit, true);
                Assert.Equal("fw8421.bin", seen.Item1);
                Assert.StartsWith("8-4.21", seen.Item2);
                Assert.Equal("8-4.21", seen.Item3);
                Assert.Equal("8-4.21", seen.Item4.Firmware.Value.ToString());
                Assert.Equal(151, seen.Item4.WheelInfo[0].hpa1);
            }
        }

        [Fact]
        public void WithoutKeepSettingsTheUnitRestartsOnItsDefaultSettings()
        {
            App.Init();
            TSSettings.Instance.AppFolderPath = AppFolder(Tuple.Create("fw8421.bin", Firmware8421()));
            using (var unit = new StandIn("FW12B", "00:11:22:33:12:13"))
            {
                var seen = Program(unit, false);
                Assert.Equal("8-4.21", seen.Item4.Firmware.Value.ToString());
                Assert.Equal(140, seen.Item4.WheelInfo[0].hpa1);
            }
        }

        [Fact]
        public void FilesFailingTheirCrcOrLengthAreLeftOutAndOnlyBuildsForTheUnitsHardwareAreOffered()
        {
            App.Init();
            byte[] good = Firmware8421();
            byte[] crc = (byte[])good.Clone();
            crc[crc.Length - 1] ^= 0xFF;
            byte[] length = new byte[good.Length + 1];
            good.CopyTo(length, 0);
            ushort c = Crc(length, 2, length.Length - 2);
            length[0] = (byte)c;
            length[1] = (byte)(c >> 8);
            byte[] other = FirmwareFile(Image(5000, 0x8300, 0x83FF, 0x841E, 0));
            byte[] older = FirmwareFile(Image(5000, 0x8000, 0x82FF, 0x8410, 0));
            string folder = AppFolder(Tuple.Create("good.bin", good), Tuple.Create("crc.bin", crc),
                                      Tuple.Create("length.bin", length), Tuple.Create("other.bin", other), Tuple.Create("older.bin", older));
            TSSettings.Instance.AppFolderPath = folder;

            Assert.Contains("File CRC check failed", Assert.ThrowsAny<Exception>(() => new FirmwareFileMerged(folder + "Firmware/crc.bin")).Message);
            Assert.Contains("File length check failed", Assert.ThrowsAny<Exception>(() => new FirmwareFileMerged(folder + "Firmware/length.bin")).Message);

            using (var unit = new StandIn("FW13", "00:11:22:33:12:14"))
            using (var home = new HomeFrm())
            {
                var link = new Connection(new NulLLogTrace());
                link.connectTCP(IPAddress.Loopback, unit.Port, false);
                for (int i = 0; i < 100 && link.State != Connection.ComState.OPEN; i++)
                    Thread.Sleep(50);
                MainFrm.m_unitProps = Load(link);
                typeof(BTConnMgr).GetField("m_connection", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(home.connMgr, link);
                using (var fw = new SettingsProgramFirmware())
                {
                    var files = App.Field<ComboBox>(fw, "iFirmwareCombo");
                    var builds = App.Field<ComboBox>(fw, "iBuildCombo");
                    Assert.Equal(new[] { "good.bin", "older.bin", "other.bin" }, files.Items.Cast<string>().OrderBy(n => n));
                    // The newer file is for other hardware, so the one for this unit is chosen.
                    Assert.Equal("good.bin", files.Text);
                    Assert.Equal(1, builds.Items.Count);
                    // A build older than the unit's (8-4.18) can't be put on it, and the screen says
                    // what a downgrade would clear.
                    files.SelectedItem = "older.bin";
                    Assert.False(App.Field<Control>(fw, "btnProgram").Enabled);
                    Assert.Contains("The datalog will be cleared", App.Field<Label>(fw, "msgBox").Text);
                    files.SelectedItem = "other.bin";
                    Assert.Equal(0, builds.Items.Count);
                }
                link.close();
            }
        }
    }
}
