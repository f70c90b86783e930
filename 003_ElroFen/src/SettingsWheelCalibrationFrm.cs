/*
 * Builds a modal form for editing the pressure and temperature alert limits of one or more wheel
 * positions, which the caller passes as a comma-separated string such as "3" or "1,2,5". The
 * constructor picks one of two layouts by screen height, then populateFields loads the unit's
 * bounds and the first listed wheel's limits into two PTSlider controls, and finally the label and
 * the manual-entry context menu are filled in. The user drags handles or types values through the
 * menu, whose handlers all route through doManualEntry. On OK, btnApply_Click writes the slider
 * limits back into MainFrm.m_unitProps.WheelInfo for every listed position. The result is reported
 * only through DialogResult: Retry, Abort, Yes or OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using BelmeLor.Controls;
using BelmeLor.Coms.Command;

namespace ElroFen
{
    /// <summary>
    /// Shown modally by its caller, which tells the outcome apart by DialogResult: Retry when setup
    /// threw, Abort when the screen check on Load fails, Yes after OK has written the limits, and
    /// OK after Cancel with nothing written.
    /// </summary>
    public class SettingsWheelCalibrationFrm : BelmeLor.TSForm
    {
        /// <summary>
        /// The split position strings, kept because btnApply_Click parses them again to find each
        /// wheel it writes to.
        /// </summary>
        private string[] strWPosns;
        private string positions;
        /// <summary>
        /// Parsed 1-based wheel positions; only the first entry is read, to pick which wheel's
        /// current limits the sliders start from.
        /// </summary>
        private int[] WPosns;
        /// <summary>
        /// Set in populateFields when the protocol value is below 8192 and read in btnApply_Click
        /// to decide whether every wheel's level-2 limits are recomputed from offsets.
        /// </summary>
        private bool isAllOffsetsLinked = false;
        private bool isManualToggled = false;

        /// <summary>
        /// The first listed wheel's record; its hpa/lpa/hta fields seed the sliders, and in linked
        /// mode btnApply_Click takes the level-2 offsets from it.
        /// </summary>
        private BelmeLor.Coms.Command.GetWPMegaRsp.WPData wheelData;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblPress;
        private System.Windows.Forms.Label lblTemp;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblPosns;
        private System.Windows.Forms.Panel pnlOuter;
        private System.Windows.Forms.Panel pnlInner;
        private BelmeLor.Controls.PPCToolTipButton btnNo;
        private BelmeLor.Controls.PPCToolTipButton btnApply;
        private BelmeLor.Controls.PTSlider tempSlider1;
        private BelmeLor.Controls.PTSlider pressSlider1;
        private ElroFen.Controls.ButtonWImgBg btnManualEntry;
        private System.Windows.Forms.ContextMenu mnuContext;
        private BelmeLor.Controls.PPCToolTipButton btnManual;

        /// <summary>
        /// in_positions must be a non-empty comma-separated list of 1-based wheel numbers; anything
        /// populateFields cannot parse or index ends with DialogResult Retry rather than an
        /// exception.
        /// </summary>
        public SettingsWheelCalibrationFrm(string in_positions)
        {
            positions = in_positions;
            // Screens 640 pixels tall or shorter get the shorter layout (318-pixel outer panel);
            // taller ones, such as 800, get the 398-pixel one. Both build the same set of
            // controls, so the code below works with either.
            if (Screen.PrimaryScreen.Bounds.Height < 641)
            {
                this.InitializeComponent320();
            }
            else
            {
                this.InitializeComponent800();
            }           
            // Must run after a layout method, because it writes into the labels and sliders those
            // methods create.
            populateFields();

            // Up to seven characters, such as "1,2,3,4", reads as a single position; longer lists
            // get the wheel prefix.
            if (positions.Length < 8)
            {
                lblPosns.Text = "Pos. #" + positions;
            }
            else
            {
                // Strings of 21 or fewer characters are shown whole. "1,2,3,4,5,6,7,8,9,10,11" has
                // 23 characters, so it is cut to its first 20, "1,2,3,4,5,6,7,8,9,10", plus "..".
                lblPosns.Text = "Wh #" + (positions.Length > 21 ? positions.Substring(0,20) + ".." : positions);
            }
            
            // The menu is built in a fixed order, and the handlers below depend on these indices:
            // 0 and 1 are the pressure maxima, 2 and 5 are separators, 3 and 4 the pressure
            // minima, 6 and 7 the temperature maxima.
            this.mnuContext.MenuItems.Add(new MenuItem());
            this.mnuContext.MenuItems[0].Text = "Pressure Max L2";
            this.mnuContext.MenuItems.Add(new MenuItem());
            this.mnuContext.MenuItems[1].Text = "Pressure Max L1";
            this.mnuContext.MenuItems.Add(new MenuItem());
            this.mnuContext.MenuItems[2].Text = "-";

            this.mnuContext.MenuItems.Add(new MenuItem());
            this.mnuContext.MenuItems[3].Text = "Pressure Min L1";
            this.mnuContext.MenuItems.Add(new MenuItem());
            this.mnuContext.MenuItems[4].Text = "Pressure Min L2";
            this.mnuContext.MenuItems.Add(new MenuItem());
            this.mnuContext.MenuItems[5].Text = "-";


            this.mnuContext.MenuItems.Add(new MenuItem());
            this.mnuContext.MenuItems[6].Text = "Temperature Max L1";
            this.mnuContext.MenuItems.Add(new MenuItem());
            this.mnuContext.MenuItems[7].Text = "Temperature Max L2";

            // The separators at indices 2 and 5 get no handler; each wired item opens its own
            // input dialog and passes its doManualEntry option from 0 to 5 in menu order.
            this.mnuContext.MenuItems[0].Click += new EventHandler(mnuMenuItem0_Click);
            this.mnuContext.MenuItems[1].Click += new EventHandler(mnuMenuItem1_Click);
            this.mnuContext.MenuItems[3].Click += new EventHandler(mnuMenuItem3_Click);
            this.mnuContext.MenuItems[4].Click += new EventHandler(mnuMenuItem4_Click);
            this.mnuContext.MenuItems[6].Click += new EventHandler(mnuMenuItem6_Click);
            this.mnuContext.MenuItems[7].Click += new EventHandler(mnuMenuItem7_Click);
        }

        /// <summary>
        /// Reads the unit-wide bounds from MainFrm.m_unitProps and the first listed wheel's limits,
        /// then configures both sliders. Any exception in here, from a bad number, a position of 0
        /// or one past the wheel table, leaves the sliders partly set and records Retry.
        /// </summary>
        private void populateFields()
        {
            int i = 0;
            // "1,2,5" yields three strings; an empty element, as in "1,,2", makes int.Parse throw
            // and lands in the catch below.
            strWPosns = this.positions.Split(',');
            try
            {
                WPosns = new int[strWPosns.Length];

                for (i = 0; i < strWPosns.Length; i++)
                {
                    // i is declared outside the loop, so after a parse failure it still holds the
                    // index of the failing entry.
                    WPosns[i] = int.Parse(strWPosns[i]);
                }
                
                // Protocol values below 8192 take the offset-linked model, where level 2 is a
                // fixed distance from level 1; 8192 and above give each handle its own band.
                if (MainFrm.m_unitProps.Protocol.Value < 8192)
                {
                    isAllOffsetsLinked = true;
                }
                // Positions are 1-based while WheelInfo is 0-based, so position 3 reads
                // WheelInfo[2].
                wheelData = MainFrm.m_unitProps.WheelInfo[WPosns[0]-1];
                
                // The unit suffixes follow the global settings at the moment the form is built;
                // the slider units set further down come from the same two flags.
                lblPress.Text = "Pressure Alerts " + (BelmeLor.TSSettings.Instance.IsKPA? "(kPa)" : "(PSI)");
                lblTemp.Text = "Temp. Alerts " + (BelmeLor.TSSettings.Instance.IsCelsius ? "(C)" : "(F)");

                // set up all boundaries
                pressSlider1.resizeConstant = this.pnlOuter.Width / 220;
                // The layouts are drawn for a 240-wide screen and the system scales them to its
                // dots per inch, so the 238-wide outer panel gives the scale: 1, or 2 at twice
                // the dots. The form's own width would overstate it where nothing scales (a
                // 96-dpi desktop).
                tempSlider1.resizeConstant = this.pnlOuter.Width / 220;
                
                // Linked model: the outer range is widened on both ends by the largest pressure
                // offset. With wheelMinHPA 40, wheelMaxHPA 100 and an offset of 10, the bar runs
                // from 30 to 110.
                if (MainFrm.m_unitProps.Protocol.Value < 8192)
                {
                    // set the Slider outer boundaries (including offsets)
                    pressSlider1.ValMin = MainFrm.m_unitProps.wheelMinHPA.Value - MainFrm.m_unitProps.wheelMaxPressOffset.Value;
                    pressSlider1.ValMax = MainFrm.m_unitProps.wheelMaxHPA.Value + MainFrm.m_unitProps.wheelMaxPressOffset.Value;
                    // set up the boundaries of each limit
                    pressSlider1.LimitHighLowest = MainFrm.m_unitProps.wheelMinHPA.Value;
                    // The high limit cannot go below wheelMinHPA, the low limit cannot go above
                    // wheelMaxLPA, and the offset stays between the min and max pressure offsets.
                    pressSlider1.LimitLowHighest = MainFrm.m_unitProps.wheelMaxLPA.Value;
                    pressSlider1.OffsetHighest = MainFrm.m_unitProps.wheelMaxPressOffset.Value;
                    pressSlider1.OffsetLowest = MainFrm.m_unitProps.wheelMinPressOffset.Value;
                    // Linked and offset mode make the slider move each level-2 handle with its
                    // level-1 handle instead of independently.
                    pressSlider1.PressureOffsetLinked = true;
                    pressSlider1.UseOffset = true;
                    // Runs only after every bound above is set and before the wheel's own limits
                    // are loaded further down.
                    pressSlider1.initializeVariables();
                }
                else
                {
                    // set the Slider outer boundaries
                    pressSlider1.ValMin = MainFrm.m_unitProps.wheelMinLPA2.Value;
                    pressSlider1.ValMax = MainFrm.m_unitProps.wheelMaxHPA2.Value;
                    // set up the boundaries of each limit
                    pressSlider1.LimitHiL1Max = MainFrm.m_unitProps.wheelMaxHPA.Value;
                    // Per-handle model: each of the four handles gets its own band. The level-1
                    // handles share the range from wheelMinLPA to wheelMaxHPA; high level 2 may
                    // reach wheelMaxHPA2 and low level 2 may reach down to wheelMinLPA2.
                    pressSlider1.LimitHiL1Min = MainFrm.m_unitProps.wheelMinLPA.Value;
                    pressSlider1.LimitHiL2Max = MainFrm.m_unitProps.wheelMaxHPA2.Value;
                    pressSlider1.LimitHiL2Min = MainFrm.m_unitProps.wheelMinLPA.Value;
                    pressSlider1.LimitLoL1Max= MainFrm.m_unitProps.wheelMaxHPA.Value;
                    pressSlider1.LimitLoL1Min= MainFrm.m_unitProps.wheelMinLPA.Value;
                    pressSlider1.LimitLoL2Max= MainFrm.m_unitProps.wheelMaxHPA.Value;
                    pressSlider1.LimitLoL2Min= MainFrm.m_unitProps.wheelMinLPA2.Value;
                    // The least distance allowed between the low and high handles comes from the
                    // unit here, replacing the value of 2 the layout methods set at design time.
                    pressSlider1.LoHiMinDiff= MainFrm.m_unitProps.wheelMinHiLoPressDiff.Value;
                    pressSlider1.UseOffset = false;
                    pressSlider1.initializeVariables();
                }
                
                // These are assigned after initializeVariables, so they are placed on a slider
                // whose range is already set; assigning them first would let the bound setup work
                // on stale positions.
                pressSlider1.LimitHigh2 = wheelData.hpa2;
                pressSlider1.LimitHigh = wheelData.hpa1;
                pressSlider1.LimitLow = wheelData.lpa1;
                pressSlider1.LimitLow2 = wheelData.lpa2;


                // The unit flag picks the display unit only; the limits themselves stay in the raw
                // integer form stored in WheelInfo.
                pressSlider1.SMode = PTSlider.SliderMode.PTSLIDER_PRESSURE;
                pressSlider1.SUnits = BelmeLor.TSSettings.Instance.IsKPA ? PTSlider.SliderUnits.PTSLIDER_KPA_C : PTSlider.SliderUnits.PTSLIDER_PSI_F;

                // The mode is set before initializeVariables, which lays the bar out for it.
                tempSlider1.SMode = PTSlider.SliderMode.PTSLIDER_TEMPERATURE;

                // Linked temperature model: only the high handle's floor and the offset range are
                // set, with the top of the bar raised by the largest temperature offset.
                if (MainFrm.m_unitProps.Protocol.Value < 8192)
                {
                    tempSlider1.LimitHighLowest = MainFrm.m_unitProps.wheelMinHTA.Value;
                    tempSlider1.OffsetLowest = MainFrm.m_unitProps.wheelMinTempOffset.Value;
                    tempSlider1.OffsetHighest = MainFrm.m_unitProps.wheelMaxTempOffset.Value;

                    tempSlider1.ValMin = MainFrm.m_unitProps.wheelMinHTA.Value;
                    // With wheelMinHTA 50, wheelMaxHTA 120 and a maximum offset of 20, the bar
                    // runs from 50 to 140.
                    tempSlider1.ValMax = MainFrm.m_unitProps.wheelMaxHTA.Value + MainFrm.m_unitProps.wheelMaxTempOffset.Value;

                    tempSlider1.initializeVariables();
                }
                else
                {
                    // Per-handle temperature model: the bar spans wheelMinHTA up to wheelMaxHTA2.
                    tempSlider1.ValMin = MainFrm.m_unitProps.wheelMinHTA.Value;
                    tempSlider1.ValMax = MainFrm.m_unitProps.wheelMaxHTA2.Value;
                    // set up the boundaries of each limit
                    tempSlider1.LimitHiL1Max = MainFrm.m_unitProps.wheelMaxHTA.Value;
                    tempSlider1.LimitHiL1Min = MainFrm.m_unitProps.wheelMinHTA.Value;
                    tempSlider1.LimitHiL2Max = MainFrm.m_unitProps.wheelMaxHTA2.Value;
                    tempSlider1.LimitHiL2Min = MainFrm.m_unitProps.wheelMinHTA2.Value;
                    // All four low-side bounds are pinned to wheelMinHTA, so the temperature
                    // slider has no usable low band here; only the two high limits are ever loaded
                    // or written.
                    tempSlider1.LimitLoL1Max = MainFrm.m_unitProps.wheelMinHTA.Value;
                    tempSlider1.LimitLoL1Min = MainFrm.m_unitProps.wheelMinHTA.Value;
                    tempSlider1.LimitLoL2Max = MainFrm.m_unitProps.wheelMinHTA.Value;
                    tempSlider1.LimitLoL2Min = MainFrm.m_unitProps.wheelMinHTA.Value;
                    // Zero lets the temperature handles sit on the same value.
                    tempSlider1.LoHiMinDiff = 0;
                    tempSlider1.UseOffset = false;

                    tempSlider1.initializeVariables();
                }


                // Only the two high temperature limits exist per wheel, matching btnApply_Click,
                // which writes back only hta1 and hta2.
                tempSlider1.LimitHigh2 = wheelData.hta2;
                tempSlider1.LimitHigh = wheelData.hta1;

                // The Celsius flag maps onto the same metric enum value used for kPa, since the
                // enum pairs the two metric units and the two imperial ones.
                tempSlider1.SUnits = BelmeLor.TSSettings.Instance.IsCelsius ? PTSlider.SliderUnits.PTSLIDER_KPA_C : PTSlider.SliderUnits.PTSLIDER_PSI_F;
                
            }
            catch(Exception)
            {
                // Any failure above, such as a parse error or a position outside WheelInfo, ends
                // up here; the form is still created and the caller sees Retry.
                this.DialogResult = DialogResult.Retry;
            }
        }

        /// <summary>
        /// If verifyIfProtected returns false the form records Abort; the screen is identified to
        /// it by WHEEL_PT_ALERTS.
        /// </summary>
        private void SettingsWheelCalibrationFrm_Load(object sender, EventArgs e)
        {
            if (!ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.WHEEL_PT_ALERTS))
            {
                this.DialogResult = DialogResult.Abort;
            }
        }

        /// <summary>
        /// Copies the four pressure limits and two temperature limits from the sliders into each
        /// listed wheel, flags each as changed, and in linked mode recomputes the level-2 limits of
        /// every wheel.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            int offset, offset2;

            // The same slider values go to every listed position, so editing "1,2,5" gives those
            // three wheels identical limits.
            for (int i = 0; i < strWPosns.Length; i++)
            {
                // Each position is parsed again from the string kept in strWPosns; position 5
                // writes WheelInfo[4].
                MainFrm.m_unitProps.WheelInfo[int.Parse(strWPosns[i]) - 1].hta1 = tempSlider1.LimitHigh;
                MainFrm.m_unitProps.WheelInfo[int.Parse(strWPosns[i]) - 1].hta2 = tempSlider1.LimitHigh2;

                MainFrm.m_unitProps.WheelInfo[int.Parse(strWPosns[i]) - 1].lpa1 = pressSlider1.LimitLow;
                MainFrm.m_unitProps.WheelInfo[int.Parse(strWPosns[i]) - 1].lpa2 = pressSlider1.LimitLow2;
                MainFrm.m_unitProps.WheelInfo[int.Parse(strWPosns[i]) - 1].hpa1 = pressSlider1.LimitHigh;
                MainFrm.m_unitProps.WheelInfo[int.Parse(strWPosns[i]) - 1].hpa2 = pressSlider1.LimitHigh2;
                // AlertChanged is only set here, never cleared; whatever reads WheelInfo later
                // uses it to find the wheels this form changed.
                MainFrm.m_unitProps.WheelInfo[int.Parse(strWPosns[i]) - 1].AlertChanged = true;
            }

            // In linked mode the change reaches every wheel in WheelInfo, not just the listed
            // ones.
            if (isAllOffsetsLinked)
            {
                // loop through all wheels
                // find the offset value, the higher of the 2 is the difference added or subtracted
                offset = wheelData.hpa2 - wheelData.hpa1;
                offset2 = wheelData.hta2 - wheelData.hta1;

                // Each wheel keeps its own level-1 values, and level 2 is placed at the shared
                // distance from them. With offset 10, a wheel with hpa1 55 gets hpa2 65 unless
                // wheelMaxHPA is lower, in which case it gets wheelMaxHPA.
                for (int i = 0; i < MainFrm.m_unitProps.WheelInfo.Length; i++)
                {
                    // set the wheel hpa2 to the same as the hpa1
                    // but adjust the hpa2 with the offset
                    MainFrm.m_unitProps.WheelInfo[i].hpa2 = Math.Min(MainFrm.m_unitProps.WheelInfo[i].hpa1 + offset, MainFrm.m_unitProps.wheelMaxHPA.Value);
                    // The same pressure offset is applied downwards: lpa1 30 with offset 10 gives
                    // lpa2 20, raised to wheelMinLPA if that is higher.
                    MainFrm.m_unitProps.WheelInfo[i].lpa2 = Math.Max(MainFrm.m_unitProps.WheelInfo[i].lpa1 - offset, MainFrm.m_unitProps.wheelMinLPA.Value);

                    // Temperature uses its own offset, capped at wheelMaxHTA; there is no low
                    // temperature limit to adjust.
                    MainFrm.m_unitProps.WheelInfo[i].hta2 = Math.Min(MainFrm.m_unitProps.WheelInfo[i].hta1 + offset2, MainFrm.m_unitProps.wheelMaxHTA.Value);
                }
            }

            BelmeLor.Fullscreen.DontDeactivate = true; // preventing the unit from accidentally deactivating the mainfrm
            // Yes is the only result that means limits were written; callers should not treat OK
            // as success.
            this.DialogResult = DialogResult.Yes;
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.DontDeactivate = true; // preventing the unit from accidentally deactivating the mainfrm
            // Cancel writes nothing and returns OK, which differs from the Yes that Apply returns.
            this.DialogResult = DialogResult.OK;
        }


        /// <summary>
        /// Moves one slider handle to a raw value through adjustSliderFromOutside. Options 0 to 3
        /// are the pressure handles HIGH2, HIGH1, LOW1 and LOW2, and options 4 and 5 are the
        /// temperature handles HIGH1 and HIGH2. Non-metric pressure values get 1 added, metric ones
        /// nothing; temperature gets 1 added when metric and 4 otherwise. Any other option does
        /// nothing.
        /// </summary>
        private void doManualEntry(int mnuOption, int value, Boolean metric)
        {
            switch (mnuOption)
            {
                case 0:
                    // For example, 300 typed in kPa becomes 300 / 6 = 50 in the handler, and 50 +
                    // 0 = 50 reaches the HIGH2 handle.
                    pressSlider1.adjustSliderFromOutside(PTSlider.SliderHandleDragged.HIGH2, value + (metric ? 0 : 1));
                    break;
                case 1:
                    pressSlider1.adjustSliderFromOutside(PTSlider.SliderHandleDragged.HIGH1, value + (metric ? 0 : 1));
                    break;
                case 2:
                    pressSlider1.adjustSliderFromOutside(PTSlider.SliderHandleDragged.LOW1, value + (metric ? 0 : 1));
                    break;
                case 3:
                    pressSlider1.adjustSliderFromOutside(PTSlider.SliderHandleDragged.LOW2, value + (metric ? 0 : 1));
                    break;
                case 4:
                    // For example, if DEGCToByte returns 70, the handle receives 71; in
                    // Fahrenheit, a converted 70 becomes 74.
                    tempSlider1.adjustSliderFromOutside(PTSlider.SliderHandleDragged.HIGH1, value + (metric ? 1 : 4));
                    break;
                case 5:
                    tempSlider1.adjustSliderFromOutside(PTSlider.SliderHandleDragged.HIGH2, value + (metric ? 1 : 4));
                    break;
            }
        }

        private void btnManual_Click(object sender, EventArgs e)
        {
            // The menu opens at the button's right edge, 37 pixels above its top, which is one
            // button height in both layouts.
            this.mnuContext.Show(this.btnManual, new Point(this.btnManual.Width, -37));
        }

        /// <summary>
        /// Maximum level-2 pressure: the dialog gets a title with the current unit, a length of 4,
        /// the pressure restriction, the metric flag, the bounds converted to the display unit, and
        /// the handle's current raw value as text.
        /// </summary>
        private void mnuMenuItem0_Click(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.openingNewForm = true;
            ElroFen.Dialogs.TextInputDialog tid = new ElroFen.Dialogs.TextInputDialog(
                "L2 Max Pressure " + (BelmeLor.TSSettings.Instance.IsKPA ? "kPa" : "PSI"),
                4,
                 ElroFen.Dialogs.Restriction_mode.PRESSURE_1BIT6KPA,
                BelmeLor.TSSettings.Instance.IsKPA,
                 BelmeLor.TSSettings.Instance.IsKPA ? (int)BelmeLor.DataConv.intToKPA(pressSlider1.LimitLoL2Min) : (int)BelmeLor.DataConv.intToPSI(pressSlider1.LimitLoL2Min),
                BelmeLor.TSSettings.Instance.IsKPA ? (int)BelmeLor.DataConv.intToKPA(pressSlider1.LimitHiL2Max) : (int)BelmeLor.DataConv.intToPSI(pressSlider1.LimitHiL2Max),
                pressSlider1.LimitHigh2.ToString());
            if (tid.ShowDialog(this) == DialogResult.Yes)
            {
                // Only Yes applies the entry. kPa text is divided by 6 with integer division, so
                // 305 also gives 50; PSI text goes through DataConv.PSIToInt. doManualEntry then
                // adds its own unit correction.
                doManualEntry(0, BelmeLor.TSSettings.Instance.IsKPA ? int.Parse(tid.returnText) / 6 : BelmeLor.DataConv.PSIToInt(int.Parse(tid.returnText)), BelmeLor.TSSettings.Instance.IsKPA);
            }
        }

        /// <summary>
        /// Maximum level-1 pressure: the same dialog and bounds as the level-2 maximum, starting
        /// from LimitHigh and feeding option 1, the HIGH1 handle.
        /// </summary>
        private void mnuMenuItem1_Click(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.openingNewForm = true;
            ElroFen.Dialogs.TextInputDialog tid = new ElroFen.Dialogs.TextInputDialog(
                "L1 Max Pressure " + (BelmeLor.TSSettings.Instance.IsKPA ? "kPa" : "PSI"),
                4,
                 ElroFen.Dialogs.Restriction_mode.PRESSURE_1BIT6KPA,
                BelmeLor.TSSettings.Instance.IsKPA,
                 BelmeLor.TSSettings.Instance.IsKPA ? (int)BelmeLor.DataConv.intToKPA(pressSlider1.LimitLoL2Min) : (int)BelmeLor.DataConv.intToPSI(pressSlider1.LimitLoL2Min),
                BelmeLor.TSSettings.Instance.IsKPA ? (int)BelmeLor.DataConv.intToKPA(pressSlider1.LimitHiL2Max) : (int)BelmeLor.DataConv.intToPSI(pressSlider1.LimitHiL2Max),
                pressSlider1.LimitHigh.ToString());
            if (tid.ShowDialog(this) == DialogResult.Yes)
            {
                doManualEntry(1, BelmeLor.TSSettings.Instance.IsKPA ? int.Parse(tid.returnText) / 6 : BelmeLor.DataConv.PSIToInt(int.Parse(tid.returnText)), BelmeLor.TSSettings.Instance.IsKPA);
            }
        }

        /// <summary>
        /// Menu index 3, minimum level-1 pressure: same bounds as the other pressure entries,
        /// starting from LimitLow and feeding option 2, the LOW1 handle.
        /// </summary>
        private void mnuMenuItem3_Click(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.openingNewForm = true;
            ElroFen.Dialogs.TextInputDialog tid = new ElroFen.Dialogs.TextInputDialog(
                "L1 Min Pressure " + (BelmeLor.TSSettings.Instance.IsKPA ? "kPa" : "PSI"),
                4,
                 ElroFen.Dialogs.Restriction_mode.PRESSURE_1BIT6KPA,
                BelmeLor.TSSettings.Instance.IsKPA,
                 BelmeLor.TSSettings.Instance.IsKPA ? (int)BelmeLor.DataConv.intToKPA(pressSlider1.LimitLoL2Min) : (int)BelmeLor.DataConv.intToPSI(pressSlider1.LimitLoL2Min),
                BelmeLor.TSSettings.Instance.IsKPA ? (int)BelmeLor.DataConv.intToKPA(pressSlider1.LimitHiL2Max) : (int)BelmeLor.DataConv.intToPSI(pressSlider1.LimitHiL2Max),
                pressSlider1.LimitLow.ToString());
            if (tid.ShowDialog(this) == DialogResult.Yes)
            {
                doManualEntry(2, BelmeLor.TSSettings.Instance.IsKPA ? int.Parse(tid.returnText) / 6 : BelmeLor.DataConv.PSIToInt(int.Parse(tid.returnText)), BelmeLor.TSSettings.Instance.IsKPA);
            }
        }

        /// <summary>
        /// Menu index 4, minimum level-2 pressure: starts from LimitLow2 and feeds option 3, the
        /// LOW2 handle.
        /// </summary>
        private void mnuMenuItem4_Click(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.openingNewForm = true;
            ElroFen.Dialogs.TextInputDialog tid = new ElroFen.Dialogs.TextInputDialog(
                "L2 Min Pressure " + (BelmeLor.TSSettings.Instance.IsKPA ? "kPa" : "PSI"),
                4,
                 ElroFen.Dialogs.Restriction_mode.PRESSURE_1BIT6KPA,
                BelmeLor.TSSettings.Instance.IsKPA,
                 BelmeLor.TSSettings.Instance.IsKPA ? (int)BelmeLor.DataConv.intToKPA(pressSlider1.LimitLoL2Min) : (int)BelmeLor.DataConv.intToPSI(pressSlider1.LimitLoL2Min),
                BelmeLor.TSSettings.Instance.IsKPA ? (int)BelmeLor.DataConv.intToKPA(pressSlider1.LimitHiL2Max) : (int)BelmeLor.DataConv.intToPSI(pressSlider1.LimitHiL2Max),
                pressSlider1.LimitLow2.ToString());
            if (tid.ShowDialog(this) == DialogResult.Yes)
            {
                doManualEntry(3, BelmeLor.TSSettings.Instance.IsKPA ? int.Parse(tid.returnText) / 6 : BelmeLor.DataConv.PSIToInt(int.Parse(tid.returnText)), BelmeLor.TSSettings.Instance.IsKPA);
            }
        }

        /// <summary>
        /// Menu index 6, maximum level-1 temperature: uses a length of 3, the temperature
        /// restriction and the Celsius flag, with bounds converted through intToDEGC or intToDEGF.
        /// </summary>
        private void mnuMenuItem6_Click(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.openingNewForm = true;
            ElroFen.Dialogs.TextInputDialog tid = new ElroFen.Dialogs.TextInputDialog(
                "L1 Max Temperature " + (BelmeLor.TSSettings.Instance.IsCelsius ? "C" : "F"),
                3,
                 ElroFen.Dialogs.Restriction_mode.TEMPERATURE,
                BelmeLor.TSSettings.Instance.IsCelsius,
                 BelmeLor.TSSettings.Instance.IsCelsius ? (int)BelmeLor.DataConv.intToDEGC(tempSlider1.LimitLoL2Min) : (int)BelmeLor.DataConv.intToDEGF(tempSlider1.LimitLoL2Min),
                BelmeLor.TSSettings.Instance.IsCelsius ? (int)BelmeLor.DataConv.intToDEGC(tempSlider1.LimitHiL2Max) : (int)BelmeLor.DataConv.intToDEGF(tempSlider1.LimitHiL2Max),
                tempSlider1.LimitHigh.ToString());
            if (tid.ShowDialog(this) == DialogResult.Yes)
            {
                // The typed degrees go through DEGCToByte or DEGFToByte before doManualEntry adds
                // 1 or 4 and moves the HIGH1 handle.
                doManualEntry(4, BelmeLor.TSSettings.Instance.IsCelsius ? BelmeLor.DataConv.DEGCToByte(int.Parse(tid.returnText)) : BelmeLor.DataConv.DEGFToByte(int.Parse(tid.returnText)), BelmeLor.TSSettings.Instance.IsCelsius);
            }
        }

        /// <summary>
        /// Menu index 7, maximum level-2 temperature: same as index 6 but starts from LimitHigh2
        /// and feeds option 5, the HIGH2 handle.
        /// </summary>
        private void mnuMenuItem7_Click(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.openingNewForm = true;
            ElroFen.Dialogs.TextInputDialog tid = new ElroFen.Dialogs.TextInputDialog(
                "L2 Max Temperature " + (BelmeLor.TSSettings.Instance.IsCelsius ? "C" : "F"),
                3,
                 ElroFen.Dialogs.Restriction_mode.TEMPERATURE, 
                BelmeLor.TSSettings.Instance.IsCelsius,
                 BelmeLor.TSSettings.Instance.IsCelsius ? (int)BelmeLor.DataConv.intToDEGC(tempSlider1.LimitLoL2Min) : (int)BelmeLor.DataConv.intToDEGF(tempSlider1.LimitLoL2Min),
                BelmeLor.TSSettings.Instance.IsCelsius ? (int)BelmeLor.DataConv.intToDEGC(tempSlider1.LimitHiL2Max) : (int)BelmeLor.DataConv.intToDEGF(tempSlider1.LimitHiL2Max),
                tempSlider1.LimitHigh2.ToString());
            if (tid.ShowDialog(this) == DialogResult.Yes)
            {
                doManualEntry(5, BelmeLor.TSSettings.Instance.IsCelsius ? BelmeLor.DataConv.DEGCToByte(int.Parse(tid.returnText)) : BelmeLor.DataConv.DEGFToByte(int.Parse(tid.returnText)), BelmeLor.TSSettings.Instance.IsCelsius);
            }
        }

        /// <summary>
        /// Wired only by the taller layout; each resize asks MobileUtils to keep the screen in
        /// portrait.
        /// </summary>
        private void SettingsWheelCalibrationFrm_Resize(object sender, EventArgs e)
        {
            BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.PORTRAIT);
        }

        /// <summary>
        /// components stays null in this form, so this only passes disposal on to the base form,
        /// which disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Taller layout: the outer panel is 238 by 398, the sliders are 289 high and the buttons
        /// sit at y 330. It also attaches the Load and Resize handlers.
        /// </summary>
        private void InitializeComponent800()
        {
            this.lblPress = new System.Windows.Forms.Label();
            this.lblTemp = new System.Windows.Forms.Label();
            this.lblPosns = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlOuter = new System.Windows.Forms.Panel();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.btnManual = new BelmeLor.Controls.PPCToolTipButton();
            this.pressSlider1 = new BelmeLor.Controls.PTSlider();
            this.tempSlider1 = new BelmeLor.Controls.PTSlider();
            this.btnNo = new BelmeLor.Controls.PPCToolTipButton();
            this.btnApply = new BelmeLor.Controls.PPCToolTipButton();
            // The menu is created empty; the constructor adds its items after this method returns.
            this.mnuContext = new System.Windows.Forms.ContextMenu();
            this.btnManualEntry = new ElroFen.Controls.ButtonWImgBg();
            // Layout is suspended while controls are added and sized, and resumed at the end
            // without forcing an immediate layout pass.
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPress
            // 
            this.lblPress.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
            this.lblPress.Location = new System.Drawing.Point(3, 10);
            this.lblPress.Name = "lblPress";
            this.lblPress.Size = new System.Drawing.Size(139, 14);
            this.lblPress.Text = "Pressure Alerts (kPa)";
            // 
            // lblTemp
            // 
            this.lblTemp.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
            this.lblTemp.Location = new System.Drawing.Point(140, 11);
            this.lblTemp.Name = "lblTemp";
            this.lblTemp.Size = new System.Drawing.Size(86, 14);
            this.lblTemp.Tag = "";
            this.lblTemp.Text = "Temp. Alerts (C)";
            // 
            // lblPosns
            // 
            this.lblPosns.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblPosns.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblPosns.Location = new System.Drawing.Point(84, 2);
            this.lblPosns.Name = "lblPosns";
            this.lblPosns.Size = new System.Drawing.Size(151, 15);
            this.lblPosns.Text = "Wh #1,2,3,4,5,6,7,8..";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label7.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.label7.Location = new System.Drawing.Point(145, 1);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(55, 19);
            this.label7.Text = "W";
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.label2.Location = new System.Drawing.Point(6, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(168, 19);
            this.label2.Text = "Alert Levels:";
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.lblPosns);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Controls.Add(this.label2);
            this.pnlOuter.Controls.Add(this.label7);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            // This 238-pixel width is what populateFields divides by 220 to get the slider resize
            // constant.
            this.pnlOuter.Size = new System.Drawing.Size(238, 398);
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlInner.Controls.Add(this.btnManual);
            this.pnlInner.Controls.Add(this.pressSlider1);
            this.pnlInner.Controls.Add(this.tempSlider1);
            this.pnlInner.Controls.Add(this.btnNo);
            this.pnlInner.Controls.Add(this.btnApply);
            this.pnlInner.Controls.Add(this.lblPress);
            this.pnlInner.Controls.Add(this.lblTemp);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            // Anchored top, bottom and left, so the inner panel and the sliders grow with the
            // outer panel's height while the bottom-anchored buttons follow the lower edge.
            this.pnlInner.Size = new System.Drawing.Size(232, 375);
            // 
            // btnManual
            // 
            this.btnManual.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnManual.BtnText = "Manual";
            this.btnManual.BtnTextSize = 12;
            this.btnManual.Location = new System.Drawing.Point(8, 330);
            this.btnManual.Name = "btnManual";
            this.btnManual.NoteCaption = "aaa";
            this.btnManual.NoteText = "aaaa";
            this.btnManual.Size = new System.Drawing.Size(70, 37);
            this.btnManual.StrImgDn = "37_70";
            this.btnManual.StrImgUp = "37_70";
            this.btnManual.Click += new System.EventHandler(this.btnManual_Click);
            // 
            // pressSlider1
            // 
            this.pressSlider1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.pressSlider1.CriticalLevelColor = System.Drawing.Color.FromArgb(255, 106, 95);
            this.pressSlider1.Location = new System.Drawing.Point(1, 32);
            this.pressSlider1.LoHiMinDiff = 2;
            this.pressSlider1.Name = "pressSlider1";
            this.pressSlider1.NormalLevelColor = System.Drawing.Color.FromArgb(131, 221, 141);
            // The pressure slider takes the left 140 pixels, and the temperature slider starts at
            // x 140 with a width of 90.
            this.pressSlider1.Size = new System.Drawing.Size(140, 289);
            this.pressSlider1.TabIndex = 12;
            this.pressSlider1.WarningLevelColor = System.Drawing.Color.FromArgb(255, 181, 95);
            // 
            // tempSlider1
            // 
            this.tempSlider1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.tempSlider1.CriticalLevelColor = System.Drawing.Color.FromArgb(255, 106, 95);
            this.tempSlider1.Location = new System.Drawing.Point(140, 32);
            this.tempSlider1.Name = "tempSlider1";
            this.tempSlider1.NormalLevelColor = System.Drawing.Color.FromArgb(131, 221, 141);
            this.tempSlider1.Size = new System.Drawing.Size(90, 289);
            this.tempSlider1.TabIndex = 9;
            this.tempSlider1.WarningLevelColor = System.Drawing.Color.FromArgb(255, 181, 95);
            // 
            // btnNo
            // 
            this.btnNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnNo.BtnText = "Cancel";
            this.btnNo.BtnTextSize = 12;
            this.btnNo.Location = new System.Drawing.Point(154, 330);
            this.btnNo.Name = "btnNo";
            this.btnNo.NoteCaption = "aaa";
            this.btnNo.NoteText = "aaaa";
            this.btnNo.Size = new System.Drawing.Size(70, 37);
            this.btnNo.StrImgDn = "37_70";
            this.btnNo.StrImgUp = "37_70";
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnApply.BtnText = "OK";
            this.btnApply.BtnTextSize = 12;
            this.btnApply.Location = new System.Drawing.Point(90, 330);
            this.btnApply.Name = "btnApply";
            this.btnApply.NoteCaption = "aaa";
            this.btnApply.NoteText = "aaaa";
            this.btnApply.Size = new System.Drawing.Size(55, 37);
            this.btnApply.StrImgDn = "37_55";
            this.btnApply.StrImgUp = "37_55";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnManualEntry
            // 
            this.btnManualEntry.Location = new System.Drawing.Point(2, 2);
            this.btnManualEntry.Name = "btnManualEntry";
            this.btnManualEntry.Size = new System.Drawing.Size(24, 22);
            this.btnManualEntry.StrImgDisabled = "keypadDis.bmp";
            this.btnManualEntry.StrImgDn = "keypadDown.bmp";
            this.btnManualEntry.StrImgUp = "keypad.bmp";
            // 
            // SettingsWheelCalibrationFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            // ClientSize is larger than the 240-wide content, but the form is maximized and
            // scrolls automatically, so the content stays in the top-left corner.
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsWheelCalibrationFrm";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.SettingsWheelCalibrationFrm_Load);
            // Resize is attached only in this layout; the shorter one has no rotation hold.
            this.Resize += new System.EventHandler(this.SettingsWheelCalibrationFrm_Resize);
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shorter layout for screens 640 pixels tall or less: the same controls as the taller one,
        /// with an outer panel 318 high, sliders 232 high, and buttons at y 252.
        /// </summary>
        private void InitializeComponent320()
        {
            this.lblPress = new System.Windows.Forms.Label();
            this.lblTemp = new System.Windows.Forms.Label();
            this.lblPosns = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlOuter = new System.Windows.Forms.Panel();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.btnManual = new BelmeLor.Controls.PPCToolTipButton();
            this.pressSlider1 = new BelmeLor.Controls.PTSlider();
            this.tempSlider1 = new BelmeLor.Controls.PTSlider();
            this.btnNo = new BelmeLor.Controls.PPCToolTipButton();
            this.btnApply = new BelmeLor.Controls.PPCToolTipButton();
            this.mnuContext = new System.Windows.Forms.ContextMenu();
            this.btnManualEntry = new ElroFen.Controls.ButtonWImgBg();
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPress
            // 
            this.lblPress.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
            this.lblPress.Location = new System.Drawing.Point(3, 1);
            this.lblPress.Name = "lblPress";
            this.lblPress.Size = new System.Drawing.Size(139, 14);
            this.lblPress.Text = "Pressure Alerts (kPa)";
            // 
            // lblTemp
            // 
            this.lblTemp.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
            this.lblTemp.Location = new System.Drawing.Point(140, 2);
            this.lblTemp.Name = "lblTemp";
            this.lblTemp.Size = new System.Drawing.Size(86, 14);
            this.lblTemp.Tag = "";
            this.lblTemp.Text = "Temp. Alerts (C)";
            // 
            // lblPosns
            // 
            this.lblPosns.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblPosns.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblPosns.Location = new System.Drawing.Point(84, 2);
            this.lblPosns.Name = "lblPosns";
            this.lblPosns.Size = new System.Drawing.Size(151, 15);
            this.lblPosns.Text = "Wh #1,2,3,4,5,6,7,8..";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label7.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.label7.Location = new System.Drawing.Point(145, 1);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(55, 19);
            this.label7.Text = "W";
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.label2.Location = new System.Drawing.Point(6, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(168, 19);
            this.label2.Text = "Alert Levels:";
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.lblPosns);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Controls.Add(this.label2);
            this.pnlOuter.Controls.Add(this.label7);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            // The width stays 238, so the slider resize constant works out the same as in the
            // taller layout.
            this.pnlOuter.Size = new System.Drawing.Size(238, 318);
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlInner.Controls.Add(this.btnManual);
            this.pnlInner.Controls.Add(this.pressSlider1);
            this.pnlInner.Controls.Add(this.tempSlider1);
            this.pnlInner.Controls.Add(this.btnNo);
            this.pnlInner.Controls.Add(this.btnApply);
            this.pnlInner.Controls.Add(this.lblPress);
            this.pnlInner.Controls.Add(this.lblTemp);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(232, 295);
            // 
            // btnManual
            // 
            this.btnManual.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnManual.BtnText = "Manual";
            this.btnManual.BtnTextSize = 12;
            this.btnManual.Location = new System.Drawing.Point(6, 252);
            this.btnManual.Name = "btnManual";
            this.btnManual.NoteCaption = "aaa";
            this.btnManual.NoteText = "aaaa";
            this.btnManual.Size = new System.Drawing.Size(70, 37);
            this.btnManual.StrImgDn = "37_70";
            this.btnManual.StrImgUp = "37_70";
            this.btnManual.Click += new System.EventHandler(this.btnManual_Click);
            // 
            // pressSlider1
            // 
            this.pressSlider1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.pressSlider1.CriticalLevelColor = System.Drawing.Color.FromArgb(255, 106, 95);
            this.pressSlider1.Location = new System.Drawing.Point(1, 15);
            this.pressSlider1.LoHiMinDiff = 2;
            this.pressSlider1.Name = "pressSlider1";
            this.pressSlider1.NormalLevelColor = System.Drawing.Color.FromArgb(131, 221, 141);
            this.pressSlider1.Size = new System.Drawing.Size(140, 232);
            this.pressSlider1.TabIndex = 12;
            this.pressSlider1.WarningLevelColor = System.Drawing.Color.FromArgb(255, 181, 95);
            // 
            // tempSlider1
            // 
            this.tempSlider1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.tempSlider1.CriticalLevelColor = System.Drawing.Color.FromArgb(255, 106, 95);
            this.tempSlider1.Location = new System.Drawing.Point(140, 15);
            this.tempSlider1.Name = "tempSlider1";
            this.tempSlider1.NormalLevelColor = System.Drawing.Color.FromArgb(131, 221, 141);
            this.tempSlider1.Size = new System.Drawing.Size(90, 232);
            this.tempSlider1.TabIndex = 9;
            this.tempSlider1.WarningLevelColor = System.Drawing.Color.FromArgb(255, 181, 95);
            // 
            // btnNo
            // 
            this.btnNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnNo.BtnText = "Cancel";
            this.btnNo.BtnTextSize = 12;
            this.btnNo.Location = new System.Drawing.Point(156, 252);
            this.btnNo.Name = "btnNo";
            this.btnNo.NoteCaption = "aaa";
            this.btnNo.NoteText = "aaaa";
            this.btnNo.Size = new System.Drawing.Size(70, 37);
            this.btnNo.StrImgDn = "37_70";
            this.btnNo.StrImgUp = "37_70";
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnApply.BtnText = "OK";
            this.btnApply.BtnTextSize = 12;
            this.btnApply.Location = new System.Drawing.Point(90, 252);
            this.btnApply.Name = "btnApply";
            this.btnApply.NoteCaption = "aaa";
            this.btnApply.NoteText = "aaaa";
            this.btnApply.Size = new System.Drawing.Size(55, 37);
            this.btnApply.StrImgDn = "37_55";
            this.btnApply.StrImgUp = "37_55";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnManualEntry
            // 
            this.btnManualEntry.Location = new System.Drawing.Point(2, 2);
            this.btnManualEntry.Name = "btnManualEntry";
            this.btnManualEntry.Size = new System.Drawing.Size(24, 22);
            this.btnManualEntry.StrImgDisabled = "keypadDis.bmp";
            this.btnManualEntry.StrImgDn = "keypadDown.bmp";
            this.btnManualEntry.StrImgUp = "keypad.bmp";
            // 
            // SettingsWheelCalibrationFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsWheelCalibrationFrm";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            // Only Load is attached here; unlike InitializeComponent800, there is no Resize
            // handler.
            this.Load += new System.EventHandler(this.SettingsWheelCalibrationFrm_Load);
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
