/*
 * Shows and edits a connected unit's general settings on a full-screen form: unit name, clock,
 * datalog interval, altitude compensation, relay mode, alert-notification display and cold
 * formula. The constructor builds one of two control layouts depending on primary screen height.
 * Load then runs a screen security check and fills the buttons from the shared MainFrm.m_unitProps
 * object, plus a blocking clock query to the device. Click handlers either change m_unitProps and
 * push the changed fields through CommitProps over HomeFrm.instance.connMgr.link, or open a child
 * dialog and show its result. Outcomes reach the caller through DialogResult: Retry when unit data
 * or the clock read is unavailable or a child dialog returns Retry, Abort when the security check
 * fails, and OK from the back button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElroFen
{
	/// <summary>
	/// Full-screen form derived from BelmeLor.TSForm. Its control fields are created by whichever
	/// InitializeComponent method the constructor calls. The two methods create the same fields
	/// except that the large layout uses label10 for the cold-formula caption and the compact one
	/// uses label12, so the other of those two stays null.
	/// </summary>
	public class SettingsGeneralFrm	: BelmeLor.TSForm
	{
		System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label3;
		private BelmeLor.Controls.PPCToolTipButton btnClock;
		private BelmeLor.Controls.PPCToolTipButton btnLogInterval;
		private BelmeLor.Controls.PPCToolTipButton btnName;
		private BelmeLor.Controls.PPCToolTipButton btnAltitudeComp;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label2;
		private ElroFen.Controls.ButtonWImgBg btnBack;
		private System.Windows.Forms.Label label8;
		private BelmeLor.Controls.PPCToolTipButton btnRelayMode;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label11;
		private BelmeLor.Controls.PPCToolTipButton btnAlertNotification;
		private System.Windows.Forms.Label label10;
		private BelmeLor.Controls.PPCToolTipButton btnColdFormula;
		private System.Windows.Forms.Label label12;
		private BelmeLor.Controls.PPCToolTipButton ppcToolTipButton1;
		/// <summary>
		/// Device clock in local time, captured by populateClockValue and handed to the clock
		/// dialog as its starting value; it keeps DateTime's default value until a clock read
		/// succeeds.
		/// </summary>
		private DateTime unitTime;

		/// <summary>
		/// Disposes the components container when disposing and one exists, then lets TSForm
		/// release the rest.
		/// </summary>
		protected override void Dispose( bool disposing )				{ if( disposing && components != null ) {components.Dispose();} base.Dispose( disposing );}

		/// <summary>
		/// Builds the large layout. The seven setting rows sit 49 pixels apart, with buttons at y
		/// 62, 111, 160, 209, 258, 307 and 356, below two blue header panels.
		/// </summary>
		private void InitializeComponent800() 
		{
			// All controls are created before any property is set, so the panels and event wiring
			// below refer to objects that already exist.
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.label9 = new System.Windows.Forms.Label();
			this.btnBack = new ElroFen.Controls.ButtonWImgBg();
			this.btnRelayMode = new BelmeLor.Controls.PPCToolTipButton();
			this.btnAltitudeComp = new BelmeLor.Controls.PPCToolTipButton();
			this.btnName = new BelmeLor.Controls.PPCToolTipButton();
			this.btnLogInterval = new BelmeLor.Controls.PPCToolTipButton();
			this.btnClock = new BelmeLor.Controls.PPCToolTipButton();
			this.label11 = new System.Windows.Forms.Label();
			this.btnAlertNotification = new BelmeLor.Controls.PPCToolTipButton();
			this.label10 = new System.Windows.Forms.Label();
			this.btnColdFormula = new BelmeLor.Controls.PPCToolTipButton();
			// Layout is suspended on both panels and on the form while the properties are set, and
			// resumed at the end, so the controls are not laid out again after each assignment.
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// label4
			// 
			this.label4.BackColor = Color.White;
			this.label4.Location = new System.Drawing.Point(7, 113);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 32);
			this.label4.Text = "Unit Name:";
			// 
			// label5
			// 
			this.label5.BackColor = Color.White;
			this.label5.Location = new System.Drawing.Point(7, 162);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(64, 33);
			this.label5.Text = "Datalog Interval:";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(6, 209);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(63, 35);
			this.label6.Text = "Altitude Comp.:";
			// 
			// label3
			// 
			this.label3.BackColor = Color.White;
			this.label3.Location = new System.Drawing.Point(7, 64);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(65, 33);
			this.label3.Text = "Unit Time and Date:";
			// 
			// panel1
			// 
			this.panel1.BackColor = Color.RoyalBlue;
			// panel1 is the blue title bar under panel3. It holds label1, which populateFields
			// sets to the unit name, and the "Settings > General" breadcrumb made from label2 and
			// label7.
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.label7);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Location = new System.Drawing.Point(1, 19);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(238, 31);
			// 
			// label1
			// 
			this.label1.ForeColor = SystemColors.ActiveCaptionText;
			// The y of -1 lifts label1 one pixel above panel1's top edge, the same offset label9
			// uses inside panel3.
			this.label1.Location = new System.Drawing.Point(34, -1);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(185, 16);
			this.label1.Text = "Name";
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label7.ForeColor = SystemColors.ActiveCaptionText;
			this.label7.Location = new System.Drawing.Point(98, 15);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(63, 19);
			this.label7.Text = "General";
			// 
			// label2
			// 
			this.label2.ForeColor = SystemColors.ActiveCaptionText;
			this.label2.Location = new System.Drawing.Point(34, 15);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(171, 19);
			this.label2.Text = "Settings >";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(6, 260);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(62, 32);
			this.label8.Text = "Relay Mode:";
			// 
			// panel3
			// 
			this.panel3.BackColor = Color.RoyalBlue;
			this.panel3.Controls.Add(this.label9);
			// panel3 is the top strip, from y 1 to 18, carrying label9's title; panel1 starts
			// directly below it at y 19.
			this.panel3.Location = new System.Drawing.Point(1, 1);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(238, 17);
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.label9.ForeColor = Color.White;
			this.label9.Location = new System.Drawing.Point(4, -1);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(160, 17);
			this.label9.Text = "BelmeLor Mobile";
			// 
			// btnBack
			// 
			this.btnBack.Location = new System.Drawing.Point(2, 19);
			// btnBack is a child of the form, not of panel1, but it shares panel1's y of 19 and
			// height of 31, so it appears inside the title bar; panel1's labels start at x 34 to
			// leave room for it.
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(34, 31);
			this.btnBack.StrImgDn = "backDown.bmp";
			this.btnBack.StrImgUp = "back.bmp";
			this.btnBack.Click += new System.EventHandler(this.btnBack_click);
			// 
			// btnRelayMode
			// 
			this.btnRelayMode.BtnText = "Configure";
			this.btnRelayMode.BtnTextSize = 11;
			this.btnRelayMode.Location = new System.Drawing.Point(71, 258);
			this.btnRelayMode.Name = "btnRelayMode";
			this.btnRelayMode.NoteCaption = "aaaa";
			this.btnRelayMode.NoteText = "aaaaa";
			this.btnRelayMode.Size = new System.Drawing.Size(161, 37);
			// btnRelayMode is the only button given a disabled-state image, in both layouts.
			this.btnRelayMode.StrImgDisabled = "37_160";
			this.btnRelayMode.StrImgDn = "37_160";
			this.btnRelayMode.StrImgUp = "37_160";
			this.btnRelayMode.Click += new System.EventHandler(this.btnRelayMode_Click);
			// 
			// btnAltitudeComp
			// 
			this.btnAltitudeComp.BtnText = "...";
			// The "..." text is a placeholder that populateElevationOffset replaces with the
			// pressure and the derived altitude.
			this.btnAltitudeComp.BtnTextSize = 10;
			this.btnAltitudeComp.Location = new System.Drawing.Point(72, 209);
			this.btnAltitudeComp.Name = "btnAltitudeComp";
			this.btnAltitudeComp.NoteCaption = "Altitude Compensation";
			this.btnAltitudeComp.NoteText = "Use this option to set the altitude, compensating for the pressure variation.  O" +
			    "nly applicable for systems without an onboard altitude compensation sensor.";
			this.btnAltitudeComp.Size = new System.Drawing.Size(160, 37);
			this.btnAltitudeComp.StrImgDn = "37_160";
			this.btnAltitudeComp.StrImgUp = "37_160";
			this.btnAltitudeComp.Click += new System.EventHandler(this.btnAltitudeComp_click);
			// 
			// btnName
			// 
			this.btnName.BtnText = "...";
			this.btnName.BtnTextSize = 10;
			this.btnName.Location = new System.Drawing.Point(72, 111);
			this.btnName.Name = "btnName";
			this.btnName.NoteCaption = "Name";
			this.btnName.NoteText = "Use this option to set the device name.";
			this.btnName.Size = new System.Drawing.Size(160, 37);
			this.btnName.StrImgDn = "37_160";
			this.btnName.StrImgUp = "37_160";
			this.btnName.Click += new System.EventHandler(this.btnName_click);
			// 
			// btnLogInterval
			// 
			this.btnLogInterval.BtnText = "...";
			this.btnLogInterval.BtnTextSize = 11;
			this.btnLogInterval.Location = new System.Drawing.Point(72, 160);
			this.btnLogInterval.Name = "btnLogInterval";
			this.btnLogInterval.NoteCaption = "Log Interval";
			this.btnLogInterval.NoteText = "Use this option to set the log interval for data logging.";
			this.btnLogInterval.Size = new System.Drawing.Size(160, 37);
			this.btnLogInterval.StrImgDn = "37_160";
			this.btnLogInterval.StrImgUp = "37_160";
			this.btnLogInterval.Click += new System.EventHandler(this.btnLogInterval_click);
			// 
			// btnClock
			// 
			this.btnClock.BtnText = "12:00:00 PMæ 01/01/01";
			// The clock placeholder already contains the "æ" character that populateFields also
			// inserts into long unit names. populateClockValue replaces the whole text with the
			// time and date, separated by one space.
			this.btnClock.BtnTextSize = 9;
			this.btnClock.Location = new System.Drawing.Point(72, 62);
			this.btnClock.Name = "btnClock";
			this.btnClock.NoteCaption = "Clock";
			this.btnClock.NoteText = "Use this option to set the time on the device.";
			this.btnClock.Size = new System.Drawing.Size(160, 37);
			this.btnClock.StrImgDn = "37_160";
			this.btnClock.StrImgUp = "37_160";
			this.btnClock.Click += new System.EventHandler(this.btnClock_click);
			// 
			// label11
			// 
			this.label11.BackColor = Color.White;
			// The alert and cold-formula rows use 81-pixel labels, so their buttons start at x 92
			// and are 140 wide. They end at x 232, the same right edge as the 160-wide buttons
			// that start at x 72.
			this.label11.Location = new System.Drawing.Point(7, 309);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(81, 33);
			this.label11.Text = "Display Alert Notifications:";
			// 
			// btnAlertNotification
			// 
			this.btnAlertNotification.BtnText = "AUX Disabled (MMSI-0103 via DP)";
			// Placeholder text. populateFields sets "Enabled" or "Disabled", and
			// btnAlertNotification_click decides its toggle by comparing this text with "Enabled".
			this.btnAlertNotification.BtnTextSize = 12;
			this.btnAlertNotification.Location = new System.Drawing.Point(92, 307);
			this.btnAlertNotification.Name = "btnAlertNotification";
			this.btnAlertNotification.NoteCaption = "Display Alert Notification";
			this.btnAlertNotification.NoteText = "Use this option to set the visibility of the alert notifications.";
			this.btnAlertNotification.Size = new System.Drawing.Size(140, 37);
			this.btnAlertNotification.StrImgDn = "37_120";
			this.btnAlertNotification.StrImgUp = "37_120";
			this.btnAlertNotification.Click += new System.EventHandler(this.btnAlertNotification_click);
			// 
			// label10
			// 
			this.label10.BackColor = Color.White;
			this.label10.Location = new System.Drawing.Point(7, 358);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(81, 33);
			this.label10.Text = "Cold Formula:";
			// 
			// btnColdFormula
			// 
			this.btnColdFormula.BtnText = "Wet";
			// Placeholder text, replaced at load by the enum member name that decodeColdFormula
			// returns.
			this.btnColdFormula.BtnTextSize = 12;
			this.btnColdFormula.Location = new System.Drawing.Point(92, 356);
			this.btnColdFormula.Name = "btnColdFormula";
			this.btnColdFormula.NoteCaption = "Display Alert Notification";
			this.btnColdFormula.NoteText = "Use this option to set the visibility of the alert notifications.";
			this.btnColdFormula.Size = new System.Drawing.Size(140, 37);
			this.btnColdFormula.StrImgDn = "37_120";
			this.btnColdFormula.StrImgUp = "37_120";
			this.btnColdFormula.Click += new System.EventHandler(this.btnColdFormula_Click);
			// 
			// SettingsGeneralFrm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			// Coordinates in this method are in 96-DPI units; with AutoScaleMode.Dpi the form
			// scales them to the display's real DPI.
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			// AutoScroll lets rows below the visible area scroll into view; the last row here ends
			// at y 393 (356 + 37).
			this.AutoScroll = true;
			this.BackColor = Color.White;
			this.ClientSize = new System.Drawing.Size(638, 455);
			// With ControlBox, MaximizeBox and MinimizeBox off and WindowState maximized, the form
			// shows no caption buttons. btnBack is the control that closes it with OK.
			this.ControlBox = false;
			// Controls.Add order sets the z-order, and earlier entries sit above later ones.
			// btnBack is added before panel1, so it draws over the title bar where the two
			// overlap.
			this.Controls.Add(this.label10);
			this.Controls.Add(this.btnColdFormula);
			this.Controls.Add(this.btnClock);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.btnAlertNotification);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.btnAltitudeComp);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.btnName);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.btnRelayMode);
			this.Controls.Add(this.btnLogInterval);
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsGeneralFrm";
			this.Text = "BelmeLor Mobile";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			// Both layouts attach Activated, Load and Deactivate; only this layout attaches
			// Resize, which asks for portrait orientation on every resize.
			this.Activated += new System.EventHandler(this.SettingsGeneralFrm_Activated);
			this.Resize += new System.EventHandler(this.SettingsGeneralFrm_Resize);
			this.Load += new System.EventHandler(this.SettingsGeneralFrm_Load);
			this.Deactivate += new System.EventHandler(this.SettingsGeneralFrm_Deactivate);
			// Passing false resumes layout without forcing an immediate layout pass.
			this.panel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);
		}
        /// <summary>
        /// Builds the compact layout for short screens. It has the same controls and click handlers
        /// as InitializeComponent800, but the rows are 38 pixels apart (buttons at y 52, 90, 128,
        /// 166, 204, 242, 280) instead of 49. The cold-formula caption is in label12, and the form
        /// attaches no Resize handler.
        /// </summary>
        private void InitializeComponent320()
        {
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.label9 = new System.Windows.Forms.Label();
			this.btnBack = new ElroFen.Controls.ButtonWImgBg();
			this.btnRelayMode = new BelmeLor.Controls.PPCToolTipButton();
			this.btnAltitudeComp = new BelmeLor.Controls.PPCToolTipButton();
			this.btnName = new BelmeLor.Controls.PPCToolTipButton();
			this.btnLogInterval = new BelmeLor.Controls.PPCToolTipButton();
			this.btnClock = new BelmeLor.Controls.PPCToolTipButton();
			this.label11 = new System.Windows.Forms.Label();
			this.btnAlertNotification = new BelmeLor.Controls.PPCToolTipButton();
			this.label12 = new System.Windows.Forms.Label();
			this.btnColdFormula = new BelmeLor.Controls.PPCToolTipButton();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// label4
			// 
			this.label4.BackColor = Color.White;
			this.label4.Location = new System.Drawing.Point(7, 92);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 32);
			this.label4.Text = "Unit Name:";
			// 
			// label5
			// 
			this.label5.BackColor = Color.White;
			this.label5.Location = new System.Drawing.Point(7, 130);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(64, 33);
			this.label5.Text = "Datalog Interval:";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(6, 166);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(63, 35);
			this.label6.Text = "Altitude Comp.:";
			// 
			// label3
			// 
			this.label3.BackColor = Color.White;
			this.label3.Location = new System.Drawing.Point(7, 54);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(65, 33);
			this.label3.Text = "Unit Time and Date:";
			// 
			// panel1
			// 
			this.panel1.BackColor = Color.RoyalBlue;
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.label7);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Location = new System.Drawing.Point(1, 19);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(238, 31);
			// 
			// label1
			// 
			this.label1.ForeColor = SystemColors.ActiveCaptionText;
			this.label1.Location = new System.Drawing.Point(34, -1);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(185, 16);
			this.label1.Text = "Name";
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label7.ForeColor = SystemColors.ActiveCaptionText;
			this.label7.Location = new System.Drawing.Point(98, 15);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(63, 19);
			this.label7.Text = "General";
			// 
			// label2
			// 
			this.label2.ForeColor = SystemColors.ActiveCaptionText;
			this.label2.Location = new System.Drawing.Point(34, 15);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(171, 19);
			this.label2.Text = "Settings >";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(6, 206);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(62, 32);
			this.label8.Text = "Relay Mode:";
			// 
			// panel3
			// 
			this.panel3.BackColor = Color.RoyalBlue;
			this.panel3.Controls.Add(this.label9);
			this.panel3.Location = new System.Drawing.Point(1, 1);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(238, 17);
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.label9.ForeColor = Color.White;
			this.label9.Location = new System.Drawing.Point(4, -1);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(160, 17);
			this.label9.Text = "BelmeLor Mobile";
			// 
			// btnBack
			// 
			this.btnBack.Location = new System.Drawing.Point(2, 19);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(34, 31);
			this.btnBack.StrImgDn = "backDown.bmp";
			this.btnBack.StrImgUp = "back.bmp";
			this.btnBack.Click += new System.EventHandler(this.btnBack_click);
			// 
			// btnRelayMode
			// 
			this.btnRelayMode.BtnText = "Configure";
			this.btnRelayMode.BtnTextSize = 11;
			this.btnRelayMode.Location = new System.Drawing.Point(72, 204);
			this.btnRelayMode.Name = "btnRelayMode";
			this.btnRelayMode.NoteCaption = "aaaa";
			this.btnRelayMode.NoteText = "aaaaa";
			this.btnRelayMode.Size = new System.Drawing.Size(160, 37);
			this.btnRelayMode.StrImgDisabled = "37_160";
			this.btnRelayMode.StrImgDn = "37_160";
			this.btnRelayMode.StrImgUp = "37_160";
			this.btnRelayMode.Click += new System.EventHandler(this.btnRelayMode_Click);
			// 
			// btnAltitudeComp
			// 
			this.btnAltitudeComp.BtnText = "...";
			this.btnAltitudeComp.BtnTextSize = 10;
			this.btnAltitudeComp.Location = new System.Drawing.Point(72, 166);
			this.btnAltitudeComp.Name = "btnAltitudeComp";
			this.btnAltitudeComp.NoteCaption = "Altitude Compensation";
			this.btnAltitudeComp.NoteText = "Use this option to set the altitude, compensating for the pressure variation.  O" +
			    "nly applicable for systems without an onboard altitude compensation sensor.";
			this.btnAltitudeComp.Size = new System.Drawing.Size(160, 37);
			this.btnAltitudeComp.StrImgDn = "37_160";
			this.btnAltitudeComp.StrImgUp = "37_160";
			this.btnAltitudeComp.Click += new System.EventHandler(this.btnAltitudeComp_click);
			// 
			// btnName
			// 
			this.btnName.BtnText = "...";
			this.btnName.BtnTextSize = 10;
			this.btnName.Location = new System.Drawing.Point(72, 90);
			this.btnName.Name = "btnName";
			this.btnName.NoteCaption = "Name";
			this.btnName.NoteText = "Use this option to set the device name.";
			this.btnName.Size = new System.Drawing.Size(160, 37);
			this.btnName.StrImgDn = "37_160";
			this.btnName.StrImgUp = "37_160";
			this.btnName.Click += new System.EventHandler(this.btnName_click);
			// 
			// btnLogInterval
			// 
			this.btnLogInterval.BtnText = "...";
			this.btnLogInterval.BtnTextSize = 11;
			this.btnLogInterval.Location = new System.Drawing.Point(72, 128);
			this.btnLogInterval.Name = "btnLogInterval";
			this.btnLogInterval.NoteCaption = "Log Interval";
			this.btnLogInterval.NoteText = "Use this option to set the log interval for data logging.";
			this.btnLogInterval.Size = new System.Drawing.Size(160, 37);
			this.btnLogInterval.StrImgDn = "37_160";
			this.btnLogInterval.StrImgUp = "37_160";
			this.btnLogInterval.Click += new System.EventHandler(this.btnLogInterval_click);
			// 
			// btnClock
			// 
			this.btnClock.BtnText = "12:00:00 PMæ 01/01/01";
			this.btnClock.BtnTextSize = 9;
			this.btnClock.Location = new System.Drawing.Point(72, 52);
			this.btnClock.Name = "btnClock";
			this.btnClock.NoteCaption = "Clock";
			this.btnClock.NoteText = "Use this option to set the time on the device.";
			this.btnClock.Size = new System.Drawing.Size(160, 37);
			this.btnClock.StrImgDn = "37_160";
			this.btnClock.StrImgUp = "37_160";
			this.btnClock.Click += new System.EventHandler(this.btnClock_click);
			// 
			// label11
			// 
			this.label11.BackColor = Color.White;
			this.label11.Location = new System.Drawing.Point(7, 244);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(81, 33);
			this.label11.Text = "Display Alert Notifications:";
			// 
			// btnAlertNotification
			// 
			this.btnAlertNotification.BtnText = "AUX Disabled (MMSI-0103 via DP)";
			this.btnAlertNotification.BtnTextSize = 12;
			this.btnAlertNotification.Location = new System.Drawing.Point(92, 242);
			this.btnAlertNotification.Name = "btnAlertNotification";
			this.btnAlertNotification.NoteCaption = "Display Alert Notification";
			this.btnAlertNotification.NoteText = "Use this option to set the visibility of the alert notifications.";
			this.btnAlertNotification.Size = new System.Drawing.Size(140, 37);
			this.btnAlertNotification.StrImgDn = "37_120";
			this.btnAlertNotification.StrImgUp = "37_120";
			this.btnAlertNotification.Click += new System.EventHandler(this.btnAlertNotification_click);
			// Only this layout attaches GotFocus handlers to btnAlertNotification and
			// btnColdFormula and a ParentChanged handler to label12; all three handlers have empty
			// bodies.
			this.btnAlertNotification.GotFocus += new System.EventHandler(this.btnAlertNotification_GotFocus);
			// 
			// label12
			// 
			this.label12.BackColor = Color.White;
			this.label12.Location = new System.Drawing.Point(7, 282);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(81, 33);
			this.label12.Text = "Cold Formula:";
			this.label12.ParentChanged += new System.EventHandler(this.label12_ParentChanged);
			// 
			// btnColdFormula
			// 
			this.btnColdFormula.BtnText = "Wet";
			this.btnColdFormula.BtnTextSize = 12;
			this.btnColdFormula.Location = new System.Drawing.Point(92, 280);
			this.btnColdFormula.Name = "btnColdFormula";
			// In this layout the cold-formula button has its own caption and note text, unlike the
			// large layout.
			this.btnColdFormula.NoteCaption = "Cold Formula";
			this.btnColdFormula.NoteText = "Wet or Dry Cold formula.";
			this.btnColdFormula.Size = new System.Drawing.Size(140, 37);
			this.btnColdFormula.StrImgDn = "37_120";
			this.btnColdFormula.StrImgUp = "37_120";
			this.btnColdFormula.Click += new System.EventHandler(this.btnColdFormula_Click);
			this.btnColdFormula.GotFocus += new System.EventHandler(this.btnColdFormula_GotFocus);
			// 
			// SettingsGeneralFrm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = Color.White;
			// ClientSize is the same as in the large layout; here the lowest row ends at y 317
			// (280 + 37).
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.ControlBox = false;
			this.Controls.Add(this.label12);
			this.Controls.Add(this.btnColdFormula);
			this.Controls.Add(this.btnClock);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.btnAlertNotification);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.btnAltitudeComp);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.btnName);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.btnRelayMode);
			this.Controls.Add(this.btnLogInterval);
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsGeneralFrm";
			this.Text = "BelmeLor Mobile";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Activated += new System.EventHandler(this.SettingsGeneralFrm_Activated);
			this.Load += new System.EventHandler(this.SettingsGeneralFrm_Load);
			this.Deactivate += new System.EventHandler(this.SettingsGeneralFrm_Deactivate);
			this.panel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);
		}

        /// <summary>
        /// Chooses the layout once, when the form is constructed. A primary screen shorter than 641
        /// pixels gets InitializeComponent320, and anything 641 or taller gets
        /// InitializeComponent800. For example, a height of 640 takes the compact layout and a
        /// height of 800 takes the large one. The choice is not revisited if the screen later
        /// changes size or rotates.
        /// </summary>
        public SettingsGeneralFrm()
		{
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height < 641)
            {
                InitializeComponent320();
            }
            else
            {
                InitializeComponent800();
            }
		}

		/// <summary>
		/// Runs when the form loads. A failed ScreenSecurity check for the general-settings screen
		/// sets DialogResult to Abort.
		/// </summary>
		private void SettingsGeneralFrm_Load(object sender, System.EventArgs e)
		{
            if (!ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.GENERAL_SETTINGS))
            {
                this.DialogResult = DialogResult.Abort;
            }
			// populateFields runs whether or not the security check passed, and any Retry it
			// assigns replaces the Abort set above.
			populateFields();
		}
		/// <summary>
		/// Sends a GetClockCmd over the shared link and waits for the reply. On success it stores
		/// the clock in unitTime as local time and shows it as short time, a space and short date,
		/// both formatted by the current culture. A failed response throws NotSupportedException.
		/// That exception, and any other exception from the send or from reading the reply, reaches
		/// the catch-all in populateFields, which turns it into Retry.
		/// </summary>
		private void populateClockValue()
		{
            BelmeLor.Coms.Command.GetClockCmd cmd = new BelmeLor.Coms.Command.GetClockCmd();
            // The as-cast gives null when the reply is not a GetClockRsp. Success is read from
            // cmd.Response, not from rsp.
            BelmeLor.Coms.Command.GetClockRsp rsp = ElroFen.HomeFrm.instance.connMgr.link.sendBlocking(cmd) as BelmeLor.Coms.Command.GetClockRsp;
            if (cmd.Response.Success)
            {
                // ToLocalTime acts on the value's DateTime Kind: Utc values are converted, Local
                // values are returned unchanged, and Unspecified values are treated as UTC.
                unitTime = rsp.Clock.ToLocalTime();
                this.btnClock.BtnText = unitTime.ToShortTimeString() + " " + unitTime.ToShortDateString();
            }
            else
            {
                throw new System.NotSupportedException();
            }
                    
		}
		/// <summary>
		/// Shows the stored atmospheric pressure in kPa followed by an altitude derived from it.
		/// The formula takes 5 minus log10 of the pressure in pascals (1000 × kPa), so 100 kPa
		/// gives 0, and each unit system scales that term by its own constant. Worked example for
		/// 80 kPa: log10(80000) = 4.90309 and 5 − 4.90309 = 0.09691. That gives 1502 m or 4928 ft
		/// once the int cast truncates toward zero.
		/// </summary>
		private void populateElevationOffset()
		{
            // Atmosphere holds an int, so the pressure is whole kPa and the altitude moves in
            // steps; for example, going from 100 to 99 kPa moves the shown altitude from 0 to 67
            // m.
            int Pressure_kPa = MainFrm.m_unitProps.Atmosphere.Value;
			
            this.btnAltitudeComp.BtnText = Pressure_kPa.ToString()+ " kPa";
            // TSSettings.Instance.IsMeters chooses only the altitude unit; the pressure is printed
            // in kPa in both branches.
            if (BelmeLor.TSSettings.Instance.IsMeters)
			{
                // Pressures above 100 kPa make the log term negative; for example, 101 kPa gives
                // −66 m after truncation toward zero. Unlike the feet branch, this value is shown
                // without limits.
                int Alt_m = (int)(15500.0 * (5.0 - System.Math.Log10(1000.0 * Pressure_kPa)));
                this.btnAltitudeComp.BtnText += " at " + Alt_m + " m";
			}
			else
			{
                int Alt_ft = (int)(50853.0 * (5.0 - System.Math.Log10(1000.0 * Pressure_kPa)));
                // The feet value is held between −3281 and 16404 ft, so an extreme pressure still
                // prints a bounded altitude.
                if (Alt_ft < -3281) Alt_ft = -3281;
                if (Alt_ft > 16404) Alt_ft = 16404;
                this.btnAltitudeComp.BtnText += " at " + Alt_ft + " ft";
			}
		}

		/// <summary>
		/// Fills the form from MainFrm.m_unitProps and the device clock. It needs both the cached
		/// unit properties and a connected device; if either is missing, nothing is filled and the
		/// form reports Retry. The clock read comes last and sits inside a catch-all, so a clock
		/// failure still leaves the other buttons filled before Retry is set. btnRelayMode_Click
		/// calls this again after a successful commit, which repeats the blocking clock query.
		/// </summary>
		private void populateFields()
		{
            if( (MainFrm.m_unitProps != null) && (HomeFrm.instance.connMgr.ConnectedDev != null) )
            {
                this.label1.Text = MainFrm.m_unitProps.Name.Value;
                this.btnName.BtnText = MainFrm.m_unitProps.Name.Value;
                // Names longer than 18 characters get an "æ" inserted after the 18th character.
                // For example, the 20-character name ABCDEFGHIJKLMNOPQRST becomes
                // ABCDEFGHIJKLMNOPQRæST, while names of 18 characters or fewer stay unchanged.
                // label1, set above, keeps the unwrapped name.
                if (btnName.BtnText.Length > 18)
                    btnName.BtnText = btnName.BtnText.Substring(0, 18) + "æ" + btnName.BtnText.Substring(18, btnName.BtnText.Length - 18);

                // The alert button's text also serves as its state: the click handler toggles by
                // comparing it with "Enabled".
                this.btnAlertNotification.BtnText = MainFrm.m_unitProps.DisplayAlertNotifications.Value ? "Enabled" : "Disabled";

                // Relay modes 0 to 3 have labels. Any other value leaves the button's previous
                // text, which is "Configure" on first load.
                if (MainFrm.m_unitProps.RelayMode.Value == 0)
                    this.btnRelayMode.BtnText = "Disabled";
                else if (MainFrm.m_unitProps.RelayMode.Value == 1)
                    this.btnRelayMode.BtnText = "Closed for L1 / L2";
                else if (MainFrm.m_unitProps.RelayMode.Value == 2)
                    this.btnRelayMode.BtnText = "Closed for L2";
                else if (MainFrm.m_unitProps.RelayMode.Value == 3)
                    this.btnRelayMode.BtnText = "Closed w/PwrSvr";

                // The interval is shown as minutes or hours: 0 shows "Disabled", values below 59
                // show minutes (15 gives "15 Minutes"), 60 shows "1 Hour", and other values show
                // whole hours by integer division (120 gives "2 Hours").
                int val = MainFrm.m_unitProps.LogInterval.Value;
                btnLogInterval.BtnText = val.ToString();
                if (val == 0)
                    btnLogInterval.BtnText = "Disabled";
                else if (val < 59)
                    btnLogInterval.BtnText += " Minutes";
                else if (val == 60)
                    btnLogInterval.BtnText = "1 Hour";
                else
                    btnLogInterval.BtnText = (val / 60).ToString() + " Hours";

                populateElevationOffset();

                // The stored ColdConfig integer is decoded to the cold-formula enum and shown by
                // its member name.
                btnColdFormula.BtnText = BelmeLor.DataConv.decodeColdFormula(MainFrm.m_unitProps.ColdConfig.Value).ToString();

                try
                {
                    populateClockValue();
                }
                catch (System.Exception)
                {
                    // Any exception from the clock read ends up here, not only the
                    // NotSupportedException thrown in populateClockValue.
                    this.DialogResult = DialogResult.Retry;
                }
            }
            else
            {
                this.DialogResult = DialogResult.Retry;
            }
        }

        /// <summary>
        /// Lets the user edit the unit name in a text dialog, starting from the current name, and
        /// commits it when the comparison below finds a difference. MainFrm's name, the button
        /// (wrapped as in populateFields) and label1 are updated only after CommitProps succeeds;
        /// on failure an orange warning is shown and the screen is left as it was.
        /// </summary>
        private void btnName_click(object sender, EventArgs e)
        {
            // Set name of the unit!
            String oldName = MainFrm.m_unitProps.Name.Value;

            // Landscape is held before the text input dialog opens, since that keyboard is wider
            // than tall. The large layout's Resize handler holds portrait again.
            BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.LANDSCAPE);

            // The shared Fullscreen.openingNewForm flag is raised before each child dialog on this
            // form is shown.
            BelmeLor.Fullscreen.openingNewForm = true;
            ElroFen.Dialogs.TextAZInputDialog dlgCapt = new ElroFen.Dialogs.TextAZInputDialog("Unit Name",
                20,
                MainFrm.m_unitProps.Name.Value,
                "Unit Name",
                "Are you sure you want to change the unit name as above?" );
            // Only a Yes result proceeds; any other result leaves the name untouched.
            if (dlgCapt.ShowDialog(this) == DialogResult.Yes)
            {
                // Doubling & makes a label show a literal ampersand instead of a mnemonic
                // underline. The raw text goes into the unit properties and the doubled text goes
                // to MainFrm.setName. The comparison checks the doubled text against the stored
                // raw name, so a name containing & reaches CommitProps even when it is unchanged;
                // the commit then sends nothing, as the name's Changed flag stays clear.
                String tmpUnitName = dlgCapt.returnText.Replace("&", "&&");
                
                if (tmpUnitName != oldName)
                {
                    MainFrm.m_unitProps.Name.Value = dlgCapt.returnText;
                    String errMsg = null;
                    // The name and the relay mode are both committed here as changed-only general
                    // settings.
                    if (MainFrm.m_unitProps.CommitProps(this, true,
                         HomeFrm.instance.connMgr.link, BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY | BelmeLor.UnitProperties.PropertyMask.GENERAL_SETTINGS,
                         out errMsg))
                    {
                        MainFrm.setName(tmpUnitName);    
                        // The button is refreshed from the stored raw name, while MainFrm.setName
                        // received the doubled-ampersand form.
                        this.btnName.BtnText = MainFrm.m_unitProps.Name.Value;
                        if (btnName.BtnText.Length > 18)
                            btnName.BtnText = btnName.BtnText.Substring(0, 18) + "æ" + btnName.BtnText.Substring(18, btnName.BtnText.Length - 18);
                        this.label1.Text = MainFrm.m_unitProps.Name.Value;    
                    }
                    else
                    {
                        ElroFen.Controls.tsMessage.Show(this, "Error setting new unit name.",
                            "Error", MessageBoxButtons.OK, ElroFen.Controls.tsMessage.WarningLevel.ORANGE);
                    }
                }
            }
        }

        /// <summary>
        /// First asks for confirmation, with a warning that the datalog will be erased, then opens
        /// the clock dialog seeded with unitTime. A Yes result shows the dialog's time and date
        /// text; a Retry result is passed on to this form's DialogResult; any other result changes
        /// nothing here.
        /// </summary>
        private void btnClock_click(object sender, EventArgs e)
        {
           if (ElroFen.Controls.tsMessage.Show(this, "Changing the system time will erase the datalog.  Are you sure you want to continue?",
               "Warning", MessageBoxButtons.YesNo, ElroFen.Controls.tsMessage.WarningLevel.ORANGE) == DialogResult.Yes )
            {
               // unitTime is the value read at load; if that read did not succeed, it is still
               // DateTime's default value.
               SettingsGeneralFrm_ClockDialog dlg = new SettingsGeneralFrm_ClockDialog( unitTime );
               BelmeLor.Fullscreen.openingNewForm = true;
               dlg.ShowDialog(this);
               if (dlg.DialogResult == DialogResult.Yes)
               {
                   // The time and date are separated by two spaces here, against one space in
                   // populateClockValue.
                   this.btnClock.BtnText = dlg.resultTime + "  " + dlg.resultDate;
               }
               else if (dlg.DialogResult == DialogResult.Retry)
               {
                   this.DialogResult = DialogResult.Retry;
               }
            }
        }

        /// <summary>
        /// Opens the log-interval dialog without a starting value. On Yes the button shows the
        /// dialog's LIntervalSelection text as it is, and a Retry result is passed on. This handler
        /// commits nothing itself.
        /// </summary>
        private void btnLogInterval_click(object sender, EventArgs e)
        {
            SettingsGeneralFrm_LIntervalDialog dlg = new SettingsGeneralFrm_LIntervalDialog();
            BelmeLor.Fullscreen.openingNewForm = true;
            dlg.ShowDialog(this);
            if (dlg.DialogResult == DialogResult.Yes)
            {
                this.btnLogInterval.BtnText = dlg.LIntervalSelection;
            }
            else if (dlg.DialogResult == DialogResult.Retry)
            {
                this.DialogResult = DialogResult.Retry;
            }
        }

        /// <summary>
        /// The dialog is created before the check but shown only if the check allows it. Because ||
        /// short-circuits, a protocol value above 8192 opens the dialog directly. A value of 8192
        /// or below first shows the datalog-erase warning and needs Yes. After the dialog, Yes
        /// redraws the button from m_unitProps.Atmosphere through populateElevationOffset, and
        /// Retry is passed on.
        /// </summary>
        private void btnAltitudeComp_click(object sender, EventArgs e)
        {
            SettingsGeneralFrm_AltitudeDialog dlg = new SettingsGeneralFrm_AltitudeDialog();
            // The test is strictly greater than 8192, so a unit reporting exactly 8192 is still
            // asked to confirm.
            if ((MainFrm.m_unitProps.Protocol.Value > 8192) ||
                (ElroFen.Controls.tsMessage.Show(this, "Changing the altitude compensation value will erase the datalog.  Are you sure you want to continue?",
                "Warning", MessageBoxButtons.YesNo, ElroFen.Controls.tsMessage.WarningLevel.ORANGE) == DialogResult.Yes))
            {
                BelmeLor.Fullscreen.openingNewForm = true;
                dlg.ShowDialog(this);
                if (dlg.DialogResult == DialogResult.Yes)
                    populateElevationOffset();
                if (dlg.DialogResult == DialogResult.Retry)
                    this.DialogResult = DialogResult.Retry;
            }
        }
        /// <summary>
        /// Sets the shared DontDeactivate flag and then reports OK; this is the only handler in the
        /// form that sets OK.
        /// </summary>
        private void btnBack_click(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.DontDeactivate = true;
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Opens the relay-mode dialog and commits dlg.returnVal when it differs from the stored
        /// mode. A Retry from the dialog sets this form's Retry, but the comparison below still
        /// runs. If the commit fails, an error is shown and the method returns before refreshing.
        /// If it succeeds, populateFields refreshes the fields it fills, including the relay text
        /// for modes 0 to 3 and a fresh clock read.
        /// </summary>
        private void btnRelayMode_Click(object sender, EventArgs e)
        {
            ElroFen.Dialogs.SettingsGeneralFrm_RelayMode dlg = new ElroFen.Dialogs.SettingsGeneralFrm_RelayMode();
            BelmeLor.Fullscreen.openingNewForm = true;
            if (dlg.ShowDialog(this) == DialogResult.Retry)
                this.DialogResult = DialogResult.Retry;
            if (MainFrm.m_unitProps.RelayMode.Value != dlg.returnVal)
            {
                MainFrm.m_unitProps.RelayMode.Value = dlg.returnVal;
                String errMsg = null;
                if (!MainFrm.m_unitProps.CommitProps(this, true,
                     HomeFrm.instance.connMgr.link, BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY | BelmeLor.UnitProperties.PropertyMask.GENERAL_SETTINGS, out errMsg))
                {
                    ElroFen.Controls.tsMessage.Show(this, "Error setting new relay mode.",
                        "Error", MessageBoxButtons.OK, ElroFen.Controls.tsMessage.WarningLevel.ORANGE);
                    return;
                }

                populateFields();
            }
        }
        private void btnAuxillaryMode_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Toggles alert-notification display using the button text as the current state. Exactly
        /// "Enabled" flips to "Disabled" and false; any other text, including the designer
        /// placeholder, flips to "Enabled" and true. The property is changed before the commit, and
        /// a failed commit only shows a warning.
        /// </summary>
        private void btnAlertNotification_click(object sender, EventArgs e)
        {
            if (btnAlertNotification.BtnText == "Enabled")
            {
                btnAlertNotification.BtnText = "Disabled";
                MainFrm.m_unitProps.DisplayAlertNotifications.Value = false;
            }
            else
            {
                btnAlertNotification.BtnText = "Enabled";
                MainFrm.m_unitProps.DisplayAlertNotifications.Value = true;
            }
            String errMsg = null;
            
            // Only changed values are sent. Below protocol 8192 the alert-notification field is
            // written with the display settings; from 8192 on, with the data-logging settings.
            if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link,
                BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY
                | (MainFrm.m_unitProps.Protocol.Value < 8192 ? BelmeLor.UnitProperties.PropertyMask.DISPLAY_SETTINGS : BelmeLor.UnitProperties.PropertyMask.DATALOG_SETTINGS), out errMsg))
                ElroFen.Controls.tsMessage.Show(this, "Error setting display unit alert notification setting.",
                    "Error", MessageBoxButtons.OK, ElroFen.Controls.tsMessage.WarningLevel.ORANGE);
        }
        
        /// <summary>
        /// Flips the cold formula between enum values 0 and 1 by adding one to the decoded value
        /// and taking the result modulo 2, so 0 becomes 1 and 1 becomes 0. The new value is encoded
        /// back into ColdConfig with encodeColdConfig, whose second argument here is 20, and is
        /// then committed with the protocol-dependent mask.
        /// </summary>
        private void btnColdFormula_Click(object sender, EventArgs e)
        {
            int value;
            value = (((int)BelmeLor.DataConv.decodeColdFormula(MainFrm.m_unitProps.ColdConfig.Value) + 1) % 2);
            MainFrm.m_unitProps.ColdConfig.Value = (int)BelmeLor.DataConv.encodeColdConfig((BelmeLor.DataConv.ColdInflFormula)value, 20);
            // The button text is decoded again from the stored ColdConfig, so it shows what
            // encodeColdConfig produced.
            btnColdFormula.BtnText = BelmeLor.DataConv.decodeColdFormula(MainFrm.m_unitProps.ColdConfig.Value).ToString();
            String errMsg = "";
            // Only changed values are sent. From protocol 8192 on, ColdConfig is written with the
            // wheel settings. Below 8192 the unit has no cold-formula setting, so the commit sends
            // only changed display settings, as for the alert toggle, and the formula stays local.
            if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link,
                BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY
                | (MainFrm.m_unitProps.Protocol.Value < 8192 ? BelmeLor.UnitProperties.PropertyMask.DISPLAY_SETTINGS : BelmeLor.UnitProperties.PropertyMask.WHEEL_SETTINGS), out errMsg))
                ElroFen.Controls.tsMessage.Show(this, "Error setting Cold Formula setting.",
                    "Error", MessageBoxButtons.OK, ElroFen.Controls.tsMessage.WarningLevel.ORANGE);
        }

        /// <summary>
        /// Passes minimizing this form to the shared Fullscreen helper.
        /// </summary>
        private void btnMinimize_Click(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.doMinimizeForm(this);
        }

        /// <summary>
        /// Deactivate and Activated both pass the form to the shared Fullscreen helpers; both
        /// layouts attach these handlers.
        /// </summary>
        private void SettingsGeneralFrm_Deactivate(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.doDeactivateForm(this);
        }

        private void SettingsGeneralFrm_Activated(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.doActivateForm(this);
        }

        /// <summary>
        /// Attached only by InitializeComponent800; each Resize asks for portrait again. On compact
        /// screens nothing in this form undoes the landscape hold set in btnName_click.
        /// </summary>
        private void SettingsGeneralFrm_Resize(object sender, EventArgs e)
        {
            BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.PORTRAIT);
        }

        /// <summary>
        /// Attached by the compact layout to label12.ParentChanged; it takes no action.
        /// </summary>
        private void label12_ParentChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Attached by the compact layout to btnColdFormula.GotFocus; it takes no action.
        /// </summary>
        private void btnColdFormula_GotFocus(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Attached by the compact layout to btnAlertNotification.GotFocus; it takes no action.
        /// </summary>
        private void btnAlertNotification_GotFocus(object sender, EventArgs e)
        {

        }
    }
}
