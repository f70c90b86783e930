/*
 * Shows a small menu form where the user picks one of three kinds of wheel template: numeric,
 * standard or custom. The form then opens the matching dialog modally and passes some of its
 * results back to its own caller. The constructor builds one of two layouts, chosen by primary
 * screen height. Both layouts create the same fields and wire the same click and Load handlers;
 * only the taller one also wires Resize. On Load a screen-security check can end the form with
 * Abort before the user touches anything, and Cancel ends it with Cancel.
 */
namespace ElroFen
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using BelmeLor;

    /// <summary>
    /// A modal menu whose DialogResult is its output. The caller can get Cancel, Abort, Retry or
    /// Yes, and Retry and Yes come only from the child template dialogs.
    /// </summary>
    public class SettingsWheel_TemplateMode : TSForm
    {
        /// <summary>
        /// Starts null and is assigned nowhere in this class, so Dispose skips it unless a base or
        /// other code sets it.
        /// </summary>
        private IContainer components = null;
        private Label label1;
        private Panel pnlInner;
        private Panel pnlOuter;
        private BelmeLor.Controls.PPCToolTipButton btnStandard;
        private BelmeLor.Controls.PPCToolTipButton btnCustom;
        private BelmeLor.Controls.PPCToolTipButton btnCancel;
        private BelmeLor.Controls.PPCToolTipButton btnNumeric;

        public SettingsWheel_TemplateMode()
        {
            // A screen 640 pixels high or less gets the compact layout, and 641 or more gets the
            // tall one. For example, a 640-high screen takes InitializeComponent320 and a 800-high
            // screen takes InitializeComponent800.
            if (Screen.PrimaryScreen.Bounds.Height < 641)
            {
                this.InitializeComponent320();
            }
            else
            {
                this.InitializeComponent800();
            }
        }

        private void btnCancel_click(object sender, EventArgs e)
        {
            // The static flag is set before DialogResult, because assigning DialogResult on a form
            // shown with ShowDialog closes it.
            Fullscreen.DontDeactivate = true;
            base.DialogResult = DialogResult.Cancel;
        }

        private void btnNumeric_Click(object sender, EventArgs e)
        {
            this.doTemplateDialog("numeric");
        }

        private void btnStandard_Click(object sender, EventArgs e)
        {
            this.doTemplateDialog("standard");
        }

        private void btnCustom_Click(object sender, EventArgs e)
        {
            this.doTemplateDialog("custom");
        }

        /// <summary>
        /// Any value other than "numeric" or "standard" falls through to the custom branch, so a
        /// mistyped mode string opens the custom dialog rather than failing. The bool passed to
        /// SettingsWheel_TemplateDialog is the only thing that tells standard and custom apart.
        /// </summary>
        private void doTemplateDialog(string templateMode)
        {
            TSForm form = null;

            if (templateMode == "numeric")
            {
                form = new SettingsWheel_NumericTemplateDialog();
            }
            else if (templateMode == "standard")
            {
                form = new SettingsWheel_TemplateDialog(true);
            }
            else
            {
                form = new SettingsWheel_TemplateDialog(false);
            }

            // The shared static flag is raised just before the child dialog is shown.
            Fullscreen.openingNewForm = true;
            // Blocks until the child dialog closes, with this form as its owner, so the result
            // checks below run only after the user is done there.
            form.ShowDialog(this);

            // Only Retry and Yes are passed on to this form's caller. Any other child result, such
            // as Cancel, leaves this form open so the user can pick again. The two checks cannot
            // both match, because a form has a single DialogResult.
            if (form.DialogResult == DialogResult.Retry)
            {
                base.DialogResult = DialogResult.Retry;
            }
            if (form.DialogResult == DialogResult.Yes)
            {
                // The Yes path sets DontDeactivate just as the Cancel button does, but the Retry
                // path leaves it unchanged.
                Fullscreen.DontDeactivate = true;
                base.DialogResult = DialogResult.Yes;
            }
        }

        /// <summary>
        /// Standard dispose pattern: managed components are released only when disposing is true,
        /// and then the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Compact layout. The three wide buttons sit at y 12, 58 and 105, and Cancel sits at y 252
        /// inside an inner panel 295 high, which lies within an outer panel 318 high.
        /// </summary>
        private void InitializeComponent320()
        {
            this.label1 = new Label();
            this.pnlInner = new Panel();
            this.btnNumeric = new BelmeLor.Controls.PPCToolTipButton();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.btnCustom = new BelmeLor.Controls.PPCToolTipButton();
            this.btnStandard = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlOuter = new Panel();
            // Layout is suspended on the two panels and the form while properties are set. It is
            // resumed at the end in the order inner panel, outer panel, form.
            this.pnlInner.SuspendLayout();
            this.pnlOuter.SuspendLayout();
            base.SuspendLayout();
            this.label1.BackColor = Color.RoyalBlue;
            this.label1.Font = new Font("Tahoma", 11f, FontStyle.Regular);
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(212, 20);
            this.label1.Text = "Set Wheel Template";
            // This layout has no Right anchor, so the inner panel stretches vertically with its
            // parent but not horizontally.
            this.pnlInner.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.pnlInner.Controls.Add(this.btnNumeric);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnCustom);
            this.pnlInner.Controls.Add(this.btnStandard);
            this.pnlInner.Location = new Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new Size(232, 0x127);
            this.btnNumeric.BtnText = "Numeric Templates";
            this.btnNumeric.BtnTextSize = 0xc;
            this.btnNumeric.Location = new Point(6, 0x3a);
            this.btnNumeric.Name = "btnNumeric";
            // NoteCaption and NoteText are the tooltip text shown by PPCToolTipButton. They change
            // neither the click behaviour nor whether the button is enabled.
            this.btnNumeric.NoteCaption = "Closed for L1/ L2 Alerts";
            this.btnNumeric.NoteText = "disabled???";
            this.btnNumeric.Size = new Size(220, 0x25);
            this.btnNumeric.StrImgDn = "37_220";
            this.btnNumeric.StrImgUp = "37_220";
            this.btnNumeric.Click += new EventHandler(this.btnNumeric_Click);
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 0xc;
            // Cancel is narrower at 70 wide and placed to the right at x 156, below the three
            // stacked 220-wide buttons.
            this.btnCancel.Location = new Point(0x9c, 0xfc);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new Size(70, 0x25);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new EventHandler(this.btnCancel_click);
            this.btnCustom.BtnText = "Custom Templates";
            this.btnCustom.BtnTextSize = 0xc;
            this.btnCustom.Location = new Point(6, 0x69);
            this.btnCustom.Name = "btnCustom";
            this.btnCustom.NoteCaption = "Closed for L2 Alerts";
            this.btnCustom.NoteText = "disabled???";
            this.btnCustom.Size = new Size(220, 0x25);
            this.btnCustom.StrImgDn = "37_220";
            this.btnCustom.StrImgUp = "37_220";
            this.btnCustom.Click += new EventHandler(this.btnCustom_Click);
            this.btnStandard.BtnText = "Standard Templates";
            this.btnStandard.BtnTextSize = 0xc;
            this.btnStandard.Location = new Point(6, 12);
            this.btnStandard.Name = "btnStandard";
            this.btnStandard.NoteCaption = "Disabled";
            this.btnStandard.NoteText = "disabled???";
            this.btnStandard.Size = new Size(220, 0x25);
            this.btnStandard.StrImgDn = "37_220";
            this.btnStandard.StrImgUp = "37_220";
            this.btnStandard.Click += new EventHandler(this.btnStandard_Click);
            this.pnlOuter.BackColor = Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.label1);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Location = new Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new Size(238, 0x13e);
            // With Dpi scaling and a 96 DPI baseline, the pixel positions above are scaled by the
            // device's DPI relative to 96 when the form is shown.
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.AutoScroll = true;
            // The form is maximized, so this client size is only a starting value and the actual
            // size comes from the screen.
            base.ClientSize = new Size(0x27e, 0x1c7);
            base.ControlBox = false;
            base.Controls.Add(this.pnlOuter);
            base.Location = new Point(0, 0);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "SettingsWheel_TemplateMode";
            this.Text = "BelmeLor Mobile";
            base.WindowState = FormWindowState.Maximized;
            // Wires the security check. No Resize handler is wired here, so portrait locking never
            // runs on small screens.
            base.Load += new EventHandler(this.SettingsWheel_TemplateMode_Load);
            this.pnlInner.ResumeLayout(false);
            this.pnlOuter.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Tall layout with the same controls and handlers. The buttons are spaced 50 apart at y
        /// 70, 120 and 170, with Cancel at y 330, inside an inner panel 375 high and an outer panel
        /// 398 high.
        /// </summary>
        private void InitializeComponent800()
        {
            this.label1 = new Label();
            this.pnlInner = new Panel();
            this.btnNumeric = new BelmeLor.Controls.PPCToolTipButton();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.btnCustom = new BelmeLor.Controls.PPCToolTipButton();
            this.btnStandard = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlOuter = new Panel();
            this.pnlInner.SuspendLayout();
            this.pnlOuter.SuspendLayout();
            base.SuspendLayout();
            this.label1.BackColor = Color.RoyalBlue;
            this.label1.Font = new Font("Tahoma", 11f, FontStyle.Regular);
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(212, 20);
            this.label1.Text = "Set Wheel Template";
            // Anchoring on all four sides makes the inner panel follow its parent's size in both
            // directions in this layout.
            this.pnlInner.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlInner.Controls.Add(this.btnNumeric);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnCustom);
            this.pnlInner.Controls.Add(this.btnStandard);
            this.pnlInner.Location = new Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new Size(232, 0x177);
            this.btnNumeric.BtnText = "Numeric Templates";
            this.btnNumeric.BtnTextSize = 0xc;
            this.btnNumeric.Location = new Point(6, 120);
            this.btnNumeric.Name = "btnNumeric";
            this.btnNumeric.NoteCaption = "Closed for L1/ L2 Alerts";
            this.btnNumeric.NoteText = "disabled???";
            this.btnNumeric.Size = new Size(220, 0x25);
            this.btnNumeric.StrImgDn = "37_220";
            this.btnNumeric.StrImgUp = "37_220";
            this.btnNumeric.Click += new EventHandler(this.btnNumeric_Click);
            // A Bottom and Left anchor keeps Cancel at a fixed distance from the inner panel's
            // bottom edge when that panel is resized.
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 0xc;
            this.btnCancel.Location = new Point(0x9a, 330);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new Size(70, 0x25);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new EventHandler(this.btnCancel_click);
            this.btnCustom.BtnText = "Custom Templates";
            this.btnCustom.BtnTextSize = 0xc;
            this.btnCustom.Location = new Point(6, 170);
            this.btnCustom.Name = "btnCustom";
            this.btnCustom.NoteCaption = "Closed for L2 Alerts";
            this.btnCustom.NoteText = "disabled???";
            this.btnCustom.Size = new Size(220, 0x25);
            this.btnCustom.StrImgDn = "37_220";
            this.btnCustom.StrImgUp = "37_220";
            this.btnCustom.Click += new EventHandler(this.btnCustom_Click);
            this.btnStandard.BtnText = "Standard Templates";
            this.btnStandard.BtnTextSize = 0xc;
            this.btnStandard.Location = new Point(6, 70);
            this.btnStandard.Name = "btnStandard";
            this.btnStandard.NoteCaption = "Disabled";
            this.btnStandard.NoteText = "disabled???";
            this.btnStandard.Size = new Size(220, 0x25);
            this.btnStandard.StrImgDn = "37_220";
            this.btnStandard.StrImgUp = "37_220";
            this.btnStandard.Click += new EventHandler(this.btnStandard_Click);
            this.pnlOuter.BackColor = Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.label1);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Location = new Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new Size(238, 0x18e);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.AutoScroll = true;
            base.ClientSize = new Size(0x27e, 0x1c7);
            base.ControlBox = false;
            base.Controls.Add(this.pnlOuter);
            base.Location = new Point(0, 0);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "SettingsWheel_TemplateMode";
            this.Text = "BelmeLor Mobile";
            base.WindowState = FormWindowState.Maximized;
            base.Load += new EventHandler(this.SettingsWheel_TemplateMode_Load);
            // The large layout also reacts to resizing.
            base.Resize += new EventHandler(this.SettingsWheel_TemplateMode_Resize);
            this.pnlInner.ResumeLayout(false);
            this.pnlOuter.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void SettingsWheel_TemplateMode_Load(object sender, EventArgs e)
        {
            // If verifyIfProtected returns false, the form closes with Abort during Load. The
            // caller sees Abort and no template dialog is ever opened.
            if (!ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.WHEEL_TEMPLATE))
            {
                base.DialogResult = DialogResult.Abort;
            }
        }
        
        /// <summary>
        /// Runs on every resize of the tall layout and asks MobileUtils to hold the screen in
        /// portrait. It is never called in the compact layout, because that layout wires no Resize
        /// handler.
        /// </summary>
        private void SettingsWheel_TemplateMode_Resize(object sender, EventArgs e)
        {
            MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
        }
    }
}
