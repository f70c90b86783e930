/*
 * A modal form that shows the device code and stores the typed key in TSSettings. OK and Cancel
 * both raise Fullscreen.DontDeactivate and then set DialogResult to close the form. The key box
 * upper-cases its input, takes at most six characters and has focus from construction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BelmeLor;

namespace ElroFen
{
    /// <summary>
    /// Licence entry. HomeFrm compares TSSettings.Instance.LicenseKey with the key derived from
    /// this device's Bluetooth address; this form shows the device code that key is derived from
    /// (HomeFrm.btAddrUnsecured) and stores a typed key. It makes no key and checks nothing
    /// itself: HomeFrm compares again after the form closes.
    /// </summary>
    public class LicenseFrm : BelmeLor.TSForm
    {
        private System.ComponentModel.IContainer components = null;
        private Panel pnlOuter;
        private Panel pnlInner;
        private Label label1;
        private Label label2;
        private Label lblDeviceCode;
        private Label label3;
        private TextBox txtKey;
        private BelmeLor.Controls.PPCToolTipButton btnOk;
        private BelmeLor.Controls.PPCToolTipButton btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlOuter = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.lblDeviceCode = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtKey = new System.Windows.Forms.TextBox();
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
            this.pnlOuter.Size = new System.Drawing.Size(238, 200);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.RoyalBlue;
            this.label1.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(212, 20);
            this.label1.Text = "Licence";
            // 
            // pnlInner
            // 
            this.pnlInner.Controls.Add(this.label2);
            this.pnlInner.Controls.Add(this.lblDeviceCode);
            this.pnlInner.Controls.Add(this.label3);
            this.pnlInner.Controls.Add(this.txtKey);
            this.pnlInner.Controls.Add(this.btnOk);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(232, 177);
            // 
            // label2
            // 
            this.label2.Font = new Font("Tahoma", 9F, FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(6, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(220, 45);
            this.label2.Text = "This program is not licensed for this device. Send the device code to BelmeLor support for a licence key.";
            // 
            // lblDeviceCode
            // 
            this.lblDeviceCode.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.lblDeviceCode.Location = new System.Drawing.Point(6, 52);
            this.lblDeviceCode.Name = "lblDeviceCode";
            this.lblDeviceCode.Size = new System.Drawing.Size(220, 22);
            // 
            // label3
            // 
            this.label3.Font = new Font("Tahoma", 9F, FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(6, 78);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(220, 16);
            this.label3.Text = "Licence key:";
            // 
            // txtKey
            // 
            this.txtKey.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtKey.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.txtKey.Location = new System.Drawing.Point(6, 95);
            this.txtKey.MaxLength = 6;
            this.txtKey.Name = "txtKey";
            this.txtKey.Size = new System.Drawing.Size(220, 29);
            this.txtKey.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new System.Drawing.Point(90, 134);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Store the licence key.";
            this.btnOk.Size = new System.Drawing.Size(55, 37);
            this.btnOk.StrImgDn = "37_55";
            this.btnOk.StrImgUp = "37_55";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            this.btnCancel.Location = new System.Drawing.Point(156, 134);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Return without storing a key.";
            this.btnCancel.Size = new System.Drawing.Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // LicenseFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseFrm";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.LicenseFrm_Activated);
            this.Deactivate += new System.EventHandler(this.LicenseFrm_Deactivate);
            this.Resize += new System.EventHandler(this.LicenseFrm_Resize);
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public LicenseFrm()
        {
            InitializeComponent();
            // Read once at construction, so HomeFrm.btAddrUnsecured must already hold the code
            // when the form is created.
            lblDeviceCode.Text = "Device code: " + HomeFrm.btAddrUnsecured;
            this.ActiveControl = txtKey;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Stored as typed, with no length check. For example, typing ab12cd stores AB12CD
            // because the box upper-cases input, and an empty box stores an empty key.
            TSSettings.Instance.LicenseKey = txtKey.Text;
            Fullscreen.DontDeactivate = true;
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Fullscreen.DontDeactivate = true;
            // Cancel leaves TSSettings.Instance.LicenseKey unchanged.
            this.DialogResult = DialogResult.Cancel;
        }

        private void LicenseFrm_Activated(object sender, EventArgs e)
        {
            // Uses the same Fullscreen activation handling as the other full-screen forms.
            Fullscreen.doActivateForm(this);
        }

        private void LicenseFrm_Deactivate(object sender, EventArgs e)
        {
            Fullscreen.doDeactivateForm(this);
        }

        private void LicenseFrm_Resize(object sender, EventArgs e)
        {
            MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
        }
    }
}
