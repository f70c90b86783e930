/*
 * Runs the main screen for one connected unit. After the device chooser closes, a one-shot timer
 * starts a background thread that opens the Bluetooth link, and status reports come back to the UI
 * thread through OnStatusEvent into doOnStatusEvent. A completed connection reads the unit's
 * settings into the shared static m_unitProps, writes the PIN and any pending saveProps, then
 * enables the tabs and calls populateFields. populateFields fills the info labels, saves a renamed
 * device, matches a wheel template and reads live tire data. Failures are counted in the static
 * failedReconnects against failedReconnLimit, and once the limit is reached the user is asked
 * before more attempts. A single progress form covers each connection phase and can cancel it, and
 * OnPaint keeps the controls' enabled state in step with the link.
 */
#region

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using InTheHand.Net;
using Microsoft.WindowsCE.Forms;
using BelmeLor;
using static BelmeLor.Connection;
using BelmeLor.Controls;
using BelmeLor.Util;
using ElroFen.Controls;
using ButtonWImgBg = ElroFen.Controls.ButtonWImgBg;
using wheelControl = BelmeLor.Controls.wheelControl;
using Timer = System.Windows.Forms.Timer;

#endregion

namespace ElroFen
{
    /// <summary>
    /// Signature of the status callback. The constructor wraps doOnStatusEvent in one so that
    /// Invoke can run it on the UI thread.
    /// </summary>
    public delegate void StatusEventHandler(eBTCONN_STATUS status);

    public partial class MainFrm : TSForm
    {
        #region Constants & Enums

        /// <summary>
        /// Phase the form is in. btConnect records it and picks the progress text from it; only the
        /// two connecting phases get a message.
        /// </summary>
        public enum CONNECTION_STATUS
        {
            CONNECTING,
            RECONNECTING,
            CONNECTED,
            DISCONNECTED
        }

        public enum showTab { NONE, PT_PANEL, INFO_PANEL, DL_PANEL, TOOLS_PANEL }

        /// <summary>
        /// Connection attempts btConnectThread makes before it stops retrying and the user is
        /// asked. It is compared with failedReconnects using &gt;=, so a count of 3 means the limit
        /// is reached.
        /// </summary>
        private const int failedReconnLimit = 3;

        #endregion

        #region Fields

        /// <summary>
        /// Estimated unit clock, computed in populateFields as the last RTC value read from the
        /// unit plus the time elapsed since that reading was stamped.
        /// </summary>
        private static DateTime unitTime;

        public static BTChooser btChooser;

        public bool reloading = false;
        /// <summary>
        /// Uses the same 641-pixel height threshold the constructor uses to choose between the two
        /// layouts.
        /// </summary>
        public static bool is800Res = Screen.PrimaryScreen.Bounds.Height >= 641;
        // The settings start locked; a correct password (MainFrm.SettingsAndTabs.cs) or a change of the security
        // settings unlocks them.
        public static bool isLockEnabled, isLocked = true;
        /// <summary>
        /// Consecutive failed connection attempts, shared across instances. It is reset to zero on
        /// cancel and before each user-approved retry.
        /// </summary>
        public static int failedReconnects;
        /// <summary>
        /// Written to the unit after the first settings read whenever it is above zero. It is also
        /// passed to the settings reload that follows a commit of pending settings.
        /// </summary>
        public static uint PIN;
        private bool CONN_FAIL;
        private int atmoOriginal;
        private static DateTime codeClockNow;

        private static ArrayList m_packetList;
        /// <summary>
        /// Cleared at the end of each status event handled here. While set, lost or failed
        /// connections show an error message box.
        /// </summary>
        private bool m_verboseStatus;
        public static UnitProperties m_unitProps;

        /// <summary>
        /// Settings waiting to be written to the unit. On the next completed connection they
        /// replace m_unitProps and are committed, and they are cleared only if the commit succeeds.
        /// </summary>
        public static UnitProperties saveProps;
        public static UnitProperties nuProps;

        private static ArrayList m_filterList;
        private readonly Timer clockUpdateOnMinutes;
        private wheelControl wheelControl1;
        private int[] alertLevels;
        private DataLogManager dlMgr;
        private bool shown;
        public static ImageList animImgsLg;
        public static IntPtr mainHandle;
        public static Form instance;
        private DataLogFile dlf;
        private DataLogCore dlc;
        private Sound L2Alert;
        private TimeSpan timeSinceSync;
        private IPAQProgressForm loadingPF;
        private Timer tmrAfterLoad;
        private Timer tmrAnimateLoading;
        public CONNECTION_STATUS conn_Status;
        private GPData gpData = new GPData();
        private readonly Font tireText = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular);
        private readonly Font tireTextSm = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
        private readonly Font tireTextLg = new Font(FontFamily.GenericSansSerif, 13, FontStyle.Regular);
        private Font tireTxInUse;
        public static PictureBox pictureBox5;

