/*
 * Builds the main form's whole control tree in one pass: it creates each control field, sets
 * geometry, fonts, colours and image names, subscribes events to handlers elsewhere in the partial
 * class, and attaches children to their parents. Four 234x275 container panels, each framing a
 * content panel, sit side by side below a 22-pixel title strip, with a row of four 50x50 tab
 * buttons and a bottom button bar under them. Layout is suspended on the form and on every panel
 * that receives children before any property is set. It is resumed only after the form's own
 * settings, so children are not laid out again after every Add or size change.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ElroFen.Controls;

namespace ElroFen
{
    public partial class MainFrm : BelmeLor.TSForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent800()
        {
            // The resource manager is bound to MainFrm's type, so GetObject looks up keys such as
            // picTemp.Image in the resources compiled for this form. The three PictureBox images
            // below are the only values read from it.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrm));
            // The timer gets a 1000 ms interval and a Tick handler below, but Enabled is never set
            // here. A Windows Forms Timer starts disabled, so wheelTimer_Tick runs about once a
            // second only after other code starts the timer.
            this.wheelTimer = new System.Windows.Forms.Timer();
            this.PT_Container = new System.Windows.Forms.Panel();
            this.ptPanel = new System.Windows.Forms.Panel();
            this.lblInternal = new System.Windows.Forms.Label();
            this.picTemp = new System.Windows.Forms.PictureBox();
            this.lblRTDALOthers = new System.Windows.Forms.Label();
            this.lblRTDAge = new System.Windows.Forms.Label();
            this.lblRTDALTemp = new System.Windows.Forms.Label();
            this.lblRTDALPress = new System.Windows.Forms.Label();
            this.picCold = new System.Windows.Forms.PictureBox();
            this.picPres = new System.Windows.Forms.PictureBox();
            this.lblRTDCold = new System.Windows.Forms.Label();
            this.lblRTDTemp = new System.Windows.Forms.Label();
            this.lblRTDPress = new System.Windows.Forms.Label();
            this.lblRTDTx = new System.Windows.Forms.Label();
            this.lblRTDSensorID = new System.Windows.Forms.Label();
            this.whControlPanel = new System.Windows.Forms.Panel();
            this.dlPanel = new System.Windows.Forms.Panel();
            this.btnDLViewer = new ElroFen.Controls.ButtonWImgBg();
            this.lblDLLastSync = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.btnDLSync = new ElroFen.Controls.ButtonWImgBg();
            this.lblDLEnd = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.lblDLStart = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.infoPanel = new System.Windows.Forms.Panel();
            this.pnlTiming = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.iGSMRSSI = new BelmeLor.Controls.RSSICtrl();
            this.iNetStatusLabel = new System.Windows.Forms.Label();
            this.lblHardware = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lblAuxModule = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblSerial = new System.Windows.Forms.Label();
            this.lblFirmware = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblClock = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblName = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.toolsPanel = new System.Windows.Forms.Panel();
            this.btnMaintMode = new ElroFen.Controls.ButtonWImgBg();
            this.btnLoadSettings = new ElroFen.Controls.ButtonWImgBg();
            this.btnSaveSettings = new ElroFen.Controls.ButtonWImgBg();
            this.btnSensorTracker = new ElroFen.Controls.ButtonWImgBg();
            this.DL_Container = new System.Windows.Forms.Panel();
            this.Tools_Container = new System.Windows.Forms.Panel();
            this.Info_Container = new System.Windows.Forms.Panel();
            this.buttons = new ElroFen.Controls.ButtonsMainFrm();
            this.tabTools = new ElroFen.Controls.ButtonWImgBg();
            this.tabInfo = new ElroFen.Controls.ButtonWImgBg();
            this.tabPT = new ElroFen.Controls.ButtonWImgBg();
            this.tabDL = new ElroFen.Controls.ButtonWImgBg();
            // Every SuspendLayout here is paired with a ResumeLayout at the end of the method.
            // While suspended, adding children and changing Location or Size does not trigger a
            // layout pass on that parent, so each parent is laid out once instead of once per
            // change.
            this.PT_Container.SuspendLayout();
            this.ptPanel.SuspendLayout();
            this.dlPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            this.panel3.SuspendLayout();
            this.toolsPanel.SuspendLayout();
            this.DL_Container.SuspendLayout();
            this.Tools_Container.SuspendLayout();
            this.Info_Container.SuspendLayout();
            this.SuspendLayout();
            // 
            // wheelTimer
            // 
            this.wheelTimer.Interval = 1000;
            this.wheelTimer.Tick += new System.EventHandler(this.wheelTimer_Tick);
            // 
            // PT_Container
            // 
            this.PT_Container.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(130)))), ((int)(((byte)(181)))));
            // Add order sets z-order: in Windows Forms the first child added sits at the top, so
            // ptPanel is drawn over whControlPanel.
            this.PT_Container.Controls.Add(this.ptPanel);
            // whControlPanel shares ptPanel's (2,2) origin but is only 195x233, so ptPanel's
            // 229x271 area covers it completely. It can show only if ptPanel is hidden or the
            // z-order changes.
            this.PT_Container.Controls.Add(this.whControlPanel);
            // All four containers share y=25 and size 234x275 and differ only in x (3, 255, 508,
            // 762), placing them side by side across the 1000-pixel client width. Starting at y=25
            // puts them just under panel3, which spans y=1 to 23.
            this.PT_Container.Location = new System.Drawing.Point(3, 25);
            this.PT_Container.Name = "PT_Container";
            this.PT_Container.Size = new System.Drawing.Size(234, 275);
            // 
            // ptPanel
            // 
            this.ptPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                       | System.Windows.Forms.AnchorStyles.Right)));
            // Anchoring on all four sides keeps ptPanel's margins fixed if PT_Container is
            // resized, so the container's blue backcolour shows as a thin frame. With 2+229 there
            // are 3 pixels left on the right, and with 2+271 there are 2 left at the bottom of the
            // 234x275 container.
            this.ptPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // These thirteen children set only Location and Size, with no Anchor or Dock. They
            // keep fixed coordinates from ptPanel's top-left corner even when ptPanel stretches
            // with its container.
            this.ptPanel.Controls.Add(this.lblInternal);
            this.ptPanel.Controls.Add(this.picTemp);
            this.ptPanel.Controls.Add(this.lblRTDALOthers);
            this.ptPanel.Controls.Add(this.lblRTDAge);
            this.ptPanel.Controls.Add(this.lblRTDALTemp);
            this.ptPanel.Controls.Add(this.lblRTDALPress);
            this.ptPanel.Controls.Add(this.picCold);
            this.ptPanel.Controls.Add(this.picPres);
            this.ptPanel.Controls.Add(this.lblRTDCold);
            this.ptPanel.Controls.Add(this.lblRTDTemp);
            this.ptPanel.Controls.Add(this.lblRTDPress);
            this.ptPanel.Controls.Add(this.lblRTDTx);
            this.ptPanel.Controls.Add(this.lblRTDSensorID);
            this.ptPanel.Location = new System.Drawing.Point(2, 2);
            this.ptPanel.Name = "ptPanel";
            this.ptPanel.Size = new System.Drawing.Size(229, 271);
            // 
            // lblInternal
            // 
            this.lblInternal.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            // lblInternal sits at (174,152), just under lblRTDTemp, which ends at 129+22=151. Its
            // 14-point bold italic font is larger than the 11-point labels around it, and its
            // 39x23 box holds only a short text.
            this.lblInternal.ForeColor = System.Drawing.Color.DarkGreen;
            this.lblInternal.Location = new System.Drawing.Point(174, 152);
            this.lblInternal.Name = "lblInternal";
            this.lblInternal.Size = new System.Drawing.Size(39, 23);
            this.lblInternal.Text = "int";
            // 
            // picTemp
            // 
            this.picTemp.Image = ((System.Drawing.Image)(resources.GetObject("picTemp.Image")));
            // picPres, picCold and picTemp are each 21x25 at x=134, forming an icon column just
            // left of the value labels at x=157 (134+21=155 leaves a 2-pixel gap). Their y values
            // are 36, 67 and 113.
            this.picTemp.Location = new System.Drawing.Point(134, 113);
            this.picTemp.Name = "picTemp";
            this.picTemp.Size = new System.Drawing.Size(21, 25);
            // StretchImage scales whatever image the resource holds to exactly 21x25. An image of
            // another size or aspect ratio is distorted rather than clipped or centred.
            this.picTemp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblRTDALOthers
            // 
            this.lblRTDALOthers.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(184)))), ((int)(((byte)(255)))), ((int)(((byte)(184)))));
            // The 184,255,184 backcolour is set on six value labels in this panel. lblRTDAge,
            // lblRTDTx, lblRTDSensorID and lblInternal set none and so take ptPanel's 231,255,255
            // as their ambient backcolour.
            this.lblRTDALOthers.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblRTDALOthers.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.lblRTDALOthers.Location = new System.Drawing.Point(4, 203);
            this.lblRTDALOthers.Name = "lblRTDALOthers";
            // At 221x49 from y=203, lblRTDALOthers is the widest label in ptPanel and has room for
            // more than one line. It ends at y=252, leaving 19 pixels before ptPanel's 271-pixel
            // bottom.
            this.lblRTDALOthers.Size = new System.Drawing.Size(221, 49);
            this.lblRTDALOthers.Text = "Others: OK";
            // 
            // lblRTDAge
            // 
            this.lblRTDAge.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // lblRTDTx (y=166) and lblRTDAge (y=183) form a left-hand block at x=8 under the icon
            // and value columns. They are 146 and 160 wide, so both stay left of lblInternal at
            // x=174.
            this.lblRTDAge.Location = new System.Drawing.Point(8, 183);
            this.lblRTDAge.Name = "lblRTDAge";
            this.lblRTDAge.Size = new System.Drawing.Size(160, 20);
            this.lblRTDAge.Text = "Age: 13dy 59hr 45mn";
            // 
            // lblRTDALTemp
            // 
            this.lblRTDALTemp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(184)))), ((int)(((byte)(255)))), ((int)(((byte)(184)))));
            this.lblRTDALTemp.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // The value column at x=157 stacks 22-pixel labels at y 29 (lblRTDPress), 53
            // (lblRTDALPress), 77 (lblRTDCold), 105 (lblRTDALTemp) and 129 (lblRTDTemp). Each is
            // 68 wide, so the column ends at 225, inside ptPanel's 229 width.
            this.lblRTDALTemp.Location = new System.Drawing.Point(157, 105);
            this.lblRTDALTemp.Name = "lblRTDALTemp";
            this.lblRTDALTemp.Size = new System.Drawing.Size(68, 22);
            this.lblRTDALTemp.Text = "Max L1";
            // 
            // lblRTDALPress
            // 
            this.lblRTDALPress.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(184)))), ((int)(((byte)(255)))), ((int)(((byte)(184)))));
            this.lblRTDALPress.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblRTDALPress.Location = new System.Drawing.Point(157, 53);
            this.lblRTDALPress.Name = "lblRTDALPress";
            this.lblRTDALPress.Size = new System.Drawing.Size(68, 22);
            this.lblRTDALPress.Text = "No alert";
            // 
            // picCold
            // 
            this.picCold.Image = ((System.Drawing.Image)(resources.GetObject("picCold.Image")));
            this.picCold.Location = new System.Drawing.Point(134, 67);
            this.picCold.Name = "picCold";
            this.picCold.Size = new System.Drawing.Size(21, 25);
            this.picCold.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // picPres
            // 
            this.picPres.Image = ((System.Drawing.Image)(resources.GetObject("picPres.Image")));
            this.picPres.Location = new System.Drawing.Point(134, 36);
            this.picPres.Name = "picPres";
            this.picPres.Size = new System.Drawing.Size(21, 25);
            this.picPres.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblRTDCold
            // 
            this.lblRTDCold.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(184)))), ((int)(((byte)(255)))), ((int)(((byte)(184)))));
            this.lblRTDCold.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblRTDCold.Location = new System.Drawing.Point(157, 77);
            this.lblRTDCold.Name = "lblRTDCold";
            this.lblRTDCold.Size = new System.Drawing.Size(68, 22);
            this.lblRTDCold.Text = "1000 kPa";
            // 
            // lblRTDTemp
            // 
            this.lblRTDTemp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(184)))), ((int)(((byte)(255)))), ((int)(((byte)(184)))));
            this.lblRTDTemp.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblRTDTemp.Location = new System.Drawing.Point(157, 129);
            this.lblRTDTemp.Name = "lblRTDTemp";
            this.lblRTDTemp.Size = new System.Drawing.Size(68, 22);
            this.lblRTDTemp.Text = "200 F";
            // 
            // lblRTDPress
            // 
            this.lblRTDPress.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(184)))), ((int)(((byte)(255)))), ((int)(((byte)(184)))));
            this.lblRTDPress.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblRTDPress.Location = new System.Drawing.Point(157, 29);
            this.lblRTDPress.Name = "lblRTDPress";
            this.lblRTDPress.Size = new System.Drawing.Size(68, 22);
            this.lblRTDPress.Text = "1234 kPa";
            // 
            // lblRTDTx
            // 
            this.lblRTDTx.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblRTDTx.Location = new System.Drawing.Point(8, 166);
            this.lblRTDTx.Name = "lblRTDTx";
            this.lblRTDTx.Size = new System.Drawing.Size(146, 20);
            this.lblRTDTx.Text = "Rx: 15350";
            // 
            // lblRTDSensorID
            // 
            this.lblRTDSensorID.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            // lblRTDSensorID heads the value column at y=10 in bold. At x=159 and 68 wide it
            // reaches 227, two pixels short of ptPanel's right edge.
            this.lblRTDSensorID.Location = new System.Drawing.Point(159, 10);
            this.lblRTDSensorID.Name = "lblRTDSensorID";
            this.lblRTDSensorID.Size = new System.Drawing.Size(68, 20);
            this.lblRTDSensorID.Text = "ABCDEF";
            // 
            // whControlPanel
            // 
            this.whControlPanel.Location = new System.Drawing.Point(2, 2);
            this.whControlPanel.Name = "whControlPanel";
            // whControlPanel sets no children, backcolour or anchor here. It takes PT_Container's
            // colour as its ambient backcolour and keeps the default Top|Left anchor, so it stays
            // 195x233 whatever the container's size.
            this.whControlPanel.Size = new System.Drawing.Size(195, 233);
            // 
            // dlPanel
            // 
            this.dlPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                       | System.Windows.Forms.AnchorStyles.Right)));
            // dlPanel uses the same 2-pixel inset and four-sided anchoring as the other content
            // panels. Its 210,255,210 backcolour is also set explicitly on its three value labels.
            this.dlPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(255)))), ((int)(((byte)(210)))));
            // Read top to bottom, the panel has its heading at y=4, then caption and value pairs
            // for start (28/48), end (72/92) and sync age (116/136), then the sync button at 162
            // and the viewer button at 208. Captions sit at x=3 to 5, and values are indented to
            // x=28.
            this.dlPanel.Controls.Add(this.btnDLViewer);
            this.dlPanel.Controls.Add(this.lblDLLastSync);
            this.dlPanel.Controls.Add(this.label8);
            this.dlPanel.Controls.Add(this.btnDLSync);
            this.dlPanel.Controls.Add(this.lblDLEnd);
            this.dlPanel.Controls.Add(this.label10);
            this.dlPanel.Controls.Add(this.lblDLStart);
            this.dlPanel.Controls.Add(this.label14);
            this.dlPanel.Controls.Add(this.label16);
            this.dlPanel.Location = new System.Drawing.Point(2, 2);
            this.dlPanel.Name = "dlPanel";
            this.dlPanel.Size = new System.Drawing.Size(230, 271);
            // 
            // btnDLViewer
            // 
            this.btnDLViewer.Enabled = false;
            // Both datalog buttons start with Enabled=false. A disabled control receives no mouse
            // input, so btnDLViewer_Click and btnDLdl_Click run only after other code enables
            // these buttons.
            this.btnDLViewer.Location = new System.Drawing.Point(22, 208);
            this.btnDLViewer.Name = "btnDLViewer";
            this.btnDLViewer.NoteCaption = "Name";
            this.btnDLViewer.NoteText = "Use this option to set the device name.";
            this.btnDLViewer.Size = new System.Drawing.Size(188, 40);
            // Each image button is given file names by state suffix: _up for StrImgUp, _dn for
            // StrImgDn and _dis for StrImgDisabled. They are plain strings, with no check here
            // that the files exist.
            this.btnDLViewer.StrImgDisabled = "mainViewDL_dis.png";
            this.btnDLViewer.StrImgDn = "mainViewDL_dn.png";
            this.btnDLViewer.StrImgUp = "mainViewDL_up.png";
            this.btnDLViewer.Click += new System.EventHandler(this.btnDLViewer_Click);
            // 
            // lblDLLastSync
            // 
            this.lblDLLastSync.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(255)))), ((int)(((byte)(210)))));
            this.lblDLLastSync.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblDLLastSync.Location = new System.Drawing.Point(28, 136);
            this.lblDLLastSync.Name = "lblDLLastSync";
            // The three value labels lblDLStart, lblDLEnd and lblDLLastSync are each 196 wide from
            // x=28, ending at 224 inside the 230-pixel panel. They start with the text "...".
            this.lblDLLastSync.Size = new System.Drawing.Size(196, 20);
            this.lblDLLastSync.Text = "...";
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label8.Location = new System.Drawing.Point(5, 116);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(84, 20);
            this.label8.Text = "Sync Age:";
            // 
            // btnDLSync
            // 
            this.btnDLSync.Enabled = false;
            // btnDLSync is 37 high, against the 40 used by the other wide buttons. It ends at
            // y=199, leaving a 9-pixel gap before btnDLViewer at 208.
            this.btnDLSync.Location = new System.Drawing.Point(22, 162);
            this.btnDLSync.Name = "btnDLSync";
            this.btnDLSync.NoteCaption = "Name";
            this.btnDLSync.NoteText = "Use this option to set the device name.";
            this.btnDLSync.Size = new System.Drawing.Size(188, 37);
            this.btnDLSync.StrImgDisabled = "mainSyncDL_dis.png";
            this.btnDLSync.StrImgDn = "mainSyncDL_dn.png";
            this.btnDLSync.StrImgUp = "mainSyncDL_up.png";
            // The sync button's Click goes to btnDLdl_Click, not to a handler named after
            // btnDLSync. Search for that name when tracing the sync action.
            this.btnDLSync.Click += new System.EventHandler(this.btnDLdl_Click);
            // 
            // lblDLEnd
            // 
            this.lblDLEnd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(255)))), ((int)(((byte)(210)))));
            this.lblDLEnd.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblDLEnd.Location = new System.Drawing.Point(28, 92);
            this.lblDLEnd.Name = "lblDLEnd";
            this.lblDLEnd.Size = new System.Drawing.Size(196, 20);
            this.lblDLEnd.Text = "...";
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label10.Location = new System.Drawing.Point(3, 72);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(98, 20);
            this.label10.Text = "Datalog End:";
            // 
            // lblDLStart
            // 
            this.lblDLStart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(255)))), ((int)(((byte)(210)))));
            this.lblDLStart.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblDLStart.Location = new System.Drawing.Point(28, 48);
            this.lblDLStart.Name = "lblDLStart";
            this.lblDLStart.Size = new System.Drawing.Size(196, 20);
            this.lblDLStart.Text = "...";
            // 
            // label14
            // 
            this.label14.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label14.Location = new System.Drawing.Point(3, 28);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(106, 20);
            this.label14.Text = "Datalog Start:";
            // 
            // label16
            // 
            this.label16.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            // Section headings (label16 here, label3 and label22 on the other panels) use a
            // 10-point bold underlined font, one point smaller than the 11-point body labels.
            this.label16.Location = new System.Drawing.Point(3, 4);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(157, 20);
            this.label16.Text = "Datalog Information";
            // 
            // infoPanel
            // 
            this.infoPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                       | System.Windows.Forms.AnchorStyles.Right)));
            // infoPanel uses the same inset and anchoring as its siblings. Its 252,251,226
            // backcolour is repeated on most of its labels and on iGSMRSSI, so they blend with the
            // panel.
            this.infoPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            // pnlTiming is added first, which puts it at the top of infoPanel's z-order. It stays
            // visible where it overlaps iNetStatusLabel, whose area starts at y=211 while
            // pnlTiming spans y=202 to 214.
            this.infoPanel.Controls.Add(this.pnlTiming);
            this.infoPanel.Controls.Add(this.label12);
            this.infoPanel.Controls.Add(this.iGSMRSSI);
            this.infoPanel.Controls.Add(this.iNetStatusLabel);
            this.infoPanel.Controls.Add(this.lblHardware);
            this.infoPanel.Controls.Add(this.label9);
            this.infoPanel.Controls.Add(this.lblAuxModule);
            this.infoPanel.Controls.Add(this.label7);
            this.infoPanel.Controls.Add(this.lblSerial);
            this.infoPanel.Controls.Add(this.lblFirmware);
            this.infoPanel.Controls.Add(this.label5);
            this.infoPanel.Controls.Add(this.label4);
            this.infoPanel.Controls.Add(this.label1);
            this.infoPanel.Controls.Add(this.label3);
            this.infoPanel.Controls.Add(this.lblClock);
            this.infoPanel.Location = new System.Drawing.Point(2, 2);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new System.Drawing.Size(230, 271);
            // 
            // pnlTiming
            // 
            this.pnlTiming.BackColor = System.Drawing.Color.SkyBlue;
            // pnlTiming is a 7x12 sky-blue block at (192,202), level with the "Network:" caption
            // at y=194. No children or handlers are attached to it here.
            this.pnlTiming.Location = new System.Drawing.Point(192, 202);
            this.pnlTiming.Name = "pnlTiming";
            this.pnlTiming.Size = new System.Drawing.Size(7, 12);
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            this.label12.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label12.Location = new System.Drawing.Point(3, 194);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(81, 20);
            this.label12.Text = "Network:";
            // 
            // iGSMRSSI
            // 
            this.iGSMRSSI.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            // iGSMRSSI starts hidden and covers x 170 to 228, y 239 to 269, inside
            // iNetStatusLabel's area. Because it was added before that label, it is drawn above it
            // once made visible. It is the only control given a TabIndex in this method.
            this.iGSMRSSI.Location = new System.Drawing.Point(170, 239);
            this.iGSMRSSI.Name = "iGSMRSSI";
            this.iGSMRSSI.Size = new System.Drawing.Size(58, 30);
            this.iGSMRSSI.TabIndex = 12;
            this.iGSMRSSI.Visible = false;
            // 
            // iNetStatusLabel
            // 
            this.iNetStatusLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            this.iNetStatusLabel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // At 226x60 from (1,211), iNetStatusLabel runs exactly to infoPanel's 271-pixel
            // bottom, leaving room for several lines of 11-point text under the "Network:"
            // caption.
            this.iNetStatusLabel.Location = new System.Drawing.Point(1, 211);
            this.iNetStatusLabel.Name = "iNetStatusLabel";
            this.iNetStatusLabel.Size = new System.Drawing.Size(226, 60);
            this.iNetStatusLabel.Text = "...";
            // 
            // lblHardware
            // 
            this.lblHardware.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            this.lblHardware.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // System information uses two columns, with captions at x=3 and values at x=133, each
            // value 90 wide and ending at 223. The rows fall at y 33 (firmware), 68 (hardware), 98
            // (serial), 131 (aux module) and 164/165 (unit time).
            this.lblHardware.Location = new System.Drawing.Point(133, 68);
            this.lblHardware.Name = "lblHardware";
            this.lblHardware.Size = new System.Drawing.Size(90, 21);
            this.lblHardware.Text = "...";
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label9.Location = new System.Drawing.Point(3, 68);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(134, 23);
            this.label9.Text = "Hardware Version: ";
            // 
            // lblAuxModule
            // 
            this.lblAuxModule.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            this.lblAuxModule.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblAuxModule.Location = new System.Drawing.Point(133, 131);
            this.lblAuxModule.Name = "lblAuxModule";
            this.lblAuxModule.Size = new System.Drawing.Size(90, 20);
            this.lblAuxModule.Text = "...";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label7.Location = new System.Drawing.Point(3, 131);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(94, 23);
            this.label7.Text = "Aux. Module: ";
            // 
            // lblSerial
            // 
            this.lblSerial.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            this.lblSerial.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblSerial.Location = new System.Drawing.Point(133, 98);
            this.lblSerial.Name = "lblSerial";
            this.lblSerial.Size = new System.Drawing.Size(90, 20);
            this.lblSerial.Text = "...";
            // 
            // lblFirmware
            // 
            this.lblFirmware.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            this.lblFirmware.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblFirmware.Location = new System.Drawing.Point(133, 33);
            this.lblFirmware.Name = "lblFirmware";
            this.lblFirmware.Size = new System.Drawing.Size(90, 21);
            this.lblFirmware.Text = "...";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(3, 98);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(74, 23);
            this.label5.Text = "Serial #: ";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(3, 33);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(134, 23);
            this.label4.Text = "Firmware Version: ";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            this.label1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(3, 165);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 20);
            this.label1.Text = "Unit Time:";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.label3.Location = new System.Drawing.Point(11, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(151, 20);
            this.label3.Text = "System Information";
            // 
            // lblClock
            // 
            this.lblClock.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            this.lblClock.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // lblClock is 36 high, nearly twice the 20 to 21 pixels of the other value labels,
            // which leaves room for a second line of text.
            this.lblClock.Location = new System.Drawing.Point(133, 164);
            this.lblClock.Name = "lblClock";
            this.lblClock.Size = new System.Drawing.Size(90, 36);
            this.lblClock.Text = "...";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.RoyalBlue;
            // panel3 is a 238x22 title strip at (1,1). lblName inside it is 235x19 at (1,2),
            // ending at x=236 and y=21, within the strip, in 12-point bold white on RoyalBlue.
            this.panel3.Controls.Add(this.lblName);
            this.panel3.Location = new System.Drawing.Point(1, 1);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(238, 22);
            // 
            // lblName
            // 
            this.lblName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblName.ForeColor = System.Drawing.Color.White;
            this.lblName.Location = new System.Drawing.Point(1, 2);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(235, 19);
            this.lblName.Text = "BelmeLor Mobile";
            // 
            // label22
            // 
            this.label22.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.label22.Location = new System.Drawing.Point(3, 4);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(151, 20);
            this.label22.Text = "System Tools";
            // 
            // toolsPanel
            // 
            this.toolsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                       | System.Windows.Forms.AnchorStyles.Right)));
            // toolsPanel follows the same inset and anchoring as its siblings. label22 is added
            // among the buttons but sits at y=4, above the first button at 62.
            this.toolsPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(243)))), ((int)(((byte)(253)))));
            this.toolsPanel.Controls.Add(this.btnMaintMode);
            this.toolsPanel.Controls.Add(this.btnLoadSettings);
            this.toolsPanel.Controls.Add(this.btnSaveSettings);
            this.toolsPanel.Controls.Add(this.label22);
            this.toolsPanel.Controls.Add(this.btnSensorTracker);
            this.toolsPanel.Location = new System.Drawing.Point(2, 2);
            this.toolsPanel.Name = "toolsPanel";
            this.toolsPanel.Size = new System.Drawing.Size(230, 271);
            // 
            // btnMaintMode
            // 
            this.btnMaintMode.IsToggleButton = true;
            // The four tool buttons share x=23 and size 188x40 and stack at y 62, 110, 160 and
            // 210, with gaps of 8, 10 and 10 pixels. The last ends at 250, 21 pixels above the
            // panel bottom. btnMaintMode is the only one with IsToggleButton set.
            this.btnMaintMode.Location = new System.Drawing.Point(23, 62);
            this.btnMaintMode.Name = "btnMaintMode";
            this.btnMaintMode.Size = new System.Drawing.Size(188, 40);
            this.btnMaintMode.StrImg1Disabled = "";
            this.btnMaintMode.StrImg1Dn = "";
            this.btnMaintMode.StrImg1Up = "";
            this.btnMaintMode.StrImgDisabled = "mainMaint_dis.png";
            this.btnMaintMode.StrImgDn = "mainMaint_dn.png";
            this.btnMaintMode.StrImgUp = "mainMaint_up.png";
            this.btnMaintMode.Click += new System.EventHandler(this.btnMaintMode_Click);
            // 
            // btnLoadSettings
            // 
            this.btnLoadSettings.Location = new System.Drawing.Point(23, 160);
            this.btnLoadSettings.Name = "btnLoadSettings";
            this.btnLoadSettings.Size = new System.Drawing.Size(188, 40);
            this.btnLoadSettings.StrImg1Disabled = "";
            this.btnLoadSettings.StrImg1Dn = "";
            this.btnLoadSettings.StrImg1Up = "";
            this.btnLoadSettings.StrImgDisabled = "mainLoad_dis.png";
            this.btnLoadSettings.StrImgDn = "mainLoad_dn.png";
            this.btnLoadSettings.StrImgUp = "mainLoad_up.png";
            this.btnLoadSettings.Click += new System.EventHandler(this.btnLoadSettings_Click);
            // 
            // btnSaveSettings
            // 
            this.btnSaveSettings.Location = new System.Drawing.Point(23, 210);
            this.btnSaveSettings.Name = "btnSaveSettings";
            this.btnSaveSettings.Size = new System.Drawing.Size(188, 40);
            this.btnSaveSettings.StrImg1Disabled = "";
            this.btnSaveSettings.StrImg1Dn = "";
            this.btnSaveSettings.StrImg1Up = "";
            this.btnSaveSettings.StrImgDisabled = "mainSave_dis.png";
            this.btnSaveSettings.StrImgDn = "mainSave_dn.png";
            this.btnSaveSettings.StrImgUp = "mainSave_up.png";
            this.btnSaveSettings.Click += new System.EventHandler(this.btnSaveSettings_Click);
            // 
            // btnSensorTracker
            // 
            this.btnSensorTracker.Location = new System.Drawing.Point(23, 110);
            this.btnSensorTracker.Name = "btnSensorTracker";
            this.btnSensorTracker.Size = new System.Drawing.Size(188, 40);
            this.btnSensorTracker.StrImg1Disabled = "";
            this.btnSensorTracker.StrImg1Dn = "";
            this.btnSensorTracker.StrImg1Up = "";
            this.btnSensorTracker.StrImgDisabled = "mainST_dis.png";
            this.btnSensorTracker.StrImgDn = "mainST_dn.png";
            this.btnSensorTracker.StrImgUp = "mainST_up.png";
            this.btnSensorTracker.Click += new System.EventHandler(this.btnSensorTracker_Click);
            // 
            // DL_Container
            // 
            this.DL_Container.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(130)))), ((int)(((byte)(181)))));
            // DL_Container, Tools_Container and Info_Container repeat PT_Container's 66,130,181
            // frame colour and 234x275 size. Each wraps a single content panel anchored to all
            // four sides.
            this.DL_Container.Controls.Add(this.dlPanel);
            // At x=762 this container is the rightmost; Info sits at 255 and Tools at 508. Across
            // the form the order is PT, Info, Tools, DL, while the tab row runs PT, DL, Info,
            // Tools.
            this.DL_Container.Location = new System.Drawing.Point(762, 25);
            this.DL_Container.Name = "DL_Container";
            this.DL_Container.Size = new System.Drawing.Size(234, 275);
            // 
            // Tools_Container
            // 
            this.Tools_Container.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(130)))), ((int)(((byte)(181)))));
            this.Tools_Container.Controls.Add(this.toolsPanel);
            this.Tools_Container.Location = new System.Drawing.Point(508, 25);
            this.Tools_Container.Name = "Tools_Container";
            this.Tools_Container.Size = new System.Drawing.Size(234, 275);
            // 
            // Info_Container
            // 
            this.Info_Container.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(130)))), ((int)(((byte)(181)))));
            this.Info_Container.Controls.Add(this.infoPanel);
            this.Info_Container.Location = new System.Drawing.Point(255, 25);
            this.Info_Container.Name = "Info_Container";
            this.Info_Container.Size = new System.Drawing.Size(234, 275);
            // 
            // buttons
            // 
            this.buttons.Location = new System.Drawing.Point(2, 355);
            // The bottom bar at (2,355) is 240x44, ending at y=399 within the 455-pixel client
            // height. It exposes its own disconnectedClick and settingsClick events, both plain
            // EventHandler, which are subscribed here instead of Click.
            this.buttons.Name = "buttons";
            this.buttons.Size = new System.Drawing.Size(240, 44);
            this.buttons.disconnectedClick += new System.EventHandler(this.buttons_disconnectedClick);
            this.buttons.settingsClick += new System.EventHandler(this.buttons_settingsClick);
            // 
            // tabTools
            // 
            this.tabTools.IsToggleButton = true;
            // The four tabs are 50x50 at y=298 and placed at x 7, 66, 124 and 182, so each button
            // is followed by an 8 or 9 pixel gap and the row ends at 232. All four are toggle
            // buttons.
            this.tabTools.Location = new System.Drawing.Point(182, 298);
            this.tabTools.Name = "tabTools";
            this.tabTools.Size = new System.Drawing.Size(50, 50);
            this.tabTools.StrImg1Disabled = "";
            this.tabTools.StrImg1Dn = "";
            this.tabTools.StrImg1Up = "";
            this.tabTools.StrImgDisabled = "whTab50_tools_dis.bmp";
            this.tabTools.StrImgDn = "whTab50_tools_dn.bmp";
            this.tabTools.StrImgUp = "whTab50_tools_up.bmp";
            this.tabTools.Click += new System.EventHandler(this.tabTools_Click);
            // 
            // tabInfo
            // 
            this.tabInfo.IsToggleButton = true;
            this.tabInfo.Location = new System.Drawing.Point(124, 298);
            this.tabInfo.Name = "tabInfo";
            this.tabInfo.Size = new System.Drawing.Size(50, 50);
            this.tabInfo.StrImg1Disabled = "";
            this.tabInfo.StrImg1Dn = "";
            this.tabInfo.StrImg1Up = "";
            this.tabInfo.StrImgDisabled = "whTab50_inf_dis.bmp";
            this.tabInfo.StrImgDn = "whTab50_inf_dn.bmp";
            this.tabInfo.StrImgUp = "whTab50_inf_up.bmp";
            this.tabInfo.Click += new System.EventHandler(this.tabInfo_Click);
            // 
            // tabPT
            // 
            this.tabPT.IsToggleButton = true;
            this.tabPT.Location = new System.Drawing.Point(7, 298);
            this.tabPT.Name = "tabPT";
            this.tabPT.Size = new System.Drawing.Size(50, 50);
            // tabPT alone fills StrImg1 and StrImg2 image sets in addition to the base set, giving
            // it nine image names across three sets. No other control here sets StrImg2.
            this.tabPT.StrImg1Disabled = "whTab50_cold_dis.bmp";
            this.tabPT.StrImg1Dn = "whTab50_cold_dn.bmp";
            this.tabPT.StrImg1Up = "whTab50_cold_up.bmp";
            this.tabPT.StrImg2Disabled = "whTab50_temp_dis.bmp";
            this.tabPT.StrImg2Dn = "whTab50_temp_dn.bmp";
            this.tabPT.StrImg2Up = "whTab50_temp_up.bmp";
            this.tabPT.StrImgDisabled = "whTab50_prs_dis.bmp";
            this.tabPT.StrImgDn = "whTab50_prs_dn.bmp";
            this.tabPT.StrImgUp = "whTab50_prs_up.bmp";
            // tabPT's Click is wired to tabPTSwitch_Click, a name that does not follow the tab's
            // own name.
            this.tabPT.Click += new System.EventHandler(this.tabPTSwitch_Click);
            // 
            // tabDL
            // 
            this.tabDL.IsToggleButton = true;
            // tabDL is the only tab with NoteCaption and NoteText set, and both carry the same
            // text.
            this.tabDL.Location = new System.Drawing.Point(66, 298);
            this.tabDL.Name = "tabDL";
            this.tabDL.NoteCaption = "Datalog download";
            this.tabDL.NoteText = "Datalog download";
            this.tabDL.Size = new System.Drawing.Size(50, 50);
            this.tabDL.StrImgDisabled = "whTab50_DLdl_dis.bmp";
            this.tabDL.StrImgDn = "whTab50_DLdl_dn.bmp";
            this.tabDL.StrImgUp = "whTab50_DLdl_up.bmp";
            this.tabDL.Click += new System.EventHandler(this.tabDLdl_Click);
            // 
            // MainFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            // With AutoScaleDimensions at 96x96 and Dpi mode, every size and location in this
            // method is in 96-DPI units and is scaled by screen DPI divided by 96. On a 192-DPI
            // screen the 234x275 containers become 468x550 and the 50x50 tabs 100x100.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            // ClientSize of 1000x455 is the size used for design. The Maximized window state set
            // below makes the shown form fill the screen instead.
            this.ClientSize = new System.Drawing.Size(1000, 455);
            // ControlBox, MaximizeBox and MinimizeBox are all false, so the caption bar shows no
            // system menu, maximize or minimize buttons.
            this.ControlBox = false;
            // Form-level Add order sets z-order. buttons, added first, is frontmost, and tabDL,
            // added last, is backmost among the form's direct children.
            this.Controls.Add(this.buttons);
            this.Controls.Add(this.DL_Container);
            this.Controls.Add(this.Tools_Container);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.tabTools);
            this.Controls.Add(this.tabInfo);
            this.Controls.Add(this.tabPT);
            this.Controls.Add(this.Info_Container);
            this.Controls.Add(this.PT_Container);
            this.Controls.Add(this.tabDL);
            // KeyPreview lets the form see key events before the focused control does. No key
            // handler is subscribed in this method.
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainFrm";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            // The five form events are subscribed after every child exists, so any handler that
            // touches a control field finds it already created.
            this.Activated += new System.EventHandler(this.MainFrm_Activated);
            this.Resize += new System.EventHandler(this.MainFrm_Resize);
            this.Load += new System.EventHandler(this.MainFrm_Load);
            this.Deactivate += new System.EventHandler(this.MainFrm_Deactivate);
            // Closing uses a CancelEventHandler, so MainFrm_Closing can set Cancel on its argument
            // to keep the form open.
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainFrm_Closing);
            // ResumeLayout(false) re-enables layout on each panel, then on the form, without
            // forcing an immediate layout pass. The pending layout runs on the next layout
            // trigger, such as the form being shown.
            this.PT_Container.ResumeLayout(false);
            this.ptPanel.ResumeLayout(false);
            this.dlPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.toolsPanel.ResumeLayout(false);
            this.DL_Container.ResumeLayout(false);
            this.Tools_Container.ResumeLayout(false);
            this.Info_Container.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
