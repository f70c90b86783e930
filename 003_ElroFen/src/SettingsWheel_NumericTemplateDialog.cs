/*
 * Lets the user pick a numeric wheel template of width by height positions on an 8-column grid and
 * writes it to the connected unit. The constructor picks one of two layouts by screen height and
 * pre-selects the grid size implied by the last entry of the current template index. On OK, after
 * a Yes to a warning, btnOk_Click rebuilds the shared per-position arrays and template fields on
 * MainFrm.m_unitProps and commits them with the wheel-template mask. If the commit fails it
 * invokes the restore action from MainFrm.KeepTemplate and closes with Abort; otherwise it stores
 * the new template in MainFrm.wht and closes with Yes. Callers read whTemplate after the dialog
 * closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BelmeLor.Controls;
using InTheHand.Net.Sockets;
using System.IO.Ports;
using ElroFen.Controls;

namespace ElroFen
{
    /// <summary>
    /// Results come back through DialogResult: Yes on a committed change, Abort on a failed write,
    /// Cancel from the Cancel button; a No answer to the warning leaves the dialog open with
    /// nothing changed.
    /// </summary>
    public class SettingsWheel_NumericTemplateDialog : BelmeLor.TSForm
    {
        #region Class Data

        /// <summary>
        /// Holds the chosen size as "W x H", e.g. "4 x 3", after a successful commit and "" after a
        /// failed one; Cancel leaves it at its default null.
        /// </summary>
        public string whTemplate;

        #endregion

        #region Constructors

        public SettingsWheel_NumericTemplateDialog()
        {
            // Screens up to 640 pixels tall get the shorter 320 layout; 641 and above get the 800
            // layout, whose Resize handler also holds portrait rotation.
            if (Screen.PrimaryScreen.Bounds.Height < 641)
                InitializeComponent320();
            else
                InitializeComponent800();

            int row = 2, col = 2;
            // Expects TemplateIndex to hold at least one entry. For a template written by this
            // dialog, the last entry is the bottom-right cell, encoded as row * 8 + column with
            // both counted from zero.
            BelmeLor.INT[] ind = ElroFen.MainFrm.m_unitProps.TemplateIndex;
            // Example: a last entry of 19 gives row 19 / 8 + 1 = 3 and column 19 % 8 + 1 = 4, so a
            // 4 x 3 template is pre-selected.
            row = ( ind[ind.Length-1].Value / 8 ) + 1; // Row numbering is 1..8
            col = ( ind[ind.Length-1].Value % 8) + 1; // Col numbering is 1..8
            // Column count goes to the horizontal buttons and row count to the vertical ones,
            // matching NumericWidth and NumericHeight as read in btnOk_Click, so reopening after
            // OK shows the same size.
            numericSelectionControl1.doHButtonsClick(col, false);
            numericSelectionControl1.doVButtonsClick(row, false);
        }

        /// <summary>
        /// Sets the shared Fullscreen.openingNewForm flag before closing with Cancel; no unit
        /// property is touched.
        /// </summary>
        private void btnCancel_click(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.openingNewForm = true;
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The warning names the selected size; any answer other than Yes returns without
            // setting DialogResult, so the dialog stays open and nothing is changed.
            if (ElroFen.Controls.tsMessage.Show(this, "A "
                + numericSelectionControl1.NumericWidth + " x "
                + numericSelectionControl1.NumericHeight
                + " template has been selected.  Changing the wheel template will erase the datalog.  Do you want to continue?",
                "Change Wheel Template", MessageBoxButtons.YesNo, ElroFen.Controls.tsMessage.WarningLevel.ORANGE) == DialogResult.Yes)
            {
                int width = numericSelectionControl1.NumericWidth;
                int height = numericSelectionControl1.NumericHeight;
                // count is the number of wheel positions and sizes the index, sensor-data and
                // per-position info arrays below.
                int count = width * height;
                // Only the first of the three size entries is created and set, to count; the other
                // two stay null.
                BelmeLor.INT[] sizes = new BelmeLor.INT[3];
                sizes[0] = new BelmeLor.INT();
                sizes[0].Value = count;
                // KeepTemplate is called before any unit property is replaced, and the action it
                // returns is invoked only if the commit fails.
                Action putBack = MainFrm.KeepTemplate();
                // These replace the shared arrays on m_unitProps at once, before the unit has
                // accepted the write, so they already describe the new template while CommitProps
                // runs.
                MainFrm.m_unitProps.WheelRTD = new BelmeLor.Coms.Command.GetSensorDataRsp.WheelRTD[count];
                MainFrm.m_unitProps.WheelInfo = new BelmeLor.Coms.Command.GetWPMegaRsp.WPData[count];
                BelmeLor.INT[] idx = new BelmeLor.INT[count];
                int i;
                for (i = 0; i < count; i++)
                {
                    idx[i] = new BelmeLor.INT();
                    // Maps position i row-major onto the 8-column grid: for width 3 and height 2,
                    // i = 0..5 gives 0, 1, 2, 8, 9, 10. The constructor decodes the last value
                    // with / 8 and % 8, so 10 reopens as row 2, column 3.
                    idx[i].Value = (i / width) * 8 + (i % width);
                    MainFrm.m_unitProps.WheelRTD[i] = new BelmeLor.Coms.Command.GetSensorDataRsp.WheelRTD();
                }

                for (i = 0; i < count; i++)
                {
                    // Each position gets en set to 0 and its six limit fields copied from the
                    // unit's wheelDef default values, so every position starts with the same
                    // limits.
                    MainFrm.m_unitProps.WheelInfo[i] = new BelmeLor.Coms.Command.GetWPMegaRsp.WPData();
                    MainFrm.m_unitProps.WheelInfo[i].en = 0;
                    MainFrm.m_unitProps.WheelInfo[i].lpa2 = ElroFen.MainFrm.m_unitProps.wheelDefLoPress2.Value;
                    MainFrm.m_unitProps.WheelInfo[i].lpa1 = ElroFen.MainFrm.m_unitProps.wheelDefLoPress.Value;
                    MainFrm.m_unitProps.WheelInfo[i].hpa1 = ElroFen.MainFrm.m_unitProps.wheelDefHiPress.Value;
                    MainFrm.m_unitProps.WheelInfo[i].hpa2 = ElroFen.MainFrm.m_unitProps.wheelDefHiPress2.Value;
                    MainFrm.m_unitProps.WheelInfo[i].hta1 = ElroFen.MainFrm.m_unitProps.wheelDefHiTemp.Value;
                    MainFrm.m_unitProps.WheelInfo[i].hta2 = ElroFen.MainFrm.m_unitProps.wheelDefHiTemp2.Value;
                    // sid numbers positions from 1 with at least two digits: i = 0 gives "01", i =
                    // 11 gives "12".
                    MainFrm.m_unitProps.WheelInfo[i].sid = (i+1).ToString("00");
                }
                // Size, index, changed flag and numeric template type are all set before
                // CommitProps, which then writes them to the unit.
                MainFrm.m_unitProps.TemplateSize = sizes;
                MainFrm.m_unitProps.TemplateIndex = idx;
                MainFrm.m_unitProps.TemplateChanged.Value = true;
                MainFrm.m_unitProps.TemplateType[0].Value = (int)BelmeLor.UnitProperties.TemplateMode.TemplateNumeric;
                string errorStr = "";
				// Writes to the unit over the current connection, masked to the wheel
				// template. On failure the dialog closes with Abort and whTemplate is set to "".
				if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link, BelmeLor.UnitProperties.PropertyMask.WHEEL_TEMPLATE, out errorStr))
                {
                    // putBack runs first, before the error message is shown and before the dialog
                    // closes with Abort.
                    putBack();
                    tsMessage.Show(this, "Error writing wheel template.", "Error", MessageBoxButtons.OK, ElroFen.Controls.tsMessage.WarningLevel.ORANGE);
                    this.DialogResult = DialogResult.Abort;
                    whTemplate = "";
                    return;
                }
                // MainFrm.wht is replaced only after a successful commit, from the same width and
                // height used to build the index.
                MainFrm.wht = BelmeLor.WheelTemplates.GetNumericTemplate(
                    numericSelectionControl1.NumericWidth,
                    numericSelectionControl1.NumericHeight, true);
                whTemplate = numericSelectionControl1.NumericWidth.ToString()
                    + " x "
                    + numericSelectionControl1.NumericHeight.ToString();
                // DontDeactivate is set just before closing with Yes; the failure and Cancel paths
                // leave it unchanged.
                BelmeLor.Fullscreen.DontDeactivate = true;
                this.DialogResult = DialogResult.Yes;
            }
        }

        #endregion

        #region Designer Code

        /// <summary>
        /// Asks MobileUtils to hold portrait orientation on each resize. Only
        /// InitializeComponent800 attaches this handler; the 320 layout never does.
        /// </summary>
        private void SettingsWheel_NumericTemplateDialog_Resize(object sender, EventArgs e)
        {
            BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.PORTRAIT);
        }
        #endregion

        #region Designer Code

        /// <summary>
        /// Disposes the designer container when it exists, then lets the base form release its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private BelmeLor.Controls.PPCToolTipButton btnOk;
        private BelmeLor.Controls.PPCToolTipButton btnCancel;

        /// <summary>
        /// Builds the taller layout: a 238 x 398 blue outer panel with a title label, and an inner
        /// panel holding the selection grid and the OK and Cancel buttons at y = 330. The
        /// constructor calls exactly one of the two builders.
        /// </summary>
        private void InitializeComponent800()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.pnlOuter = new System.Windows.Forms.Panel();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.numericSelectionControl1 = new BelmeLor.NumericSelectionControl();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
            // Layout is suspended on both panels and the form while children are added and
            // configured, and resumed at the end of the method.
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.RoyalBlue;
            this.label2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(212, 20);
            this.label2.Text = "Set Custom Numeric Template";
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.label2);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new System.Drawing.Size(238, 398);
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlInner.Controls.Add(this.numericSelectionControl1);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnOk);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(232, 375);
            // 
            // numericSelectionControl1
            // 
            this.numericSelectionControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.numericSelectionControl1.Location = new System.Drawing.Point(8, 7);
            this.numericSelectionControl1.Name = "numericSelectionControl1";
            this.numericSelectionControl1.Size = new System.Drawing.Size(217, 315);
            this.numericSelectionControl1.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            this.btnCancel.Location = new System.Drawing.Point(154, 330);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new System.Drawing.Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new System.Drawing.Point(90, 330);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Set the device name to the contents of the input field.";
            this.btnOk.Size = new System.Drawing.Size(55, 37);
            this.btnOk.StrImgDn = "37_55";
            this.btnOk.StrImgUp = "37_55";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // SettingsWheel_NumericTemplateDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            // Client size, position and Maximized state are the same in both layouts; only the
            // panel, grid and button geometry differ.
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsWheel_NumericTemplateDialog";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Resize += new System.EventHandler(this.SettingsWheel_NumericTemplateDialog_Resize);
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Builds the shorter layout with the same controls and reduced sizes: outer panel 318
        /// high, grid 220 x 243, buttons at y = 252. Unlike the 800 layout it does not attach the
        /// Resize handler.
        /// </summary>
        private void InitializeComponent320()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.pnlOuter = new System.Windows.Forms.Panel();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.numericSelectionControl1 = new BelmeLor.NumericSelectionControl();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.RoyalBlue;
            this.label2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(212, 20);
            this.label2.Text = "Set Custom Numeric Template";
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.label2);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new System.Drawing.Size(238, 318);
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlInner.Controls.Add(this.numericSelectionControl1);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnOk);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(232, 295);
            // 
            // numericSelectionControl1
            // 
            this.numericSelectionControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.numericSelectionControl1.Location = new System.Drawing.Point(6, 5);
            this.numericSelectionControl1.Name = "numericSelectionControl1";
            this.numericSelectionControl1.Size = new System.Drawing.Size(220, 243);
            this.numericSelectionControl1.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            this.btnCancel.Location = new System.Drawing.Point(156, 252);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new System.Drawing.Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new System.Drawing.Point(90, 252);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Set the device name to the contents of the input field.";
            this.btnOk.Size = new System.Drawing.Size(55, 37);
            this.btnOk.StrImgDn = "37_55";
            this.btnOk.StrImgUp = "37_55";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // SettingsWheel_NumericTemplateDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsWheel_NumericTemplateDialog";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);
        }

		

        /// <summary>
        /// Created by whichever builder the constructor calls; numericSelectionControl1 supplies
        /// the width and height read in the constructor and in btnOk_Click.
        /// </summary>
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel pnlOuter;
        private System.Windows.Forms.Panel pnlInner;
        private BelmeLor.NumericSelectionControl numericSelectionControl1;

        #endregion
    }
}
