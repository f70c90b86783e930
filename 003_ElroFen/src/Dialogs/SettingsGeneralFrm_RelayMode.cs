/*
 * Shows a full-screen modal picker for the unit's relay mode, with four option buttons and a
 * Cancel button, and hands the choice back through the public field returnVal. The constructor
 * picks one of two fixed layouts by primary screen height. Both layouts create the same controls
 * and wire the same click handlers; they differ in positions, panel heights, anchors and whether
 * the Resize handler is attached. returnVal starts as the unit's current relay mode. Each option
 * handler overwrites it with a code from 0 to 3 and closes with DialogResult.Yes, while Cancel
 * closes with DialogResult.Cancel and leaves it untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BelmeLor;
using BelmeLor.Controls;

namespace ElroFen.Dialogs
{
	public class SettingsGeneralFrm_RelayMode : TSForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private BelmeLor.Controls.PPCToolTipButton btnDisabled;
		private System.Windows.Forms.Panel pnlInner;
		private System.Windows.Forms.Panel pnlOuter;
		private BelmeLor.Controls.PPCToolTipButton btnClosedPwrSavr;
		private BelmeLor.Controls.PPCToolTipButton btnOnL2;
		private BelmeLor.Controls.PPCToolTipButton btnCancel;
		private BelmeLor.Controls.PPCToolTipButton btnOnL1;
		public string RelayMode = "";
		/// <summary>
		/// The field initializer runs during construction, before the constructor body and before
		/// either layout method. It therefore captures MainFrm.m_unitProps.RelayMode.Value at that
		/// moment, and a change to the unit's setting while the dialog is open is not picked up.
		/// </summary>
		public int returnVal = ElroFen.MainFrm.m_unitProps.RelayMode.Value;

		public SettingsGeneralFrm_RelayMode()
		{
			// The cutoff is 641 pixels of screen height. A 640-pixel-tall screen gets the compact
			// layout with buttons starting at y 30, while a 641-pixel or taller screen gets the
			// spaced layout starting at y 70.
			if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height < 641) { InitializeComponent320(); }
			else { InitializeComponent800(); }
		}

		/// <summary>
		/// Maps the "Disabled (Always Open)" button to relay mode code 0.
		/// </summary>
		private void btnDisabled_click(object sender, System.EventArgs e)
		{
			// returnVal is written before DialogResult, because assigning DialogResult on a form
			// shown with ShowDialog closes it. The caller can then read the new code as soon as
			// ShowDialog returns.
			this.returnVal = 0;
			// Every exit path, Cancel included, sets this flag before the form closes, so it is
			// already set when the dialog goes away.
			Fullscreen.DontDeactivate = true;
			this.DialogResult = DialogResult.Yes;
		}

		/// <summary>
		/// Maps the "Closed for L1/ L2 Alerts" button to relay mode code 1.
		/// </summary>
		private void btnOnL1_Click(object sender, System.EventArgs e)
		{
			this.returnVal = 1;
			Fullscreen.DontDeactivate = true;
			this.DialogResult = DialogResult.Yes;
		}

		/// <summary>
		/// Maps the "Closed for L2 Alerts" button to relay mode code 2.
		/// </summary>
		private void btnOnL2_Click(object sender, System.EventArgs e)
		{
			this.returnVal = 2;
			Fullscreen.DontDeactivate = true;
			this.DialogResult = DialogResult.Yes;
		}

		/// <summary>
		/// Maps the "Closed with Power Saver" button to relay mode code 3.
		/// </summary>
		private void btnClosedPwrSavr_Click(object sender, System.EventArgs e)
		{
			this.returnVal = 3;
			Fullscreen.DontDeactivate = true;
			this.DialogResult = DialogResult.Yes;
		}

        /// <summary>
        /// Cancel does not touch returnVal, so it still holds the mode read at construction. A
        /// caller should tell Cancel from a real choice by checking for DialogResult.Yes.
        /// </summary>
        private void btnCancel_click(object sender, System.EventArgs e)
        {
            Fullscreen.DontDeactivate = true;
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

		/// <summary>
		/// Only InitializeComponent800 attaches this handler, so on screens under 641 pixels tall
		/// the portrait hold is never applied from here.
		/// </summary>
		private void SettingsGeneralFrm_RelayMode_Resize(object sender, EventArgs e)
		{
			// Runs on every resize, so the portrait hold is applied again after each layout change.
			MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
		}

		/// <summary>
		/// Releases the component container only on an explicit dispose. The null check keeps
		/// Dispose from throwing when no container was created.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base class call runs in both the disposing and the finalizer paths, so the
			// form's own window resources are released either way.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code	
		/// <summary>
		/// Builds the taller layout: four 220 by 37 option buttons at 50-pixel steps, with Cancel
		/// near the bottom of a 374-pixel inner panel.
		/// </summary>
		private void InitializeComponent800()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.btnOnL1 = new BelmeLor.Controls.PPCToolTipButton();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.btnClosedPwrSavr = new BelmeLor.Controls.PPCToolTipButton();
            this.btnOnL2 = new BelmeLor.Controls.PPCToolTipButton();
            this.btnDisabled = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlOuter = new System.Windows.Forms.Panel();
            // Layout is suspended on both panels and the form while sizes and children are set, so
            // no layout pass runs on half-built controls.
            this.pnlInner.SuspendLayout();
            this.pnlOuter.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.RoyalBlue;
            this.label1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(212, 20);
            this.label1.Text = "Relay Mode";
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // The children do not overlap: the option buttons end at y 257 and Cancel starts at y
            // 330. Their add order therefore does not change what is drawn.
            this.pnlInner.Controls.Add(this.btnOnL1);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnClosedPwrSavr);
            this.pnlInner.Controls.Add(this.btnOnL2);
            this.pnlInner.Controls.Add(this.btnDisabled);
            // The title label is 20 pixels tall at y 0, so placing the inner panel at y 20 puts it
            // directly beneath the title. The panel is anchored on all four sides, so it stretches
            // with its parent.
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(232, 374);
            // 
            // btnOnL1
            // 
            this.btnOnL1.BtnText = "Closed for L1/ L2 Alerts";
            this.btnOnL1.BtnTextSize = 11;
            // Option rows sit at y 70, 120, 170 and 220. Each button is 37 tall, which leaves a
            // 13-pixel gap between rows.
            this.btnOnL1.Location = new System.Drawing.Point(6, 120);
            this.btnOnL1.Name = "btnOnL1";
            this.btnOnL1.NoteCaption = "Closed for L1/ L2 Alerts";
            this.btnOnL1.NoteText = "disabled???";
            this.btnOnL1.Size = new System.Drawing.Size(220, 37);
            this.btnOnL1.StrImgDn = "37_220";
            this.btnOnL1.StrImgUp = "37_220";
            this.btnOnL1.Click += new System.EventHandler(this.btnOnL1_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            // Cancel spans x 154 to 224 and y 330 to 367 inside the 232 by 374 panel. Its
            // bottom-left anchor keeps that 7-pixel bottom gap if the panel grows.
            this.btnCancel.Location = new System.Drawing.Point(154, 330);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new System.Drawing.Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
            // 
            // btnClosedPwrSavr
            // 
            this.btnClosedPwrSavr.BtnText = "Closed with Power Saver";
            this.btnClosedPwrSavr.BtnTextSize = 11;
            this.btnClosedPwrSavr.Location = new System.Drawing.Point(6, 220);
            this.btnClosedPwrSavr.Name = "btnClosedPwrSavr";
            this.btnClosedPwrSavr.NoteCaption = "Closed with Power Saver";
            this.btnClosedPwrSavr.NoteText = "Closed except for determined ignition off period.";
            this.btnClosedPwrSavr.Size = new System.Drawing.Size(220, 37);
            this.btnClosedPwrSavr.StrImgDn = "37_220";
            this.btnClosedPwrSavr.StrImgUp = "37_220";
            this.btnClosedPwrSavr.Click += new System.EventHandler(this.btnClosedPwrSavr_Click);
            // 
            // btnOnL2
            // 
            this.btnOnL2.BtnText = "Closed for L2 Alerts";
            this.btnOnL2.BtnTextSize = 11;
            this.btnOnL2.Location = new System.Drawing.Point(6, 170);
            this.btnOnL2.Name = "btnOnL2";
            this.btnOnL2.NoteCaption = "Closed for L2 Alerts";
            this.btnOnL2.NoteText = "disabled???";
            this.btnOnL2.Size = new System.Drawing.Size(220, 37);
            this.btnOnL2.StrImgDn = "37_220";
            this.btnOnL2.StrImgUp = "37_220";
            this.btnOnL2.Click += new System.EventHandler(this.btnOnL2_Click);
            // 
            // btnDisabled
            // 
            this.btnDisabled.BtnText = "Disabled (Always Open)";
            this.btnDisabled.BtnTextSize = 11;
            this.btnDisabled.Location = new System.Drawing.Point(6, 70);
            this.btnDisabled.Name = "btnDisabled";
            this.btnDisabled.NoteCaption = "Disabled";
            this.btnDisabled.NoteText = "disabled???";
            this.btnDisabled.Size = new System.Drawing.Size(220, 37);
            this.btnDisabled.StrImgDn = "37_220";
            this.btnDisabled.StrImgUp = "37_220";
            this.btnDisabled.Click += new System.EventHandler(this.btnDisabled_click);
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.label1);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            // The outer panel is 398 tall: the 20-pixel title plus the 374-pixel inner panel, with
            // 4 pixels to spare. Its RoyalBlue background shows as the border around the inner
            // panel.
            this.pnlOuter.Size = new System.Drawing.Size(238, 398);
            // 
            // SettingsGeneralFrm_RelayMode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            // This client size is only the starting size, because WindowState Maximized below
            // enlarges the form to fill the screen. AutoScroll lets the panels be scrolled if the
            // scaled content is larger than the visible area.
            this.ClientSize = new System.Drawing.Size(638, 455);
            // With the control box and the minimize and maximize boxes removed, the buttons in the
            // inner panel are the only exits the form offers.
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsGeneralFrm_RelayMode";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            // Attaching Resize here ties the portrait hold to this layout only.
            this.Resize += new System.EventHandler(this.SettingsGeneralFrm_RelayMode_Resize);
            // ResumeLayout(false) lifts the suspension without forcing an immediate layout pass.
            // The positions set above are applied as given.
            this.pnlInner.ResumeLayout(false);
            this.pnlOuter.ResumeLayout(false);
            this.ResumeLayout(false);
		}
		/// <summary>
		/// Builds the compact layout for screens under 641 pixels tall. It uses the same controls
		/// and handlers, with rows shifted up 40 pixels and a 295-pixel inner panel.
		/// </summary>
		private void InitializeComponent320()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.pnlInner = new System.Windows.Forms.Panel();
			this.btnOnL1 = new BelmeLor.Controls.PPCToolTipButton();
			this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
			this.btnClosedPwrSavr = new BelmeLor.Controls.PPCToolTipButton();
			this.btnOnL2 = new BelmeLor.Controls.PPCToolTipButton();
			this.btnDisabled = new BelmeLor.Controls.PPCToolTipButton();
			this.pnlOuter = new System.Windows.Forms.Panel();
			this.pnlInner.SuspendLayout();
			this.pnlOuter.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.RoyalBlue;
			this.label1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(212, 20);
			this.label1.Text = "Relay Mode";
			// 
			// pnlInner
			// 
			this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)));
			// In this layout the inner panel is anchored top, bottom and left only, so a wider
			// form leaves its width at 232.
			this.pnlInner.Controls.Add(this.btnOnL1);
			this.pnlInner.Controls.Add(this.btnCancel);
			this.pnlInner.Controls.Add(this.btnClosedPwrSavr);
			this.pnlInner.Controls.Add(this.btnOnL2);
			this.pnlInner.Controls.Add(this.btnDisabled);
			this.pnlInner.Location = new System.Drawing.Point(3, 20);
			this.pnlInner.Name = "pnlInner";
			this.pnlInner.Size = new System.Drawing.Size(232, 295);
			// 
			// btnOnL1
			// 
			this.btnOnL1.BtnText = "Closed for L1/ L2 Alerts";
			this.btnOnL1.BtnTextSize = 11;
			// Option rows sit at y 30, 80, 130 and 180, with the same 50-pixel step as the taller
			// layout.
			this.btnOnL1.Location = new System.Drawing.Point(6, 80);
			this.btnOnL1.Name = "btnOnL1";
			this.btnOnL1.NoteCaption = "Closed for L1/ L2 Alerts";
			this.btnOnL1.NoteText = "disabled???";
			this.btnOnL1.Size = new System.Drawing.Size(220, 37);
			this.btnOnL1.StrImgDn = "37_220";
			this.btnOnL1.StrImgUp = "37_220";
			this.btnOnL1.Click += new System.EventHandler(this.btnOnL1_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.BtnText = "Cancel";
			this.btnCancel.BtnTextSize = 12;
			// Cancel has no anchor set here, so it keeps the default top-left anchoring. It spans
			// y 252 to 289, which leaves a 6-pixel gap at the bottom of the 295-pixel panel.
			this.btnCancel.Location = new System.Drawing.Point(156, 252);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.NoteCaption = "Cancel";
			this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
			this.btnCancel.Size = new System.Drawing.Size(70, 37);
			this.btnCancel.StrImgDn = "37_70";
			this.btnCancel.StrImgUp = "37_70";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
			// 
			// btnClosedPwrSavr
			// 
			this.btnClosedPwrSavr.BtnText = "Closed with Power Saver";
			this.btnClosedPwrSavr.BtnTextSize = 11;
			this.btnClosedPwrSavr.Location = new System.Drawing.Point(6, 180);
			this.btnClosedPwrSavr.Name = "btnClosedPwrSavr";
			this.btnClosedPwrSavr.NoteCaption = "Closed with Power Saver";
			this.btnClosedPwrSavr.NoteText = "Closed except for determined ignition off period.";
			this.btnClosedPwrSavr.Size = new System.Drawing.Size(220, 37);
			this.btnClosedPwrSavr.StrImgDn = "37_220";
			this.btnClosedPwrSavr.StrImgUp = "37_220";
			this.btnClosedPwrSavr.Click += new System.EventHandler(this.btnClosedPwrSavr_Click);
			// 
			// btnOnL2
			// 
			this.btnOnL2.BtnText = "Closed for L2 Alerts";
			this.btnOnL2.BtnTextSize = 11;
			this.btnOnL2.Location = new System.Drawing.Point(6, 130);
			this.btnOnL2.Name = "btnOnL2";
			this.btnOnL2.NoteCaption = "Closed for L2 Alerts";
			this.btnOnL2.NoteText = "disabled???";
			this.btnOnL2.Size = new System.Drawing.Size(220, 37);
			this.btnOnL2.StrImgDn = "37_220";
			this.btnOnL2.StrImgUp = "37_220";
			this.btnOnL2.Click += new System.EventHandler(this.btnOnL2_Click);
			// 
			// btnDisabled
			// 
			this.btnDisabled.BtnText = "Disabled (Always Open)";
			this.btnDisabled.BtnTextSize = 11;
			this.btnDisabled.Location = new System.Drawing.Point(6, 30);
			this.btnDisabled.Name = "btnDisabled";
			this.btnDisabled.NoteCaption = "Disabled";
			this.btnDisabled.NoteText = "disabled???";
			this.btnDisabled.Size = new System.Drawing.Size(220, 37);
			this.btnDisabled.StrImgDn = "37_220";
			this.btnDisabled.StrImgUp = "37_220";
			this.btnDisabled.Click += new System.EventHandler(this.btnDisabled_click);
			// 
			// pnlOuter
			// 
			this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
			this.pnlOuter.Controls.Add(this.label1);
			this.pnlOuter.Controls.Add(this.pnlInner);
			this.pnlOuter.Location = new System.Drawing.Point(1, 1);
			this.pnlOuter.Name = "pnlOuter";
			// The outer panel is 318 tall: 20 for the title plus 295 for the inner panel, with 3
			// pixels to spare.
			this.pnlOuter.Size = new System.Drawing.Size(238, 318);
			// 
			// SettingsGeneralFrm_RelayMode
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
			this.Name = "SettingsGeneralFrm_RelayMode";
			this.Text = "BelmeLor Mobile";
			// Unlike the taller layout, no Resize handler is attached after maximizing, so this
			// form never calls the screen rotation hold.
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.pnlInner.ResumeLayout(false);
			this.pnlOuter.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
