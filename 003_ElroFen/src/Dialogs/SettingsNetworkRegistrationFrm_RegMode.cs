/*
 * Dialog that lets the user choose one of three registration modes or cancel. The constructor
 * picks a layout by primary screen height. The compact layout serves screens below 641 pixels; the
 * tall layout also hooks Resize to hold portrait orientation. Each mode button writes its mode
 * into the shared MainFrm.m_unitProps and commits the changed network settings over the home
 * screen's connection link. It then closes with DialogResult Yes on success or Retry on failure,
 * which the caller reads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BelmeLor;
using ElroFen.Controls;
namespace ElroFen.Dialogs
{
	public class SettingsNetworkRegistrationFrm_RegMode : TSForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label label1;
		private BelmeLor.Controls.PPCToolTipButton btnDisabled;
		private System.Windows.Forms.Panel pnlInner;
		private System.Windows.Forms.Panel pnlOuter;
		private BelmeLor.Controls.PPCToolTipButton btnRegNAlerts;
		private BelmeLor.Controls.PPCToolTipButton btnReg;
		private BelmeLor.Controls.PPCToolTipButton btnCancel;
		public string regMode = "";

		public SettingsNetworkRegistrationFrm_RegMode()
		{
			// Screens up to 640 pixels high get the compact layout. The test reads the physical
			// screen bounds, not the form size, so the choice is made once per dialog.
			if(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height<641) InitializeComponent320();
			else InitializeComponent800();
		}

		protected override void Dispose( bool disposing )
		{
			// Only the container is disposed on the disposing path; the base class handles the
			// form's controls.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	


		/// <summary>
		/// Tall layout: the mode buttons are stacked 50 pixels apart from y 47, and Cancel sits
		/// near the bottom of a 375-high inner panel.
		/// </summary>
		private void InitializeComponent800()
		{
			label1 = new System.Windows.Forms.Label();
			pnlInner = new System.Windows.Forms.Panel();
			btnCancel = new BelmeLor.Controls.PPCToolTipButton();
			btnRegNAlerts = new BelmeLor.Controls.PPCToolTipButton();
			btnReg = new BelmeLor.Controls.PPCToolTipButton();
			btnDisabled = new BelmeLor.Controls.PPCToolTipButton();
			pnlOuter = new System.Windows.Forms.Panel();
			// Layout is suspended while properties are set. ResumeLayout(false) resumes it without
			// forcing a layout pass at the end.
			pnlInner.SuspendLayout();
			pnlOuter.SuspendLayout();
			this.SuspendLayout();
			//
			// label1
			//
			label1.BackColor = System.Drawing.Color.RoyalBlue;
			label1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			label1.ForeColor = Color.White;
			label1.Location = new System.Drawing.Point(3, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(191, 20);
			label1.Text = "Registration Mode";
			//
			// pnlInner
			//
			pnlInner.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			pnlInner.Controls.Add(btnCancel);
			pnlInner.Controls.Add(btnRegNAlerts);
			pnlInner.Controls.Add(btnReg);
			pnlInner.Controls.Add(btnDisabled);
			pnlInner.Location = new System.Drawing.Point(3, 20);
			pnlInner.Name = "pnlInner";
			pnlInner.Size = new System.Drawing.Size(232, 375);
			//
			// btnCancel
			//
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnCancel.BtnText = "Cancel";
			btnCancel.BtnTextSize = 12;
			// At x 156 and 70 wide, Cancel's right edge (226) lines up with the 220-wide mode
			// buttons at x 6.
			btnCancel.Location = new System.Drawing.Point(156, 331);
			btnCancel.Name = "btnCancel";
			btnCancel.NoteCaption = "Cancel";
			btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
			btnCancel.Size = new System.Drawing.Size(70, 37);
			btnCancel.StrImgDn = "37_70";
			btnCancel.StrImgUp = "37_70";
			btnCancel.Click += new System.EventHandler(this.btnCancel_click);
			//
			// btnRegNAlerts
			//
			btnRegNAlerts.BtnText = "Registration & Alerts";
			btnRegNAlerts.BtnTextSize = 12;
			btnRegNAlerts.Location = new System.Drawing.Point(6, 147);
			btnRegNAlerts.Name = "btnRegNAlerts";
			btnRegNAlerts.NoteCaption = "Registration & Alerts";
			btnRegNAlerts.NoteText = "Use this option to allow uploading of registration and alert information to the server.";
			btnRegNAlerts.Size = new System.Drawing.Size(220, 37);
			btnRegNAlerts.StrImgDn = "37_220";
			btnRegNAlerts.StrImgUp = "37_220";
			btnRegNAlerts.Click += new System.EventHandler(this.btnRegNAlerts_click);
			//
			// btnReg
			//
			btnReg.BtnText = "Registration";
			btnReg.BtnTextSize = 12;
			btnReg.Location = new System.Drawing.Point(6, 97);
			btnReg.Name = "btnReg";
			btnReg.NoteCaption = "Registration";
			btnReg.NoteText = "Use this option to only allow registration information uploading to the server.";
			btnReg.Size = new System.Drawing.Size(220, 37);
			btnReg.StrImgDn = "37_220";
			btnReg.StrImgUp = "37_220";
			btnReg.Click += new System.EventHandler(this.btnReg_click);
			//
			// btnDisabled
			//
			btnDisabled.BtnText = "Disabled";
			btnDisabled.BtnTextSize = 12;
			btnDisabled.Location = new System.Drawing.Point(6, 47);
			btnDisabled.Name = "btnDisabled";
			btnDisabled.NoteCaption = "Disabled";
			btnDisabled.NoteText = "Use this option to disable uploading to the server.";
			btnDisabled.Size = new System.Drawing.Size(220, 37);
			btnDisabled.StrImgDn = "37_220";
			btnDisabled.StrImgUp = "37_220";
			btnDisabled.Click += new System.EventHandler(this.btnDisabled_click);
			//
			// pnlOuter
			//
			pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
			pnlOuter.Controls.Add(label1);
			pnlOuter.Controls.Add(pnlInner);
			pnlOuter.Location = new System.Drawing.Point(1, 1);
			pnlOuter.Name = "pnlOuter";
			// The blue outer panel extends 3 pixels past the inner panel on each side and below (3
			// + 232 + 3 = 238, 20 + 375 + 3 = 398). It shows as a frame, with the title label in
			// its top 20 pixels.
			pnlOuter.Size = new System.Drawing.Size(238, 398);
			//
			// SettingsNetworkRegistrationFrm_RegMode
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.ControlBox = false;
			this.Controls.Add(pnlOuter);
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsNetworkRegistrationFrm_RegMode";
			this.Text = "BelmeLor Mobile";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			// Only this layout subscribes to Resize, so orientation is held to portrait on tall
			// screens only.
			this.Resize += new System.EventHandler(this.SettingsNetworkRegistrationFrm_RegMode_Resize);
			pnlInner.ResumeLayout(false);
			pnlOuter.ResumeLayout(false);
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Compact layout: the panels are shorter (318 and 295), the inner panel is not anchored
		/// right, and Cancel keeps the default anchor. The mode buttons sit 54 pixels apart at y
		/// 44, 98 and 152.
		/// </summary>
		private void InitializeComponent320()
		{
			label1 = new System.Windows.Forms.Label();
			pnlInner = new System.Windows.Forms.Panel();
			btnCancel = new BelmeLor.Controls.PPCToolTipButton();
			btnRegNAlerts = new BelmeLor.Controls.PPCToolTipButton();
			btnReg = new BelmeLor.Controls.PPCToolTipButton();
			btnDisabled = new BelmeLor.Controls.PPCToolTipButton();
			pnlOuter = new System.Windows.Forms.Panel();
			pnlInner.SuspendLayout();
			pnlOuter.SuspendLayout();
			this.SuspendLayout();
			//
			// label1
			//
			label1.BackColor = System.Drawing.Color.RoyalBlue;
			label1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			label1.ForeColor = Color.White;
			label1.Location = new System.Drawing.Point(3, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(191, 20);
			label1.Text = "Registration Mode";
			//
			// pnlInner
			//
			pnlInner.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			pnlInner.Controls.Add(btnCancel);
			pnlInner.Controls.Add(btnRegNAlerts);
			pnlInner.Controls.Add(btnReg);
			pnlInner.Controls.Add(btnDisabled);
			pnlInner.Location = new System.Drawing.Point(3, 20);
			pnlInner.Name = "pnlInner";
			pnlInner.Size = new System.Drawing.Size(232, 295);
			//
			// btnCancel
			//
			btnCancel.BtnText = "Cancel";
			btnCancel.BtnTextSize = 12;
			// Cancel's bottom edge at 252 + 37 = 289 leaves 6 pixels above the bottom of the
			// 295-high inner panel.
			btnCancel.Location = new System.Drawing.Point(156, 252);
			btnCancel.Name = "btnCancel";
			btnCancel.NoteCaption = "Cancel";
			btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
			btnCancel.Size = new System.Drawing.Size(70, 37);
			btnCancel.StrImgDn = "37_70";
			btnCancel.StrImgUp = "37_70";
			btnCancel.Click += new System.EventHandler(this.btnCancel_click);
			//
			// btnRegNAlerts
			//
			btnRegNAlerts.BtnText = "Registration & Alerts";
			btnRegNAlerts.BtnTextSize = 12;
			btnRegNAlerts.Location = new System.Drawing.Point(6, 152);
			btnRegNAlerts.Name = "btnRegNAlerts";
			btnRegNAlerts.NoteCaption = "Registration & Alerts";
			btnRegNAlerts.NoteText = "Use this option to allow uploading of registration and alert information to the server.";
			btnRegNAlerts.Size = new System.Drawing.Size(220, 37);
			btnRegNAlerts.StrImgDn = "37_220";
			btnRegNAlerts.StrImgUp = "37_220";
			btnRegNAlerts.Click += new System.EventHandler(this.btnRegNAlerts_click);
			//
			// btnReg
			//
			btnReg.BtnText = "Registration";
			btnReg.BtnTextSize = 12;
			btnReg.Location = new System.Drawing.Point(6, 98);
			btnReg.Name = "btnReg";
			btnReg.NoteCaption = "Registration";
			btnReg.NoteText = "Use this option to only allow registration information uploading to the server.";
			btnReg.Size = new System.Drawing.Size(220, 37);
			btnReg.StrImgDn = "37_220";
			btnReg.StrImgUp = "37_220";
			btnReg.Click += new System.EventHandler(this.btnReg_click);
			//
			// btnDisabled
			//
			btnDisabled.BtnText = "Disabled";
			btnDisabled.BtnTextSize = 12;
			btnDisabled.Location = new System.Drawing.Point(6, 44);
			btnDisabled.Name = "btnDisabled";
			btnDisabled.NoteCaption = "Disabled";
			btnDisabled.NoteText = "Use this option to disable uploading to the server.";
			btnDisabled.Size = new System.Drawing.Size(220, 37);
			btnDisabled.StrImgDn = "37_220";
			btnDisabled.StrImgUp = "37_220";
			btnDisabled.Click += new System.EventHandler(this.btnDisabled_click);
			//
			// pnlOuter
			//
			pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
			pnlOuter.Controls.Add(label1);
			pnlOuter.Controls.Add(pnlInner);
			pnlOuter.Location = new System.Drawing.Point(1, 1);
			pnlOuter.Name = "pnlOuter";
			pnlOuter.Size = new System.Drawing.Size(238, 318);
			//
			// SettingsNetworkRegistrationFrm_RegMode
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.ControlBox = false;
			this.Controls.Add(pnlOuter);
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsNetworkRegistrationFrm_RegMode";
			this.Text = "BelmeLor Mobile";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			pnlInner.ResumeLayout(false);
			pnlOuter.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		void btnDisabled_click(object sender, EventArgs e)
		{
			// The mode is written into the shared properties before the commit. If the commit
			// fails, the in-memory value stays changed while the dialog returns Retry.
			MainFrm.m_unitProps.RegMode.Value = (int)RegistrationMode.Disabled;
			string error;
			// The mask limits the commit to the changed network settings, here the registration
			// mode, over the home screen's connection link. The error text returned in error is not
			// shown to the user; the user only sees the generic message below.
			if(!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link, BelmeLor.UnitProperties.PropertyMask.NETWORK_SETTINGS | BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY, out error))
			{
				tsMessage.Show(this, "Error setting new registration mode.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
				// Retry reports the failed commit to the caller; this path leaves
				// Fullscreen.DontDeactivate unset.
				DialogResult = DialogResult.Retry;
				return;
			}
			// The flag is set just before closing; assigning DialogResult on a modally shown form
			// ends ShowDialog.
			Fullscreen.DontDeactivate = true;
			DialogResult = DialogResult.Yes;
		}

		void btnReg_click(object sender, EventArgs e)
		{
			// Same commit as the Disabled button, with the registrations-only mode.
			MainFrm.m_unitProps.RegMode.Value = (int)RegistrationMode.RegistrationsOnly;
			string error;
			if(!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link, BelmeLor.UnitProperties.PropertyMask.NETWORK_SETTINGS | BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY, out error))
			{
				tsMessage.Show(this, "Error setting new registration mode.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
				// On failure this path also sets DontDeactivate. Of the two DialogResult
				// assignments, the second one, Retry, is the value left for the caller.
				Fullscreen.DontDeactivate = true;
				DialogResult = DialogResult.Yes;
				DialogResult = DialogResult.Retry;
				return;
			}
			Fullscreen.DontDeactivate = true;
			DialogResult = DialogResult.Yes;
		}

		void btnRegNAlerts_click(object sender, EventArgs e)
		{
			// Same commit as the other mode buttons, with the mode that uploads both registrations
			// and alerts.
			MainFrm.m_unitProps.RegMode.Value = (int)RegistrationMode.MonitoringAndRegistration;
			string error;
			if(!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link, BelmeLor.UnitProperties.PropertyMask.NETWORK_SETTINGS | BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY, out error))
			{
				tsMessage.Show(this, "Error setting new registration mode.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
				DialogResult = DialogResult.Retry;
				return;
			}
			Fullscreen.DontDeactivate = true;
			DialogResult = DialogResult.Yes;
		}

		void btnCancel_click(object sender, EventArgs e)
		{
			Fullscreen.DontDeactivate = true;
			// Cancel leaves m_unitProps untouched and commits nothing.
			DialogResult = DialogResult.Cancel;
		}

		private void SettingsNetworkRegistrationFrm_RegMode_Resize(object sender, EventArgs e)
		{
			// Runs on every resize of the tall layout and pins the screen orientation to portrait.
			BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.PORTRAIT);
		}
	}
}
