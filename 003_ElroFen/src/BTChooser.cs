/*
 * Presents a picker for Bluetooth units: saved units are listed as offline, and units found by the
 * shared connection manager's search are listed as online. Each list row is a string array of
 * status, name and address, sorted by the list control. The constructor and Load register
 * callbacks on HomeFrm.instance.connMgr, and Closing clears them. Two UI timers run the search
 * animation, a connect countdown, redraws and button syncing. Connect stores the chosen device in
 * connMgr.ConnectedDev and returns Yes; Home returns Cancel, and a Bluetooth error returns Abort.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Runtime.CompilerServices;
using BelmeLor;
using BelmeLor.Controls;
using ElroFen.Controls;
using ButtonWImgBg = ElroFen.Controls.ButtonWImgBg;
using InTheHand.Net.Sockets;

namespace ElroFen
{
	public class BTChooser: TSForm
	{
		public delegate void UpdatingListFromSearchThread(string selectedBTAddress);
        /// <summary>
        /// Public access to the list-update delegate; add and remove are synchronized on the
        /// instance, so a search thread and the UI thread cannot change the handler chain at the
        /// same time.
        /// </summary>
        public event UpdatingListFromSearchThread  m_updateDeviceListHdlr
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				updateDeviceListHandlers += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				updateDeviceListHandlers -= value;
			}
		}

		private const int TIMER_SEARCH_RETRY = 30000;		
		private delegate void handleBlueToothErrorsDlgt(BTConnMgr.bluetoothErrors btError);
		/// <summary>
		/// Builds the larger layout, which the constructor uses when the primary screen is at least
		/// 641 pixels high; controls sit directly on the form, and only this layout hooks Resize to
		/// keep portrait orientation.
		/// </summary>
		private void InitializeComponent800()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BTChooser));
			this.btAnim2 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.searchAnimTimer = new System.Windows.Forms.Timer();
			this.panel3 = new System.Windows.Forms.Panel();
			this.label5 = new System.Windows.Forms.Label();
			this.devList = new ElroFen.Controls.deviceList();
			this.btnHome = new BelmeLor.Controls.PPCToolTipButton();
			this.btnRefresh1 = new ElroFen.Controls.ButtonWImgBg();
			this.btnConnect = new BelmeLor.Controls.PPCToolTipButton();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// btAnim2
			// 
			this.btAnim2.Image = ((System.Drawing.Image)(resources.GetObject("btAnim2.Image")));
			// The countdown and Connect enabling in the timer ticks rely on btnConnect starting
			// disabled here and in the small layout.
			this.btAnim2.Location = new System.Drawing.Point(189, 24);
			this.btAnim2.Name = "btAnim2";
			this.btAnim2.Size = new System.Drawing.Size(38, 32);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(46, 31);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(140, 20);			
			this.label1.Text = "All units:";
			// 
			// searchAnimTimer
			// 
			this.searchAnimTimer.Interval = 250;
			this.searchAnimTimer.Tick += new System.EventHandler(this.searchAnimTimer_Tick);
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.Color.RoyalBlue;
			this.panel3.Controls.Add(this.label5);
			this.panel3.Location = new System.Drawing.Point(1, 1);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(238, 17);
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.label5.ForeColor = System.Drawing.Color.White;
			this.label5.Location = new System.Drawing.Point(3, -1);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(160, 17);			
			this.label5.Text = "BelmeLor Mobile";
			// 
			// devList
			// 
			this.devList.IsKnownList = true;
			this.devList.ListHeight = 4;
			this.devList.Location = new System.Drawing.Point(7, 62);
			this.devList.Name = "devList";
			this.devList.Size = new System.Drawing.Size(226, 283);
			this.devList.TabIndex = 7;
			this.devList.Text = "deviceList1";
			this.devList.OnMouseHold += new System.EventHandler(this.devList_OnMouseHold);
			this.devList.SelectedIndexChanged += new System.EventHandler(this.devList_selectedIndexChanged);
			// 
			// btnHome
			// 
			this.btnHome.BtnText = "Home";
			this.btnHome.BtnTextSize = 12;
			this.btnHome.Location = new System.Drawing.Point(127, 352);
			this.btnHome.Name = "btnHome";
			this.btnHome.NoteCaption = "Add dialog";
			this.btnHome.NoteText = "test";
			this.btnHome.Size = new System.Drawing.Size(100, 37);
			this.btnHome.StrImgDisabled = "37_100";
			this.btnHome.StrImgDn = "37_100b";
			this.btnHome.StrImgUp = "37_100b";
			this.btnHome.Click += new System.EventHandler(this.btnHome_Click);
			// 
			// btnRefresh1
			// 
			this.btnRefresh1.Enabled = false;
			this.btnRefresh1.Location = new System.Drawing.Point(9, 24);
			this.btnRefresh1.Name = "btnRefresh1";
			this.btnRefresh1.NoteCaption = "Refresh";
			this.btnRefresh1.NoteText = "Click to refresh";
			this.btnRefresh1.Size = new System.Drawing.Size(28, 28);
			this.btnRefresh1.StrImgDisabled = "refresh_dis.bmp";
			this.btnRefresh1.StrImgDn = "refresh_dn.bmp";
			this.btnRefresh1.StrImgUp = "refresh_up.bmp";
			this.btnRefresh1.Click += new System.EventHandler(this.btnRefresh1_Click);
			// 
			// btnConnect
			// 
			this.btnConnect.BtnText = "Connect";
			this.btnConnect.BtnTextSize = 12;
			this.btnConnect.Enabled = false;
			this.btnConnect.Location = new System.Drawing.Point(14, 352);
			this.btnConnect.Name = "btnConnect";
			this.btnConnect.NoteCaption = "aa";
			this.btnConnect.NoteText = "add Note";
			this.btnConnect.Size = new System.Drawing.Size(100, 37);
			this.btnConnect.StrImgDisabled = "37_100";
			this.btnConnect.StrImgDn = "37_100g";
			this.btnConnect.StrImgUp = "37_100g";
			this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
			// 
			// BTChooser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.ControlBox = false;
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.devList);
			this.Controls.Add(this.btnHome);
			this.Controls.Add(this.btnRefresh1);
			this.Controls.Add(this.btnConnect);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btAnim2);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BTChooser"; this.Text = "BelmeLor Mobile";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.BTChooser_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.BTChooser_Closing);
			this.Resize += new System.EventHandler(this.BTChooser_Resize);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Builds the compact layout for screens under 641 pixels high; the list and the Connect
		/// and Home buttons sit in pnlContainer, anchored so they follow the panel's right and
		/// bottom edges.
		/// </summary>
		private void InitializeComponent320()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BTChooser));
			this.btAnim2 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.searchAnimTimer = new System.Windows.Forms.Timer();
			this.panel3 = new System.Windows.Forms.Panel();
			this.label5 = new System.Windows.Forms.Label();
			this.devList = new ElroFen.Controls.deviceList();
			this.btnHome = new BelmeLor.Controls.PPCToolTipButton();
			this.btnRefresh1 = new ElroFen.Controls.ButtonWImgBg();
			this.btnConnect = new BelmeLor.Controls.PPCToolTipButton();
			this.pnlContainer = new System.Windows.Forms.Panel();
			this.panel3.SuspendLayout();
			this.pnlContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// btAnim2
			// 
			this.btAnim2.Image = ((System.Drawing.Image)(resources.GetObject("btAnim2.Image")));
			this.btAnim2.Location = new System.Drawing.Point(193, 21);
			this.btAnim2.Name = "btAnim2";
			this.btAnim2.Size = new System.Drawing.Size(40, 34);
			this.btAnim2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(40, 28);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(138, 20);			
			this.label1.Text = "All units:";
			// 
			// searchAnimTimer
			// 
			this.searchAnimTimer.Interval = 250;
			this.searchAnimTimer.Tick += new System.EventHandler(this.searchAnimTimer_Tick);
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.Color.RoyalBlue;
			this.panel3.Controls.Add(this.label5);
			this.panel3.Location = new System.Drawing.Point(1, 1);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(238, 17);
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.label5.ForeColor = System.Drawing.Color.White;
			this.label5.Location = new System.Drawing.Point(3, -1);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(160, 17);
			this.label5.Text = "BelmeLor Mobile";
			// 
			// devList
			// 
			this.devList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.devList.IsKnownList = true;
			this.devList.ListHeight = 8;
			this.devList.Location = new System.Drawing.Point(8, 1);
			this.devList.Name = "devList";
			this.devList.Size = new System.Drawing.Size(222, 225);
			this.devList.TabIndex = 7;
			this.devList.Text = "deviceList1";
			this.devList.OnMouseHold += new System.EventHandler(this.devList_OnMouseHold);
			this.devList.SelectedIndexChanged += new System.EventHandler(this.devList_selectedIndexChanged);
			// 
			// btnHome
			// 
			this.btnHome.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnHome.BtnText = "Home";
			this.btnHome.BtnTextSize = 12;
			this.btnHome.Location = new System.Drawing.Point(126, 228);
			this.btnHome.Name = "btnHome";
			this.btnHome.NoteCaption = "Add dialog";
			this.btnHome.NoteText = "test";
			this.btnHome.Size = new System.Drawing.Size(100, 37);
			this.btnHome.StrImgDisabled = "37_100";
			this.btnHome.StrImgDn = "37_100b";
			this.btnHome.StrImgUp = "37_100b";
			this.btnHome.Click += new System.EventHandler(this.btnHome_Click);
			// 
			// btnRefresh1
			// 
			this.btnRefresh1.Enabled = false;
			this.btnRefresh1.Location = new System.Drawing.Point(9, 22);
			this.btnRefresh1.Name = "btnRefresh1";
			this.btnRefresh1.NoteCaption = "Refresh";
			this.btnRefresh1.NoteText = "Click to refresh";
			this.btnRefresh1.Size = new System.Drawing.Size(28, 28);
			this.btnRefresh1.StrImgDisabled = "refresh_dis.bmp";
			this.btnRefresh1.StrImgDn = "refresh_dn.bmp";
			this.btnRefresh1.StrImgUp = "refresh_up.bmp";
			this.btnRefresh1.Click += new System.EventHandler(this.btnRefresh1_Click);
			// 
			// btnConnect
			// 
			this.btnConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnConnect.BtnText = "Connect";
			this.btnConnect.BtnTextSize = 12;
			this.btnConnect.Enabled = false;
			this.btnConnect.Location = new System.Drawing.Point(14, 228);
			this.btnConnect.Name = "btnConnect";
			this.btnConnect.NoteCaption = "aa";
			this.btnConnect.NoteText = "add Note";
			this.btnConnect.Size = new System.Drawing.Size(100, 37);
			this.btnConnect.StrImgDisabled = "37_100";
			this.btnConnect.StrImgDn = "37_100g";
			this.btnConnect.StrImgUp = "37_100g";
			this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
			// 
			// pnlContainer
			// 
			this.pnlContainer.Controls.Add(this.devList);
			this.pnlContainer.Controls.Add(this.btnConnect);
			this.pnlContainer.Controls.Add(this.btnHome);
			this.pnlContainer.Location = new System.Drawing.Point(1, 54);
			this.pnlContainer.Name = "pnlContainer";
			this.pnlContainer.Size = new System.Drawing.Size(238, 266);
			// 
			// BTChooser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.ControlBox = false;
			this.Controls.Add(this.pnlContainer);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.btnRefresh1);			
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btAnim2);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BTChooser"; this.Text = "BelmeLor Mobile";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.BTChooser_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.BTChooser_Closing);
			this.panel3.ResumeLayout(false);
			this.pnlContainer.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Reports how long the client has waited, as tracked by the static m_btClient; before a
		/// client exists it reports 0 instead of throwing.
		/// </summary>
		public int secondsWait4MSStack
		{
			get 
			{
				if(m_btClient == null)
				{
					return 0;
				}				
				return m_btClient.secondsWaited;
			}
		}		
		/// <summary>
		/// Name of the unit the user connected to, set by btnConnect_Click just before the form
		/// closes with Yes, for the caller to read.
		/// </summary>
		public string returnDevName="";	
		private int idxMouseDown=-1;		
		

		/// <summary>
		/// Runs every 300 ms once the form has loaded; it repaints the list and syncs the Connect
		/// and Refresh buttons with connectEnabled and isSearching.
		/// </summary>
		System.Windows.Forms.Timer tmrRedraw = new System.Windows.Forms.Timer();
		/// <summary>
		/// Overwritten in initializeLists with the index of the last saved address checked.
		/// </summary>
		int eIDX = 5;
		/// <summary>
		/// Countdown in half-second steps before Connect may be enabled: searchAnimTimer lowers it
		/// by 1 on every second 250 ms tick, so 12 reaches 0 after 24 ticks, about six seconds.
		/// </summary>
		int timeSearching = 12;
		private static BluetoothClient m_btClient;
		private System.Windows.Forms.PictureBox btAnim2;
		ArrayList m_classID;
		ArrayList m_typeID;
		ArrayList m_name;

		private bool bluetoothError;

		private System.Windows.Forms.Label label1;
		private PPCToolTipButton btnConnect;
		private PPCToolTipButton btnHome;
		deviceList devList;
		System.Windows.Forms.Timer searchAnimTimer;
		ButtonWImgBg btnRefresh1;
		System.Windows.Forms.ImageList animImgs;
		/// <summary>
		/// Current animation frame; ticks cycle it through 1 to 8, and frame 0 is shown as the idle
		/// picture when a search ends.
		/// </summary>
		private int animImgIdx = 0;
		/// <summary>
		/// Set directly to updateDeviceList in the constructor; the public event adds to or removes
		/// from this chain.
		/// </summary>
		private UpdatingListFromSearchThread updateDeviceListHandlers;
		private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label5;
		
		public bool reconnecting;
		/// <summary>
		/// Whether the selected row may be connected to; set by the selection handler and applied
		/// to btnConnect by the timers only once the countdown is over.
		/// </summary>
		bool connectEnabled = false;		
		public bool firmwareRestart = false;		
		/// <summary>
		/// Counts manual refreshes; after more than two on the Widcomm stack, an empty search
		/// triggers a warning.
		/// </summary>
		private int Searches = 0;
		/// <summary>
		/// Mirrors connMgr's search state through switchSearchState; it starts true, so the first
		/// Load does not restart a search.
		/// </summary>
		bool isSearching = false;
		private Panel pnlContainer;
		private handleBlueToothErrorsDlgt m_handleBlueToothErrorsDlgt;		
		/// <summary>
		/// Picks a layout by screen height, loads the animation frames, hooks the connection
		/// manager callbacks and prepares the redraw timer.
		/// </summary>
		public BTChooser()
		{
			// A screen 640 pixels high or less gets the compact layout; 641 or more gets the large
			// one.
			if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height < 641)
			{
				InitializeComponent320();
			}
			else
			{
				InitializeComponent800();
			}

			animImgs = new ImageList();
			animImgs.ImageSize = new Size(32,27);
			Assembly myAssembly = Assembly.GetExecutingAssembly();			
			// Scale factor from the form width: 240 gives 1 and small frames, 480 gives 2, which
			// loads large frames at 76 by 64 and moves the picture up 6 pixels. Any value other
			// than 1 loads the large frames.
			int whSmToLg = Math.Max(1,base.Width / 220);

			if(whSmToLg == 2)
			{
				animImgs.ImageSize = new Size(76,64);
				btAnim2.Top -= 6;
			}

			// Loads frames 0 to 8 from embedded resources; all nine must exist, since the tick
			// indexes up to 8.
			for(int i = 0; i < 9; i++)
			{
				animImgs.Images.Add(new Bitmap(myAssembly.GetManifestResourceStream("ElroFen.GFX.BTAnim" + ((whSmToLg == 1)?"Sm":"Lg") + i + ".bmp") ));
			}
			
			m_classID = new ArrayList();
			m_typeID = new ArrayList();
			m_name = new ArrayList();			
			
			// The found-device and error handlers are added to the manager's chains, while the
			// refresh and search-state handlers replace whatever was set before.
			HomeFrm.instance.connMgr.m_FoundDeviceHdlr += new BTConnMgr.FoundDeviceHdlr(OnDevFound);
			HomeFrm.instance.connMgr.m_RefreshOutOfRangeUnitsHdlr = new BTConnMgr.RefreshOutOfRangeUnitsHdlr(refreshOutOfRangeUnits);		
			HomeFrm.instance.connMgr.m_UpdateSearchStateHdlr = new BTConnMgr.UpdateSearchStateHdlr(switchSearchState);					
			HomeFrm.instance.connMgr.m_BTErrorHdlr += new BTConnMgr.BTErrorHdlr(handleBlueToothErrors);
			// Kept as a field so handleBlueToothErrors can marshal errors to the UI thread with
			// Invoke without building a delegate each time.
			m_handleBlueToothErrorsDlgt = new handleBlueToothErrorsDlgt(handleBlueToothErrorsDelegate);

			updateDeviceListHandlers = new UpdatingListFromSearchThread(updateDeviceList);			
			tmrRedraw.Enabled = false;		
			tmrRedraw.Interval = 300;		
			tmrRedraw.Tick += new EventHandler(tmrRedraw_Tick);

			isSearching = true;
		}

		/// <summary>
		/// Aborts at once if a Bluetooth error arrived before the form was shown. Otherwise it
		/// fills the list with saved units, starts the timers, restarts the search if one was not
		/// running, and registers the callbacks again if a previous Closing cleared them.
		/// </summary>
		private void BTChooser_Load(object sender, System.EventArgs e)
		{	
			if(bluetoothError)
			{			
				DialogResult = DialogResult.Abort;
				return;
			}
			initializeLists();
			searchAnimTimer.Enabled=true;
			Thread.Sleep(200);
			tmrRedraw.Enabled = true;
			// Stopping before starting, with a short pause, restarts the search cleanly when the
			// manager had reported it idle.
			if(!isSearching)
			{		
				isSearching = true;
				HomeFrm.instance.connMgr.stopSearch();
				Thread.Sleep(100);
				HomeFrm.instance.connMgr.startSearch();	
			}
			// Closing sets this handler to null, so a null value shows that the form is being
			// shown again and its callbacks must be hooked once more.
			if(HomeFrm.instance.connMgr.m_RefreshOutOfRangeUnitsHdlr == null)
			{
				HomeFrm.instance.connMgr.m_FoundDeviceHdlr += new BTConnMgr.FoundDeviceHdlr(OnDevFound);
				HomeFrm.instance.connMgr.m_RefreshOutOfRangeUnitsHdlr = new BTConnMgr.RefreshOutOfRangeUnitsHdlr(refreshOutOfRangeUnits);		
				HomeFrm.instance.connMgr.m_UpdateSearchStateHdlr = new BTConnMgr.UpdateSearchStateHdlr(switchSearchState);					
				HomeFrm.instance.connMgr.m_BTErrorHdlr += new BTConnMgr.BTErrorHdlr(handleBlueToothErrors);
			}		
		}

		/// <summary>
		/// Unhooks the manager's callbacks so a search thread does not update this form after it
		/// closes, then stops both timers. Removing with a new delegate works because delegates
		/// with the same target and method compare equal.
		/// </summary>
		private void BTChooser_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{					
			HomeFrm.instance.connMgr.m_FoundDeviceHdlr =  null;
			HomeFrm.instance.connMgr.m_RefreshOutOfRangeUnitsHdlr =  null;
			HomeFrm.instance.connMgr.m_FoundDeviceHdlr =  null;
			HomeFrm.instance.connMgr.m_BTErrorHdlr -= new BTConnMgr.BTErrorHdlr(handleBlueToothErrors);
			searchAnimTimer.Enabled=false;

			tmrRedraw.Enabled = false;
			GC.Collect();
			Thread.Sleep(50);	
		}

		/// <summary>
		/// Clears any previous device choice, then adds each saved address that has not been seen
		/// in this session's btDeviceList as an offline row, with its stored name decoded.
		/// </summary>
		void initializeLists()
		{	
			try
			{			
				HomeFrm.instance.connMgr.ConnectedDev = null;
				bool foundMatch = false;
				// The null check on deviceAddrs is part of the loop condition, so an empty or
				// missing saved list simply adds nothing.
				for(int i = 0; HomeFrm.instance.connMgr.deviceAddrs != null && i < HomeFrm.instance.connMgr.deviceAddrs.Length;i++)
				{
					foundMatch = false;
					foreach(BtDevice dev in HomeFrm.instance.connMgr.btDeviceList)
					{
						if(dev.DeviceAddr == HomeFrm.instance.connMgr.deviceAddrs[i])
						{
							foundMatch = true;
							break;
						}
					}
					eIDX = i;
					if(!foundMatch)
					{				
						devList.Items.Add(new string[]{"3offline",HomeFrm.instance.connMgr.deviceNames[i].Replace("&amp;","&"),HomeFrm.instance.connMgr.deviceAddrs[i]});														
					}					
				}
				devList.sortAndRefresh("");
			}
			catch(Exception)
			{
				if(HomeFrm.instance.connMgr.deviceNames.Length != HomeFrm.instance.connMgr.deviceAddrs.Length)
				{
					devList.Items.Clear();
					HomeFrm.instance.connMgr.deviceAddrs = new string[]{};
					HomeFrm.instance.connMgr.deviceNames = new string[]{};
					TSSettings.Instance.DeviceAddresses = "";
					TSSettings.Instance.DeviceNames = "";
				}
			}
		}

		/// <summary>
		/// Called by the manager to move rows between online and offline based on how many searches
		/// in a row missed each device. A count of 4 or more turns an online row offline, and 3 or
		/// less turns an offline row back online, while the selected address is kept.
		/// </summary>
		void refreshOutOfRangeUnits()
		{
			string selectedAddress = "";			
			if(devList.SelectedIndex>-1) 
			{
				selectedAddress = ((string[])devList.Items[devList.SelectedIndex])[2];				
			}
			for(int i=0;i<HomeFrm.instance.connMgr.btDeviceList.Count;i++)
			{
				BtDevice dev = (BtDevice)HomeFrm.instance.connMgr.btDeviceList[i];
				for(int j=0;j<devList.Items.Count;j++)
				{					
					if(((string[])devList.Items[j])[2]== dev.DeviceAddr)
					{											
						if(dev.numberTimesNotFoundAgain>3 && ((string[])devList.Items[j])[0] =="1online")
						{
							((string[])devList.Items[j])[0] = "3offline";
							devList.sortAndRefresh(selectedAddress);
							// Sorting can move rows, so the same index is checked again; the row
							// just changed no longer meets either condition, which stops it from
							// flipping back and forth.
							j--;
						}
						else if(((string[])devList.Items[j])[0]== "3offline" && dev.numberTimesNotFoundAgain < 4)
						{
							((string[])devList.Items[j])[0] = "1online";
							devList.sortAndRefresh(selectedAddress);
							j--;
						}
					}
				}
			}
		}

		/// <summary>
		/// Called from the manager, possibly off the UI thread; Invoke runs the handler on the UI
		/// thread and waits for it.
		/// </summary>
		void handleBlueToothErrors(BTConnMgr.bluetoothErrors btError)
		{
            Invoke(m_handleBlueToothErrorsDlgt, btError);
		}

		/// <summary>
		/// A visible form closes with Abort at once. Before it is shown, the error is only
		/// recorded, so that BTChooser_Load aborts.
		/// </summary>
		void handleBlueToothErrorsDelegate(BTConnMgr.bluetoothErrors btError)
		{
			if (this.Visible)
			{				
				DialogResult = DialogResult.Abort;
				return;
			}
			bluetoothError = true;
		}

		/// <summary>
		/// Handles each device reported by the search. It skips devices whose name is just their
		/// address, for example name 00:11:22:33:44:55 with address 001122334455. It keeps only
		/// phone or modem devices, or those with an unset class or type, and only those with the
		/// prefix in their name unless ShowAllBTInSearch is set. It then updates a matching row or
		/// adds a new online row.
		/// </summary>
		public void OnDevFound(BtDevice device)
		{					
			if(device.DeviceAddr.Equals(device.DeviceName.Replace(":","")) || device.DeviceAddr.Equals(device.DeviceName))
			{
				return;
			}
			if(HomeFrm.instance.connMgr.Searching)
			{
				if((device.DeviceClass == eBTDEVCLASS.BTDEVCLASS_PHONE || (int)device.DeviceClass == 0))
				{					
					if(device.DeviceType == eBTDEVTYPE.BTDEVTYPE_PHONE_MODEM || (int)device.DeviceType == 0)
					{						
						if(device.DeviceName.Contains("LANLEREX_") || TSSettings.Instance.ShowAllBTInSearch)
						{							
							// The longer "LANLEREX_GIV_" and "LANLEREX_GII_" prefixes must be
							// stripped before the bare "LANLEREX_", or "LANLEREX_GIV_Truck1" would
							// become "GIV_Truck1" instead of "Truck1".
							device.DeviceName = device.DeviceName.Replace("&amp;","&").Replace("&&","&").Replace("LANLEREX_GIV_","").Replace("LANLEREX_GII_","").Replace("LANLEREX_","");							
							string selectedAddress = "";
							if(devList.SelectedIndex != -1 && devList.SelectedIndex < devList.Items.Count)
							{
								selectedAddress = ((string[])devList.Items[devList.SelectedIndex])[2];					
							}
							// nameCorrected ends up true whenever a row with this address exists,
							// not only when its name changed, so it decides whether a new row is
							// added.
							bool nameCorrected = false;
							bool found = false;
							// For an existing row, the device's miss counter is reset in
							// btDeviceList, a changed name is written to the manager's cache and
							// the row, and the row is marked online.
							for(int j=0;j<devList.Items.Count;j++)
							{
								if(device.DeviceAddr == ((string[])devList.Items[j])[2])
								{									
									foreach(BtDevice d in HomeFrm.instance.connMgr.btDeviceList)
									{
										if(device.DeviceAddr == d.DeviceAddr)
										{
											d.numberTimesNotFoundAgain = 0;
											found = true;
											break;
										}
									}
									if(((string[])devList.Items[j])[1].Replace("&amp;","&").Replace("&&","&") != device.DeviceName)
									{
										nameCorrected = true;
										HomeFrm.instance.connMgr.resetCachedBTName(((string[])devList.Items[j])[1],device.DeviceName,device.DeviceAddr);
										((string[])devList.Items[j])[1] = device.DeviceName;
									}
									((string[])devList.Items[j])[0] = "1online";																														
									nameCorrected = true;
									break;
								}
							}	
							// found is set only when the address matches both a row and a
							// btDeviceList entry; otherwise the device is appended to
							// btDeviceList.
							if(!found)
							{
								HomeFrm.instance.connMgr.btDeviceList.Add(device);
							}						
							if(!nameCorrected)
							{
								device.numberTimesNotFoundAgain = 0;
								devList.Items.Add(new string[]{"1online",device.DeviceName,device.DeviceAddr});								
							}
							// Re-sorts right away, passing the address selected earlier so the
							// list can keep that unit selected after rows move.
							updateDeviceList(selectedAddress);
						}
					}
				}
			}
		}		
		
		/// <summary>
		/// Runs every 300 ms. It repaints the list when the list asks for it, enables Connect only
		/// after the countdown ends while disabling it at once, and updates the Refresh button and
		/// animation when the search state changes.
		/// </summary>
		private void tmrRedraw_Tick(object sender, System.EventArgs e)
		{
			if(devList.redraw && this.Visible)
			{
				devList.Invalidate();
				devList.Refresh();
				devList.redraw = false;
			}
			if(btnConnect.Enabled != connectEnabled)
			{
				if(connectEnabled && timeSearching == 0)
				{
					btnConnect.Enabled = true;
				}
				if(!connectEnabled)
				{
					btnConnect.Enabled = false;
				}
			}
			// Refresh should be enabled only while idle, so equal values mean the button is out of
			// date; this block therefore runs once per change of search state.
			if(isSearching == btnRefresh1.Enabled)
			{
				btnRefresh1.Enabled = !isSearching;
				btnRefresh1.Refresh();
				if(!isSearching)
				{
					btAnim2.Image = animImgs.Images[0];
				}
				searchAnimTimer.Enabled = isSearching;
                // The warning is checked only on that change, so it appears at most once per
                // search that finishes with no online row.
                if (Searches > 2 && HomeFrm.instance.connMgr.BTType == BTConnMgr.StackType.Widcomm)
				{
					bool foundABTUnit = false;
					for(int i=0;i < devList.Items.Count;i++)
					{
						if(((string[])devList.Items[i])[0] =="1online")
						{
							foundABTUnit = true;
						}
					}
					if(!foundABTUnit)
					{												
						tsMessage.Show(this,"No bluetooth units could be found.  You may need to exit the application, disable Bluetooth, then re-enable, and restart BelmeLor.", "Bluetooth", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
					}
				}
			}

		}

		/// <summary>
		/// Advances the animation and lowers the countdown. Index 0 becomes 1, 1 becomes 2, and so
		/// on up to 8, which wraps to 1. Only even indexes subtract 1, so with timeSearching 12 the
		/// button reads 11 Connect after two ticks, and Connect becomes usable when the count
		/// reaches 0.
		/// </summary>
		private void searchAnimTimer_Tick(object sender, System.EventArgs e)
		{
			animImgIdx = ((animImgIdx % 8) + 1); 			
			int d = timeSearching;
			int inc;
			if(animImgIdx%2 != 0)
			{
				inc = 0;
			}
			else
			{
				inc = 1;
			}
			int tmpTimeSearching= (d - inc);
			// Clamped at 0, so once the countdown ends, later ticks change nothing and the button
			// text stays Connect.
			tmpTimeSearching = (tmpTimeSearching >= 0)?tmpTimeSearching:0;

			btAnim2.Image = animImgs.Images[animImgIdx];
			if(tmpTimeSearching != timeSearching)
			{
				timeSearching = tmpTimeSearching;
				if(timeSearching>0)
				{
					btnConnect.BtnText = timeSearching + " Connect";						
				}
				else
				{
					btnConnect.BtnText = "Connect";
					if(connectEnabled && btnConnect.Enabled == false)
					{
						btnConnect.Enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// Set by the manager when a search starts or stops, and by Refresh; tmrRedraw_Tick applies
		/// it to the buttons and animation.
		/// </summary>
		void switchSearchState(bool searching)
		{			
			isSearching = searching;
		}

		/// <summary>
		/// Counts the manual refresh, restarts the animation, resets the manager's search counter,
		/// and starts a device-specific search. The Refresh button is disabled on the next redraw
		/// tick.
		/// </summary>
		private void btnRefresh1_Click(object sender, System.EventArgs e)
		{			
			Searches++;
			searchAnimTimer.Enabled=true;
			HomeFrm.instance.connMgr.searchCount = 0;
			HomeFrm.instance.connMgr.startDeviceSpecificSearch();
			switchSearchState(true);
		}

		/// <summary>
		/// Stops the search and pauses before connecting. It then takes the device object for the
		/// selected address from btDeviceList, or builds one from the address alone, and closes
		/// with Yes.
		/// </summary>
		private void btnConnect_Click(object sender, System.EventArgs e)
		{
			Thread.Sleep(100);
			HomeFrm.instance.connMgr.stopSearch();
			Thread.Sleep(400);
			if(Environment.OSVersion.Version.Major > 5) {
				BTConnMgr.CancelConnection = false;
			}
			
			if(devList.Items.Count > 0 && devList.Items.Count > devList.SelectedIndex)
			{				
				for(int i=0; i < HomeFrm.instance.connMgr.btDeviceList.Count; i++)
				{
					if(((BtDevice)HomeFrm.instance.connMgr.btDeviceList[i]).DeviceAddr == ((string[])devList.Items[devList.SelectedIndex])[2])
					{
						// OS major versions below 5 use the BtDevicePPC type, and others use
						// BtDeviceWM5; the cast expects btDeviceList to hold the type that matches
						// the running OS.
						if(Environment.OSVersion.Version.Major < 5) 
						{
							HomeFrm.instance.connMgr.ConnectedDev = (BtDevicePPC)HomeFrm.instance.connMgr.btDeviceList[i];
						} 
						else 
						{
							HomeFrm.instance.connMgr.ConnectedDev = (BtDeviceWM5)HomeFrm.instance.connMgr.btDeviceList[i];
						}
					}
				}
				// initializeLists set ConnectedDev to null, so null here means the selected unit
				// was never seen in this session, for example a saved offline unit.
				if(HomeFrm.instance.connMgr.ConnectedDev == null) 
				{
					if(Environment.OSVersion.Version.Major < 5) 
					{
						HomeFrm.instance.connMgr.ConnectedDev = new BtDevicePPC(((string[])devList.Items[devList.SelectedIndex])[2]);
					} 
					else 
					{
						HomeFrm.instance.connMgr.ConnectedDev = new BtDeviceWM5(((string[])devList.Items[devList.SelectedIndex])[2]);
					}
				}
				returnDevName = ((string[])devList.Items[devList.SelectedIndex])[1];
				MainFrm.failedReconnects = 0;
				this.Hide();
				this.DialogResult = DialogResult.Yes;
				this.Close();
			}
		}

		/// <summary>
		/// Stops the search and empties the list; setting DialogResult to Cancel closes the form
		/// when it is shown as a dialog.
		/// </summary>
		private void btnHome_Click(object sender, System.EventArgs e)
		{
			HomeFrm.instance.connMgr.stopSearch();
			Thread.Sleep(200);
			devList.Items.Clear();
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// On the Widcomm stack only online rows can be connected; on other stacks any selected row
		/// can, including offline saved units.
		/// </summary>
		private void devList_selectedIndexChanged(object sender, System.EventArgs e)
		{
			if(devList.Selected)
			{                
				if(HomeFrm.instance.connMgr.BTType != BTConnMgr.StackType.Widcomm || (HomeFrm.instance.connMgr.BTType == BTConnMgr.StackType.Widcomm &&  ((string[])devList.Items[devList.SelectedIndex])[0] =="1online"))
				{
					connectEnabled=true;
				}
				else
				{
					connectEnabled=false;
				}				
			}else
			{
				connectEnabled = false;
			}
		}

		/// <summary>
		/// A long press on a row offers to remove that unit. It first selects the pressed row,
		/// skips rows marked unknown, and after a Yes removes the unit from the manager's memory
		/// and saved file and then deletes the row with that address.
		/// </summary>
		private void devList_OnMouseHold(object sender, System.EventArgs e)
		{
			if(!devList.isScrolling)
			{
				// MouseDownIndex is checked against the item count, so a press below the last row
				// does not change the selection.
				if(devList.MouseDownIndex> -1 && devList.MouseDownIndex < devList.Items.Count && devList.MouseDownIndex != devList.SelectedIndex)
				{				
					devList.SelectedIndex = devList.MouseDownIndex;
				}			
				Invalidate();
				Thread.Sleep(200);
				string[] tmp=null;
				if(devList.Items.Count > 0 && devList.SelectedIndex > -1 && devList.SelectedIndex < devList.Items.Count)
				{
					if(devList.Items[devList.SelectedIndex] != null)
					{
						tmp = (string[])devList.Items[devList.SelectedIndex];
					}
				}
				if(tmp != null) 
				{
					if(tmp[0] == "2unknown")
					{
						return;
					}
					if(tsMessage.Show(this, "Remove unit \"" + tmp[1] + "\" from selection list?", "Remove", MessageBoxButtons.YesNo, tsMessage.WarningLevel.BLUE) == DialogResult.Yes)
					{
						string name = tmp[1];						
						string addr = tmp[2];
						HomeFrm.instance.connMgr.removeDeviceFromMemoryAndXML(name,addr);
						btnConnect.Enabled = false;
						for(int j=0;j< devList.Items.Count;j++)
						{
							if(((string[])devList.Items[j])[2]==addr)
							{
								devList.Items.RemoveAt(j);
								devList.SelectedIndex = -1;
								devList.Refresh();
								break;
							}
						}
					}
				}
			}
		}
        
		/// <summary>
		/// Handler placed in updateDeviceListHandlers and also called directly; it re-sorts and
		/// redraws, keeping the given address selected.
		/// </summary>
		private void updateDeviceList(string selectedBTAddress)
		{			
			devList.sortAndRefresh(selectedBTAddress);
		}

		/// <summary>
		/// Holds the portrait screen orientation on every resize.
		/// </summary>
		private void BTChooser_Resize(object sender, System.EventArgs e) {
			MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
		}
	}
}
