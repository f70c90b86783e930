/*
 * Shows and edits the program's screen-lock settings: whether the lock is on, and its password,
 * through an old, a new and a confirm-new entry. The constructor builds one of two fixed layouts
 * based on screen height, then populateFields sets the toggle and the three password buttons from
 * the shared TSSettings instance. The password buttons keep the entered digits in their BtnText.
 * The click handlers fill them through TextInputDialog, and btnOK_click compares those texts with
 * the stored password before writing TSSettings and the MainFrm lock flags. The form closes by
 * setting DialogResult: Yes on success, Cancel from the Cancel button, Retry if saving throws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BelmeLor;
using BelmeLor.Controls;
using CommonPPC;
using ElroFen.Controls;
using ElroFen.Dialogs;


namespace ElroFen
{
    /// <summary>
    /// Modal settings form. Its result is read from DialogResult, which the OK and Cancel handlers
    /// set to close it.
    /// </summary>
    public class HomeSettingsFrm_Security : TSForm
    {
        /// <summary>
        /// Container handed to Dispose. Neither layout method assigns it, so it stays null unless
        /// set elsewhere.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private PPCToolTipButton btnOk;
        private PPCToolTipButton btnCancel;
        private Panel pnlOuter;
        private Panel pnlInner;
        private Label label2;
        /// <summary>
        /// Toggle button whose BtnText, "Enabled" or "Disabled", is the form's only record of the
        /// chosen lock state. btnOK_click and populateFields compare against these exact strings.
        /// </summary>
        private PPCToolTipButton btnEnableSecurity;
        private Label lblSecurityLevel;
        private Label label4;
        private Label label3;
        private Label label1;
        private PPCToolTipButton btnScreenLevelSecurity;
        /// <summary>
        /// Like btnNewPW and btnOldPW, this button holds the value typed for its field in BtnText,
        /// and btnOK_click compares those texts. An empty string means nothing was entered.
        /// </summary>
        private PPCToolTipButton btnNewPWConfirm;
        private PPCToolTipButton btnNewPW;
        private PPCToolTipButton btnOldPW;

        /// <summary>
        /// Snapshot of TSSettings.Instance.ScreenPassword, taken when populateFields runs at
        /// construction.
        /// </summary>
        private string original;
        /// <summary>
        /// Set by populateFields when the stored password is the literal "RESET". While true,
        /// enabling security leaves the old-password button disabled, so only a new password can be
        /// entered.
        /// </summary>
        private bool firstTimePW = false;
        /// <summary>
        /// Set by populateFields when security was off at the time the form opened.
        /// </summary>
        private bool wasDisabled = false;


        public HomeSettingsFrm_Security()
        {
            // Picks the layout by primary screen height. A 240- or 320-pixel-tall screen gets the
            // compact 320 layout, and an 800-pixel-tall one gets the 800 layout. populateFields
            // must run after either, because it writes to the buttons the layout creates.
            if (Screen.PrimaryScreen.Bounds.Height < 641)
                InitializeComponent320();
            else
                InitializeComponent800();
            populateFields();
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose, not from the
            // finalizer path. The base call always runs so the form's own handles are released.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout for screens taller than 640 pixels. It creates every control, places the password
        /// rows about 48 to 57 pixels apart starting at y=111, and places OK and Cancel at y=329
        /// inside a 374-pixel-high inner panel. It is the only layout that hooks the Resize
        /// handler.
        /// </summary>
        private void InitializeComponent800()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.pnlOuter = new Panel();
            this.pnlInner = new Panel();
            this.btnNewPWConfirm = new PPCToolTipButton();
            this.btnScreenLevelSecurity = new PPCToolTipButton();
            this.btnNewPW = new PPCToolTipButton();
            this.btnEnableSecurity = new PPCToolTipButton();
            this.btnOldPW = new PPCToolTipButton();
            this.lblSecurityLevel = new Label();
            this.label4 = new Label();
            this.label3 = new Label();
            this.btnCancel = new PPCToolTipButton();
            this.btnOk = new PPCToolTipButton();
            // Layout is suspended on both panels and the form while controls are added and sized,
            // then resumed at the end without forcing an immediate layout pass.
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label1.Location = new Point(7, 121);
            this.label1.Name = "label1";
            this.label1.Size = new Size(113, 27);
            this.label1.Text = "Old Password:";
            // 
            // label2
            // 
            this.label2.BackColor = Color.RoyalBlue;
            this.label2.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(212, 20);
            this.label2.Text = "Program Security";
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.label2);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Location = new Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            // The outer panel is 238 wide, and the 20-pixel title label at y=0 sits above the
            // inner panel at y=20. The RoyalBlue background therefore shows as a header bar and a
            // thin border around the inner panel.
            this.pnlOuter.Size = new Size(238, 398);
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this.pnlInner.Controls.Add(this.btnNewPWConfirm);
            this.pnlInner.Controls.Add(this.btnScreenLevelSecurity);
            this.pnlInner.Controls.Add(this.btnNewPW);
            this.pnlInner.Controls.Add(this.btnEnableSecurity);
            this.pnlInner.Controls.Add(this.btnOldPW);
            this.pnlInner.Controls.Add(this.lblSecurityLevel);
            this.pnlInner.Controls.Add(this.label4);
            this.pnlInner.Controls.Add(this.label3);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnOk);
            this.pnlInner.Controls.Add(this.label1);
            this.pnlInner.Location = new Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new Size(231, 374);
            // 
            // btnNewPWConfirm
            // 
            this.btnNewPWConfirm.BtnText = "Disabled";
            this.btnNewPWConfirm.BtnTextSize = 11;
            this.btnNewPWConfirm.Location = new Point(124, 208);
            this.btnNewPWConfirm.Name = "btnNewPWConfirm";
            this.btnNewPWConfirm.NoteCaption = "aaaa";
            this.btnNewPWConfirm.NoteText = "aaaaa";
            this.btnNewPWConfirm.Size = new Size(100, 37);
            this.btnNewPWConfirm.StrImgDisabled = "37_100";
            this.btnNewPWConfirm.StrImgDn = "37_100";
            this.btnNewPWConfirm.StrImgUp = "37_100";
            this.btnNewPWConfirm.Click += new EventHandler(this.btnNewPWConfirm_Click);
            // 
            // btnScreenLevelSecurity
            // 
            this.btnScreenLevelSecurity.BtnText = "Protected Screens";
            this.btnScreenLevelSecurity.BtnTextSize = 11;
            this.btnScreenLevelSecurity.Location = new Point(75, 266);
            this.btnScreenLevelSecurity.Name = "btnScreenLevelSecurity";
            this.btnScreenLevelSecurity.NoteCaption = "aaaa";
            this.btnScreenLevelSecurity.NoteText = "aaaaa";
            this.btnScreenLevelSecurity.Size = new Size(150, 37);
            this.btnScreenLevelSecurity.StrImgDn = "37_100";
            this.btnScreenLevelSecurity.StrImgUp = "37_100";
            this.btnScreenLevelSecurity.Click += new EventHandler(this.btnScreenLevelSecurity_Click);
            // 
            // btnNewPW
            // 
            this.btnNewPW.BtnText = "Disabled";
            this.btnNewPW.BtnTextSize = 11;
            this.btnNewPW.Location = new Point(124, 160);
            this.btnNewPW.Name = "btnNewPW";
            this.btnNewPW.NoteCaption = "aaaa";
            this.btnNewPW.NoteText = "aaaaa";
            this.btnNewPW.Size = new Size(100, 37);
            this.btnNewPW.StrImgDisabled = "37_100";
            this.btnNewPW.StrImgDn = "37_100";
            this.btnNewPW.StrImgUp = "37_100";
            this.btnNewPW.Click += new EventHandler(this.btnNewPW_Click);
            // 
            // btnEnableSecurity
            // 
            this.btnEnableSecurity.BtnText = "Disabled";
            this.btnEnableSecurity.BtnTextSize = 11;
            this.btnEnableSecurity.Location = new Point(125, 43);
            this.btnEnableSecurity.Name = "btnEnableSecurity";
            this.btnEnableSecurity.NoteCaption = "aaaa";
            this.btnEnableSecurity.NoteText = "aaaaa";
            this.btnEnableSecurity.Size = new Size(100, 37);
            this.btnEnableSecurity.StrImgDn = "37_100";
            this.btnEnableSecurity.StrImgUp = "37_100";
            this.btnEnableSecurity.Click += new EventHandler(this.btnEnableSecurity_Click);
            // 
            // btnOldPW
            // 
            this.btnOldPW.BtnText = "Disabled";
            this.btnOldPW.BtnTextSize = 11;
            this.btnOldPW.Location = new Point(124, 111);
            this.btnOldPW.Name = "btnOldPW";
            this.btnOldPW.NoteCaption = "aaaa";
            this.btnOldPW.NoteText = "aaaaa";
            this.btnOldPW.Size = new Size(100, 37);
            this.btnOldPW.StrImgDisabled = "37_100";
            this.btnOldPW.StrImgDn = "37_100";
            this.btnOldPW.StrImgUp = "37_100";
            this.btnOldPW.Click += new EventHandler(this.btnOldPW_Click);
            // 
            // lblSecurityLevel
            // 
            this.lblSecurityLevel.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.lblSecurityLevel.Location = new Point(7, 53);
            this.lblSecurityLevel.Name = "lblSecurityLevel";
            this.lblSecurityLevel.Size = new Size(113, 27);
            this.lblSecurityLevel.Text = "Security:";
            // 
            // label4
            // 
            this.label4.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label4.Location = new Point(7, 218);
            this.label4.Name = "label4";
            this.label4.Size = new Size(113, 27);
            this.label4.Text = "Confirm New:";
            // 
            // label3
            // 
            this.label3.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label3.Location = new Point(7, 170);
            this.label3.Name = "label3";
            this.label3.Size = new Size(113, 27);
            this.label3.Text = "New Password:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            this.btnCancel.Location = new Point(154, 329);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new EventHandler(this.btnCancel_click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new Point(90, 329);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Set the device name to the contents of the input field.";
            this.btnOk.Size = new Size(55, 37);
            this.btnOk.StrImgDisabled = "37_55";
            this.btnOk.StrImgDn = "37_55";
            this.btnOk.StrImgUp = "37_55";
            this.btnOk.Click += new EventHandler(this.btnOK_click);
            // 
            // HomeSettingsFrm_Security
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HomeSettingsFrm_Security";
            this.Text = "BelmeLor Mobile";
            // The form is shown maximized, so the ClientSize above is only a starting size before
            // the window fills the screen.
            this.WindowState = FormWindowState.Maximized;
            this.Resize += new EventHandler(this.HomeSettingsFrm_Security_Resize);
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Compact layout for screens 640 pixels tall or less. It has the same controls, text and
        /// handlers as the 800 layout, but rows start at y=9 and OK/Cancel sit at y=252 in a
        /// 318-pixel outer panel. It does not subscribe to Resize.
        /// </summary>
        private void InitializeComponent320()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.pnlOuter = new Panel();
            this.pnlInner = new Panel();
            this.btnNewPWConfirm = new PPCToolTipButton();
            this.btnScreenLevelSecurity = new PPCToolTipButton();
            this.btnNewPW = new PPCToolTipButton();
            this.btnEnableSecurity = new PPCToolTipButton();
            this.btnOldPW = new PPCToolTipButton();
            this.lblSecurityLevel = new Label();
            this.label4 = new Label();
            this.label3 = new Label();
            this.btnCancel = new PPCToolTipButton();
            this.btnOk = new PPCToolTipButton();
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label1.Location = new Point(7, 68);
            this.label1.Name = "label1";
            this.label1.Size = new Size(113, 27);
            this.label1.Text = "Old Password:";
            // 
            // label2
            // 
            this.label2.BackColor = Color.RoyalBlue;
            this.label2.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(212, 20);
            this.label2.Text = "Program Security";
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.label2);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Location = new Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new Size(238, 318);
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this.pnlInner.Controls.Add(this.btnNewPWConfirm);
            this.pnlInner.Controls.Add(this.btnScreenLevelSecurity);
            this.pnlInner.Controls.Add(this.btnNewPW);
            this.pnlInner.Controls.Add(this.btnEnableSecurity);
            this.pnlInner.Controls.Add(this.btnOldPW);
            this.pnlInner.Controls.Add(this.lblSecurityLevel);
            this.pnlInner.Controls.Add(this.label4);
            this.pnlInner.Controls.Add(this.label3);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnOk);
            this.pnlInner.Controls.Add(this.label1);
            this.pnlInner.Location = new Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new Size(232, 295);
            // 
            // btnNewPWConfirm
            // 
            this.btnNewPWConfirm.BtnText = "Disabled";
            this.btnNewPWConfirm.BtnTextSize = 11;
            this.btnNewPWConfirm.Location = new Point(124, 151);
            this.btnNewPWConfirm.Name = "btnNewPWConfirm";
            this.btnNewPWConfirm.NoteCaption = "aaaa";
            this.btnNewPWConfirm.NoteText = "aaaaa";
            this.btnNewPWConfirm.Size = new Size(100, 37);
            this.btnNewPWConfirm.StrImgDn = "37_100";
            this.btnNewPWConfirm.StrImgUp = "37_100";
            this.btnNewPWConfirm.Click += new EventHandler(this.btnNewPWConfirm_Click);
            // 
            // btnScreenLevelSecurity
            // 
            this.btnScreenLevelSecurity.BtnText = "Protected Screens";
            this.btnScreenLevelSecurity.BtnTextSize = 11;
            this.btnScreenLevelSecurity.Location = new Point(75, 198);
            this.btnScreenLevelSecurity.Name = "btnScreenLevelSecurity";
            this.btnScreenLevelSecurity.NoteCaption = "aaaa";
            this.btnScreenLevelSecurity.NoteText = "aaaaa";
            this.btnScreenLevelSecurity.Size = new Size(150, 37);
            // In this layout the wide Protected Screens button uses its own "37_150" images, while
            // the 800 layout reuses the "37_100" images for the same 150-pixel-wide button.
            this.btnScreenLevelSecurity.StrImgDn = "37_150";
            this.btnScreenLevelSecurity.StrImgUp = "37_150";
            this.btnScreenLevelSecurity.Click += new EventHandler(this.btnScreenLevelSecurity_Click);
            // 
            // btnNewPW
            // 
            this.btnNewPW.BtnText = "Disabled";
            this.btnNewPW.BtnTextSize = 11;
            this.btnNewPW.Location = new Point(124, 107);
            this.btnNewPW.Name = "btnNewPW";
            this.btnNewPW.NoteCaption = "aaaa";
            this.btnNewPW.NoteText = "aaaaa";
            this.btnNewPW.Size = new Size(100, 37);
            this.btnNewPW.StrImgDn = "37_100";
            this.btnNewPW.StrImgUp = "37_100";
            this.btnNewPW.Click += new EventHandler(this.btnNewPW_Click);
            // 
            // btnEnableSecurity
            // 
            this.btnEnableSecurity.BtnText = "Disabled";
            this.btnEnableSecurity.BtnTextSize = 11;
            this.btnEnableSecurity.Location = new Point(125, 9);
            this.btnEnableSecurity.Name = "btnEnableSecurity";
            this.btnEnableSecurity.NoteCaption = "aaaa";
            this.btnEnableSecurity.NoteText = "aaaaa";
            this.btnEnableSecurity.Size = new Size(100, 37);
            this.btnEnableSecurity.StrImgDn = "37_100";
            this.btnEnableSecurity.StrImgUp = "37_100";
            this.btnEnableSecurity.Click += new EventHandler(this.btnEnableSecurity_Click);
            // 
            // btnOldPW
            // 
            this.btnOldPW.BtnText = "Disabled";
            this.btnOldPW.BtnTextSize = 11;
            this.btnOldPW.Location = new Point(124, 58);
            this.btnOldPW.Name = "btnOldPW";
            this.btnOldPW.NoteCaption = "aaaa";
            this.btnOldPW.NoteText = "aaaaa";
            this.btnOldPW.Size = new Size(100, 37);
            this.btnOldPW.StrImgDn = "37_100";
            this.btnOldPW.StrImgUp = "37_100";
            this.btnOldPW.Click += new EventHandler(this.btnOldPW_Click);
            // 
            // lblSecurityLevel
            // 
            this.lblSecurityLevel.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.lblSecurityLevel.Location = new Point(7, 19);
            this.lblSecurityLevel.Name = "lblSecurityLevel";
            this.lblSecurityLevel.Size = new Size(113, 27);
            this.lblSecurityLevel.Text = "Security:";
            // 
            // label4
            // 
            this.label4.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label4.Location = new Point(7, 161);
            this.label4.Name = "label4";
            this.label4.Size = new Size(113, 27);
            this.label4.Text = "Confirm New:";
            // 
            // label3
            // 
            this.label3.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label3.Location = new Point(7, 117);
            this.label3.Name = "label3";
            this.label3.Size = new Size(113, 27);
            this.label3.Text = "New Password:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            this.btnCancel.Location = new Point(156, 252);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new EventHandler(this.btnCancel_click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new Point(90, 252);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Set the device name to the contents of the input field.";
            this.btnOk.Size = new Size(55, 37);
            this.btnOk.StrImgDisabled = "37_55";
            this.btnOk.StrImgDn = "37_55";
            this.btnOk.StrImgUp = "37_55";
            this.btnOk.Click += new EventHandler(this.btnOK_click);
            // 
            // HomeSettingsFrm_Security
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HomeSettingsFrm_Security";
            this.Text = "BelmeLor Mobile";
            this.WindowState = FormWindowState.Maximized;
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Sets the initial control state from TSSettings in three ordered steps. The first sets
        /// the toggle text. The second handles the "RESET" password. The third disables and blanks
        /// the password buttons when the toggle reads "Disabled". The third step reads the toggle
        /// text set by the first step, so reordering them changes which buttons end up enabled.
        /// </summary>
        private void populateFields()
        {
            // The stored password is read before any button is touched, so the snapshot reflects
            // the settings as they were when the form opened.
            original = TSSettings.Instance.ScreenPassword;
            if (TSSettings.Instance.screenPassEnabled)
            {
                btnEnableSecurity.BtnText = "Enabled";
                // When security is already on, the three password buttons start empty and stay
                // enabled. An OK with the old password left blank will then fail its check unless
                // the stored password is itself empty.
                btnOldPW.BtnText = btnNewPW.BtnText = btnNewPWConfirm.BtnText = "";
            }
            else
            {
                btnEnableSecurity.BtnText = "Disabled";
                wasDisabled = true;
            }
            // A stored password of exactly "RESET" marks the first-time state. All three password
            // buttons are disabled and blanked here, and firstTimePW keeps btnOldPW disabled later
            // when the toggle is switched on.
            if (TSSettings.Instance.ScreenPassword == "RESET")
            {
                btnOldPW.Enabled = btnNewPW.Enabled = btnNewPWConfirm.Enabled = false;
                btnOldPW.BtnText = btnNewPW.BtnText = btnNewPWConfirm.BtnText = "";
                firstTimePW = true;
            }
            // Tests the button text rather than the setting, so it covers both the value read
            // above and any later path that leaves the toggle at "Disabled".
            if (btnEnableSecurity.BtnText == "Disabled")
            {
                btnOldPW.Enabled = btnNewPW.Enabled = btnNewPWConfirm.Enabled = false;
                btnOldPW.BtnText = btnNewPW.BtnText = btnNewPWConfirm.BtnText = "";
                // Invalidate forces the custom buttons to repaint, so their disabled look and
                // blank text appear at once.
                btnOldPW.Invalidate();
                btnNewPW.Invalidate();
                btnNewPWConfirm.Invalidate();
            }
        }
        /// <summary>
        /// Closes the form with Cancel without touching TSSettings. Any values typed into the
        /// password buttons are simply dropped with the form.
        /// </summary>
        private void btnCancel_click(object sender, EventArgs e)
        {
            // Fullscreen.DontDeactivate is set before DialogResult, so it is already true when the
            // form closes.
            Fullscreen.DontDeactivate = true;
            DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Opens the text-input dialog seeded with the button's current text. Only a Yes result
        /// copies returnText back into the button. Any other result leaves the earlier entry
        /// untouched.
        /// </summary>
        private void btnOldPW_Click(object sender, EventArgs e)
        {
            TextInputDialog dlg = new TextInputDialog("Old Password:", 6, Restriction_mode.PASSWORD_DONT_SHOW_DISABLE_CHK, false, 0, 999999, btnOldPW.BtnText);
            // Fullscreen.openingNewForm is set just before ShowDialog, so it is already true while
            // the child dialog opens over this form.
            Fullscreen.openingNewForm = true;
            DialogResult result = dlg.ShowDialog(this);
            if (result == DialogResult.Yes)
            {
                btnOldPW.BtnText = dlg.returnText;
            }
        }
        /// <summary>
        /// Same pattern as the old-password entry, but it builds the dialog in UNSIGNED_INT mode
        /// with 1000 and 999999 as arguments, where the old-password dialog passes 0 and 999999.
        /// </summary>
        private void btnNewPW_Click(object sender, EventArgs e)
        {
            TextInputDialog dlg = new TextInputDialog("New Password:", 6, Restriction_mode.UNSIGNED_INT, false, 1000, 999999, btnNewPW.BtnText);
            Fullscreen.openingNewForm = true;
            DialogResult result = dlg.ShowDialog(this);
            if (result == DialogResult.Yes)
            {
                btnNewPW.BtnText = dlg.returnText;
            }
        }
        /// <summary>
        /// Fills the confirm field with the same dialog settings as btnNewPW_Click. btnOK_click
        /// compares the two by exact string equality, so the two entries must match exactly.
        /// </summary>
        private void btnNewPWConfirm_Click(object sender, EventArgs e)
        {
            TextInputDialog dlg = new TextInputDialog("Confirm New Password:", 6, Restriction_mode.UNSIGNED_INT, false, 1000, 999999, btnNewPWConfirm.BtnText);
            Fullscreen.openingNewForm = true;
            DialogResult result = dlg.ShowDialog(this);
            if (result == DialogResult.Yes)
            {
                btnNewPWConfirm.BtnText = dlg.returnText;
            }
        }
        /// <summary>
        /// Validates and saves the form's settings. The three exits that only show a message return
        /// without setting DialogResult, so the form stays open for correction. Only a successful
        /// save sets Yes, and any exception while writing the settings sets Retry.
        /// </summary>
        private void btnOK_click(object sender, EventArgs e)
        {
            try
            {
                // The toggle text, not TSSettings, decides the path. Switching it to Disabled
                // skips all password checks below.
                if (btnEnableSecurity.BtnText == "Enabled")
                {
                    //new screen security just enabled (or background changing password)
                    if (TSSettings.Instance.ScreenPassword == "RESET")
                    {
                        // In the "RESET" state only the new and confirm fields count. For example,
                        // new "4321" and confirm "4321" store "4321" and turn the lock on, while
                        // new "4321" and confirm "4322" stop with an error.
                        if (btnNewPW.BtnText != "" && btnNewPW.BtnText == btnNewPWConfirm.BtnText)
                        {
                            TSSettings.Instance.ScreenPassword = btnNewPWConfirm.BtnText;
                            TSSettings.Instance.screenPassEnabled = true;
                        }
                        else
                        {
                            // If either field is empty the user is told a password is needed.
                            // Otherwise both are filled but differ, so the second message reports
                            // the mismatch.
                            if (btnNewPW.BtnText == "" || btnNewPWConfirm.BtnText == "")
                                tsMessage.Show(this, "You need a new password.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.BLUE);
                            else
                                tsMessage.Show(this, "\"New password\"" + (btnNewPW.BtnText == "" ? " cannot be empty." : " did not match \"Confirm New\" password."), "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.BLUE);
                            return;
                        }
                    } //change screen security, or change screen security password
                    else
                    {
                        // Outside the "RESET" state, the old-password text must equal the stored
                        // password exactly before anything is written. With stored "1234", an old
                        // entry of "1234" passes and "123" shows the old-password error.
                        if (btnOldPW.BtnText == TSSettings.Instance.ScreenPassword)
                        {
                            // Leaving both new fields empty keeps the current password and only
                            // turns the lock on. This is how a user re-enables security without
                            // changing the password.
                            if (btnNewPW.BtnText == "" && btnNewPWConfirm.BtnText == "")
                                TSSettings.Instance.screenPassEnabled = true;
                            else if (btnNewPW.BtnText != "" && btnNewPW.BtnText == btnNewPWConfirm.BtnText)
                            {
                                TSSettings.Instance.ScreenPassword = btnNewPWConfirm.BtnText;
                                TSSettings.Instance.screenPassEnabled = true;
                            }
                            else
                            {
                                tsMessage.Show(this, "\"New password\" did not match \"Confirm New\" password.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.BLUE);
                                return;
                            }
                        }
                        else
                        {
                            tsMessage.Show(this, "\"Old password\" did not match.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.BLUE);
                            return;
                        }
                    }
                }
                else
                {
                    // Turning security off only clears the enabled flag. The stored password is
                    // kept, and no old password is required.
                    TSSettings.Instance.screenPassEnabled = false;
                }
                // These MainFrm flags are updated only after TSSettings has been written and no
                // validation return has been taken. isLocked is cleared on every successful save,
                // whether the lock ends up on or off.
                MainFrm.isLockEnabled = btnEnableSecurity.BtnText == "Enabled";
                MainFrm.isLocked = false;
                this.DialogResult = DialogResult.Yes;
            }
            catch (Exception)
            {
                // Retry reports to the caller that saving threw partway through. Settings written
                // before the exception are not rolled back.
                this.DialogResult = DialogResult.Retry;
            }
        }
        /// <summary>
        /// Flips the toggle between "Disabled" and "Enabled" and keeps the password buttons in step
        /// with it. Turning it off blanks all three entries. Turning it on re-enables them but
        /// keeps any text they still hold.
        /// </summary>
        private void btnEnableSecurity_Click(object sender, EventArgs e)
        {
            if (btnEnableSecurity.BtnText == "Enabled")
            {
                btnEnableSecurity.BtnText = "Disabled";
                btnOldPW.Enabled = btnNewPW.Enabled = btnNewPWConfirm.Enabled = false;
                btnOldPW.Invalidate();
                btnNewPW.Invalidate();
                btnNewPWConfirm.Invalidate();
                // Blanking the entries on disable means that switching back to Enabled starts from
                // empty fields, so stale values are never compared in btnOK_click.
                btnOldPW.BtnText = btnNewPW.BtnText = btnNewPWConfirm.BtnText = "";
            }
            else
            {
                btnEnableSecurity.BtnText = "Enabled";
                // The new and confirm buttons are always re-enabled, but the old-password button
                // is only re-enabled when firstTimePW is false. In the "RESET" state the
                // old-password entry is never required.
                btnNewPW.Enabled = btnNewPWConfirm.Enabled = true;
                if (!firstTimePW) btnOldPW.Enabled = true;
                btnOldPW.Invalidate();
                btnNewPW.Invalidate();
                btnNewPWConfirm.Invalidate();
            }
        }
        /// <summary>
        /// Opens the protected-screen selection form modally. Its result is ignored, so whatever it
        /// changes is applied by that form itself, independently of this form's OK or Cancel.
        /// </summary>
        private void btnScreenLevelSecurity_Click(object sender, EventArgs e)
        {
            HomeSettingsFrm_SecurityScreenSelect dlg = new HomeSettingsFrm_SecurityScreenSelect();
            dlg.ShowDialog(this);
        }

        /// <summary>
        /// Runs on every resize of the 800 layout and passes this form with ScreenTilt.PORTRAIT to
        /// MobileUtils.holdScreenRotation.
        /// </summary>
        private void HomeSettingsFrm_Security_Resize(object sender, EventArgs e)
        {
            BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.PORTRAIT);
        }
    }
}