        private string valueText = "";
        private string valueUnits = "";

        private SolidBrush brsGray;
        private SolidBrush brsW;
        private SolidBrush brsO;
        private SolidBrush brsR;
        private SolidBrush brsGreen;
        private SolidBrush brsB;

        private Color lGreen;
        private Color lOrange;
        private Color lRed;
        private Color lGray;

        private Pen pB;
        private Pen pG;
        private Point origLBLALPress;
        private Point origLBLCold;
        private Point origLBLPress;
        private bool initBrushes = false;
        private bool doneResize = false;

        /// <summary>
        /// Scale factor handed to the wheel control, computed in OnPaint from the bottom bar width.
        /// A value of 1 means the base 240-wide layout.
        /// </summary>
        private int resizeConstant = 1;

        public static WHTemplate wht;

        private wheelControl.RTDViewingState RTDViewingState = wheelControl.RTDViewingState.Pressure;

        private int loadingAnimIDX;
        private bool loadedSuccessfully;

        /// <summary>
        /// Delegate wrapping doOnStatusEvent, passed to Invoke so that status reports from worker
        /// threads run on the UI thread.
        /// </summary>
        private readonly StatusEventHandler iOnStatusEvent;
        private int secondCount;
        private bool isInfoShown;
        private bool firstPTClick = true;

        private int wIDXselected = -1;
        /// <summary>
        /// While true, populateFields also sets the lock state, saves the device name, matches the
        /// template and reads live data. It is cleared once live data has been read and the wheel
        /// control placed.
        /// </summary>
        private bool returning = true;

        private IContainer components;
        private Timer wheelTimer;
        private ButtonsMainFrm buttons;
        private Label label2;
        private Panel PT_Container;
        private Panel ptPanel;
        private Panel whControlPanel;
        private Panel dlPanel;
        private Panel infoPanel;
        private Panel innerInfoPanel;
        private Label lblAuxModule;
        private Label lblSerial;
        private Label label3;
        private Label lblClock;
        private Label lblDLLastSync;
        private Label label8;
        private ButtonWImgBg btnDLSync;
        private Label lblDLEnd;
        private Label label10;
        private Label lblDLStart;
        private Label label14;
        private Label label16;
        private Label lblRTDSensorID;
        private Label lblRTDTx;
        private Label lblRTDCold;
        private Label lblRTDTemp;
        private Label lblRTDPress;
        private PictureBox picCold;
        private Label lblRTDALTemp;
        private Label lblRTDALPress;
        private ButtonWImgBg tabDL;
        private ButtonWImgBg tabPT;
        private ButtonWImgBg tabInfo;
        private Label lblRTDALOthers;
        private Label lblRTDAge;
        private PictureBox picTemp;
        private PictureBox picPres;
        private Label label1;
        private Label label7;
        private Label label5;
        private Label lblFirmware;
        private Label label4;
        private Panel panel3;
        private ButtonWImgBg btnDLViewer;
        private Label label9;
        private Label lblHardware;
        private Label label11;
        private ButtonWImgBg tabTools;
        private ButtonWImgBg btnSensorTracker;
        private Label label22;
        private ButtonWImgBg btnSaveSettings;
        private ButtonWImgBg btnLoadSettings;
        private Panel toolsPanel;
        private Label lblName;
        private Panel Tools_Container;
        private Panel Info_Container;
        private Panel DL_Container;
        private ButtonWImgBg btnMaintMode;
        private Label lblInternal;
        private Label iNetStatusLabel;
        private Label label12;
        private RSSICtrl iGSMRSSI;
        private Panel pnlTiming;

        #endregion

        #region Custom Code

