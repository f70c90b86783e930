/*
 * Manages one Bluetooth serial link on a Windows CE or Windows Mobile device across three possible
 * stacks. BT_Init tries the ALWrapper stack first, then the BtStack path, then the BluetoothClient
 * path, and records the one that works in BTType; every later search, connect, disconnect and
 * close call branches on that value. Searches run either as chained background threads (BBStack,
 * MSStack) or as a form timer (Widcomm). Found devices go out through m_FoundDeviceHdlr, and the
 * end of a search goes out through m_UpdateSearchStateHdlr. A successful connect wraps the stack's
 * COM port or stream in a Connection exposed as link. Remembered units are kept as two parallel
 * comma-joined strings in TSSettings, and the nested PowerMgr relays power notifications from a
 * message-queue thread.
 */
using System;
using InTheHand.Net.Sockets;
using System.Threading;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using CommonPPC;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using Microsoft.Win32;

using BelmeLor;

namespace ElroFen
{
	/// <summary>
	/// Each instance holds the chosen stack type, the open Connection and the search state.
	/// m_btClient, m_btStack and cancelConnection are static, so every instance shares them.
	/// </summary>
	public class BTConnMgr
	{
        #region BTConnMgr Construction/Initialisation
        /// <summary>
        /// BTType holds one of these values after BT_Init. NONE makes every stack-specific branch
        /// below do nothing, so BT_Connect then returns false.
        /// </summary>
        public enum StackType : int
        {
            NONE = 0,
            BBStack = 1,
            MSStack = 2,
            Widcomm = 3,
        }

        /// <summary>
        /// BT_Init resets this to NONE and sets it again only when a stack initialises. The MSStack
        /// value is set once the client is created, even when BT_Init then returns false because
        /// the radio is off.
        /// </summary>
        public StackType BTType = StackType.NONE;

        /// <summary>
        /// Created only in the MSStack branch of BT_Init. It is static because the static
        /// CancelConnection property also uses it.
        /// </summary>
        private       static BluetoothClient m_btClient;
        private               Connection m_connection;

        /// <summary>
        /// Static and reused across calls. When it is already non-null, BT_Init skips constructing
        /// a new stack and calls Connect only if the stack is not Connected. It is cleared on a
        /// failed init, in BT_Close and in restart4PwrCycle.
        /// </summary>
        public static BtStack          m_btStack;

        /// <summary>
        /// Runs only during a Widcomm search. It ticks every 5000 ms, and widcommSearchTimer_Tick
        /// disables it on the seventh tick after startSearch, about 35 seconds in.
        /// </summary>
        private System.Windows.Forms.Timer widcommSearchTimer;//Symbol wm5 bounce workaround


        //Stuff around BT device info
        public ArrayList btDeviceList;

        /// <summary>
        /// Baud rate saved by BT_Connect. makeConnection uses it when the Widcomm stack later
        /// reports BT_CONNECTION_COMPLETE. The BBStack path ignores it and opens its port at
        /// 115200.
        /// </summary>
        private int m_speed;
        /// <summary>
        /// Counts search passes (BBStack, MSStack) or timer ticks (Widcomm) since startSearch. It
        /// caps the searches at four passes, two passes or seven ticks respectively.
        /// </summary>
        public int searchCount = 0;

        /// <summary>
        /// Checked by the search threads between steps. stopSearch clears it, and a running pass
        /// then returns at its next check.
        /// </summary>
        public bool Searching = false;

        /// <summary>
        /// While true, OnConnStatus still opens or closes the Connection but does not forward the
        /// status to m_ConnStatusHdlr. BT_Connect sets it back to false.
        /// </summary>
        public bool reconnecting = false;

        /// <summary>
        /// Three parallel 100-slot arrays filled by ALWrap.searchDevices, where index i in each
        /// describes the same device. The scans below treat the first null device slot as the end
        /// of the list. bdAddress stores the address least-significant byte first.
        /// </summary>
        private BT_DEVICE[] BBBTDevices;
        private string[]    BBBTNames;
        private int[]       BBBTTimesSinceLastDetected;

        /// <summary>
        /// Created in BT_Init. It is used only when BTType is BBStack.
        /// </summary>
        public ALWrapper    ALWrap;
        /// <summary>
        /// Next BBBTDevices slot that SearchBBDevices will report. It persists across the chained
        /// passes, so each slot is reported once per search. startSearch resets it, and a removal
        /// moves it back by one.
        /// </summary>
        private int         BBDevIDX            = 0;
        /// <summary>
        /// Limits BT_Connect to one recursive retry for an address not yet in BBBTDevices. It is
        /// reset to zero only after a successful BBStack connect.
        /// </summary>
        private int         BBConnectionAttempts = 0;
        /// <summary>
        /// Makes the first ALWrap.searchDevices call since construction pass 2 and every later call
        /// pass 10. Nothing in this class clears it.
        /// </summary>
        private bool        BBSearchedAlready   = false;

        /// <summary>
        /// Split from strDeviceNames and strDeviceAddrs, and paired by index. A name containing a
        /// comma would split into extra entries and break the pairing, which loadCachedBTNames then
        /// treats as corrupt.
        /// </summary>
        public string[] deviceNames;
        public string[] deviceAddrs;
        private string strDeviceNames;
        private string strDeviceAddrs;
        public InTheHand.Net.BluetoothAddress BTAddress;

        /// <summary>
        /// Null whenever no serial link is open. BT_Disconnect, a lost or failed connection status,
        /// or a failed open all set it back to null.
        /// </summary>
        public Connection link
        {
            get
            {
                return m_connection;
            }
        }


        //*************************
        //Connected device.
        //*************************

        private BtDevice connectedDev = null;
        /// <summary>
        /// Set by callers. BT_Disconnect uses it for the BBStack handle and the Widcomm SPP
        /// disconnect, so it must be set before disconnecting on BBStack, where it is read without
        /// a null check.
        /// </summary>
        public BtDevice ConnectedDev
        {
            get
            {
                return connectedDev;
            }
            set
            {
                connectedDev = value;
            }
        }

