/*
 * Shows a maximised dialog where the user picks the unit's display access level (Setup, Basic or
 * Monitor) or cancels. The constructor builds one of two layouts depending on screen height; both
 * create the same controls in different sizes and positions. A level button writes its number into
 * the shared MainFrm.m_unitProps.UserModeVal, then commits only the changed display settings over
 * HomeFrm.instance.connMgr.link. The form closes by setting DialogResult, so the caller gets Yes
 * for a committed level, Retry for a failed commit, or Cancel. The Activated and Deactivate events
 * hand the form to the static Fullscreen helper, and Fullscreen.DontDeactivate is raised on the
 * Yes and Cancel paths.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BelmeLor;
using BelmeLor.Controls;
using ElroFen;
using ElroFen.Controls;

namespace ElroFen
{
    /// <summary>
    /// After the form closes, the caller reads DialogResult: Yes means the new level was committed,
    /// Retry means CommitProps failed, and Cancel means no level was chosen.
    /// </summary>
    public class SettingsDisplayFrm_AccessDialog : TSForm
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Whichever InitializeComponent method runs assigns these fields, and both assign the same
        /// ones, so the click handlers work unchanged in either layout.
        /// </summary>
        private Label label1;
        private PPCToolTipButton btnSetup;
        private PPCToolTipButton btnMonitor;
        private PPCToolTipButton btnBasic;
        private Panel pnlInner;
        private Panel pnlOuter;
        private PPCToolTipButton btnCancel;

        /// <summary>
        /// Exactly one layout method must run, because each one creates every control and hooks the
        /// events. For example, a screen 640 pixels high gets InitializeComponent320, and one 800
        /// pixels high gets InitializeComponent800.
        /// </summary>
        public SettingsDisplayFrm_AccessDialog()
        {
            // On a screen less than 641 pixels high, use the smaller layout.
            if (Screen.PrimaryScreen.Bounds.Height < 641)
                InitializeComponent320();
            else
                InitializeComponent800();
        }

        /// <summary>
        /// Level 0. Because the form is modal, any DialogResult other than None closes it, and that
        /// value becomes the result seen by the code that showed it.
        /// </summary>
        private void btnSetup_click(object sender, EventArgs e)
        {
            // CommitProps takes no level argument, so the chosen level reaches it only through
            // this shared value, which must be set before the call.
            MainFrm.m_unitProps.UserModeVal.Value = 0; // Setup
            string errStr = null;
            // The mask limits the commit to the changed display settings, so pending values of
            // other sections do not go out with it. The fixed message below is shown, not errStr.
            if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link,
                UnitProperties.PropertyMask.DISPLAY_SETTINGS | 
                UnitProperties.PropertyMask.CHANGED_ONLY, out errStr))
            {
                // The fixed text and the ORANGE warning level are the same in all three level
                // handlers.
                tsMessage.Show(this, "Error setting new display unit access levels.", "Error",
                    MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
                // Retry closes the dialog like Yes does, so the choice of whether to show it again
                // rests with the code that opened it.
                DialogResult = DialogResult.Retry;
                // Returning here skips both the DontDeactivate flag and the Yes result, so a
                // failed commit leaves the flag as it was.
                return;
            }
            // This static flag is shared with the Fullscreen helper that the Deactivate handler
            // calls. It is raised just before the form closes, on success and on Cancel, but not
            // on Retry.
            Fullscreen.DontDeactivate = true;
            DialogResult = DialogResult.Yes;
        }

        /// <summary>
        /// Same steps as btnSetup_click, with level 2.
        /// </summary>
        private void btnMonitor_click(object sender, EventArgs e)
        {
            // The values 0, 1 and 2 follow the buttons' top-to-bottom order on screen: Setup,
            // Basic, Monitor.
            MainFrm.m_unitProps.UserModeVal.Value = 2; // monitor
            string errStr = null;
            // Same mask as the Setup path, so only changed display settings are sent.
            if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link,
                UnitProperties.PropertyMask.DISPLAY_SETTINGS | 
                UnitProperties.PropertyMask.CHANGED_ONLY, out errStr))
            {
                tsMessage.Show(this, "Error setting new display unit access levels.", "Error",
                    MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
                DialogResult = DialogResult.Retry;
                return;
            }
            Fullscreen.DontDeactivate = true;
            DialogResult = DialogResult.Yes;
        }

        /// <summary>
        /// Same steps as btnSetup_click, with level 1. Basic is the middle button on screen.
        /// </summary>
        private void btnBasic_click(object sender, EventArgs e)
        {
            MainFrm.m_unitProps.UserModeVal.Value = 1; // basic
            string errStr = null;
            if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link,
                UnitProperties.PropertyMask.DISPLAY_SETTINGS | 
                UnitProperties.PropertyMask.CHANGED_ONLY, out errStr))
            {
                tsMessage.Show(this, "Error setting new display unit access levels.", "Error",
                    MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
                DialogResult = DialogResult.Retry;
                return;
            }
            Fullscreen.DontDeactivate = true;
            DialogResult = DialogResult.Yes;
        }
        /// <summary>
        /// Cancel neither touches UserModeVal nor calls CommitProps, so nothing goes over the link.
        /// </summary>
        private void btnCancel_click(object sender, EventArgs e)
        {
            Fullscreen.DontDeactivate = true;
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Runs each time the form gains focus, including when another window in front of it goes
        /// away.
        /// </summary>
        private void SettingsDisplayFrm_AccessDialog_Activated(object sender, EventArgs e)
        {
            Fullscreen.doActivateForm(this);
        }

        /// <summary>
        /// Counterpart of the Activated handler; it runs whenever focus leaves the form, including
        /// when the form closes.
        /// </summary>
        private void SettingsDisplayFrm_AccessDialog_Deactivate(object sender, EventArgs e)
        {
            Fullscreen.doDeactivateForm(this);
        }

        private void SettingsDisplayFrm_AccessDialog_Resize(object sender, EventArgs e)
        {
            // Runs on every resize, including the one caused by maximising, so the form stays in
            // portrait.
            MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // When disposing is false, as on the finaliser path, only the base cleanup runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent800()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.btnCancel = new PPCToolTipButton();
            this.btnSetup = new PPCToolTipButton();
            this.btnMonitor = new PPCToolTipButton();
            this.btnBasic = new PPCToolTipButton();
            this.pnlOuter = new System.Windows.Forms.Panel();
            // Layout is suspended on both panels and on the form, so the many property sets below
            // do not each trigger a layout pass. It is resumed at the end, innermost first.
            this.pnlInner.SuspendLayout();
            this.pnlOuter.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.RoyalBlue;
            this.label1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(212, 20);
            this.label1.Text = "System Access Level";
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left)));
            // With its Top, Bottom and Left anchor, pnlInner changes height along with pnlOuter,
            // and Cancel's Bottom anchor keeps it the same distance from the inner panel's lower
            // edge.
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnSetup);
            this.pnlInner.Controls.Add(this.btnMonitor);
            this.pnlInner.Controls.Add(this.btnBasic);
            // y 20 places the panel directly under label1, which spans y 0 to 20.
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            // 20 + 375 = 395, which fits inside pnlOuter's 398, and 3 + 232 = 235, which fits
            // inside 238. That leaves a 3-pixel RoyalBlue border at the bottom and right.
            this.pnlInner.Size = new System.Drawing.Size(232, 375);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = ((byte)(12));
            // Right edge 156 + 70 = 226 lines up with the level buttons (6 + 220). Bottom 331 + 37
            // = 368 leaves 7 pixels above the panel's 375.
            this.btnCancel.Location = new System.Drawing.Point(156, 331);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new System.Drawing.Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
            // 
            // btnSetup
            // 
            this.btnSetup.BtnText = "Setup";
            this.btnSetup.BtnTextSize = ((byte)(12));
            // The level buttons step 50 pixels apart (70, 120, 170); with a height of 37 this
            // leaves 13-pixel gaps.
            this.btnSetup.Location = new System.Drawing.Point(6, 70);
            this.btnSetup.Name = "btnSetup";
            this.btnSetup.NoteCaption = "Setup mode";
            this.btnSetup.NoteText = "Set the device access level to \"setup\".  This will enable all functionality.";
            this.btnSetup.Size = new System.Drawing.Size(220, 37);
            this.btnSetup.StrImgDn = "37_220";
            this.btnSetup.StrImgUp = "37_220";
            this.btnSetup.Click += new System.EventHandler(this.btnSetup_click);
            // 
            // btnMonitor
            // 
            this.btnMonitor.BtnText = "Monitor";
            this.btnMonitor.BtnTextSize = ((byte)(12));
            this.btnMonitor.Location = new System.Drawing.Point(6, 170);
            this.btnMonitor.Name = "btnMonitor";
            this.btnMonitor.NoteCaption = "Monitor Mode";
            this.btnMonitor.NoteText = "Set the device access level to \"monitor\".  This will only enable system monitoring functionality.";
            this.btnMonitor.Size = new System.Drawing.Size(220, 37);
            this.btnMonitor.StrImgDn = "37_220";
            this.btnMonitor.StrImgUp = "37_220";
            this.btnMonitor.Click += new System.EventHandler(this.btnMonitor_click);
            // 
            // btnBasic
            // 
            this.btnBasic.BtnText = "Basic";
            this.btnBasic.BtnTextSize = ((byte)(12));
            this.btnBasic.Location = new System.Drawing.Point(6, 120);
            this.btnBasic.Name = "btnBasic";
            this.btnBasic.NoteCaption = "Basic mode";
            this.btnBasic.NoteText = "Set the device access level to \"basic\".  This will enable basic system functionality.";
            this.btnBasic.Size = new System.Drawing.Size(220, 37);
            this.btnBasic.StrImgDn = "37_220";
            this.btnBasic.StrImgUp = "37_220";
            this.btnBasic.Click += new System.EventHandler(this.btnBasic_click);
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.label1);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            // pnlOuter holds the title label and the inner panel; its RoyalBlue background shows
            // as the border around them.
            this.pnlOuter.Size = new System.Drawing.Size(238, 398);
            // 
            // SettingsDisplayFrm_AccessDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            // Scrolling lets the user reach buttons when the scaled panel is taller than the
            // visible area.
            this.AutoScroll = true;
            // This is the design size only; the Maximized state set below resizes the form when it
            // is shown.
            this.ClientSize = new System.Drawing.Size(638, 455);
            // With no control box and no minimise or maximise buttons, the four buttons are the
            // on-form ways to close the dialog.
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsDisplayFrm_AccessDialog";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler(this.SettingsDisplayFrm_AccessDialog_Deactivate);
            this.Activated += new System.EventHandler(this.SettingsDisplayFrm_AccessDialog_Activated);
            // Only this layout subscribes Resize, so the portrait hold runs only on screens at
            // least 641 pixels high.
            this.Resize += new System.EventHandler(this.SettingsDisplayFrm_AccessDialog_Resize);
            this.pnlInner.ResumeLayout(false);
            this.pnlOuter.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Same controls, text and handlers as InitializeComponent800, but with a shorter inner
        /// panel and the buttons shifted 3 pixels up.
        /// </summary>
        private void InitializeComponent320()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.btnCancel = new PPCToolTipButton();
            this.btnSetup = new PPCToolTipButton();
            this.btnMonitor = new PPCToolTipButton();
            this.btnBasic = new PPCToolTipButton();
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
            this.label1.Location = new System.Drawing.Point(2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(212, 20);
            this.label1.Text = "System Access Level";
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnSetup);
            this.pnlInner.Controls.Add(this.btnMonitor);
            this.pnlInner.Controls.Add(this.btnBasic);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            // 20 + 279 = 299, which fits inside pnlOuter's 302 and keeps the same 3-pixel bottom
            // border.
            this.pnlInner.Size = new System.Drawing.Size(232, 279);
            // 
            // btnCancel
            // 
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = ((byte)(12));
            this.btnCancel.Location = new System.Drawing.Point(156, 236);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new System.Drawing.Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
            // 
            // btnSetup
            // 
            this.btnSetup.BtnText = "Setup";
            this.btnSetup.BtnTextSize = ((byte)(12));
            // Same 50-pixel step as the large layout: 67, 117, 167.
            this.btnSetup.Location = new System.Drawing.Point(6, 67);
            this.btnSetup.Name = "btnSetup";
            this.btnSetup.NoteCaption = "Setup mode";
            this.btnSetup.NoteText = "Set the device access level to \"setup\".  This will enable all functionality.";
            this.btnSetup.Size = new System.Drawing.Size(220, 37);
            this.btnSetup.StrImgDn = "37_220";
            this.btnSetup.StrImgUp = "37_220";
            this.btnSetup.Click += new System.EventHandler(this.btnSetup_click);
            // 
            // btnMonitor
            // 
            this.btnMonitor.BtnText = "Monitor";
            this.btnMonitor.BtnTextSize = ((byte)(12));
            this.btnMonitor.Location = new System.Drawing.Point(6, 167);
            this.btnMonitor.Name = "btnMonitor";
            this.btnMonitor.NoteCaption = "Monitor Mode";
            this.btnMonitor.NoteText = "Set the device access level to \"monitor\".  This will only enable system monitoring functionality.";
            this.btnMonitor.Size = new System.Drawing.Size(220, 37);
            this.btnMonitor.StrImgDn = "37_220";
            this.btnMonitor.StrImgUp = "37_220";
            this.btnMonitor.Click += new System.EventHandler(this.btnMonitor_click);
            // 
            // btnBasic
            // 
            this.btnBasic.BtnText = "Basic";
            this.btnBasic.BtnTextSize = ((byte)(12));
            this.btnBasic.Location = new System.Drawing.Point(6, 117);
            this.btnBasic.Name = "btnBasic";
            this.btnBasic.NoteCaption = "Basic mode";
            this.btnBasic.NoteText = "Set the device access level to \"basic\".  This will enable basic system functionality.";
            this.btnBasic.Size = new System.Drawing.Size(220, 37);
            this.btnBasic.StrImgDn = "37_220";
            this.btnBasic.StrImgUp = "37_220";
            this.btnBasic.Click += new System.EventHandler(this.btnBasic_click);
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.label1);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new System.Drawing.Size(238, 302);
            // 
            // SettingsDisplayFrm_AccessDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            // Same design size and maximised state as the large layout; the physical size comes
            // from Dpi scaling and maximising.
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsDisplayFrm_AccessDialog";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            // Only Activated and Deactivate are hooked here. The Resize handler is not, so
            // maximising this form does not call holdScreenRotation.
            this.Deactivate += new System.EventHandler(this.SettingsDisplayFrm_AccessDialog_Deactivate);
            this.Activated += new System.EventHandler(this.SettingsDisplayFrm_AccessDialog_Activated);
            this.pnlInner.ResumeLayout(false);
            this.pnlOuter.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
