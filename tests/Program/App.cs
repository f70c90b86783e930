using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.Program
{
    /// <summary>
    /// Sets up the main program as its Main does, on settings of its own, and answers its modal
    /// messages for a test.
    /// </summary>
    public static class App
    {
        public static readonly Assembly Exe = typeof(ElroFen.HomeFrm).Assembly;

        static App()
        {
            string reg = Path.Combine(Path.GetTempPath(), "tests-registry-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", reg);
            BelmeLor.Controls.PPCToolTipButton.setTSPPCAssemblyReference(Exe);
            ElroFen.Controls.tsMessage.setTSPPCAssemblyReference(Exe);
        }

        /// <summary>
        /// Also takes in what an earlier test's Application.Exit left queued, so that it can't end
        /// this test's first dialog, and stops the timers of a main screen that an earlier test
        /// disposed: the program stops them when it disconnects, and left running they would poll
        /// this test's unit from a screen that is gone.
        /// </summary>
        public static void Init()
        {
            Application.DoEvents();
            if (ElroFen.MainFrm.instance != null && ElroFen.MainFrm.instance.IsDisposed)
                foreach (string timer in new[] { "wheelTimer", "clockUpdateOnMinutes" })
                    Field<Timer>(ElroFen.MainFrm.instance, timer).Enabled = false;
        }

        /// <summary>
        /// Acts once when the condition holds, on a timer of this thread (so inside the modal loops
        /// too); past the time limit every modal form is cancelled instead, so a broken job ends the test.
        /// </summary>
        public static void When(Func<bool> condition, Action act, int seconds = 40)
        {
            DateTime limit = DateTime.Now.AddSeconds(seconds);
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                if (condition())
                {
                    timer.Stop();
                    act();
                }
                else if (DateTime.Now > limit)
                {
                    timer.Stop();
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                        if (f.Modal)
                            f.DialogResult = DialogResult.Cancel;
                }
            };
            timer.Start();
        }

        /// <summary>The visible form of type T opened last, or null.</summary>
        public static T Shown<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
        }

        /// <summary>Acts once on the next visible form of type T.</summary>
        public static void On<T>(Action<T> act) where T : Form
        {
            When(() => Shown<T>() != null, () => act(Shown<T>()));
        }

        /// <summary>
        /// Answers the next message box that opens on this thread, and records its text.
        /// </summary>
        public static Func<string> Answer(DialogResult answer)
        {
            string seen = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is ElroFen.Controls.tsMessage && f.Visible)
                    {
                        timer.Stop();
                        seen = string.Join("|", Texts(f));
                        f.DialogResult = answer;
                        return;
                    }
                }
            };
            timer.Start();
            return () => seen;
        }

        static System.Collections.Generic.IEnumerable<string> Texts(Control c)
        {
            foreach (FieldInfo fi in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                if (fi.FieldType == typeof(string) && fi.GetValue(c) != null)
                    yield return (string)fi.GetValue(c);
            yield return c.Text;
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }
    }
}
