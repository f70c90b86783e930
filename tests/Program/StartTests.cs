/*
 * Checks how the program starts: HomeFrm registering itself as the static instance and choosing
 * the BTConnMgr stack, the single-copy check through ElroFen.Program's ConfirmOnlyProcess and
 * FindWindow, and the exit confirmation. Program's static methods are looked up by name on App.Exe
 * and called with Invoke.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ElroFen;
using Xunit;

namespace Tests.Program
{
    public class StartTests
    {
        [Fact]
        public void HomeScreenFallsThroughToTheMicrosoftStackAndReadsTheLocalAddress()
        {
            App.Init();
            // The variable is set before HomeFrm is created. The expected btAddress is the six
            // octets in reverse order: "00:11:22:33:44:55" gives 0x55 first and 0x00 last.
            Environment.SetEnvironmentVariable("BT_LOCAL_ADDRESS", "00:11:22:33:44:55");
            using (var home = new HomeFrm())
            {
                Assert.Same(home, HomeFrm.instance);
                Assert.Equal(BTConnMgr.StackType.MSStack, home.connMgr.BTType);
                // When MSStack is chosen, the static m_btStack stays null.
                Assert.Null(BTConnMgr.m_btStack);
                Assert.Equal(new byte[] { 0x55, 0x44, 0x33, 0x22, 0x11, 0x00 }, HomeFrm.btAddress);
            }
        }

        [Fact]
        public void ASecondCopyFindsTheShownWindowByItsTitleAndNoneForAnotherTitle()
        {
            App.Init();
            Type program = App.Exe.GetType("ElroFen.Program");
            using (var home = new HomeFrm())
            {
                home.Show();
                // DoEvents handles pending messages so the shown window exists before
                // ConfirmOnlyProcess searches for it.
                Application.DoEvents();
                // False means another copy was found, which here is the home window just shown.
                Assert.False((bool)program.GetMethod("ConfirmOnlyProcess").Invoke(null, null));
                Assert.Equal(IntPtr.Zero, program.GetMethod("FindWindow").Invoke(null, new object[] { null, "No Such Window" }));
            }
        }

        [Fact]
        public void ExitAsksAndOnlyYesCloses()
        {
            App.Init();
            using (var home = new HomeFrm())
            {
                home.Show();
                // No is answered first, so the home form must still be open. Yes is answered
                // second, so it must then have left Application.OpenForms.
                var asked = App.Answer(DialogResult.No);
                App.Call(home, "btnExit_click", home, EventArgs.Empty);
                Assert.Contains("Are you sure you want to exit?", asked());
                Assert.Contains(home, Application.OpenForms.Cast<Form>());

                asked = App.Answer(DialogResult.Yes);
                App.Call(home, "btnExit_click", home, EventArgs.Empty);
                Assert.Contains("Are you sure you want to exit?", asked());
                Assert.DoesNotContain(home, Application.OpenForms.Cast<Form>());
            }
        }
    }
}
