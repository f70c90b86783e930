/*
 * Checks the correlation calculator against DataConv: each test builds a CorrelationCalculator,
 * moves its sliders or calls its click handlers, then compares the private values and labels with
 * what DataConv computes from the same inputs. Dialogs the calculator opens modally are handled by
 * WhenShown, which uses a form timer that can only tick inside the dialog's own message loop. Unit
 * settings and the thread culture are global, so tests set them first and restore them in finally
 * blocks.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BelmeLor;
using BelmeLor.Controls;
using ElroFen;
using ElroFen.Dialogs;
using Xunit;

namespace Tests.Program
{
    public class CorrelationCalculatorTests
    {
        /// <summary>
        /// Runs act on the next visible form of type T, once the modal call that shows it has
        /// started its loop. Messages already waiting on this thread are handled first, so a quit
        /// that an earlier test's Application.Exit left there does not end that loop at once.
        /// </summary>
        static void WhenShown<T>(Action<T> act) where T : Form
        {
            Application.DoEvents();
            // A 50 ms form timer ticks only while a message loop runs, which here is the loop of
            // the modal call made after WhenShown.
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T && f.Visible)
                    {
                        // The timer stops before act, so a nested modal loop started by act cannot
                        // let the same tick run again on the same form.
                        timer.Stop();
                        act((T)f);
                        return;
                    }
                }
            };
            timer.Start();
        }

        static void Units(bool kpa, bool celsius)
        {
            // These settings are shared by every test, so each test sets both values itself.
            TSSettings.Instance.IsKPA = kpa;
            TSSettings.Instance.IsCelsius = celsius;
        }

        [Fact]
        public void TheChosenQuantityIsWhatDataConvComputesFromTheOtherTwo()
        {
            App.Init();
            Units(false, true);
            using (var calc = new CorrelationCalculator())
            {
                calc.Show();
                var sliderTemp = App.Field<VScrollBar>(calc, "sliderTemp");
                var sliderPres = App.Field<VScrollBar>(calc, "sliderPres");
                var sliderCold = App.Field<HScrollBar>(calc, "sliderCold");
                var wet = DataConv.ColdInflFormula.Wet;

                // Cold pressure from temperature and gauge pressure.
                sliderTemp.Value = 200;
                sliderPres.Value = 100;
                int temp = 320 - 200 - sliderTemp.LargeChange;
                int cold = DataConv.calcColdInfl(wet, 155, temp, 20);
                Assert.Equal(cold, App.Field<int>(calc, "coldVal"));
                // The label shows the cold value in whole PSI, with a space before the unit.
                Assert.Equal((int)DataConv.intToPSI(cold) + " PSI", App.Field<Label>(calc, "lblCold").Text);

                // Temperature from cold and gauge pressure: the label shows the computed value.
                App.Call(calc, "btnTemp_Click", calc, EventArgs.Empty);
                sliderCold.Value = 120;
                // Written as 255 - 150 so the pressure input is 150, the value passed to
                // CorrelateTemperature.
                sliderPres.Value = 255 - 150;
                int hot = DataConv.CorrelateTemperature(wet, 150, 120, 20);
                Assert.Equal(hot, App.Field<int>(calc, "tempVal"));
                Assert.Equal((int)DataConv.intToDEGC(hot) + " C", App.Field<Label>(calc, "lblTemp").Text);

                // Gauge pressure from cold pressure and temperature, then with the Dry formula.
                App.Call(calc, "btnPres_Click", calc, EventArgs.Empty);
                sliderTemp.Value = 150;
                sliderCold.Value = 100;
                temp = 320 - 150 - sliderTemp.LargeChange;
                // With pressure chosen, the cold value 100 and the temperature are the inputs.
                Assert.Equal(DataConv.CorrelatePressure(wet, 100, temp, 20), App.Field<int>(calc, "presVal"));
                // The formula button toggles, and each press recomputes the chosen value with the
                // new formula.
                App.Call(calc, "btnColcFormula_Click", calc, EventArgs.Empty);
                Assert.Equal("Dry-Cold", App.Field<PPCToolTipButton>(calc, "btnColcFormula").BtnText);
                int dry = DataConv.CorrelatePressure(DataConv.ColdInflFormula.Dry, 100, temp, 20);
                Assert.Equal(dry, App.Field<int>(calc, "presVal"));
                Assert.Equal((int)DataConv.intToPSI(dry) + " PSI", App.Field<Label>(calc, "lblPres").Text);
                // A second press brings the label back to Wet-Cold.
                App.Call(calc, "btnColcFormula_Click", calc, EventArgs.Empty);
                Assert.Equal("Wet-Cold", App.Field<PPCToolTipButton>(calc, "btnColcFormula").BtnText);
            }
        }

        [Fact]
        public void AnAmbientTemperatureOutsideTheRangeIsRefusedAndTheOldOneStays()
        {
            App.Init();
            Units(false, true);
            using (var calc = new CorrelationCalculator())
            {
                calc.Show();
                string refused = null;
                WhenShown<TextInputDialog>(dlg =>
                {
                    // 121 is one over the top of the allowed range, so OK brings up the refusal,
                    // answered with OK.
                    App.Field<TextBox>(dlg, "txtResults").Text = "121";
                    var asked = App.Answer(DialogResult.OK);
                    App.Call(dlg, "btnOk_click", dlg, EventArgs.Empty);
                    refused = asked();
                    // Cancel closes the dialog after the refusal so btnAmbient_Click can return.
                    App.Call(dlg, "btnCancel_Click", dlg, EventArgs.Empty);
                });
                App.Call(calc, "btnAmbient_Click", calc, EventArgs.Empty);
                Assert.Contains("-40 to 120", refused);
                // The refused value leaves the ambient at its default 20.
                Assert.Equal(20, App.Field<int>(calc, "baseTemp"));

                WhenShown<TextInputDialog>(dlg =>
                {
                    App.Field<TextBox>(dlg, "txtResults").Text = "30";
                    App.Call(dlg, "btnOk_click", dlg, EventArgs.Empty);
                });
                App.Call(calc, "btnAmbient_Click", calc, EventArgs.Empty);
                Assert.Equal(30, App.Field<int>(calc, "baseTemp"));
                Assert.Equal("30°C", App.Field<PPCToolTipButton>(calc, "btnAmbient").BtnText);
                // A new ambient recomputes the cold value from the current pressure and
                // temperature with it.
                int cold = DataConv.calcColdInfl(DataConv.ColdInflFormula.Wet, App.Field<int>(calc, "presVal"), App.Field<int>(calc, "tempVal"), 30);
                Assert.Equal(cold, App.Field<int>(calc, "coldVal"));
            }
        }

        [Fact]
        public void TheConversionViewShowsMetricAndImperialForEachMode()
        {
            App.Init();
            CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The invariant culture fixes the thousands and decimal separators that the expected
            // texts use; the old culture comes back in finally.
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                using (var calc = new CorrelationCalculator())
                {
                    calc.Show();
                    var slider = App.Field<VScrollBar>(calc, "unitsSlider");
                    var metric = App.Field<Label>(calc, "txtMetric");
                    var imperial = App.Field<Label>(calc, "txtImperial");
                    App.Call(calc, "btnViewUnitConversion_Click", calc, EventArgs.Empty);
                    Assert.True(App.Field<Panel>(calc, "pnlUnitConversion").Visible);

                    App.Call(calc, "btnUnitPress_Click", calc, EventArgs.Empty);
                    Assert.Equal("1,000 kPa", metric.Text);
                    Assert.Equal("145.1 PSI", imperial.Text);
                    // Moving the slider to 0 changes both texts at once, from 1,000 to 2,000 kPa.
                    slider.Value = 0;
                    Assert.Equal("2,000 kPa", metric.Text);
                    Assert.Equal("290.1 PSI", imperial.Text);

                    App.Call(calc, "btnUnitTemp_Click", calc, EventArgs.Empty);
                    Assert.Equal("132.2 ˚C", metric.Text);
                    Assert.Equal("270 ˚F", imperial.Text);

                    App.Call(calc, "btnUnitMeasure_Click", calc, EventArgs.Empty);
                    Assert.Equal("4,569.0 M", metric.Text);
                    Assert.Equal("14,990 ft", imperial.Text);

                    App.Call(calc, "btnViewCorrCalc_Click", calc, EventArgs.Empty);
                    Assert.False(App.Field<Panel>(calc, "pnlUnitConversion").Visible);
                }
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void UnitsChosenInTheUnitsDialogAreStoredAndShownAlsoAfterARestart()
        {
            App.Init();
            // Starts from PSI and Celsius so the two dialog buttons change both units.
            Units(false, true);
            try
            {
                using (var calc = new CorrelationCalculator())
                {
                    calc.Show();
                    WhenShown<HomeSettingsFrm_UnitMeasurement>(dlg =>
                    {
                        App.Call(dlg, "btnPressure_click", dlg, EventArgs.Empty);
                        App.Call(dlg, "btnTemperature_click", dlg, EventArgs.Empty);
                        App.Call(dlg, "btnOK_click", dlg, EventArgs.Empty);
                    });
                    App.Call(calc, "btnUnits_Click", calc, EventArgs.Empty);
                    // Right after the dialog the labels have no space before the unit, while a
                    // freshly built calculator writes one, and each assert follows its case.
                    Assert.Equal((int)DataConv.intToKPA(App.Field<int>(calc, "presVal")) + "kPa", App.Field<Label>(calc, "lblPres").Text);
                    Assert.Equal((int)DataConv.intToKPA(App.Field<int>(calc, "coldVal")) + "kPa", App.Field<Label>(calc, "lblCold").Text);
                    Assert.Equal((int)DataConv.intToDEGF(App.Field<int>(calc, "tempVal")) + "F", App.Field<Label>(calc, "lblTemp").Text);
                }

                // A new settings object reads the registry as a restarted program does.
                var stored = new TSSettings();
                Assert.True(stored.IsKPA);
                Assert.False(stored.IsCelsius);
                using (var calc = new CorrelationCalculator())
                {
                    Assert.EndsWith(" kPa", App.Field<Label>(calc, "lblPres").Text);
                    Assert.EndsWith(" F", App.Field<Label>(calc, "lblTemp").Text);
                }
            }
            finally
            {
                // The units are stored beyond this process, so they are set back whatever the test
                // outcome.
                Units(false, true);
            }
        }

        [Fact]
        public void ExitAsksAndYesEndsTheProgramAlsoWhenOpenedFromHome()
        {
            App.Init();
            using (var home = new HomeFrm())
            {
                home.Show();
                string asked = null;
                bool stayed = false;
                CorrelationCalculator shown = null;
                WhenShown<CorrelationCalculator>(calc =>
                {
                    shown = calc;
                    // No first: the exit is refused and the calculator stays open.
                    var no = App.Answer(DialogResult.No);
                    App.Call(calc, "btnExit_click", calc, EventArgs.Empty);
                    asked = no();
                    stayed = calc.Visible;
                    // The text of the second question is not checked, only its Yes.
                    App.Answer(DialogResult.Yes);
                    App.Call(calc, "btnExit_click", calc, EventArgs.Empty);
                });
                App.Call(home, "btnCorrCalc_Click", home, EventArgs.Empty);
                Assert.Contains("Are you sure you want to exit?", asked);
                Assert.True(stayed);
                // Shown modally, the calculator ends its loop with Retry and the home screen exits.
                Assert.Equal(DialogResult.Retry, shown.DialogResult);
                Assert.DoesNotContain(home, Application.OpenForms.Cast<Form>());
            }
            // Takes the quit message that Application.Exit left for a loop that is not running
            // here, so the next dialog on this thread is not ended by it.
            Application.DoEvents();
        }
    }
}
