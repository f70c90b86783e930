/*
 * Builds the main form's whole control tree for one fixed layout. It constructs every control
 * first, then suspends layout on each panel that gets children. Next it sets position, size,
 * colour, font, text and button image names, nests inner panels inside bordered containers and
 * subscribes form handlers to control and form events. Last, it resumes layout on the same panels.
 * Four containers sit side by side along y=25, with a column of tab buttons at the left edge, a
 * title bar across the top and a button strip at the bottom. The controls exist only once this
 * method has assigned them to the form's fields.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BelmeLor;
using ElroFen.Controls;
using InTheHand.Net.Sockets;
using System.Net.Sockets;

namespace ElroFen
{
    partial class MainFrm
    {
        #region Designer junk

        /// <summary>
        /// This is the Designer assisted layout for the main form @320x240
        /// </summary>
        private void InitializeComponent320()
        {
            // Looks up resources stored for the MainFrm type; in this method it is used only to
            // fetch the three PictureBox images, by keys such as "picTemp.Image".
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrm));
            // The timer gets no component container, and Enabled is never set here, so under the
            // Windows Forms default it does not tick until Enabled is set or Start is called.
            this.wheelTimer = new System.Windows.Forms.Timer();
            // Every control is constructed before any property is set, so the Controls.Add calls
            // below can add children whose own settings come later; pnlTiming, for instance, is
            // added to infoPanel long before its position and colour are assigned.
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
            // RSSICtrl comes from the BelmeLor.Controls namespace, while the image buttons and
            // ButtonsMainFrm come from ElroFen.Controls.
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
            this.tabDL = new ElroFen.Controls.ButtonWImgBg();
            this.buttons = new ElroFen.Controls.ButtonsMainFrm();
            this.tabTools = new ElroFen.Controls.ButtonWImgBg();
            this.tabInfo = new ElroFen.Controls.ButtonWImgBg();
            this.tabPT = new ElroFen.Controls.ButtonWImgBg();
            this.pnlTiming = new System.Windows.Forms.Panel();
            // Suspends layout on each panel that receives child controls in this method, and on
            // the form itself, so the many Location, Size and Anchor assignments below do not each
            // start a layout pass. whControlPanel and pnlTiming get no children and are not
            // suspended. Each call here is matched by a ResumeLayout at the end.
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
            this.wheelTimer.Interval = 2000;
            this.wheelTimer.Tick += new System.EventHandler(this.wheelTimer_Tick);
            // 
            // PT_Container
            // 
            this.PT_Container.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(130)))), ((int)(((byte)(181)))));
            // ptPanel is added before whControlPanel, so it has the lower index in the Controls
            // collection and is drawn in front of it. Both start at (2,2), and the 135x124
            // whControlPanel lies wholly inside ptPanel's 197x245 area.
            this.PT_Container.Controls.Add(this.ptPanel);
            this.PT_Container.Controls.Add(this.whControlPanel);
            // x=36 is just right of the tab column: the tabs start at x=1 and are 37 wide, ending
            // at 38, so they overlap the container's 2-pixel frame. y=25 is just below the title
            // bar panel3, which ends at 1 + 22 = 23.
            this.PT_Container.Location = new System.Drawing.Point(36, 25);
            this.PT_Container.Name = "PT_Container";
            // All four containers share RGB(66,130,181) and hold one inner panel at (2,2) that is
            // 4 pixels narrower and shorter, so the container colour shows as a 2-pixel frame: 2 +
            // 197 + 2 = 201 wide and 2 + 245 + 2 = 249 high.
            this.PT_Container.Size = new System.Drawing.Size(201, 249);
            // 
            // ptPanel
            // 
            this.ptPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // The Anchor set just above ties all four edges of ptPanel to PT_Container, so if the
            // container is resized the pale RGB(231,255,255) panel stretches with it and keeps its
            // 2-pixel margins.
            this.ptPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // The three icon PictureBoxes share column x=110, and the value labels sit at x=133
            // beside them, paired by height. picPres (y=32) goes with lblRTDPress (y=25) and
            // lblRTDALPress (y=49), picCold (y=63) with lblRTDCold (y=73), and picTemp (y=109)
            // with lblRTDALTemp (y=101) and lblRTDTemp (y=125).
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
            this.ptPanel.Size = new System.Drawing.Size(197, 245);
            // 
            // lblInternal
            // 
            this.lblInternal.BackColor = System.Drawing.Color.Transparent;
            // Bold italic at 12 pt, the largest font in ptPanel. The 45x22 label sits at
            // (142,151), right of lblRTDTx, which ends at x = 8 + 127 = 135.
            this.lblInternal.Font = new System.Drawing.Font("Tahoma", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            this.lblInternal.Location = new System.Drawing.Point(142, 151);
            this.lblInternal.Name = "lblInternal";
            this.lblInternal.Size = new System.Drawing.Size(45, 22);
            this.lblInternal.Text = "Ext";
            // 
            // picTemp
            // 
            this.picTemp.Image = ((System.Drawing.Image)(resources.GetObject("picTemp.Image")));
            this.picTemp.Location = new System.Drawing.Point(110, 109);
            this.picTemp.Name = "picTemp";
            this.picTemp.Size = new System.Drawing.Size(21, 25);
            this.picTemp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblRTDALOthers
            // 
            this.lblRTDALOthers.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(184)))), ((int)(((byte)(255)))), ((int)(((byte)(184)))));
            // lblRTDALOthers spans almost the full panel width, 4 + 189 = 193 of 197 pixels, and
            // is 45 high, room for more than one line of 11 pt text. It is the only ptPanel label
            // with a custom ForeColor, dark green RGB(0,64,0), on the light green RGB(184,255,184)
            // background shared with the value labels.
            this.lblRTDALOthers.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblRTDALOthers.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.lblRTDALOthers.Location = new System.Drawing.Point(4, 197);
            this.lblRTDALOthers.Name = "lblRTDALOthers";
            this.lblRTDALOthers.Size = new System.Drawing.Size(189, 45);
            this.lblRTDALOthers.Text = "Others: OK";
            // 
            // lblRTDAge
            // 
            this.lblRTDAge.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // lblRTDTx, lblRTDAge and lblRTDALOthers form the lower-left column at y=156, 176 and
            // 197; each 20-pixel row starts where the one above ends (156 + 20 = 176, 176 + 20 =
            // 196).
            this.lblRTDAge.Location = new System.Drawing.Point(8, 176);
            this.lblRTDAge.Name = "lblRTDAge";
            this.lblRTDAge.Size = new System.Drawing.Size(160, 20);
            this.lblRTDAge.Text = "Age: 13dy 59hr 45mn";
            // 
            // lblRTDALTemp
            // 
            this.lblRTDALTemp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(184)))), ((int)(((byte)(255)))), ((int)(((byte)(184)))));
            // Each of the five value labels at x=133 is 61x22 with a 10 pt font, so 133 + 61 = 194
            // keeps it inside the 197-pixel panel.
            this.lblRTDALTemp.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.lblRTDALTemp.Location = new System.Drawing.Point(133, 101);
            this.lblRTDALTemp.Name = "lblRTDALTemp";
            this.lblRTDALTemp.Size = new System.Drawing.Size(61, 22);
            this.lblRTDALTemp.Text = "Max L1";
            // 
            // lblRTDALPress
            // 
            this.lblRTDALPress.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(184)))), ((int)(((byte)(255)))), ((int)(((byte)(184)))));
            this.lblRTDALPress.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.lblRTDALPress.Location = new System.Drawing.Point(133, 49);
            this.lblRTDALPress.Name = "lblRTDALPress";
            this.lblRTDALPress.Size = new System.Drawing.Size(61, 22);
            this.lblRTDALPress.Text = "No alert";
            // 
            // picCold
            // 
            this.picCold.Image = ((System.Drawing.Image)(resources.GetObject("picCold.Image")));
            this.picCold.Location = new System.Drawing.Point(110, 63);
            this.picCold.Name = "picCold";
            this.picCold.Size = new System.Drawing.Size(21, 25);
            this.picCold.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // picPres
            // 
            this.picPres.Image = ((System.Drawing.Image)(resources.GetObject("picPres.Image")));
            this.picPres.Location = new System.Drawing.Point(110, 32);
            this.picPres.Name = "picPres";
            this.picPres.Size = new System.Drawing.Size(21, 25);
            this.picPres.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblRTDCold
            // 
            this.lblRTDCold.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(184)))), ((int)(((byte)(255)))), ((int)(((byte)(184)))));
            this.lblRTDCold.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.lblRTDCold.Location = new System.Drawing.Point(133, 73);
            this.lblRTDCold.Name = "lblRTDCold";
            this.lblRTDCold.Size = new System.Drawing.Size(61, 22);
            this.lblRTDCold.Text = "1000 kPa";
            // 
            // lblRTDTemp
            // 
            this.lblRTDTemp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(184)))), ((int)(((byte)(255)))), ((int)(((byte)(184)))));
            this.lblRTDTemp.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.lblRTDTemp.Location = new System.Drawing.Point(133, 125);
            this.lblRTDTemp.Name = "lblRTDTemp";
            this.lblRTDTemp.Size = new System.Drawing.Size(61, 22);
            this.lblRTDTemp.Text = "1535 kPa";
            // 
            // lblRTDPress
            // 
            this.lblRTDPress.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(184)))), ((int)(((byte)(255)))), ((int)(((byte)(184)))));
            this.lblRTDPress.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.lblRTDPress.Location = new System.Drawing.Point(133, 25);
            this.lblRTDPress.Name = "lblRTDPress";
            this.lblRTDPress.Size = new System.Drawing.Size(61, 22);
            this.lblRTDPress.Text = "200 F";
            // 
            // lblRTDTx
            // 
            this.lblRTDTx.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblRTDTx.Location = new System.Drawing.Point(8, 156);
            this.lblRTDTx.Name = "lblRTDTx";
            this.lblRTDTx.Size = new System.Drawing.Size(127, 20);
            this.lblRTDTx.Text = "Rx: 15350";
            // 
            // lblRTDSensorID
            // 
            this.lblRTDSensorID.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            // The only bold label in ptPanel, at the top right; 130 + 67 = 197 puts its right edge
            // exactly on the panel's edge.
            this.lblRTDSensorID.Location = new System.Drawing.Point(130, 6);
            this.lblRTDSensorID.Name = "lblRTDSensorID";
            this.lblRTDSensorID.Size = new System.Drawing.Size(67, 20);
            this.lblRTDSensorID.Text = "ABCDEF";
            // 
            // whControlPanel
            // 
            this.whControlPanel.Location = new System.Drawing.Point(2, 2);
            this.whControlPanel.Name = "whControlPanel";
            this.whControlPanel.Size = new System.Drawing.Size(135, 124);
            // 
            // dlPanel
            // 
            this.dlPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // dlPanel repeats ptPanel's geometry inside DL_Container, at (2,2), 197x245 and
            // anchored on all four sides, with its own light green RGB(210,255,210) background.
            this.dlPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(255)))), ((int)(((byte)(210)))));
            // Caption labels label14, label10 and label8 sit at the left, x=4 to 6. Their value
            // labels lblDLStart, lblDLEnd and lblDLLastSync sit at x=69 on the same rows, y=37, 65
            // and 93, 28 pixels apart. The value labels use the panel's own background colour, so
            // only their text stands out.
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
            this.dlPanel.Size = new System.Drawing.Size(197, 245);
            // 
            // btnDLViewer
            // 
            this.btnDLViewer.Location = new System.Drawing.Point(5, 170);
            this.btnDLViewer.Name = "btnDLViewer";
            this.btnDLViewer.NoteCaption = "Name";
            this.btnDLViewer.NoteText = "Use this option to set the device name.";
            this.btnDLViewer.Size = new System.Drawing.Size(188, 40);
            // The three image properties receive file names as strings, one each for the _dis, _dn
            // and _up variants of the same picture.
            this.btnDLViewer.StrImgDisabled = "mainViewDL_dis.png";
            this.btnDLViewer.StrImgDn = "mainViewDL_dn.png";
            this.btnDLViewer.StrImgUp = "mainViewDL_up.png";
            this.btnDLViewer.Visible = false;
            this.btnDLViewer.Click += new System.EventHandler(this.btnDLViewer_Click);
            // 
            // lblDLLastSync
            // 
            this.lblDLLastSync.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(255)))), ((int)(((byte)(210)))));
            this.lblDLLastSync.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.lblDLLastSync.Location = new System.Drawing.Point(69, 93);
            this.lblDLLastSync.Name = "lblDLLastSync";
            this.lblDLLastSync.Size = new System.Drawing.Size(131, 20);
            this.lblDLLastSync.Text = "...";
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.label8.Location = new System.Drawing.Point(6, 93);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(73, 20);
            this.label8.Text = "Sync Age:";
            // 
            // btnDLSync
            // 
            this.btnDLSync.Location = new System.Drawing.Point(5, 124);
            this.btnDLSync.Name = "btnDLSync";
            this.btnDLSync.NoteCaption = "Name";
            this.btnDLSync.NoteText = "Use this option to set the device name.";
            this.btnDLSync.Size = new System.Drawing.Size(188, 37);
            this.btnDLSync.StrImgDisabled = "mainSyncDL_dis.png";
            this.btnDLSync.StrImgDn = "mainSyncDL_dn.png";
            this.btnDLSync.StrImgUp = "mainSyncDL_up.png";
            // btnDLSync's Click goes to btnDLdl_Click, whose name does not follow the button's
            // name; renaming either side must keep this subscription in step.
            this.btnDLSync.Click += new System.EventHandler(this.btnDLdl_Click);
            // 
            // lblDLEnd
            // 
            this.lblDLEnd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(255)))), ((int)(((byte)(210)))));
            this.lblDLEnd.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.lblDLEnd.Location = new System.Drawing.Point(69, 65);
            this.lblDLEnd.Name = "lblDLEnd";
            this.lblDLEnd.Size = new System.Drawing.Size(131, 20);
            this.lblDLEnd.Text = "...";
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.label10.Location = new System.Drawing.Point(4, 65);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(75, 20);
            this.label10.Text = "DL End:";
            // 
            // lblDLStart
            // 
            this.lblDLStart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(255)))), ((int)(((byte)(210)))));
            this.lblDLStart.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.lblDLStart.Location = new System.Drawing.Point(69, 37);
            this.lblDLStart.Name = "lblDLStart";
            this.lblDLStart.Size = new System.Drawing.Size(131, 20);
            this.lblDLStart.Text = "...";
            // 
            // label14
            // 
            this.label14.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.label14.Location = new System.Drawing.Point(4, 37);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(75, 20);
            this.label14.Text = "DL Start:";
            // 
            // label16
            // 
            this.label16.Font = new System.Drawing.Font("Tahoma", 11F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))));
            // label16, label3 and label22 are the headings of dlPanel, infoPanel and toolsPanel.
            // Each sits at (3,4) in 11 pt bold underlined text and is about 190 pixels wide.
            this.label16.Location = new System.Drawing.Point(3, 4);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(193, 20);
            this.label16.Text = "Datalog Information";
            // 
            // infoPanel
            // 
            this.infoPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // infoPanel is one pixel shorter than the other inner panels, 244 instead of 245,
            // matching Info_Container's height of 248 = 2 + 244 + 2.
            this.infoPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            // pnlTiming is added first, so it lies in front of every other child of infoPanel. Its
            // position and colour are set only near the end of the method, which works because
            // infoPanel's layout stays suspended until then.
            this.infoPanel.Controls.Add(this.pnlTiming);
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
            this.infoPanel.Size = new System.Drawing.Size(197, 244);
            // 
            // iGSMRSSI
            // 
            this.iGSMRSSI.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            // iGSMRSSI starts hidden and is added before iNetStatusLabel, so when shown it covers
            // part of that label's top-right area. The label spans (1,172) to (196,241) and this
            // control spans (137,170) to (195,200). It is the only control in this method given an
            // explicit TabIndex.
            this.iGSMRSSI.Location = new System.Drawing.Point(137, 170);
            this.iGSMRSSI.Name = "iGSMRSSI";
            this.iGSMRSSI.Size = new System.Drawing.Size(58, 30);
            this.iGSMRSSI.TabIndex = 12;
            this.iGSMRSSI.Visible = false;
            // 
            // iNetStatusLabel
            // 
            this.iNetStatusLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            // At 195x69 this is the largest label in infoPanel, room for several lines of 11 pt
            // text; it ends at 172 + 69 = 241, inside the 244-pixel panel.
            this.iNetStatusLabel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.iNetStatusLabel.Location = new System.Drawing.Point(1, 172);
            this.iNetStatusLabel.Name = "iNetStatusLabel";
            this.iNetStatusLabel.Size = new System.Drawing.Size(195, 69);
            this.iNetStatusLabel.Text = "...";
            // 
            // lblHardware
            // 
            this.lblHardware.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            this.lblHardware.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            // The value labels lblFirmware, lblHardware, lblSerial and lblAuxModule form a column
            // at x=122, each 82 wide, at y=26, 54, 77 and 103. Their captions label4, label9,
            // label5 and label7 sit at x=4 on matching rows.
            this.lblHardware.Location = new System.Drawing.Point(122, 54);
            this.lblHardware.Name = "lblHardware";
            this.lblHardware.Size = new System.Drawing.Size(82, 21);
            this.lblHardware.Text = "...";
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.label9.Location = new System.Drawing.Point(4, 54);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(134, 23);
            this.label9.Text = "Hardware Version: ";
            // 
            // lblAuxModule
            // 
            this.lblAuxModule.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            this.lblAuxModule.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.lblAuxModule.Location = new System.Drawing.Point(122, 103);
            this.lblAuxModule.Name = "lblAuxModule";
            this.lblAuxModule.Size = new System.Drawing.Size(82, 20);
            this.lblAuxModule.Text = "...";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.label7.Location = new System.Drawing.Point(4, 103);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(94, 23);
            this.label7.Text = "Aux. Module: ";
            // 
            // lblSerial
            // 
            this.lblSerial.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            this.lblSerial.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.lblSerial.Location = new System.Drawing.Point(122, 77);
            this.lblSerial.Name = "lblSerial";
            this.lblSerial.Size = new System.Drawing.Size(82, 20);
            this.lblSerial.Text = "...";
            // 
            // lblFirmware
            // 
            this.lblFirmware.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            this.lblFirmware.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.lblFirmware.Location = new System.Drawing.Point(122, 26);
            this.lblFirmware.Name = "lblFirmware";
            this.lblFirmware.Size = new System.Drawing.Size(82, 21);
            this.lblFirmware.Text = "...";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(4, 77);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(74, 23);
            this.label5.Text = "Serial #: ";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(4, 31);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(134, 23);
            this.label4.Text = "Firmware Version: ";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            this.label1.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(4, 129);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 20);
            this.label1.Text = "Unit Time:";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 11F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))));
            this.label3.Location = new System.Drawing.Point(3, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(189, 20);
            this.label3.Text = "System Information";
            // 
            // lblClock
            // 
            this.lblClock.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            this.lblClock.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            // lblClock is 42 pixels high, about two rows of 10 pt text, beside its caption label1
            // at the same y=129.
            this.lblClock.Location = new System.Drawing.Point(112, 129);
            this.lblClock.Name = "lblClock";
            this.lblClock.Size = new System.Drawing.Size(82, 42);
            this.lblClock.Text = "...";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.RoyalBlue;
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
            this.label22.Font = new System.Drawing.Font("Tahoma", 11F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))));
            this.label22.Location = new System.Drawing.Point(3, 4);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(193, 20);
            this.label22.Text = "System Tools";
            // 
            // toolsPanel
            // 
            this.toolsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // toolsPanel follows the same inner-panel geometry as the others, with a light blue
            // RGB(225,243,253) background.
            this.toolsPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(243)))), ((int)(((byte)(253)))));
            // The four tool buttons are 40 pixels high and stacked 46 apart: btnMaintMode at y=32,
            // btnSensorTracker at 78, btnLoadSettings at 124 and btnSaveSettings at 170. Each gap
            // is 6 pixels (32 + 40 = 72, 78 − 72 = 6), and the last button ends at 210 of the
            // panel's 245.
            this.toolsPanel.Controls.Add(this.btnMaintMode);
            this.toolsPanel.Controls.Add(this.btnLoadSettings);
            this.toolsPanel.Controls.Add(this.btnSaveSettings);
            this.toolsPanel.Controls.Add(this.label22);
            this.toolsPanel.Controls.Add(this.btnSensorTracker);
            this.toolsPanel.Location = new System.Drawing.Point(2, 2);
            this.toolsPanel.Name = "toolsPanel";
            this.toolsPanel.Size = new System.Drawing.Size(197, 245);
            // 
            // btnMaintMode
            // 
            this.btnMaintMode.IsToggleButton = true;
            this.btnMaintMode.Location = new System.Drawing.Point(5, 32);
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
            this.btnLoadSettings.Location = new System.Drawing.Point(4, 124);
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
            this.btnSaveSettings.Location = new System.Drawing.Point(4, 170);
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
            this.btnSensorTracker.Location = new System.Drawing.Point(9, 78);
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
            // DL_Container, Tools_Container and Info_Container repeat PT_Container's width and
            // colour but start at x=250, 470 and 691. All three lie right of x=240, where the
            // 240-pixel button strip and the title bar end, so at these coordinates only
            // PT_Container lies in that left strip.
            this.DL_Container.Controls.Add(this.dlPanel);
            this.DL_Container.Location = new System.Drawing.Point(250, 25);
            this.DL_Container.Name = "DL_Container";
            this.DL_Container.Size = new System.Drawing.Size(201, 249);
            // 
            // Tools_Container
            // 
            this.Tools_Container.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(130)))), ((int)(((byte)(181)))));
            this.Tools_Container.Controls.Add(this.toolsPanel);
            this.Tools_Container.Location = new System.Drawing.Point(470, 25);
            this.Tools_Container.Name = "Tools_Container";
            this.Tools_Container.Size = new System.Drawing.Size(201, 249);
            // 
            // Info_Container
            // 
            this.Info_Container.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(130)))), ((int)(((byte)(181)))));
            this.Info_Container.Controls.Add(this.infoPanel);
            this.Info_Container.Location = new System.Drawing.Point(691, 25);
            this.Info_Container.Name = "Info_Container";
            this.Info_Container.Size = new System.Drawing.Size(201, 248);
            // 
            // tabDL
            // 
            this.tabDL.IsToggleButton = true;
            this.tabDL.Location = new System.Drawing.Point(1, 88);
            this.tabDL.Name = "tabDL";
            // tabDL is the only tab given a NoteCaption and NoteText.
            this.tabDL.NoteCaption = "Datalog download";
            this.tabDL.NoteText = "Datalog download";
            this.tabDL.Size = new System.Drawing.Size(37, 40);
            // The tab images are .bmp file names, whereas the buttons inside the panels use .png
            // names.
            this.tabDL.StrImgDisabled = "whTab_DLdl_dis.bmp";
            this.tabDL.StrImgDn = "whTab_DLdl_dn.bmp";
            this.tabDL.StrImgUp = "whTab_DLdl_up.bmp";
            this.tabDL.Click += new System.EventHandler(this.tabDLdl_Click);
            // 
            // buttons
            // 
            this.buttons.Location = new System.Drawing.Point(2, 276);
            this.buttons.Name = "buttons";
            this.buttons.Size = new System.Drawing.Size(240, 44);
            this.buttons.disconnectedClick += new System.EventHandler(this.buttons_disconnectedClick);
            this.buttons.settingsClick += new System.EventHandler(this.buttons_settingsClick);
            // 
            // tabTools
            // 
            this.tabTools.IsToggleButton = true;
            this.tabTools.Location = new System.Drawing.Point(1, 184);
            this.tabTools.Name = "tabTools";
            this.tabTools.Size = new System.Drawing.Size(37, 40);
            this.tabTools.StrImg1Disabled = "";
            this.tabTools.StrImg1Dn = "";
            this.tabTools.StrImg1Up = "";
            this.tabTools.StrImgDisabled = "whTab_tools_dis.bmp";
            this.tabTools.StrImgDn = "whTab_tools_dn.bmp";
            this.tabTools.StrImgUp = "whTab_tools_up.bmp";
            this.tabTools.Click += new System.EventHandler(this.tabTools_Click);
            // 
            // tabInfo
            // 
            this.tabInfo.IsToggleButton = true;
            this.tabInfo.Location = new System.Drawing.Point(1, 136);
            this.tabInfo.Name = "tabInfo";
            this.tabInfo.Size = new System.Drawing.Size(37, 40);
            this.tabInfo.StrImg1Disabled = "";
            this.tabInfo.StrImg1Dn = "";
            this.tabInfo.StrImg1Up = "";
            this.tabInfo.StrImgDisabled = "whTab_inf_dis.bmp";
            this.tabInfo.StrImgDn = "whTab_inf_dn.bmp";
            this.tabInfo.StrImgUp = "whTab_inf_up.bmp";
            this.tabInfo.Click += new System.EventHandler(this.tabInfo_Click);
            // 
            // tabPT
            // 
            this.tabPT.IsMultiToggle = true;
            this.tabPT.IsToggleButton = true;
            this.tabPT.Location = new System.Drawing.Point(1, 40);
            this.tabPT.Name = "tabPT";
            this.tabPT.Size = new System.Drawing.Size(37, 40);
            this.tabPT.StrImg1Disabled = "whTab_cold_dis.bmp";
            this.tabPT.StrImg1Dn = "whTab_cold_dn.bmp";
            this.tabPT.StrImg1Up = "whTab_cold_up.bmp";
            this.tabPT.StrImg2Disabled = "whTab_temp_dis.bmp";
            this.tabPT.StrImg2Dn = "whTab_temp_dn.bmp";
            this.tabPT.StrImg2Up = "whTab_temp_up.bmp";
            this.tabPT.StrImgDisabled = "whTab_prs_dis.bmp";
            this.tabPT.StrImgDn = "whTab_prs_dn.bmp";
            this.tabPT.StrImgUp = "whTab_prs_up.bmp";
            this.tabPT.Click += new System.EventHandler(this.tabPTSwitch_Click);
            // 
            // pnlTiming
            // 
            this.pnlTiming.BackColor = System.Drawing.Color.SkyBlue;
            this.pnlTiming.Location = new System.Drawing.Point(188, 201);
            this.pnlTiming.Name = "pnlTiming";
            this.pnlTiming.Size = new System.Drawing.Size(7, 12);
            // 
            // MainFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            // A 1000x400 client area is wide enough for all four containers side by side; the
            // rightmost, Info_Container, ends at 691 + 201 = 892. WindowState Maximized makes the
            // running window take the screen size instead.
            this.ClientSize = new System.Drawing.Size(1000, 400);
            // With ControlBox, MaximizeBox and MinimizeBox all false, the caption bar offers no
            // window buttons.
            this.ControlBox = false;
            // Order of Controls.Add sets z-order, and earlier additions are drawn in front. So
            // every tab, the button strip, panel3, DL_Container and Tools_Container lie in front
            // of Info_Container and PT_Container, the last two added; this is why the tabs cover
            // PT_Container's left frame.
            this.Controls.Add(this.tabDL);
            this.Controls.Add(this.buttons);
            this.Controls.Add(this.DL_Container);
            this.Controls.Add(this.Tools_Container);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.tabTools);
            this.Controls.Add(this.tabInfo);
            this.Controls.Add(this.tabPT);
            this.Controls.Add(this.Info_Container);
            this.Controls.Add(this.PT_Container);
            // KeyPreview lets the form's key events see keystrokes before the focused child
            // control does; no key handler is subscribed in this method.
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainFrm";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            // Form lifecycle events go to handlers elsewhere in the partial class. Closing uses a
            // CancelEventHandler, so its handler can set Cancel to keep the form open.
            this.Activated += new System.EventHandler(this.MainFrm_Activated);
            this.Resize += new System.EventHandler(this.MainFrm_Resize);
            this.Load += new System.EventHandler(this.MainFrm_Load);
            this.Deactivate += new System.EventHandler(this.MainFrm_Deactivate);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainFrm_Closing);
            // Each ResumeLayout(false) ends its matching SuspendLayout without forcing an
            // immediate layout pass, so pending layout runs on the next layout request. Children
            // are resumed before the form.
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
