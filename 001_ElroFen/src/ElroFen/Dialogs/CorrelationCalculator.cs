/*
 * Runs a form with two views on one screen: a calculator linking gauge pressure, temperature and
 * cold pressure, and a one-slider unit converter. calcState names the quantity being computed, and
 * that quantity's slider is hidden. Moving a visible slider stores the raw value in presVal,
 * tempVal or coldVal, asks DataConv for the computed one and, when it is in range, writes it into
 * the hidden slider. That write re-enters the hidden slider's handler, which only refreshes its
 * label, since no handler recomputes its own quantity. The constructor must build the layout, load
 * the arrow images and enter the Cold state before it moves any slider.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using ElroFen.Controls;//Necessary for using Controls on the Pocket PC
using ButtonWImgBg = ElroFen.Controls.ButtonWImgBg;
using BelmeLor; //Necessary for the using the forms of cold pressure calculations
using Microsoft.Win32;
using System.Windows.Forms;
using BelmeLor.Controls;


namespace ElroFen.Dialogs
{
    /// <summary>
    /// This class is in charge of handling the Correlation Calculator, with which the values of a correlation between temperature and pressure regard to the cold pressure are evaluated
    /// </summary>
    public class CorrelationCalculator : TSForm
    {
        /// <summary>
        /// This enumerate has the different states of the Correlation Calculator
        /// </summary>
        enum state { Pressure, Temp, Cold };

        /// <summary>
        /// This variable save the current state of the correlation calculator
        /// </summary>
        private state calcState;

        /// <summary>
        /// This variable saves the value of the cold pressure
        /// </summary>
        private int coldVal;

        /// <summary>
        /// This variable saves the value of the temperature
        /// </summary>
        private int tempVal;

        /// <summary>
        /// This variable saves the value of the pressure
        /// </summary>
        private int presVal;
        /// <summary>
        /// Ambient temperature passed as the last argument to every DataConv correlation call. It
        /// starts at 20, matching the designer's "20 ° C" on btnAmbient, and only btnAmbient_Click
        /// replaces it. A later change of measurement units leaves it as it was entered.
        /// </summary>
        private int baseTemp = 20;

        /// <summary>
        /// This variable saves the formula used for the cold pressure equation
        /// </summary>
        private DataConv.ColdInflFormula iCoFormula = DataConv.ColdInflFormula.Wet;

        /// <summary>
        /// This variable determinate if the temperature is in celcius
        /// </summary>
        private bool isC;

        /// <summary>
        /// This variable determinate if the pressure is in kpa
        /// </summary>
        private bool isKPA;

        /// <summary>
        /// This list holds the arrow images shown for each state
        /// </summary>
        private ImageList arrows;

        /// <summary>
        /// This is the constructor of the Correlation calculator form
        /// </summary>
        public CorrelationCalculator()
        {
            // The image list exists before either layout method runs. ImageList scales each bitmap
            // added to it to ImageSize, and 145 by 145 equals pictureBox1's size in both layouts.
            arrows = new ImageList();
            arrows.ImageSize = new Size(145, 145);
            //Init class vars

            isC = BelmeLor.TSSettings.Instance.IsCelsius;
            // Both flags are set again from the same settings by getMeasurementsUnits once the
            // labels exist. The slider handlers read them to format every label they write.
            isKPA = BelmeLor.TSSettings.Instance.IsKPA;



            // Screens up to 640 pixels tall get the compact layout, and taller ones get the large
            // layout. Both create the same fields but differ in positions, fonts and slider
            // LargeChange: the compact one leaves LargeChange at the WinForms default of 10, while
            // the large one sets 45 or 37. sliderTemp's LargeChange enters the temperature
            // arithmetic in the slider handlers, so the reachable temperature range depends on
            // this choice.
            if (Screen.PrimaryScreen.Bounds.Height < 641)
                InitializeComponent320();
            else
                InitializeComponent800();
            //Get the pressure and the temperature units
            getMeasurementsUnits();
            //Hide the back button
            btnBack.Visible = false;
            //Add arrows image
            arrows.Images.Add(new Bitmap(System.Reflection.Assembly.GetCallingAssembly().GetManifestResourceStream("correlationCalculator.images.wheelPO.bmp")));
            // The order of the three adds fixes the indexes: 0 is the pressure picture, 1
            // temperature and 2 cold, matching arrows.Images[0], [1] and [2] in switchState for
            // state.Pressure, state.Temp and state.Cold. If a resource name is not found, the
            // stream is null and the Bitmap constructor throws, ending construction.
            arrows.Images.Add(new Bitmap(System.Reflection.Assembly.GetCallingAssembly().GetManifestResourceStream("correlationCalculator.images.wheelTO.bmp")));
            arrows.Images.Add(new Bitmap(System.Reflection.Assembly.GetCallingAssembly().GetManifestResourceStream("correlationCalculator.images.wheelCO.bmp")));
            // Entering Cold must come after the images are loaded, because switchState reads
            // arrows.Images[2]. It must also come before the slider writes below, so that those
            // writes run the Cold branch, where temperature and pressure are inputs and cold
            // pressure is computed.
            switchState(state.Cold);
            // tempVal is still 0 here, so this shows the conversion of raw 0. The sliderTemp write
            // on the next line replaces the text.
            lblTemp.Text = this.isC ? ((int)DataConv.intToDEGC(tempVal)) + " C" : ((int)DataConv.intToDEGF(tempVal)) + " F";
            // The slider starts at 0, so setting 240 raises sliderTemp_ValueChanged. In the large
            // layout, with LargeChange 45, this gives tempVal = 320 - 240 - 45 = 35. In the
            // compact one, with LargeChange 10, it gives 320 - 240 - 10 = 70. Because the state is
            // Cold, that handler then computes coldVal from presVal, which is still 0.
            sliderTemp.Value = 240;
            // This raises sliderPres_ValueChanged, which sets presVal = 255 - 140 = 115 and
            // computes coldVal again from 115 and the temperature just set. When the result is in
            // range it is written into sliderCold, whose own handler fills lblCold.
            sliderPres.Value = 140;
            // Puts the converter in height mode. The three unit buttons act as a group in which
            // the disabled one marks the active unit, and unitsSlider_ValueChanged branches on
            // which one that is.
            btnUnitMeasure_Click(this, EventArgs.Empty);
            // Starts on the calculator view: pnlUnitConversion is hidden, btnAmbient is shown, and
            // the button of the current view is disabled.
            btnViewCorrCalc_Click(this, EventArgs.Empty);
            // The three state buttons share panel2 with pictureBox1. pictureBox1 was added to
            // panel2 first, which puts it in front of them, so each button is brought forward to
            // stay visible and clickable over the arrow picture.
            btnCold.BringToFront();
            btnTemp.BringToFront();
            btnPres.BringToFront();
            // The two panels end up at the same spot and, in both layouts, the same size.
            // pnlUnitConversion was added to the form's Controls before pnlCorrelation, which puts
            // it in front, so making it visible covers the calculator without hiding it.
            pnlUnitConversion.Location = pnlCorrelation.Location;

        }

        /// <summary>
        /// This method switches the state of the correlation calculator
        /// </summary>
        /// <param name="newState"> Determines the state that it should change</param>
        private void switchState(state newState)
        {
            // Each case follows one pattern. The button of the new computed quantity is disabled
            // and the other two are enabled. Its slider is hidden and the other two are shown, its
            // label gets the light green background and the others white, and pictureBox1 shows
            // the matching arrow image. The enabled buttons therefore name the two quantities a
            // user can switch to, and the button handlers rely on the disabled one being the
            // current state.
            this.calcState = newState;
            switch (calcState)
            {
                // Pressure is computed from temperature and cold pressure, so sliderTemp and
                // sliderCold are the movable inputs.
                case state.Pressure:
                    this.btnPres.Enabled = false;
                    this.btnCold.Enabled = this.btnTemp.Enabled = true;
                    this.sliderPres.Visible = false;
                    this.sliderTemp.Visible = this.sliderCold.Visible = true;
                    this.lblPres.BackColor = Color.FromArgb(210, 255, 210);
                    this.lblCold.BackColor = this.lblTemp.BackColor = Color.White;
                    // The list must still hold three images. After btnExit_click clears it, a call
                    // here throws ArgumentOutOfRangeException.
                    this.pictureBox1.Image = arrows.Images[0];
                    break;
                // Temperature is computed from pressure and cold pressure.
                case state.Temp:
                    this.btnTemp.Enabled = false;
                    this.btnCold.Enabled = this.btnPres.Enabled = true;
                    this.sliderTemp.Visible = false;
                    this.sliderCold.Visible = this.sliderPres.Visible = true;
                    this.lblTemp.BackColor = Color.FromArgb(210, 255, 210);
                    this.lblPres.BackColor = this.lblCold.BackColor = Color.White;
                    this.pictureBox1.Image = arrows.Images[1];
                    break;
                // Cold pressure is computed from pressure and temperature. This is the state the
                // constructor enters, and both layouts create btnCold already disabled to match
                // it.
                case state.Cold:
                    this.btnCold.Enabled = false;
                    this.btnPres.Enabled = this.btnTemp.Enabled = true;
                    this.sliderCold.Visible = false;
                    this.sliderTemp.Visible = this.sliderPres.Visible = true;
                    this.lblCold.BackColor = Color.FromArgb(210, 255, 210);
                    this.lblPres.BackColor = this.lblTemp.BackColor = Color.White;
                    this.pictureBox1.Image = arrows.Images[2];
                    break;


            }
        }
        /// <summary>
        /// This method handles the onClick event on the button back
        /// </summary>
        /// <param name="sender"> In charge for including the control in the event</param>
        /// <param name="e"> Has the event data</param>
        void btnBack_click(object sender, EventArgs e)
        {

            // The flag is set before the DialogResult assignment, because giving a form shown with
            // ShowDialog any DialogResult other than None ends its modal loop and closes it.
            BelmeLor.Fullscreen.DontDeactivate = true;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// This method handles the onClick event on the button exit
        /// </summary>
        /// <param name="sender"> In charge for including the control in the event</param>
        /// <param name="e"> Has the event data</param>
        void btnExit_click(object sender, EventArgs e)
        {
            // Nothing is torn down unless the user answers Yes; any other answer returns with the
            // form unchanged.
            if (tsMessage.Show(this, "Are you sure you want to exit?", "Exit", MessageBoxButtons.YesNo, tsMessage.WarningLevel.BLUE) == DialogResult.Yes)
            {
                // The arrow images are dropped first. From here on switchState can no longer run,
                // so no state change may follow on this path.
                arrows.Images.Clear();
                // The Fullscreen helper is told about this form before either way of closing
                // below.
                BelmeLor.Fullscreen.StopFSOnForm(this);
                // Shown modally, from the home screen, the form ends its own loop with Retry and
                // the owner exits. Under Mono, Application.Exit inside a nested modal loop closes
                // every form but leaves the owner's loop, and so the program, running.
                if (this.Modal)
                    this.DialogResult = System.Windows.Forms.DialogResult.Retry;
                else
                    Application.Exit();


            }


        }

        /// <summary>
        /// This method handles the onClick event on the button cold
        /// </summary>
        /// <param name="sender"> In charge for including the control in the event</param>
        /// <param name="e"> Has the event data</param>
        private void btnCold_Click(object sender, EventArgs e)
        {
            //Sync sliders
            if (this.calcState == state.Temp)
                sliderTemp_ValueChanged(this, EventArgs.Empty);
            else
                sliderPres_ValueChanged(this, EventArgs.Empty);

            // The if above re-runs the handler of the quantity computed so far while calcState is
            // unchanged: in Temp it reads tempVal back from sliderTemp, and in Pressure it reads
            // presVal from sliderPres. No branch recomputes anything in that run. If the last
            // result was out of range and its label shows N/A, this pulls the stored value back to
            // the slider's position and rewrites the label. The quantity therefore becomes an
            // input with a value its slider shows. Cold cannot reach here, because btnCold is
            // disabled in that state.
            switchState(state.Cold);
        }

        /// <summary>
        /// This method handles the onClick event on the button temp
        /// </summary>
        /// <param name="sender"> In charge for including the control in the event</param>
        /// <param name="e"> Has the event data</param>
        private void btnTemp_Click(object sender, EventArgs e)
        {
            //Sync sliders
            if (this.calcState == state.Pressure)
                sliderPres_ValueChanged(this, EventArgs.Empty);
            else
                sliderCold_ValueChanged(this, EventArgs.Empty);

            // Follows the same order as btnCold_Click. The quantity computed so far is read back
            // from its slider before calcState becomes Temp: pressure, or else cold, the only
            // other state in which btnTemp is enabled.
            switchState(state.Temp);
        }

        /// <summary>
        /// This method handles the onClick event on the button pressure
        /// </summary>
        /// <param name="sender"> In charge for including the control in the event</param>
        /// <param name="e"> Has the event data</param>
        private void btnPres_Click(object sender, EventArgs e)
        {
            //Sync sliders
            if (this.calcState == state.Cold)
                sliderCold_ValueChanged(this, EventArgs.Empty);
            else
                sliderTemp_ValueChanged(this, EventArgs.Empty);

            // Follows the same order again: cold, or else temperature, is read back from its
            // slider before pressure becomes the computed quantity. Switching first would make the
            // handler above recompute pressure instead of reading back.
            switchState(state.Pressure);
        }

        /// <summary>
        /// This method syncs the values of the temperature slider with the values stored into the correlation calculator.(as temp, cold, or press values)
        /// </summary>
        /// <param name="sender"> In charge for including the control in the event</param>
        /// <param name="e"> Has the event data</param>
        private void sliderTemp_ValueChanged(object sender, EventArgs e)
        {
            //This is the data protection for preventing any crash
            tempVal = Math.Max(Math.Min(tempVal, 320), 0);
            // The clamps keep each stored value within the range its slider can be written with:
            // pressure and cold 0 to 255, temperature 0 to 320. A handler may leave an
            // out-of-range result in presVal, coldVal or tempVal after showing N/A, and these
            // clamps bring it back before it is used as an input. For example, a coldVal of 300
            // becomes 255.
            presVal = Math.Max(Math.Min(presVal, 255), 0);
            coldVal = Math.Max(Math.Min(coldVal, 255), 0);


            // The slider position maps inversely to temperature, less LargeChange, and never goes
            // below 0. In the large layout (Maximum 330, LargeChange 45), dragging reaches
            // positions 0 to 286, that is Maximum - LargeChange + 1, giving 275 down to 0 after
            // Math.Max. In the compact layout (LargeChange 10), positions 0 to 321 give 310 down
            // to 0.
            tempVal = Math.Max(0, 320 - this.sliderTemp.Value - sliderTemp.LargeChange);
            // The label is written before the Celsius adjustment below, so it shows the reading
            // taken straight from the slider.
            this.lblTemp.Text = this.isC ? ((int)DataConv.intToDEGC(tempVal)) + " C" : ((int)DataConv.intToDEGF(tempVal)) + " F";

            // Only in Celsius, and only for a raw value of 121, the value passed on to DataConv is
            // lowered to 120. lblTemp keeps the text made from 121.
            if (this.isC && tempVal == 121)
                tempVal = 120;

            // In Temp state nothing more happens, since temperature is then computed and this
            // slider is hidden. That is also what ends the re-entry when another handler writes
            // sliderTemp.
            if (this.calcState == state.Cold)
            {

                // Cold pressure is computed from the current pressure, the new temperature, the
                // chosen formula and the ambient temperature.
                coldVal = DataConv.calcColdInfl(iCoFormula, presVal, tempVal, baseTemp);

                // A result outside 0 to 255 is shown as N/A, and the slider stays where it was. In
                // range, the write raises sliderCold_ValueChanged, which sets coldVal to the same
                // number and formats lblCold. If the slider already holds that value, no
                // ValueChanged is raised and lblCold keeps its previous text.
                if (coldVal < 0 || coldVal > 255)
                    this.lblCold.Text = " N/A";
                else
                    this.sliderCold.Value = coldVal;

            }
            else if (this.calcState == state.Pressure)
            {

                // Pressure is computed from the stored cold pressure and the new temperature.
                presVal = DataConv.CorrelatePressure(iCoFormula, coldVal, tempVal, baseTemp);

                // The write is inverted, 255 - presVal, mirroring the read in
                // sliderPres_ValueChanged, so the handler it raises gets the same presVal back.
                // For example, presVal 100 is stored as position 155 and read back as 255 - 155 =
                // 100.
                if (presVal < 0 || presVal > 255)
                    this.lblPres.Text = " N/A";
                else
                    this.sliderPres.Value = 255 - presVal;

            }

        }

        /// <summary>
        /// This method syncs the values of the pressure slider with the values stored into the correlation calculator.(as temp, cold, or press values)
        /// </summary>
        /// <param name="sender"> In charge for including the control in the event</param>
        /// <param name="e"> Has the event data</param>
        private void sliderPres_ValueChanged(object sender, EventArgs e)
        {
            //This is the data protection for preventing any crash
            tempVal = Math.Max(Math.Min(tempVal, 320), 0);
            // These are the same clamps as in sliderTemp_ValueChanged. Here tempVal and coldVal
            // are the ones used as inputs.
            presVal = Math.Max(Math.Min(presVal, 255), 0);
            coldVal = Math.Max(Math.Min(coldVal, 255), 0);


            // Position 0, at the top of the vertical bar, is the highest pressure, 255. In the
            // large layout, dragging reaches positions 0 to 228 (264 - 37 + 1), so presVal runs
            // from 255 down to 27 that way. In the compact layout it reaches 0 to 255, which
            // covers the full range.
            presVal = Math.Max(0, 255 - this.sliderPres.Value);
            // The raw pressure is converted only for display; presVal stays in raw units for
            // DataConv.
            this.lblPres.Text = this.isKPA ? ((int)DataConv.intToKPA(presVal)) + " kPa" : ((int)DataConv.intToPSI(presVal)) + " PSI";

            // The Cold branch recomputes cold pressure and the Temp branch recomputes temperature.
            // In Pressure state this handler only relabels, which ends the re-entry from writes
            // made by the other handlers.
            if (this.calcState == state.Cold)
            {
                coldVal = DataConv.calcColdInfl(iCoFormula, presVal, tempVal, baseTemp);

                // The range rule is the same as in sliderTemp_ValueChanged: outside 0 to 255 the
                // label shows N/A and the slider is not written.
                if (coldVal < 0 || coldVal > 255)
                    this.lblCold.Text = " N/A";
                else
                    this.sliderCold.Value = coldVal;
            }
            else if (this.calcState == state.Temp)
            {
                // Temperature is computed from the new pressure and the stored cold pressure.
                tempVal = DataConv.CorrelateTemperature(iCoFormula, presVal, coldVal, baseTemp);

                // The position is written so that sliderTemp_ValueChanged, which subtracts
                // LargeChange when it reads it back, shows and keeps this same tempVal. Results
                // above 320 - LargeChange have no such position.
                if (tempVal < 0 || tempVal > 320 - sliderTemp.LargeChange)
                    this.lblTemp.Text = " N/A";
                else
                    this.sliderTemp.Value = 320 - tempVal - sliderTemp.LargeChange;
            }
        }

        /// <summary>
        /// This method syncs the values of the cold slider with the values stored into the correlation calculator.(as temp, cold, or press values)
        /// </summary>
        /// <param name="sender"> In charge for including the control in the event</param>
        /// <param name="e"> Has the event data</param>
        private void sliderCold_ValueChanged(object sender, EventArgs e)
        {
            //This is the data protection for preventing any crash
            tempVal = Math.Max(Math.Min(tempVal, 320), 0);
            // The same clamps again. coldVal is overwritten on the next lines, so presVal and
            // tempVal are the inputs they guard here.
            presVal = Math.Max(Math.Min(presVal, 255), 0);
            coldVal = Math.Max(Math.Min(coldVal, 255), 0);


            // The cold slider is horizontal and not inverted: its position equals the raw cold
            // pressure. Dragging reaches 0 to 228 in the large layout (264 - 37 + 1) and 0 to 255
            // in the compact one. The handlers never write above 255.
            coldVal = this.sliderCold.Value;
            // Cold pressure is shown in the same pressure unit as lblPres.
            this.lblCold.Text = this.isKPA ? ((int)DataConv.intToKPA(coldVal)) + " kPa" : ((int)DataConv.intToPSI(coldVal)) + " PSI";

            // In Cold state nothing is recomputed. sliderCold is then hidden, and this run is the
            // re-entry from another handler's write, used only to refresh lblCold.
            if (this.calcState == state.Pressure)
            {
                // Pressure is computed from the new cold pressure and the stored temperature.
                presVal = DataConv.CorrelatePressure(iCoFormula, coldVal, tempVal, baseTemp);

                // A result outside 0 to 255 shows N/A. Otherwise it is written inverted into
                // sliderPres, whose handler reads the same presVal back and relabels.
                if (presVal < 0 || presVal > 255)
                    this.lblPres.Text = " N/A";
                else
                    this.sliderPres.Value = 255 - presVal;

            }
            else if (this.calcState == state.Temp)
            {
                // Temperature is computed from the stored pressure and the new cold pressure.
                tempVal = DataConv.CorrelateTemperature(iCoFormula, presVal, coldVal, baseTemp);

                // The bound is the same as in sliderPres_ValueChanged. The highest result that can
                // be written is 320 - LargeChange, for example 275 in the large layout, and 275 is
                // written as position 0.
                if (tempVal < 0 || tempVal > 320 - sliderTemp.LargeChange)
                    this.lblTemp.Text = " N/A";
                else
                    this.sliderTemp.Value = 320 - tempVal - sliderTemp.LargeChange;

            }
        }

        /// <summary>
        /// This method obtains the measurements units from the BelmeLor Client application and syncs with the correlation calculator
        /// </summary>
        /// <returns>If the unit measures where correctly syncronized</returns>
        public bool getMeasurementsUnits()
        {
            // Returns true only if the registry steps and every label update ran without throwing.
            // An exception at any step skips everything after it and returns false, leaving isKPA,
            // isC and the labels partly or wholly as they were.
            RegistryKey tssettings = null;
            bool retval;
            try
            {
                //Initialize  application registry key
                if (Registry.LocalMachine.OpenSubKey("Lanlerex Supply Ltd.") == null)
                    Registry.LocalMachine.CreateSubKey("Lanlerex Supply Ltd.");
                // The key is reopened with write access so that the sub-key below can be created.
                // Creating or opening keys under HKEY_LOCAL_MACHINE can fail without the needed
                // rights, and such a failure lands in the catch.
                tssettings = Registry.LocalMachine.OpenSubKey("Lanlerex Supply Ltd.", true);

                //Initialize  application registry sub-key
                if (tssettings.OpenSubKey("BelmeLor CF 2.0") == null)
                    tssettings.CreateSubKey("BelmeLor CF 2.0");
                // The same two steps are repeated one level down: the sub-key is created when
                // absent and then opened writable.
                tssettings = tssettings.OpenSubKey("BelmeLor CF 2.0", true);

                //Get the last application path
                String temp = (String)tssettings.GetValue("appPath");


                //UnitMeasure are dynamic, change unit measures
                if (BelmeLor.TSSettings.Instance.IsKPA) //PRESSURE
                {
                    // The unit flags come from TSSettings, not from the registry. They are
                    // refreshed here together with the pressure and cold labels, so the slider
                    // handlers format later values in the same unit.
                    this.isKPA = true;
                    this.lblPres.Text = ((int)DataConv.intToKPA(presVal)) + "kPa";
                    this.lblCold.Text = ((int)DataConv.intToKPA(coldVal)) + "kPa";
                }
                else
                {
                    this.isKPA = false;
                    this.lblPres.Text = ((int)DataConv.intToPSI(presVal)) + "PSI";
                    this.lblCold.Text = ((int)DataConv.intToPSI(coldVal)) + "PSI";
                }

                // Temperature is handled the same way. The label is built from tempVal as stored,
                // so if sliderTemp_ValueChanged lowered 121 to 120, this label shows 120's
                // conversion.
                if (BelmeLor.TSSettings.Instance.IsCelsius) //TEMPERATURE
                {
                    this.isC = true;
                    this.lblTemp.Text = ((int)DataConv.intToDEGC(tempVal)) + "C";

                }
                else
                {
                    this.isC = false;
                    this.lblTemp.Text = ((int)DataConv.intToDEGF(tempVal)) + "F";

                }

                // Marks the form for repainting after the labels change.
                this.Invalidate();
                retval = true;
            }
            catch (Exception)
            {
                // Every exception is turned into false; nothing is rethrown.
                retval = false;;
            }
            return retval;
        }

        /// <summary>
        /// This method handles the onClick event on the button units
        /// </summary>
        /// <param name="sender"> In charge for including the control in the event</param>
        /// <param name="e"> Has the event data</param>
        private void btnUnits_Click(object sender, EventArgs e)
        {
            // The unit settings dialog is shown modally, after openingNewForm is raised for the
            // Fullscreen helper.
            HomeSettingsFrm_UnitMeasurement frmUnitMeasurement = new HomeSettingsFrm_UnitMeasurement();
            BelmeLor.Fullscreen.openingNewForm = true;
            // A Retry result means the application is ending. Application.Exit closes the forms,
            // and the return keeps getMeasurementsUnits from running on them.
            if (frmUnitMeasurement.ShowDialog(this) == System.Windows.Forms.DialogResult.Retry)
            {
                Application.Exit();
                return;
            }
            // Any other result reloads the units and rewrites lblPres, lblCold and lblTemp from
            // the stored raw values. Sliders and stored values are unchanged, since the raw values
            // do not depend on the display unit.
            this.getMeasurementsUnits();

        }
        /// <summary>
        /// Hands minimizing of this form to the Fullscreen helper.
        /// </summary>
        private void btnMinimize_Click(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.doMinimizeForm(this);
        }







        /// <summary>
        /// Activation and deactivation of the form are each passed on to the Fullscreen helper;
        /// both handlers are subscribed in both layouts.
        /// </summary>
        private void CorrelationCalculator_Activated(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.doActivateForm(this);
        }

        private void CorrelationCalculator_Deactivate(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.doDeactivateForm(this);
        }

        /// <summary>
        /// Temperature mode of the converter. Enabling the other two buttons and disabling this one
        /// leaves exactly one disabled, which is what unitsSlider_ValueChanged tests. Minimum and
        /// Maximum are set before Value, so Value is only written once the new range allows it.
        /// Dragging reaches positions 0 to 671 (750 - 80 + 1), which show 570 °F down to -100 °F.
        /// </summary>
        private void btnUnitTemp_Click(object sender, EventArgs e)
        {
            btnUnitPress.Enabled = btnUnitMeasure.Enabled = true;
            btnUnitTemp.Enabled = false;
            lblHigh.Text = "300 ˚F";
            lblLow.Text = "-100 ˚F";
            txtMetric.Text = "";
            txtImperial.Text = "";
            unitsSlider.LargeChange = 80;
            unitsSlider.SmallChange = 1;
            unitsSlider.Minimum = 0;
            unitsSlider.Maximum = 750;
            // With Maximum 750 and LargeChange 80, position 300 gives 750 - 300 - 80 = 370, shown
            // as 370 - 100 = 270 °F.
            unitsSlider.Value = 300;
            // The handler is called directly because setting Value to a number the slider already
            // holds raises no ValueChanged.
            unitsSlider_ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Pressure mode. Position 1000 with Maximum 2250 and LargeChange 250 gives 2250 - 1000 -
        /// 250 = 1000 kPa. Dragging reaches positions 0 to 2001, which show 2000 kPa down to 0.
        /// </summary>
        private void btnUnitPress_Click(object sender, EventArgs e)
        {
            btnUnitTemp.Enabled = btnUnitMeasure.Enabled = true;
            btnUnitPress.Enabled = false;
            lblHigh.Text = "2000 kPa";
            lblLow.Text = "0 kPa";
            txtMetric.Text = "";
            txtImperial.Text = "";
            unitsSlider.LargeChange = 250;
            unitsSlider.SmallChange = 1;
            unitsSlider.Minimum = 0;
            unitsSlider.Maximum = 2250;
            unitsSlider.Value = 1000;
            unitsSlider_ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Height mode, the one the constructor starts in. Maximum 3382 is cut to 3380 by the
        /// integer division in unitsSlider_ValueChanged. Position 1504 with LargeChange 377 gives
        /// 3380 - 1504 - 377 = 1499 tens of feet, shown as 14,990 ft. Dragging reaches positions 0
        /// to 3006, which map to 3003 down to 0 tens of feet.
        /// </summary>
        private void btnUnitMeasure_Click(object sender, EventArgs e)
        {
            btnUnitPress.Enabled = btnUnitTemp.Enabled = true;
            btnUnitMeasure.Enabled = false;
            lblHigh.Text = "30,000 ft";
            lblLow.Text = "0 ft";
            txtMetric.Text = "";
            txtImperial.Text = "";
            unitsSlider.LargeChange = 377;
            unitsSlider.SmallChange = 1;
            unitsSlider.Minimum = 0;
            unitsSlider.Maximum = 3382;
            unitsSlider.Value = 1504;
            unitsSlider_ValueChanged(this, EventArgs.Empty);

        }

        private void unitsSlider_ValueChanged(object sender, EventArgs e)
        {
            // This uses the same inverted mapping as the calculator sliders, with the top of the
            // bar as the highest value. Maximum / 10 * 10 is integer arithmetic that drops the
            // last digit, so 3382 becomes 3380 while 750 and 2250 stay. Subtracting LargeChange
            // maps the last position reachable by dragging, Maximum - LargeChange + 1, to a
            // negative number, which Math.Max turns into 0.
            int currVal = Math.Max(0, this.unitsSlider.Maximum / 10 * 10 - this.unitsSlider.Value - this.unitsSlider.LargeChange);
            // After the constructor's btnUnitMeasure_Click, exactly one of the three mode buttons
            // is disabled. The tests check pressure first, then temperature, and otherwise treat
            // the mode as height.
            if (!btnUnitPress.Enabled) //unit is pressure
            {
                // "#,#" adds group separators, so 1000 gives "1,000 kPa" in a culture with comma
                // grouping. For 0 the pattern prints no digits, leaving " kPa".
                txtMetric.Text = String.Format("{0:#,#} kPa", currVal);
                // The PSI value is rounded to one decimal before 0.4 is subtracted, and the
                // difference is printed with the default double format.
                txtImperial.Text = String.Format("{0} PSI", (double)Math.Round(DataConv.KPA2PSI(currVal), 1) - 0.4); // It seems as the psi value are 0.4 units longer than the original

            }
            else
                //Temperature conversions
                if (!btnUnitTemp.Enabled) //unit is tmp
                {
                    string strC;
                    // currVal - 100 is the Fahrenheit reading, so the slider covers -100 °F
                    // upwards. That reading is converted to Celsius and rounded to one decimal.
                    double tempC = Math.Round((double)DataConv.F2C((float)(currVal - 100)), 1);
                    // "N" adds group separators and the culture's default number of decimals,
                    // which is two in most cultures.
                    strC = tempC.ToString("N");
                    // Keeps one character after the first '.', so "132.20" becomes "132.2". The
                    // cut applies only when '.' is found after position 0, so in cultures that use
                    // a comma as decimal mark the full "N" text is kept.
                    strC = strC.IndexOf(".") > 0 ? strC.Substring(0, strC.IndexOf(".") + 2) : strC;
                    txtMetric.Text = String.Format("{0} ˚C", strC);
                    txtImperial.Text = String.Format("{0} ˚F", currVal - 100);
                }
                else//unit is height
                {
                    string strC;
                    //Distance conversion
                    strC = Math.Round(currVal * 10 * 0.3048, 1).ToString("N");
                    strC = strC.IndexOf(".") > 0 ? strC.Substring(0, strC.IndexOf(".") + 2) : strC; //The 2 variable indicates the number of decimal digit that the variable will be able to has
                    // The feet figure is currVal times 10, so the converter moves in steps of 10
                    // ft.
                    int dist = (currVal * 10);
                    txtMetric.Text = String.Format("{0} M", strC);
                    // "#,#" again: 14990 shows as "14,990 ft", and 0 shows only " ft".
                    txtImperial.Text = String.Format("{0:#,#} ft", dist);
                }
        }

        /// <summary>
        /// Shows the converter in front of the calculator and disables this button, so the enabled
        /// view button names the other view. btnAmbient is hidden while the converter is showing.
        /// </summary>
        private void btnViewUnitConversion_Click(object sender, EventArgs e)
        {
            btnViewUnitConversion.Enabled = false;
            btnAmbient.Visible = false;
            btnViewCorrCalc.Enabled = true;
            pnlUnitConversion.Visible = true;
        }

        /// <summary>
        /// The reverse step: hides the converter, which exposes pnlCorrelation behind it, and shows
        /// btnAmbient again. Neither view switch touches the sliders or the stored values.
        /// </summary>
        private void btnViewCorrCalc_Click(object sender, EventArgs e)
        {
            btnViewUnitConversion.Enabled = true;
            btnAmbient.Visible = true;
            btnViewCorrCalc.Enabled = false;
            pnlUnitConversion.Visible = false;
        }

        /// <summary>
        /// Lets the user enter a new baseTemp and then recomputes the current output with it.
        /// </summary>
        private void btnAmbient_Click(object sender, EventArgs e)
        {
            // The dialog gets a caption, 4, a signed-integer restriction, isC, the bounds -40 and
            // 120, and the button's text up to the '°' sign. With the designer text "20 ° C", that
            // initial text is "20 " including the space. A button text without '°' makes IndexOf
            // return -1, and Substring then throws.
            TextInputDialog dialog = new TextInputDialog("Ambient Air Temperature:", 4, Restriction_mode.SIGNED_INT, isC, -40, 120, btnAmbient.BtnText.Substring(0, btnAmbient.BtnText.IndexOf('°')));
            BelmeLor.Fullscreen.openingNewForm = true;
            // Only a Yes result changes anything; any other result leaves baseTemp and the button
            // text as they were.
            if (dialog.ShowDialog(this) == DialogResult.Yes)
            {
                // Int32.Parse throws on text that is not an integer. The value is stored as
                // entered, in whatever unit isC named at that moment.
                this.baseTemp = Int32.Parse(dialog.returnText);
                // The new text has no spaces, for example "25°C", and still contains '°', so the
                // next click can cut it the same way.
                this.btnAmbient.BtnText = String.Format("{0}°{1}", baseTemp, isC ? "C" : "F");
                // Re-runs the handler of a visible slider so the computed quantity picks up the
                // new baseTemp. sliderPres is visible in Cold and Temp state, where its handler
                // recomputes cold pressure or temperature. In Pressure state sliderPres is hidden,
                // and sliderTemp_ValueChanged recomputes pressure, so the two branches together
                // cover all three states.
                if (this.sliderPres.Visible)
                    this.sliderPres_ValueChanged(this, EventArgs.Empty);
                else if (this.sliderTemp.Visible)
                    this.sliderTemp_ValueChanged(this, EventArgs.Empty);
            }
        }

        private void btnColcFormula_Click(object sender, EventArgs e)
        {
            // The enum value is taken as an int, raised by one and reduced modulo CountST, so the
            // values cycle from 0 to CountST - 1 and back to 0.
            this.iCoFormula = (DataConv.ColdInflFormula)(((Int32)this.iCoFormula + 1) % ((Int32)DataConv.ColdInflFormula.CountST)); // "CountST" indicates the number of the enumerated value "ColdInflFormula"
            // The button text is the enum name plus "-Cold", which gives the designer's "Wet-Cold"
            // for the default Wet.
            btnColcFormula.BtnText = iCoFormula.ToString() + "-Cold";

            // Runs the same re-run as in btnAmbient_Click, so the computed quantity reflects the
            // new formula at once.
            if (sliderPres.Visible)
                sliderPres_ValueChanged(this, EventArgs.Empty);
            else if (sliderTemp.Visible)
                sliderTemp_ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// On each resize this asks MobileUtils to hold portrait orientation; only the large layout
        /// subscribes it.
        /// </summary>
        private void CorrelationCalculator_Resize(object sender, EventArgs e)
        {
            MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
        }

        /// <summary>
        /// Disposes the components container when disposing is true and the container exists, then
        /// calls the base implementation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        #region "Generated"

        /// <summary>
        /// This method creates the layout of the form for large screens
        /// </summary>
        private void InitializeComponent800()
        {
            // Builds the large layout. Every control field is created first, layout is suspended
            // on each container, properties and handlers are set, and layout resumes at the end.
            // The handlers subscribed here run on the first value change made after subscription,
            // which lets the constructor drive the calculator by writing slider values.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CorrelationCalculator));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnViewCorrCalc = new ElroFen.Controls.ButtonWImgBg();
            this.btnViewUnitConversion = new ElroFen.Controls.ButtonWImgBg();
            this.panPres = new System.Windows.Forms.Panel();
            this.lblPres = new System.Windows.Forms.Label();
            this.panCold = new System.Windows.Forms.Panel();
            this.lblCold = new System.Windows.Forms.Label();
            this.panTemp = new System.Windows.Forms.Panel();
            this.lblTemp = new System.Windows.Forms.Label();
            this.sliderTemp = new System.Windows.Forms.VScrollBar();
            this.sliderPres = new System.Windows.Forms.VScrollBar();
            this.sliderCold = new System.Windows.Forms.HScrollBar();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlUnitConversion = new System.Windows.Forms.Panel();
            this.unitsSlider = new System.Windows.Forms.VScrollBar();
            this.btnUnitMeasure = new ElroFen.Controls.ButtonWImgBg();
            this.btnAmbient = new BelmeLor.Controls.PPCToolTipButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.txtImperial = new System.Windows.Forms.Label();
            this.lblHigh = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.txtMetric = new System.Windows.Forms.Label();
            this.lblLow = new System.Windows.Forms.Label();
            this.btnUnitTemp = new ElroFen.Controls.ButtonWImgBg();
            this.btnUnitPress = new ElroFen.Controls.ButtonWImgBg();
            this.btnExit = new ElroFen.Controls.ButtonWImgBg();
            this.btnUnits = new ElroFen.Controls.ButtonWImgBg();
            this.btnTemp = new ElroFen.Controls.ButtonWImgBg();
            this.btnPres = new ElroFen.Controls.ButtonWImgBg();
            this.btnCold = new ElroFen.Controls.ButtonWImgBg();
            this.btnBack = new ElroFen.Controls.ButtonWImgBg();
            this.pnlCorrelation = new System.Windows.Forms.Panel();
            this.btnColcFormula = new BelmeLor.Controls.PPCToolTipButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            // Layout is suspended on every container before properties are set and resumed with
            // false at the end, so no layout pass runs midway.
            this.panel1.SuspendLayout();
            this.panPres.SuspendLayout();
            this.panCold.SuspendLayout();
            this.panTemp.SuspendLayout();
            this.panel3.SuspendLayout();
            this.pnlUnitConversion.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.pnlCorrelation.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.RoyalBlue;
            // panel1 is the strip holding the two view buttons. btnExit, btnUnits and btnBack are
            // added to the form itself at the same height.
            this.panel1.Controls.Add(this.btnViewCorrCalc);
            this.panel1.Controls.Add(this.btnViewUnitConversion);
            this.panel1.Location = new System.Drawing.Point(1, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(238, 31);
            // 
            // btnViewCorrCalc
            // 
            this.btnViewCorrCalc.Location = new System.Drawing.Point(35, 0);
            this.btnViewCorrCalc.Name = "btnViewCorrCalc";
            this.btnViewCorrCalc.Size = new System.Drawing.Size(90, 31);
            // The disabled image is the same as the down image, so the view button of the current
            // view, which is kept disabled, looks pressed.
            this.btnViewCorrCalc.StrImgDisabled = "unitViewCorrelation_dn.png";
            this.btnViewCorrCalc.StrImgDn = "unitViewCorrelation_dn.png";
            this.btnViewCorrCalc.StrImgUp = "unitViewCorrelation_up.png";
            this.btnViewCorrCalc.Click += new System.EventHandler(this.btnViewCorrCalc_Click);
            // 
            // btnViewUnitConversion
            // 
            this.btnViewUnitConversion.Location = new System.Drawing.Point(125, 0);
            this.btnViewUnitConversion.Name = "btnViewUnitConversion";
            this.btnViewUnitConversion.Size = new System.Drawing.Size(82, 31);
            this.btnViewUnitConversion.StrImgDisabled = "unitViewConversion_dn.png";
            this.btnViewUnitConversion.StrImgDn = "unitViewConversion_dn.png";
            this.btnViewUnitConversion.StrImgUp = "unitViewConversion_up.png";
            this.btnViewUnitConversion.Click += new System.EventHandler(this.btnViewUnitConversion_Click);
            // 
            // panPres
            // 
            this.panPres.BackColor = System.Drawing.Color.Black;
            this.panPres.Controls.Add(this.lblPres);
            this.panPres.Location = new System.Drawing.Point(164, 20);
            this.panPres.Name = "panPres";
            this.panPres.Size = new System.Drawing.Size(70, 25);
            // 
            // lblPres
            // 
            this.lblPres.BackColor = System.Drawing.Color.White;
            // Each value label sits at (1, 1) inside a black panel two pixels larger in each
            // direction, which draws a one-pixel border around it.
            this.lblPres.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lblPres.Location = new System.Drawing.Point(1, 1);
            this.lblPres.Name = "lblPres";
            this.lblPres.Size = new System.Drawing.Size(68, 23);
            this.lblPres.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panCold
            // 
            this.panCold.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.panCold.BackColor = System.Drawing.Color.Black;
            this.panCold.Controls.Add(this.lblCold);
            this.panCold.Location = new System.Drawing.Point(79, 274);
            this.panCold.Name = "panCold";
            this.panCold.Size = new System.Drawing.Size(70, 25);
            // 
            // lblCold
            // 
            this.lblCold.BackColor = System.Drawing.Color.White;
            this.lblCold.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lblCold.Location = new System.Drawing.Point(1, 1);
            this.lblCold.Name = "lblCold";
            this.lblCold.Size = new System.Drawing.Size(68, 23);
            // lblCold starts as N/A. The constructor's slider writes replace it once the first
            // cold pressure lands in range.
            this.lblCold.Text = "N/A";
            this.lblCold.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panTemp
            // 
            this.panTemp.BackColor = System.Drawing.Color.Black;
            this.panTemp.Controls.Add(this.lblTemp);
            this.panTemp.Location = new System.Drawing.Point(5, 20);
            this.panTemp.Name = "panTemp";
            this.panTemp.Size = new System.Drawing.Size(70, 25);
            // 
            // lblTemp
            // 
            this.lblTemp.BackColor = System.Drawing.Color.White;
            this.lblTemp.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lblTemp.Location = new System.Drawing.Point(1, 1);
            this.lblTemp.Name = "lblTemp";
            this.lblTemp.Size = new System.Drawing.Size(68, 23);
            // 
            // sliderTemp
            // 
            this.sliderTemp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            // LargeChange 45 with Maximum 330 lets dragging reach positions 0 to 286. The same 45
            // is subtracted in the temperature formula of all three slider handlers, so changing
            // it shifts every temperature in this layout.
            this.sliderTemp.LargeChange = 45;
            this.sliderTemp.Location = new System.Drawing.Point(3, 50);
            this.sliderTemp.Maximum = 330;
            this.sliderTemp.Name = "sliderTemp";
            this.sliderTemp.Size = new System.Drawing.Size(43, 240);
            this.sliderTemp.TabIndex = 13;
            // The handler is subscribed with no Value set in this layout method, so it first runs
            // when the constructor writes 240.
            this.sliderTemp.ValueChanged += new System.EventHandler(this.sliderTemp_ValueChanged);
            // 
            // sliderPres
            // 
            this.sliderPres.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            // LargeChange 37 with Maximum 264 lets dragging reach positions 0 to 228, which are
            // pressures 255 down to 27 after the inversion.
            this.sliderPres.LargeChange = 37;
            this.sliderPres.Location = new System.Drawing.Point(193, 50);
            this.sliderPres.Maximum = 264;
            this.sliderPres.Name = "sliderPres";
            this.sliderPres.Size = new System.Drawing.Size(43, 240);
            this.sliderPres.TabIndex = 14;
            this.sliderPres.ValueChanged += new System.EventHandler(this.sliderPres_ValueChanged);
            // 
            // sliderCold
            // 
            this.sliderCold.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            // Uses the same numbers as sliderPres but without inversion: dragging gives cold
            // values 0 to 228, while the handlers may write up to 255.
            this.sliderCold.LargeChange = 37;
            this.sliderCold.Location = new System.Drawing.Point(3, 302);
            this.sliderCold.Maximum = 264;
            this.sliderCold.Name = "sliderCold";
            this.sliderCold.Size = new System.Drawing.Size(233, 43);
            this.sliderCold.TabIndex = 15;
            this.sliderCold.ValueChanged += new System.EventHandler(this.sliderCold_ValueChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(2, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 15);
            this.label1.Text = "Temperature";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(163, 4);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 15);
            this.label5.Text = "Gauge Pres.";
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label6.Location = new System.Drawing.Point(75, 258);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(85, 14);
            this.label6.Text = "Cold Pressure";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel3.Controls.Add(this.label3);
            this.panel3.Location = new System.Drawing.Point(1, 1);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(238, 17);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(4, -1);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(160, 17);
            this.label3.Text = "BelmeLor Mobile";
            // 
            // pnlUnitConversion
            // 
            this.pnlUnitConversion.BackColor = System.Drawing.SystemColors.ControlLightLight;
            // In this layout btnAmbient belongs to the converter panel; the compact layout puts it
            // in pnlCorrelation instead.
            this.pnlUnitConversion.Controls.Add(this.unitsSlider);
            this.pnlUnitConversion.Controls.Add(this.btnUnitMeasure);
            this.pnlUnitConversion.Controls.Add(this.btnAmbient);
            this.pnlUnitConversion.Controls.Add(this.panel4);
            this.pnlUnitConversion.Controls.Add(this.lblHigh);
            this.pnlUnitConversion.Controls.Add(this.panel5);
            this.pnlUnitConversion.Controls.Add(this.lblLow);
            this.pnlUnitConversion.Controls.Add(this.btnUnitTemp);
            this.pnlUnitConversion.Controls.Add(this.btnUnitPress);
            // This location is replaced by the constructor with pnlCorrelation's location.
            this.pnlUnitConversion.Location = new System.Drawing.Point(351, 70);
            this.pnlUnitConversion.Name = "pnlUnitConversion";
            this.pnlUnitConversion.Size = new System.Drawing.Size(240, 349);
            // 
            // unitsSlider
            // 
            this.unitsSlider.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            // These range values last only until the constructor calls btnUnitMeasure_Click, which
            // sets LargeChange, Minimum, Maximum and Value for height mode.
            this.unitsSlider.LargeChange = 30;
            this.unitsSlider.Location = new System.Drawing.Point(19, 17);
            this.unitsSlider.Maximum = 200;
            this.unitsSlider.Name = "unitsSlider";
            this.unitsSlider.Size = new System.Drawing.Size(53, 312);
            this.unitsSlider.TabIndex = 13;
            // Value is set before ValueChanged is subscribed on the next line, so
            // unitsSlider_ValueChanged does not run yet.
            this.unitsSlider.Value = 20;
            this.unitsSlider.ValueChanged += new System.EventHandler(this.unitsSlider_ValueChanged);
            // 
            // btnUnitMeasure
            // 
            this.btnUnitMeasure.IsToggleButton = false;
            this.btnUnitMeasure.Location = new System.Drawing.Point(166, 133);
            this.btnUnitMeasure.Name = "btnUnitMeasure";
            this.btnUnitMeasure.Size = new System.Drawing.Size(45, 37);
            this.btnUnitMeasure.StrImgDisabled = "dlSclMShown.png";
            this.btnUnitMeasure.StrImgDn = "dlSclM_dn.png";
            this.btnUnitMeasure.StrImgUp = "dlSclM_up.png";
            this.btnUnitMeasure.Click += new System.EventHandler(this.btnUnitMeasure_Click);
            // 
            // btnAmbient
            // 
            this.btnAmbient.BtnText = "20 ° C";
            this.btnAmbient.BtnTextSize = 12;
            this.btnAmbient.Location = new System.Drawing.Point(115, 215);
            this.btnAmbient.Name = "btnAmbient";
            this.btnAmbient.NoteCaption = "Cancel";
            this.btnAmbient.NoteText = "Cancel the input";
            this.btnAmbient.Size = new System.Drawing.Size(77, 27);
            this.btnAmbient.StrImgDn = "27_70";
            this.btnAmbient.StrImgUp = "27_70";
            // The button is created hidden and disabled. The view switch handlers change only its
            // Visible property.
            this.btnAmbient.Visible = false;
            this.btnAmbient.Enabled = false;
            this.btnAmbient.Click += new System.EventHandler(this.btnAmbient_Click);
            // 
            // panel4
            // 
            this.panel4.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.panel4.BackColor = System.Drawing.Color.Black;
            this.panel4.Controls.Add(this.txtImperial);
            this.panel4.Location = new System.Drawing.Point(113, 306);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(104, 25);
            // 
            // txtImperial
            // 
            this.txtImperial.BackColor = System.Drawing.Color.White;
            this.txtImperial.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.txtImperial.Location = new System.Drawing.Point(1, 1);
            this.txtImperial.Name = "txtImperial";
            this.txtImperial.Size = new System.Drawing.Size(102, 23);
            this.txtImperial.Text = "txtImperial";
            this.txtImperial.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblHigh
            // 
            this.lblHigh.Location = new System.Drawing.Point(15, 1);
            this.lblHigh.Name = "lblHigh";
            this.lblHigh.Size = new System.Drawing.Size(61, 15);
            this.lblHigh.Text = "lblHigh";
            this.lblHigh.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel5
            // 
            this.panel5.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.panel5.BackColor = System.Drawing.Color.Black;
            this.panel5.Controls.Add(this.txtMetric);
            this.panel5.Location = new System.Drawing.Point(114, 270);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(103, 25);
            // 
            // txtMetric
            // 
            this.txtMetric.BackColor = System.Drawing.Color.White;
            this.txtMetric.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.txtMetric.Location = new System.Drawing.Point(1, 1);
            this.txtMetric.Name = "txtMetric";
            this.txtMetric.Size = new System.Drawing.Size(101, 23);
            this.txtMetric.Text = "txtMetric";
            this.txtMetric.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblLow
            // 
            this.lblLow.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblLow.Location = new System.Drawing.Point(15, 332);
            this.lblLow.Name = "lblLow";
            this.lblLow.Size = new System.Drawing.Size(57, 16);
            this.lblLow.Text = "lblLow";
            this.lblLow.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnUnitTemp
            // 
            this.btnUnitTemp.IsToggleButton = false;
            this.btnUnitTemp.Location = new System.Drawing.Point(166, 79);
            this.btnUnitTemp.Name = "btnUnitTemp";
            this.btnUnitTemp.Size = new System.Drawing.Size(45, 37);
            this.btnUnitTemp.StrImgDisabled = "dlSclTShown.png";
            this.btnUnitTemp.StrImgDn = "dlSclT_dn.png";
            this.btnUnitTemp.StrImgUp = "dlSclT_up.png";
            this.btnUnitTemp.Click += new System.EventHandler(this.btnUnitTemp_Click);
            // 
            // btnUnitPress
            // 
            this.btnUnitPress.IsToggleButton = false;
            this.btnUnitPress.Location = new System.Drawing.Point(166, 25);
            this.btnUnitPress.Name = "btnUnitPress";
            this.btnUnitPress.Size = new System.Drawing.Size(45, 37);
            this.btnUnitPress.StrImgDisabled = "dlSclPShown.png";
            this.btnUnitPress.StrImgDn = "dlSclP_dn.png";
            this.btnUnitPress.StrImgUp = "dlSclP_up.png";
            this.btnUnitPress.Click += new System.EventHandler(this.btnUnitPress_Click);
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(208, 19);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(31, 31);
            this.btnExit.StrImgDn = "exit_dn.png";
            this.btnExit.StrImgUp = "exit_up.png";
            this.btnExit.Click += new System.EventHandler(this.btnExit_click);
            // 
            // btnUnits
            // 
            this.btnUnits.IsToggleButton = false;
            this.btnUnits.Location = new System.Drawing.Point(1, 19);
            this.btnUnits.Name = "btnUnits";
            this.btnUnits.Size = new System.Drawing.Size(32, 31);
            this.btnUnits.StrImg1Disabled = "";
            this.btnUnits.StrImg1Dn = "";
            this.btnUnits.StrImg1Up = "";
            this.btnUnits.StrImgDisabled = "";
            this.btnUnits.StrImgDn = "unitsDn.bmp";
            this.btnUnits.StrImgUp = "unitsUp.bmp";
            this.btnUnits.Toggled = false;
            this.btnUnits.Click += new System.EventHandler(this.btnUnits_Click);
            // 
            // btnTemp
            // 
            this.btnTemp.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnTemp.IsToggleButton = false;
            this.btnTemp.Location = new System.Drawing.Point(19, 43);
            this.btnTemp.Name = "btnTemp";
            this.btnTemp.Size = new System.Drawing.Size(32, 32);
            this.btnTemp.StrImgDisabled = "rndTempBtn_dis.bmp";
            this.btnTemp.StrImgDn = "rndTempBtn_dn.bmp";
            this.btnTemp.StrImgUp = "rndTempBtn_up.bmp";
            this.btnTemp.Click += new System.EventHandler(this.btnTemp_Click);
            // 
            // btnPres
            // 
            this.btnPres.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnPres.IsToggleButton = false;
            this.btnPres.Location = new System.Drawing.Point(92, 42);
            this.btnPres.Name = "btnPres";
            this.btnPres.Size = new System.Drawing.Size(32, 32);
            this.btnPres.StrImg2Dn = "";
            this.btnPres.StrImgDisabled = "rndPresBtn_dis.bmp";
            this.btnPres.StrImgDn = "rndPresBtn_dn.bmp";
            this.btnPres.StrImgUp = "rndPresBtn_up.bmp";
            this.btnPres.Click += new System.EventHandler(this.btnPres_Click);
            // 
            // btnCold
            // 
            this.btnCold.Anchor = System.Windows.Forms.AnchorStyles.Left;
            // btnCold starts disabled, matching the Cold state the constructor enters.
            this.btnCold.Enabled = false;
            this.btnCold.IsToggleButton = false;
            this.btnCold.Location = new System.Drawing.Point(55, 111);
            this.btnCold.Name = "btnCold";
            this.btnCold.Size = new System.Drawing.Size(32, 32);
            this.btnCold.StrImgDisabled = "rndColdBtn_dis.bmp";
            this.btnCold.StrImgDn = "rndColdBtn_dn.bmp";
            this.btnCold.StrImgUp = "rndColdBtn_up.bmp";
            this.btnCold.Click += new System.EventHandler(this.btnCold_Click);
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(2, 19);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(34, 31);
            this.btnBack.StrImgDn = "backDown.bmp";
            this.btnBack.StrImgUp = "back.bmp";
            this.btnBack.Click += new System.EventHandler(this.btnBack_click);
            // 
            // pnlCorrelation
            // 
            this.pnlCorrelation.Controls.Add(this.btnColcFormula);
            this.pnlCorrelation.Controls.Add(this.panel2);
            this.pnlCorrelation.Controls.Add(this.panTemp);
            this.pnlCorrelation.Controls.Add(this.panPres);
            this.pnlCorrelation.Controls.Add(this.panCold);
            this.pnlCorrelation.Controls.Add(this.sliderTemp);
            this.pnlCorrelation.Controls.Add(this.sliderPres);
            this.pnlCorrelation.Controls.Add(this.sliderCold);
            this.pnlCorrelation.Controls.Add(this.label1);
            this.pnlCorrelation.Controls.Add(this.label5);
            this.pnlCorrelation.Controls.Add(this.label6);
            this.pnlCorrelation.Location = new System.Drawing.Point(1, 51);
            this.pnlCorrelation.Name = "pnlCorrelation";
            // Same size as pnlUnitConversion, so the converter covers the calculator exactly once
            // it is moved onto this location.
            this.pnlCorrelation.Size = new System.Drawing.Size(240, 349);
            // 
            // btnColcFormula
            // 
            this.btnColcFormula.BtnText = "Wet-Cold";
            this.btnColcFormula.BtnTextSize = 12;
            this.btnColcFormula.Location = new System.Drawing.Point(82, 20);
            this.btnColcFormula.Name = "btnColcFormula";
            this.btnColcFormula.NoteCaption = "Cold Calculation";
            this.btnColcFormula.NoteText = "Wet or Dry Calculation";
            this.btnColcFormula.Size = new System.Drawing.Size(77, 27);
            this.btnColcFormula.StrImgDn = "27_70";
            this.btnColcFormula.StrImgUp = "27_70";
            this.btnColcFormula.Click += new System.EventHandler(this.btnColcFormula_Click);
            // 
            // panel2
            // 
            this.panel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            // pictureBox1 is added before the three state buttons, so it lies in front of them
            // until the constructor brings each button forward.
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Controls.Add(this.btnTemp);
            this.panel2.Controls.Add(this.btnPres);
            this.panel2.Controls.Add(this.btnCold);
            this.panel2.Location = new System.Drawing.Point(46, 67);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(145, 194);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            // This designer image is replaced by an arrows image as soon as the constructor calls
            // switchState.
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 25);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(145, 145);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // CorrelationCalculator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            // ClientSize is the same in both layouts, and WindowState Maximized makes the form
            // fill the screen.
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            // pnlUnitConversion is added first and therefore lies in front of pnlCorrelation.
            this.Controls.Add(this.pnlUnitConversion);
            this.Controls.Add(this.pnlCorrelation);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnUnits);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.panel1);
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "CorrelationCalculator";
            this.Text = "Correlation Calculator";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.CorrelationCalculator_Activated);
            // Only this layout subscribes Resize.
            this.Resize += new System.EventHandler(this.CorrelationCalculator_Resize);
            this.Deactivate += new System.EventHandler(this.CorrelationCalculator_Deactivate);
            this.panel1.ResumeLayout(false);
            this.panPres.ResumeLayout(false);
            this.panCold.ResumeLayout(false);
            this.panTemp.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.pnlUnitConversion.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.pnlCorrelation.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// This method creates the layout of the form for small screens
        /// </summary>
        private void InitializeComponent320()
        {
            // Builds the compact layout with the same fields as InitializeComponent800. The three
            // calculator sliders keep the default LargeChange of 10, so dragging reaches
            // temperatures 0 to 310 and pressures and cold values 0 to 255. btnAmbient lives in
            // pnlCorrelation, fonts are 11 point, and Resize is not subscribed.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CorrelationCalculator));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnViewCorrCalc = new ElroFen.Controls.ButtonWImgBg();
            this.btnViewUnitConversion = new ElroFen.Controls.ButtonWImgBg();
            this.panPres = new System.Windows.Forms.Panel();
            this.lblPres = new System.Windows.Forms.Label();
            this.panCold = new System.Windows.Forms.Panel();
            this.lblCold = new System.Windows.Forms.Label();
            this.panTemp = new System.Windows.Forms.Panel();
            this.lblTemp = new System.Windows.Forms.Label();
            this.sliderTemp = new System.Windows.Forms.VScrollBar();
            this.sliderPres = new System.Windows.Forms.VScrollBar();
            this.sliderCold = new System.Windows.Forms.HScrollBar();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlUnitConversion = new System.Windows.Forms.Panel();
            this.unitsSlider = new System.Windows.Forms.VScrollBar();
            this.btnUnitMeasure = new ElroFen.Controls.ButtonWImgBg();
            this.panel4 = new System.Windows.Forms.Panel();
            this.txtImperial = new System.Windows.Forms.Label();
            this.lblHigh = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.txtMetric = new System.Windows.Forms.Label();
            this.lblLow = new System.Windows.Forms.Label();
            this.btnUnitTemp = new ElroFen.Controls.ButtonWImgBg();
            this.btnUnitPress = new ElroFen.Controls.ButtonWImgBg();
            this.btnExit = new ElroFen.Controls.ButtonWImgBg();
            this.btnUnits = new ElroFen.Controls.ButtonWImgBg();
            this.btnTemp = new ElroFen.Controls.ButtonWImgBg();
            this.btnPres = new ElroFen.Controls.ButtonWImgBg();
            this.btnCold = new ElroFen.Controls.ButtonWImgBg();
            this.btnBack = new ElroFen.Controls.ButtonWImgBg();
            this.btnAmbient = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlCorrelation = new System.Windows.Forms.Panel();
            this.btnColcFormula = new BelmeLor.Controls.PPCToolTipButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panPres.SuspendLayout();
            this.panCold.SuspendLayout();
            this.panTemp.SuspendLayout();
            this.panel3.SuspendLayout();
            this.pnlUnitConversion.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.pnlCorrelation.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel1.Controls.Add(this.btnViewCorrCalc);
            this.panel1.Controls.Add(this.btnViewUnitConversion);
            this.panel1.Location = new System.Drawing.Point(1, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(238, 31);
            // 
            // btnViewCorrCalc
            // 
            this.btnViewCorrCalc.Location = new System.Drawing.Point(35, 0);
            this.btnViewCorrCalc.Name = "btnViewCorrCalc";
            this.btnViewCorrCalc.Size = new System.Drawing.Size(90, 31);
            this.btnViewCorrCalc.StrImgDisabled = "unitViewCorrelation_dn.png";
            this.btnViewCorrCalc.StrImgDn = "unitViewCorrelation_dn.png";
            this.btnViewCorrCalc.StrImgUp = "unitViewCorrelation_up.png";
            this.btnViewCorrCalc.Click += new System.EventHandler(this.btnViewCorrCalc_Click);
            // 
            // btnViewUnitConversion
            // 
            this.btnViewUnitConversion.Location = new System.Drawing.Point(125, 0);
            this.btnViewUnitConversion.Name = "btnViewUnitConversion";
            this.btnViewUnitConversion.Size = new System.Drawing.Size(82, 31);
            this.btnViewUnitConversion.StrImgDisabled = "unitViewConversion_dn.png";
            this.btnViewUnitConversion.StrImgDn = "unitViewConversion_dn.png";
            this.btnViewUnitConversion.StrImgUp = "unitViewConversion_up.png";
            this.btnViewUnitConversion.Click += new System.EventHandler(this.btnViewUnitConversion_Click);
            // 
            // panPres
            // 
            this.panPres.BackColor = System.Drawing.Color.Black;
            this.panPres.Controls.Add(this.lblPres);
            this.panPres.Location = new System.Drawing.Point(166, 4);
            this.panPres.Name = "panPres";
            this.panPres.Size = new System.Drawing.Size(70, 25);
            // 
            // lblPres
            // 
            this.lblPres.BackColor = System.Drawing.Color.White;
            this.lblPres.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblPres.Location = new System.Drawing.Point(1, 1);
            this.lblPres.Name = "lblPres";
            this.lblPres.Size = new System.Drawing.Size(68, 23);
            this.lblPres.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panCold
            // 
            this.panCold.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.panCold.BackColor = System.Drawing.Color.Black;
            this.panCold.Controls.Add(this.lblCold);
            this.panCold.Location = new System.Drawing.Point(87, 206);
            this.panCold.Name = "panCold";
            this.panCold.Size = new System.Drawing.Size(70, 25);
            // 
            // lblCold
            // 
            this.lblCold.BackColor = System.Drawing.Color.White;
            this.lblCold.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblCold.Location = new System.Drawing.Point(1, 1);
            this.lblCold.Name = "lblCold";
            this.lblCold.Size = new System.Drawing.Size(68, 23);
            this.lblCold.Text = "N/A";
            this.lblCold.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panTemp
            // 
            this.panTemp.BackColor = System.Drawing.Color.Black;
            this.panTemp.Controls.Add(this.lblTemp);
            this.panTemp.Location = new System.Drawing.Point(3, 4);
            this.panTemp.Name = "panTemp";
            this.panTemp.Size = new System.Drawing.Size(70, 25);
            // 
            // lblTemp
            // 
            this.lblTemp.BackColor = System.Drawing.Color.White;
            this.lblTemp.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblTemp.Location = new System.Drawing.Point(1, 1);
            this.lblTemp.Name = "lblTemp";
            this.lblTemp.Size = new System.Drawing.Size(68, 23);
            // 
            // sliderTemp
            // 
            this.sliderTemp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            // No LargeChange is set, so it stays at the default 10. The temperature handlers then
            // use 320 - 10 = 310 as the upper bound for their writes.
            this.sliderTemp.Location = new System.Drawing.Point(3, 50);
            this.sliderTemp.Maximum = 330;
            this.sliderTemp.Name = "sliderTemp";
            this.sliderTemp.Size = new System.Drawing.Size(26, 158);
            this.sliderTemp.TabIndex = 13;
            this.sliderTemp.ValueChanged += new System.EventHandler(this.sliderTemp_ValueChanged);
            // 
            // sliderPres
            // 
            this.sliderPres.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.sliderPres.Location = new System.Drawing.Point(208, 50);
            // Maximum 264 with the default LargeChange 10 lets dragging reach positions 0 to 255,
            // the full raw pressure range.
            this.sliderPres.Maximum = 264;
            this.sliderPres.Name = "sliderPres";
            this.sliderPres.Size = new System.Drawing.Size(26, 158);
            this.sliderPres.TabIndex = 14;
            this.sliderPres.ValueChanged += new System.EventHandler(this.sliderPres_ValueChanged);
            // 
            // sliderCold
            // 
            this.sliderCold.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.sliderCold.Location = new System.Drawing.Point(3, 234);
            // With the default LargeChange, dragging covers cold values 0 to 255, matching the
            // range the handlers write.
            this.sliderCold.Maximum = 264;
            this.sliderCold.Name = "sliderCold";
            this.sliderCold.Size = new System.Drawing.Size(231, 26);
            this.sliderCold.TabIndex = 15;
            this.sliderCold.ValueChanged += new System.EventHandler(this.sliderCold_ValueChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(145, 145);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(2, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 14);
            this.label1.Text = "Temperature";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(144, 30);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(95, 14);
            this.label5.Text = "Gauge Pressure";
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label6.Location = new System.Drawing.Point(75, 190);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(92, 14);
            this.label6.Text = "Cold Pressure";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel3.Controls.Add(this.label3);
            this.panel3.Location = new System.Drawing.Point(1, 1);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(238, 17);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(4, -1);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(160, 17);
            this.label3.Text = "BelmeLor Mobile";
            // 
            // pnlUnitConversion
            // 
            this.pnlUnitConversion.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pnlUnitConversion.Controls.Add(this.unitsSlider);
            this.pnlUnitConversion.Controls.Add(this.btnUnitMeasure);
            this.pnlUnitConversion.Controls.Add(this.panel4);
            this.pnlUnitConversion.Controls.Add(this.lblHigh);
            this.pnlUnitConversion.Controls.Add(this.panel5);
            this.pnlUnitConversion.Controls.Add(this.lblLow);
            this.pnlUnitConversion.Controls.Add(this.btnUnitTemp);
            this.pnlUnitConversion.Controls.Add(this.btnUnitPress);
            this.pnlUnitConversion.Location = new System.Drawing.Point(257, 51);
            this.pnlUnitConversion.Name = "pnlUnitConversion";
            this.pnlUnitConversion.Size = new System.Drawing.Size(240, 269);
            // 
            // unitsSlider
            // 
            this.unitsSlider.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.unitsSlider.Location = new System.Drawing.Point(19, 17);
            // As in the large layout, btnUnitMeasure_Click in the constructor overwrites this
            // range. ValueChanged is subscribed here with no Value set.
            this.unitsSlider.Maximum = 330;
            this.unitsSlider.Name = "unitsSlider";
            this.unitsSlider.Size = new System.Drawing.Size(53, 232);
            this.unitsSlider.TabIndex = 13;
            this.unitsSlider.ValueChanged += new System.EventHandler(this.unitsSlider_ValueChanged);
            // 
            // btnUnitMeasure
            // 
            this.btnUnitMeasure.IsToggleButton = false;
            this.btnUnitMeasure.Location = new System.Drawing.Point(172, 117);
            this.btnUnitMeasure.Name = "btnUnitMeasure";
            this.btnUnitMeasure.Size = new System.Drawing.Size(45, 37);
            this.btnUnitMeasure.StrImgDisabled = "dlSclMShown.png";
            this.btnUnitMeasure.StrImgDn = "dlSclM_dn.png";
            this.btnUnitMeasure.StrImgUp = "dlSclM_up.png";
            this.btnUnitMeasure.Click += new System.EventHandler(this.btnUnitMeasure_Click);
            // 
            // panel4
            // 
            this.panel4.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.panel4.BackColor = System.Drawing.Color.Black;
            this.panel4.Controls.Add(this.txtImperial);
            this.panel4.Location = new System.Drawing.Point(113, 226);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(104, 25);
            // 
            // txtImperial
            // 
            this.txtImperial.BackColor = System.Drawing.Color.White;
            this.txtImperial.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.txtImperial.Location = new System.Drawing.Point(1, 1);
            this.txtImperial.Name = "txtImperial";
            this.txtImperial.Size = new System.Drawing.Size(102, 23);
            this.txtImperial.Text = "txtImperial";
            this.txtImperial.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblHigh
            // 
            this.lblHigh.Location = new System.Drawing.Point(15, 1);
            this.lblHigh.Name = "lblHigh";
            this.lblHigh.Size = new System.Drawing.Size(61, 15);
            this.lblHigh.Text = "lblHigh";
            this.lblHigh.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel5
            // 
            this.panel5.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.panel5.BackColor = System.Drawing.Color.Black;
            this.panel5.Controls.Add(this.txtMetric);
            this.panel5.Location = new System.Drawing.Point(114, 190);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(103, 25);
            // 
            // txtMetric
            // 
            this.txtMetric.BackColor = System.Drawing.Color.White;
            this.txtMetric.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.txtMetric.Location = new System.Drawing.Point(1, 1);
            this.txtMetric.Name = "txtMetric";
            this.txtMetric.Size = new System.Drawing.Size(101, 23);
            this.txtMetric.Text = "txtMetric";
            this.txtMetric.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblLow
            // 
            this.lblLow.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblLow.Location = new System.Drawing.Point(15, 252);
            this.lblLow.Name = "lblLow";
            this.lblLow.Size = new System.Drawing.Size(57, 16);
            this.lblLow.Text = "lblLow";
            this.lblLow.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnUnitTemp
            // 
            this.btnUnitTemp.IsToggleButton = false;
            this.btnUnitTemp.Location = new System.Drawing.Point(172, 66);
            this.btnUnitTemp.Name = "btnUnitTemp";
            this.btnUnitTemp.Size = new System.Drawing.Size(45, 37);
            this.btnUnitTemp.StrImgDisabled = "dlSclTShown.png";
            this.btnUnitTemp.StrImgDn = "dlSclT_dn.png";
            this.btnUnitTemp.StrImgUp = "dlSclT_up.png";
            this.btnUnitTemp.Click += new System.EventHandler(this.btnUnitTemp_Click);
            // 
            // btnUnitPress
            // 
            this.btnUnitPress.IsToggleButton = false;
            this.btnUnitPress.Location = new System.Drawing.Point(172, 15);
            this.btnUnitPress.Name = "btnUnitPress";
            this.btnUnitPress.Size = new System.Drawing.Size(45, 37);
            this.btnUnitPress.StrImgDisabled = "dlSclPShown.png";
            this.btnUnitPress.StrImgDn = "dlSclP_dn.png";
            this.btnUnitPress.StrImgUp = "dlSclP_up.png";
            this.btnUnitPress.Click += new System.EventHandler(this.btnUnitPress_Click);
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(208, 19);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(31, 31);
            this.btnExit.StrImgDn = "exit_dn.png";
            this.btnExit.StrImgUp = "exit_up.png";
            this.btnExit.Click += new System.EventHandler(this.btnExit_click);
            // 
            // btnUnits
            // 
            this.btnUnits.IsToggleButton = false;
            this.btnUnits.Location = new System.Drawing.Point(1, 19);
            this.btnUnits.Name = "btnUnits";
            this.btnUnits.Size = new System.Drawing.Size(32, 31);
            this.btnUnits.StrImg1Disabled = "";
            this.btnUnits.StrImg1Dn = "";
            this.btnUnits.StrImg1Up = "";
            this.btnUnits.StrImgDisabled = "";
            this.btnUnits.StrImgDn = "unitsDn.bmp";
            this.btnUnits.StrImgUp = "unitsUp.bmp";
            this.btnUnits.Toggled = false;
            this.btnUnits.Click += new System.EventHandler(this.btnUnits_Click);
            // 
            // btnTemp
            // 
            this.btnTemp.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnTemp.IsToggleButton = false;
            this.btnTemp.Location = new System.Drawing.Point(19, 18);
            this.btnTemp.Name = "btnTemp";
            this.btnTemp.Size = new System.Drawing.Size(32, 32);
            this.btnTemp.StrImgDisabled = "rndTempBtn_dis.bmp";
            this.btnTemp.StrImgDn = "rndTempBtn_dn.bmp";
            this.btnTemp.StrImgUp = "rndTempBtn_up.bmp";
            this.btnTemp.Click += new System.EventHandler(this.btnTemp_Click);
            // 
            // btnPres
            // 
            this.btnPres.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnPres.IsToggleButton = false;
            this.btnPres.Location = new System.Drawing.Point(92, 17);
            this.btnPres.Name = "btnPres";
            this.btnPres.Size = new System.Drawing.Size(32, 32);
            this.btnPres.StrImg2Dn = "";
            this.btnPres.StrImgDisabled = "rndPresBtn_dis.bmp";
            this.btnPres.StrImgDn = "rndPresBtn_dn.bmp";
            this.btnPres.StrImgUp = "rndPresBtn_up.bmp";
            this.btnPres.Click += new System.EventHandler(this.btnPres_Click);
            // 
            // btnCold
            // 
            this.btnCold.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnCold.Enabled = false;
            this.btnCold.IsToggleButton = false;
            this.btnCold.Location = new System.Drawing.Point(55, 86);
            this.btnCold.Name = "btnCold";
            this.btnCold.Size = new System.Drawing.Size(32, 32);
            this.btnCold.StrImgDisabled = "rndColdBtn_dis.bmp";
            this.btnCold.StrImgDn = "rndColdBtn_dn.bmp";
            this.btnCold.StrImgUp = "rndColdBtn_up.bmp";
            this.btnCold.Click += new System.EventHandler(this.btnCold_Click);
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(2, 19);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(34, 31);
            this.btnBack.StrImgDn = "backDown.bmp";
            this.btnBack.StrImgUp = "back.bmp";
            this.btnBack.Click += new System.EventHandler(this.btnBack_click);
            // 
            // btnAmbient
            // 
            this.btnAmbient.BtnText = "20 ° C";
            this.btnAmbient.BtnTextSize = 12;
            // In this layout the button is placed inside pnlCorrelation, next to btnColcFormula.
            this.btnAmbient.Location = new System.Drawing.Point(162, 207);
            this.btnAmbient.Name = "btnAmbient";
            this.btnAmbient.NoteCaption = "Cancel";
            this.btnAmbient.NoteText = "Cancel the input";
            this.btnAmbient.Size = new System.Drawing.Size(70, 27);
            this.btnAmbient.StrImgDn = "27_70";
            this.btnAmbient.StrImgUp = "27_70";
            this.btnAmbient.Visible = false;
            this.btnAmbient.Enabled = false;
            this.btnAmbient.Click += new System.EventHandler(this.btnAmbient_Click);
            // 
            // pnlCorrelation
            // 
            this.pnlCorrelation.Controls.Add(this.btnColcFormula);
            this.pnlCorrelation.Controls.Add(this.panel2);
            this.pnlCorrelation.Controls.Add(this.panTemp);
            this.pnlCorrelation.Controls.Add(this.panPres);
            this.pnlCorrelation.Controls.Add(this.btnAmbient);
            this.pnlCorrelation.Controls.Add(this.panCold);
            this.pnlCorrelation.Controls.Add(this.sliderTemp);
            this.pnlCorrelation.Controls.Add(this.sliderPres);
            this.pnlCorrelation.Controls.Add(this.sliderCold);
            this.pnlCorrelation.Controls.Add(this.label6);
            this.pnlCorrelation.Controls.Add(this.label5);
            this.pnlCorrelation.Controls.Add(this.label1);
            this.pnlCorrelation.Location = new System.Drawing.Point(1, 51);
            this.pnlCorrelation.Name = "pnlCorrelation";
            // Same size as pnlUnitConversion in this layout, so the converter covers the
            // calculator exactly when both share one location.
            this.pnlCorrelation.Size = new System.Drawing.Size(240, 269);
            // 
            // btnColcFormula
            // 
            this.btnColcFormula.BtnText = "Wet-Cold";
            this.btnColcFormula.BtnTextSize = 11;
            this.btnColcFormula.Location = new System.Drawing.Point(0, 206);
            this.btnColcFormula.Name = "btnColcFormula";
            this.btnColcFormula.NoteCaption = "Cancel";
            this.btnColcFormula.NoteText = "Cancel the input";
            this.btnColcFormula.Size = new System.Drawing.Size(86, 27);
            this.btnColcFormula.StrImgDisabled = "27_70";
            this.btnColcFormula.StrImgDn = "27_70";
            this.btnColcFormula.StrImgUp = "27_70";
            this.btnColcFormula.Click += new System.EventHandler(this.btnColcFormula_Click);
            // 
            // panel2
            // 
            this.panel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Controls.Add(this.btnTemp);
            this.panel2.Controls.Add(this.btnPres);
            this.panel2.Controls.Add(this.btnCold);
            this.panel2.Location = new System.Drawing.Point(44, 47);
            this.panel2.Name = "panel2";
            // panel2 is exactly pictureBox1's size here. Because pictureBox1 is added first, it
            // lies in front of the buttons until the constructor brings them forward.
            this.panel2.Size = new System.Drawing.Size(145, 145);
            // 
            // CorrelationCalculator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlUnitConversion);
            this.Controls.Add(this.pnlCorrelation);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnUnits);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.panel1);
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "CorrelationCalculator";
            this.Text = "Correlation Calculator";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.CorrelationCalculator_Activated);
            // Resize is not subscribed here, so CorrelationCalculator_Resize runs only with the
            // large layout.
            this.Deactivate += new System.EventHandler(this.CorrelationCalculator_Deactivate);
            this.panel1.ResumeLayout(false);
            this.panPres.ResumeLayout(false);
            this.panCold.ResumeLayout(false);
            this.panTemp.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.pnlUnitConversion.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.pnlCorrelation.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Neither layout method assigns this container; Dispose checks it for null before using
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ButtonWImgBg btnBack;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Temperature slider, read and written inverted with LargeChange subtracted.
        /// </summary>
        private System.Windows.Forms.VScrollBar sliderTemp;
        /// <summary>
        /// Pressure slider, read and written as 255 minus the raw pressure.
        /// </summary>
        private System.Windows.Forms.VScrollBar sliderPres;
        private ButtonWImgBg btnTemp;
        private ButtonWImgBg btnPres;
        private ButtonWImgBg btnCold;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private ButtonWImgBg btnUnits;
        private ButtonWImgBg btnExit;
        /// <summary>
        /// The only horizontal slider; its position equals the raw cold pressure directly.
        /// </summary>
        private System.Windows.Forms.HScrollBar sliderCold;
        private System.Windows.Forms.Panel panCold;
        private System.Windows.Forms.Label lblCold;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panTemp;
        private System.Windows.Forms.Label lblTemp;
        private System.Windows.Forms.Panel panPres;
        private System.Windows.Forms.Label lblPres;
        private System.Windows.Forms.Panel pnlUnitConversion;
        /// <summary>
        /// Shared by the three converter modes; each mode button rewrites its range and position.
        /// </summary>
        private System.Windows.Forms.VScrollBar unitsSlider;
        private ButtonWImgBg btnUnitMeasure;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label txtImperial;
        private System.Windows.Forms.Label lblHigh;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label txtMetric;
        private System.Windows.Forms.Label lblLow;
        private ButtonWImgBg btnUnitTemp;
        private ButtonWImgBg btnUnitPress;
        private ButtonWImgBg btnViewUnitConversion;
        private ButtonWImgBg btnViewCorrCalc;
        /// <summary>
        /// A PPCToolTipButton rather than a ButtonWImgBg; its BtnText is read and written by
        /// btnAmbient_Click.
        /// </summary>
        private PPCToolTipButton btnAmbient;
        private System.Windows.Forms.Panel pnlCorrelation;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Its BtnText shows the current formula name and is rewritten by btnColcFormula_Click.
        /// </summary>
        private PPCToolTipButton btnColcFormula;

        #endregion

    }


}
