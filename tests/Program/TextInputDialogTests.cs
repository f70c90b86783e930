/*
 * Tests TextInputDialog's input rules by calling its private isValid for each Restriction_mode
 * with chosen bounds, and tests its Cancel and OK handlers. Valid builds a new dialog for each
 * case, with the min and max under test and "0" as the starting text, so each assertion depends on
 * that one entry alone.
 */
using System.Windows.Forms;
using ElroFen.Dialogs;
using Xunit;

namespace Tests.Program
{
    public class TextInputDialogTests
    {
        static bool Valid(Restriction_mode mode, int min, int max, string text)
        {
            App.Init();
            using (var dlg = new TextInputDialog("t", 4, mode, true, min, max, "0"))
                return (bool)App.Call(dlg, "isValid", text);
        }

        [Fact]
        public void NumbersMustLieInTheRangeAndTakeASignOnlyWhenItIsAllowed()
        {
            Assert.True(Valid(Restriction_mode.SIGNED_INT, -40, 120, "-40"));
            Assert.True(Valid(Restriction_mode.SIGNED_INT, -40, 120, "120"));
            // The bounds are inclusive: -40 and 120 pass, while -41 and 121 are one past them and
            // fail.
            Assert.False(Valid(Restriction_mode.SIGNED_INT, -40, 120, "-41"));
            Assert.False(Valid(Restriction_mode.SIGNED_INT, -40, 120, "121"));
            // A lone sign and a trailing letter are refused even though their leading characters
            // would be allowed.
            Assert.False(Valid(Restriction_mode.SIGNED_INT, -40, 120, "-"));
            Assert.False(Valid(Restriction_mode.SIGNED_INT, -40, 120, "1a"));
            // "-0" is refused in UNSIGNED_INT although its value, zero, is inside 0 to 100, so the
            // sign alone is enough to refuse it.
            Assert.False(Valid(Restriction_mode.UNSIGNED_INT, 0, 100, "-0"));
        }

        [Fact]
        public void AnAddressIsFourOctetsEachInTheRange()
        {
            Assert.True(Valid(Restriction_mode.FOUR_OCTET, 0, 255, "192.168.1.10"));
            Assert.False(Valid(Restriction_mode.FOUR_OCTET, 0, 255, "192.168.1"));
            Assert.False(Valid(Restriction_mode.FOUR_OCTET, 0, 255, "192.168.1.256"));
            // An empty octet fails, as do a fifth octet and 256, which is over the max of 255.
            Assert.False(Valid(Restriction_mode.FOUR_OCTET, 0, 255, "192..1.1"));
            Assert.False(Valid(Restriction_mode.FOUR_OCTET, 0, 255, "1.2.3.4.5"));
        }

        [Fact]
        public void HexNumbersAreCheckedAgainstTheRange()
        {
            Assert.True(Valid(Restriction_mode.HEX_NUMBER, 0, 0xFF, "FF"));
            // "100" read as hex is 256, one over the 0xFF max.
            Assert.False(Valid(Restriction_mode.HEX_NUMBER, 0, 0xFF, "100"));
            Assert.False(Valid(Restriction_mode.SENSORID, 0, 0, "G1"));
        }

        [Fact]
        public void CancelKeepsTheCallersValueAndOkReturnsYesWithTheEntry()
        {
            App.Init();
            using (var dlg = new TextInputDialog("t", 4, Restriction_mode.SIGNED_INT, true, -40, 120, "20"))
            {
                // Text is typed before Cancel to show that Cancel throws it away: returnText keeps
                // the "20" given to the constructor.
                App.Field<TextBox>(dlg, "txtResults").Text = "35";
                App.Call(dlg, "btnCancel_Click", dlg, System.EventArgs.Empty);
                Assert.Equal(DialogResult.Cancel, dlg.DialogResult);
                Assert.Equal("20", dlg.returnText);

                // OK on the same dialog after Cancel still takes the typed "35", and it sets
                // DialogResult to Yes, not OK.
                App.Call(dlg, "btnOk_click", dlg, System.EventArgs.Empty);
                Assert.Equal(DialogResult.Yes, dlg.DialogResult);
                Assert.Equal("35", dlg.returnText);
            }
        }
    }
}
