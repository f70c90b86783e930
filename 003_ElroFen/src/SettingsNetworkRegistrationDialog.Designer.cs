namespace ElroFen
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using BelmeLor;
    using BelmeLor.Controls;

    public partial class SettingsNetworkRegistrationDialog : BelmeLor.TSForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent800()
        {
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.pnlOuter = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.btnServerAddress = new BelmeLor.Controls.PPCToolTipButton();
            this.btnPort = new BelmeLor.Controls.PPCToolTipButton();
            this.btnInterval = new BelmeLor.Controls.PPCToolTipButton();
            this.btnRegMode = new BelmeLor.Controls.PPCToolTipButton();
            this.label2 = new System.Windows.Forms.Label();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(3, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(78, 33);
            this.label3.Text = "Registration Mode:";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(3, 175);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(78, 33);
            this.label5.Text = "Registration Interval:";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(3, 125);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(80, 33);
            this.label7.Text = "Server Port:";
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.label4);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new System.Drawing.Size(238, 398);
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.RoyalBlue;
            this.label4.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(191, 20);
            this.label4.Text = "Server Settings";

            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlInner.Controls.Add(this.btnServerAddress);
            this.pnlInner.Controls.Add(this.btnPort);
            this.pnlInner.Controls.Add(this.btnInterval);
            this.pnlInner.Controls.Add(this.btnRegMode);
            this.pnlInner.Controls.Add(this.label2);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnOk);
            this.pnlInner.Controls.Add(this.label3);
            this.pnlInner.Controls.Add(this.label5);
            this.pnlInner.Controls.Add(this.label7);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(232, 375);

            // 
            // btnServerAddress
            // 
            this.btnServerAddress.BtnText = "Registration";
            this.btnServerAddress.BtnTextSize = 12;
            this.btnServerAddress.Location = new System.Drawing.Point( 74, 220);
            this.btnServerAddress.Name = "btnServerAddress";
            this.btnServerAddress.NoteCaption = "Registration Mode";
            this.btnServerAddress.NoteText = "Use this option to set the incoming port.";
            this.btnServerAddress.Size = new System.Drawing.Size(150, 37);
            this.btnServerAddress.StrImgDisabled = "37_150";
            this.btnServerAddress.StrImgDn = "37_150";
            this.btnServerAddress.StrImgUp = "37_150";
            this.btnServerAddress.Click += new System.EventHandler(this.btnServerAddress_Click);
            // 
            // btnPort
            // 
            this.btnPort.BtnText = "Registration";
            this.btnPort.BtnTextSize = 12;
            this.btnPort.Location = new System.Drawing.Point( 74, 120);
            this.btnPort.Name = "btnPort";
            this.btnPort.NoteCaption = "Registration Mode";
            this.btnPort.NoteText = "Use this option to set the incoming port.";
            this.btnPort.Size = new System.Drawing.Size(150, 37);
            this.btnPort.StrImgDisabled = "37_150";
            this.btnPort.StrImgDn = "37_150";
            this.btnPort.StrImgUp = "37_150";
            this.btnPort.Click += new System.EventHandler(this.btnPort_Click);
            // 
            // btnInterval
            // 
            this.btnInterval.BtnText = "Registration";
            this.btnInterval.BtnTextSize = 12;
            this.btnInterval.Location = new System.Drawing.Point( 74, 170);
            this.btnInterval.Name = "btnInterval";
            this.btnInterval.NoteCaption = "Registration Mode";
            this.btnInterval.NoteText = "Use this option to set the incoming port.";
            this.btnInterval.Size = new System.Drawing.Size(150, 37);
            this.btnInterval.StrImgDisabled = "37_150";
            this.btnInterval.StrImgDn = "37_150";
            this.btnInterval.StrImgUp = "37_150";
            this.btnInterval.Click += new System.EventHandler(this.btnInterval_Click);
            // 
            // btnRegMode
            // 
            this.btnRegMode.BtnText = "Registration";
            this.btnRegMode.BtnTextSize = 12;
            this.btnRegMode.Location = new System.Drawing.Point( 75, 70);
            this.btnRegMode.Name = "btnRegMode";
            this.btnRegMode.NoteCaption = "Registration Mode";
            this.btnRegMode.NoteText = "Use this option to set the incoming port.";
            this.btnRegMode.Size = new System.Drawing.Size(150, 37);
            this.btnRegMode.StrImgDisabled = "37_150";
            this.btnRegMode.StrImgDn = "37_150";
            this.btnRegMode.StrImgUp = "37_150";
            this.btnRegMode.Click += new System.EventHandler(this.btnRegMode_click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(7, 225);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 33);
            this.label2.Text = "Server Address:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            this.btnCancel.Location = new System.Drawing.Point( 156, 332);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the altitude change, and return to the previous screen.";
            this.btnCancel.Size = new System.Drawing.Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new System.Drawing.Point( 90, 332);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Set the device altitude and return to the general settings screen.";
            this.btnOk.Size = new System.Drawing.Size(55, 37);
            this.btnOk.StrImgDn = "37_55";
            this.btnOk.StrImgUp = "37_55";
            this.btnOk.Click += new System.EventHandler(this.btnOK_click);

            // 
            // SettingsNetworkRegistrationDialog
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
            this.Name = "SettingsNetworkRegistrationDialog";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.SettingsNetworkRegistrationFrm_Activated);
            this.Deactivate += new System.EventHandler(this.SettingsNetworkRegistrationFrm_Deactivate);
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label7;
        private BelmeLor.Controls.PPCToolTipButton btnOk;
        private BelmeLor.Controls.PPCToolTipButton btnCancel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlOuter;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel pnlInner;
        private System.Windows.Forms.Label label2;
        private BelmeLor.Controls.PPCToolTipButton btnRegMode;
        private BelmeLor.Controls.PPCToolTipButton btnInterval;
        private BelmeLor.Controls.PPCToolTipButton btnPort;
        private BelmeLor.Controls.PPCToolTipButton btnServerAddress;

        private void InitializeComponent320()
        {
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.pnlOuter = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.btnPort = new BelmeLor.Controls.PPCToolTipButton();
            this.btnInterval = new BelmeLor.Controls.PPCToolTipButton();
            this.btnRegMode = new BelmeLor.Controls.PPCToolTipButton();
            this.label2 = new System.Windows.Forms.Label();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
            this.btnServerAddress = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(3, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(78, 33);
            this.label3.Text = "Registration Mode:";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(3, 124);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(78, 33);
            this.label5.Text = "Registration Interval:";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(3, 74);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 33);
            this.label7.Text = "Server Port:";
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.label4);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new System.Drawing.Size(238, 317);
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.RoyalBlue;
            this.label4.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(191, 20);
            this.label4.Text = "Server Settings";

            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlInner.Controls.Add(this.btnServerAddress);
            this.pnlInner.Controls.Add(this.btnPort);
            this.pnlInner.Controls.Add(this.btnInterval);
            this.pnlInner.Controls.Add(this.btnRegMode);
            this.pnlInner.Controls.Add(this.label2);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.btnOk);
            this.pnlInner.Controls.Add(this.label3);
            this.pnlInner.Controls.Add(this.label5);
            this.pnlInner.Controls.Add(this.label7);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(232, 294);

            // 
            // btnPort
            // 
            this.btnPort.BtnText = "Registration";
            this.btnPort.BtnTextSize = 12;
            this.btnPort.Location = new System.Drawing.Point( 74, 70);
            this.btnPort.Name = "btnPort";
            this.btnPort.NoteCaption = "Registration Mode";
            this.btnPort.NoteText = "Use this option to set the incoming port.";
            this.btnPort.Size = new System.Drawing.Size(150, 37);
            this.btnPort.StrImgDisabled = "37_150";
            this.btnPort.StrImgDn = "37_150";
            this.btnPort.StrImgUp = "37_150";
            this.btnPort.Click += new System.EventHandler(this.btnPort_Click);
            // 
            // btnInterval
            // 
            this.btnInterval.BtnText = "Registration";
            this.btnInterval.BtnTextSize = 12;
            this.btnInterval.Location = new System.Drawing.Point( 74, 120);
            this.btnInterval.Name = "btnInterval";
            this.btnInterval.NoteCaption = "Registration Mode";
            this.btnInterval.NoteText = "Use this option to set the incoming port.";
            this.btnInterval.Size = new System.Drawing.Size(150, 37);
            this.btnInterval.StrImgDisabled = "37_150";
            this.btnInterval.StrImgDn = "37_150";
            this.btnInterval.StrImgUp = "37_150";
            this.btnInterval.Click += new System.EventHandler(this.btnInterval_Click);
            // 
            // btnRegMode
            // 
            this.btnRegMode.BtnText = "Registration";
            this.btnRegMode.BtnTextSize = 12;
            this.btnRegMode.Location = new System.Drawing.Point( 75, 20);
            this.btnRegMode.Name = "btnRegMode";
            this.btnRegMode.NoteCaption = "Registration Mode";
            this.btnRegMode.NoteText = "Use this option to set the incoming port.";
            this.btnRegMode.Size = new System.Drawing.Size(150, 37);
            this.btnRegMode.StrImgDisabled = "37_150";
            this.btnRegMode.StrImgDn = "37_150";
            this.btnRegMode.StrImgUp = "37_150";
            this.btnRegMode.Click += new System.EventHandler(this.btnRegMode_click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(7, 174);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 33);
            this.label2.Text = "Server Address:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            this.btnCancel.Location = new System.Drawing.Point( 156, 251);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the altitude change, and return to the previous screen.";
            this.btnCancel.Size = new System.Drawing.Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new System.Drawing.Point( 90, 251);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Set the device altitude and return to the general settings screen.";
            this.btnOk.Size = new System.Drawing.Size(55, 37);
            this.btnOk.StrImgDn = "37_55";
            this.btnOk.StrImgUp = "37_55";
            this.btnOk.Click += new System.EventHandler(this.btnOK_click);
            // 
            // btnServerAddress
            // 
            this.btnServerAddress.BtnText = "Registration";
            this.btnServerAddress.BtnTextSize = 11;
            this.btnServerAddress.Location = new System.Drawing.Point( 74, 170);
            this.btnServerAddress.Name = "btnServerAddress";
            this.btnServerAddress.NoteCaption = "Registration Mode";
            this.btnServerAddress.NoteText = "Use this option to set the incoming port.";
            this.btnServerAddress.Size = new System.Drawing.Size(150, 37);
            this.btnServerAddress.StrImgDisabled = "37_150";
            this.btnServerAddress.StrImgDn = "37_150";
            this.btnServerAddress.StrImgUp = "37_150";
            this.btnServerAddress.Click += new System.EventHandler(this.btnServerAddress_Click);
            // 
            // SettingsNetworkRegistrationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsNetworkRegistrationDialog";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.SettingsNetworkRegistrationFrm_Activated);
            this.Deactivate += new System.EventHandler(this.SettingsNetworkRegistrationFrm_Deactivate);
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
