#pragma warning disable 1591

using System;
using System.Windows.Forms;

namespace ElroFen
{
    
    
    /// <summary>
    ///SettingsNetworkFrm_CellProperties class provides access to the form defined in Visual Studio designer and it's generated components.
    ///</summary>
    public class SettingsNetworkFrm_CellProperties: BelmeLor.TSForm
    {
        private System.ComponentModel.IContainer components;
        
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private BelmeLor.Controls.PPCToolTipButton btnRoaming;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel pnlOuter;
        private System.Windows.Forms.Panel pnlInner;
        private BelmeLor.Controls.PPCToolTipButton btnCancel;
        private BelmeLor.Controls.PPCToolTipButton btnOk;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label1;
        private BelmeLor.Controls.PPCToolTipButton btnListenPort;
        private BelmeLor.Controls.PPCToolTipButton btnPassword;
        private BelmeLor.Controls.PPCToolTipButton btnUser;
        private BelmeLor.Controls.PPCToolTipButton btnAPN;
        private BelmeLor.Controls.PPCToolTipButton btnListeningPort;
        
        /// <summary>
        ///Clean up any resources being used.
        ///</summary>
        protected override void Dispose(bool disposing) 
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code
        
        ///<summary>
        /// InitializeComponent800
        ///</summary>
        private void InitializeComponent800()
        {
            this.label4 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlOuter = new System.Windows.Forms.Panel();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.btnPassword = new BelmeLor.Controls.PPCToolTipButton();
            this.btnUser = new BelmeLor.Controls.PPCToolTipButton();
            this.btnAPN = new BelmeLor.Controls.PPCToolTipButton();
            this.btnListeningPort = new BelmeLor.Controls.PPCToolTipButton();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
            this.btnRoaming = new BelmeLor.Controls.PPCToolTipButton();
            this.label10 = new System.Windows.Forms.Label();
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(2, 75);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(74, 33);
            this.label4.Text = "APN\r\nName:";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(4, 125);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(71, 33);
            this.label7.Text = "APN Usename:";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(4, 175);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(71, 33);
            this.label8.Text = "APN Password:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 275);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 25);
            this.label3.Text = "Roaming:";
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Controls.Add(this.label10);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new System.Drawing.Size(218 + 20, 378 + 20);
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlInner.Controls.Add(this.btnPassword);
            this.pnlInner.Controls.Add(this.btnUser);
            this.pnlInner.Controls.Add(this.btnAPN);
            this.pnlInner.Controls.Add(this.btnListeningPort);
            this.pnlInner.Controls.Add(this.label1);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnOk);
            this.pnlInner.Controls.Add(this.label4);
            this.pnlInner.Controls.Add(this.label7);
            this.pnlInner.Controls.Add(this.label3);
            this.pnlInner.Controls.Add(this.btnRoaming);
            this.pnlInner.Controls.Add(this.label8);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(232, 375);
            // 
            // btnPassword
            // 
            this.btnPassword.BtnText = "Enabled";
            this.btnPassword.BtnTextSize = 12;
            this.btnPassword.Location = new System.Drawing.Point(66, 170);
            this.btnPassword.Name = "btnPassword";
            this.btnPassword.NoteCaption = "Enable or disable cellular roaming.";
            this.btnPassword.NoteText = "Enable/Disable cellular roaming";
            this.btnPassword.Size = new System.Drawing.Size(160, 37);
            this.btnPassword.StrImgDn = "37_160";
            this.btnPassword.StrImgUp = "37_160";
            this.btnPassword.Click += new System.EventHandler(this.btnPassword_Click);
            // 
            // btnUser
            // 
            this.btnUser.BtnText = "Enabled";
            this.btnUser.BtnTextSize = 12;
            this.btnUser.Location = new System.Drawing.Point(66, 120);
            this.btnUser.Name = "btnUser";
            this.btnUser.NoteCaption = "Enable or disable cellular roaming.";
            this.btnUser.NoteText = "Enable/Disable cellular roaming";
            this.btnUser.Size = new System.Drawing.Size(160, 37);
            this.btnUser.StrImgDn = "37_160";
            this.btnUser.StrImgUp = "37_160";
            this.btnUser.Click += new System.EventHandler(this.btnUser_Click);
            // 
            // btnAPN
            // 
            this.btnAPN.BtnText = "Enabled";
            this.btnAPN.BtnTextSize = 12;
            this.btnAPN.Location = new System.Drawing.Point(66, 70);
            this.btnAPN.Name = "btnAPN";
            this.btnAPN.NoteCaption = "Enable or disable cellular roaming.";
            this.btnAPN.NoteText = "Enable/Disable cellular roaming";
            this.btnAPN.Size = new System.Drawing.Size(160, 37);
            this.btnAPN.StrImgDn = "37_160";
            this.btnAPN.StrImgUp = "37_160";
            this.btnAPN.Click += new System.EventHandler(this.btnAPN_Click);
            // 
            // btnListeningPort
            // 
            this.btnListeningPort.BtnText = "Enabled";
            this.btnListeningPort.BtnTextSize = 12;
            this.btnListeningPort.Location = new System.Drawing.Point(66, 220);
            this.btnListeningPort.Name = "btnListeningPort";
            this.btnListeningPort.NoteCaption = "Enable or disable cellular roaming.";
            this.btnListeningPort.NoteText = "Enable/Disable cellular roaming";
            this.btnListeningPort.Size = new System.Drawing.Size(160, 37);
            this.btnListeningPort.StrImgDn = "37_160";
            this.btnListeningPort.StrImgUp = "37_160";
            this.btnListeningPort.Click += new System.EventHandler(this.btnListeningPort_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 225);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 33);
            this.label1.Text = "Listening Port:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            this.btnCancel.Location = new System.Drawing.Point(156, 332);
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
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new System.Drawing.Point(90, 332);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Set the device name to the contents of the input field.";
            this.btnOk.Size = new System.Drawing.Size(55, 37);
            this.btnOk.StrImgDn = "37_55";
            this.btnOk.StrImgUp = "37_55";
            this.btnOk.Click += new System.EventHandler(this.btnOK_click);
            // 
            // btnRoaming
            // 
            this.btnRoaming.BtnText = "Enabled";
            this.btnRoaming.BtnTextSize = 12;
            this.btnRoaming.Location = new System.Drawing.Point(67, 270);
            this.btnRoaming.Name = "btnRoaming";
            this.btnRoaming.NoteCaption = "Enable or disable cellular roaming.";
            this.btnRoaming.NoteText = "Enable/Disable cellular roaming";
            this.btnRoaming.Size = new System.Drawing.Size(160, 37);
            this.btnRoaming.StrImgDn = "37_160";
            this.btnRoaming.StrImgUp = "37_160";
            this.btnRoaming.Click += new System.EventHandler(this.btnRoaming_click);
            // 
            // label10
            // 
            this.label10.BackColor = System.Drawing.Color.RoyalBlue;
            this.label10.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label10.ForeColor = System.Drawing.Color.White;
            this.label10.Location = new System.Drawing.Point(2, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(211, 20);
            this.label10.Text = "GSM/GPRS Settings";
            // 
            // SettingsNetworkFrm_CellProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(338 + 300, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsNetworkFrm_CellProperties";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        ///<summary>
        /// InitializeComponent320
        ///</summary>
        private void InitializeComponent320()
        {
            this.label4 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlOuter = new System.Windows.Forms.Panel();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.btnPassword = new BelmeLor.Controls.PPCToolTipButton();
            this.btnUser = new BelmeLor.Controls.PPCToolTipButton();
            this.btnAPN = new BelmeLor.Controls.PPCToolTipButton();
            this.btnListeningPort = new BelmeLor.Controls.PPCToolTipButton();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
            this.btnRoaming = new BelmeLor.Controls.PPCToolTipButton();
            this.label10 = new System.Windows.Forms.Label();
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(2, 14);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(74, 33);
            this.label4.Text = "APN\r\nName:";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(4, 59);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(71, 33);
            this.label7.Text = "APN Usename:";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(4, 104);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(71, 33);
            this.label8.Text = "APN Password:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 200);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 20);
            this.label3.Text = "Roaming:";
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Controls.Add(this.label10);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new System.Drawing.Size(238, 318);
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlInner.Controls.Add(this.btnPassword);
            this.pnlInner.Controls.Add(this.btnUser);
            this.pnlInner.Controls.Add(this.btnAPN);
            this.pnlInner.Controls.Add(this.btnListeningPort);
            this.pnlInner.Controls.Add(this.label1);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnOk);
            this.pnlInner.Controls.Add(this.label4);
            this.pnlInner.Controls.Add(this.label7);
            this.pnlInner.Controls.Add(this.label3);
            this.pnlInner.Controls.Add(this.btnRoaming);
            this.pnlInner.Controls.Add(this.label8);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(232, 295);
            // 
            // btnPassword
            // 
            this.btnPassword.BtnText = "Enabled";
            this.btnPassword.BtnTextSize = 12;
            this.btnPassword.Location = new System.Drawing.Point(66, 100);
            this.btnPassword.Name = "btnPassword";
            this.btnPassword.NoteCaption = "Enable or disable cellular roaming.";
            this.btnPassword.NoteText = "Enable/Disable cellular roaming";
            this.btnPassword.Size = new System.Drawing.Size(160, 37);
            this.btnPassword.StrImgDn = "37_160";
            this.btnPassword.StrImgUp = "37_160";
            this.btnPassword.Click += new System.EventHandler(this.btnPassword_Click);
            // 
            // btnUser
            // 
            this.btnUser.BtnText = "Enabled";
            this.btnUser.BtnTextSize = 12;
            this.btnUser.Location = new System.Drawing.Point(66, 55);
            this.btnUser.Name = "btnUser";
            this.btnUser.NoteCaption = "Enable or disable cellular roaming.";
            this.btnUser.NoteText = "Enable/Disable cellular roaming";
            this.btnUser.Size = new System.Drawing.Size(160, 37);
            this.btnUser.StrImgDn = "37_160";
            this.btnUser.StrImgUp = "37_160";
            this.btnUser.Click += new System.EventHandler(this.btnUser_Click);
            // 
            // btnAPN
            // 
            this.btnAPN.BtnText = "Enabled";
            this.btnAPN.BtnTextSize = 12;
            this.btnAPN.Location = new System.Drawing.Point(66, 10);
            this.btnAPN.Name = "btnAPN";
            this.btnAPN.NoteCaption = "Enable or disable cellular roaming.";
            this.btnAPN.NoteText = "Enable/Disable cellular roaming";
            this.btnAPN.Size = new System.Drawing.Size(160, 37);
            this.btnAPN.StrImgDn = "37_160";
            this.btnAPN.StrImgUp = "37_160";
            this.btnAPN.Click += new System.EventHandler(this.btnAPN_Click);
            // 
            // btnListeningPort
            // 
            this.btnListeningPort.BtnText = "Enabled";
            this.btnListeningPort.BtnTextSize = 12;
            this.btnListeningPort.Location = new System.Drawing.Point(66, 145);
            this.btnListeningPort.Name = "btnListeningPort";
            this.btnListeningPort.NoteCaption = "Enable or disable cellular roaming.";
            this.btnListeningPort.NoteText = "Enable/Disable cellular roaming";
            this.btnListeningPort.Size = new System.Drawing.Size(160, 37);
            this.btnListeningPort.StrImgDn = "37_160";
            this.btnListeningPort.StrImgUp = "37_160";
            this.btnListeningPort.Click += new System.EventHandler(this.btnListeningPort_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 149);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 33);
            this.label1.Text = "Listening Port:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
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
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new System.Drawing.Point(90, 252);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Set the device name to the contents of the input field.";
            this.btnOk.Size = new System.Drawing.Size(55, 37);
            this.btnOk.StrImgDn = "37_55";
            this.btnOk.StrImgUp = "37_55";
            this.btnOk.Click += new System.EventHandler(this.btnOK_click);
            // 
            // btnRoaming
            // 
            this.btnRoaming.BtnText = "Enabled";
            this.btnRoaming.BtnTextSize = 12;
            this.btnRoaming.Location = new System.Drawing.Point(67, 190);
            this.btnRoaming.Name = "btnRoaming";
            this.btnRoaming.NoteCaption = "Enable or disable cellular roaming.";
            this.btnRoaming.NoteText = "Enable/Disable cellular roaming";
            this.btnRoaming.Size = new System.Drawing.Size(160, 37);
            this.btnRoaming.StrImgDn = "37_160";
            this.btnRoaming.StrImgUp = "37_160";
            this.btnRoaming.Click += new System.EventHandler(this.btnRoaming_click);
            // 
            // label10
            // 
            this.label10.BackColor = System.Drawing.Color.RoyalBlue;
            this.label10.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label10.ForeColor = System.Drawing.Color.White;
            this.label10.Location = new System.Drawing.Point(2, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(211, 20);
            this.label10.Text = "GSM/GPRS Settings";
            // 
            // SettingsNetworkFrm_CellProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsNetworkFrm_CellProperties";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
		public SettingsNetworkFrm_CellProperties()
		{
			if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height<=640)
			{
				InitializeComponent320();
			}
			else
			{
				InitializeComponent800();
			}

			populateFields();
		}