        /// <summary>
        /// Zero unless the MSStack is in use; otherwise it returns m_btClient.secondsWaited.
        /// </summary>
        public int secondsWait4MSStack
        {
            get
            {
                if (BTType != StackType.MSStack) return 0;
                return m_btClient.secondsWaited;
            }
        }



        //***************************
        //Event handlers
        //***************************

        public delegate void FoundDeviceHdlr(BtDevice dev);
        public delegate void RefreshOutOfRangeUnitsHdlr();
        public delegate void ConnStatusHdlr(eBTCONN_STATUS status);
        public delegate void UpdateSearchStateHdlr(bool searching);

        /// <summary>
        /// The BBStack search thread and the Widcomm timer call m_FoundDeviceHdlr,
        /// m_RefreshOutOfRangeUnitsHdlr and m_UpdateSearchStateHdlr without null checks, so those
        /// must be set before such a search. The MSStack search checks each for null first. All of
        /// them except the timer's calls run on a worker thread.
        /// </summary>
        public FoundDeviceHdlr             m_FoundDeviceHdlr;
        public RefreshOutOfRangeUnitsHdlr  m_RefreshOutOfRangeUnitsHdlr;

        /// <summary>
        /// BT_Init throws unless m_ConnStatusHdlr is set. BT_Connect calls it directly on BBStack
        /// and MSStack, and OnConnStatus calls it for Widcomm.
        /// </summary>
        public ConnStatusHdlr              m_ConnStatusHdlr;
        public UpdateSearchStateHdlr       m_UpdateSearchStateHdlr;


        //***************************
        //error event handlers.
        //***************************
        public enum bluetoothErrors
        {
            microsoftStackCrappedOutDuringSearch
        }