        public MainFrm()
        {
            // Both statics are set before layout so other code can reach this form and its native
            // window. Reading Handle creates the window if it does not exist yet.
            instance = this;
            mainHandle = Handle;

            // Screens under 641 pixels tall get the small layout; this is the same test as
            // is800Res.
            if (Screen.PrimaryScreen.Bounds.Height < 641)
                InitializeComponent320();
            else
                InitializeComponent800();

            // The four tab containers are stacked at one position, so switching tabs only has to
            // change which one is visible.
            DL_Container.Location = PT_Container.Location;
            Tools_Container.Location = PT_Container.Location;
            Info_Container.Location = PT_Container.Location;

            // Recorded after layout, so these positions belong to whichever layout was chosen
            // above.
            origLBLALPress = lblRTDALPress.Location;
            origLBLCold = lblRTDCold.Location;
            origLBLPress = lblRTDPress.Location;

            // Three tab buttons start in toggle state 1; the Tools tab keeps its default.
            tabDL.toggleState = tabInfo.toggleState = tabPT.toggleState = 1;

            m_packetList = new ArrayList();
            // Fires once a minute. It is enabled only after a connection completes and settings
            // are loaded.
            clockUpdateOnMinutes = new Timer {Interval = 60000};
            clockUpdateOnMinutes.Tick += clockUpdateOnMinutes_Tick;
            m_filterList = new ArrayList();

            WHCtlRestore();

            // From here on, status reports from the shared connection manager arrive in
            // OnStatusEvent. HomeFrm.instance must already exist when this form is built.
            HomeFrm.instance.connMgr.m_ConnStatusHdlr = OnStatusEvent;
            iOnStatusEvent = doOnStatusEvent;

            btChooser = new BTChooser();
        }

        public static void showUploading()
        {
            pictureBox5.Visible = true;
        }

        public static void hideUploading()
        {
            pictureBox5.Visible = false;
        }

        /// <summary>
        /// Creates the single progress form on the first call and starts its 500 ms animation
        /// timer. Later calls only change the text of the form already showing, so
        /// tmrAfterLoad_Tick followed by btConnect share one form. Callers check DialogResult on
        /// the returned form to detect a cancel.
        /// </summary>
        public IPAQProgressForm ShowLoadingMessage(string message)
        {
            if (loadingPF == null)
            {
                loadingPF = new IPAQProgressForm(message, new[] {message});
                loadingPF.Closing += loadingPF_Closing;
                loadingPF.showLoadingMessage();

                tmrAnimateLoading = new Timer();
                tmrAnimateLoading.Interval = 500;
                tmrAnimateLoading.Tick += tmrAnimateLoading_Tick;
                tmrAnimateLoading.Enabled = true;
            }
            else
            {
                loadingPF.changeLoadingMessage(message);
            }
            return loadingPF;
        }

        /// <summary>
        /// The timer is stopped before the form is released, so no tick reaches advanceProgress
        /// after loadingPF is cleared. When no form is showing, the call does nothing.
        /// </summary>
        public void stopLoadingMessage()
        {
            if (loadingPF != null)
            {
                tmrAnimateLoading.Enabled = false;
                loadingPF.stopLoadingMessage();
                loadingPF = null;
            }
        }

        private void tmrAnimateLoading_Tick(object sender, EventArgs e)
        {
            advanceProgress();
        }

        /// <summary>
        /// Steps the animation index through 0 to 8 and wraps, so 8 becomes 0, then fills and
        /// finishes the item with that index. Nothing is updated once the progress form reports
        /// itself disposed.
        /// </summary>
        public void advanceProgress()
        {
            if (!loadingPF.iDisposed)
            {
                loadingAnimIDX = (loadingAnimIDX + 1)%9;

                loadingPF.ProgressControl.UpdateItem(loadingAnimIDX.ToString(), 100);
                loadingPF.ProgressControl.FinishItem(loadingAnimIDX.ToString(), true, "");
            }
        }

