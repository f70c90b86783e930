/*
 * A settings form for the connected unit that shows its name and lets the user switch pressure and
 * temperature alerts on or off. It reads from and writes to the shared static MainFrm.m_unitProps
 * object. Each toggle is committed at once over HomeFrm.instance.connMgr.link. Two buttons open
 * child dialogs: a wheel configuration list and a template mode dialog. An Abort result from a
 * child dialog, a missing property object or a failed commit sets this form's DialogResult to
 * Abort, which closes it and passes the failure up to its caller. The Back button closes the form
 * with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BelmeLor;
using ElroFen.Controls;

namespace ElroFen
{
    public class SettingsWheelFrm : TSForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label3;
        private BelmeLor.Controls.PPCToolTipButton btnPressureAlert;
        private BelmeLor.Controls.PPCToolTipButton btnWheelConf;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel1;
        private BelmeLor.Controls.PPCToolTipButton btnTempAlert;
        private System.Windows.Forms.Label label2;
        private ElroFen.Controls.ButtonWImgBg btnBack;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label9;
        private BelmeLor.Controls.PPCToolTipButton btnTemplateMode;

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
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnBack = new ElroFen.Controls.ButtonWImgBg();
            this.label2 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.btnTemplateMode = new BelmeLor.Controls.PPCToolTipButton();
            this.btnTempAlert = new BelmeLor.Controls.PPCToolTipButton();
            this.btnWheelConf = new BelmeLor.Controls.PPCToolTipButton();
            this.btnPressureAlert = new BelmeLor.Controls.PPCToolTipButton();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 96);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 32);
            this.label3.Text = "Pressure Alert:";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label6.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label6.Location = new System.Drawing.Point(96, 15);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(74, 19);
            this.label6.Text = "Wheel";
            // 
            // label7
            // 
            this.label7.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label7.Location = new System.Drawing.Point(34, 15);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(190, 19);
            this.label7.Text = "Settings >";
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label1.Location = new System.Drawing.Point(34, -1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(193, 16);
            this.label1.Text = "Name";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel1.Controls.Add(this.btnBack);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label7);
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
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 146);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 32);
            this.label2.Text = "Temperature Alert:";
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
            // btnTemplateMode
            // 
            this.btnTemplateMode.BtnText = "Wheel Template";
            this.btnTemplateMode.BtnTextSize = 12;
            this.btnTemplateMode.Location = new System.Drawing.Point(10, 191);
            this.btnTemplateMode.Name = "btnTemplateMode";
            this.btnTemplateMode.NoteCaption = "Set Wheel Mode";
            this.btnTemplateMode.NoteText = "Use this option to set the sytem wheel mode.";
            this.btnTemplateMode.Size = new System.Drawing.Size(220, 37);
            this.btnTemplateMode.StrImgDn = "37_220";
            this.btnTemplateMode.StrImgUp = "37_220";
            this.btnTemplateMode.Click += new System.EventHandler(this.btnTemplateMode_Click);
            // 
            // btnTempAlert
            // 
            this.btnTempAlert.BtnText = "Enabled";
            this.btnTempAlert.BtnTextSize = 12;
            this.btnTempAlert.Location = new System.Drawing.Point(110, 141);
            this.btnTempAlert.Name = "btnTempAlert";
            this.btnTempAlert.NoteCaption = "Set Alert Mode";
            this.btnTempAlert.NoteText = "Use this option to configure the sytem alerts.";
            this.btnTempAlert.Size = new System.Drawing.Size(120, 37);
            this.btnTempAlert.StrImgDn = "37_120";
            this.btnTempAlert.StrImgUp = "37_120";
            this.btnTempAlert.Click += new System.EventHandler(this.btnTempAlert_click);
            // 
            // btnWheelConf
            // 
            this.btnWheelConf.BtnText = "Wheel Configuration";
            this.btnWheelConf.BtnTextSize = 12;
            this.btnWheelConf.Location = new System.Drawing.Point(10, 241);
            this.btnWheelConf.Name = "btnWheelConf";
            this.btnWheelConf.NoteCaption = "Wheel Configuration";
            this.btnWheelConf.NoteText = "Use this option to configure the wheel alert thresholds.";
            this.btnWheelConf.Size = new System.Drawing.Size(220, 37);
            this.btnWheelConf.StrImgDn = "37_220";
            this.btnWheelConf.StrImgUp = "37_220";
            this.btnWheelConf.Click += new System.EventHandler(this.btnWheelConf_click);
            // 
            // btnPressureAlert
            // 
            this.btnPressureAlert.BtnText = "Enabled";
            this.btnPressureAlert.BtnTextSize = 12;
            this.btnPressureAlert.Location = new System.Drawing.Point(110, 91);
            this.btnPressureAlert.Name = "btnPressureAlert";
            this.btnPressureAlert.NoteCaption = "Set Alert Mode";
            this.btnPressureAlert.NoteText = "Use this option to configure the sytem alerts.";
            this.btnPressureAlert.Size = new System.Drawing.Size(120, 37);
            this.btnPressureAlert.StrImgDn = "37_120";
            this.btnPressureAlert.StrImgUp = "37_120";
            this.btnPressureAlert.Click += new System.EventHandler(this.btnPressAlert_click);
            // 
            // SettingsWheelFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnTemplateMode);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.btnPressureAlert);
            this.Controls.Add(this.btnWheelConf);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnTempAlert);
            this.Controls.Add(this.label2);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsWheelFrm";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler(this.SettingsWheelFrm_Deactivate);
            this.Activated += new System.EventHandler(this.SettingsWheelFrm_Activated);
            this.Resize += new System.EventHandler(this.SettingsWheelFrm_Resize);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public SettingsWheelFrm()
        {
            InitializeComponent();
            // Runs after InitializeComponent, because it writes into the label and buttons that
            // InitializeComponent creates.
            populateFields(); 
        }
                   
       
        private void populateFields() {
            // With no unit properties loaded, the form is marked Abort before it is ever shown.
            if (MainFrm.m_unitProps != null) {
                label1.Text = MainFrm.m_unitProps.Name.Value;

              btnTempAlert.BtnText = (MainFrm.m_unitProps.TemperatureAlertsEnabled.Value?"Enabled":"Disabled");
              btnPressureAlert.BtnText = (MainFrm.m_unitProps.PressureAlertsEnabled.Value ? "Enabled" : "Disabled"); 
              

                // TemplateSize[0] sets how many TemplateIndex entries are read. For example, 3
                // copies TemplateIndex[0] through TemplateIndex[2].
                int tempFaces = MainFrm.m_unitProps.TemplateSize[0].Value;
                int[] selTempFaces = new int[tempFaces];

                for (int i = 0; i < selTempFaces.Length; i++)
                {
                    selTempFaces[i] = MainFrm.m_unitProps.TemplateIndex[i].Value;
                   
                }
            } else
                this.DialogResult = DialogResult.Abort;
        }

        private void btnWheelConf_click(object sender, EventArgs e)
        {
            SettingsWheelListFrm wheelListFrm = new SettingsWheelListFrm();
            Fullscreen.openingNewForm = true; 
            wheelListFrm.ShowDialog(this);
            // Yes from the wheel list means the properties may have changed, so the fields are
            // read again. Abort is passed on to this form's caller.
            if (wheelListFrm.DialogResult == DialogResult.Yes)
            {
                populateFields();
            }
            else if (wheelListFrm.DialogResult == DialogResult.Abort)
            {
                this.DialogResult = DialogResult.Abort;
            }  
        }

        private void btnPressAlert_click(object sender, EventArgs e)
        {

            string errMsg;
            // The toggle runs only when verifyIfProtected returns true.
            if (ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.WHEEL_PT_ALERTS))
            {   
                // The button caption serves as the current alert state. One click flips both the
                // caption and the property.
                if (btnPressureAlert.BtnText == "Enabled"){
                    btnPressureAlert.BtnText = "Disabled";
                    MainFrm.m_unitProps.PressureAlertsEnabled.Value = false;
                }
                else
                {
                    btnPressureAlert.BtnText = "Enabled";
                    MainFrm.m_unitProps.PressureAlertsEnabled.Value = true;
                }
                
                // The caption and the property are already flipped when this runs. CHANGED_ONLY,
                // combined with DATALOG_SETTINGS, is passed as the mask, and a failed commit shows
                // an orange warning and aborts the form.
                if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link, UnitProperties.PropertyMask.DATALOG_SETTINGS | UnitProperties.PropertyMask.CHANGED_ONLY, out errMsg))
                {
                    tsMessage.Show(this, "Error setting new log interval.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
                    this.DialogResult = DialogResult.Abort;
                }
            }
        }

        private void btnBack_click(object sender, EventArgs e)
        {
            
            // Fullscreen.DontDeactivate is set before the OK result closes the form.
            Fullscreen.DontDeactivate = true; 
            this.DialogResult = DialogResult.OK;
        }

        private void btnTempAlert_click(object sender, EventArgs e)
        {
            string errMsg;

            if (ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.WHEEL_PT_ALERTS))
            {
                // This mirrors the pressure toggle: the caption holds the state, and both the
                // caption and TemperatureAlertsEnabled are flipped before the commit.
                if (btnTempAlert.BtnText == "Enabled")
                {
                    btnTempAlert.BtnText = "Disabled";
                    MainFrm.m_unitProps.TemperatureAlertsEnabled.Value = false;
                }
                else
                {
                    btnTempAlert.BtnText = "Enabled";
                    MainFrm.m_unitProps.TemperatureAlertsEnabled.Value = true;
                }
                if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link, UnitProperties.PropertyMask.DATALOG_SETTINGS | UnitProperties.PropertyMask.CHANGED_ONLY, out errMsg)) {
                    tsMessage.Show(this, "Error Enabling / Disabling the temperature alert.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
                    this.DialogResult = DialogResult.Abort;
                }
            }
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            Fullscreen.doMinimizeForm(this); 
        }

        private void SettingsWheelFrm_Activated(object sender, EventArgs e)
        {
            // Activation and deactivation are both handed to the Fullscreen helpers with this
            // form.
            Fullscreen.doActivateForm(this); 
        }

        private void SettingsWheelFrm_Deactivate(object sender, EventArgs e)
        {
            Fullscreen.doDeactivateForm(this); 
        }

        private void btnTemplateMode_Click(object sender, EventArgs e)
        {
            SettingsWheel_TemplateMode tempFrm = new SettingsWheel_TemplateMode(); 

            // Only Abort from the template dialog affects this form; any other result leaves it
            // open.
            if (tempFrm.ShowDialog(this) == DialogResult.Abort)
                this.DialogResult = DialogResult.Abort; 
            
        }

        private void SettingsWheelFrm_Resize(object sender, EventArgs e)
        {
            // On every resize, the form asks MobileUtils to keep the screen in portrait.
            MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);

        }
    }
}
