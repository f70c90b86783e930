/*
 * Presents the unit's TCP/IP settings (IP address, gateway, subnet mask and listening port) as a
 * modal dialog and writes them back to the unit on OK. The constructor picks one of two hand-built
 * layouts by screen height. populateFields then copies the current values out of
 * MainFrm.m_unitProps into private working fields and shows them as button captions. Each value
 * button opens a TextInputDialog and, if it returns Yes, parses the text into the matching working
 * field and refreshes its caption. Nothing reaches the shared unit properties until OK, which
 * stores all four fields, commits them over the connection manager's link and closes the dialog
 * with Yes or Retry; Cancel closes with Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BelmeLor;
using ElroFen.Controls;
using BelmeLor.Controls;


namespace ElroFen.Dialogs
{
    /// <summary>
    /// Every way out of the dialog goes through DialogResult: Yes after a successful commit, Retry
    /// when the commit fails, Cancel from the Cancel button. The caller of ShowDialog has to read
    /// that value to know whether the unit was updated.
    /// </summary>
    public class SettingsNetworkFrm_NWProperties : TSForm
    {
        #region Members

        #region Device Specific
        private System.ComponentModel.IContainer components;
        private Label label1;
        private Label label2;
        private Label label3;
        private PPCToolTipButton btnCancel;
        private PPCToolTipButton btnOk;
        private Label label4;
        private Panel pnlOuter;
        private Panel pnlInner;

        /// <summary>
        /// Releases the designer container when it is non-null, then passes on to the base form; on
        /// the finalizer path (disposing false) only the base call runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private Label label5;
        private PPCToolTipButton btnGateway;
        private PPCToolTipButton btnSubnet;
        private PPCToolTipButton btnListenPort;
        /// <summary>
        /// The four value buttons double as displays: after populateFields and after each accepted
        /// edit their BtnText mirrors the matching working field, so the caption is the only place
        /// the user sees the current value.
        /// </summary>
        private PPCToolTipButton btnIPAddy;
        #endregion
        /// <summary>
        /// Working copy of the unit IP address, cloned in populateFields; every handler reads and
        /// writes indices 0 to 3, so it has to be non-null and hold at least four bytes or the
        /// click handlers throw.
        /// </summary>
        byte[] ipAddy;
        /// <summary>
        /// Working copy of the subnet mask, under the same non-null, four-byte rule as ipAddy.
        /// </summary>
        byte[] subnet;
        /// <summary>
        /// Working copy of the gateway address, under the same non-null, four-byte rule as ipAddy.
        /// </summary>
        byte[] gateway;
        /// <summary>
        /// Working copy of the listening port; as a ushort it can hold 0 to 65535, and it is passed
        /// to the port dialog together with the values 0 and 15000.
        /// </summary>
        ushort listenPort;
        #endregion

        /// <summary>
        /// Builds the layout for screens at least 641 pixels tall. It has the same controls and
        /// handlers as InitializeComponent320, but every row sits 40 pixels lower and both panels
        /// are 80 pixels taller, and only this version hooks the Resize handler. It must run before
        /// populateFields, which writes captions onto the buttons created here.
        /// </summary>
        private void InitializeComponent800()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.pnlOuter = new Panel();
            this.pnlInner = new Panel();
            this.btnIPAddy = new PPCToolTipButton();
            this.btnSubnet = new PPCToolTipButton();
            this.btnListenPort = new PPCToolTipButton();
            this.label5 = new Label();
            this.btnGateway = new PPCToolTipButton();
            this.btnCancel = new PPCToolTipButton();
            this.btnOk = new PPCToolTipButton();
            // Layout is suspended on both panels and the form while properties are set and resumed
            // with ResumeLayout(false) at the end, so controls are not re-laid out after each
            // single property change.
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();

            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 75);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 32);
            this.label1.Text = "Unit IP Address:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(5, 126);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 31);
            this.label2.Text = "Gateway:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(5, 176);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 31);
            this.label3.Text = "Subnet Mask:";
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.RoyalBlue;
            this.label4.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(211, 20);
            this.label4.Text = "TCP/IP Settings";
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            // The outer royal-blue panel shows through as a frame. label4 fills the top 20 pixels
            // as a title strip, and pnlInner sits at (3, 20) at 232 by 375, leaving 238 − 3 − 232
            // = 3 pixels on the right and 398 − 20 − 375 = 3 pixels at the bottom.
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Controls.Add(this.label4);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new System.Drawing.Size(238, 398);
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)
                (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)));
            // Anchored top, bottom and left, so the inner panel stretches vertically with the
            // outer panel while keeping its width.
            this.pnlInner.Controls.Add(this.btnIPAddy);
            this.pnlInner.Controls.Add(this.btnSubnet);
            this.pnlInner.Controls.Add(this.btnListenPort);
            this.pnlInner.Controls.Add(this.label5);
            this.pnlInner.Controls.Add(this.btnGateway);
            this.pnlInner.Controls.Add(this.label1);
            this.pnlInner.Controls.Add(this.label2);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.label3);
            this.pnlInner.Controls.Add(this.btnOk);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(232, 375);
            // 
            // btnIPAddy
            // 
            this.btnIPAddy.BtnText = "255.255.255.255";
            this.btnIPAddy.BtnTextSize = 12;
            // Value rows are spaced 50 pixels apart (IP at 70, gateway at 120, subnet at 170, port
            // at 220), each button at x = 76 to the right of its label.
            this.btnIPAddy.Location = new System.Drawing.Point(76, 70);
            this.btnIPAddy.Name = "btnIPAddy";
            this.btnIPAddy.NoteCaption = "Server Registration";
            this.btnIPAddy.NoteText = "Use this option to configure the information allowing the unit to connect to a se" +
                "rver.";
            this.btnIPAddy.Size = new System.Drawing.Size(150, 37);
            this.btnIPAddy.StrImgDisabled = "37_120";
            this.btnIPAddy.StrImgDn = "37_120";
            this.btnIPAddy.StrImgUp = "37_120";
            this.btnIPAddy.Click +=new EventHandler(btnIPAddy_Click);
            // 
            // btnSubnet
            // 
            this.btnSubnet.BtnText = "255.255.255.255";
            this.btnSubnet.BtnTextSize = 12;
            this.btnSubnet.Location = new System.Drawing.Point(76, 170);
            this.btnSubnet.Name = "btnSubnet";
            this.btnSubnet.NoteCaption = "Server Registration";
            this.btnSubnet.NoteText = "Use this option to configure the information allowing the unit to connect to a se" +
                "rver.";
            this.btnSubnet.Size = new System.Drawing.Size(150, 37);
            this.btnSubnet.StrImgDisabled = "37_120";
            this.btnSubnet.StrImgDn = "37_120";
            this.btnSubnet.StrImgUp = "37_120";
            this.btnSubnet.Click += new EventHandler(btnSubnet_Click);
            // 
            // btnListenPort
            // 
            this.btnListenPort.BtnText = "Registration";
            this.btnListenPort.BtnTextSize = 12;
            this.btnListenPort.Location = new System.Drawing.Point(76, 220);
            this.btnListenPort.Name = "btnListenPort";
            this.btnListenPort.NoteCaption = "Registration Mode";
            this.btnListenPort.NoteText = "Use this option to set the incoming port.";
            this.btnListenPort.Size = new System.Drawing.Size(150, 37);
            this.btnListenPort.StrImgDn = "37_150";
            this.btnListenPort.StrImgUp = "37_150";
            this.btnListenPort.Click += new EventHandler(btnListenPort_Click);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(5, 226);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(70, 31);
            this.label5.Text = "Listening Port:";
            // 
            // btnGateway
            // 
            this.btnGateway.BtnText = "255.255.255.255";
            this.btnGateway.BtnTextSize = 12;
            this.btnGateway.Location = new System.Drawing.Point(76, 120);
            this.btnGateway.Name = "btnGateway";
            this.btnGateway.NoteCaption = "Server Registration";
            this.btnGateway.NoteText = "Use this option to configure the information allowing the unit to connect to a se" +
                "rver.";
            this.btnGateway.Size = new System.Drawing.Size(150, 37);
            this.btnGateway.StrImgDisabled = "37_120";
            this.btnGateway.StrImgDn = "37_120";
            this.btnGateway.StrImgUp = "37_120";
            this.btnGateway.Click += new EventHandler(btnGateway_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            // OK and Cancel are anchored bottom-left, so they keep their distance from the inner
            // panel's bottom edge when it stretches.
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            this.btnCancel.Location = new System.Drawing.Point(154, 330);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new System.Drawing.Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new EventHandler(btnCancel_click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new System.Drawing.Point(90, 330);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Set the device name to the contents of the input field.";
            this.btnOk.Size = new System.Drawing.Size(55, 37);
            this.btnOk.StrImgDn = "37_55";
            this.btnOk.StrImgUp = "37_55";
            this.btnOk.Click += new EventHandler(btnOK_click);
            // 
            // SettingsNetworkFrm_NWProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "SettingsNetworkFrm_NWProperties";
            this.Text = "BelmeLor Mobile";
            // The form is shown maximized, so the 638 by 455 ClientSize above does not decide the
            // visible size.
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Resize += new EventHandler(SettingsNetworkFrm_NWProperties_Resize);
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Builds the layout for screens under 641 pixels tall by compressing the tall one: rows
        /// start at y = 30 instead of 70, OK and Cancel sit at y = 252 instead of 330, and the
        /// panels are 318 and 295 tall. It wires the same click handlers but no Resize handler, so
        /// this layout never calls holdScreenRotation.
        /// </summary>
        private void InitializeComponent320()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.pnlOuter = new Panel();
            this.pnlInner = new Panel();
            this.btnIPAddy = new PPCToolTipButton();
            this.btnSubnet = new PPCToolTipButton();
            this.btnListenPort = new PPCToolTipButton();
            this.label5 = new Label();
            this.btnGateway = new PPCToolTipButton();
            this.btnCancel = new PPCToolTipButton();
            this.btnOk = new PPCToolTipButton();
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();

            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 31);
            this.label1.Text = "Unit IP Address:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(5, 85);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 31);
            this.label2.Text = "Gateway:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(5, 135);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 31);
            this.label3.Text = "Subnet Mask:";
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.RoyalBlue;
            this.label4.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(211, 20);
            this.label4.Text = "TCP/IP Settings";
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Controls.Add(this.label4);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            // Same frame arithmetic as the tall layout: 318 − 20 − 295 leaves the same 3-pixel
            // blue border at the bottom.
            this.pnlOuter.Size = new System.Drawing.Size(238, 318);
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)
                (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlInner.Controls.Add(this.btnIPAddy);
            this.pnlInner.Controls.Add(this.btnSubnet);
            this.pnlInner.Controls.Add(this.btnListenPort);
            this.pnlInner.Controls.Add(this.label5);
            this.pnlInner.Controls.Add(this.btnGateway);
            this.pnlInner.Controls.Add(this.label1);
            this.pnlInner.Controls.Add(this.label2);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.label3);
            this.pnlInner.Controls.Add(this.btnOk);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(232, 295);
            // 
            // btnIPAddy
            // 
            this.btnIPAddy.BtnText = "255.255.255.255";
            this.btnIPAddy.BtnTextSize = 12;
            this.btnIPAddy.Location = new System.Drawing.Point(76, 30);
            this.btnIPAddy.Name = "btnIPAddy";
            this.btnIPAddy.NoteCaption = "Server Registration";
            this.btnIPAddy.NoteText = "Use this option to configure the information allowing the unit to connect to a se" +
                "rver.";
            this.btnIPAddy.Size = new System.Drawing.Size(150, 37);
            this.btnIPAddy.StrImgDisabled = "37_120";
            this.btnIPAddy.StrImgDn = "37_120";
            this.btnIPAddy.StrImgUp = "37_120";
            this.btnIPAddy.Click +=new EventHandler(btnIPAddy_Click);
            // 
            // btnSubnet
            // 
            this.btnSubnet.BtnText = "255.255.255.255";
            this.btnSubnet.BtnTextSize = 12;
            this.btnSubnet.Location = new System.Drawing.Point(76, 130);
            this.btnSubnet.Name = "btnSubnet";
            this.btnSubnet.NoteCaption = "Server Registration";
            this.btnSubnet.NoteText = "Use this option to configure the information allowing the unit to connect to a se" +
                "rver.";
            this.btnSubnet.Size = new System.Drawing.Size(150, 37);
            this.btnSubnet.StrImgDisabled = "37_120";
            this.btnSubnet.StrImgDn = "37_120";
            this.btnSubnet.StrImgUp = "37_120";
            this.btnSubnet.Click += new EventHandler(btnSubnet_Click);
            // 
            // btnListenPort
            // 
            this.btnListenPort.BtnText = "Registration";
            this.btnListenPort.BtnTextSize = 12;
            this.btnListenPort.Location = new System.Drawing.Point(76, 180);
            this.btnListenPort.Name = "btnListenPort";
            this.btnListenPort.NoteCaption = "Registration Mode";
            this.btnListenPort.NoteText = "Use this option to set the incoming port.";
            this.btnListenPort.Size = new System.Drawing.Size(150, 37);
            this.btnListenPort.StrImgDn = "37_150";
            this.btnListenPort.StrImgUp = "37_150";
            this.btnListenPort.Click += new EventHandler(btnListenPort_Click);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(5, 185);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(70, 31);
            this.label5.Text = "Listening Port:";
            // 
            // btnGateway
            // 
            this.btnGateway.BtnText = "255.255.255.255";
            this.btnGateway.BtnTextSize = 12;
            this.btnGateway.Location = new System.Drawing.Point(76, 80);
            this.btnGateway.Name = "btnGateway";
            this.btnGateway.NoteCaption = "Server Registration";
            this.btnGateway.NoteText = "Use this option to configure the information allowing the unit to connect to a se" +
                "rver.";
            this.btnGateway.Size = new System.Drawing.Size(150, 37);
            this.btnGateway.StrImgDisabled = "37_120";
            this.btnGateway.StrImgDn = "37_120";
            this.btnGateway.StrImgUp = "37_120";
            this.btnGateway.Click += new EventHandler(btnGateway_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            // Cancel sits at x = 156 here against 154 in the tall layout; with OK at x = 90 and 55
            // wide, that leaves an 11-pixel gap between the two buttons instead of 9.
            this.btnCancel.Location = new System.Drawing.Point(156, 252);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new System.Drawing.Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new EventHandler(btnCancel_click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new System.Drawing.Point(90, 252);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Set the device name to the contents of the input field.";
            this.btnOk.Size = new System.Drawing.Size(55, 37);
            this.btnOk.StrImgDn = "37_55";
            this.btnOk.StrImgUp = "37_55";
            this.btnOk.Click += new EventHandler(btnOK_click);
            // 
            // SettingsNetworkFrm_NWProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "SettingsNetworkFrm_NWProperties";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        /// <summary>
        /// Exactly one InitializeComponent variant runs, and it must run first because
        /// populateFields writes into the buttons it creates.
        /// </summary>
        public SettingsNetworkFrm_NWProperties()
        {            
            // Heights up to 640 count as small: a 240- or 640-pixel-tall screen gets the compact
            // layout, while an 800-pixel-tall screen gets the tall one.
            if (Screen.PrimaryScreen.Bounds.Height < 641)
            {
                InitializeComponent320();
            }
            else
            {
                InitializeComponent800();
            }
            populateFields();
        }

        /// <summary>
        /// Copies the unit's current network settings into the working fields and shows them on the
        /// buttons.
        /// </summary>
        private void populateFields()
        {
            // The whole copy is wrapped in a catch-all, so any exception, such as missing unit
            // properties or an array shorter than four bytes, is swallowed silently. Fields and
            // captions set before the failing statement keep their new values, and the rest keep
            // their previous ones.
            try
            {
                // Array.Clone makes a shallow copy, which is enough for a byte array; the cast is
                // needed because Clone returns object.
                ipAddy = (byte[])MainFrm.m_unitProps.NetIP.Value.Clone();
                gateway = (byte[])MainFrm.m_unitProps.NetGateway.Value.Clone();
                subnet = (byte[])MainFrm.m_unitProps.NetMask.Value.Clone();
                listenPort = MainFrm.m_unitProps.NetPort.Value;
                // Formats the four octets in dotted-decimal form; for bytes {192, 168, 1, 20} the
                // caption becomes 192.168.1.20. Only indices 0 to 3 are read, so any extra bytes
                // would not be shown.
                btnIPAddy.BtnText = "" + ipAddy[0] + "." + ipAddy[1] + "." + ipAddy[2] + "." + ipAddy[3];
                btnGateway.BtnText = "" + gateway[0] + "." + gateway[1] + "." + gateway[2] + "." + gateway[3];
                btnSubnet.BtnText = "" + subnet[0] + "." + subnet[1] + "." + subnet[2] + "." + subnet[3];
                // Concatenating with an empty string turns the ushort into its decimal text, so
                // port 8080 shows as 8080.
                btnListenPort.BtnText = "" + listenPort;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Edits the IP address. It shows the current value in a TextInputDialog and, when the
        /// dialog returns Yes, writes the parsed octets into ipAddy in place and updates the
        /// caption; any other result leaves both untouched.
        /// </summary>
        private void btnIPAddy_Click(object sender, EventArgs e)
        {
            // Rebuilt from ipAddy rather than taken from the caption, so the dialog starts from
            // the stored bytes.
            string inipaddy = ipAddy[0] + "." + ipAddy[1] + "." + ipAddy[2] + "." + ipAddy[3];
            TextInputDialog dlg = new TextInputDialog("IP Address", 3, Restriction_mode.FOUR_OCTET, false, 0, 255, inipaddy);

            // Sets the shared Fullscreen.openingNewForm flag immediately before showing the child
            // dialog, in the same order as the gateway and subnet handlers.
            BelmeLor.Fullscreen.openingNewForm = true;
            if (dlg.ShowDialog(this) == DialogResult.Yes)
            {
                // Expects exactly the dotted form: the text is split on '.', fewer than four parts
                // throws IndexOutOfRangeException at the octets index, and parts beyond the fourth
                // are ignored.
                string[] octets = dlg.returnText.Split('.');
                ipAddy[0] = byte.Parse(octets[0]);
                ipAddy[1] = byte.Parse(octets[1]);
                ipAddy[2] = byte.Parse(octets[2]);
                ipAddy[3] = byte.Parse(octets[3]);
                btnIPAddy.BtnText = dlg.returnText;
            }
        }

        /// <summary>
        /// Same flow as btnIPAddy_Click, applied to the gateway array and its button.
        /// </summary>
        private void btnGateway_Click(object sender, EventArgs e)
        {
            string ingateway = gateway[0] + "." + gateway[1] + "." + gateway[2] + "." + gateway[3];
            TextInputDialog dlg = new TextInputDialog("Gateway", 3, Restriction_mode.FOUR_OCTET, false, 0, 255, ingateway);

            BelmeLor.Fullscreen.openingNewForm = true;
            if (dlg.ShowDialog(this) == DialogResult.Yes)
            {
                // Same split-and-parse rules as the IP address: fewer than four parts or an octet
                // outside 0 to 255 throws, and octets parsed before the failure stay written.
                string[] octets = dlg.returnText.Split('.');
                gateway[0] = byte.Parse(octets[0]);
                gateway[1] = byte.Parse(octets[1]);
                gateway[2] = byte.Parse(octets[2]);
                gateway[3] = byte.Parse(octets[3]);
                btnGateway.BtnText = dlg.returnText;
            }
        }

        private void btnSubnet_Click(object sender, EventArgs e)
        {
            string insubnet = subnet[0] + "." + subnet[1] + "." + subnet[2] + "." + subnet[3];
            TextInputDialog dlg = new TextInputDialog("Subnet Mask", 3, Restriction_mode.FOUR_OCTET, false, 0, 255, insubnet);

            BelmeLor.Fullscreen.openingNewForm = true;
            if (dlg.ShowDialog(this) == DialogResult.Yes)
            {
                string[] octets = dlg.returnText.Split('.');
                subnet[0] = byte.Parse(octets[0]);
                subnet[1] = byte.Parse(octets[1]);
                subnet[2] = byte.Parse(octets[2]);
                subnet[3] = byte.Parse(octets[3]);
                // The caption shows the returned text unchanged, as in the other octet handlers.
                btnSubnet.BtnText = dlg.returnText;
            }
        }

        /// <summary>
        /// Edits the listening port. On Yes the returned text replaces listenPort, and the caption
        /// is rebuilt from the parsed number rather than copied from the text, so 08080 is shown as
        /// 8080.
        /// </summary>
        private void btnListenPort_Click(object sender, EventArgs e)
        {
                TextInputDialog port = new TextInputDialog("Listening Port", 5, Restriction_mode.UNSIGNED_INT, false, 0, 15000, "" + listenPort);

                  if(port.ShowDialog(this) == DialogResult.Yes)
                  {
                      // UInt16.Parse throws FormatException on non-numeric text and
                      // OverflowException outside 0 to 65535. On a throw, listenPort and the
                      // caption keep their old values, since both are assigned only after parsing
                      // succeeds.
                      listenPort = UInt16.Parse(port.returnText);
                      btnListenPort.BtnText = ""+listenPort;
                  }
        }

        /// <summary>
        /// Closes the dialog without touching MainFrm.m_unitProps; the working copies are discarded
        /// with the form.
        /// </summary>
        private void btnCancel_click(object sender, EventArgs e)
        {
            // DontDeactivate is set before DialogResult, the same order the success path of
            // btnOK_click uses.
            BelmeLor.Fullscreen.DontDeactivate = true;
            // Assigning DialogResult to a modally shown form closes it and makes ShowDialog return
            // this value.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Stores all four values and marks each as changed, then commits the changed network settings to the
        /// unit over the current link. Everything must be stored before CommitProps, because the
        /// commit runs after these assignments.
        /// </summary>
        private void btnOK_click(object sender, EventArgs e)
        {
            // The dialog edits copies of the unit's arrays, so only OK hands them to the unit
            // properties.
            MainFrm.m_unitProps.NetIP.Value = ipAddy;
            MainFrm.m_unitProps.NetIP.Changed = true;
            MainFrm.m_unitProps.NetGateway.Value = gateway;
            MainFrm.m_unitProps.NetGateway.Changed = true;
            MainFrm.m_unitProps.NetMask.Value = subnet;
            MainFrm.m_unitProps.NetMask.Changed = true;
            // listenPort is a value type, so this copies the number, while the three array
            // assignments above hand over this form's arrays themselves; from here on the unit
            // properties and the form share those arrays.
            MainFrm.m_unitProps.NetPort.Value = listenPort;
            MainFrm.m_unitProps.NetPort.Changed = true;

            String errorMessage;
            // Success is reported through the bool result. HomeFrm.instance and its connMgr must
            // already exist, since the link is read from them at this point.
            if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link, BelmeLor.UnitProperties.PropertyMask.NETWORK_SETTINGS | BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY, out errorMessage))
            {
                // On failure the user sees a fixed warning text, and the new values and Changed
                // flags set above remain on MainFrm.m_unitProps.
                tsMessage.Show(this, "Error writing network properties.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
                // Retry also closes the dialog, so the caller tells a failed commit from Cancel by
                // this result; DontDeactivate is not set on this path.
                this.DialogResult = DialogResult.Retry;
                return;
            }

            // Reached only after CommitProps returns true.
            BelmeLor.Fullscreen.DontDeactivate = true;
            this.DialogResult = DialogResult.Yes;
        }

        /// <summary>
        /// Runs on every resize of the tall layout, holding portrait through holdScreenRotation.
        /// </summary>
        private void SettingsNetworkFrm_NWProperties_Resize(object sender, EventArgs e)
        {
            MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
        }

    }
}