		void populateFields()
		{
			this.btnAPN.BtnText = MainFrm.m_unitProps.ApnName.Value;
			this.btnUser.BtnText = MainFrm.m_unitProps.ApnUsername.Value;
			this.btnPassword.BtnText = MainFrm.m_unitProps.ApnPassword.Value;
			this.btnListeningPort.BtnText = MainFrm.m_unitProps.NetPort.Value.ToString();
			this.btnRoaming.BtnText = (MainFrm.m_unitProps.ApnRoam.Value==true) ? "Enabled" : "Disabled";
		}

		private void btnAPN_Click(object sender, EventArgs e)
		{
			ElroFen.Dialogs.TextAZInputDialog inputForm = new ElroFen.Dialogs.TextAZInputDialog("APN Name", 20, MainFrm.m_unitProps.ApnName.Value);
			BelmeLor.Fullscreen.openingNewForm = true;
			BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.LANDSCAPE);
			if (inputForm.ShowDialog(this) == DialogResult.Yes)
			{
				this.btnAPN.BtnText = inputForm.returnText;
			}
		}
		private void btnUser_Click(object sender, EventArgs e)
		{
			ElroFen.Dialogs.TextAZInputDialog inputForm = new ElroFen.Dialogs.TextAZInputDialog("User Name", 20, MainFrm.m_unitProps.ApnUsername.Value);
			BelmeLor.Fullscreen.openingNewForm = true;
			BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.LANDSCAPE);
			if (inputForm.ShowDialog(this) == DialogResult.Yes)
			{
				this.btnUser.BtnText = inputForm.returnText;
			}
		}
		private void btnPassword_Click(object sender, EventArgs e)
		{
			ElroFen.Dialogs.TextAZInputDialog inputForm = new ElroFen.Dialogs.TextAZInputDialog("Password", 20, MainFrm.m_unitProps.ApnPassword.Value);
			BelmeLor.Fullscreen.openingNewForm = true;
			BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.LANDSCAPE);
			if (inputForm.ShowDialog(this) == DialogResult.Yes)
			{
				this.btnPassword.BtnText = inputForm.returnText;
			}
		}
		private void btnListeningPort_Click(object sender, EventArgs e)
		{
			ElroFen.Dialogs.TextInputDialog inputForm = new ElroFen.Dialogs.TextInputDialog("Listening Port", 5, 
				ElroFen.Dialogs.Restriction_mode.UNSIGNED_INT, false, 0, 15000, this.btnListeningPort.BtnText);
			if (inputForm.ShowDialog(this) == DialogResult.Yes)
			{
				this.btnListeningPort.BtnText = inputForm.returnText;
			}
		}

		private void btnRoaming_click(object sender, EventArgs e)
		{
			if (this.btnRoaming.BtnText == "Enabled")
				this.btnRoaming.BtnText = "Disabled";
			else
				this.btnRoaming.BtnText = "Enabled";
		}

		private void btnCancel_click(object sender, EventArgs e)
		{
			BelmeLor.Fullscreen.DontDeactivate = true; 
			DialogResult = DialogResult.Cancel;
		}

		private void btnOK_click(object sender, EventArgs e)
		{
			MainFrm.m_unitProps.ApnName.Value = this.btnAPN.BtnText;
			MainFrm.m_unitProps.ApnUsername.Value = this.btnUser.BtnText;
			MainFrm.m_unitProps.ApnPassword.Value = this.btnPassword.BtnText;
			MainFrm.m_unitProps.NetPort.Value = UInt16.Parse(this.btnListeningPort.BtnText);
			MainFrm.m_unitProps.ApnRoam.Value = this.btnRoaming.BtnText=="Enabled";
			string error = null;
			if (MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link, 
				(BelmeLor.UnitProperties.PropertyMask.NETWORK_SETTINGS | BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY), out error) == false)
			{
				ElroFen.Controls.tsMessage.Show(this, "Error writing cellular setting.",
							"Error", MessageBoxButtons.OK, ElroFen.Controls.tsMessage.WarningLevel.BLUE);
				DialogResult = DialogResult.Retry;
			}
			else
			{
				BelmeLor.Fullscreen.DontDeactivate = true; 
				DialogResult = DialogResult.Yes;
			}
		}

		private void SettingsNetworkFrm_CellProperties_Resize(object sender, EventArgs e)
		{
			BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.PORTRAIT);
		}
	}
}

#pragma warning restore 1591
