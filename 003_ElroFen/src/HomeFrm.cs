/*
 * Runs the home screen of the handheld application and sets up the shared Bluetooth state that the
 * rest of the program reads through the static fields. The constructor picks one of two fixed
 * layouts by screen height, starts the Bluetooth stack through BTConnMgr, and works out the
 * device's six-byte radio address, either live from the radio or from the SaveBT setting. It turns
 * that address into the two strings used for the licence check, updates the on/off button, and
 * starts a device search when the stack reports a powered radio. The button handlers then toggle
 * the radio, open the main search form as a modal dialog and act on the DialogResult it returns,
 * or open the settings, calculator and datalog dialogs. Order matters: instance must be set before
 * UPDATE_BUILD_NUMBER_FOR_RELEASE runs, and btAddress must be resolved before setbtnBTOnOffState
 * checks it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using InTheHand.Net.Bluetooth;
using BelmeLor;
using ElroFen.Controls;

namespace ElroFen
{
    /// <summary>
    /// A full-screen form built on TSForm; the constructor publishes the single live instance
    /// through the static instance field, and other code reaches connMgr through it.
    /// </summary>
    public class HomeFrm : BelmeLor.TSForm
    {
        /// <summary>
        /// Neither layout method assigns this container, so as shown it stays null and Dispose
        /// skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ElroFen.Controls.ButtonWImgBg btnMinimize;
        private System.Windows.Forms.PictureBox pictureBox1;
        private ElroFen.Controls.ButtonWImgBg btnBTSearch;
        private ElroFen.Controls.ButtonWImgBg btnBTOnOff;
        private ElroFen.Controls.ButtonWImgBg btnCorrCalc;
        private ElroFen.Controls.ButtonWImgBg btnDLBrowser;
        private ElroFen.Controls.ButtonWImgBg btnAppSettings;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblLANLEREX;

        /// <summary>
        /// private vars for display the buttons normal state
        /// </summary>
        private string strONBtnImgUp = "homeBTON_up.png";
        /// <summary>
        /// setbtnBTOnOffState swaps these three image-name pairs into btnBTOnOff depending on btOn;
        /// both layouts start the button on the ON images.
        /// </summary>
        private string strONBtnImgDn = "homeBTON_dn.png";
        private string strONBtnImgDIS = "homeBTON_dis.png";
        private string strOFFBtnImgUp = "homeBTOFF_up.png";
        private string strOFFBtnImgDn = "homeBTOFF_dn.png";
        private string strOFFBtnImgDIS = "homeBTOFF_dis.png";

    /// <summary>
    /// Empty until UPDATE_BUILD_NUMBER_FOR_RELEASE sets it, which is the constructor's last step.
    /// </summary>
    public string TSbuildNumber = "";
    /// <summary>
    /// Starts true; the constructor lowers it when BT_Init fails or the stack reports the radio
    /// off, and btnBTOnOff_Click inverts it after changing the radio.
    /// </summary>
    public bool btOn = true;

        /// <summary>
        /// Set in the constructor right after the layout is built, so any code that runs later in
        /// the constructor can already use HomeFrm.instance.
        /// </summary>
        public static HomeFrm instance = null;


        /// <summary>
        /// Six bytes read from connMgr.BTAddress; all six being zero is treated as "address
        /// unknown" throughout this class. When it is rebuilt from SaveBT the byte order is
        /// reversed against the text, so for "00:11:22:33:44:55" byte 0 becomes 0x55 and byte 5
        /// becomes 0x00.
        /// </summary>
        public static byte[] btAddress;
        /// <summary>
        /// Derived from btAddrUnsecured and compared with TSSettings.LicenseKey in
        /// btnBTSearch_Click to decide whether the main form may open.
        /// </summary>
        public static string btAddrSecured;
        /// <summary>
        /// Built from btAddress by getUnSecuredBTAddress and then used as the only input to
        /// getSecuredBTAddress.
        /// </summary>
        public static string btAddrUnsecured;

        public string result;

        public string original;


        /// <summary>
        /// Created in the constructor; btnBTSearch_Click shows it modally, sets it to null
        /// afterwards, and creates a new one before the next click or reconnect.
        /// </summary>
        private MainFrm mainFrm;
        
        /// <summary>
        /// Created once in the constructor and used for the whole life of the form; its BTType
        /// decides which stack-specific branches run here.
        /// </summary>
        public BTConnMgr connMgr;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Follows the standard dispose pattern: managed components are released only when
            // called from Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout for screens taller than 640 pixels. It builds the same controls and event wiring
        /// as InitializeComponent320 and differs only in positions, sizes and the placeholder
        /// version text, which the constructor replaces later.
        /// </summary>
        private void InitializeComponent800()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblLANLEREX = new System.Windows.Forms.Label();
            this.btnMinimize = new ElroFen.Controls.ButtonWImgBg();
            this.btnAppSettings = new ElroFen.Controls.ButtonWImgBg();
            this.btnCorrCalc = new ElroFen.Controls.ButtonWImgBg();
            this.btnDLBrowser = new ElroFen.Controls.ButtonWImgBg();
            this.btnBTOnOff = new ElroFen.Controls.ButtonWImgBg();
            this.btnBTSearch = new ElroFen.Controls.ButtonWImgBg();
            // Layout stays suspended while every control is configured; ResumeLayout(false) at the
            // end resumes it without forcing an immediate layout pass.
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(0, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(238, 400);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblVersion
            // 
            this.lblVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(140)))));
            this.lblVersion.Location = new System.Drawing.Point(59, 47);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(178, 15);
            this.lblVersion.Text = "3.4.6";
            // 
            // lblLANLEREX
            // 
            this.lblLANLEREX.BackColor = System.Drawing.Color.White;
            this.lblLANLEREX.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(140)))));
            this.lblLANLEREX.Location = new System.Drawing.Point(94, 378);
            this.lblLANLEREX.Name = "lblLANLEREX";
            this.lblLANLEREX.Size = new System.Drawing.Size(134, 15);
            this.lblLANLEREX.Text = "Lanlerex Supply Ltd.";
            this.lblLANLEREX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnMinimize
            // 
            this.btnMinimize.Location = new System.Drawing.Point(195, 10);
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.Size = new System.Drawing.Size(31, 31);
            this.btnMinimize.StrImgDn = "exitWH_dn.png";
            this.btnMinimize.StrImgUp = "exitWH_up.png";
            // Despite the control's name, this button is wired to btnExit_click, which asks for
            // confirmation and ends the application.
            this.btnMinimize.Click += new System.EventHandler(this.btnExit_click);
            // 
            // btnAppSettings
            // 
            this.btnAppSettings.Location = new System.Drawing.Point(32, 214);
            this.btnAppSettings.Name = "btnAppSettings";
            this.btnAppSettings.Size = new System.Drawing.Size(194, 40);
            this.btnAppSettings.StrImgDn = "homeApp_dn.png";
            this.btnAppSettings.StrImgUp = "homeApp_up.png";
            this.btnAppSettings.Click += new System.EventHandler(this.btnAppSettings_Click);
            // 
            // btnCorrCalc
            // 
            this.btnCorrCalc.Location = new System.Drawing.Point(32, 262);
            this.btnCorrCalc.Name = "btnCorrCalc";
            this.btnCorrCalc.Size = new System.Drawing.Size(194, 40);
            this.btnCorrCalc.StrImgDn = "homeCorrCalc_dn.png";
            this.btnCorrCalc.StrImgUp = "homeCorrCalc_up.png";
            this.btnCorrCalc.Click += new System.EventHandler(this.btnCorrCalc_Click);
            // 
            // btnDLBrowser
            // 
            this.btnDLBrowser.Location = new System.Drawing.Point(32, 312);
            this.btnDLBrowser.Name = "btnDLBrowser";
            this.btnDLBrowser.Size = new System.Drawing.Size(194, 40);
            this.btnDLBrowser.StrImgDn = "homeDLBrowser_dn.png";
            this.btnDLBrowser.StrImgUp = "homeDLBrowser_up.png";
            this.btnDLBrowser.Click += new System.EventHandler(this.btnDLBrowser_Click);
            // 
            // btnBTOnOff
            // 
            this.btnBTOnOff.Location = new System.Drawing.Point(32, 88);
            this.btnBTOnOff.Name = "btnBTOnOff";
            this.btnBTOnOff.Size = new System.Drawing.Size(194, 40);
            // Initial ON images only; setbtnBTOnOffState replaces them, and sets the disabled
            // image, once the real radio state is known.
            this.btnBTOnOff.StrImgDn = "homeBTON_dn.png";
            this.btnBTOnOff.StrImgUp = "homeBTON_up.png";
            this.btnBTOnOff.Click += new System.EventHandler(this.btnBTOnOff_Click);
            // 
            // btnBTSearch
            // 
            this.btnBTSearch.Location = new System.Drawing.Point(32, 147);
            this.btnBTSearch.Name = "btnBTSearch";
            this.btnBTSearch.Size = new System.Drawing.Size(194, 40);
            // Only the search button has a disabled image set here, because setbtnBTOnOffState
            // disables it whenever btOn is false.
            this.btnBTSearch.StrImgDisabled = "homeBTSearch_dis.png";
            this.btnBTSearch.StrImgDn = "homeBTSearch_dn.png";
            this.btnBTSearch.StrImgUp = "homeBTSearch_up.png";
            this.btnBTSearch.Click += new System.EventHandler(this.btnBTSearch_Click);
            // 
            // HomeFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            // The design size is nominal; WindowState is Maximized, so the real size comes from
            // the screen, and HomeFrm_Load resizes the background picture afterwards.
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.lblLANLEREX);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.btnMinimize);
            this.Controls.Add(this.btnAppSettings);
            this.Controls.Add(this.btnCorrCalc);
            this.Controls.Add(this.btnDLBrowser);
            this.Controls.Add(this.btnBTOnOff);
            this.Controls.Add(this.btnBTSearch);
            // Added last, so the background picture sits at the bottom of the z-order and the
            // buttons and labels draw on top of it.
            this.Controls.Add(this.pictureBox1);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HomeFrm";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            // Resize re-applies the portrait hold; Load runs the stack check and the background
            // scaling after the constructor has finished.
            this.Resize += new System.EventHandler(this.HomeFrm_Resize);
            this.Load += new System.EventHandler(this.HomeFrm_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Layout for screens 640 pixels tall or less, with a 238x320 background and buttons spaced
        /// closer together than in the taller layout.
        /// </summary>
        private void InitializeComponent320()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblLANLEREX = new System.Windows.Forms.Label();
            this.btnMinimize = new ElroFen.Controls.ButtonWImgBg();
            this.btnAppSettings = new ElroFen.Controls.ButtonWImgBg();
            this.btnCorrCalc = new ElroFen.Controls.ButtonWImgBg();
            this.btnDLBrowser = new ElroFen.Controls.ButtonWImgBg();
            this.btnBTOnOff = new ElroFen.Controls.ButtonWImgBg();
            this.btnBTSearch = new ElroFen.Controls.ButtonWImgBg();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(238, 320);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblVersion
            // 
            this.lblVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(140)))));
            this.lblVersion.Location = new System.Drawing.Point(70, 50);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(159, 14);
            this.lblVersion.Text = "2.6.2";
            // 
            // lblLANLEREX
            // 
            this.lblLANLEREX.BackColor = System.Drawing.Color.White;
            this.lblLANLEREX.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(140)))));
            this.lblLANLEREX.Location = new System.Drawing.Point(103, 301);
            this.lblLANLEREX.Name = "lblLANLEREX";
            this.lblLANLEREX.Size = new System.Drawing.Size(134, 15);
            this.lblLANLEREX.Text = "Lanlerex Supply Ltd.";
            this.lblLANLEREX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnMinimize
            // 
            this.btnMinimize.Location = new System.Drawing.Point(198, 7);
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.Size = new System.Drawing.Size(31, 31);
            this.btnMinimize.StrImgDn = "exitWH_dn.png";
            this.btnMinimize.StrImgUp = "exitWH_up.png";
            this.btnMinimize.Click += new System.EventHandler(this.btnExit_click);
            // 
            // btnAppSettings
            // 
            this.btnAppSettings.Location = new System.Drawing.Point(32, 170);
            this.btnAppSettings.Name = "btnAppSettings";
            this.btnAppSettings.Size = new System.Drawing.Size(194, 40);
            this.btnAppSettings.StrImgDn = "homeApp_dn.png";
            this.btnAppSettings.StrImgUp = "homeApp_up.png";
            this.btnAppSettings.Click += new System.EventHandler(this.btnAppSettings_Click);
            // 
            // btnCorrCalc
            // 
            this.btnCorrCalc.Location = new System.Drawing.Point(32, 215);
            this.btnCorrCalc.Name = "btnCorrCalc";
            this.btnCorrCalc.Size = new System.Drawing.Size(194, 40);
            this.btnCorrCalc.StrImgDn = "homeCorrCalc_dn.png";
            this.btnCorrCalc.StrImgUp = "homeCorrCalc_up.png";
            this.btnCorrCalc.Click += new System.EventHandler(this.btnCorrCalc_Click);
            // 
            // btnDLBrowser
            // 
            this.btnDLBrowser.Location = new System.Drawing.Point(32, 260);
            this.btnDLBrowser.Name = "btnDLBrowser";
            this.btnDLBrowser.Size = new System.Drawing.Size(194, 40);
            this.btnDLBrowser.StrImgDn = "homeDLBrowser_dn.png";
            this.btnDLBrowser.StrImgUp = "homeDLBrowser_up.png";
            this.btnDLBrowser.Click += new System.EventHandler(this.btnDLBrowser_Click);
            // 
            // btnBTOnOff
            // 
            this.btnBTOnOff.Location = new System.Drawing.Point(32, 72);
            this.btnBTOnOff.Name = "btnBTOnOff";
            this.btnBTOnOff.Size = new System.Drawing.Size(194, 40);
            this.btnBTOnOff.StrImgDn = "homeBTON_dn.png";
            this.btnBTOnOff.StrImgUp = "homeBTON_up.png";
            this.btnBTOnOff.Click += new System.EventHandler(this.btnBTOnOff_Click);
            // 
            // btnBTSearch
            // 
            this.btnBTSearch.Location = new System.Drawing.Point(32, 117);
            this.btnBTSearch.Name = "btnBTSearch";
            this.btnBTSearch.Size = new System.Drawing.Size(194, 40);
            this.btnBTSearch.StrImgDisabled = "homeBTSearch_dis.png";
            this.btnBTSearch.StrImgDn = "homeBTSearch_dn.png";
            this.btnBTSearch.StrImgUp = "homeBTSearch_up.png";
            this.btnBTSearch.Click += new System.EventHandler(this.btnBTSearch_Click);
            // 
            // HomeFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.lblLANLEREX);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.btnMinimize);
            this.Controls.Add(this.btnAppSettings);
            this.Controls.Add(this.btnCorrCalc);
            this.Controls.Add(this.btnDLBrowser);
            this.Controls.Add(this.btnBTOnOff);
            this.Controls.Add(this.btnBTSearch);
            this.Controls.Add(this.pictureBox1);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HomeFrm";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Resize += new System.EventHandler(this.HomeFrm_Resize);
            this.Load += new System.EventHandler(this.HomeFrm_Load);
            this.ResumeLayout(false);

        }


        // Name: UPDATE_BUILD_NUMBER_FOR_RELEASE
        // Desc: Sets the build number and shows it in the version label.
        // 
        private void UPDATE_BUILD_NUMBER_FOR_RELEASE()
        {
            // The build number is hard-coded here and replaces whatever version text the chosen
            // layout put in lblVersion. It is read through HomeFrm.instance, which works only
            // because the constructor sets instance before calling this method.
            HomeFrm.instance.TSbuildNumber = "3.5.2";
            lblVersion.Text = "Mobile Edition " + HomeFrm.instance.TSbuildNumber;
            // A white back colour makes the label blend with the light area of the background
            // image.
            lblVersion.BackColor = Color.White;
        }


        public HomeFrm()
        {
            // The threshold is strict: a height of 640 or less, such as 320, picks the compact
            // layout, and 641 or more, such as 800, picks the tall one.
            if (Screen.PrimaryScreen.Bounds.Height < 641)
            {
                InitializeComponent320();
            }
            else
            {
                InitializeComponent800();

            }

            instance = this;
            // The resource name follows the embedded-resource convention of default namespace plus
            // folder plus file name, so renaming or moving the image changes the name this call
            // needs.
            pictureBox1.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.homeBG.png"));

            BelmeLor.Fullscreen.StartFSOnForm(this);

            connMgr = new BTConnMgr();
            mainFrm = new MainFrm();
            mainFrm.Owner = this; //this is necessary to fix a strange behavior where Mainfrm would appear on root.

            // The folder name is appended directly, so AppFolderPath is expected to end with a
            // path separator.
            BelmeLor.WheelTemplates.Init(BelmeLor.TSSettings.Instance.AppFolderPath + "Wheel Templates\\");

            // A failed init only sets btOn to false provisionally; the Widcomm and MSStack checks
            // below overwrite btOn from their own state, so a stack that reports a live radio ends
            // up on even if BT_Init returned false.
            bool b = connMgr.BT_Init();

            if (!b)
            {
                btOn = false;
            }

            // Defaults to PowerOff, so for any stack other than MSStack the search condition below
            // never passes through its MSStack clause.
            btRadioMode radioMode = btRadioMode.PowerOff;
            if (connMgr.BTType == BTConnMgr.StackType.Widcomm)
            {
                if (BTConnMgr.m_btStack == null)
                {
                    btOn = false;
                }
                else
                {
                    btOn = true;
                }
                
            }

            if (connMgr.BTType == BTConnMgr.StackType.MSStack)
            {
                // Any mode other than PowerOff counts as on. The mode is stored as an int in
                // BTState so btnBTOnOff_Click can later pick Connectable (stored value 2) or
                // Discoverable when it powers the radio back up.
                BtStackWM5.BthGetMode(out radioMode);
                btOn = !(radioMode == btRadioMode.PowerOff);

                if (btOn)
                {
                    BelmeLor.TSSettings.Instance.BTState = (int)radioMode;
                }
            }

            // Read regardless of btOn, so the address logic below runs even when the radio is off.
            btAddress = connMgr.BTAddress.ToByteArray();

            if (btAddress != null)
            {
                // At least one non-zero byte means the radio gave a real address; that address is
                // then used and also persisted to SaveBT for later starts.
                if (btAddress[0] != 0 || btAddress[1] != 0 || btAddress[2] != 0 || btAddress[3] != 0 || btAddress[4] != 0 || btAddress[5] != 0)
                {
                    btAddrUnsecured = BelmeLor.MobileUtils.getUnSecuredBTAddress(btAddress);
                    btAddrSecured = BelmeLor.MobileUtils.getSecuredBTAddress(btAddrUnsecured);

                    // The fallback branch below parses SaveBT as six colon-separated hex pairs, so
                    // this stored text must have that form to be reused.
                    BelmeLor.TSSettings.Instance.SaveBT = connMgr.BTAddress.ToString();
                }
                else
                {
                    
                    // Falls back to the saved address when the radio reports all zeros. Empty text
                    // and the all-zero text are skipped, leaving the zero address in place. Text
                    // that is not six hex pairs makes byte.Parse or the array index throw here.
                    if (BelmeLor.TSSettings.Instance.SaveBT != "" && BelmeLor.TSSettings.Instance.SaveBT != "00:00:00:00:00:00")
                    {
                        string[] BTArr;
                        BTArr = BelmeLor.TSSettings.Instance.SaveBT.Split(':');
                        btAddress[0] = byte.Parse(BTArr[5], System.Globalization.NumberStyles.HexNumber);
                        btAddress[1] = byte.Parse(BTArr[4], System.Globalization.NumberStyles.HexNumber);
                        btAddress[2] = byte.Parse(BTArr[3], System.Globalization.NumberStyles.HexNumber);
                        btAddress[3] = byte.Parse(BTArr[2], System.Globalization.NumberStyles.HexNumber);
                        btAddress[4] = byte.Parse(BTArr[1], System.Globalization.NumberStyles.HexNumber);
                        btAddress[5] = byte.Parse(BTArr[0], System.Globalization.NumberStyles.HexNumber);
                        btAddrUnsecured = BelmeLor.MobileUtils.getUnSecuredBTAddress(btAddress);
                        btAddrSecured = BelmeLor.MobileUtils.getSecuredBTAddress(btAddrUnsecured);
                    }
                }
            }
            else
            {
                if (BelmeLor.TSSettings.Instance.SaveBT != "" && BelmeLor.TSSettings.Instance.SaveBT != "00:00:00:00:00:00")
                {
                    string[] BTArr;
                    BTArr = BelmeLor.TSSettings.Instance.SaveBT.Split(':');
                    btAddress[0] = byte.Parse(BTArr[5], System.Globalization.NumberStyles.HexNumber);
                    btAddress[1] = byte.Parse(BTArr[4], System.Globalization.NumberStyles.HexNumber);
                    btAddress[2] = byte.Parse(BTArr[3], System.Globalization.NumberStyles.HexNumber);
                    btAddress[3] = byte.Parse(BTArr[2], System.Globalization.NumberStyles.HexNumber);
                    btAddress[4] = byte.Parse(BTArr[1], System.Globalization.NumberStyles.HexNumber);
                    btAddress[5] = byte.Parse(BTArr[0], System.Globalization.NumberStyles.HexNumber);

                    btAddrUnsecured = BelmeLor.MobileUtils.getUnSecuredBTAddress(btAddress);
                    btAddrSecured = BelmeLor.MobileUtils.getSecuredBTAddress(btAddrUnsecured);
                }


            }

            ScreenSecurity.loadProtectedScreenNames();

            // Runs after the address is resolved, because the method warns the user when the radio
            // is on but btAddress is still null or all zero.
            setbtnBTOnOffState();

            // && binds tighter than ||, so the search starts for MSStack only with a radio that is
            // not powered off, for Widcomm only when m_btStack exists, and for BBStack always;
            // MSStack with the radio in PowerOff starts no search.
            if (connMgr.BTType == BTConnMgr.StackType.MSStack && radioMode != btRadioMode.PowerOff || (connMgr.BTType == BTConnMgr.StackType.Widcomm && BTConnMgr.m_btStack != null || connMgr.BTType == BTConnMgr.StackType.BBStack))
            {
                connMgr.startSearch();
            }

            // Last step, because it relies on both instance and lblVersion already existing.
            UPDATE_BUILD_NUMBER_FOR_RELEASE();
        }

        private void HomeFrm_Load(object sender, EventArgs e)
        {
            // A NONE stack shows the warning and requests exit. Application.Exit returns to this
            // handler, so the scaling code below still runs before the application closes.
            if (connMgr.BTType == BTConnMgr.StackType.NONE)
            {
                DialogResult tmpBTError;

                tmpBTError = ElroFen.Controls.tsMessage.Show(this, "Your Bluetooth is turned off.  Turn bluetooth on and restart the application.", "Bluetooth.", MessageBoxButtons.OK, ElroFen.Controls.tsMessage.WarningLevel.ORANGE);
                System.Windows.Forms.Application.Exit();
            }

            int scalefactor;

            // Both screen dimensions must be at most 479 to keep factor 1; for example, a 240x320
            // screen gives a height of 455, while 480x800 gives factor 2 and a height of 910,
            // replacing the layout's height.
            if (Screen.PrimaryScreen.Bounds.Height <= 479 && Screen.PrimaryScreen.Bounds.Width <= 479)
                scalefactor = 1;
            else
                scalefactor = 2;

            pictureBox1.Height = 455 * scalefactor;
        }

        private void btnExit_click(object sender, EventArgs e)
        {
            // Nothing happens unless the user answers Yes; then any running search is stopped and
            // the stack closed before full-screen mode is released and the application exits.
            if (ElroFen.Controls.tsMessage.Show(this, "Are you sure you want to exit?", "Exit", MessageBoxButtons.YesNo, ElroFen.Controls.tsMessage.WarningLevel.ORANGE) == DialogResult.Yes)
            {
                // With a NONE stack there is nothing to stop, so only the sleeps, BT_Close and the
                // exit calls run.
                if (HomeFrm.instance.connMgr.BTType != BTConnMgr.StackType.NONE)
                {
                    if (HomeFrm.instance.connMgr.Searching)
                        HomeFrm.instance.connMgr.stopSearch();
                }
                System.Threading.Thread.Sleep(200);	// wait for stopSearch thread to complete
                connMgr.BT_Close(false);
                System.Threading.Thread.Sleep(200);
                Fullscreen.StopFSOnForm(this);
                System.Windows.Forms.Application.Exit();
            }
        }

        /// <summary>
        /// this updates the appearance and state of the BT on/off button.
        /// </summary>
        private void setbtnBTOnOffState()
        {
            //check app Bt state
            if (btOn)
            {
                // Radio on: show the ON images and allow a vehicle search.
                btnBTOnOff.StrImgUp = strONBtnImgUp;
                btnBTOnOff.StrImgDn = strONBtnImgDn;
                btnBTOnOff.StrImgDisabled = strONBtnImgDIS;
                btnBTSearch.Enabled = true;
            }
            else
            {
                // Radio off: show the OFF images and block the search button, since a search needs
                // the radio.
                btnBTOnOff.StrImgUp = strOFFBtnImgUp;
                btnBTOnOff.StrImgDn = strOFFBtnImgDn;
                btnBTOnOff.StrImgDisabled = strOFFBtnImgDIS;
                btnBTSearch.Enabled = false;
            }

            if (connMgr.BTType == BTConnMgr.StackType.Widcomm)
            {
                // Nothing in this class re-enables the button afterwards, so on Widcomm it stays
                // disabled for the life of the form.
                btnBTOnOff.Enabled = false;  //widcomm does not allow disabling and enabling btooth stack
            }


            // The image names are plain properties, so a repaint is requested to make the new
            // images appear at once.
            btnBTOnOff.Invalidate();

            if (btOn)
            {
                // Checked on every call with btOn true, including after each switch back on, so
                // the red warning can appear more than once while the address stays unknown.
                if (btAddress == null || btAddress[0] == 0 && btAddress[1] == 0 && btAddress[2] == 0 && btAddress[3] == 0 && btAddress[4] == 0 && btAddress[5] == 0)
                {
                    ElroFen.Controls.tsMessage.Show(this, "Try switching bluetooth \"Off\" and \"On\" again, otherwise reset handheld by holding power button five seconds and select \"HARD RESET\".", "BLUETOOTH ERROR", MessageBoxButtons.OK, ElroFen.Controls.tsMessage.WarningLevel.RED);
                }
            }
        }

        private void btnBTOnOff_Click(object sender, EventArgs e)
        {
            // Acts on the current btOn and inverts it only at the end; when switching off, the
            // connection manager is closed before the radio is powered down.
            if (btOn)
            {
                connMgr.BT_Close(false);
                BtStackWM5.BthSetMode(btRadioMode.PowerOff);
            }
            else
            {
                // A stored state of 2 brings the radio back as Connectable; any other stored value
                // brings it back as Discoverable and records 1. Each mode change is followed by a
                // 100 ms pause.
                if (BelmeLor.TSSettings.Instance.BTState == 2)
                {
                    BtStackWM5.BthSetMode(btRadioMode.Connectable);
                    System.Threading.Thread.Sleep(100);
                }
                else
                {
                    BtStackWM5.BthSetMode(btRadioMode.Discoverable);
                    System.Threading.Thread.Sleep(100);
                    BelmeLor.TSSettings.Instance.BTState = 1;
                }

                // Only the MSStack path re-initialises the stack and restarts the search; with
                // other stacks only the radio mode changes before btOn is inverted.
                if (connMgr.BTType == BTConnMgr.StackType.MSStack)
                {
                    connMgr.BT_Init();  //reinit the btstack
                    System.Threading.Thread.Sleep(100);

                    // If the address was unknown at start-up, it is read again from the primary
                    // radio now that the radio is powered, and both derived strings are rebuilt
                    // from it.
                    if (btAddress != null && btAddress[0] == 0 && btAddress[1] == 0 && btAddress[2] == 0 && btAddress[3] == 0 && btAddress[4] == 0 && btAddress[5] == 0)
                    {
                        BluetoothRadio aBluetoothRadio = BluetoothRadio.PrimaryRadio;
                        btAddress = aBluetoothRadio.LocalAddress.ToByteArray();
                        btAddrUnsecured = BelmeLor.MobileUtils.getUnSecuredBTAddress(btAddress);
                        btAddrSecured = BelmeLor.MobileUtils.getSecuredBTAddress(btAddrUnsecured);
                    }

                    HomeFrm.instance.connMgr.startSearch();
                    System.Threading.Thread.Sleep(100);
                }
            }

            // Inverted unconditionally after the radio calls, then the button images, the search
            // button and the address warning are refreshed from the new value.
            btOn = !btOn;
            setbtnBTOnOffState();
        }

        private void btnBTSearch_Click(object sender, EventArgs e)
        {
            BtDevice retryDevice = null;

            // Set before every dialog this form opens, including the reconnect path inside the
            // Retry case below.
            Fullscreen.openingNewForm = true;  //this is added for test purpose
			
			// With enforcement on, an all-zero address only shows an error and does not stop the
			// flow. A mismatch between btAddrSecured and the stored licence key opens the licence
			// form modally, and the check after it is repeated so that a key entered there lets
			// the main form open.
			if (BelmeLor.MobileUtils.enforceSecurity)
			{            
				if (btAddress[0] == 0 && btAddress[1] == 0 && btAddress[2] == 0 && btAddress[3] == 0 && btAddress[4] == 0 && btAddress[5] == 0)
				{
				    MessageBox.Show("Error with licence confirmation.  Email BelmeLor support");
				}

                if (btAddrSecured != BelmeLor.TSSettings.Instance.LicenseKey)
                {
                    LicenseFrm aLicenseFrm = new LicenseFrm();
                    aLicenseFrm.ShowDialog(this);
                }
            }

            
            if (!BelmeLor.MobileUtils.enforceSecurity || btAddrSecured == BelmeLor.TSSettings.Instance.LicenseKey)
            {
                // mainFrm is null only if no new form was prepared after the last dialog; in that
                // case a new one is created and a search is started, since only the constructor
                // and the Cancel path start one otherwise.
                if (mainFrm == null)
                {
                    mainFrm = new MainFrm();
                    HomeFrm.instance.connMgr.startSearch();
                }
                // Blocks until the main form closes. Its DialogResult chooses the follow-up below;
                // the device list is cleared and the form reference dropped so each opening starts
                // fresh.
                DialogResult aResult = mainFrm.ShowDialog(this);
                connMgr.btDeviceList.Clear();
                mainFrm = null;
                this.WindowState = FormWindowState.Maximized;
                this.Activate();

                switch (aResult)
                {
                    // A normal finish (OK or Ignore) disconnects, clears ConnectedDev and pauses
                    // 500 ms before returning to the home screen.
                    case DialogResult.OK:
                    case DialogResult.Ignore:
                        connMgr.BT_Disconnect();
                        connMgr.ConnectedDev = null;
                        System.Threading.Thread.Sleep(500);

                        break;
                    // The connected device is kept across the new MainFrm so it can reload that
                    // device; the recursive call finds mainFrm set, skips creating another and
                    // shows it at once, so each accepted retry adds one level of nesting.
                    case DialogResult.Retry:

                        retryDevice = HomeFrm.instance.connMgr.ConnectedDev;

                        if (ElroFen.Controls.tsMessage.Show(this, "Connection error.  Attempt to Reconnect?", "Reconnect?", MessageBoxButtons.YesNo, ElroFen.Controls.tsMessage.WarningLevel.ORANGE) == DialogResult.Yes)
                        {
                            mainFrm = new MainFrm();
                            Fullscreen.openingNewForm = true;
                            HomeFrm.instance.connMgr.ConnectedDev = retryDevice;

                            mainFrm.reloading = true;
                            btnBTSearch_Click(sender, e);
                        }

                        break;
                    // A failed search switches the radio off if it is on and tells the user to
                    // restart it by hand; the sender passed to btnBTOnOff_Click is not used by
                    // that handler.
                    case DialogResult.Abort:
                        if (btOn)
                        {
                            btnBTOnOff_Click(this, EventArgs.Empty);
                        }
                        ElroFen.Controls.tsMessage.Show(this, "Vehicle search failed. Hit \"Bluetooth: Off\" to restart bluetooth wireless, and \"Vehicle Search\" to resume searching.", "Bluetooth Failed", ElroFen.Controls.tsMessage.WarningLevel.ORANGE);
                        break;

                    // Cycles the radio: if on it is switched off, and after 300 ms it is switched
                    // on again whenever it is off, so starting from on gives on, off, on. A fresh
                    // MainFrm is prepared and a search started, so the next click shows it
                    // directly.
                    case DialogResult.Cancel:

                        if (btOn)
                        {
                            btnBTOnOff_Click(btnBTOnOff, EventArgs.Empty);
                        }

                        System.Threading.Thread.Sleep(300);

                        if (!btOn)
                        {
                            btnBTOnOff_Click(btnBTOnOff, EventArgs.Empty);
                        }

                        System.Threading.Thread.Sleep(300);


                        mainFrm = new MainFrm();
                        mainFrm.reloading = false;
                        HomeFrm.instance.connMgr.startSearch();

                        break;
                    default:
                        break;
                }
            }
        }

        private void btnAppSettings_Click(object sender, EventArgs e)
        {
            // A new settings dialog is created on each click and shown modally.
            ElroFen.Dialogs.HomeSettingsFrm_ProgramSettings aHomeSettings = new ElroFen.Dialogs.HomeSettingsFrm_ProgramSettings();

            Fullscreen.openingNewForm = true;  //this is added for test purpose
            aHomeSettings.ShowDialog(this);

            // A Retry from the settings dialog is passed on as this form's own DialogResult.
            if (aHomeSettings.DialogResult == DialogResult.Retry)
            {
                this.DialogResult = DialogResult.Retry;
                return;
            }
        }

        private void btnCorrCalc_Click(object sender, EventArgs e)
        {
            ElroFen.Dialogs.CorrelationCalculator aDlg = new ElroFen.Dialogs.CorrelationCalculator();
            Fullscreen.openingNewForm = true;  //this is added for test purpose
            // Retry is the calculator's confirmed Exit; the application ends here, in this
            // form's own loop.
            if (aDlg.ShowDialog(this) == DialogResult.Retry)
                System.Windows.Forms.Application.Exit();
        }

        private void btnDLBrowser_Click(object sender, EventArgs e)
        {
            Fullscreen.openingNewForm = true;  //this is added for test purpose
            // A new datalog browser is created on each click; its result is not used.
            DatalogBrowser tmpDLBrowser = new DatalogBrowser();
            tmpDLBrowser.ShowDialog(this);
        }

        private void HomeFrm_Resize(object sender, EventArgs e)
        {
            // The rotation hold is applied again on every resize, so any size change is followed
            // by portrait.
            MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
        }
    }
}
