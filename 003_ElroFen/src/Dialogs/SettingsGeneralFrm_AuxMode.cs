/*
 * A modal picker for the auxiliary module mode. The constructor builds one of two fixed layouts
 * based on the primary screen height, and each layout has five mode buttons plus Cancel. returnVal
 * starts as the unit's current AuxModuleMode value. Each mode button overwrites returnVal with one
 * AUX_MODULE_MODE member cast to int, sets BelmeLor.Fullscreen.DontDeactivate and ends the dialog
 * with DialogResult.Yes. Cancel leaves returnVal as it was and ends with DialogResult.Cancel. Only
 * the larger layout subscribes to Resize, which holds the screen in portrait.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ElroFen.Dialogs
{
    public class SettingsGeneralFrm_AuxMode : BelmeLor.TSForm
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private BelmeLor.Controls.PPCToolTipButton btnAUXDisabled;
        private Panel pnlInner;
        private Panel pnlOuter;
        public string RelayMode = "";
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the unit's mode
        /// when the form is created, not when it is shown. MainFrm.m_unitProps must already be set
        /// at that point. After a Cancel, the caller still reads this original value.
        /// </summary>
        public int returnVal = MainFrm.m_unitProps.AuxModuleMode.Value;
        private BelmeLor.Controls.PPCToolTipButton btnAUXEnabled0104;
        private BelmeLor.Controls.PPCToolTipButton btnAUXDisabled0104;
        private BelmeLor.Controls.PPCToolTipButton btnCancel;
        private BelmeLor.Controls.PPCToolTipButton btnAUXEnabled0103;
        private BelmeLor.Controls.PPCToolTipButton btnAUXEnabled0200;

        /// <summary>
        /// Disposes the component container only on an explicit dispose and only if one exists,
        /// then lets the base form dispose its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Layout for screens taller than 640 pixels. Mode buttons sit at y 20, 70, 120, 170 and
        /// 220, which is 50 pixels apart, and Cancel sits at y 330. The inner panel is 375 pixels
        /// high inside a 398-pixel outer panel.
        /// </summary>
        private void InitializeComponent800()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.btnAUXEnabled0200 = new BelmeLor.Controls.PPCToolTipButton();
            this.btnAUXEnabled0103 = new BelmeLor.Controls.PPCToolTipButton();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.btnAUXEnabled0104 = new BelmeLor.Controls.PPCToolTipButton();
            this.btnAUXDisabled0104 = new BelmeLor.Controls.PPCToolTipButton();
            this.btnAUXDisabled = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlOuter = new System.Windows.Forms.Panel();
            // Layout is suspended on both panels and the form while properties are set, so they do
            // not re-layout after each change. ResumeLayout(false) at the end resumes without
            // forcing an immediate layout pass.
            this.pnlInner.SuspendLayout();
            this.pnlOuter.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.RoyalBlue;
            // The title label is 20 pixels high at the top of the outer panel, and the inner panel
            // starts at y 20 directly below it.
            this.label1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(212, 20);
            this.label1.Text = "Auxillary Mode";
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // These buttons are children of the inner panel, so their Location values are relative
            // to it, not to the form.
            this.pnlInner.Controls.Add(this.btnAUXEnabled0200);
            this.pnlInner.Controls.Add(this.btnAUXEnabled0103);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnAUXEnabled0104);
            this.pnlInner.Controls.Add(this.btnAUXDisabled0104);
            this.pnlInner.Controls.Add(this.btnAUXDisabled);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(232, 375);
            // 
            // btnAUXEnabled0200
            // 
            this.btnAUXEnabled0200.BtnText = "AUX Enabled (Generic 0200)";
            this.btnAUXEnabled0200.BtnTextSize = 10;
            // From top to bottom, the buttons appear as 0103 DP disabled, 0103 enabled, 0104 DP
            // disabled, 0104 enabled and generic 0200. This on-screen order comes from the y
            // values, not from the order in which they are added to the panel.
            this.btnAUXEnabled0200.Location = new System.Drawing.Point(6, 220);
            this.btnAUXEnabled0200.Name = "btnAUXEnabled0200";
            this.btnAUXEnabled0200.NoteCaption = "Closed with Power Saver";
            this.btnAUXEnabled0200.NoteText = "Closed except for determined ignition off period.";
            this.btnAUXEnabled0200.Size = new System.Drawing.Size(220, 37);
            this.btnAUXEnabled0200.StrImgDn = "37_220";
            this.btnAUXEnabled0200.StrImgUp = "37_220";
            // Each mode button's Click goes to its own handler, which stores one AUX_MODULE_MODE
            // value. Both layouts wire the same five handlers.
            this.btnAUXEnabled0200.Click += new System.EventHandler(this.btnAUXEnabled0200_Click);
            // 
            // btnAUXEnabled0103
            // 
            this.btnAUXEnabled0103.BtnText = "AUX Enabled (0103)";
            this.btnAUXEnabled0103.BtnTextSize = 10;
            this.btnAUXEnabled0103.Location = new System.Drawing.Point(6, 70);
            this.btnAUXEnabled0103.Name = "btnAUXEnabled0103";
            this.btnAUXEnabled0103.NoteCaption = "Closed for L1/ L2 Alerts";
            this.btnAUXEnabled0103.NoteText = "disabled???";
            this.btnAUXEnabled0103.Size = new System.Drawing.Size(220, 37);
            this.btnAUXEnabled0103.StrImgDn = "37_220";
            this.btnAUXEnabled0103.StrImgUp = "37_220";
            this.btnAUXEnabled0103.Click += new System.EventHandler(this.btnAUXEnabled0103_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            // x 154 plus width 70 puts the right edge at 224, near the mode buttons' right edge of
            // 226 (6 + 220). The bottom-left anchor keeps Cancel at a fixed distance from the
            // inner panel's bottom if the panel is resized.
            this.btnCancel.Location = new System.Drawing.Point(154, 330);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new System.Drawing.Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            // The Cancel handler only sets DialogResult.Cancel and leaves returnVal at its initial
            // value.
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
            // 
            // btnAUXEnabled0104
            // 
            this.btnAUXEnabled0104.BtnText = "AUX Enabled (0104)";
            this.btnAUXEnabled0104.BtnTextSize = 10;
            this.btnAUXEnabled0104.Location = new System.Drawing.Point(6, 170);
            this.btnAUXEnabled0104.Name = "btnAUXEnabled0104";
            this.btnAUXEnabled0104.NoteCaption = "Closed with Power Saver";
            this.btnAUXEnabled0104.NoteText = "Closed except for determined ignition off period.";
            this.btnAUXEnabled0104.Size = new System.Drawing.Size(220, 37);
            this.btnAUXEnabled0104.StrImgDn = "37_220";
            this.btnAUXEnabled0104.StrImgUp = "37_220";
            this.btnAUXEnabled0104.Click += new System.EventHandler(this.btnAUXEnabled0104_Click);
            // 
            // btnAUXDisabled0104
            // 
            this.btnAUXDisabled0104.BtnText = "AUX Disabled  (0104 Via DP)";
            this.btnAUXDisabled0104.BtnTextSize = 10;
            this.btnAUXDisabled0104.Location = new System.Drawing.Point(6, 120);
            this.btnAUXDisabled0104.Name = "btnAUXDisabled0104";
            this.btnAUXDisabled0104.NoteCaption = "Closed for L2 Alerts";
            this.btnAUXDisabled0104.NoteText = "disabled???";
            this.btnAUXDisabled0104.Size = new System.Drawing.Size(220, 37);
            this.btnAUXDisabled0104.StrImgDn = "37_220";
            this.btnAUXDisabled0104.StrImgUp = "37_220";
            this.btnAUXDisabled0104.Click += new System.EventHandler(this.btnAUXDisabled0104_Click);
            // 
            // btnAUXDisabled
            // 
            this.btnAUXDisabled.BtnText = "AUX Disabled  (0103 via DP)";
            this.btnAUXDisabled.BtnTextSize = 10;
            this.btnAUXDisabled.Location = new System.Drawing.Point(6, 20);
            this.btnAUXDisabled.Name = "btnAUXDisabled";
            this.btnAUXDisabled.NoteCaption = "Disabled";
            this.btnAUXDisabled.NoteText = "disabled???";
            this.btnAUXDisabled.Size = new System.Drawing.Size(220, 37);
            this.btnAUXDisabled.StrImgDn = "37_220";
            this.btnAUXDisabled.StrImgUp = "37_220";
            this.btnAUXDisabled.Click += new System.EventHandler(this.btnAUXDisabled_Click);
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.label1);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new System.Drawing.Size(238, 398);
            // 
            // SettingsGeneralFrm_AuxMode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            // Lets the form scroll when the panels extend past its client area.
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsGeneralFrm_AuxMode";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            // Only this layout hooks Resize. In the compact layout the portrait hold below is
            // never applied.
            this.Resize += new System.EventHandler(this.SettingsGeneralFrm_AuxMode_Resize);
            this.pnlInner.ResumeLayout(false);
            this.pnlOuter.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Compact layout for primary screen heights of 640 or less. It has the same controls, but
        /// the mode buttons are 42 pixels apart (y 6, 48, 90, 132, 174) and Cancel sits at y 252.
        /// The outer panel is 318 pixels high, 80 less than in the larger layout.
        /// </summary>
        private void InitializeComponent320()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.btnAUXEnabled0200 = new BelmeLor.Controls.PPCToolTipButton();
            this.btnAUXEnabled0103 = new BelmeLor.Controls.PPCToolTipButton();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.btnAUXEnabled0104 = new BelmeLor.Controls.PPCToolTipButton();
            this.btnAUXDisabled0104 = new BelmeLor.Controls.PPCToolTipButton();
            this.btnAUXDisabled = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlOuter = new System.Windows.Forms.Panel();
            this.pnlInner.SuspendLayout();
            this.pnlOuter.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.RoyalBlue;
            this.label1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(212, 20);
            this.label1.Text = "Auxillary Mode";
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlInner.Controls.Add(this.btnAUXEnabled0200);
            this.pnlInner.Controls.Add(this.btnAUXEnabled0103);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnAUXEnabled0104);
            this.pnlInner.Controls.Add(this.btnAUXDisabled0104);
            this.pnlInner.Controls.Add(this.btnAUXDisabled);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            // 295 is Cancel's top (252) plus its height (37) plus a 6-pixel margin.
            this.pnlInner.Size = new System.Drawing.Size(232, 295);
            // 
            // btnAUXEnabled0200
            // 
            this.btnAUXEnabled0200.BtnText = "AUX Enabled (Generic 0200)";
            this.btnAUXEnabled0200.BtnTextSize = 10;
            this.btnAUXEnabled0200.Location = new System.Drawing.Point(6, 174);
            this.btnAUXEnabled0200.Name = "btnAUXEnabled0200";
            this.btnAUXEnabled0200.NoteCaption = "Closed with Power Saver";
            this.btnAUXEnabled0200.NoteText = "Closed except for determined ignition off period.";
            this.btnAUXEnabled0200.Size = new System.Drawing.Size(220, 37);
            this.btnAUXEnabled0200.StrImgDn = "37_220";
            this.btnAUXEnabled0200.StrImgUp = "37_220";
            this.btnAUXEnabled0200.Click += new System.EventHandler(this.btnAUXEnabled0200_Click);
            // 
            // btnAUXEnabled0103
            // 
            this.btnAUXEnabled0103.BtnText = "AUX Enabled (0103)";
            this.btnAUXEnabled0103.BtnTextSize = 10;
            this.btnAUXEnabled0103.Location = new System.Drawing.Point(6, 48);
            this.btnAUXEnabled0103.Name = "btnAUXEnabled0103";
            this.btnAUXEnabled0103.NoteCaption = "Closed for L1/ L2 Alerts";
            this.btnAUXEnabled0103.NoteText = "disabled???";
            this.btnAUXEnabled0103.Size = new System.Drawing.Size(220, 37);
            this.btnAUXEnabled0103.StrImgDn = "37_220";
            this.btnAUXEnabled0103.StrImgUp = "37_220";
            this.btnAUXEnabled0103.Click += new System.EventHandler(this.btnAUXEnabled0103_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            // No Anchor is set for Cancel here, so it keeps the default top-left anchoring. x 156
            // plus 70 ends at 226, matching the mode buttons' right edge.
            this.btnCancel.Location = new System.Drawing.Point(156, 252);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new System.Drawing.Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
            // 
            // btnAUXEnabled0104
            // 
            this.btnAUXEnabled0104.BtnText = "AUX Enabled (0104)";
            this.btnAUXEnabled0104.BtnTextSize = 10;
            this.btnAUXEnabled0104.Location = new System.Drawing.Point(6, 132);
            this.btnAUXEnabled0104.Name = "btnAUXEnabled0104";
            this.btnAUXEnabled0104.NoteCaption = "Closed with Power Saver";
            this.btnAUXEnabled0104.NoteText = "Closed except for determined ignition off period.";
            this.btnAUXEnabled0104.Size = new System.Drawing.Size(220, 37);
            this.btnAUXEnabled0104.StrImgDn = "37_220";
            this.btnAUXEnabled0104.StrImgUp = "37_220";
            this.btnAUXEnabled0104.Click += new System.EventHandler(this.btnAUXEnabled0104_Click);
            // 
            // btnAUXDisabled0104
            // 
            this.btnAUXDisabled0104.BtnText = "AUX Disabled  (0104 Via DP)";
            this.btnAUXDisabled0104.BtnTextSize = 10;
            this.btnAUXDisabled0104.Location = new System.Drawing.Point(6, 90);
            this.btnAUXDisabled0104.Name = "btnAUXDisabled0104";
            this.btnAUXDisabled0104.NoteCaption = "Closed for L2 Alerts";
            this.btnAUXDisabled0104.NoteText = "disabled???";
            this.btnAUXDisabled0104.Size = new System.Drawing.Size(220, 37);
            this.btnAUXDisabled0104.StrImgDn = "37_220";
            this.btnAUXDisabled0104.StrImgUp = "37_220";
            this.btnAUXDisabled0104.Click += new System.EventHandler(this.btnAUXDisabled0104_Click);
            // 
            // btnAUXDisabled
            // 
            this.btnAUXDisabled.BtnText = "AUX Disabled  (0103 via DP)";
            this.btnAUXDisabled.BtnTextSize = 10;
            this.btnAUXDisabled.Location = new System.Drawing.Point(6, 6);
            this.btnAUXDisabled.Name = "btnAUXDisabled";
            this.btnAUXDisabled.NoteCaption = "Disabled";
            this.btnAUXDisabled.NoteText = "disabled???";
            this.btnAUXDisabled.Size = new System.Drawing.Size(220, 37);
            this.btnAUXDisabled.StrImgDn = "37_220";
            this.btnAUXDisabled.StrImgUp = "37_220";
            this.btnAUXDisabled.Click += new System.EventHandler(this.btnAUXDisabled_Click);
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.label1);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new System.Drawing.Size(238, 318);
            // 
            // SettingsGeneralFrm_AuxMode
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
            this.Name = "SettingsGeneralFrm_AuxMode";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.pnlInner.ResumeLayout(false);
            this.pnlOuter.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// The screen height is read once, at construction. A height of exactly 640 selects the
        /// compact layout. Both initializers create every control and assign every field, so the
        /// handlers work with either layout.
        /// </summary>
        public SettingsGeneralFrm_AuxMode()
        {
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height <= 640)
                this.InitializeComponent320();
            else
                this.InitializeComponent800();
        }

        private void btnCancel_click(object sender, EventArgs e)
        {
            // Every handler sets this flag before assigning DialogResult. That assignment is what
            // ends a dialog shown with ShowDialog.
            BelmeLor.Fullscreen.DontDeactivate = true;
            // On a modal form, setting DialogResult closes the form and becomes the return value
            // of ShowDialog.
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnAUXDisabled_Click(object sender, EventArgs e)
        {
            // The top button stores AUX_OFF_MMSI103DP. The enum is cast to int to match returnVal
            // and the form of its initial value.
            this.returnVal = (int)BelmeLor.UnitProperties.AUX_MODULE_MODE.AUX_OFF_MMSI103DP;
            BelmeLor.Fullscreen.DontDeactivate = true;
            // Yes, not OK, marks that a mode was chosen. The caller distinguishes it from Cancel
            // before using returnVal.
            this.DialogResult = DialogResult.Yes;
        }

        private void btnAUXEnabled0103_Click(object sender, EventArgs e)
        {
            // The second button stores AUX_ON_MMSI103 and ends the dialog in the same way as the
            // others.
            this.returnVal = (int)BelmeLor.UnitProperties.AUX_MODULE_MODE.AUX_ON_MMSI103;
            BelmeLor.Fullscreen.DontDeactivate = true;
            this.DialogResult = DialogResult.Yes;
        }

        private void btnAUXDisabled0104_Click(object sender, EventArgs e)
        {
            // The third button stores AUX_OFF_MMSI104DP.
            this.returnVal = (int)BelmeLor.UnitProperties.AUX_MODULE_MODE.AUX_OFF_MMSI104DP;
            BelmeLor.Fullscreen.DontDeactivate = true;
            this.DialogResult = DialogResult.Yes;
        }

        private void btnAUXEnabled0104_Click(object sender, EventArgs e)
        {
            // The fourth button stores AUX_ON_MMSI104.
            this.returnVal = (int)BelmeLor.UnitProperties.AUX_MODULE_MODE.AUX_ON_MMSI104;
            BelmeLor.Fullscreen.DontDeactivate = true;
            this.DialogResult = DialogResult.Yes;
        }

        private void btnAUXEnabled0200_Click(object sender, EventArgs e)
        {
            // The lowest mode button stores AUX_ON_GENERIC20.
            this.returnVal = (int)BelmeLor.UnitProperties.AUX_MODULE_MODE.AUX_ON_GENERIC20;
            BelmeLor.Fullscreen.DontDeactivate = true;
            this.DialogResult = DialogResult.Yes;
        }

        /// <summary>
        /// Rotating the screen resizes a maximized form. Re-applying the hold on every Resize
        /// therefore pulls the screen back to portrait after any turn.
        /// </summary>
        private void SettingsGeneralFrm_AuxMode_Resize(object sender, EventArgs e)
        {
            BelmeLor.MobileUtils.holdScreenRotation((Form)this, BelmeLor.MobileUtils.ScreenTilt.PORTRAIT);
        }


    }
}
