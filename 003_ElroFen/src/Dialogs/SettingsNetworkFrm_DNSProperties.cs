/*
 * Shows a dialog for editing the unit's primary and secondary DNS server addresses. Each address
 * appears as a button whose text is the dotted-decimal form. The constructor picks one of two
 * hand-built layouts by screen height, then populateFields copies both four-byte addresses out of
 * MainFrm.m_unitProps into the private arrays dPrimary and dSecondary. Tapping an address button
 * opens a TextInputDialog and, on Yes, parses the entry back into the matching array. OK writes
 * the arrays into the shared unit properties and commits the network settings over the home form's
 * connection link, while Cancel leaves the shared properties untouched.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElroFen.Controls;
using BelmeLor;

namespace ElroFen.Dialogs
{
    /// <summary>
    /// Modal form derived from TSForm. Callers read DialogResult: OK after a successful commit,
    /// Cancel when the user backs out, or Abort when the commit failed.
    /// </summary>
    public class SettingsNetworkFrm_DNSProperties : TSForm
    {
        private IContainer components;
        private BelmeLor.Controls.PPCToolTipButton btnCancel;
        private BelmeLor.Controls.PPCToolTipButton btnOk;
        private Label label4;
        private Panel pnlOuter;
        private Panel pnlInner;
        private Label label1;
        private Label label2;
        private BelmeLor.Controls.PPCToolTipButton btnPrimary;
        private BelmeLor.Controls.PPCToolTipButton btnSecondary;

        public string DNS1;
        public string DNS2;
        /// <summary>
        /// Working copy of the primary DNS address, one byte per octet in display order. It stays
        /// null until populateFields copies the unit's value or the user enters an address, and
        /// btnOK_click skips a null copy, so an unloaded address is not written.
        /// </summary>
        private byte[] dPrimary;
        /// <summary>
        /// Same role as dPrimary, for the secondary DNS address.
        /// </summary>
        private byte[] dSecondary;
        public SettingsNetworkFrm_DNSProperties()
        {
            // Screens up to 640 pixels tall get the compact layout and taller ones the 800 layout.
            // For example, a height of 320 picks InitializeComponent320 and a height of 800 picks
            // InitializeComponent800. Both create the same controls, so the rest of the form works
            // with either.
            if (Screen.PrimaryScreen.Bounds.Height < 641) InitializeComponent320();
            else InitializeComponent800();

            // Must run after the layout has created btnPrimary and btnSecondary, since it writes
            // their text.
            populateFields();
        }

        /// <summary>
        /// Releases the components container when it exists, then lets TSForm do its own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Layout
        /// <summary>
        /// Builds the taller layout: a blue outer panel with a 20-pixel title label across the top,
        /// and an inner panel inset 3 pixels on each side (238 - 3 - 3 = 232 wide). The inner panel
        /// holds both address buttons, their labels, and the OK and Cancel buttons near the bottom.
        /// </summary>
        private void InitializeComponent800()
        {
            this.label4 = new Label();
            this.pnlOuter = new Panel();
            this.pnlInner = new Panel();
            this.btnSecondary = new BelmeLor.Controls.PPCToolTipButton();
            this.btnPrimary = new BelmeLor.Controls.PPCToolTipButton();
            this.label1 = new Label();
            this.label2 = new Label();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
            // Layout is suspended on both panels and the form while properties are set, and
            // resumed in the same order at the end so the controls are arranged once.
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.BackColor = Color.RoyalBlue;
            this.label4.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label4.ForeColor = Color.White;
            this.label4.Location = new Point(2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(211, 20);
            this.label4.Text = "DNS Properties";
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Controls.Add(this.label4);
            this.pnlOuter.Location = new Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new Size(238, 398);
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlInner.Controls.Add(this.btnSecondary);
            this.pnlInner.Controls.Add(this.btnPrimary);
            this.pnlInner.Controls.Add(this.label1);
            this.pnlInner.Controls.Add(this.label2);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnOk);
            this.pnlInner.Location = new Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new Size(232, 375);
            // 
            // btnSecondary
            // 
            this.btnSecondary.BtnText = "255.255.255.255";
            this.btnSecondary.BtnTextSize = 12;
            this.btnSecondary.Location = new Point(72, 153);
            this.btnSecondary.Name = "btnSecondary";
            this.btnSecondary.NoteCaption = "Configure TCP/IP";
            this.btnSecondary.NoteText = "Use this option to configure TCP/IP networking settings.";
            this.btnSecondary.Size = new Size(150, 37);
            this.btnSecondary.StrImgDisabled = "37_120";
            this.btnSecondary.StrImgDn = "37_120";
            this.btnSecondary.StrImgUp = "37_120";
            this.btnSecondary.Click += new EventHandler(this.btnSecondary_Click);
            // 
            // btnPrimary
            // 
            this.btnPrimary.BtnText = "255.255.255.255";
            this.btnPrimary.BtnTextSize = 12;
            this.btnPrimary.Location = new Point(72, 47);
            this.btnPrimary.Name = "btnPrimary";
            this.btnPrimary.NoteCaption = "Server Registration";
            this.btnPrimary.NoteText = "Use this option to configure the information allowing the unit to connect to a server.";
            this.btnPrimary.Size = new Size(150, 37);
            this.btnPrimary.StrImgDisabled = "37_120";
            this.btnPrimary.StrImgDn = "37_120";
            this.btnPrimary.StrImgUp = "37_120";
            this.btnPrimary.Click += new EventHandler(this.btnPrimary_Click);
            // 
            // label1
            // 
            this.label1.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label1.Location = new Point(10, 24);
            this.label1.Name = "label1";
            this.label1.Size = new Size(115, 20);
            this.label1.Text = "Primary DNS:";
            // 
            // label2
            // 
            this.label2.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label2.Location = new Point(10, 130);
            this.label2.Name = "label2";
            this.label2.Size = new Size(115, 20);
            this.label2.Text = "Secondary DNS:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            this.btnCancel.Location = new Point(154, 329);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new EventHandler(this.btnCancel_click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new Point(90, 329);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Set the device name to the contents of the input field.";
            this.btnOk.Size = new Size(55, 37);
            this.btnOk.StrImgDn = "37_55";
            this.btnOk.StrImgUp = "37_55";
            this.btnOk.Click += new EventHandler(this.btnOK_click);
            // 
            // SettingsNetworkFrm_DNSProperties
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(638, 455);
            this.Controls.Add(this.pnlOuter);
            // KeyPreview lets the form see key events before the focused control does.
            this.KeyPreview = true;
            this.Location = new Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "SettingsNetworkFrm_DNSProperties";
            this.Text = "BelmeLor Mobile";
            // Maximized, so the form fills the screen whatever the 638x455 client size set above.
            this.WindowState = FormWindowState.Maximized;
            // Only this layout subscribes to Resize, so the landscape hold in
            // SettingsNetworkFrm_DNSProperties_Resize applies only on screens taller than 640
            // pixels.
            this.Resize += new EventHandler(this.SettingsNetworkFrm_DNSProperties_Resize);
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Builds the compact layout with the same controls and click handlers as
        /// InitializeComponent800. The outer panel is shorter (318 instead of 398), the secondary
        /// row sits higher, and OK and Cancel move up to y 252. It leaves KeyPreview and
        /// MinimizeBox at their defaults and does not hook Resize.
        /// </summary>
        private void InitializeComponent320()
        {
            this.label4 = new Label();
            this.pnlOuter = new Panel();
            this.pnlInner = new Panel();
            this.btnSecondary = new BelmeLor.Controls.PPCToolTipButton();
            this.btnPrimary = new BelmeLor.Controls.PPCToolTipButton();
            this.label1 = new Label();
            this.label2 = new Label();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.BackColor = Color.RoyalBlue;
            this.label4.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label4.ForeColor = Color.White;
            this.label4.Location = new Point(2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(211, 20);
            this.label4.Text = "DNS Properties";
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Controls.Add(this.label4);
            this.pnlOuter.Location = new Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new Size(238, 318);
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlInner.Controls.Add(this.btnSecondary);
            this.pnlInner.Controls.Add(this.btnPrimary);
            this.pnlInner.Controls.Add(this.label1);
            this.pnlInner.Controls.Add(this.label2);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnOk);
            // Here the inner panel starts 2 pixels in and is 233 wide, so it ends 3 pixels short
            // of the outer panel's 238-pixel width.
            this.pnlInner.Location = new Point(2, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new Size(233, 295);
            // 
            // btnSecondary
            // 
            this.btnSecondary.BtnText = "255.255.255.255";
            this.btnSecondary.BtnTextSize = 12;
            this.btnSecondary.Location = new Point(72, 130);
            this.btnSecondary.Name = "btnSecondary";
            this.btnSecondary.NoteCaption = "Configure TCP/IP";
            this.btnSecondary.NoteText = "Use this option to configure TCP/IP networking settings.";
            this.btnSecondary.Size = new Size(150, 37);
            this.btnSecondary.StrImgDisabled = "37_120";
            this.btnSecondary.StrImgDn = "37_120";
            this.btnSecondary.StrImgUp = "37_120";
            this.btnSecondary.Click += new EventHandler(this.btnSecondary_Click);
            // 
            // btnPrimary
            // 
            this.btnPrimary.BtnText = "255.255.255.255";
            this.btnPrimary.BtnTextSize = 12;
            this.btnPrimary.Location = new Point(72, 44);
            this.btnPrimary.Name = "btnPrimary";
            this.btnPrimary.NoteCaption = "Server Registration";
            this.btnPrimary.NoteText = "Use this option to configure the information allowing the unit to connect to a server.";
            this.btnPrimary.Size = new Size(150, 37);
            this.btnPrimary.StrImgDisabled = "37_120";
            this.btnPrimary.StrImgDn = "37_120";
            this.btnPrimary.StrImgUp = "37_120";
            this.btnPrimary.Click += new EventHandler(this.btnPrimary_Click);
            // 
            // label1
            // 
            this.label1.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label1.Location = new Point(10, 21);
            this.label1.Name = "label1";
            this.label1.Size = new Size(115, 20);
            this.label1.Text = "Primary DNS:";
            // 
            // label2
            // 
            this.label2.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label2.Location = new Point(10, 107);
            this.label2.Name = "label2";
            this.label2.Size = new Size(115, 20);
            this.label2.Text = "Secondary DNS:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            this.btnCancel.Location = new Point(157, 252);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new EventHandler(this.btnCancel_click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new Point(90, 252);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Set the device name to the contents of the input field.";
            this.btnOk.Size = new Size(55, 37);
            this.btnOk.StrImgDn = "37_55";
            this.btnOk.StrImgUp = "37_55";
            this.btnOk.Click += new EventHandler(this.btnOK_click);
            // 
            // SettingsNetworkFrm_DNSProperties
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(638, 455);
            this.Controls.Add(this.pnlOuter);
            this.Location = new Point(0, 0);
            this.Name = "SettingsNetworkFrm_DNSProperties";
            this.Text = "BelmeLor Mobile";
            this.WindowState = FormWindowState.Maximized;
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Loads both addresses from the shared unit properties into this form. Each array is
        /// cloned, so edits here change only the local copy until OK is pressed. Both loads share
        /// one try block whose catch does nothing. If the primary load throws, the secondary is not
        /// attempted either, and the buttons keep whatever text they had.
        /// </summary>
        private void populateFields()
        {
            try
            {
                dPrimary = (byte[])MainFrm.m_unitProps.DNSPrimary.Value.Clone();
                btnPrimary.BtnText = dPrimary[0].ToString("0") + "." + dPrimary[1].ToString("0") + "." + dPrimary[2].ToString("0") + "." + dPrimary[3].ToString("0");
                // Invalidate makes the custom button repaint with its new text.
                btnPrimary.Invalidate();
                dSecondary = (byte[])MainFrm.m_unitProps.DNSSecondary.Value.Clone();
                btnSecondary.BtnText = dSecondary[0].ToString("0") + "." + dSecondary[1].ToString("0") + "." + dSecondary[2].ToString("0") + "." + dSecondary[3].ToString("0");
                btnSecondary.Invalidate();
            }
            catch (Exception) { }
        }
        #region Event Handlers
        /// <summary>
        /// Setting DialogResult on a modal form closes it, so no Close call is needed. The shared
        /// unit properties are not touched, because edits live only in dPrimary and dSecondary.
        /// </summary>
        private void btnCancel_click(object sender, EventArgs e)
        {
            Fullscreen.DontDeactivate = true;
            DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Copies the edited arrays into MainFrm.m_unitProps, then commits only the
        /// NETWORK_SETTINGS group over the home form's connection link. On failure it shows a red
        /// warning, calls Magic.RestoreProps on the same link and closes with Abort. On success it
        /// closes with OK.
        /// </summary>
        private void btnOK_click(object sender, EventArgs e)
        {
            // Assigns the local array itself rather than a clone, so after this line the unit
            // properties and this form refer to the same array.
            if (dPrimary != null) MainFrm.m_unitProps.DNSPrimary.Value = dPrimary;
            if (dSecondary != null) MainFrm.m_unitProps.DNSSecondary.Value = dSecondary;

            string estr;
            if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link, UnitProperties.PropertyMask.NETWORK_SETTINGS, out estr))
            {
                tsMessage.Show(this, "Error writing network properties.", "Error", tsMessage.WarningLevel.RED);
                // Called before the form closes, with the same link used for the failed commit.
                Magic.RestoreProps(HomeFrm.instance.connMgr.link);
                DialogResult = DialogResult.Abort;
                Close();
                return;
            }
            // Set on the Cancel path and the successful OK path, but not on the Abort path above.
            Fullscreen.DontDeactivate = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Opens a four-octet input dialog, limited to 0..255 per part and seeded with the current
        /// address. On Yes it stores the entry into dPrimary and into the button text; any other
        /// result leaves both unchanged.
        /// </summary>
        private void btnPrimary_Click(object sender, EventArgs e)
        {
            string curText = dPrimary == null ? btnPrimary.BtnText : dPrimary[0] + "." + dPrimary[1] + "." + dPrimary[2] + "." + dPrimary[3];
            TextInputDialog textInputDialog = new TextInputDialog("Primary DNS", MAX_TEXT_LENGTH.IPADDRESS, Restriction_mode.FOUR_OCTET, false, 0, 255, curText);
            if (textInputDialog.ShowDialog(this) == DialogResult.Yes)
            {
                string[] ip = textInputDialog.returnText.Split('.');
                // Allocating here lets the user enter an address even when loading failed, and OK
                // will then write it.
                if (dPrimary == null) dPrimary = new byte[4];
                dPrimary[0] = Byte.Parse(ip[0]); dPrimary[1] = Byte.Parse(ip[1]); dPrimary[2] = Byte.Parse(ip[2]); dPrimary[3] = Byte.Parse(ip[3]);
                btnPrimary.BtnText = textInputDialog.returnText;
            }
        }

        /// <summary>
        /// Mirrors btnPrimary_Click for the secondary address, reading and writing dSecondary and
        /// btnSecondary.
        /// </summary>
        private void btnSecondary_Click(object sender, EventArgs e)
        {
            string curText = dSecondary == null ? btnSecondary.BtnText : dSecondary[0] + "." + dSecondary[1] + "." + dSecondary[2] + "." + dSecondary[3];
            TextInputDialog textInputDialog = new TextInputDialog("Secondary DNS", MAX_TEXT_LENGTH.IPADDRESS, Restriction_mode.FOUR_OCTET, false, 0, 255, curText);
            if (textInputDialog.ShowDialog(this) == DialogResult.Yes)
            {
                string[] ip = textInputDialog.returnText.Split('.');
                if (dSecondary == null) dSecondary = new byte[4];
                dSecondary[0] = Byte.Parse(ip[0]); dSecondary[1] = Byte.Parse(ip[1]); dSecondary[2] = Byte.Parse(ip[2]); dSecondary[3] = Byte.Parse(ip[3]);
                btnSecondary.BtnText = textInputDialog.returnText;
            }
        }
        /// <summary>
        /// Runs on every resize of the 800 layout and asks MobileUtils.holdScreenRotation to keep
        /// this form in landscape tilt.
        /// </summary>
        private void SettingsNetworkFrm_DNSProperties_Resize(object sender, EventArgs e)
        {
            BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.LANDSCAPE);
        }
        #endregion
    }
}
