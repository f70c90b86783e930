/*
 * Lets the user set the unit's atmospheric pressure compensation, either as whole kPa on a
 * vertical scroll bar or as a typed elevation. It converts between them with elevation = 15500·(5
 * − log10(1000·kPa)) metres, or 50853 times the same term in feet. The constructor reads the units
 * and the auto flag from TSSettings and the shared MainFrm.m_unitProps, picks a layout by screen
 * height, and calls populateFields. Its scroll assignments raise ValueChanged, the one place that
 * derives both texts. The auto checkbox writes its flag to the shared properties at once; Cancel
 * restores it, and OK stores the pressure and commits over the connection link.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BelmeLor;
using BelmeLor.Controls;
using ElroFen.Controls;
using ElroFen.Dialogs;

using System.Threading;

namespace ElroFen {
	/// <summary>
	/// Modal form whose caller reads DialogResult: Yes after a successful commit, Retry after a
	/// failed one, and Cancel when the user backs out.
	/// </summary>
	public class SettingsGeneralFrm_AltitudeDialog : TSForm {
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.VScrollBar vScrollBar1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private PPCToolTipButton btnCancel;
		private PPCToolTipButton btnOk;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel pnlOuter;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Panel pnlInner;
		private CheckBox chkAuto;
		/// <summary>
		/// Has a black background with textBox2 inset one pixel on every side (88x28 inside 90x30),
		/// so it shows as a one-pixel border around the pressure text.
		/// </summary>
		private Panel panel5;
		/// <summary>
		/// A read-only label, despite its name, that shows the chosen pressure as " NN kPa", or
		/// "Auto" while auto-adjust is checked.
		/// </summary>
		private Label textBox2;
		/// <summary>
		/// Its caption carries the elevation computed from the pressure, and clicking it opens a
		/// numeric entry dialog so an elevation can be typed instead.
		/// </summary>
		private PPCToolTipButton btnElevation;

		/// <summary>
		/// Copied from TSSettings once, in the constructor. It picks metres or feet for every
		/// conversion and end label, so a settings change made while the dialog is open is not
		/// seen.
		/// </summary>
		bool isMeters;
		bool iskPa;
		/// <summary>
		/// Pressure in whole kPa, set only by ValueChanged as the scroll value divided by five;
		/// btnOK_click stores it when auto-adjust is off.
		/// </summary>
		int atmosphere;
		int dialogAltitude;
		/// <summary>
		/// The auto flag and its Changed marker as they were before this dialog touched them.
		/// Cancel puts both back because the checkbox handler writes to the shared properties
		/// immediately.
		/// </summary>
		bool origAuto;
		bool origAutoChanged;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if( disposing ) {
				// Neither layout method creates components, so this null check is what lets
				// disposal go on to the base class.
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Layout for screens at least 641 pixels tall. It builds the same controls and handlers as
		/// InitializeComponent320 with taller panels and scroll bar, and it is the only layout that
		/// hooks Resize.
		/// </summary>
		private void InitializeComponent800() {
			this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.pnlOuter = new System.Windows.Forms.Panel();
			this.label5 = new System.Windows.Forms.Label();
			this.pnlInner = new System.Windows.Forms.Panel();
			this.btnElevation = new BelmeLor.Controls.PPCToolTipButton();
			this.panel5 = new System.Windows.Forms.Panel();
			this.textBox2 = new System.Windows.Forms.Label();
			this.chkAuto = new System.Windows.Forms.CheckBox();
			this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
			this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
			this.pnlOuter.SuspendLayout();
			this.pnlInner.SuspendLayout();
			this.panel5.SuspendLayout();
			this.SuspendLayout();
			// 
			// vScrollBar1
			// 
			this.vScrollBar1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
			this.vScrollBar1.Location = new System.Drawing.Point(8, 20);
			this.vScrollBar1.Name = "vScrollBar1";
			this.vScrollBar1.Size = new System.Drawing.Size(44, 331);
			this.vScrollBar1.TabIndex = 1;
			// Placeholder only; populateFields replaces the range and the value once the form is
			// built.
			this.vScrollBar1.Value = 1;
			this.vScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 16);
			// The top of the bar is the lowest pressure, 30 kPa: 15500·(5 − log10(30000)) =
			// 15500·0.5229 ≈ 8104 m.
			this.label1.Text = "8104 m";
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
			this.label2.Location = new System.Drawing.Point(8, 351);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(59, 17);
			// The bottom is 120 kPa: 15500·(5 − log10(120000)) ≈ −1227.5, truncated to −1227.
			this.label2.Text = "-1227 m";
			// 
			// label4
			// 
			this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label4.Location = new System.Drawing.Point(58, 209);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(85, 20);
			this.label4.Text = "Elevation:";
			// 
			// label3
			// 
			this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label3.Location = new System.Drawing.Point(57, 160);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(85, 29);
			this.label3.Text = "Atmospheric Pressure:";
			// 
			// pnlOuter
			// 
			this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
			this.pnlOuter.Controls.Add(this.label5);
			this.pnlOuter.Controls.Add(this.pnlInner);
			this.pnlOuter.Location = new System.Drawing.Point(1, 1);
			this.pnlOuter.Name = "pnlOuter";
			this.pnlOuter.Size = new System.Drawing.Size(238, 398);
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.RoyalBlue;
			this.label5.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label5.ForeColor = System.Drawing.Color.White;
			this.label5.Location = new System.Drawing.Point(2, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(212, 20);
			this.label5.Text = "Altitude Compensation";
			// 
			// pnlInner
			// 
			this.pnlInner.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
			this.pnlInner.Controls.Add(this.btnElevation);
			this.pnlInner.Controls.Add(this.panel5);
			this.pnlInner.Controls.Add(this.chkAuto);
			this.pnlInner.Controls.Add(this.vScrollBar1);
			this.pnlInner.Controls.Add(this.label3);
			this.pnlInner.Controls.Add(this.label1);
			this.pnlInner.Controls.Add(this.label2);
			this.pnlInner.Controls.Add(this.label4);
			this.pnlInner.Controls.Add(this.btnOk);
			this.pnlInner.Controls.Add(this.btnCancel);
			this.pnlInner.Location = new System.Drawing.Point(3, 20);
			this.pnlInner.Name = "pnlInner";
			this.pnlInner.Size = new System.Drawing.Size(232, 375);
			// 
			// btnElevation
			// 
			this.btnElevation.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
			// This designer caption is overwritten with the elevation text by the first
			// ValueChanged, which populateFields triggers.
			this.btnElevation.BtnText = "Cancel";
			this.btnElevation.BtnTextSize = 12;
			this.btnElevation.Location = new System.Drawing.Point(131, 204);
			this.btnElevation.Name = "btnElevation";
			this.btnElevation.NoteCaption = "Cancel";
			this.btnElevation.NoteText = "Cancel the altitude change, and return to the previous screen.";
			this.btnElevation.Size = new System.Drawing.Size(90, 37);
			this.btnElevation.StrImgDisabled = "37_90";
			this.btnElevation.StrImgDn = "37_90";
			this.btnElevation.StrImgUp = "37_90";
			this.btnElevation.Click += new System.EventHandler(this.btnElevation_Click);
			// 
			// panel5
			// 
			this.panel5.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.panel5.BackColor = System.Drawing.Color.Black;
			this.panel5.Controls.Add(this.textBox2);
			this.panel5.Location = new System.Drawing.Point(131, 159);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(90, 30);
			// 
			// textBox2
			// 
			this.textBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.textBox2.BackColor = System.Drawing.Color.White;
			this.textBox2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.textBox2.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.textBox2.Location = new System.Drawing.Point(1, 1);
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new System.Drawing.Size(88, 28);
			// 
			// chkAuto
			// 
			this.chkAuto.Anchor = System.Windows.Forms.AnchorStyles.Left;
			// Hidden and disabled by default; the constructor shows it only for the two realtime
			// support levels, so on other units the dialog stays manual.
			this.chkAuto.Enabled = false;
			this.chkAuto.Location = new System.Drawing.Point(124, 115);
			this.chkAuto.Name = "chkAuto";
			this.chkAuto.Size = new System.Drawing.Size(100, 22);
			this.chkAuto.TabIndex = 27;
			this.chkAuto.Text = "Auto-Adjust";
			this.chkAuto.Visible = false;
			this.chkAuto.CheckedChanged += new System.EventHandler(this.chkAuto_CheckStateChanged);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
			this.btnOk.BtnText = "OK";
			this.btnOk.BtnTextSize = 12;
			this.btnOk.Location = new System.Drawing.Point(90, 330);
			this.btnOk.Name = "btnOk";
			this.btnOk.NoteCaption = "OK";
			this.btnOk.NoteText = "Set the device altitude and return to the general settings screen.";
			this.btnOk.Size = new System.Drawing.Size(55, 37);
			this.btnOk.StrImgDn = "37_55";
			this.btnOk.StrImgUp = "37_55";
			this.btnOk.Click += new System.EventHandler(this.btnOK_click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
			this.btnCancel.BtnText = "Cancel";
			this.btnCancel.BtnTextSize = 12;
			this.btnCancel.Location = new System.Drawing.Point(154, 330);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.NoteCaption = "Cancel";
			this.btnCancel.NoteText = "Cancel the altitude change, and return to the previous screen.";
			this.btnCancel.Size = new System.Drawing.Size(70, 37);
			this.btnCancel.StrImgDn = "37_70";
			this.btnCancel.StrImgUp = "37_70";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
			// 
			// SettingsGeneralFrm_AltitudeDialog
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
			this.Name = "SettingsGeneralFrm_AltitudeDialog";
			this.Text = "BelmeLor Mobile";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			// Only the tall layout wires Resize; the compact one never locks orientation.
			this.Resize += new System.EventHandler(this.SettingsGeneralFrm_AltitudeDialog_Resize);
			this.pnlOuter.ResumeLayout(false);
			this.pnlInner.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Layout for screens under 641 pixels tall: the same controls and handlers, with the
		/// scroll bar and both panels 80 pixels shorter and the buttons moved up.
		/// </summary>
		private void InitializeComponent320() {
			this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.pnlOuter = new System.Windows.Forms.Panel();
			this.label5 = new System.Windows.Forms.Label();
			this.pnlInner = new System.Windows.Forms.Panel();
			this.btnElevation = new BelmeLor.Controls.PPCToolTipButton();
			this.panel5 = new System.Windows.Forms.Panel();
			this.textBox2 = new System.Windows.Forms.Label();
			this.chkAuto = new System.Windows.Forms.CheckBox();
			this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
			this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
			this.pnlOuter.SuspendLayout();
			this.pnlInner.SuspendLayout();
			this.panel5.SuspendLayout();
			this.SuspendLayout();
			// 
			// vScrollBar1
			// 
			this.vScrollBar1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
			this.vScrollBar1.Location = new System.Drawing.Point(8, 20);
			this.vScrollBar1.Name = "vScrollBar1";
			this.vScrollBar1.Size = new System.Drawing.Size(44, 251);
			this.vScrollBar1.TabIndex = 1;
			this.vScrollBar1.Value = 1;
			this.vScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 16);
			this.label1.Text = "8104 m";
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
			this.label2.Location = new System.Drawing.Point(8, 271);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(59, 17);
			this.label2.Text = "-1227 m";
			// 
			// label4
			// 
			this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label4.Location = new System.Drawing.Point(59, 169);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(85, 20);
			this.label4.Text = "Elevation:";
			// 
			// label3
			// 
			this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label3.Location = new System.Drawing.Point(58, 120);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(85, 29);
			this.label3.Text = "Atmospheric Pressure:";
			// 
			// pnlOuter
			// 
			this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
			this.pnlOuter.Controls.Add(this.label5);
			this.pnlOuter.Controls.Add(this.pnlInner);
			this.pnlOuter.Location = new System.Drawing.Point(1, 1);
			this.pnlOuter.Name = "pnlOuter";
			this.pnlOuter.Size = new System.Drawing.Size(238, 318);
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.RoyalBlue;
			this.label5.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label5.ForeColor = System.Drawing.Color.White;
			this.label5.Location = new System.Drawing.Point(2, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(212, 20);
			this.label5.Text = "Altitude Compensation";
			// 
			// pnlInner
			// 
			this.pnlInner.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
			this.pnlInner.Controls.Add(this.btnElevation);
			this.pnlInner.Controls.Add(this.panel5);
			this.pnlInner.Controls.Add(this.chkAuto);
			this.pnlInner.Controls.Add(this.vScrollBar1);
			this.pnlInner.Controls.Add(this.label3);
			this.pnlInner.Controls.Add(this.label1);
			this.pnlInner.Controls.Add(this.label2);
			this.pnlInner.Controls.Add(this.label4);
			this.pnlInner.Controls.Add(this.btnOk);
			this.pnlInner.Controls.Add(this.btnCancel);
			this.pnlInner.Location = new System.Drawing.Point(3, 20);
			this.pnlInner.Name = "pnlInner";
			this.pnlInner.Size = new System.Drawing.Size(232, 295);
			// 
			// btnElevation
			// 
			this.btnElevation.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.btnElevation.BtnText = "Cancel";
			this.btnElevation.BtnTextSize = 12;
			this.btnElevation.Location = new System.Drawing.Point(134, 164);
			this.btnElevation.Name = "btnElevation";
			this.btnElevation.NoteCaption = "Cancel";
			this.btnElevation.NoteText = "Cancel the altitude change, and return to the previous screen.";
			this.btnElevation.Size = new System.Drawing.Size(90, 37);
			this.btnElevation.StrImgDisabled = "37_90";
			this.btnElevation.StrImgDn = "37_90";
			this.btnElevation.StrImgUp = "37_90";
			this.btnElevation.Click += new System.EventHandler(this.btnElevation_Click);
			// 
			// panel5
			// 
			this.panel5.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.panel5.BackColor = System.Drawing.Color.Black;
			this.panel5.Controls.Add(this.textBox2);
			this.panel5.Location = new System.Drawing.Point(134, 119);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(90, 30);
			// 
			// textBox2
			// 
			this.textBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.textBox2.BackColor = System.Drawing.Color.White;
			this.textBox2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.textBox2.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.textBox2.Location = new System.Drawing.Point(1, 1);
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new System.Drawing.Size(88, 28);
			// 
			// chkAuto
			// 
			this.chkAuto.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.chkAuto.Enabled = false;
			this.chkAuto.Location = new System.Drawing.Point(129, 75);
			this.chkAuto.Name = "chkAuto";
			this.chkAuto.Size = new System.Drawing.Size(94, 22);
			this.chkAuto.TabIndex = 27;
			this.chkAuto.Text = "Auto-Adjust";
			this.chkAuto.Visible = false;
			this.chkAuto.CheckedChanged += new System.EventHandler(this.chkAuto_CheckStateChanged);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
			this.btnOk.BtnText = "OK";
			this.btnOk.BtnTextSize = 12;
			this.btnOk.Location = new System.Drawing.Point(90, 252);
			this.btnOk.Name = "btnOk";
			this.btnOk.NoteCaption = "OK";
			this.btnOk.NoteText = "Set the device altitude and return to the general settings screen.";
			this.btnOk.Size = new System.Drawing.Size(55, 37);
			this.btnOk.StrImgDn = "37_55";
			this.btnOk.StrImgUp = "37_55";
			this.btnOk.Click += new System.EventHandler(this.btnOK_click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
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
			// SettingsGeneralFrm_AltitudeDialog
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
			this.Name = "SettingsGeneralFrm_AltitudeDialog";
			this.Text = "BelmeLor Mobile";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.pnlOuter.ResumeLayout(false);
			this.pnlInner.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		public SettingsGeneralFrm_AltitudeDialog() {
			// Captured before any control exists, because setting chkAuto.Checked further down
			// raises its handler, which overwrites both the flag and its Changed marker.
			origAuto = MainFrm.m_unitProps.AtmoCompAuto.Value;
			origAutoChanged = MainFrm.m_unitProps.AtmoCompAuto.Changed;
			isMeters = TSSettings.Instance.IsMeters;
			iskPa = TSSettings.Instance.IsKPA;
			if (isMeters) {
				dialogAltitude = (int)(15500 * (5.0 - Math.Log10(1000.0 * atmosphere)));
			} else {
				dialogAltitude = (int)(50853 * (5.0 - Math.Log10(1000.0 * atmosphere)));
			}
			// The primary screen height picks the layout: 640 pixels or less gets the compact one.
			if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height < 641) {
				InitializeComponent320();
			} else {
				InitializeComponent800();
			}
			// For realtime-only units the box is shown but locked, reporting the unit's auto state
			// without letting the user change it.
			if (MainFrm.m_unitProps.AtmoCompSupport.Value == (int)UnitProperties.ATMO_COMP_SUPPORT.ATMO_COMP_REALTIME_ONLY) {
				chkAuto.Enabled = false;
				chkAuto.Visible = true;
				if (MainFrm.m_unitProps.AtmoCompAuto.Value) {
					// Setting Checked raises chkAuto_CheckStateChanged, which disables manual
					// input and marks the auto flag as changed.
					chkAuto.Checked = true;
				}
			}
			// Units that support both static and realtime compensation let the user toggle
			// auto-adjust.
			if (MainFrm.m_unitProps.AtmoCompSupport.Value == (int)UnitProperties.ATMO_COMP_SUPPORT.ATMO_COMP_STATIC_AND_REALTIME) {
				chkAuto.Enabled = true;
				chkAuto.Visible = true;
				if (MainFrm.m_unitProps.AtmoCompAuto.Value) {
					chkAuto.Checked = true;
				}
			}
			textBox2.BackColor = Color.White;
			// Runs after the checkbox setup; its Value assignments raise ValueChanged, which
			// writes the pressure and elevation texts.
			populateFields();
		}

		private void populateFields() {
			// Because the scroll value is five times the pressure, a small step is 1 kPa and a
			// large step is 10 kPa.
			vScrollBar1.LargeChange = 50;
			vScrollBar1.SmallChange = 5;
			// The range 150..650 maps to 30..130 kPa, but ValueChanged caps at 600 (120 kPa). With
			// a LargeChange of 50, scrolling by the user reaches at most Maximum − LargeChange + 1
			// = 601.
			vScrollBar1.Minimum = 150;
			vScrollBar1.Maximum = 650;
			// Going through 200 first raises ValueChanged even when the stored pressure maps to
			// the value the bar already holds, so the texts are filled either way.
			vScrollBar1.Value = 200;
			// The stored pressure must be 30..130 kPa, because a value outside 150..650 makes the
			// ScrollBar throw ArgumentOutOfRangeException. Values from 121 to 130 are pulled back
			// to 600 by ValueChanged.
			vScrollBar1.Value = MainFrm.m_unitProps.Atmosphere.Value * 5;
			if (!isMeters) {
				// Feet at the ends: 50853·(5 − log10(30000)) ≈ 26590 and 50853·(5 − log10(120000))
				// ≈ −4026.
				label1.Text = "26590 ft";
				label2.Text = "-4026 ft";
			}
		}

		/// <summary>
		/// Runs on user scrolling, on populateFields, on the checkbox nudge and on
		/// btnElevation_Click, and is the only code that turns the bar value into pressure and
		/// elevation text.
		/// </summary>
		private void vScrollBar1_ValueChanged(object sender, System.EventArgs e) {
			if (vScrollBar1.Value > 600) {
				// Assigning Value here raises this handler again re-entrantly. The inner call
				// shows 120 kPa, then the outer call continues with the same capped value.
				vScrollBar1.Value = 600;
			}
			// Integer division, so a dragged value that is not a multiple of five rounds down: 503
			// gives 100 kPa.
			atmosphere = vScrollBar1.Value / 5;
			if (isMeters) {
				// At 100 kPa, log10(100000) = 5, giving 0 m; at 86 kPa, 15500·(5 − 4.9345) ≈ 1015
				// m. The int cast truncates toward zero.
				dialogAltitude = (int)(15500 * (5.0 - Math.Log10(1000.0 * atmosphere)));
				btnElevation.BtnText = " " + dialogAltitude.ToString() + " m";
			} else {
				// Rounding to one decimal and then casting still truncates, so 120 kPa gives
				// −4026.5 and then −4026.
				dialogAltitude = (int)Math.Round((50853 * (5.0 - Math.Log10(1000.0 * atmosphere))), 1);
				btnElevation.BtnText = " " + dialogAltitude.ToString() + " ft";
			}
			// The pressure is always shown in kPa here, whatever iskPa holds.
			textBox2.Text = " " + atmosphere.ToString() + " kPa";
		}

		private void btnCancel_click(object sender, System.EventArgs e) {
			// The pressure reaches the shared properties only on OK, so Cancel only has to undo
			// the auto flag and Changed marker that the checkbox handler wrote.
			MainFrm.m_unitProps.AtmoCompAuto.Value = origAuto;
			MainFrm.m_unitProps.AtmoCompAuto.Changed = origAutoChanged;
			Fullscreen.DontDeactivate = true;
			// Setting DialogResult on a modal form closes it, and ShowDialog returns this value to
			// the caller.
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Writes the auto flag to the shared properties at once, not on OK. Changed is set on
		/// every toggle, even one that returns to the original state.
		/// </summary>
		private void chkAuto_CheckStateChanged(object sender, System.EventArgs e) {
			if (chkAuto.Checked) {
				// Both captions show "Auto" and manual input is locked, since the unit supplies
				// the pressure itself.
				btnElevation.BtnText = textBox2.Text = "Auto";
				vScrollBar1.Enabled = btnElevation.Enabled = false;
				MainFrm.m_unitProps.AtmoCompAuto.Value = true;
			} else {
				vScrollBar1.Enabled = btnElevation.Enabled = true;
				// Stepping one way and back leaves the value where it was. Each step raises
				// ValueChanged, which replaces the "Auto" texts with the pressure and elevation.
				if (vScrollBar1.Value > vScrollBar1.Minimum) {
					vScrollBar1.Value--;
					vScrollBar1.Value++;
				} else {
					// At Minimum a step down would fall below the range, which the ScrollBar
					// rejects with an exception, so it steps up first.
					vScrollBar1.Value++;
					vScrollBar1.Value--;
				}
				MainFrm.m_unitProps.AtmoCompAuto.Value = false;
			}
			MainFrm.m_unitProps.AtmoCompAuto.Changed = true;
		}

		/// <summary>
		/// Asks for an elevation within the range matching 30..120 kPa, converts it back to a
		/// pressure, and lets ValueChanged redraw both texts.
		/// </summary>
		private void btnElevation_Click(object sender, System.EventArgs e) {
			// The bounds equal the scroll bar's end labels in the chosen unit.
			TextInputDialog tid = new TextInputDialog("Elevation(" + (isMeters ? "m)" : "ft)"), (isMeters ? 4 : 5), Restriction_mode.SIGNED_INT, iskPa, (isMeters ? -1227 : -4026), (isMeters ? 8104 : 26590), "");
			Fullscreen.openingNewForm = true;
			// Only a Yes result applies the entry; any other result leaves the bar unchanged.
			if (tid.ShowDialog(this) == DialogResult.Yes) {
				// Inverse of the elevation formula, rounded to the nearest kPa and scaled by five.
				// For 1000 m, 10^(5 − 0.0645)/1000 ≈ 86.2 becomes 86 kPa and value 430.
				// ValueChanged then shows 1015 m, not 1000, because the pressure was rounded.
				vScrollBar1.Value = ((int)(0.5 + (Math.Pow(10.0, (5.0 - (double.Parse(tid.returnText) / (isMeters ? 15500.0 : 50853.0))))) / 1000.0)) * 5;
			}
		}

		private void btnOK_click(object sender, System.EventArgs e) {
			// In auto mode the scroll pressure is not stored; the unit's own value is read back
			// after the commit instead.
			if (!chkAuto.Checked) {
				MainFrm.m_unitProps.Atmosphere.Value = atmosphere;
			}
			bool ret = true;
			string errorMessage;

			// The data-logging section carries the auto flag and the pressure. They are sent only
			// when changed, which is why the auto toggle marks its flag changed.
			ret = MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link, UnitProperties.PropertyMask.CHANGED_ONLY |
									  UnitProperties.PropertyMask.DATALOG_SETTINGS, out errorMessage);
			if (chkAuto.Checked) {
				// Waits 200 ms after the commit before reading back. The read-back only happens in
				// auto mode and only if the commit succeeded. Units with auto compensation report the
				// pressure in the general section.
				Thread.Sleep(200);
				if (ret) {
					ret = MainFrm.m_unitProps.LoadProps(this, true, HomeFrm.instance.connMgr.link, UnitProperties.PropertyMask.GENERAL_SETTINGS,
														(uint)MainFrm.PIN, out errorMessage);
				}
			}
			// A failed commit or read-back shows a warning and closes the dialog with Retry so the
			// caller can tell it apart from Cancel.
			if (!ret) {
				tsMessage.Show(this, "Error setting new elevation offset.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
				DialogResult = DialogResult.Retry;
				return;
			}
			Fullscreen.DontDeactivate = true;
			// Yes reports that the commit succeeded, along with the read-back in auto mode.
			DialogResult = DialogResult.Yes;
		}

		private void SettingsGeneralFrm_AltitudeDialog_Resize(object sender, System.EventArgs e) {
			// Re-applies portrait orientation on every resize of the tall layout.
			BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.PORTRAIT);
		}
	}
}