        public delegate void BTErrorHdlr(bluetoothErrors btError);
        /// <summary>
        /// The synchronized accessors lock the instance, so handlers added or removed from
        /// different threads are not lost. Only SearchMSDevices raises this event.
        /// </summary>
        public event BTErrorHdlr m_BTErrorHdlr
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                btErrorHandlers += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                btErrorHandlers -= value;
            }
        }

        private BTErrorHdlr btErrorHandlers;
        #endregion

        #region BTConnMgr methods - Init/Constructor/Connect/Disconnect
		/// <summary>
		/// The timer is created disabled; startDeviceSpecificSearch enables it. Loading the cached
		/// names here makes deviceNames and deviceAddrs available before BT_Init is called.
		/// </summary>
		public BTConnMgr()
		{
            widcommSearchTimer          = new System.Windows.Forms.Timer();
            widcommSearchTimer.Interval = 5000;
            widcommSearchTimer.Tick += new EventHandler(widcommSearchTimer_Tick);

            btDeviceList = new ArrayList();

            loadCachedBTNames();
		}

        public BtDevice device
        {
            get { return connectedDev; }
        }


        /// <summary>
        /// Opens the serial link only when none exists. It is reached only from a Widcomm
        /// BT_CONNECTION_COMPLETE status. If the port does not reach OPEN, it disconnects and
        /// leaves m_connection null.
        /// </summary>
        private void makeConnection(ConnStatus connStatus)
        {
            if (m_connection == null)
            {
                m_connection        = new Connection(new NulLLogTrace());
                // The COM port name must be "COM", then digits, then a colon. For example, "COM5:"
                // becomes "5:" after Substring(3), then "5" after cutting at the colon, which
                // parses to port 5. A name without a colon makes IndexOf return -1, and Substring
                // throws.
                string strPort      = connStatus.COMPort.Substring(3);
                       strPort      = strPort.Substring(0, strPort.IndexOf(":"));
                int    commPortNum  = int.Parse(strPort);
                
                m_connection.connectRS232(commPortNum, m_speed);
                m_connection.flush();

                if (!m_connection.State.Equals(Connection.ComState.OPEN))
                {
                    BT_Disconnect();
                    m_connection = null;
                }
            }
        }


        /// <summary>
        /// Subscribed to the static BtStack.BtConnStatus event in the Widcomm branch of BT_Init. It
        /// adjusts m_connection first and only then forwards the status, so a handler sees link
        /// already opened or cleared.
        /// </summary>
        private void OnConnStatus(ConnStatus connStatus)
        {
            switch (connStatus.Status)
            {
                case eBTCONN_STATUS.BT_CONNECTION_LOST:
                    if (m_connection != null)
                    {
                        m_connection.close();
                        m_connection = null;
                    }
                    break;

                case eBTCONN_STATUS.BT_CONNECTION_COMPLETE:
                    makeConnection(connStatus);
                    break;

                // A failed connection always leaves m_connection null, whether or not a link was
                // open.
                case eBTCONN_STATUS.BT_CONNECTION_FAILED:
                    if (m_connection != null)
                    {
                        m_connection.close();
                    }

                    m_connection = null;
                    break;
            }

            if (m_ConnStatusHdlr != null && !reconnecting)
                m_ConnStatusHdlr(connStatus.Status);
        }

        #region power event mirror code.
        /// <summary>
        /// Relays Windows CE power notifications. Start creates a message queue registered for
        /// power notifications plus a worker thread. DoWork reads each broadcast, and the
        /// powerEvent handlers receive the decoded state on that worker thread.
        /// </summary>
        public class PowerMgr
        {
            #region P/Invoke structs.
            private IntPtr ptr = IntPtr.Zero;
            /// <summary>
            /// Sequential layout lets the struct marshal as the native MSGQUEUEOPTIONS. The
            /// constructor sets dwSize to the marshalled size, as the native call expects.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public struct MsgQOptions
            {

                public uint dwSize;
                public uint dwFlags;
                public uint dwMaxMessages;
                public uint cbMaxMessage;
                public bool bReadAccess;
            }
            #endregion

            #region System State flags and enums
            /// <summary>
            /// Flag values can be combined, and DoWork casts the raw value read from the queue
            /// straight to this type.
            /// </summary>
            [FlagsAttribute]
            public enum State : int
            {
                POWER_STATE_IGNORED = 0,
                POWER_STATE_UNKNOWN = 1,
                ON = 0x00010000,
                OFF = 0x00020000,
                BOOT = 0x00040000,
                CRITICAL = 0x00080000,
                IDLE = 0x00100000,
                SUSPEND = 0x00200000,
                SCREENOFF = 0x00400000,
                RESET = 0x00800000,
                USERIDLE = 0x01000000,
                BACKLIGHT = 0x02000000,
                WAKE = 0x10000000,
            }
            #endregion

            [DllImport("coredll.dll")]
            public extern static void SystemIdleTimerReset();

            [DllImport("coredll.dll", SetLastError = true)]
            private extern static int CeSetUserNotification(int hNotification,
                                             string pwszAppName,
                                             byte[] lpTime,
                                             byte[] lpUserNotification);
            [DllImport("coredll.dll")]
            private extern static IntPtr RequestPowerNotifications(IntPtr hMsgQ, UInt32 Flags);

            [DllImport("coredll.dll")]
            private extern static uint WaitForSingleObject(IntPtr hHandle, int wait);

            [DllImport("coredll.dll")]
            private extern static IntPtr CreateMsgQueue(string name, ref MsgQOptions options);

            [DllImport("coredll.dll")]
            private extern static bool ReadMsgQueue(IntPtr hMsgQ,
                 [In, Out] byte[] lpBuffer, uint cbBufSize, ref uint lpNumRead,
                 int dwTimeout, ref uint pdwFlags);

            public delegate void PowerEvent(State state);

            public State state;
            private MsgQOptions options;
            private PowerEvent powerEventHandlers;

            private Thread t;
            private bool done = false;
            private int regCount = 0;

            /// <summary>
            /// The queue holds up to 20 messages of up to 10000 bytes each and is opened for
            /// reading, matching the 10000-byte buffer in DoWork.
            /// </summary>
            public PowerMgr()
            {
                this.options = new MsgQOptions();
                this.options.dwFlags = 0;
                this.options.dwMaxMessages = 20;
                this.options.cbMaxMessage = 10000;
                this.options.bReadAccess = true;
                this.options.dwSize = (uint)Marshal.SizeOf(this.options);
            }

            public event PowerEvent powerEvent
            {
                [MethodImpl(MethodImplOptions.Synchronized)]
                add
                {
                    this.powerEventHandlers += value;
                }
                [MethodImpl(MethodImplOptions.Synchronized)]
                remove
                {
                    this.powerEventHandlers -= value;
                }
            }

            /// <summary>
            /// The queue and thread are created only on the first call. A second call reaches
            /// Thread.Start on a thread already started, which .NET rejects with
            /// ThreadStateException, so call it once.
            /// </summary>
            public void Start()
            {
                if (this.t == null)
                {
                    this.ptr = PowerMgr.CreateMsgQueue("Test", ref this.options);
                    // All flag bits are set, asking for every kind of power notification.
                    PowerMgr.RequestPowerNotifications(this.ptr, 0xffffffff);
                    this.t = new Thread(new ThreadStart(this.DoWork));
                }
                this.t.Start();
            }

            /// <summary>
            /// Sets done and then aborts the thread, so DoWork ends even while blocked in its
            /// one-second wait.
            /// </summary>
            public void Stop()
            {
                this.done = true;
                this.t.Abort();
            }

            /// <summary>
            /// Writes the flag as eight hex digits under a fixed subkey of HKEY_LOCAL_MACHINE,
            /// creating the subkeys if missing. For example, the third call at 14:05:09 writes the
            /// value name "pState3 14:05:09". The counter in the name stops rising at 20.
            /// </summary>
            private void writeOutPowerState(uint flag)
            {
                RegistryKey rk = null;

                if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Lanlerex Supply Ltd.") == null)
                    Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Lanlerex Supply Ltd.");

                rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Lanlerex Supply Ltd.", true);

                if (rk.OpenSubKey("BelmeLor CF 2.0") == null)
                    rk.CreateSubKey("BelmeLor CF 2.0");

                rk = rk.OpenSubKey("BelmeLor CF 2.0", true);
                string strPState = "pState" + Math.Min(1 + this.regCount++, 20).ToString() + " " + DateTime.Now.Hour.ToString("00") + ":" + DateTime.Now.Minute.ToString("00") + ":" + DateTime.Now.Second.ToString("00");

                rk.SetValue(strPState, flag.ToString("X8"));
                rk.Close();
            }
            /// <summary>
            /// Waits at most 1000 ms per loop so the done flag is checked at least once a second. A
            /// result of 0 means the queue was signalled, so the read with an infinite timeout
            /// returns at once.
            /// </summary>
            private void DoWork()
            {
                byte[] buffer = new byte[10000];
                uint numRead = 0;
                uint pdwFlags = 0;

                while (!this.done)
                {
                    uint res = PowerMgr.WaitForSingleObject(this.ptr, 1000);

                    if (res == 0)
                    {
                        PowerMgr.ReadMsgQueue(this.ptr, buffer, (uint)buffer.Length, ref numRead, -1, ref pdwFlags);

                        // Offset 4 is the Flags field of the POWER_BROADCAST record in the
                        // message, which holds the new power state bits.
                        uint state = ConvertByteArray(buffer, 4);

                        try { this.state = (State)state; }
                        catch (Exception) { this.state = State.POWER_STATE_UNKNOWN; }
                        
                        // Handlers run on this worker thread, not the UI thread.
                        if (this.powerEventHandlers != null)
                            this.powerEventHandlers(this.state);
                    }
                }
            }

            /// <summary>
            /// Assembles four bytes little-endian. For example, bytes 00 00 01 00 at the offset
            /// give 0x00010000, which is State.ON. The array must hold at least offset + 4 bytes.
            /// </summary>
            private uint ConvertByteArray(byte[] array, int offset)
            {
                uint retVal = 0;
                retVal += array[offset + 0];
                retVal += (uint)array[offset + 1] * 0x00000100;
                retVal += (uint)array[offset + 2] * 0x00010000;
                retVal += (uint)array[offset + 3] * 0x01000000;

                return retVal;
            }
        }

        /// <summary>
        /// Created with every BTConnMgr instance but not started by this class.
        /// </summary>
        public PowerMgr powerMgr = new PowerMgr();
        #endregion

        /// <summary>
        /// Tries the stacks in a fixed order: the ALWrapper stack, then BtStack, then
        /// BluetoothClient. Any exception moves on to the next. BBStack returns true; Widcomm
        /// returns whether Connect returned BT_OK; MSStack returns true only when the radio mode is
        /// not PowerOff. Returns false when all three fail.
        /// </summary>
        public bool BT_Init()
        {
            BTType = StackType.NONE;

            // Throws before any stack is touched, so BTType stays NONE.
            if (m_ConnStatusHdlr == null)
                throw new System.Exception();

            try
            {
                ALWrap = new ALWrapper();

                if (!ALWrap.ALStackInit())
                    throw new System.Exception();

                // The 100-slot BB arrays exist only when this stack initialises; with the other
                // stacks they stay null.
                BBBTDevices = new BT_DEVICE[100];
                BBBTNames = new string[100];
                BBBTTimesSinceLastDetected = new int[100];

                BTType = StackType.BBStack;
                return true;

            }
            catch (System.Exception)
            {
            }

            eBTRC errCode;
			try
			{
                if (m_btStack == null)
                {
                    // OS major version below 5 selects the PPC classes and anything else the WM5
                    // classes; the same test appears in the search and restart code.
                    if (Environment.OSVersion.Version.Major < 5.0)
                        m_btStack = new BtStackPPC();
                    else
                        m_btStack = new BtStackWM5();

                }

                // errCode changes only when Connect is actually called.
                errCode = eBTRC.BT_UNSUPPORTED;
				if(!m_btStack.Connected)
				errCode = m_btStack.Connect();

                BTType      = StackType.Widcomm;
                BTAddress   = new InTheHand.Net.BluetoothAddress(m_btStack.GetBtAddress());

                // These are static events, so every BT_Init that reaches this point adds another
                // subscription. The found-device delegate wraps m_FoundDeviceHdlr as it is now,
                // and later changes to the field do not reach it.
                BtStack.BtConnStatus += new BtStack.BtConnStatusHandler(OnConnStatus);
                BtStack.BtDevFound   += new BtStack.BtDevFoundHandler(m_FoundDeviceHdlr);
                m_connection = null;
                return  (errCode == eBTRC.BT_OK) ;
			}
			catch(System.Exception)
			{
                // Clearing the stack makes the next BT_Init build a new one instead of reusing a
                // half-initialised one.
                m_btStack = null;
            }

            try
            {
                InTheHand.Net.Bluetooth.BluetoothRadio btRadio = InTheHand.Net.Bluetooth.BluetoothRadio.PrimaryRadio;
                BTAddress = btRadio.LocalAddress;

                btRadioMode m;
                // The radio mode decides the return value; a powered-off radio still leaves the
                // client created and BTType set to MSStack.
                BtStackWM5.BthGetMode(out m);

                m_btClient  = new BluetoothClient();
                
                m_connection = null;
                if (m_btClient != null)
                    BTType      = StackType.MSStack;
                if (m != btRadioMode.PowerOff)
                    return true;
            }
            catch
            {
                m_btClient = null;
            }

            return false;
        }

        //Deinit
        public bool BT_Close(bool forceRestart4BB)
        {
            // Closes the open link first, then stops searching and shuts down whichever stack
            // BTType names. forceRestart4BB goes to ALStackDeInit on BBStack, and on Widcomm adds
            // a two-second pause before the stack is dropped. Returns true whenever it returns.
            if (connectedDev != null && link != null && link.State == Connection.ComState.OPEN)
                BT_Disconnect();

            Searching = false;

            if(BTType == StackType.BBStack)
            {
                ALWrap.ALStackDeInit(forceRestart4BB);
            }
            else if (BTType == StackType.Widcomm)
            {
                m_btStack.Disconnect();

                if (forceRestart4BB)
                    Thread.Sleep(2000);

                m_btStack   = null;
            }
            else if (BTType == StackType.MSStack)
            {
                m_btClient.continueSearching = false;
                m_btClient.Close();
            }

            return true;
        }

        //Connect
        //connect to BT device
        public bool BT_Connect(BtDevice dev, int speed)
        {
            // Any existing link is closed first. On BBStack and MSStack the Connection is built
            // here. On Widcomm only the SPP connect happens here, and link appears later, when
            // OnConnStatus gets BT_CONNECTION_COMPLETE.
            if (dev == null) return false;

            string sAddr            = dev.DeviceAddr;
            string strDeviceAddr    = null;
            reconnecting            = false;
            if (m_connection != null)
            {
                BT_Disconnect();
            }

            m_speed = speed;

            if (BTType == StackType.BBStack)
            {
                if (dev != null)
                {
                    for (int i = 0; i < BBBTDevices.Length; i++)
                    {
                        if (BBBTDevices[i] != null)
                        {
                            // Reverses bdAddress into the text form. For example, bytes
                            // {0x66,0x55,0x44,0x33,0x22,0x11} become "11:22:33:44:55:66". The
                            // comparison is exact, so DeviceAddr must use upper-case hex and
                            // colons to match.
                            strDeviceAddr = BBBTDevices[i].bdAddress[5].ToString("X2") + ':' + BBBTDevices[i].bdAddress[4].ToString("X2") + ':' +
                                            BBBTDevices[i].bdAddress[3].ToString("X2") + ':' + BBBTDevices[i].bdAddress[2].ToString("X2") + ':' +
                                            BBBTDevices[i].bdAddress[1].ToString("X2") + ':' + BBBTDevices[i].bdAddress[0].ToString("X2");

                            if (strDeviceAddr == sAddr)
                            {
                                int handle = ALWrap.spp_connect(BBBTDevices[i]);

                                m_connection = new Connection(new NulLLogTrace());
                                // The BBStack port always opens at 115200, whatever speed was
                                // passed in.
                                m_connection.connectRS232((int)ALWrap.outgoingCOMPort, 115200);
                                m_connection.flush();

                                if (!m_connection.State.Equals(Connection.ComState.OPEN))
                                {
                                    BT_Disconnect();
                                    m_connection = null;
                                    return false;
                                }

                                Thread.Sleep(100);

                                if (m_ConnStatusHdlr != null)
                                    m_ConnStatusHdlr(eBTCONN_STATUS.BT_CONNECTION_COMPLETE);
                                    
                                Thread.Sleep(100);

                                dev.BBHandle = handle;
                                BBConnectionAttempts = 0;
                                return true;
                            }
                        }
                    }
                    // No slot matched, so the address is written into the last slot and the call
                    // retries once. For example, "11:22:33:44:55:66" splits so that t = 0 takes
                    // "66" into bdAddress[0], giving the reversed byte order the loop above
                    // expects. The retry then finds slot 99 because the loop skips null slots
                    // instead of stopping at them.
                    BBBTDevices[BBBTDevices.Length - 1] = new BT_DEVICE();
                    BBBTDevices[BBBTDevices.Length - 1].bdAddress = new byte[6];
                    BBBTDevices[BBBTDevices.Length - 1].clockOffset = new byte[2];

                    string[] strTempStrings = dev.DeviceAddr.Split(':');
                    for (int t = 0; t < strTempStrings.Length; t++)
                        BBBTDevices[BBBTDevices.Length - 1].bdAddress[t] = byte.Parse(strTempStrings[strTempStrings.Length - 1 - t], System.Globalization.NumberStyles.HexNumber);

                    BBConnectionAttempts++;

                    // With the counter at 1 this retries once; a second miss returns false.
                    if (BBConnectionAttempts < 2)
                        return BT_Connect(dev, 115200);
                    else
                        return false;
                }
                else return false;
            }
            else if (BTType == StackType.Widcomm)
            {
                if (dev != null)	//use specified device
                {
                    // Returns true as soon as the SPP connect succeeds, before any Connection
                    // exists.
                    if (dev.SPPConnect() == eBTRC.BT_OK)
                    {
                        Thread.Sleep(100);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else if (BTType == StackType.MSStack)
            {
                if (dev != null)
                {
                    // The client connects to the SerialPort service at the parsed address, and its
                    // stream is then wrapped as the Connection.
                    BluetoothAddress addr = BluetoothAddress.Parse(dev.DeviceAddr);

                    if (
                            !m_btClient.Connect(new BluetoothEndPoint(addr, BluetoothService.SerialPort))
                        )
                    {
                        return false;
                    }

                    if (m_connection == null)
                    {
                        m_connection = new Connection(new NulLLogTrace());
                        m_connection.connectStream(new BelmeLor.Coms.Serial.StreamLink(m_btClient.GetStream()));
                        m_connection.flush();

                        if (!m_connection.State.Equals(Connection.ComState.OPEN))
                        {
                            BT_Disconnect();
                            m_connection = null;
                            return false;
                        }

                        // MSStack reports completion here directly, because no stack status event
                        // exists on this path.
                        if (m_ConnStatusHdlr != null)
                            m_ConnStatusHdlr(eBTCONN_STATUS.BT_CONNECTION_COMPLETE);

                        Thread.Sleep(100);

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Static flag shared by all instances. For MSStack on OS major version above 5 it also
        /// sets m_btClient.haltConnection. The stack type is read from HomeFrm.instance.connMgr,
        /// not from any particular instance.
        /// </summary>
        public static bool CancelConnection
        {
            get
            {
                return cancelConnection;
            }
            set
            {
                if (value)
                {
                    // When cancelling, the flag is raised before the client is halted; when
                    // clearing, the halt is lifted before the flag drops.
                    cancelConnection = true;

                    if (HomeFrm.instance.connMgr.BTType == StackType.MSStack &&
                        m_btClient != null &&
                        Environment.OSVersion.Version.Major > 5)
                        m_btClient.haltConnection = true;
                }
                else
                {
                    if (HomeFrm.instance.connMgr.BTType == StackType.MSStack &&
                        m_btClient != null &&
                        Environment.OSVersion.Version.Major > 5)
                        m_btClient.haltConnection = false;

                    cancelConnection = false;
                }
            }
        }

        //Disconnect
        //disconnect from BT device
        public bool BT_Disconnect()
        {
            // The serial Connection is closed before the stack-level link, then the stack link is
            // released per BTType. Returns true whenever it returns.
            if (m_connection != null)
            {
                m_connection.close();
                m_connection.flush();
                m_connection = null;
            }

            if (BTType == StackType.BBStack)
                ALWrap.spp_disconnect(connectedDev.BBHandle);
            else if (BTType == StackType.Widcomm && connectedDev != null)
            {
                connectedDev.SPPDisconnect();
            }
            else if (BTType == StackType.MSStack)
            {
                m_btClient.Close();
            }
            return true;
        }

        public bool BT_IsConnected()
        {
            // Any state other than CLOSED counts as connected, as long as a Connection exists.
            return (m_connection != null && m_connection.State != Connection.ComState.CLOSED);
        }
        #endregion

        #region BTConnMgr methods - startSearch/stopSearch
        static BTConnMgr()
        {

        }

        private static bool cancelConnection;

        /// <summary>
        /// Resets the counters, the device list and, on BBStack, all 100 slots, so the new search
        /// reports every device from scratch. The UI is told the search has started before the
        /// lists are cleared. Then startDeviceSpecificSearch begins the stack-specific search.
        /// </summary>
        public void startSearch()
        {
            Searching = true;

            if (BTType == StackType.BBStack)
            {
                ALWrap.setSearch(true);
                ALWrap.failedSearches = 0;
            }

            if (m_UpdateSearchStateHdlr != null)
                m_UpdateSearchStateHdlr(true);

            searchCount     = 0;
            BBDevIDX        = 0;

            btDeviceList.Clear();

            if (BTType == StackType.BBStack)
            {
                for (int i = 0; i < BBBTDevices.Length; i++)
                {
                    BBBTDevices[i]                  = null;
                    BBBTNames[i]                    = null;
                    BBBTTimesSinceLastDetected[i]   = 0;
                }
            }

            startDeviceSpecificSearch();
        }

        /// <summary>
        /// Clearing Searching makes a running BB or MS pass return at its next check. Widcomm stops
        /// its timer and stack search at once. The final 300 ms sleep blocks the caller.
        /// </summary>
        public void stopSearch()
        {
            Searching = false;

            if (BTType == StackType.MSStack)
            {
                if (m_btClient != null)
                    m_btClient.continueSearching = false;

            }
            else if (BTType == StackType.Widcomm)
            {
                widcommSearchTimer.Enabled = false;
                m_btStack.StopDeviceSearch();
            }
            else if (BTType == StackType.BBStack)
            {
                ALWrap.setSearch(false);

            }

            if (m_UpdateSearchStateHdlr != null)
                m_UpdateSearchStateHdlr(false);

            Thread.Sleep(300);
        }

        /// <summary>
        /// Counting from startSearch, ticks 3 and 6 refresh the out-of-range state, and tick 7
        /// reports the search as finished and stops the timer.
        /// </summary>
        void widcommSearchTimer_Tick(object sender, EventArgs e)
        {
            if (widcommSearchTimer.Enabled)
            {
                searchCount++;

                if (searchCount % 3 == 0)
                {
                    updateOutofRangeUnits();
                    m_RefreshOutOfRangeUnitsHdlr();
                }

                if (searchCount > 6)
                {
                    m_UpdateSearchStateHdlr(false);
                    widcommSearchTimer.Enabled = false;
                    searchCount = 0;
                }
            }
        }

        /// <summary>
        /// On BBStack, copies the missed-detection count kept by ALWrap for the slot with the same
        /// address; the slot scan stops at the first empty slot. On the other stacks, adds one to
        /// every listed device's count on each call.
        /// </summary>
        private void updateOutofRangeUnits()
        {
            for (int i = 0; i < btDeviceList.Count; i++)
            {
                BtDevice device = (BtDevice)btDeviceList[i];

                if (BTType == StackType.BBStack)
                {
                    for (int k = 0; k < BBBTTimesSinceLastDetected.Length; k++)
                    {
                        if (BBBTDevices[k] == null)
                            break;

                        if ((BBBTDevices[k].bdAddress[5].ToString("X2") + ':' +
                            BBBTDevices[k].bdAddress[4].ToString("X2") + ':' +
                            BBBTDevices[k].bdAddress[3].ToString("X2") + ':' +
                            BBBTDevices[k].bdAddress[2].ToString("X2") + ':' +
                            BBBTDevices[k].bdAddress[1].ToString("X2") + ':' +
                            BBBTDevices[k].bdAddress[0].ToString("X2")) == device.DeviceAddr)
                        {
                            device.numberTimesNotFoundAgain = BBBTTimesSinceLastDetected[k];
                            break;
                        }
                    }
                }
                else
                {
                    device.numberTimesNotFoundAgain++;
                }
            }
        }
        #endregion

        #region BTConnMgr methods - maintain BT Races for searching.
        /// <summary>
        /// Appends the unit only when its address is not already a substring of the joined address
        /// string, then re-splits both arrays and stores both strings in TSSettings. For example,
        /// names "" becomes "Unit A", then "Unit A,Unit B". Returns false only when an exception is
        /// caught.
        /// </summary>
        public bool addConnectedDeviceToXML(string name, string addr)
        {
            try
            {
                if (strDeviceAddrs == "" || (strDeviceAddrs != "" && strDeviceAddrs.IndexOf(addr) < 0))
                {
                    strDeviceNames = ((strDeviceNames == "") ? "" : strDeviceNames + ',') + name;
                    strDeviceAddrs = ((strDeviceAddrs == "") ? "" : strDeviceAddrs + ',') + addr;

                    deviceNames = strDeviceNames.Split(',');
                    deviceAddrs = strDeviceAddrs.Split(',');

                    TSSettings.Instance.DeviceNames     = strDeviceNames;
                    TSSettings.Instance.DeviceAddresses = strDeviceAddrs;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes the first entry with a matching address from the paired arrays, writes both
        /// strings back to TSSettings, removes the matching unit from btDeviceList and, on BBStack,
        /// compacts the slot arrays. If deviceAddrs is null, AddRange throws ArgumentNullException
        /// and the catch skips straight to the slot step.
        /// </summary>
        public void removeDeviceFromMemoryAndXML(string devName, string devAddr)
        {
            try
            {
                System.Collections.Generic.List<string> strAddrs    = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<string> strNames    = new System.Collections.Generic.List<string>();

                strAddrs.AddRange(deviceAddrs);
                strNames.AddRange(deviceNames);

                bool found = false;
                for (int i = 0; i < strAddrs.Count && !found; i++)
                {
                    if (strAddrs[i] == devAddr)
                    {
                        strAddrs.RemoveAt(i);
                        strNames.RemoveAt(i);

                        deviceAddrs = strAddrs.ToArray();
                        deviceNames = strNames.ToArray();

                        found       = true;
                    }
                }

                // Rebuilds both joined strings from the arrays left after the removal, keeping
                // names and addresses paired by index; removing the last unit leaves them empty.
                if (found)
                {
                    strDeviceAddrs  = strDeviceNames = "";
                    if (deviceAddrs.Length > 0)
                    {
                        strDeviceAddrs  = deviceAddrs[0];
                        strDeviceNames  = deviceNames[0];
                    }

                    for (int i = 1; i < deviceAddrs.Length; i++)
                    {
                        strDeviceAddrs  = strDeviceAddrs + ',' + deviceAddrs[i];
                        strDeviceNames  = strDeviceNames + ',' + deviceNames[i];
                    }
                }

                TSSettings.Instance.DeviceNames     = strDeviceNames;
                TSSettings.Instance.DeviceAddresses = strDeviceAddrs;

                foreach (BtDevice item in btDeviceList)
                {
                    if (item.DeviceAddr == devAddr)
                    {
                        btDeviceList.Remove(item);
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }

            if (BTType == StackType.BBStack)
            {
                for (int i = 0; i < BBBTDevices.Length; i++)
                {
                    if (BBBTDevices[i] != null)
                    {
                        if ((BBBTDevices[i].bdAddress[5].ToString("X2") + ':' +
                            BBBTDevices[i].bdAddress[4].ToString("X2") + ':' +
                            BBBTDevices[i].bdAddress[3].ToString("X2") + ':' +
                            BBBTDevices[i].bdAddress[2].ToString("X2") + ':' +
                            BBBTDevices[i].bdAddress[1].ToString("X2") + ':' +
                            BBBTDevices[i].bdAddress[0].ToString("X2")) == devAddr)
                        {
                            // Shifts each following slot down by one so that used slots stay
                            // contiguous from index 0, which the null-terminated scans depend on.
                            while (i < BBBTDevices.Length - 3 && BBBTDevices[i + 1] != null)
                            {
                                BBBTDevices[i] = BBBTDevices[i + 1];
                                BBBTNames[i] = BBBTNames[i + 1];
                                BBBTTimesSinceLastDetected[i] = BBBTTimesSinceLastDetected[i + 1];
                                i++;
                            }

                            BBBTDevices[i] = null;
                            BBBTNames[i] = null;
                            BBBTTimesSinceLastDetected[i] = 0;

                            // Moves the search index back by one so the next pass does not skip
                            // the device that moved into the freed slot.
                            BBDevIDX--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads both joined strings from TSSettings and splits them into the paired arrays. An
        /// empty name string empties both strings. Only the in-memory names are cleaned; the stored
        /// strings keep their raw form.
        /// </summary>
        public void loadCachedBTNames()
        {
            strDeviceAddrs = TSSettings.Instance.DeviceAddresses;
            strDeviceNames = TSSettings.Instance.DeviceNames;
            if (strDeviceNames == "")
            {
                strDeviceNames = "";
                strDeviceAddrs = "";
            }

            if (strDeviceAddrs != "")
            {
                deviceAddrs = strDeviceAddrs.Split(',');
                deviceNames = strDeviceNames.Split(',');
            }

            if (strDeviceNames != "" && deviceNames != null && deviceNames.Length > 0)
            {
                for (int i = 0; i < deviceNames.Length; i++)
                {
                    // "&amp;" is decoded before "&&" is collapsed, and the longer prefixes are
                    // stripped before the shorter one they start with, so neither leaves a GIV_ or
                    // GII_ remainder.
                    deviceNames[i] = deviceNames[i].Replace("&amp;", "&").Replace("&&", "&").Replace("LANLEREX_GIV_", "").Replace("LANLEREX_GII_", "").Replace("LANLEREX_", "");
                }

                // A count mismatch means the pairing cannot be trusted, so both arrays and both
                // stored settings are emptied.
                if (deviceNames.Length != deviceAddrs.Length)
                {
                    deviceAddrs = new string[0];
                    deviceNames = new string[0];

                    TSSettings.Instance.DeviceAddresses = "";
                    TSSettings.Instance.DeviceNames     = "";
                }
            }
        }

        /// <summary>
        /// Rebuilds the stored name string, putting strNew at each index whose address equals
        /// deviceAddr. For example, addresses "A,B", names "x,y", deviceAddr "B" and strNew "z"
        /// give "x,z," and then "x,z". The name string must have at least as many entries as the
        /// address string. The in-memory names are not changed.
        /// </summary>
        public void resetCachedBTName(string strOld, string strNew, string deviceAddr)
        {
            string strAddrs     = TSSettings.Instance.DeviceAddresses;
            string[] addrs      = strAddrs.Split(',');
            string[] names      = TSSettings.Instance.DeviceNames.Split(',');
            string newNames     = "";

            for (int i = 0; i < addrs.Length; i++)
                newNames        += (((addrs[i] == deviceAddr) ? strNew : names[i]) + ',');

            newNames            = newNames.TrimEnd(',');

            TSSettings.Instance.DeviceNames    = newNames;
        }

        /// <summary>
        /// BBStack and MSStack each start one background pass, and that pass starts the next.
        /// Widcomm enables the timer and starts the stack's own search. searchCount is not reset
        /// here; startSearch does that.
        /// </summary>
        public void startDeviceSpecificSearch()
        {
            Searching = true;
            if (BTType == StackType.BBStack)
            {
                Thread t = new Thread(new ThreadStart(SearchBBDevices));
                t.Start();
            }
            else if (BTType == StackType.MSStack)
            {
                m_btClient.continueSearching = true;
                //Assign Device Search Function to Thread
                Thread t = new Thread(new ThreadStart(SearchMSDevices));
                t.Start();
            }
            else if (BTType == StackType.Widcomm)
            {
                widcommSearchTimer.Enabled = true;
                m_btStack.StartDeviceSearch();
            }
        }

        //Device Search Thread
        private void SearchBBDevices()
        {
            // One pass on a worker thread. searchCount rises from 0 to 4 across the chained
            // passes, so a search makes four passes. A slot without a name when first reached is
            // passed over and, since BBDevIDX moves on anyway, is not revisited in this search.
            if (BTType == StackType.BBStack && Searching)
            {
                searchCount++;

                ALWrap.searchDevices((byte)(BBSearchedAlready ? 10 : 2), ref BBBTDevices, ref BBBTNames, ref BBBTTimesSinceLastDetected);
                // stopSearch may have run while searchDevices was blocking, so the pass ends
                // before reporting anything.
                if (!Searching)
                    return;

                BBSearchedAlready = true;

                while (BBDevIDX < BBBTDevices.Length)
                {
                    if (BBBTDevices[BBDevIDX] == null)
                        break;

                    if (BBBTNames[BBDevIDX] != null)
                    {
                        BtDevice btDev;
                        if (Environment.OSVersion.Version.Major < 5.0)
                        {
                            btDev = new BtDevicePPC(BBBTDevices[BBDevIDX].bdAddress[5].ToString("X2") + ':' + BBBTDevices[BBDevIDX].bdAddress[4].ToString("X2") + ':' +
                                                    BBBTDevices[BBDevIDX].bdAddress[3].ToString("X2") + ':' + BBBTDevices[BBDevIDX].bdAddress[2].ToString("X2") + ':' +
                                                    BBBTDevices[BBDevIDX].bdAddress[1].ToString("X2") + ':' + BBBTDevices[BBDevIDX].bdAddress[0].ToString("X2"));
                        }
                        else
                        {
                            btDev = new BtDeviceWM5(BBBTDevices[BBDevIDX].bdAddress[5].ToString("X2") + ':' + BBBTDevices[BBDevIDX].bdAddress[4].ToString("X2") + ':' +
                                                    BBBTDevices[BBDevIDX].bdAddress[3].ToString("X2") + ':' + BBBTDevices[BBDevIDX].bdAddress[2].ToString("X2") + ':' +
                                                    BBBTDevices[BBDevIDX].bdAddress[1].ToString("X2") + ':' + BBBTDevices[BBDevIDX].bdAddress[0].ToString("X2"));
                        }
                        btDev.DeviceName            = BBBTNames[BBDevIDX];
                        btDev.DeviceClass           = eBTDEVCLASS.BTDEVCLASS_PHONE;
                        btDev.DeviceType            = eBTDEVTYPE.BTDEVTYPE_PHONE_MODEM;
                        btDev.numberTimesNotFoundAgain = 0;
                        m_FoundDeviceHdlr(btDev);
                    }
                    BBDevIDX++;
                }

                updateOutofRangeUnits();

                m_RefreshOutOfRangeUnitsHdlr();

                // Each pass starts a new thread for the next pass instead of looping, and the
                // final pass reports the search as finished.
                if (searchCount < 4 && Searching)
                {
                    Thread t = new Thread(new ThreadStart(SearchBBDevices));
                    t.Start();
                }
                else
                {
                    m_UpdateSearchStateHdlr(false);
                    return;
                }
            }
        }

        //Device Search Thread
        private void SearchMSDevices()
        {
            // One pass on a worker thread. Each discovery attempt follows a 200 ms sleep and is
            // accepted once it takes at least 0.1 s. Eight attempts that all return faster stop
            // the search and raise the bluetooth error event. Two chained passes make one search.
            if (BTType == StackType.MSStack && Searching)
            {
                searchCount++;

                DateTime dt             = DateTime.Now;
                BluetoothDeviceInfo[] devices = null;

                double totalSec         = 0;

                int k;
                for (k = 0; k < 8 && Searching; k++)
                {
                    Thread.Sleep(200);
                    dt          = DateTime.Now;
                    devices     = m_btClient.DiscoverDevices(100, false, false, true);
                    totalSec    = (DateTime.Now - dt).TotalSeconds;

                    if (totalSec >= 0.1 || !Searching)
                        break;
                }
                if (k == 8 && Searching)
                {
                    Searching = false;
                    if(btErrorHandlers != null)
                    btErrorHandlers(bluetoothErrors.microsoftStackCrappedOutDuringSearch);
                }

                // Covers both a stop from stopSearch and the error case above; neither reports the
                // end of the search from here.
                if (!Searching)
                    return;

                foreach (BluetoothDeviceInfo device in devices)
                {
                    if (!Searching)
                        return;

                    BtDevice btDev;
                    if (Environment.OSVersion.Version.Major < 5.0)
                        btDev = new BtDevicePPC(device.DeviceAddress.ToString());
                    else
                        btDev = new BtDeviceWM5(device.DeviceAddress.ToString());

                    btDev.DeviceName = device.DeviceName;
                    btDev.DeviceClass = eBTDEVCLASS.BTDEVCLASS_PHONE;
                    btDev.DeviceType = eBTDEVTYPE.BTDEVTYPE_PHONE_MODEM;

                    if (m_FoundDeviceHdlr != null)
                        m_FoundDeviceHdlr(btDev);
                }
                if (Searching)
                    updateOutofRangeUnits();

                if (Searching && m_RefreshOutOfRangeUnitsHdlr != null)
                    m_RefreshOutOfRangeUnitsHdlr();

                // searchCount is 1 after the first pass and 2 after the second, so this starts
                // exactly one follow-up pass.
                if (searchCount < 2 && Searching)
                {
                    Thread t = new Thread(new ThreadStart(SearchMSDevices));
                    t.Start();
                }
                else
                {
                    if (m_UpdateSearchStateHdlr != null)
                        m_UpdateSearchStateHdlr(false);
                    return;
                }
            }
        }
        #endregion

        #region BTConnMgr methods - manage BT stack Interface, restart4PwrCycle.
        /// <summary>
        /// On BBStack, hands the restart to ALWrap. On Widcomm, drops the active connections and
        /// the stack, waits one second and builds and connects a new stack for the OS version. The
        /// event subscriptions from BT_Init remain because BtStack's events are static. MSStack and
        /// NONE do nothing.
        /// </summary>
        public void restart4PwrCycle()
        {
            if (BTType == StackType.BBStack)
            {
                ALWrap.restart4PwrCycle();
            }
            else if (BTType == StackType.Widcomm)
            {
                m_btStack.deleteActiveConnections();
                m_btStack.Disconnect();
                m_btStack   = null;
                Thread.Sleep(1000);

                if (Environment.OSVersion.Version.Major < 5.0)
                    m_btStack = new BtStackPPC();
                else
                    m_btStack = new BtStackWM5();

                m_btStack.Connect();
            }
        } 
        #endregion
	}
}
