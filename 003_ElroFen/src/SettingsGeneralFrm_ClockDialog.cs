using System;
using System.Drawing;
using System.Windows.Forms;
using ElroFen.Controls;

namespace ElroFen
{
	/// <summary>
	/// Modal picker for the unit clock. OK sends the chosen local time to the unit and closes with
	/// Yes, leaving the choice in resultTime and resultDate as short time and date strings. A
	/// failed link closes with Retry; Cancel sends nothing.
	/// </summary>
	public class SettingsGeneralFrm_ClockDialog : BelmeLor.TSForm
	{
		private System.ComponentModel.IContainer components = null;
		private Panel pnlOuter;
		private Panel pnlInner;
		private Label label1;
		private Label label2;
		private Label label3;
		private DateTimePicker dtpDate;
		private DateTimePicker dtpTime;
		private BelmeLor.Controls.PPCToolTipButton btnOk;
		private BelmeLor.Controls.PPCToolTipButton btnCancel;

		public string resultTime;
		public string resultDate;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{	components.Dispose(); }
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.pnlOuter = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.pnlInner = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.dtpDate = new System.Windows.Forms.DateTimePicker();
			this.label3 = new System.Windows.Forms.Label();
			this.dtpTime = new System.Windows.Forms.DateTimePicker();
			this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
			this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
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
			this.pnlOuter.Size = new System.Drawing.Size(238, 180);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.RoyalBlue;
			this.label1.Font = new Font("Tahoma", 11F, FontStyle.Regular);
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(2, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(212, 20);
			this.label1.Text = "Unit Clock";
			// 
			// pnlInner
			// 
			this.pnlInner.Controls.Add(this.label2);
			this.pnlInner.Controls.Add(this.dtpDate);
			this.pnlInner.Controls.Add(this.label3);
			this.pnlInner.Controls.Add(this.dtpTime);
			this.pnlInner.Controls.Add(this.btnOk);
			this.pnlInner.Controls.Add(this.btnCancel);
			this.pnlInner.Location = new System.Drawing.Point(3, 20);
			this.pnlInner.Name = "pnlInner";
			this.pnlInner.Size = new System.Drawing.Size(232, 157);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(6, 14);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(60, 20);
			this.label2.Text = "Date:";
			// 
			// dtpDate
			// 
			this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDate.Location = new System.Drawing.Point(70, 10);
			this.dtpDate.Name = "dtpDate";
			this.dtpDate.Size = new System.Drawing.Size(156, 24);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(6, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 20);
			this.label3.Text = "Time:";
			// 
			// dtpTime
			// 
			this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtpTime.ShowUpDown = true;
			this.dtpTime.Location = new System.Drawing.Point(70, 52);
			this.dtpTime.Name = "dtpTime";
			this.dtpTime.Size = new System.Drawing.Size(156, 24);
			// 
			// btnOk
			// 
			this.btnOk.BtnText = "OK";
			this.btnOk.BtnTextSize = 12;
			this.btnOk.Location = new System.Drawing.Point(90, 114);
			this.btnOk.Name = "btnOk";
			this.btnOk.NoteCaption = "OK";
			this.btnOk.NoteText = "Set the unit clock to this date and time.";
			this.btnOk.Size = new System.Drawing.Size(55, 37);
			this.btnOk.StrImgDn = "37_55";
			this.btnOk.StrImgUp = "37_55";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.BtnText = "Cancel";
			this.btnCancel.BtnTextSize = 12;
			this.btnCancel.Location = new System.Drawing.Point(156, 114);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.NoteCaption = "Cancel";
			this.btnCancel.NoteText = "Cancel the clock change, and return to the previous screen.";
			this.btnCancel.Size = new System.Drawing.Size(70, 37);
			this.btnCancel.StrImgDn = "37_70";
			this.btnCancel.StrImgUp = "37_70";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// SettingsGeneralFrm_ClockDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.ControlBox = false;
			this.Controls.Add(this.pnlOuter);
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsGeneralFrm_ClockDialog";
			this.Text = "BelmeLor Mobile";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Activated += new System.EventHandler(this.SettingsGeneralFrm_ClockDialog_Activated);
			this.Deactivate += new System.EventHandler(this.SettingsGeneralFrm_ClockDialog_Deactivate);
			this.Resize += new System.EventHandler(this.SettingsGeneralFrm_ClockDialog_Resize);
			this.pnlOuter.ResumeLayout(false);
			this.pnlInner.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public SettingsGeneralFrm_ClockDialog(DateTime unitTimeLocal)
		{
			InitializeComponent();
			// An unset unit clock reads as a date before 2000, which the unit cannot hold and the
			// pickers may not show, so the handheld's time is offered instead.
			if (unitTimeLocal.Year < 2000)
				unitTimeLocal = DateTime.Now;
			dtpDate.Value = unitTimeLocal;
			dtpTime.Value = unitTimeLocal;
		}

		/// <summary>
		/// The unit keeps its clock in UTC (callers read it back with ToLocalTime), so the chosen
		/// local time is converted before it is sent; the time zone byte carries the local offset in
		/// whole hours. No reply closes with Retry; a refusal keeps the dialog open.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			DateTime local = new DateTime(dtpDate.Value.Year, dtpDate.Value.Month, dtpDate.Value.Day,
				dtpTime.Value.Hour, dtpTime.Value.Minute, dtpTime.Value.Second, DateTimeKind.Local);
			DateTime utc = local.ToUniversalTime();
			BelmeLor.Coms.Command.GenericRsp rsp = null;
			try
			{
				BelmeLor.Coms.Command.SetClockCmd cmd = new BelmeLor.Coms.Command.SetClockCmd(utc,
					(int)TimeZone.CurrentTimeZone.GetUtcOffset(local).TotalHours);
				rsp = HomeFrm.instance.connMgr.link.sendBlocking(cmd) as BelmeLor.Coms.Command.GenericRsp;
			}
			catch (Exception)
			{ }

			if (rsp == null)
			{
				tsMessage.Show(this, "Error setting the unit clock.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
				DialogResult = DialogResult.Retry;
				return;
			}
			if (!rsp.Success)
			{
				tsMessage.Show(this, "The unit did not accept the new time.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
				return;
			}

			// The stored unit clock and its stamp are paired as a load pairs them, so times
			// estimated from them follow the new clock.
			MainFrm.m_unitProps.RTC.Value = utc;
			MainFrm.m_unitProps.RTCstamp.Value = DateTime.UtcNow;

			// Same formats as SettingsGeneralFrm uses for the clock button.
			resultTime = local.ToShortTimeString();
			resultDate = local.ToShortDateString();
			BelmeLor.Fullscreen.DontDeactivate = true;
			DialogResult = DialogResult.Yes;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			BelmeLor.Fullscreen.DontDeactivate = true;
			DialogResult = DialogResult.Cancel;
		}

		private void SettingsGeneralFrm_ClockDialog_Activated(object sender, EventArgs e)
		{
			BelmeLor.Fullscreen.doActivateForm(this);
		}

		private void SettingsGeneralFrm_ClockDialog_Deactivate(object sender, EventArgs e)
		{
			BelmeLor.Fullscreen.doDeactivateForm(this);
		}

		private void SettingsGeneralFrm_ClockDialog_Resize(object sender, EventArgs e)
		{
			BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.PORTRAIT);
		}
	}

}//ns