        /// <summary>
        /// Cancelling the progress form marks any loaded settings as failed and sets this form's
        /// result to Cancel as well.
        /// </summary>
        private void loadingPF_Closing(object sender, CancelEventArgs e)
        {
            if (loadingPF.DialogResult == DialogResult.Cancel)
            {
                if (m_unitProps != null)
                    m_unitProps.loadSuccess = false;

                DialogResult = DialogResult.Cancel;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The chooser runs only on a fresh open, not when reloading. Abort sets the result but
        /// still falls through and starts the connection timer. Cancel returns at once, so no timer
        /// is created. Any other result continues normally.
        /// </summary>
        private void MainFrm_Load(object sender, EventArgs e)
        {
            Thread.Sleep(100);
            // The alert sound is read from a resource embedded in this assembly under its
            // namespace-qualified name.
            L2Alert = new Sound(
                Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.Windows_XP_Hardware_Fail.wav"));
            if (!reloading)
            {
                var tmpDiag = btChooser.ShowDialog(this);
                switch (tmpDiag)
                {
                    case DialogResult.Abort:

                        DialogResult = DialogResult.Abort;
                        break;

                    case DialogResult.Cancel:

                        DialogResult = DialogResult.Cancel;
                        return;
                }
            }

            // A device search still running is stopped before any connection is attempted.
            if (HomeFrm.instance.connMgr.Searching)
                HomeFrm.instance.connMgr.stopSearch();

            // A 200 ms timer defers the connection until after Load returns, so it starts from the
            // message loop.
            tmrAfterLoad = new Timer();
            tmrAfterLoad.Interval = 200;
            tmrAfterLoad.Tick += tmrAfterLoad_Tick;
            tmrAfterLoad.Enabled = true;
        }

        /// <summary>
        /// Acts only when the chooser left a connected device. In every case the timer disables and
        /// disposes itself, so it fires once.
        /// </summary>
        private void tmrAfterLoad_Tick(object sender, EventArgs e)
        {
            if (HomeFrm.instance.connMgr.ConnectedDev != null)
            {
                // Creates the progress form. btConnect below calls ShowLoadingMessage again and
                // only changes its text.
                var btDiag = ShowLoadingMessage("Attempting Connection");
                if (btDiag.DialogResult != DialogResult.Cancel)
                {
                    if (!reloading && btChooser.returnDevName != "")
                    {
                        // A single ampersand in a label marks a mnemonic, so each one is doubled
                        // to display literally.
                        lblName.Text = btChooser.returnDevName.Replace("&", "&&");
                    }

                    btConnect(CONNECTION_STATUS.CONNECTING);
                }
                else
                {
                    // Cancelled before the attempt: the connection manager is told to stop, the
                    // counter is cleared, and the form's result becomes Cancel unless it already
                    // is.
                    BTConnMgr.CancelConnection = true;
                    failedReconnects = 0;
                    if (DialogResult != DialogResult.Cancel)
                        DialogResult = DialogResult.Cancel;
                }
            }
            tmrAfterLoad.Enabled = false;
            tmrAfterLoad.Dispose();
        }

        /// <summary>
        /// Records the phase and shows or retitles the progress form. It then runs the blocking
        /// connect on a new thread so the UI thread is not held. A cancel already set on the
        /// progress form stops the connection and closes this form instead.
        /// </summary>
        private void btConnect(CONNECTION_STATUS cStatus)
        {
            conn_Status = cStatus;

            // CONNECTED and DISCONNECTED leave the text empty.
            string msgText = "";
            switch (cStatus)
            {
                case CONNECTION_STATUS.CONNECTING:
                    msgText = "Attempting Connection...";
                    break;
                case CONNECTION_STATUS.RECONNECTING:
                    msgText = "Attempting Re-Connection...";
                    break;
            }

            var btDiag = ShowLoadingMessage(msgText);

            if (btDiag.DialogResult != DialogResult.Cancel)
            {
                var conn = new Thread(btConnectThread);
                conn.Start();
            }
            else
            {
                BTConnMgr.CancelConnection = true;
                failedReconnects = 0;

                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Runs off the UI thread and retries by calling itself. Each failed BT_Connect at 115200
        /// adds one to failedReconnects and waits 50 ms. Starting from 0 this gives three attempts,
        /// and the fourth call finds the count at the limit and posts BT_CONNECTION_FAILED. After a
        /// user-approved retry the count starts at 1, so only two attempts are made. A successful
        /// connect does nothing more here. A cancelled one clears the count and sets CONN_FAIL
        /// without posting a status.
        /// </summary>
        private void btConnectThread()
        {
            if (HomeFrm.instance.connMgr.ConnectedDev != null)
            {
                if (failedReconnects < failedReconnLimit)
                {
                    if (!HomeFrm.instance.connMgr.BT_Connect(HomeFrm.instance.connMgr.ConnectedDev, 115200))
                    {
                        if (!BTConnMgr.CancelConnection)
                        {
                            if (DialogResult != DialogResult.Cancel)
                            {
                                failedReconnects++;
                                Thread.Sleep(50);
                                btConnectThread();
                            }
                        }
                        else
                        {
                            BTConnMgr.CancelConnection = true;
                            failedReconnects = 0;
                            CONN_FAIL = true;
                        }
                    }
                }
                else
                {
                    // Invoke blocks this worker thread until doOnStatusEvent has finished on the
                    // UI thread.
                    Invoke(iOnStatusEvent, eBTCONN_STATUS.BT_CONNECTION_FAILED);
                }
            }
        }

        /// <summary>
        /// Called by the connection manager, possibly from another thread. It passes the status
        /// synchronously to the UI thread.
        /// </summary>
        public void OnStatusEvent(eBTCONN_STATUS status)
        {
            Invoke(iOnStatusEvent, status);
        }

        /// <summary>
        /// Dispatches a status on the UI thread. After any case, it checks the loaded protocol
        /// version and clears m_verboseStatus.
        /// </summary>
        public void doOnStatusEvent(eBTCONN_STATUS status)
        {
            switch (status)
            {
                case eBTCONN_STATUS.BT_CONNECTION_LOST:

                    // A lost link prompts only once the failure count has reached the limit. On
                    // Yes the count ends at 1 before btConnect, which leaves two attempts before
                    // the next prompt.
                    if (failedReconnects >= failedReconnLimit)
                    {
                        if (tsMessage.Show(this, "Bluetooth connection lost.  Attempt to reconnect?", "Reconnect?",
                            MessageBoxButtons.YesNo, tsMessage.WarningLevel.BLUE) == DialogResult.Yes)
                        {
                            failedReconnects = 0;
                            conn_Status = CONNECTION_STATUS.RECONNECTING;

                            failedReconnects++;
                            btConnect(conn_Status);
                        }
                    }
                    else
                    {
                        if (m_verboseStatus)
                        {
                            tsMessage.Show(this, "Bluetooth connection lost", "Error", MessageBoxButtons.OK,
                                tsMessage.WarningLevel.ORANGE);
                        }
                    }
                    break;

                case eBTCONN_STATUS.BT_CONNECTION_COMPLETE:
                    // Nothing happens unless the manager reports a connection and the link exists
                    // and is open.
                    if (HomeFrm.instance.connMgr.BT_IsConnected() && HomeFrm.instance.connMgr.link != null &&
                        HomeFrm.instance.connMgr.link.State == ComState.OPEN)
                    {
                        // Clears an earlier cancel so it cannot stop later attempts.
                        BTConnMgr.CancelConnection = false;
                        btChooser.firmwareRestart = false;

                        if (HomeFrm.instance.connMgr.ConnectedDev.DeviceName != null)
                        {
                            // The name is stored with "&" escaped as "&amp;", and the known
                            // prefixes are stripped. The two longer prefixes must be removed
                            // before the bare one. Otherwise "X_GII_Truck" would become
                            // "GII_Truck" instead of "Truck".
                            HomeFrm.instance.connMgr.addConnectedDeviceToXML(
                                HomeFrm.instance.connMgr.ConnectedDev.DeviceName.Replace("&&", "&amp;")
                                    .Replace("LANLEREX_GIV_", "")
                                    .Replace("LANLEREX_GII_", "")
                                    .Replace("LANLEREX_", ""), HomeFrm.instance.connMgr.ConnectedDev.DeviceAddr);
                        }

                        bool successFulProp = false;
                        string m_errorMsg;
                        if (m_unitProps == null)
                        {
                            m_unitProps = new UnitProperties();
                        }

                        // This first read takes every settings section, with a zero PIN. The
                        // screens and the wheel display all work from it.
                        successFulProp =
                            m_unitProps.LoadProps(this, true, HomeFrm.instance.connMgr.link,
                                UnitProperties.PropertyMask.ALL_SETTINGS,
                                0, out m_errorMsg);

                        if (successFulProp)
                        {
                            // The PIN is written only when positive. Only changed general
                            // settings are committed, which here is the PIN alone.
                            if (PIN > 0)
                            {
                                m_unitProps.Pin.Value = (ushort)PIN;
                                m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link,
                                    UnitProperties.PropertyMask.GENERAL_SETTINGS | UnitProperties.PropertyMask.CHANGED_ONLY, out m_errorMsg);
                            }
                        }
                        if (successFulProp)
                        {
                            stopLoadingMessage();

                            // Pending settings are swapped in and written in full. On success they
                            // are dropped and the unit is read again with the PIN. On failure the
                            // freshly loaded settings are put back, the form shows Disconnected
                            // and reconnect() is called, and the break skips enabling the UI.
                            if (saveProps != null)
                            {
                                bool commitSuccess = false;
                                UnitProperties loadedProps = m_unitProps;
                                m_unitProps = saveProps;

                                commitSuccess =
                                    m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link,
                                        UnitProperties.PropertyMask.ALL_SETTINGS, out m_errorMsg);

                                if (commitSuccess)
                                {
                                    saveProps = null;

                                    successFulProp = m_unitProps.LoadProps(this, true, HomeFrm.instance.connMgr.link,
                                        UnitProperties.PropertyMask.ALL_SETTINGS, PIN, out m_errorMsg);
                                }

                                if (!commitSuccess)
                                {
                                    m_unitProps = loadedProps;
                                    lblName.Text = "Disconnected";
                                    reconnect();
                                    break;
                                }
                            }

                            // Set here, but cleared again at the end of this same call.
                            m_verboseStatus = true;

                            // With settings loaded, every tab and settings button is enabled and
                            // the tire panel is shown before the fields are filled.
                            buttons.setEnabled = tabInfo.Enabled = tabPT.Enabled = tabDL.Enabled = tabTools.Enabled = true;
                            btnLoadSettings.Enabled = btnSaveSettings.Enabled = btnSensorTracker.Enabled = btnMaintMode.Enabled = true;
                            tabSwitch(showTab.PT_PANEL);

                            if (wheelControl1 != null)
                                wheelControl1.RTDViewing = wheelControl.RTDViewingState.Pressure;

                            // The minute clock and the wheel timer start only now, once
                            // m_unitProps holds the unit's settings.
                            shown = true;
                            clockUpdateOnMinutes.Enabled = true;
                            wheelTimer.Enabled = true;

                            populateFields();

                            conn_Status = CONNECTION_STATUS.CONNECTED;
                        }
                        else
                        {
                            // A failed load after a cancel disconnects and sets the result to
                            // Cancel. Any other failure shows Disconnected and calls reconnect().
                            if (BTConnMgr.CancelConnection)
                            {
                                failedReconnects = 0;
                                HomeFrm.instance.connMgr.BT_Disconnect();
                                DialogResult = DialogResult.Cancel;
                                break;
                            }
                            lblName.Text = "Disconnected";
                            reconnect();
                        }
                    }
                    break;

                case eBTCONN_STATUS.BT_CONNECTION_FAILED:

                    // The prompt appears only when the count has reached the limit and no cancel
                    // is pending. Yes restarts with the count at 1. No cancels the connection and
                    // sets the result to Cancel. Any other result leaves the state as it is.
                    if (failedReconnects >= failedReconnLimit && !BTConnMgr.CancelConnection)
                    {
                        DialogResult drTmp;
                        if (
                            (drTmp = tsMessage.Show(this,
                                "Several connection attempts have been made.  The unit is likely out of range.  Attempt to reconnect?",
                                "Reconnect?", MessageBoxButtons.YesNo, tsMessage.WarningLevel.BLUE)) == DialogResult.Yes)
                        {
                            failedReconnects = 0;
                            conn_Status = CONNECTION_STATUS.RECONNECTING;

                            failedReconnects++;
                            btConnect(conn_Status);
                            break;
                        }
                        if (drTmp == DialogResult.No)
                        {
                            BTConnMgr.CancelConnection = true;
                            failedReconnects = 0;
                            DialogResult = DialogResult.Cancel;
                        }
                    }
                    else
                    {
                        // Below the limit, an error box appears only while m_verboseStatus is set.
                        if (m_verboseStatus)
                        {
                            tsMessage.Show(this, "Failed to connect", "Error", MessageBoxButtons.OK,
                                tsMessage.WarningLevel.BLUE);
                            if (!shown)
                            {
                                shown = true;
                            }
                        }
                    }
                    break;
            }

            // Checked after every status event: a protocol value from 1 to 8191 drops the link and
            // shows the unsupported-firmware warning. A value of 0 skips the check.
            if ((m_unitProps != null) && (m_unitProps.Protocol.Value > 0) && (m_unitProps.Protocol.Value < 8192))
            {
                HomeFrm.instance.connMgr.BT_Disconnect();
                tsMessage.Show(this,
                    "Unsupported firmware on BelmeLor unit.  Please update with PC using a USB cable.  Unit has disconnected.",
                    "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
            }

            m_verboseStatus = false;
        }

        /// <summary>
        /// Fills the info panel from m_unitProps. While returning is set, it also does the one-time
        /// setup after a connection; any missing data sends the form back to reconnecting.
        /// </summary>
        private void populateFields()
        {
            codeClockNow = DateTime.Now.ToUniversalTime();

            // The time elapsed since RTCstamp is added to the RTC value read then. For example, an
            // RTC reading of 10:00:00 stamped 30 seconds ago gives 10:00:30.
            TimeSpan tmpTime = codeClockNow - m_unitProps.RTCstamp.Value.ToUniversalTime();
            unitTime = m_unitProps.RTC.Value.ToLocalTime() + tmpTime;

            // Fields are filled only when a device is connected and template data was read.
            // Otherwise the form shows Disconnected and reconnects.
            if (HomeFrm.instance.connMgr.ConnectedDev != null && m_unitProps != null &&
                m_unitProps.TemplateIndex != null)
            {
                btnDLSync.Enabled = btnDLViewer.Enabled = true;

                //Remove GII String is necessary
                m_unitProps.Name.Value = m_unitProps.Name.Value
                    .Replace("LANLEREX_GIV_", "")
                    .Replace("LANLEREX_GII_", "")
                    .Replace("LANLEREX_", "");
                // These two steps make the ampersands consistent for a label. Both A&B and A&&B
                // end up as A&&B, which displays as A&B.
                m_unitProps.Name.Value = m_unitProps.Name.Value.Replace("&&", "&");
                m_unitProps.Name.Value = m_unitProps.Name.Value.Replace("&", "&&");
                lblName.Text = m_unitProps.Name.Value;

                lblClock.Text = unitTime.ToShortTimeString() + "  " + unitTime.ToShortDateString();
                // The serial is shown as eight hex digits, so 255 becomes 000000FF.
                lblSerial.Text = m_unitProps.UnitID.Value.ToString("X8");
                // Values other than 0 to 3 leave the label's previous text in place.
                if (m_unitProps.AuxModule.Value == 0)
                {
                    lblAuxModule.Text = "None";
                }
                else if (m_unitProps.AuxModule.Value == 1)
                {
                    lblAuxModule.Text = "RS232";
                }
                else if (m_unitProps.AuxModule.Value == 2)
                {
                    lblAuxModule.Text = "Cellular";
                }
                else if (m_unitProps.AuxModule.Value == 3)
                {
                    lblAuxModule.Text = "Ethernet";
                }

                lblFirmware.Text = m_unitProps.Firmware.Value.ToString();
                lblHardware.Text = m_unitProps.Hardware.Value.ToString();

                // The atmospheric value is captured when compensation is real-time only, or when
                // both modes are supported and automatic compensation is on.
                if (m_unitProps.AtmoCompSupport.Value == (int)UnitProperties.ATMO_COMP_SUPPORT.ATMO_COMP_REALTIME_ONLY ||
                    (m_unitProps.AtmoCompSupport.Value == (int)UnitProperties.ATMO_COMP_SUPPORT.ATMO_COMP_STATIC_AND_REALTIME && m_unitProps.AtmoCompAuto.Value))
                {
                    atmoOriginal = m_unitProps.Atmosphere.Value;
                }


                if (returning)
                {
                    // The lock applies only when screen passwords are enabled and the
                    // all-vehicle-settings screen is protected. Otherwise the button shows
                    // unlocked whatever isLocked holds.
                    if (BelmeLor.TSSettings.Instance.screenPassEnabled)
                    {
                        if (ScreenSecurity.isProtected(ScreenSecurity.Screens.VEHICLE_SETTINGS_ALL))
                        {
                            isLockEnabled = true;
                            buttons.setSettingsLockFileString(isLockEnabled, isLocked);
                        }
                        else
                        {
                            isLockEnabled = false;
                            buttons.setSettingsLockFileString(isLockEnabled, false);
                        }
                    }
                    else
                    {
                        isLockEnabled = false;
                        buttons.setSettingsLockFileString(isLockEnabled, false);
                    }

                    #region Bluetooth Name Saving

                    bool needSave = false;
                    string deviceNames = "";

                    // deviceNames is read at the same index as deviceAddrs. A matching address
                    // with a different name takes the unit's name, escaped with &amp;, and every
                    // name is added to a comma list. Example: stored Truck,Van, with the unit at
                    // the second address now named Van2, saves Truck,Van2.
                    for (int i = 0;
                        HomeFrm.instance.connMgr.deviceAddrs != null &&
                        i < HomeFrm.instance.connMgr.deviceAddrs.Length;
                        i++)
                    {
                        // Both sides are unescaped before comparing. A stored "A&amp;B" matches a
                        // unit name "A&&B", so no save occurs.
                        if (HomeFrm.instance.connMgr.deviceAddrs[i] == HomeFrm.instance.connMgr.ConnectedDev.DeviceAddr &&
                            (HomeFrm.instance.connMgr.deviceNames[i].Replace("&amp;", "&") != m_unitProps.Name.Value.Replace("&&", "&")))
                        {
                            HomeFrm.instance.connMgr.deviceNames[i] = m_unitProps.Name.Value.Replace("&&", "&").Replace("&", "&amp;");

                            needSave = true;
                        }
                        deviceNames += HomeFrm.instance.connMgr.deviceNames[i] + ",";
                    }

                    if (needSave)
                    {
                        // The list is written back only when a name changed, and the trailing
                        // comma is trimmed.
                        TSSettings.Instance.DeviceNames = deviceNames.TrimEnd(',');
                        needSave = false;
                    }

                    #endregion

                    // One entry per template slot, holding its index value and whether that wheel
                    // is enabled. Missing wheel info counts as disabled.
                    int[] templateData = new int[m_unitProps.TemplateIndex.Length];
                    bool[] activeData = new bool[templateData.Length];

                    for (int i = 0; i < templateData.Length; i++)
                    {
                        templateData[i] = m_unitProps.TemplateIndex[i].Value;
                        if (m_unitProps.WheelInfo[i] != null)
                        {
                            activeData[i] = m_unitProps.WheelInfo[i].en == 1;
                        }
                        else
                        {
                            activeData[i] = false;
                        }
                    }

                    // The template is matched from all the indices together with the first slot's
                    // size and type.
                    wht = WheelTemplates.MatchTemplateFromArray(templateData, m_unitProps.TemplateSize[0].Value,
                        m_unitProps.TemplateType[0].Value);

                    #region Read RTD and Place Wheel Control

                    if (HomeFrm.instance.connMgr.link != null && HomeFrm.instance.connMgr.link.State == ComState.OPEN)
                    {
                        // Live data is read only over an open link. If the read fails, the wheel
                        // timer stops and the form shows Disconnected and reconnects.
                        if (m_unitProps.loadRTD(-1, true, HomeFrm.instance.connMgr.link))
                        {
                            // Alert levels are set before the wheel control is placed, and the
                            // control is put into live-viewing selection.
                            updateAlertLevelArray(-1, true);
                            placeWheelControl(activeData);
                            wheelControl1.selection = wheelControl.selectionMode.RTDVIEWING;

                            // Clearing returning here means later calls fill only the labels and
                            // skip this setup.
                            returning = false;
                            tabSwitch(showTab.PT_PANEL);

                            #region Maintenance Mode

                            // The maintenance toggle and the Tools tab images follow the flag read
                            // from the unit. The Replace calls change nothing when the images
                            // already match. A failed read only clears the toggle and leaves the
                            // images as they are.
                            if (gpData.GetFromTarget(HomeFrm.instance.connMgr.link))
                            {
                                if (gpData.MaintenanceMode)
                                {
                                    btnMaintMode.Toggled = true;
                                    tabTools.StrImgUp =
                                        tabTools.StrImgUp.Replace("tools_up.png", "toolsMAINT_up.png");
                                    tabTools.StrImgDn =
                                        tabTools.StrImgDn.Replace("tools_dn.png", "toolsMAINT_dn.png");
                                }
                                else
                                {
                                    btnMaintMode.Toggled = false;
                                    tabTools.StrImgUp =
                                        tabTools.StrImgUp.Replace("toolsMAINT_up.png", "tools_up.png");
                                    tabTools.StrImgDn =
                                        tabTools.StrImgDn.Replace("toolsMAINT_dn.png", "tools_dn.png");
                                }
                                tabTools.Refresh();
                            }
                            else
                                btnMaintMode.Toggled = false;

                            #endregion

                        }
                        else
                        {
                            wheelTimer.Enabled = false;
                            lblName.Text = "Disconnected";
                            reconnect();
                        }
                    }

                    #endregion


                    #region Show or Hide Tab 4

                    // Units below protocol 8192 have the data log tab hidden; doOnStatusEvent uses
                    // the same threshold for the firmware warning.
                    if (m_unitProps.Protocol.Value < 8192)
                    {
                        tabDL.Visible = false;
                    }

                    #endregion
                }
            }
            else
            {
                lblName.Text = "Disconnected";
                reconnect();
            }
        }

        /// <summary>
        /// Recomputes the scale on each paint until doneResize is set. It then enables or disables
        /// every tab and settings button from the current link state and redraws the bottom bar
        /// background before the base paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!doneResize)
            {
                // The layouts are drawn for a 240-wide screen and the system scales them to the
                // screen's dots per inch, so the 240-wide bottom bar shows the scale in steps of
                // 220 pixels, with a minimum of 1: 480 gives 2 and 240 gives 1. The form's own
                // width would overstate it where the system does not scale (a 96-dpi desktop).
                resizeConstant = Math.Max(1, buttons.Width/220);
                // At scale 1 the wheel control keeps its existing layout.
                if (resizeConstant != 1 && wheelControl1 != null)
                {
                    WHCtlRestore();
                    wheelControl1.ResizeConstant = resizeConstant;
                }
            }

            // The link state is read only after BT_IsConnected returns true, so a disconnected
            // manager never reaches that check.
            if (HomeFrm.instance.connMgr.BT_IsConnected() && HomeFrm.instance.connMgr.link.State == ComState.OPEN)
            {
                buttons.setEnabled = tabInfo.Enabled = tabPT.Enabled = tabDL.Enabled = tabTools.Enabled = true;
                btnLoadSettings.Enabled = btnSaveSettings.Enabled = btnSensorTracker.Enabled = btnMaintMode.Enabled = true;
            }
            else
            {
                buttons.setEnabled = tabInfo.Enabled = tabPT.Enabled = tabDL.Enabled = tabTools.Enabled = false;
                btnLoadSettings.Enabled = btnSaveSettings.Enabled = btnSensorTracker.Enabled = btnMaintMode.Enabled = false;
            }

            buttons.repaintBg();
            base.OnPaint(e);
        }

        #endregion
    }
}
