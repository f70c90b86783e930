/*
 * A hub form that opens the security and units screens and two folder pickers, and writes each
 * chosen folder back to the TSSettings singleton. Every child screen goes through showScreen,
 * which marks Fullscreen.openingNewForm, shows the screen modally and passes a Retry result up to
 * this form. The folder labels are filled from TSSettings at construction and refreshed after each
 * accepted change. Activation, deactivation and resize are handed to Fullscreen and MobileUtils.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BelmeLor;
using ElroFen.Controls;

namespace ElroFen.Dialogs
{
    /// <summary>
    /// Application settings hub: screen security, measurement units, and the datalog and
    /// settings-file folders. It is itself the HOME_APPLICATION_SETTINGS screen. Back closes with
    /// OK; Retry from a screen closes it with Retry, which its callers pass on.
    /// </summary>
    public class HomeSettingsFrm_ProgramSettings : BelmeLor.TSForm
    {
        /// <summary>
        /// The designer code adds nothing to it, so it stays null and Dispose goes straight to the
        /// base form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Panel pnlOuter;
        private Panel pnlInner;
        private Label label1;
        private BelmeLor.Controls.PPCToolTipButton btnSecurity;
        private BelmeLor.Controls.PPCToolTipButton btnUnits;
        private BelmeLor.Controls.PPCToolTipButton btnLogFolder;
        private Label lblLogFolder;
        private BelmeLor.Controls.PPCToolTipButton btnSettingsFolder;
        private Label lblSettingsFolder;
        private BelmeLor.Controls.PPCToolTipButton btnBack;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlOuter = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.btnSecurity = new BelmeLor.Controls.PPCToolTipButton();
            this.btnUnits = new BelmeLor.Controls.PPCToolTipButton();
            this.btnLogFolder = new BelmeLor.Controls.PPCToolTipButton();
            this.lblLogFolder = new System.Windows.Forms.Label();
            this.btnSettingsFolder = new BelmeLor.Controls.PPCToolTipButton();
            this.lblSettingsFolder = new System.Windows.Forms.Label();
            this.btnBack = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();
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
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.RoyalBlue;
            this.label1.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(212, 20);
            this.label1.Text = "Program Settings";
            // 
            // pnlInner
            // 
            this.pnlInner.Controls.Add(this.btnSecurity);
            this.pnlInner.Controls.Add(this.btnUnits);
            this.pnlInner.Controls.Add(this.btnLogFolder);
            this.pnlInner.Controls.Add(this.lblLogFolder);
            this.pnlInner.Controls.Add(this.btnSettingsFolder);
            this.pnlInner.Controls.Add(this.lblSettingsFolder);
            this.pnlInner.Controls.Add(this.btnBack);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(232, 295);
            // 
            // btnSecurity
            // 
            this.btnSecurity.BtnText = "Security";
            this.btnSecurity.BtnTextSize = 12;
            this.btnSecurity.Location = new System.Drawing.Point(6, 10);
            this.btnSecurity.Name = "btnSecurity";
            this.btnSecurity.NoteCaption = "Security";
            this.btnSecurity.NoteText = "Screen password and protected screens.";
            this.btnSecurity.Size = new System.Drawing.Size(220, 37);
            this.btnSecurity.StrImgDn = "37_220";
            this.btnSecurity.StrImgUp = "37_220";
            this.btnSecurity.Click += new System.EventHandler(this.btnSecurity_Click);
            // 
            // btnUnits
            // 
            this.btnUnits.BtnText = "Units";
            this.btnUnits.BtnTextSize = 12;
            this.btnUnits.Location = new System.Drawing.Point(6, 55);
            this.btnUnits.Name = "btnUnits";
            this.btnUnits.NoteCaption = "Units";
            this.btnUnits.NoteText = "Pressure and temperature units.";
            this.btnUnits.Size = new System.Drawing.Size(220, 37);
            this.btnUnits.StrImgDn = "37_220";
            this.btnUnits.StrImgUp = "37_220";
            this.btnUnits.Click += new System.EventHandler(this.btnUnits_Click);
            // 
            // btnLogFolder
            // 
            this.btnLogFolder.BtnText = "Datalog Folder";
            this.btnLogFolder.BtnTextSize = 12;
            this.btnLogFolder.Location = new System.Drawing.Point(6, 100);
            this.btnLogFolder.Name = "btnLogFolder";
            this.btnLogFolder.NoteCaption = "Datalog Folder";
            this.btnLogFolder.NoteText = "Folder that datalogs are downloaded to.";
            this.btnLogFolder.Size = new System.Drawing.Size(220, 37);
            this.btnLogFolder.StrImgDn = "37_220";
            this.btnLogFolder.StrImgUp = "37_220";
            this.btnLogFolder.Click += new System.EventHandler(this.btnLogFolder_Click);
            // 
            // lblLogFolder
            // 
            this.lblLogFolder.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            this.lblLogFolder.Location = new System.Drawing.Point(6, 139);
            this.lblLogFolder.Name = "lblLogFolder";
            this.lblLogFolder.Size = new System.Drawing.Size(220, 16);
            // 
            // btnSettingsFolder
            // 
            this.btnSettingsFolder.BtnText = "Settings Folder";
            this.btnSettingsFolder.BtnTextSize = 12;
            this.btnSettingsFolder.Location = new System.Drawing.Point(6, 160);
            this.btnSettingsFolder.Name = "btnSettingsFolder";
            this.btnSettingsFolder.NoteCaption = "Settings Folder";
            this.btnSettingsFolder.NoteText = "Folder that vehicle settings files are saved to and loaded from.";
            this.btnSettingsFolder.Size = new System.Drawing.Size(220, 37);
            this.btnSettingsFolder.StrImgDn = "37_220";
            this.btnSettingsFolder.StrImgUp = "37_220";
            this.btnSettingsFolder.Click += new System.EventHandler(this.btnSettingsFolder_Click);
            // 
            // lblSettingsFolder
            // 
            this.lblSettingsFolder.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            this.lblSettingsFolder.Location = new System.Drawing.Point(6, 199);
            this.lblSettingsFolder.Name = "lblSettingsFolder";
            this.lblSettingsFolder.Size = new System.Drawing.Size(220, 16);
            // 
            // btnBack
            // 
            this.btnBack.BtnText = "Back";
            this.btnBack.BtnTextSize = 12;
            this.btnBack.Location = new System.Drawing.Point(156, 252);
            this.btnBack.Name = "btnBack";
            this.btnBack.NoteCaption = "Back";
            this.btnBack.NoteText = "Return to the previous screen.";
            this.btnBack.Size = new System.Drawing.Size(70, 37);
            this.btnBack.StrImgDn = "37_70";
            this.btnBack.StrImgUp = "37_70";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // HomeSettingsFrm_ProgramSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HomeSettingsFrm_ProgramSettings";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.HomeSettingsFrm_ProgramSettings_Load);
            this.Activated += new System.EventHandler(this.HomeSettingsFrm_ProgramSettings_Activated);
            this.Deactivate += new System.EventHandler(this.HomeSettingsFrm_ProgramSettings_Deactivate);
            this.Resize += new System.EventHandler(this.HomeSettingsFrm_ProgramSettings_Resize);
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public HomeSettingsFrm_ProgramSettings()
        {
            InitializeComponent();
            // Runs after InitializeComponent, because the labels it writes exist only from that
            // point.
            populateFields();
        }

        /// <summary>
        /// Shows the two folders the rest of the program reads.
        /// </summary>
        private void populateFields()
        {
            lblLogFolder.Text = TSSettings.Instance.LogFolderPath;
            lblSettingsFolder.Text = TSSettings.Instance.XMLSettingsPath;
        }

        /// <summary>
        /// Shows a settings screen. Retry closes this hub with Retry; Abort has already been set
        /// on this form by TSForm.ShowDialog.
        /// </summary>
        private DialogResult showScreen(BelmeLor.TSForm screen)
        {
            // Set just before ShowDialog, because this form deactivates as soon as the child
            // appears.
            Fullscreen.openingNewForm = true;
            DialogResult dr = screen.ShowDialog(this);
            if (dr == DialogResult.Retry)
                this.DialogResult = DialogResult.Retry;
            return dr;
        }

        private void HomeSettingsFrm_ProgramSettings_Load(object sender, EventArgs e)
        {
            // As on the other protected screens, a failed check closes the form with Abort.
            if (!ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.HOME_APPLICATION_SETTINGS))
                this.DialogResult = DialogResult.Abort;
        }

        private void btnSecurity_Click(object sender, EventArgs e)
        {
            showScreen(new HomeSettingsFrm_Security());
        }

        private void btnUnits_Click(object sender, EventArgs e)
        {
            showScreen(new HomeSettingsFrm_UnitMeasurement());
        }

        /// <summary>
        /// The folder browser checks its own protected screen. Its path has no trailing backslash,
        /// and file names are appended directly to the setting, so one is added as the other
        /// callers do.
        /// </summary>
        private void btnLogFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserForm folderSel = new FolderBrowserForm(FolderBrowserForm.FolderType.DATALOG_DOWNLOAD, TSSettings.Instance.LogFolderPath);
            if (showScreen(folderSel) == DialogResult.OK)
            {
                // Example: a returned path of \Storage\Logs is stored, and then shown in the
                // label, as \Storage\Logs\.
                TSSettings.Instance.LogFolderPath = folderSel.returnPath + "\\";
                populateFields();
            }
        }

        private void btnSettingsFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserForm folderSel = new FolderBrowserForm(FolderBrowserForm.FolderType.SETTING_FILES, TSSettings.Instance.XMLSettingsPath);
            if (showScreen(folderSel) == DialogResult.OK)
            {
                // Same trailing-backslash rule as the datalog folder, and populateFields then
                // shows the stored path.
                TSSettings.Instance.XMLSettingsPath = folderSel.returnPath + "\\";
                populateFields();
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // DontDeactivate is raised before DialogResult closes the form, the same order that
            // every Back and Cancel handler in these forms uses.
            Fullscreen.DontDeactivate = true;
            this.DialogResult = DialogResult.OK;
        }

        private void HomeSettingsFrm_ProgramSettings_Activated(object sender, EventArgs e)
        {
            // Every full-screen form here wires Activated and Deactivate to Fullscreen in the same
            // way.
            Fullscreen.doActivateForm(this);
        }

        private void HomeSettingsFrm_ProgramSettings_Deactivate(object sender, EventArgs e)
        {
            Fullscreen.doDeactivateForm(this);
        }

        private void HomeSettingsFrm_ProgramSettings_Resize(object sender, EventArgs e)
        {
            // Runs on every resize, so the portrait hold is applied again whenever the form's size
            // changes.
            MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
        }
    }
}
