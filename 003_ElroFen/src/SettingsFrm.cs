/*
 * A menu form for the connected unit's settings. The constructor titles it with the name in
 * MainFrm.m_unitProps, and each button opens one child screen through showScreen. The network
 * buttons check NETWORK_SETTINGS, and Display Access and Aux Module check ADVANCED_SETTINGS,
 * before building their screen. Only the Aux Module button writes to the unit: it changes the
 * shared m_unitProps and commits it over HomeFrm.instance.connMgr.link. Activation, deactivation
 * and resize are passed to Fullscreen and MobileUtils.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BelmeLor;
using ElroFen.Controls;
using ElroFen.Dialogs;

namespace ElroFen
{
    /// <summary>
    /// Vehicle settings hub opened from MainFrm. Each button opens one settings screen. Back closes
    /// with OK, so MainFrm refreshes; a screen that returns Retry (the link failed) closes the hub
    /// with Retry, so MainFrm reconnects. An Abort from a screen has already been passed to this
    /// form by TSForm.ShowDialog and closes it too.
    /// </summary>
    public class SettingsFrm : TSForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel panel1;
        private ElroFen.Controls.ButtonWImgBg btnBack;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label9;
        private BelmeLor.Controls.PPCToolTipButton btnGeneral;
        private BelmeLor.Controls.PPCToolTipButton btnWheel;
        private BelmeLor.Controls.PPCToolTipButton btnEthernet;
        private BelmeLor.Controls.PPCToolTipButton btnDNS;
        private BelmeLor.Controls.PPCToolTipButton btnCellular;
        private BelmeLor.Controls.PPCToolTipButton btnRegistration;
        private BelmeLor.Controls.PPCToolTipButton btnDisplayAccess;
        private BelmeLor.Controls.PPCToolTipButton btnAuxMode;
        private BelmeLor.Controls.PPCToolTipButton btnFirmware;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Two columns of buttons; their order follows the unit's settings groups: general and
        /// wheel, the four network screens, then display access, auxiliary module and firmware.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnBack = new ElroFen.Controls.ButtonWImgBg();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.btnGeneral = new BelmeLor.Controls.PPCToolTipButton();
            this.btnWheel = new BelmeLor.Controls.PPCToolTipButton();
            this.btnEthernet = new BelmeLor.Controls.PPCToolTipButton();
            this.btnDNS = new BelmeLor.Controls.PPCToolTipButton();
            this.btnCellular = new BelmeLor.Controls.PPCToolTipButton();
            this.btnRegistration = new BelmeLor.Controls.PPCToolTipButton();
            this.btnDisplayAccess = new BelmeLor.Controls.PPCToolTipButton();
            this.btnAuxMode = new BelmeLor.Controls.PPCToolTipButton();
            this.btnFirmware = new BelmeLor.Controls.PPCToolTipButton();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label1.Location = new System.Drawing.Point(34, -1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(193, 16);
            this.label1.Text = "Name";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label6.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label6.Location = new System.Drawing.Point(34, 15);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(190, 19);
            this.label6.Text = "Settings";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel1.Controls.Add(this.btnBack);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Location = new System.Drawing.Point(1, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(238, 31);
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(1, 0);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(34, 31);
            this.btnBack.StrImgDn = "backDown.bmp";
            this.btnBack.StrImgUp = "back.bmp";
            this.btnBack.Click += new System.EventHandler(this.btnBack_click);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel3.Controls.Add(this.label9);
            this.panel3.Location = new System.Drawing.Point(1, 1);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(238, 17);
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.label9.ForeColor = System.Drawing.Color.White;
            this.label9.Location = new System.Drawing.Point(4, -1);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(160, 17);
            this.label9.Text = "BelmeLor Mobile";
            // 
            // btnGeneral
            // 
            this.btnGeneral.BtnText = "General";
            this.btnGeneral.BtnTextSize = 10;
            this.btnGeneral.Location = new System.Drawing.Point(15, 60);
            this.btnGeneral.Name = "btnGeneral";
            this.btnGeneral.NoteCaption = "General";
            this.btnGeneral.NoteText = "Unit name, clock, log interval, altitude and relay.";
            this.btnGeneral.Size = new System.Drawing.Size(100, 37);
            this.btnGeneral.StrImgDn = "37_100";
            this.btnGeneral.StrImgUp = "37_100";
            this.btnGeneral.Click += new System.EventHandler(this.btnGeneral_Click);
            // 
            // btnWheel
            // 
            this.btnWheel.BtnText = "Wheel";
            this.btnWheel.BtnTextSize = 10;
            this.btnWheel.Location = new System.Drawing.Point(125, 60);
            this.btnWheel.Name = "btnWheel";
            this.btnWheel.NoteCaption = "Wheel";
            this.btnWheel.NoteText = "Alerts, wheel configuration and template.";
            this.btnWheel.Size = new System.Drawing.Size(100, 37);
            this.btnWheel.StrImgDn = "37_100";
            this.btnWheel.StrImgUp = "37_100";
            this.btnWheel.Click += new System.EventHandler(this.btnWheel_Click);
            // 
            // btnEthernet
            // 
            this.btnEthernet.BtnText = "Ethernet";
            this.btnEthernet.BtnTextSize = 10;
            this.btnEthernet.Location = new System.Drawing.Point(15, 105);
            this.btnEthernet.Name = "btnEthernet";
            this.btnEthernet.NoteCaption = "Ethernet";
            this.btnEthernet.NoteText = "IP address, gateway, subnet mask and listening port.";
            this.btnEthernet.Size = new System.Drawing.Size(100, 37);
            this.btnEthernet.StrImgDn = "37_100";
            this.btnEthernet.StrImgUp = "37_100";
            this.btnEthernet.Click += new System.EventHandler(this.btnEthernet_Click);
            // 
            // btnDNS
            // 
            this.btnDNS.BtnText = "DNS";
            this.btnDNS.BtnTextSize = 10;
            this.btnDNS.Location = new System.Drawing.Point(125, 105);
            this.btnDNS.Name = "btnDNS";
            this.btnDNS.NoteCaption = "DNS";
            this.btnDNS.NoteText = "Primary and secondary DNS servers.";
            this.btnDNS.Size = new System.Drawing.Size(100, 37);
            this.btnDNS.StrImgDn = "37_100";
            this.btnDNS.StrImgUp = "37_100";
            this.btnDNS.Click += new System.EventHandler(this.btnDNS_Click);
            // 
            // btnCellular
            // 
            this.btnCellular.BtnText = "Cellular";
            this.btnCellular.BtnTextSize = 10;
            this.btnCellular.Location = new System.Drawing.Point(15, 150);
            this.btnCellular.Name = "btnCellular";
            this.btnCellular.NoteCaption = "Cellular";
            this.btnCellular.NoteText = "APN, user, password, listening port and roaming.";
            this.btnCellular.Size = new System.Drawing.Size(100, 37);
            this.btnCellular.StrImgDn = "37_100";
            this.btnCellular.StrImgUp = "37_100";
            this.btnCellular.Click += new System.EventHandler(this.btnCellular_Click);
            // 
            // btnRegistration
            // 
            this.btnRegistration.BtnText = "Registration";
            this.btnRegistration.BtnTextSize = 10;
            this.btnRegistration.Location = new System.Drawing.Point(125, 150);
            this.btnRegistration.Name = "btnRegistration";
            this.btnRegistration.NoteCaption = "Registration";
            this.btnRegistration.NoteText = "Server registration mode, address, port and interval.";
            this.btnRegistration.Size = new System.Drawing.Size(100, 37);
            this.btnRegistration.StrImgDn = "37_100";
            this.btnRegistration.StrImgUp = "37_100";
            this.btnRegistration.Click += new System.EventHandler(this.btnRegistration_Click);
            // 
            // btnDisplayAccess
            // 
            this.btnDisplayAccess.BtnText = "Display Access";
            this.btnDisplayAccess.BtnTextSize = 9;
            this.btnDisplayAccess.Location = new System.Drawing.Point(15, 195);
            this.btnDisplayAccess.Name = "btnDisplayAccess";
            this.btnDisplayAccess.NoteCaption = "Display Access";
            this.btnDisplayAccess.NoteText = "Access level of the display unit.";
            this.btnDisplayAccess.Size = new System.Drawing.Size(100, 37);
            this.btnDisplayAccess.StrImgDn = "37_100";
            this.btnDisplayAccess.StrImgUp = "37_100";
            this.btnDisplayAccess.Click += new System.EventHandler(this.btnDisplayAccess_Click);
            // 
            // btnAuxMode
            // 
            this.btnAuxMode.BtnText = "Aux Module";
            this.btnAuxMode.BtnTextSize = 10;
            this.btnAuxMode.Location = new System.Drawing.Point(125, 195);
            this.btnAuxMode.Name = "btnAuxMode";
            this.btnAuxMode.NoteCaption = "Aux Module";
            this.btnAuxMode.NoteText = "Auxiliary module mode.";
            this.btnAuxMode.Size = new System.Drawing.Size(100, 37);
            this.btnAuxMode.StrImgDn = "37_100";
            this.btnAuxMode.StrImgUp = "37_100";
            this.btnAuxMode.Click += new System.EventHandler(this.btnAuxMode_Click);
            // 
            // btnFirmware
            // 
            this.btnFirmware.BtnText = "Firmware";
            this.btnFirmware.BtnTextSize = 10;
            this.btnFirmware.Location = new System.Drawing.Point(15, 240);
            this.btnFirmware.Name = "btnFirmware";
            this.btnFirmware.NoteCaption = "Firmware";
            this.btnFirmware.NoteText = "Program the unit's firmware.";
            this.btnFirmware.Size = new System.Drawing.Size(100, 37);
            this.btnFirmware.StrImgDn = "37_100";
            this.btnFirmware.StrImgUp = "37_100";
            this.btnFirmware.Click += new System.EventHandler(this.btnFirmware_Click);
            // 
            // SettingsFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnGeneral);
            this.Controls.Add(this.btnWheel);
            this.Controls.Add(this.btnEthernet);
            this.Controls.Add(this.btnDNS);
            this.Controls.Add(this.btnCellular);
            this.Controls.Add(this.btnRegistration);
            this.Controls.Add(this.btnDisplayAccess);
            this.Controls.Add(this.btnAuxMode);
            this.Controls.Add(this.btnFirmware);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsFrm";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler(this.SettingsFrm_Deactivate);
            this.Activated += new System.EventHandler(this.SettingsFrm_Activated);
            this.Resize += new System.EventHandler(this.SettingsFrm_Resize);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public SettingsFrm()
        {
            InitializeComponent();
            // Reads the shared unit properties, so m_unitProps must be loaded before the hub is
            // built. The name is not refreshed while the hub stays open.
            label1.Text = MainFrm.m_unitProps.Name.Value;
        }

        /// <summary>
        /// Shows a settings screen. Retry closes this hub with Retry; Abort has already been set
        /// on this form by TSForm.ShowDialog. Any other result keeps the hub open.
        /// </summary>
        private DialogResult showScreen(TSForm screen)
        {
            // Raised before ShowDialog, because this form deactivates as soon as the child
            // appears.
            Fullscreen.openingNewForm = true;
            DialogResult dr = screen.ShowDialog(this);
            // Example: a screen returns Retry, so Retry is set here, and the hub closes once the
            // click handler that called showScreen returns.
            if (dr == DialogResult.Retry)
                this.DialogResult = DialogResult.Retry;
            return dr;
        }

        // General, Wheel and Firmware check their own protected screens when they load or act.
        private void btnGeneral_Click(object sender, EventArgs e)
        {
            showScreen(new SettingsGeneralFrm());
        }

        private void btnWheel_Click(object sender, EventArgs e)
        {
            showScreen(new SettingsWheelFrm());
        }

        private void btnFirmware_Click(object sender, EventArgs e)
        {
            showScreen(new SettingsProgramFirmware());
        }

        private void btnEthernet_Click(object sender, EventArgs e)
        {
            // A failed check returns before the screen is built, so nothing is shown and the hub's
            // DialogResult stays unchanged.
            if (!ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.NETWORK_SETTINGS))
                return;
            showScreen(new SettingsNetworkFrm_NWProperties());
        }

        private void btnDNS_Click(object sender, EventArgs e)
        {
            // This is the same NETWORK_SETTINGS check as Ethernet, because all four network
            // screens share one protection.
            if (!ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.NETWORK_SETTINGS))
                return;
            showScreen(new SettingsNetworkFrm_DNSProperties());
        }

        private void btnCellular_Click(object sender, EventArgs e)
        {
            if (!ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.NETWORK_SETTINGS))
                return;
            showScreen(new SettingsNetworkFrm_CellProperties());
        }

        private void btnRegistration_Click(object sender, EventArgs e)
        {
            if (!ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.NETWORK_SETTINGS))
                return;
            showScreen(new SettingsNetworkRegistrationDialog());
        }

        private void btnDisplayAccess_Click(object sender, EventArgs e)
        {
            // Display Access and Aux Module share the ADVANCED_SETTINGS protection, not the
            // network one.
            if (!ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.ADVANCED_SETTINGS))
                return;
            showScreen(new SettingsDisplayFrm_AccessDialog());
        }

        /// <summary>
        /// The mode dialog only returns its choice; it is committed here as the unit's
        /// AuxModuleMode, which CommitProps sends with the general settings. A failed commit means
        /// the link failed, so the hub closes with Retry.
        /// </summary>
        private void btnAuxMode_Click(object sender, EventArgs e)
        {
            if (!ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.ADVANCED_SETTINGS))
                return;
            SettingsGeneralFrm_AuxMode dlg = new SettingsGeneralFrm_AuxMode();
            // Nothing is sent unless the dialog answers Yes with a different mode. For example,
            // picking the mode already set returns without a commit.
            if (showScreen(dlg) == DialogResult.Yes && MainFrm.m_unitProps.AuxModuleMode.Value != dlg.returnVal)
            {
                // Written to the shared properties before the commit, so the new mode stays in
                // m_unitProps even if the commit fails.
                MainFrm.m_unitProps.AuxModuleMode.Value = dlg.returnVal;
                String errMsg;
                // CHANGED_ONLY combined with GENERAL_SETTINGS limits what is sent to changed
                // properties in the general settings group.
                if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link,
                     UnitProperties.PropertyMask.CHANGED_ONLY | UnitProperties.PropertyMask.GENERAL_SETTINGS, out errMsg))
                {
                    // The warning appears before Retry is set, so the user sees it while the hub
                    // is still open.
                    tsMessage.Show(this, "Error setting new auxiliary module mode.", "Error",
                        MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
                    this.DialogResult = DialogResult.Retry;
                }
            }
        }

        private void btnBack_click(object sender, EventArgs e)
        {
            // Raised before DialogResult closes the hub, the same order that LicenseFrm and the
            // program settings hub use.
            Fullscreen.DontDeactivate = true;
            this.DialogResult = DialogResult.OK;
        }

        private void SettingsFrm_Activated(object sender, EventArgs e)
        {
            Fullscreen.doActivateForm(this);
        }

        private void SettingsFrm_Deactivate(object sender, EventArgs e)
        {
            Fullscreen.doDeactivateForm(this);
        }

        private void SettingsFrm_Resize(object sender, EventArgs e)
        {
            // Applies the portrait hold again on every resize.
            MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
        }
    }
}
