/*
 * Shows a live table of sensor radio packets, one row per sensor, with an optional history list
 * for one selected sensor. SensorTrackerData listens on the shared connection link and hands each
 * RFPacket to addItem, which moves onto the form's thread. addItem files the packet in the static
 * blob store, then updates the sensor row and, for the selected sensor, a history row. Rows are
 * twelve-column string arrays, and addItem, buildHistory, getDetails and the sort comparer all
 * index them by the same column positions. A sort menu chooses the column and direction, the
 * Details button swaps between the two lists, and timers repaint ages and close the form once it
 * is hidden or the link is no longer open. Closing stops the listener on a worker thread while
 * this thread keeps handling messages.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using BelmeLor;
using BelmeLor.Coms;
using BelmeLor.Util;
using ElroFen.Controls;
using ButtonWImgBgNS = ElroFen.Controls.ButtonWImgBg;
using BelmeLor.Controls;

namespace ElroFen
{
    public class SensorTracker : TSForm
    {
        bool result = true;
        private IContainer components;
        private Panel panel1;
        private ButtonWImgBgNS btnBack;
        private Panel panel4;
        private Label label9;
        private STList iList_Sensors;
        /// <summary>
        /// Owns the listening session; addItem receives packets through the handler registered in
        /// the constructor, and the same handler is removed again on close.
        /// </summary>
        private SensorTrackerData STData = new SensorTrackerData();
        private STList iList_History;
        /// <summary>
        /// Read from settings once, when the form is built; no shown code reassigns it or isC, so
        /// every row formatted by this form uses the same units.
        /// </summary>
        private bool isKPA = TSSettings.Instance.IsKPA;
        private bool isC = TSSettings.Instance.IsCelsius;
        /// <summary>
        /// Shared comparer. Its columnId and ascending also decide where addItem inserts a new row,
        /// so a new row lands close to where the current sort would put it.
        /// </summary>
        private STListComparer listSorter = new STListComparer();

        private PPCToolTipButton btnPress;
        private ContextMenu sortMnu;
        private PPCToolTipButton btnSort;
        private Panel pDiagnostic;
        private PictureBox picALBatt;
        private PictureBox picAlert;
        private System.Windows.Forms.Timer tMinute;
        private Label txtDiagnostic;
        private ImageList imgWarnings;
        private PPCToolTipButton btnDetails;
        /// <summary>
        /// One delegate instance serves three uses: it is registered with STData, used to re-enter
        /// addItem through Invoke, and removed on close.
        /// </summary>
        private SensorTrackerData.AddRFPacketEvent AddRFPacketEvent;
        /// <summary>
        /// Flipped by btnPress_Click and copied into both lists' isPrsAbsolute.
        /// </summary>
        bool isPresAbsolute = false;
        /// <summary>
        /// True while the history list is displayed. It decides which list sortOnColumn sorts and
        /// whether addItem writes history rows.
        /// </summary>
        private bool historyShowing = false;
        /// <summary>
        /// Chooses the status-line text in getDetails: the packet's own text when true, or the Rx
        /// count and RSSI when false.
        /// </summary>
        public bool IsDiagnosticShown;
        private bool detailsShown;
        /// <summary>
        /// Parsed as hex from the ID column of the selected sensor row and compared with each
        /// packet's IDval in addItem.
        /// </summary>
        private int selectedSensID;
        /// <summary>
        /// The last column that sortOnColumn accepted; refreshLists sorts on it again after every
        /// packet.
        /// </summary>
        private int sortColumn;

        /// <summary>
        /// Direction marker followed by a short column label, rebuilt by updateButton. The starting
        /// value matches menu item 0's starting text.
        /// </summary>
        string txtSortBtn = "Λ ID";
        /// <summary>
        /// Polled every 400 ms from the constructor onward. It ends the form when the form is
        /// hidden or the link is not open.
        /// </summary>
        System.Windows.Forms.Timer tmrCheckConn = new System.Windows.Forms.Timer();
        /// <summary>
        /// The delegates and the connection timer are set up before the layout, and the layout
        /// before the handlers, because the handlers and refreshLists use the lists and menu it
        /// creates. The packet handler is registered before startST so early packets reach addItem.
        /// </summary>
        public SensorTracker()
        {
            // Stored as delegates so that Invoke can run CloseForm and refreshLists on the form's
            // thread.
            iCloseForm = new closeForm(CloseForm);
            iRefreshLists = new RefreshLists(refreshLists);
            tmrCheckConn.Tick += new EventHandler(tmrCheckConn_Tick);
            tmrCheckConn.Interval = 400;
            tmrCheckConn.Enabled = true;
            // The form's window is made before its controls: under Mono a list whose window exists
            // before its form's stays outside the form and is never seen, and packets that arrive
            // before ShowDialog need the window for Invoke.
            IntPtr handle = Handle;
            // The 320 layout is picked for screen heights up to 640, the 800 layout above that.
            // For example, a height of 640 gives the 320 layout and a height of 800 gives the 800
            // layout.
            if (Screen.PrimaryScreen.Bounds.Height < 641)
                    InitializeComponent320();
                else
                    InitializeComponent800();

            // blob is static and outlives the form. Clearing it here stops sensors from an earlier
            // session from showing up in buildHistory and the sorting checks.
            blob.clearLists();
            // A separate flag from the height test above. When it is set, both lists show 9 rows
            // instead of the 6 set in either layout.
            if (MainFrm.is800Res)
            {
                iList_Sensors.ListSize = 9;
                iList_History.ListSize = 9;
            }

            // Puts the history list on top of the sensor list so that swapping Visible replaces
            // one with the other in place. The 800 layout first places the history list at x =
            // 300.
            iList_History.Location = iList_Sensors.Location;

            IsDiagnosticShown = TSSettings.Instance.STDiagnostic;

            AddRFPacketEvent = new SensorTrackerData.AddRFPacketEvent(addItem);
            // Registered before startST, so no packet delivered after listening begins is missed
            // by addItem.
            STData.AddPacketHandler(this.AddRFPacketEvent);
            STData.setUProps(MainFrm.m_unitProps);
            // Listening runs on the same link that HomeFrm's connection manager uses, and whose
            // callback is hooked below.
            STData.startST(HomeFrm.instance.connMgr.link);
            Thread.Sleep(100);

            // Removed in SensorTracker_Closing with a new delegate instance. That works because
            // delegates compare equal by target and method.
            HomeFrm.instance.connMgr.link.m_callback += new Connection.ResultCallback(c_m_callback);

            iList_Sensors.isSensorList = true;
            iList_History.isSensorList = false;
            // Hides both alert icons and empties the status text until a row is selected.
            DetailsShown = false;
            // The menu position of each item is its column id: 0 ID, 1 Age, 2 packet count, 3
            // pressure, 4 temperature, 5 to 7 the three alerts, 8 RSSI. sortOnColumn,
            // updateButton's switch and listSorter all depend on this order.
            sortMnu.MenuItems.Add(new MenuItem());
            sortMnu.MenuItems[0].Text = "Λ ID";
            sortMnu.MenuItems.Add(new MenuItem());
            sortMnu.MenuItems[1].Text = "Age";
            sortMnu.MenuItems.Add(new MenuItem());
            sortMnu.MenuItems[2].Text = "Packet Count(Rx)";
            sortMnu.MenuItems.Add(new MenuItem());
            sortMnu.MenuItems[3].Text = "Pressure";
            sortMnu.MenuItems.Add(new MenuItem());
            sortMnu.MenuItems[4].Text = "Temperature";
            sortMnu.MenuItems.Add(new MenuItem());
            sortMnu.MenuItems[5].Text = "Alert - General";
            sortMnu.MenuItems.Add(new MenuItem());
            sortMnu.MenuItems[6].Text = "Alert - Sensor";
            sortMnu.MenuItems.Add(new MenuItem());
            sortMnu.MenuItems[7].Text = "Alert - Battery";
            sortMnu.MenuItems.Add(new MenuItem());
            sortMnu.MenuItems[8].Text = "RSSI";
            // Each handler passes its own fixed index to sortOnColumn and updateButton, so the
            // handlers must stay in step with the item order above.
            sortMnu.MenuItems[0].Click += new EventHandler(this.mnuMenuItem0_Click);
            sortMnu.MenuItems[1].Click += new EventHandler(this.mnuMenuItem1_Click);
            sortMnu.MenuItems[2].Click += new EventHandler(this.mnuMenuItem2_Click);
            sortMnu.MenuItems[3].Click += new EventHandler(this.mnuMenuItem3_Click);
            sortMnu.MenuItems[4].Click += new EventHandler(this.mnuMenuItem4_Click);
            sortMnu.MenuItems[5].Click += new EventHandler(this.mnuMenuItem5_Click);
            sortMnu.MenuItems[6].Click += new EventHandler(this.mnuMenuItem6_Click);
            sortMnu.MenuItems[7].Click += new EventHandler(this.mnuMenuItem7_Click);
            sortMnu.MenuItems[8].Click += new EventHandler(this.mnuMenuItem8_Click);
            // A failed start only shows a message. The form still opens with empty lists.
            if (STData.IsListening == false)
            {
                MessageBox.Show("Couldn't start Sensor Tracker");
            }

            // The value the caller sees unless CloseForm or the back button replaces it (with No
            // or Yes).
            DialogResult = DialogResult.Retry;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tall-screen layout. Only the vertical layout differs from
        /// InitializeComponent320: the lists are 324 and 326 high, pDiagnostic sits at y = 378 (51
        /// + 324 = 375, plus a small gap), and the history list starts off to the side at x = 300.
        /// </summary>
        private void InitializeComponent800()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SensorTracker));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnDetails = new BelmeLor.Controls.PPCToolTipButton();
            this.btnSort = new BelmeLor.Controls.PPCToolTipButton();
            this.btnPress = new BelmeLor.Controls.PPCToolTipButton();
            this.btnBack = new ButtonWImgBgNS();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.sortMnu = new System.Windows.Forms.ContextMenu();
            this.pDiagnostic = new System.Windows.Forms.Panel();
            this.picALBatt = new System.Windows.Forms.PictureBox();
            this.picAlert = new System.Windows.Forms.PictureBox();
            this.txtDiagnostic = new System.Windows.Forms.Label();
            this.tMinute = new System.Windows.Forms.Timer();
            this.imgWarnings = new System.Windows.Forms.ImageList();
            this.iList_History = new ElroFen.Controls.STList();
            this.iList_Sensors = new ElroFen.Controls.STList();
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.pDiagnostic.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel1.Controls.Add(this.btnDetails);
            this.panel1.Controls.Add(this.btnSort);
            this.panel1.Controls.Add(this.btnPress);
            this.panel1.Controls.Add(this.btnBack);
            // The toolbar sits under the 17-pixel title panel at y = 1, which is why it starts at
            // y = 19.
            this.panel1.Location = new System.Drawing.Point(1, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(238, 31);
            // 
            // btnDetails
            // 
            this.btnDetails.BtnText = "   ";
            this.btnDetails.BtnTextSize = 9;
            this.btnDetails.IsLeftAlign = true;
            this.btnDetails.Location = new System.Drawing.Point(40, 0);
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.Size = new System.Drawing.Size(70, 31);
            this.btnDetails.StrImgDn = "toolbarSTDetailShow";
            this.btnDetails.StrImgUp = "toolbarSTDetailShow";
            this.btnDetails.TextColor = System.Drawing.Color.White;
            this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
            // 
            // btnSort
            // 
            this.btnSort.BtnText = "Sort: æΛ ID";
            this.btnSort.BtnTextSize = 9;
            this.btnSort.IsLeftAlign = true;
            this.btnSort.Location = new System.Drawing.Point(175, 0);
            this.btnSort.Name = "btnSort";
            this.btnSort.Size = new System.Drawing.Size(63, 31);
            this.btnSort.StrImgDn = "stBtn";
            this.btnSort.StrImgUp = "stBtn";
            this.btnSort.TextColor = System.Drawing.Color.White;
            this.btnSort.Click += new System.EventHandler(this.btnSort_Click);
            // 
            // btnPress
            // 
            this.btnPress.BtnText = "Pressure: æGauge";
            this.btnPress.BtnTextSize = 9;
            this.btnPress.IsLeftAlign = true;
            this.btnPress.Location = new System.Drawing.Point(111, 0);
            this.btnPress.Name = "btnPress";
            this.btnPress.Size = new System.Drawing.Size(63, 31);
            this.btnPress.StrImgDn = "stBtn";
            this.btnPress.StrImgUp = "stBtn";
            this.btnPress.TextColor = System.Drawing.Color.White;
            this.btnPress.Click += new System.EventHandler(this.btnPress_Click);
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(1, 0);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(34, 31);
            this.btnBack.StrImgDisabled = "back.bmp";
            this.btnBack.StrImgDn = "backDown.bmp";
            this.btnBack.StrImgUp = "back.bmp";
            this.btnBack.Click += new System.EventHandler(this.btnBack_click);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel4.Controls.Add(this.label9);
            this.panel4.Location = new System.Drawing.Point(1, 1);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(238, 17);
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.label9.ForeColor = System.Drawing.Color.White;
            this.label9.Location = new System.Drawing.Point(4, -1);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(160, 17);
            this.label9.Text = "SensorTracker";
            // 
            // pDiagnostic
            // 
            this.pDiagnostic.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pDiagnostic.Controls.Add(this.picALBatt);
            this.pDiagnostic.Controls.Add(this.picAlert);
            this.pDiagnostic.Controls.Add(this.txtDiagnostic);
            // Placed just below the sensor list, which runs from y = 51 to 375 in this layout.
            this.pDiagnostic.Location = new System.Drawing.Point(1, 378);
            this.pDiagnostic.Name = "pDiagnostic";
            this.pDiagnostic.Size = new System.Drawing.Size(238, 21);
            // 
            // picALBatt
            // 
            this.picALBatt.Location = new System.Drawing.Point(3, 3);
            this.picALBatt.Name = "picALBatt";
            this.picALBatt.Size = new System.Drawing.Size(15, 15);
            this.picALBatt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // The alert icons stay hidden until DetailsShown is set to true.
            this.picALBatt.Visible = false;
            // 
            // picAlert
            // 
            this.picAlert.Location = new System.Drawing.Point(20, 3);
            this.picAlert.Name = "picAlert";
            this.picAlert.Size = new System.Drawing.Size(15, 15);
            this.picAlert.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picAlert.Visible = false;
            // 
            // txtDiagnostic
            // 
            this.txtDiagnostic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.txtDiagnostic.BackColor = System.Drawing.Color.White;
            this.txtDiagnostic.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.txtDiagnostic.Location = new System.Drawing.Point(1, 1);
            this.txtDiagnostic.Name = "txtDiagnostic";
            this.txtDiagnostic.Size = new System.Drawing.Size(257, 19);
            this.txtDiagnostic.Text = "        txtDiagnostic";
            // 
            // tMinute
            // 
            this.tMinute.Enabled = true;
            // 60000 ms, one tick a minute. Each tick only repaints the sensor list through
            // refreshSensorsAge.
            this.tMinute.Interval = 60000;
            this.tMinute.Tick += new System.EventHandler(this.tMinute_Tick);
            // 
            // imgWarnings
            // 
            this.imgWarnings.ImageSize = new System.Drawing.Size(14, 14);
            // getDetails picks images by position, so the order of these six entries matters:
            // index 0 or 2 is the battery icon, and 3, 4 or 5 is the alert icon.
            this.imgWarnings.Images.Clear();
            this.imgWarnings.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imgWarnings.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imgWarnings.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.imgWarnings.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.imgWarnings.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            this.imgWarnings.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
            // 
            // iList_History
            // 
            this.iList_History.IsHistoryList = true;
            this.iList_History.ListSize = 6;
            // Set off to the right here. The constructor then moves it over the sensor list.
            this.iList_History.Location = new System.Drawing.Point(300, 51);
            this.iList_History.Name = "iList_History";
            this.iList_History.Size = new System.Drawing.Size(238, 326);
            this.iList_History.TabIndex = 11;
            this.iList_History.Text = "deviceList1";
            // Starts hidden. btnDetails_Click switches which list is visible.
            this.iList_History.Visible = false;
            // 
            // iList_Sensors
            // 
            this.iList_Sensors.ListSize = 6;
            this.iList_Sensors.Location = new System.Drawing.Point(1, 51);
            this.iList_Sensors.Name = "iList_Sensors";
            this.iList_Sensors.Size = new System.Drawing.Size(238, 324);
            this.iList_Sensors.TabIndex = 8;
            this.iList_Sensors.Text = "deviceList1";
            // Selecting a row fills the status line and records selectedSensID. refreshLists also
            // calls this handler directly.
            this.iList_Sensors.MouseUp += new System.Windows.Forms.MouseEventHandler(this.iList_Sensors_MouseUp);
            // 
            // SensorTracker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            // The form is also maximized below, so this size only sets the starting client area.
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pDiagnostic);
            this.Controls.Add(this.iList_History);
            this.Controls.Add(this.iList_Sensors);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel1);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SensorTracker";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            // Focus changes are passed on to Fullscreen, and Resize keeps the screen in portrait.
            this.Activated += new System.EventHandler(this.SensorTracker_Activated);
            this.Resize += new System.EventHandler(this.SensorTracker_Resize);
            this.Deactivate += new System.EventHandler(this.SensorTracker_Deactivate);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SensorTracker_Closing);
            this.panel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.pDiagnostic.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Builds the small-screen layout. Apart from the vertical positions and list heights,
        /// every control, name and handler matches InitializeComponent800, so a change to one
        /// usually belongs in both.
        /// </summary>
        private void InitializeComponent320()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SensorTracker));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnDetails = new BelmeLor.Controls.PPCToolTipButton();
            this.btnSort = new BelmeLor.Controls.PPCToolTipButton();
            this.btnPress = new BelmeLor.Controls.PPCToolTipButton();
            this.btnBack = new ButtonWImgBgNS();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.sortMnu = new System.Windows.Forms.ContextMenu();
            this.pDiagnostic = new System.Windows.Forms.Panel();
            this.picALBatt = new System.Windows.Forms.PictureBox();
            this.picAlert = new System.Windows.Forms.PictureBox();
            this.txtDiagnostic = new System.Windows.Forms.Label();
            this.tMinute = new System.Windows.Forms.Timer();
            this.imgWarnings = new System.Windows.Forms.ImageList();
            this.iList_History = new ElroFen.Controls.STList();
            this.iList_Sensors = new ElroFen.Controls.STList();
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.pDiagnostic.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel1.Controls.Add(this.btnDetails);
            this.panel1.Controls.Add(this.btnSort);
            this.panel1.Controls.Add(this.btnPress);
            this.panel1.Controls.Add(this.btnBack);
            this.panel1.Location = new System.Drawing.Point(1, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(238, 31);
            // 
            // btnDetails
            // 
            this.btnDetails.BtnText = "  ";
            this.btnDetails.BtnTextSize = 9;
            this.btnDetails.IsLeftAlign = true;
            this.btnDetails.Location = new System.Drawing.Point(40, 0);
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.Size = new System.Drawing.Size(70, 31);
            this.btnDetails.StrImgDn = "toolbarSTDetailShow";
            this.btnDetails.StrImgUp = "toolbarSTDetailShow";
            this.btnDetails.TextColor = System.Drawing.Color.White;
            this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
            // 
            // btnSort
            // 
            this.btnSort.BtnText = "Sort: æΛ ID";
            this.btnSort.BtnTextSize = 9;
            this.btnSort.IsLeftAlign = true;
            this.btnSort.Location = new System.Drawing.Point(175, 0);
            this.btnSort.Name = "btnSort";
            this.btnSort.Size = new System.Drawing.Size(63, 31);
            this.btnSort.StrImgDn = "stBtn";
            this.btnSort.StrImgUp = "stBtn";
            this.btnSort.TextColor = System.Drawing.Color.White;
            this.btnSort.Click += new System.EventHandler(this.btnSort_Click);
            // 
            // btnPress
            // 
            this.btnPress.BtnText = "Pressure: æGauge";
            this.btnPress.BtnTextSize = 9;
            this.btnPress.IsLeftAlign = true;
            this.btnPress.Location = new System.Drawing.Point(111, 0);
            this.btnPress.Name = "btnPress";
            this.btnPress.Size = new System.Drawing.Size(63, 31);
            this.btnPress.StrImgDn = "stBtn";
            this.btnPress.StrImgUp = "stBtn";
            this.btnPress.TextColor = System.Drawing.Color.White;
            this.btnPress.Click += new System.EventHandler(this.btnPress_Click);
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(1, 0);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(34, 31);
            this.btnBack.StrImgDisabled = "back.bmp";
            this.btnBack.StrImgDn = "backDown.bmp";
            this.btnBack.StrImgUp = "back.bmp";
            this.btnBack.Click += new System.EventHandler(this.btnBack_click);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel4.Controls.Add(this.label9);
            this.panel4.Location = new System.Drawing.Point(1, 1);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(238, 17);
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.label9.ForeColor = System.Drawing.Color.White;
            this.label9.Location = new System.Drawing.Point(4, -1);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(160, 17);
            this.label9.Text = "SensorTracker";
            // 
            // pDiagnostic
            // 
            this.pDiagnostic.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pDiagnostic.Controls.Add(this.picALBatt);
            this.pDiagnostic.Controls.Add(this.picAlert);
            this.pDiagnostic.Controls.Add(this.txtDiagnostic);
            // Placed directly under the 246-pixel lists: 51 + 246 = 297, so the panel starts at
            // 298.
            this.pDiagnostic.Location = new System.Drawing.Point(1, 298);
            this.pDiagnostic.Name = "pDiagnostic";
            this.pDiagnostic.Size = new System.Drawing.Size(238, 21);
            // 
            // picALBatt
            // 
            this.picALBatt.Location = new System.Drawing.Point(3, 3);
            this.picALBatt.Name = "picALBatt";
            this.picALBatt.Size = new System.Drawing.Size(15, 15);
            this.picALBatt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picALBatt.Visible = false;
            // 
            // picAlert
            // 
            this.picAlert.Location = new System.Drawing.Point(20, 3);
            this.picAlert.Name = "picAlert";
            this.picAlert.Size = new System.Drawing.Size(15, 15);
            this.picAlert.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picAlert.Visible = false;
            // 
            // txtDiagnostic
            // 
            this.txtDiagnostic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.txtDiagnostic.BackColor = System.Drawing.Color.White;
            this.txtDiagnostic.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.txtDiagnostic.Location = new System.Drawing.Point(1, 1);
            this.txtDiagnostic.Name = "txtDiagnostic";
            // 236 wide to fit inside the 238-pixel panel, narrower than the 257 used in the tall
            // layout.
            this.txtDiagnostic.Size = new System.Drawing.Size(236, 19);
            this.txtDiagnostic.Text = "        txtDiagnostic";
            // 
            // tMinute
            // 
            this.tMinute.Enabled = true;
            this.tMinute.Interval = 60000;
            this.tMinute.Tick += new System.EventHandler(this.tMinute_Tick);
            // 
            // imgWarnings
            // 
            this.imgWarnings.ImageSize = new System.Drawing.Size(14, 14);
            this.imgWarnings.Images.Clear();
            this.imgWarnings.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imgWarnings.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imgWarnings.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.imgWarnings.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.imgWarnings.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            this.imgWarnings.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
            // 
            // iList_History
            // 
            this.iList_History.IsHistoryList = true;
            this.iList_History.ListSize = 6;
            // Already in the sensor list's place in this layout, so the move in the constructor
            // changes nothing here.
            this.iList_History.Location = new System.Drawing.Point(1, 51);
            this.iList_History.Name = "iList_History";
            this.iList_History.Size = new System.Drawing.Size(238, 246);
            this.iList_History.TabIndex = 11;
            this.iList_History.Text = "deviceList1";
            this.iList_History.Visible = false;
            // 
            // iList_Sensors
            // 
            this.iList_Sensors.ListSize = 6;
            this.iList_Sensors.Location = new System.Drawing.Point(1, 51);
            this.iList_Sensors.Name = "iList_Sensors";
            this.iList_Sensors.Size = new System.Drawing.Size(238, 246);
            this.iList_Sensors.TabIndex = 8;
            this.iList_Sensors.Text = "deviceList1";
            this.iList_Sensors.MouseUp += new System.Windows.Forms.MouseEventHandler(this.iList_Sensors_MouseUp);
            // 
            // SensorTracker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pDiagnostic);
            this.Controls.Add(this.iList_History);
            this.Controls.Add(this.iList_Sensors);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel1);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SensorTracker";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler(this.SensorTracker_Deactivate);
            this.Activated += new System.EventHandler(this.SensorTracker_Activated);
            this.Resize += new System.EventHandler(this.SensorTracker_Resize);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SensorTracker_Closing);
            this.panel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.pDiagnostic.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Setting false hides both alert icons and empties the status text. Setting true only
        /// shows the icons; getDetails supplies their images and the text.
        /// </summary>
        public bool DetailsShown
        {
            get
            {
                return this.detailsShown;
            }
            set
            {
                this.detailsShown = value;
                if (this.detailsShown == false)
                {
                    picALBatt.Visible = picAlert.Visible = false;
                    txtDiagnostic.Text = "";
                }
                else
                {
                    picALBatt.Visible = picAlert.Visible = true;
                }
            }
        }

        /// <summary>
        /// The two DialogResult assignments run one after the other, so the caller sees Yes.
        /// </summary>
        private void btnBack_click(object sender, EventArgs e)
        {
            // The warning images are cleared as part of leaving the form.
            imgWarnings.Images.Clear();
            this.DialogResult = DialogResult.OK;
            Fullscreen.DontDeactivate = true;
            this.DialogResult = DialogResult.Yes;
        }
        /// <summary>
        /// Set by the first Closing call and never reset, so later Closing calls return at once.
        /// </summary>
        private bool closingST;
        /// <summary>
        /// Stops the listener, unhooks the link callback and releases the lists' resources. A modal
        /// form reaches this when CloseForm or the back button sets DialogResult.
        /// </summary>
        private void SensorTracker_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The messages taken in below can ask for the close again; the first one goes on.
            if (closingST)
                return;
            closingST = true;
            // stopST and the handler's removal wait for the packet worker, which may itself be
            // waiting in Invoke for this thread, so they run on another thread while this one goes
            // on taking in messages.
            Thread stopping = new Thread(delegate()
            {
                // The 100 ms pause after stopST comes before the packet handler is removed.
                STData.stopST();
                Thread.Sleep(100);
                STData.RemovePacketHandler(this.AddRFPacketEvent);
            });
            stopping.Start();
            // Polls every 10 ms and handles pending messages in between, so an Invoke from the
            // packet worker can finish and the worker can end.
            while (!stopping.Join(10))
                Application.DoEvents();
            // Removed only after the worker has stopped, so a connection state change during
            // shutdown can still call c_m_callback until this point.
            HomeFrm.instance.connMgr.link.m_callback -= new Connection.ResultCallback(c_m_callback);
            // Runs after the listener has stopped, so no further addItem call reaches the lists
            // that are being released.
            iList_Sensors.doDispose();
            iList_History.doDispose();
        }
        public delegate void closeForm();
        public closeForm iCloseForm;
        /// <summary>
        /// Clears incallback so a later connection callback can ask for a close again. DialogResult
        /// is set to No only when it isn't No already, so repeated calls from the timer and the
        /// callback ask for one close.
        /// </summary>
        public void CloseForm()
        {
            incallback = false;
            if (base.DialogResult != DialogResult.No)
                base.DialogResult = DialogResult.No;
        }
        public delegate void RefreshLists();
        public RefreshLists iRefreshLists;
        /// <summary>
        /// Called through Invoke at the end of every addItem. While history is visible, the history
        /// list is cleared and rebuilt from blob each time, so its rows come from the stored
        /// packets rather than from what addItem inserted. The sort on sortColumn is then applied
        /// to the visible list again.
        /// </summary>
        public void refreshLists()
        {
            if (iList_History.Visible)
            {
                buildHistory();
                iList_History.Invalidate();
                iList_History.Refresh();
            }
            else
            {
                iList_Sensors.Invalidate();
                iList_Sensors.Refresh();
            }
            sortOnColumn(sortColumn);
            // Refreshes the status line for the selected sensor row after its values changed. It
            // is skipped while history is shown, because the status line describes the sensor
            // list.
            if (txtDiagnostic.Visible && !historyShowing)
            {
                // The handler never reads its arguments; it reads iList_Sensors.SelectedIndex
                // itself, so any event args will do.
                MouseEventArgs me = new MouseEventArgs(MouseButtons.Left, 5, 0, 0, 0);
                iList_Sensors_MouseUp(null, me);
            }
        }
        private bool incallback = false;
        /// <summary>
        /// Runs for every link command result. The first call sets incallback whatever the state,
        /// so later calls return at once until CloseForm clears the flag. Only a state other than
        /// OPEN leads to a close.
        /// </summary>
        private void c_m_callback(Connection owner, ComCommand cmd)
        {
            if (incallback == true) return;
            incallback = true;
            if (owner.State != Connection.ComState.OPEN)
            {
                // Invoke runs CloseForm on the form's thread and waits for it to finish.
                this.Invoke(iCloseForm);
            }
        }
        /// <summary>
        /// Position of the history row that addItem last inserted, or -1 before a position is
        /// found. The replace branch below uses it.
        /// </summary>
        int lastInsertIdx = 0;
        /// <summary>
        /// Handles one incoming packet. The packet is stored in blob, which returns the sensor's
        /// header. The header's saved values make the sensor row; that row replaces the sensor's
        /// existing row or is inserted at its sort position. A packet from the sensor whose history
        /// is open also gets a history row built from the packet's own values. refreshLists then
        /// repaints and sorts again.
        /// </summary>
        private void addItem(RFPacket data)
        {
            // Packets are handled on the UI thread, which also paints, sorts and rebuilds history.
            if (this.InvokeRequired)
            {
                this.Invoke(AddRFPacketEvent, new object[] { data });
                return;
            }
            // Drops packets that arrive after listening has stopped, for example while the form is
            // closing.
            if (!STData.IsListening)
                return;
            // Packets whose ID text is "01" never reach the store or the lists.
            if (data.IDstr == "01") return;

            bool isPkt = false;
            int idx = 0;
            bool isEn = false;
            blob.STRFPacketHead sdata;
            int sensListHead;

            // A sensor counts as enabled when any WheelInfo entry has the same sid and en == 1.
            // The loop doesn't stop at the first match, but the result is the same.
            for (int i = 0; i < MainFrm.m_unitProps.WheelInfo.Length; i++)
            {
                if (data.IDstr == MainFrm.m_unitProps.WheelInfo[i].sid && MainFrm.m_unitProps.WheelInfo[i].en == 1)
                {
                    isEn = true;
                }
            }
            // Stamped with local time before it is stored, so the history rows that buildHistory
            // later makes from blob show the arrival time.
            data.received = DateTime.Now;
            // sdata is the sensor's header with its saved values: alert flags that stay set once
            // reported, and a running packet count. Atmosphere is cut to a byte for the store.
            blob.addPacket2Lists(data, (byte)MainFrm.m_unitProps.Atmosphere.Value, out sdata, out sensListHead);
            bool isInternal = DataConv.ID2Internal(data.IDval);
            // Column layout shared by every row: 0 enabled, 1 ID, 2 time, 3 count, 4 gauge
            // pressure, 5 gauge plus atmosphere, 6 temperature with "  X" when the ID isn't
            // internal, 7 general alert, 8 ASIC alert, 9 critical battery as "2", 10 packet text,
            // 11 RSSI. In PSI, column 5 uses one decimal and column 4 none, so 32.46 gives "32
            // PSI" and "32.5 PSI".
            string[] s = new string[] { isEn?"1":"0",
                                                      sdata.IDstr,
                                                      DateTime.Now.ToString("HH:mm:ss"),
                                                      sdata.savCount.ToString(),
                                                      isKPA? DataConv.ST_uintToKPA(sdata.savPres).ToString("F0") + " kPa": DataConv.ST_uintToPSI(sdata.savPres).ToString("F0") + " PSI",
                                                      isKPA? DataConv.ST_uintToKPA(sdata.savPres + MainFrm.m_unitProps.Atmosphere.Value).ToString("F0") + " kPa": DataConv.ST_uintToPSI(sdata.savPres + MainFrm.m_unitProps.Atmosphere.Value).ToString("F1") + " PSI",
                                                      (isC ? (DataConv.ST_uintToDEGC(sdata.savTemp) + " °C") : (DataConv.ST_uintToDEGF(sdata.savTemp) + " °F")) + (isInternal? "":"  X"),
                                                      sdata.savErrGeneral?"1":"0",
                                                      sdata.savErrAsic?"1":"0",
                                                      sdata.savErrBattCrit?"2":"0",
                                                      data.ToString(),
                                                      data.rssi + "dBm"};
            
            // A sensor is matched by its ID text. An existing row is replaced where it stands even
            // if its sort key changed; the sort in refreshLists puts it back in order.
            for (int i = 0; i < iList_Sensors.Items.Count; i++)
            {
                if (s[1] == ((string[])iList_Sensors.Items[i])[1])
                {
                    iList_Sensors.Items[i] = s;
                   
                    isPkt = true;
                    break;
                }
            }
            if (isPkt == false)
            {
                // Inserts before the first row that compares equal, or that the new row should
                // precede in the current direction. For ascending IDs with rows "0FFF" and "2000",
                // the row "1A2B" compares greater than the first and less than the second, so it
                // goes in at index 1. The test compares the formatted text, not numbers.
                for (int i = 0; i < iList_Sensors.Items.Count; i++)
                {
                    idx = s[listSorter.columnId].CompareTo(((string[])iList_Sensors.Items[i])[listSorter.columnId]);
                    if (idx == 0 || (listSorter.ascending == true && idx < 0) || (listSorter.ascending == false && idx > 0))
                    {
                        isPkt = true;
                        iList_Sensors.Items.Insert(i, s);
                        break;
                    }

                }
                // No row qualified, so the new sensor goes at the end.
                if (isPkt == false)
                {
                    isPkt = true;
                    iList_Sensors.Items.Add(s);
                }
            }

            // History rows are added only while history is shown and only for the sensor picked in
            // the sensor list. IDval is compared with the hex value parsed in
            // iList_Sensors_MouseUp.
            if (historyShowing == true && (long)data.IDval == selectedSensID)
            {
                // Reset before each search, so a value left over from an earlier packet is never
                // used as an insert position.
                lastInsertIdx = -1;
                if (isPkt)
                {
                    // Unlike the sensor row, this row takes the packet's own pressure,
                    // temperature, alerts and count instead of the header's saved values.
                    string[] q = new string[] { isEn?"1":"0",
                                                      sdata.IDstr,
                                                      data.received.ToString("HH:mm:ss"),
                                                      data.pktCount.ToString(),
                                                      isKPA? DataConv.ST_uintToKPA(data.pres).ToString("F0") + " kPa": DataConv.ST_uintToPSI(data.pres).ToString("F0") + " PSI",
                                                      isKPA? DataConv.ST_uintToKPA(data.pres + MainFrm.m_unitProps.Atmosphere.Value).ToString("F0") + " kPa": DataConv.ST_uintToPSI(data.pres + MainFrm.m_unitProps.Atmosphere.Value).ToString("F1") + " PSI",
                                                      (isC ? (DataConv.ST_uintToDEGC(data.temp) + " °C") : (DataConv.ST_uintToDEGF(data.temp) + " °F"))+ (isInternal? "":"  X"),
                                                      data.errGeneral?"1":"0",
                                                      data.errAsic?"1":"0",
                                                      data.errBattCrit?"2":"0",
                                                      data.ToString(),
                                                      data.rssi + "dBm"};
                    if (iList_History.Items.Count == 0)
                    {
                        iList_History.Items.Add(q);
                        lastInsertIdx = 0;
                    }
                    else
                    {
                        // Uses the same insert-position rule as the sensor list above.
                        for (int i = 0; i < iList_History.Items.Count; i++)
                        {
                            idx = q[listSorter.columnId].CompareTo(((string[])iList_History.Items[i])[listSorter.columnId]);
                            if (idx == 0 || (listSorter.ascending == true && idx < 0) || (listSorter.ascending == false && idx > 0))
                            {
                                iList_History.Items.Insert(i, q);
                                lastInsertIdx = i;
                                break;
                            }
                        }
                        // Still -1 means no row qualified, so the row is appended and its index
                        // recorded.
                        if (lastInsertIdx < 0)
                        {
                            iList_History.Items.Add(q);
                            lastInsertIdx = iList_History.Items.Count-1;
                        }
                    }
                    
                    // Moves the selection down one row, but only when a row exists below it.
                    if (iList_History.SelectedIndex > -1 && (iList_History.SelectedIndex + 1) < iList_History.Items.Count)
                        iList_History.SelectedIndex += 1;
                }
                else
                {
                    string[] q = new string[] { isEn ? "1" : "0",
                                                      data.IDstr,
                                                      data.received.ToString("HH:mm:ss"),
                                                      data.pktCount.ToString(),
                                                      isKPA? DataConv.ST_uintToKPA(data.pres).ToString("F0") + " kPa": DataConv.ST_uintToPSI(data.pres).ToString("F0") + " PSI",
                                                      isKPA? DataConv.ST_uintToKPA(data.pres + MainFrm.m_unitProps.Atmosphere.Value).ToString("F0") + " kPa": DataConv.ST_uintToPSI(data.pres + MainFrm.m_unitProps.Atmosphere.Value).ToString("F1") + " PSI",
                                                      (isC ? (DataConv.ST_uintToDEGC(data.temp) + " °C") : (DataConv.ST_uintToDEGF(data.temp) + " °F")) + (isInternal? "":"  X"),
                                                      data.errGeneral?"1":"0",
                                                      data.errAsic?"1":"0",
                                                      data.errBattCrit?"2":"0",
                                                      data.ToString(),
                                                      data.rssi + "dBm"};

                    // Replaces the row at lastInsertIdx, or appends when the list is empty or no
                    // position is recorded.
                    if (iList_History.Items.Count == 0 || lastInsertIdx == -1)
                    {
                        iList_History.Items.Add(q);
                    }
                    else
                    {
                        iList_History.Items[lastInsertIdx] = q;
                    }
                }
            }

            // Already on the form's thread at this point, so Invoke runs refreshLists at once
            // before returning.
            this.Invoke(iRefreshLists);
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            Fullscreen.doMinimizeForm(this);

        }
        /// <summary>
        /// Rebuilds the history list from blob for the selected sensor row. It finds that sensor's
        /// stored list by ID text, checks whether the sensor is enabled, then adds one row per
        /// stored DATA packet in arrival order. It does nothing when the sensor list is empty or
        /// not selected.
        /// </summary>
        private void buildHistory()
        {
            if (iList_Sensors.Items.Count > 0 && iList_Sensors.Selected)
            {
                bool isEn = false; 
                string[] s = null;
                List<RFPacket> list = null;
                // addPacket2Lists creates a list only for an ID that has none yet, so at most one
                // stored list matches.
                for (int i = 0; i < blob.SensorLists.Count; i++)
                {
                    if (blob.SensorLists[i][0].IDstr == ((string[])iList_Sensors.Items[iList_Sensors.SelectedIndex])[1])
                    {
                        list = blob.SensorLists[i];
                    }
                }


                iList_History.Items.Clear();
                for (int i = 0; i < MainFrm.m_unitProps.WheelInfo.Length; i++)
                {
                    if (list[0].IDstr == MainFrm.m_unitProps.WheelInfo[i].sid && MainFrm.m_unitProps.WheelInfo[i].en == 1)
                    {
                        isEn = true;
                    }
                }
                // Starts at 1 because index 0 of each stored list is the STRFPacketHead, not a
                // received packet.
                for (int i = 1; i<list.Count; i++)
                { 
                    RFPacket rtcPacket = list[i];
                    bool isInternal = DataConv.ID2Internal(rtcPacket.IDval);
                    s = new string[] { isEn?"1":"0",
                                                  rtcPacket.IDstr,
                                                  rtcPacket.received.ToString("HH:mm:ss"),
                                                      rtcPacket.pktCount.ToString(),
                                                      isKPA? DataConv.ST_uintToKPA(rtcPacket.pres).ToString("F0") + " kPa": DataConv.ST_uintToPSI(rtcPacket.pres).ToString("F0") + " PSI",
                                                      isKPA? DataConv.ST_uintToKPA(rtcPacket.pres + MainFrm.m_unitProps.Atmosphere.Value).ToString("F0") + " kPa": DataConv.ST_uintToPSI(rtcPacket.pres + MainFrm.m_unitProps.Atmosphere.Value).ToString("F1") + " PSI",
                                                      (isC? (DataConv.ST_uintToDEGC(rtcPacket.temp) + " °C") : (DataConv.ST_uintToDEGF(rtcPacket.temp) + " °F")),
                                                      rtcPacket.errGeneral?"1":"0",
                                                      rtcPacket.errAsic?"1":"0",
                                                      rtcPacket.errBattCrit?"2":"0",
                                                      rtcPacket.ToString(),
                                                      rtcPacket.rssi + "dBm"};
                    
                    iList_History.Items.Add(s);
                }
            }
        }
        #region WindowsFocus
        /// <summary>
        /// Focus changes are passed on to Fullscreen, which handles full-screen state when the form
        /// is activated or deactivated.
        /// </summary>
        private void SensorTracker_Activated(object sender, EventArgs e)
        {
            Fullscreen.doActivateForm(this);
        }

        private void SensorTracker_Deactivate(object sender, EventArgs e)
        {
            Fullscreen.doDeactivateForm(this);
        }

        #endregion

        #region sort methods
        /// <summary>
        /// Switches between gauge and absolute pressure for both lists with one flag. For example,
        /// a button showing Gauge switches to Absolute. The history rows are rebuilt and both lists
        /// repainted.
        /// </summary>
        private void btnPress_Click(object sender, EventArgs e)
        {
            isPresAbsolute = iList_Sensors.isPrsAbsolute = iList_History.isPrsAbsolute = !isPresAbsolute;
            btnPress.BtnText = "Pressure: æ" + (isPresAbsolute ? "Absolute" : "Gauge");
            iList_Sensors.Invalidate();
            buildHistory();
            iList_History.Invalidate();
        }

        /// <summary>
        /// The menu opens at btnPress's bottom-right corner, measured in btnPress's own
        /// coordinates.
        /// </summary>
        private void btnSort_Click(object sender, EventArgs e)
        {
            sortMnu.Show(btnPress, new System.Drawing.Point(btnPress.Width, btnPress.Height));
        }
        /// <summary>
        /// Records the column and sorts whichever list is showing with listSorter. With fewer than
        /// two sensors in blob it returns before recording the column. The count is of sensors, not
        /// rows, so a long history for a single sensor is not sorted either.
        /// </summary>
        private void sortOnColumn(int columnID)
        {
            if (blob.SensorLists.Count < 2) return;
            sortColumn = columnID;
            listSorter.columnId = columnID;
            if (historyShowing == false)
            { 
                // Tells the comparer which kind of row it is sorting, since the two lists are
                // sorted by the same comparer object.
                listSorter.isSensorList = true;
                iList_Sensors.Items.Sort(listSorter);
                iList_Sensors.Invalidate();
            }
            else
            {
                listSorter.isSensorList = false;
                iList_History.Items.Sort(listSorter);
                iList_History.Invalidate();
            }
        }
        /// <summary>
        /// Called after sortOnColumn has set sortColumn to columnID, so the direction is read from
        /// the chosen item's own text. If that text already starts with "Λ" the new order is
        /// descending, otherwise ascending. With the starting menu, picking ID again gives "V ID",
        /// while picking Age gives "Λ Age" and clears the marker from ID.
        /// </summary>
        private void updateButton(int columnID)
        {
            if (blob.SensorLists.Count < 2) return;
            bool ascending = sortMnu.MenuItems[sortColumn].Text.IndexOf("Λ") < 0 ? true : false;
            listSorter.ascending = ascending;

            // Strips every direction marker; none of the nine labels contains "V " or "Λ " on its
            // own, so only the markers are removed.
            for (int i = 0; i < sortMnu.MenuItems.Count; i++)
            {
                sortMnu.MenuItems[i].Text = sortMnu.MenuItems[i].Text.Replace("V ","");
                sortMnu.MenuItems[i].Text = sortMnu.MenuItems[i].Text.Replace("Λ ", "");
            }
            if (ascending)
                txtSortBtn = "Λ ";
            else
                txtSortBtn = "V ";
            // Short button labels for columns 0 to 8, in the menu's order.
            switch (sortColumn)
            {
                case 0: txtSortBtn += "ID";
                    break;
                case 1: txtSortBtn += "Age";
                    break;
                case 2: txtSortBtn += "PktCnt";
                    break;
                case 3: txtSortBtn += "Pres";
                    break;
                case 4: txtSortBtn += "Temp";
                    break;
                case 5: txtSortBtn += "Al - G";
                    break;
                case 6: txtSortBtn += "Al - S";
                    break;
                case 7: txtSortBtn += "Al - B";
                    break;
                case 8: txtSortBtn += "RSSI";
                    break;
            }
            btnSort.BtnText = "Sort: æ" + txtSortBtn;
            sortMnu.MenuItems[columnID].Text = (ascending ? "Λ " : "V ") + sortMnu.MenuItems[columnID].Text;
            // Sorts a second time, now with the direction just chosen. The sort in the click
            // handler used the previous direction.
            sortOnColumn(columnID);
        }
        /// <summary>
        /// Each menu handler passes its own column id to sortOnColumn and then to updateButton, in
        /// that order, since updateButton reads sortColumn.
        /// </summary>
        private void mnuMenuItem0_Click(object sender, System.EventArgs e)
        {
            sortOnColumn(0);
            updateButton(0);
        }

        private void mnuMenuItem1_Click(object sender, System.EventArgs e)
        {
            sortOnColumn(1);
            updateButton(1);
        }
        private void mnuMenuItem2_Click(object sender, System.EventArgs e)
        {
            sortOnColumn(2);
            updateButton(2);
        }

        private void mnuMenuItem3_Click(object sender, System.EventArgs e)
        {
            sortOnColumn(3);
            updateButton(3);
        }
        private void mnuMenuItem4_Click(object sender, System.EventArgs e)
        {
            sortOnColumn(4);
            updateButton(4);
        }
        private void mnuMenuItem5_Click(object sender, System.EventArgs e)
        {
            sortOnColumn(5);
            updateButton(5);
        }

        private void mnuMenuItem6_Click(object sender, System.EventArgs e)
        {
            sortOnColumn(6);
            updateButton(6);
        }

        private void mnuMenuItem7_Click(object sender, System.EventArgs e)
        {
            sortOnColumn(7);
            updateButton(7);
        }
        private void mnuMenuItem8_Click(object sender, System.EventArgs e)
        {
            sortOnColumn(8);
            updateButton(8);
        }

        #endregion

        #region button methods

        /// <summary>
        /// Toggles between the sensor list and the selected sensor's history. History rows all
        /// share one ID, so sorting by ID is disabled while history is shown. The button shows the
        /// sensor's ID while history is open and a blank when it closes.
        /// </summary>
        private void btnDetails_Click(object sender, EventArgs e)
        {
            historyShowing = !historyShowing;
            if (historyShowing == true)
            {
                this.sortMnu.MenuItems[0].Enabled = false;

                btnDetails.StrImgDn = "toolbarSTDetailHide";
                btnDetails.StrImgUp = "toolbarSTDetailHide";
                btnDetails.Invalidate();
                btnDetails.Refresh();

                iList_Sensors.IsFrozen = true;
                // Selects the first history row before the list is rebuilt and shown.
                iList_History.SelectedIndex = 0;
                iList_History.Visible = true;
                iList_Sensors.Visible = false;
                iList_Sensors.Invalidate();
                buildHistory();
                if (iList_History.Items.Count > 0)
                    btnDetails.BtnText = ((string[])iList_History.Items[0])[1];
                btnDetails.Invalidate();
            }
            else
            {
                this.sortMnu.MenuItems[0].Enabled = true;
                btnDetails.StrImgDn = "toolbarSTDetailShow";
                btnDetails.StrImgUp = "toolbarSTDetailShow";
                btnDetails.Invalidate();
                btnDetails.Refresh();

                // The history list's vertical scroll bar height is reset before the list is
                // hidden.
                iList_History.resetVScrollBarHeight();
                iList_History.Visible = false;
                iList_Sensors.Visible = true;
                iList_Sensors.IsFrozen = false;
                iList_Sensors.Invalidate();
                btnDetails.BtnText = " ";
                btnDetails.Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// Reads the selected row of the given list, so the caller must make sure SelectedIndex is
        /// valid. Battery icon: image 0 when column 9 is "0", otherwise image 2. Alert icon: image
        /// 5 for an ASIC alert, else 4 for a general alert, else 3. The status text starts with
        /// "programmed" when column 0 is "1".
        /// </summary>
        private string getDetails(STList list)
        {
            string[] s = (string[])list.Items[list.SelectedIndex];
            picALBatt.Image = s[9].Equals("0") ? imgWarnings.Images[0] : imgWarnings.Images[2];
            picAlert.Image = s[8].Equals("1") ? imgWarnings.Images[5] : s[7].Equals("1") ? imgWarnings.Images[4] : imgWarnings.Images[3];
            string str = "         " + (s[0] == "1" ? "programmed" : "           ") +
                (IsDiagnosticShown ? "  " + s[10] : "  Rx: " + s[3] +"  " + s[11]);
            return str;
        }

        /// <summary>
        /// A valid selection shows the icons and status line and records the sensor's ID. Any other
        /// selection hides the details and the Details button.
        /// </summary>
        private void iList_Sensors_MouseUp(object sender, MouseEventArgs e)
        {
            if (iList_Sensors.SelectedIndex > -1 && iList_Sensors.SelectedIndex < iList_Sensors.Items.Count)
            {
                if (!detailsShown)
                    DetailsShown = true;
                btnDetails.Visible = true;
                txtDiagnostic.Text = getDetails(iList_Sensors);

                // Column 1 is hex text, so "1A2B" becomes 6699. Text that isn't valid hex makes
                // int.Parse throw.
                selectedSensID = int.Parse(((string[])iList_Sensors.Items[iList_Sensors.SelectedIndex])[1], System.Globalization.NumberStyles.HexNumber);
            }
            else
            {
                if (detailsShown)
                    DetailsShown = false;
                btnDetails.Visible = false;
            }
        }

        /// <summary>
        /// Called once a minute; it only repaints the sensor list, and only while that list is
        /// visible.
        /// </summary>
        private void refreshSensorsAge()
        {
            if (iList_Sensors.Visible)
            {
                iList_Sensors.Invalidate();
            }
        }

        #region Nested Types

        /// <summary>
        /// Static packet store shared by every SensorTracker instance, cleared only by clearLists
        /// in the constructor. SensorLists keeps one list per sensor, headed by an STRFPacketHead.
        /// GlobalRFPackets is a 5000-slot ring indexed by the counters below.
        /// </summary>
        internal class blob
        {
            /// <summary>
            /// Next ring slot to write; it moves on only after a DATA packet is stored, and wraps
            /// at 5000.
            /// </summary>
            static public int globalHeadIndex = 0;
            /// <summary>
            /// Set only once the store is full; it is derived from globalCount.
            /// </summary>
            static public int globalTailIndex = 0;
            /// <summary>
            /// Counts stored DATA packets and keeps counting past the ring size.
            /// </summary>
            static public int globalCount = 0;
            static public RFPacket[] GlobalRFPackets = new RFPacket[5000];
            static public List<List<RFPacket>> SensorLists = new List<List<RFPacket>>();


            /// <summary>
            /// Empties each sensor list, then the outer list, nulls every ring slot and resets the
            /// three counters to zero.
            /// </summary>
            static public void clearLists()
            {
                foreach (List<RFPacket> sens in SensorLists)
                    sens.Clear();
                SensorLists.Clear();
                for (int i = 0; i < 5000; i++)
                    GlobalRFPackets[i] = null;
                globalHeadIndex = 0;
                globalTailIndex = 0;
                globalCount = 0;
            }

            /// <summary>
            /// Files the packet into its sensor's list and into the global ring. Each SensorLists
            /// entry holds an STRFPacketHead at index 0, followed by the real DATA packets in
            /// arrival order. Other packet types only update the header. sListHead stays -1 for a
            /// null packet, and also for a first-seen sensor whose packet is not DATA. The
            /// return value is true for every non-null packet, whether it was stored or not.
            /// </summary>
            static public bool addPacket2Lists(RFPacket incomingPkt, byte atmosphere, out STRFPacketHead sDataHead, out int sListHead)
            {
                sDataHead = null;
                sListHead = -1;
                if (incomingPkt == null) return false;
                // The packet is written into the head slot before its type is checked. The head
                // index only advances for stored DATA packets, so a non-data packet left in
                // this slot is overwritten by the next arrival.
                GlobalRFPackets[globalHeadIndex] = incomingPkt;

                bool ok = false;
                bool isSIDFnd = false;
                
                // Searches the existing sensors for the packet's ID text. The header at index 0 is
                // updated with loadData first and storeData second, because storeData reads the
                // fields loadData has just copied.
                for (int i = 0; i < SensorLists.Count; i++)
                {
                    List<RFPacket> list = SensorLists[i];
                    if (list[0].IDstr == incomingPkt.IDstr)
                    {
                        isSIDFnd = true;
                        sListHead = i;
                        // Index 0 of a sensor list is always the header added when the list was
                        // created, so this cast holds.
                        sDataHead = (STRFPacketHead)list[0];
                        sDataHead.loadData(incomingPkt, atmosphere);
                        sDataHead.storeData(incomingPkt, atmosphere);
                        if (incomingPkt.pktType == PacketType.DATA)// Store data in real packet list
                        {
                            SensorLists[i].Add(incomingPkt);
                            ok = true;
                        }
                        break;
                    }
                }
                
                // First packet from this sensor: a new list with a fresh header is added even when
                // the packet isn't DATA, so the sensor gets a list entry either way.
                if (isSIDFnd == false)
                {
                    SensorLists.Add(new List<RFPacket>());
                    sDataHead = new STRFPacketHead(incomingPkt, atmosphere, incomingPkt.version);
                    sDataHead.storeData(incomingPkt, atmosphere);
                    // pktCount is set only here, after the constructor's and the line above's
                    // storeData calls, and loadData never copies it. Later storeData calls
                    // therefore keep adding this first packet's count to savCount and weighting
                    // RSSI by it.
                    sDataHead.pktCount = incomingPkt.pktCount;
                    SensorLists[SensorLists.Count - 1].Add(sDataHead);

                    if (incomingPkt.pktType == PacketType.DATA)
                    {
                        SensorLists[SensorLists.Count - 1].Add(incomingPkt);
                        sListHead = SensorLists.Count - 1;
                        ok = true;
                    }
                }

                // Only stored DATA packets advance the counters and the ring position.
                if (ok == true)
                {
                    globalCount++;
                    // Once 5000 packets have been stored, each further DATA packet removes the
                    // oldest stored packet of its own sensor, as long as that sensor has two or
                    // more stored packets. Otherwise nothing is removed. For example, the 5000th
                    // stored packet sets globalTailIndex to 5001 % 5000 = 1.
                    if (globalCount >= GlobalRFPackets.Length)
                    {
                        // Also stops at the first null list entry.
                        for (int i = 0; i < SensorLists.Count && SensorLists[i] != null; i++)
                        {
                            if (SensorLists[i][0].IDval == incomingPkt.IDval)
                            {
                                if (SensorLists[i].Count > 2)
                                {// Remove old real packet not header packet
                                    SensorLists[i].RemoveAt(1);
                                    break;
                                }
                            }
                        }
                        globalTailIndex = (globalCount + 1) % GlobalRFPackets.Length;
                    }
                    // Wraps to 0 after slot 4999, so the ring overwrites its oldest slots.
                    globalHeadIndex = (globalHeadIndex + 1) % GlobalRFPackets.Length;
                }
                return true;
            }

            /// <summary>
            /// Summary record kept at index 0 of each sensor list. loadData copies the latest
            /// packet's fields into the RFPacket part, and storeData keeps the sav values and
            /// running totals that the sensor row shows.
            /// </summary>
            public class STRFPacketHead : RFPacket
            {
                public bool isInduced = false;

                /// <summary>
                /// wasInduced and dtInduced are set by every INDUCED packet in storeData.
                /// </summary>
                public bool wasInduced = false;
                public DateTime dtInduced = DateTime.MinValue;

                public bool savErrAsic = false;
                public bool savErrBattLow = false;
                public bool savErrBattCrit = false;
                public bool savErrGeneral = false;
                public bool savErrMag = false;
                public int savPres = 0;
                public int savTemp = 0;

                /// <summary>
                /// -1 means no INDUCED or DIAGNOSTIC packet has filled the value yet. strFirmware
                /// tests savFirmware for this.
                /// </summary>
                public double savVoltage = -1;
                public int savFirmware = -1;
                public int savTxCount = -1;

                public string savNote = "";

                /// <summary>
                /// Running sum of rssi times the header's pktCount, added to by each storeData
                /// call.
                /// </summary>
                public int totalRSSI = 0;

                /// <summary>
                /// Running sum of the header's pktCount, added to by each storeData call. The
                /// sensor row shows it in column 3.
                /// </summary>
                public int savCount = 0;
                public int savVersion = 0;
                public PacketType savPktType = PacketType.UNKNOWN;
                public sensorMode savMode = sensorMode.UNKNOWN;

                public STRFPacketHead() : base() { }
                /// <summary>
                /// Builds the header from a sensor's first packet; version isn't read here, since
                /// loadData takes the version from the packet.
                /// </summary>
                public STRFPacketHead(RFPacket baseData, byte atmosphere, int version)
                {
                    loadData(baseData, atmosphere);
                    storeData(baseData, atmosphere);
                }
                /// <summary>
                /// Copies the common fields, plus only the fields that belong to the packet's own
                /// type. Pressure and temperature therefore keep the last DATA values while an
                /// INDUCED or DIAGNOSTIC packet is loaded. pktCount is not copied.
                /// </summary>
                public void loadData(RFPacket baseData, byte atmosphere)
                {
                    this.IDstr = baseData.IDstr;
                    this.IDval = baseData.IDval;
                    this.pktType = baseData.pktType;
                    this.rssi = baseData.rssi;
                    this.version = baseData.version;
                    this.received = baseData.received;
                    this.txcount = baseData.txcount;
                    this.raw = baseData.raw;
                    this.plen = baseData.plen;
                    switch (baseData.pktType)
                    {
                        case PacketType.DATA:
                            this.errAsic = baseData.errAsic;
                            this.errBattCrit = baseData.errBattCrit;
                            this.errGeneral = baseData.errGeneral;
                            this.errMag = baseData.errMag;

                            this.temp = baseData.temp;
                            this.pres = baseData.pres;
                            this.abs = baseData.abs;
                            break;
                        case PacketType.INDUCED:
                            this.firmware = baseData.firmware;
                            this.mode = baseData.mode;
                            this.voltage = baseData.voltage;
                            break;
                        case PacketType.DIAGNOSTIC:
                            this.firmware = baseData.firmware;
                            this.mode = baseData.mode;
                            this.voltage = baseData.voltage;
                            break;
                    }
                }
                /// <summary>
                /// Updates the saved values from the fields loadData just copied. Alert flags are
                /// latched: once a DATA packet reports one, the saved flag stays true for the
                /// header's lifetime. This is why a sensor row keeps showing an alert that later
                /// packets no longer report. savPktType stays DATA once set; INDUCED and
                /// DIAGNOSTIC packets only fill it while no data packet has been seen.
                /// </summary>
                public void storeData(RFPacket baseData, byte atmosphere)
                {
                    switch (this.pktType)
                    {
                        case PacketType.DATA:
                            if (this.errAsic || baseData.errAsic)
                                this.savErrAsic = true;
                            if (this.errBattCrit || baseData.errBattCrit)
                                this.savErrBattCrit = true;
                            if (this.errGeneral || baseData.errGeneral)
                                this.savErrGeneral = true;
                            if (this.errMag || baseData.errMag)
                                this.savErrMag = true;
                            this.savTemp = this.temp;
                            this.savPres = this.pres;
                            this.savVersion = this.version;
                            this.savPktType = PacketType.DATA;
                            break;
                        case PacketType.INDUCED:
                            this.savFirmware = this.firmware;
                            this.savVoltage = this.voltage;
                            this.savMode = this.mode;
                            this.savVersion = this.version;

                            // Every INDUCED packet refreshes the induced time and flag.
                            this.dtInduced = DateTime.Now;
                            this.wasInduced = true;
                            if (this.savPktType != PacketType.DATA)
                                this.savPktType = PacketType.INDUCED;
                            break;
                        case PacketType.DIAGNOSTIC:

                            this.savFirmware = this.firmware;
                            this.savVoltage = this.voltage;
                            this.savMode = this.mode;
                            this.savVersion = this.version;
                            this.savTxCount = this.txcount;
                            if (this.savPktType != PacketType.DATA)
                                this.savPktType = PacketType.DIAGNOSTIC;
                            break;
                    }
                    // this.pktCount is the header's own count, which loadData doesn't refresh, so
                    // the same count is added each time.
                    this.totalRSSI += this.rssi * this.pktCount;
                    this.savCount += this.pktCount;
                }

                /// <summary>
                /// Formats the saved firmware byte as high nibble "." low nibble. 0x23 gives "2.3"
                /// and 0x1A gives "1.10"; with no firmware seen (-1) it returns an empty string.
                /// </summary>
                public string strFirmware
                {
                    get
                    {
                        if (this.savFirmware > -1)
                        {
                            int high = (this.savFirmware & 0xF0) >> 4;
                            return high.ToString("0") + "." + (this.savFirmware & 0xF).ToString("0");
                        }
                        else
                            return "";
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The minute timer only repaints the sensor list.
        /// </summary>
        private void tMinute_Tick(object sender, System.EventArgs e)
        {
            refreshSensorsAge();
        }

        /// <summary>
        /// Runs every 400 ms. It stops itself before calling CloseForm, so the close is requested
        /// only once, whether the cause is a hidden form or a link state other than OPEN.
        /// </summary>
        private void tmrCheckConn_Tick(object sender, EventArgs e)
        { 
            if (!this.Visible || HomeFrm.instance.connMgr.link.State != Connection.ComState.OPEN)
            {
                tmrCheckConn.Enabled = false;
                CloseForm();
            }
        }

        /// <summary>
        /// Each resize asks MobileUtils to keep the screen in portrait.
        /// </summary>
        private void SensorTracker_Resize(object sender, EventArgs e)
        {
            MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
        }

    }
}
