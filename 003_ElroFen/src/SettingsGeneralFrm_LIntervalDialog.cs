/*
 * Shows a dialog where the user picks a data-logging interval from six fixed choices or cancels.
 * The constructor picks one of two layout builders by primary screen height; both build the same
 * controls and wire the same click handlers, differing only in sizes and positions. Each interval
 * handler stores a display label in LIntervalSelection and writes a number of minutes (0 for
 * disabled) into the shared MainFrm.m_unitProps.LogInterval. It then commits the datalog settings
 * over HomeFrm's connection link and sets DialogResult to Yes on success or Retry after a warning.
 * Cancel closes with DialogResult Cancel and leaves the unit properties alone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElroFen.Controls;

namespace ElroFen
{
	public class SettingsGeneralFrm_LIntervalDialog : BelmeLor.TSForm
	{
		private System.ComponentModel.IContainer components = null;
		private Panel pnlOuter;
		private Panel pnlInner;
		private Label label1;
		private BelmeLor.Controls.PPCToolTipButton btnDisabled;
		private BelmeLor.Controls.PPCToolTipButton btn15;
		private BelmeLor.Controls.PPCToolTipButton btn30;
		private BelmeLor.Controls.PPCToolTipButton btn2hours;
		private BelmeLor.Controls.PPCToolTipButton btn1hour;
		private BelmeLor.Controls.PPCToolTipButton btnCancel;
		private BelmeLor.Controls.PPCToolTipButton btn4hours;
		/// <summary>
		/// Label of the last chosen option, public so the code that opened the dialog can read it
		/// afterwards. The constructor sets it to "Disabled", and each interval handler overwrites
		/// it before committing. It therefore names the attempted choice even when the commit fails
		/// and the result is Retry. Cancel never changes it.
		/// </summary>
		public string LIntervalSelection;

		/// <summary>
		/// The components container is disposed only on an explicit dispose (disposing true), not
		/// during finalization. The base Form dispose then releases the child controls added below.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{	components.Dispose(); }
			base.Dispose(disposing);
		}

		/// <summary>
		/// Full-height layout, used when the primary screen is at least 641 pixels tall. The outer
		/// panel is 238 by 398, and the option buttons are stacked 50 pixels apart (y = 20, 70,
		/// 120, 170, 220, 270). Cancel sits lower at y 330. This is the only variant that
		/// subscribes the Resize handler.
		/// </summary>
		private void InitializeComponent800()
		{
			this.pnlOuter = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.pnlInner = new System.Windows.Forms.Panel();
			this.btn4hours = new BelmeLor.Controls.PPCToolTipButton();
			this.btn15 = new BelmeLor.Controls.PPCToolTipButton();
			this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
			this.btnDisabled = new BelmeLor.Controls.PPCToolTipButton();
			this.btn30 = new BelmeLor.Controls.PPCToolTipButton();
			this.btn2hours = new BelmeLor.Controls.PPCToolTipButton();
			this.btn1hour = new BelmeLor.Controls.PPCToolTipButton();
			// Layout is suspended on both panels and the form while dozens of properties are set,
			// so no layout pass runs per change. The three ResumeLayout(false) calls at the end
			// must stay paired with these.
			this.pnlOuter.SuspendLayout();
			this.pnlInner.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlOuter
			// 
			this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
			// The label and inner panel both sit on the outer panel. The inner panel starts at y
			// 20, directly under the label's 20-pixel height, so the title stays visible above the
			// buttons.
			this.pnlOuter.Controls.Add(this.label1);
			this.pnlOuter.Controls.Add(this.pnlInner);
			this.pnlOuter.Location = new System.Drawing.Point(1, 1);
			this.pnlOuter.Name = "pnlOuter";
			this.pnlOuter.Size = new System.Drawing.Size(238, 398);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.RoyalBlue;
			this.label1.Font = new Font("Tahoma", 11F, FontStyle.Regular);
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(2, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(212, 20);
			this.label1.Text = "Datalog Interval";
			// 
			// pnlInner
			// 
			this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			// The order controls are added here is not their visual order. Each button's place
			// comes only from its Location, so moving a button means editing Location, not this
			// list.
			this.pnlInner.Controls.Add(this.btn4hours);
			this.pnlInner.Controls.Add(this.btn15);
			this.pnlInner.Controls.Add(this.btnCancel);
			this.pnlInner.Controls.Add(this.btnDisabled);
			this.pnlInner.Controls.Add(this.btn30);
			this.pnlInner.Controls.Add(this.btn2hours);
			this.pnlInner.Controls.Add(this.btn1hour);
			this.pnlInner.Location = new System.Drawing.Point(3, 20);
			this.pnlInner.Name = "pnlInner";
			this.pnlInner.Size = new System.Drawing.Size(232, 375);
			// 
			// btn4hours
			// 
			this.btn4hours.BtnText = "4 hours";
			this.btn4hours.BtnTextSize = 12;
			// The option buttons are 220 wide at x 6 inside the 232-wide inner panel, leaving 6
			// pixels on each side (6 + 220 = 226, 232 - 226 = 6).
			this.btn4hours.Location = new System.Drawing.Point(6, 270);
			this.btn4hours.Name = "btn4hours";
			this.btn4hours.NoteCaption = "4 Hours";
			this.btn4hours.NoteText = "Use this option to set the data-logging interval to 4 hours.";
			this.btn4hours.Size = new System.Drawing.Size(220, 37);
			// The same image key is used for the pressed and released states. The keys follow the
			// button's height and width, as the 70-wide Cancel button uses "37_70".
			this.btn4hours.StrImgDn = "37_220";
			this.btn4hours.StrImgUp = "37_220";
			this.btn4hours.Click += new System.EventHandler(this.btn4hours_Click);
			// 
			// btn15
			// 
			this.btn15.BtnText = "15 minutes";
			this.btn15.BtnTextSize = 12;
			this.btn15.Location = new System.Drawing.Point(6, 70);
			this.btn15.Name = "btn15";
			this.btn15.NoteCaption = "15 Minutes";
			this.btn15.NoteText = "Use this option to set the data-logging interval to 15 minutes.";
			this.btn15.Size = new System.Drawing.Size(220, 37);
			this.btn15.StrImgDn = "37_220";
			this.btn15.StrImgUp = "37_220";
			this.btn15.Click += new System.EventHandler(this.btn15_click);
			// 
			// btnCancel
			// 
			this.btnCancel.BtnText = "Cancel";
			this.btnCancel.BtnTextSize = 12;
			// Cancel is right-aligned: 154 + 70 = 224 within the 232-wide panel. At y 330 it is
			// below the 4-hours button, which ends at 270 + 37 = 307.
			this.btnCancel.Location = new System.Drawing.Point(154, 330);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.NoteCaption = "Cancel";
			this.btnCancel.NoteText = "Cancel the altitude change, and return to the previous screen.";
			this.btnCancel.Size = new System.Drawing.Size(70, 37);
			this.btnCancel.StrImgDn = "37_70";
			this.btnCancel.StrImgUp = "37_70";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
			// 
			// btnDisabled
			// 
			this.btnDisabled.BtnText = "Disabled";
			this.btnDisabled.BtnTextSize = 12;
			this.btnDisabled.Location = new System.Drawing.Point(6, 20);
			this.btnDisabled.Name = "btnDisabled";
			this.btnDisabled.NoteCaption = "Disabled";
			this.btnDisabled.NoteText = "Use this option to disable data logging.";
			this.btnDisabled.Size = new System.Drawing.Size(220, 37);
			this.btnDisabled.StrImgDn = "37_220";
			this.btnDisabled.StrImgUp = "37_220";
			this.btnDisabled.Click += new System.EventHandler(this.btnDisabled_click);
			// 
			// btn30
			// 
			this.btn30.BtnText = "30 minutes";
			this.btn30.BtnTextSize = 12;
			this.btn30.Location = new System.Drawing.Point(6, 120);
			this.btn30.Name = "btn30";
			this.btn30.NoteCaption = "30 Minutes";
			this.btn30.NoteText = "Use this option to set the data-logging interval to 30 minutes.";
			this.btn30.Size = new System.Drawing.Size(220, 37);
			this.btn30.StrImgDn = "37_220";
			this.btn30.StrImgUp = "37_220";
			this.btn30.Click += new System.EventHandler(this.btn30_click);
			// 
			// btn2hours
			// 
			this.btn2hours.BtnText = "2 hours";
			this.btn2hours.BtnTextSize = 12;
			this.btn2hours.Location = new System.Drawing.Point(6, 220);
			this.btn2hours.Name = "btn2hours";
			this.btn2hours.NoteCaption = "2 Hours";
			this.btn2hours.NoteText = "Use this option to set the data-logging interval to 2 hours.";
			this.btn2hours.Size = new System.Drawing.Size(220, 37);
			this.btn2hours.StrImgDn = "37_220";
			this.btn2hours.StrImgUp = "37_220";
			this.btn2hours.Click += new System.EventHandler(this.btn2hours_click);
			// 
			// btn1hour
			// 
			this.btn1hour.BtnText = "1 hour";
			this.btn1hour.BtnTextSize = 12;
			this.btn1hour.Location = new System.Drawing.Point(6, 170);
			this.btn1hour.Name = "btn1hour";
			this.btn1hour.NoteCaption = "1 Hour";
			this.btn1hour.NoteText = "Use this option to set the data-logging interval to 1 hour.";
			this.btn1hour.Size = new System.Drawing.Size(220, 37);
			this.btn1hour.StrImgDn = "37_220";
			this.btn1hour.StrImgUp = "37_220";
			this.btn1hour.Click += new System.EventHandler(this.btn1hour_click);
			// 
			// SettingsGeneralFrm_LIntervalDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			// This client size is replaced by the Maximized window state below. The outer panel
			// keeps its fixed size at (1, 1), and AutoScroll lets the user scroll if the scaled
			// panel does not fit.
			this.ClientSize = new System.Drawing.Size(638, 455);
			// Without a control box the window offers no close button, so Cancel is the only way
			// out that leaves the unit untouched.
			this.ControlBox = false;
			this.Controls.Add(this.pnlOuter);
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsGeneralFrm_LIntervalDialog";
			this.Text = "BelmeLor Mobile";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			// Resize is subscribed only in this tall layout, so the portrait hold runs only on
			// screens at least 641 pixels high.
			this.Resize += new System.EventHandler(this.SettingsGeneralFrm_LIntervalDialog_Resize);
			this.pnlOuter.ResumeLayout(false);
			this.pnlInner.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Compact layout for screens under 641 pixels tall. It has the same controls, texts and
		/// handlers as the tall layout. The outer panel is 80 pixels shorter (318 against 398), and
		/// buttons are spaced 41 apart (y = 5, 46, 87, 128, 169, 210). Cancel sits at y 252, ending
		/// at 289 inside the 295-high inner panel.
		/// </summary>
		private void InitializeComponent320()
		{
			this.pnlOuter = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.pnlInner = new System.Windows.Forms.Panel();
			this.btn4hours = new BelmeLor.Controls.PPCToolTipButton();
			this.btn15 = new BelmeLor.Controls.PPCToolTipButton();
			this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
			this.btnDisabled = new BelmeLor.Controls.PPCToolTipButton();
			this.btn30 = new BelmeLor.Controls.PPCToolTipButton();
			this.btn2hours = new BelmeLor.Controls.PPCToolTipButton();
			this.btn1hour = new BelmeLor.Controls.PPCToolTipButton();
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
			this.label1.Text = "Datalog Interval";
			// 
			// pnlInner
			// 
			this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlInner.Controls.Add(this.btn4hours);
			this.pnlInner.Controls.Add(this.btn15);
			this.pnlInner.Controls.Add(this.btnCancel);
			this.pnlInner.Controls.Add(this.btnDisabled);
			this.pnlInner.Controls.Add(this.btn30);
			this.pnlInner.Controls.Add(this.btn2hours);
			this.pnlInner.Controls.Add(this.btn1hour);
			this.pnlInner.Location = new System.Drawing.Point(3, 20);
			this.pnlInner.Name = "pnlInner";
			this.pnlInner.Size = new System.Drawing.Size(232, 295);
			// 
			// btn4hours
			// 
			this.btn4hours.BtnText = "4 hours";
			this.btn4hours.BtnTextSize = 12;
			this.btn4hours.Location = new System.Drawing.Point(6, 210);
			this.btn4hours.Name = "btn4hours";
			this.btn4hours.NoteCaption = "4 Hours";
			this.btn4hours.NoteText = "Use this option to set the data-logging interval to 4 hours.";
			this.btn4hours.Size = new System.Drawing.Size(220, 37);
			this.btn4hours.StrImgDn = "37_220";
			this.btn4hours.StrImgUp = "37_220";
			this.btn4hours.Click += new System.EventHandler(this.btn4hours_Click);
			// 
			// btn15
			// 
			this.btn15.BtnText = "15 minutes";
			this.btn15.BtnTextSize = 12;
			this.btn15.Location = new System.Drawing.Point(6, 46);
			this.btn15.Name = "btn15";
			this.btn15.NoteCaption = "15 Minutes";
			this.btn15.NoteText = "Use this option to set the data-logging interval to 15 minutes.";
			this.btn15.Size = new System.Drawing.Size(220, 37);
			this.btn15.StrImgDn = "37_220";
			this.btn15.StrImgUp = "37_220";
			this.btn15.Click += new System.EventHandler(this.btn15_click);
			// 
			// btnCancel
			// 
			this.btnCancel.BtnText = "Cancel";
			this.btnCancel.BtnTextSize = 12;
			this.btnCancel.Location = new System.Drawing.Point(156, 252);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.NoteCaption = "Cancel";
			this.btnCancel.NoteText = "Cancel the altitude change, and return to the previous screen.";
			this.btnCancel.Size = new System.Drawing.Size(70, 37);
			this.btnCancel.StrImgDn = "37_70";
			this.btnCancel.StrImgUp = "37_70";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
			// 
			// btnDisabled
			// 
			this.btnDisabled.BtnText = "Disabled";
			this.btnDisabled.BtnTextSize = 12;
			this.btnDisabled.Location = new System.Drawing.Point(6, 5);
			this.btnDisabled.Name = "btnDisabled";
			this.btnDisabled.NoteCaption = "Disabled";
			this.btnDisabled.NoteText = "Use this option to disable data logging.";
			this.btnDisabled.Size = new System.Drawing.Size(220, 37);
			this.btnDisabled.StrImgDn = "37_220";
			this.btnDisabled.StrImgUp = "37_220";
			this.btnDisabled.Click += new System.EventHandler(this.btnDisabled_click);
			// 
			// btn30
			// 
			this.btn30.BtnText = "30 minutes";
			this.btn30.BtnTextSize = 12;
			this.btn30.Location = new System.Drawing.Point(6, 87);
			this.btn30.Name = "btn30";
			this.btn30.NoteCaption = "30 Minutes";
			this.btn30.NoteText = "Use this option to set the data-logging interval to 30 minutes.";
			this.btn30.Size = new System.Drawing.Size(220, 37);
			this.btn30.StrImgDn = "37_220";
			this.btn30.StrImgUp = "37_220";
			this.btn30.Click += new System.EventHandler(this.btn30_click);
			// 
			// btn2hours
			// 
			this.btn2hours.BtnText = "2 hours";
			this.btn2hours.BtnTextSize = 12;
			this.btn2hours.Location = new System.Drawing.Point(6, 169);
			this.btn2hours.Name = "btn2hours";
			this.btn2hours.NoteCaption = "2 Hours";
			this.btn2hours.NoteText = "Use this option to set the data-logging interval to 2 hours.";
			this.btn2hours.Size = new System.Drawing.Size(220, 37);
			this.btn2hours.StrImgDn = "37_220";
			this.btn2hours.StrImgUp = "37_220";
			this.btn2hours.Click += new System.EventHandler(this.btn2hours_click);
			// 
			// btn1hour
			// 
			this.btn1hour.BtnText = "1 hour";
			this.btn1hour.BtnTextSize = 12;
			this.btn1hour.Location = new System.Drawing.Point(6, 128);
			this.btn1hour.Name = "btn1hour";
			this.btn1hour.NoteCaption = "1 Hour";
			this.btn1hour.NoteText = "Use this option to set the data-logging interval to 1 hour.";
			this.btn1hour.Size = new System.Drawing.Size(220, 37);
			this.btn1hour.StrImgDn = "37_220";
			this.btn1hour.StrImgUp = "37_220";
			this.btn1hour.Click += new System.EventHandler(this.btn1hour_click);
			// 
			// SettingsGeneralFrm_LIntervalDialog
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
			this.Name = "SettingsGeneralFrm_LIntervalDialog";
			this.Text = "BelmeLor Mobile";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.pnlOuter.ResumeLayout(false);
			this.pnlInner.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/* Constructor------------------------------------------------------ */
		public SettingsGeneralFrm_LIntervalDialog()
		{
			// A height of 640 selects the compact layout, while 641 or more (for example 800)
			// selects the tall one. Either way every control field is assigned, so the handlers
			// work the same on both.
			if (Screen.PrimaryScreen.Bounds.Height < 641)
			{ InitializeComponent320(); }
			else
			{ InitializeComponent800(); }
			
			// Set after the layout builder runs. The value is a fixed default, not read from the
			// unit's current LogInterval.
			LIntervalSelection = "Disabled";
		}

		/*----------------------------------------------------------------------
		 * Event handling code
		 *---------------------------------------------------------------------*/
		private void btnDisabled_click(object sender, EventArgs e)
		{
			LIntervalSelection = "Disabled";

			// The new value is written into the application-wide unit properties before the
			// commit. Nothing here restores the old value when the commit fails, so m_unitProps
			// keeps the new interval either way.
			MainFrm.m_unitProps.LogInterval.Value = 0;
			// Receives a status text from CommitProps. None of the handlers read it afterwards.
			String status = null;
			// Only the changed data-logging settings are committed to the unit over the current
			// connection link. Each handler passes the same mask, so a change here must be made in
			// all five.
			if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link,
					BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY | BelmeLor.UnitProperties.PropertyMask.DATALOG_SETTINGS,
					out status))
			{
				// The warning is shown with this dialog as owner before the result is set, so the
				// user sees it while the dialog is still up.
				tsMessage.Show(this, "Error setting new log interval.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
				// Retry is distinct from Yes and Cancel, which lets the caller tell a failed
				// commit apart from success or a cancelled dialog.
				DialogResult = DialogResult.Retry;
			}
			else
			{ DialogResult = DialogResult.Yes; }
		}

		/// <summary>
		/// The 1-hour choice is stored as 60, in the same minutes used by the other handlers (15,
		/// 30, 60, 120, 240).
		/// </summary>
		private void btn1hour_click(object sender, EventArgs e)
		{
			// This label uses a capitalised unit ("1 Hour"), matching the NoteCaption, not the
			// button text "1 hour".
			LIntervalSelection = "1 Hour";

			MainFrm.m_unitProps.LogInterval.Value = 60;
			String status = null;
			if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link,
					BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY | BelmeLor.UnitProperties.PropertyMask.DATALOG_SETTINGS,
					out status))
			{
				tsMessage.Show(this, "Error setting new log interval.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
				DialogResult = DialogResult.Retry;
			}
			else
			{ DialogResult = DialogResult.Yes; }

		}

		/// <summary>
		/// The 15-minute choice is stored as 15. Apart from the label and value, the body is
		/// identical to the other interval handlers.
		/// </summary>
		private void btn15_click(object sender, EventArgs e)
		{
			LIntervalSelection = "15 Minutes";

			MainFrm.m_unitProps.LogInterval.Value = 15;
			String status = null;
			if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link,
					BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY | BelmeLor.UnitProperties.PropertyMask.DATALOG_SETTINGS,
					out status))
			{
				tsMessage.Show(this, "Error setting new log interval.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
				DialogResult = DialogResult.Retry;
			}
			else
			{ DialogResult = DialogResult.Yes; }
		}

		/// <summary>
		/// The 30-minute choice is stored as 30, following the same commit and result steps.
		/// </summary>
		private void btn30_click(object sender, EventArgs e)
		{
			LIntervalSelection = "30 Minutes";

			MainFrm.m_unitProps.LogInterval.Value = 30;
			String status = null;
			if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link,
					BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY | BelmeLor.UnitProperties.PropertyMask.DATALOG_SETTINGS,
					out status))
			{
				tsMessage.Show(this, "Error setting new log interval.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
				DialogResult = DialogResult.Retry;
			}
			else
			{ DialogResult = DialogResult.Yes; }
		}

		/// <summary>
		/// The 2-hour choice is stored as 120 (2 × 60 minutes).
		/// </summary>
		private void btn2hours_click(object sender, EventArgs e)
		{
			LIntervalSelection = "2 Hours";

			MainFrm.m_unitProps.LogInterval.Value = 120;
			String status = null;
			if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link,
					BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY | BelmeLor.UnitProperties.PropertyMask.DATALOG_SETTINGS,
					out status))
			{
				tsMessage.Show(this, "Error setting new log interval.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
				DialogResult = DialogResult.Retry;
			}
			else
			{ DialogResult = DialogResult.Yes; }
		}

		/// <summary>
		/// Cancel writes nothing to the unit properties and leaves LIntervalSelection as it was. It
		/// sets the Fullscreen flag before the DialogResult assignment that ends the dialog.
		/// </summary>
		private void btnCancel_click(object sender, EventArgs e)
		{
			BelmeLor.Fullscreen.DontDeactivate = true;
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// The 4-hour choice is stored as 240 (4 × 60 minutes). This is the last interval handler,
		/// wired to btn4hours in both layouts.
		/// </summary>
		private void btn4hours_Click(object sender, EventArgs e)
		{
			LIntervalSelection = "4 Hours";

			MainFrm.m_unitProps.LogInterval.Value = 240;
			String status = null;
			if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link,
					BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY | BelmeLor.UnitProperties.PropertyMask.DATALOG_SETTINGS,
					out status))
			{
				tsMessage.Show(this, "Error setting new log interval.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
				DialogResult = DialogResult.Retry;
			}
			else
			{ DialogResult = DialogResult.Yes; }
		}

		/// <summary>
		/// Runs on every resize of the tall layout and asks MobileUtils to hold the screen in
		/// portrait for this form. The compact layout never subscribes it.
		/// </summary>
		private void SettingsGeneralFrm_LIntervalDialog_Resize(object sender, EventArgs e)
		{
			BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.PORTRAIT);
		}
	}

}//ns
