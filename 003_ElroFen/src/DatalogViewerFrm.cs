/*
 * Shows one wheel position's sensor log as a time graph that can be slid and zoomed, with pressure
 * and temperature series and a wheel map for picking the wheel. The constructor builds one of two
 * fixed layouts, chosen by screen height. It then reads the chosen wheel's samples from the
 * DataLogCore to get the log's start and end, and populateFields wires the wheel map, adds the
 * graph lines and sets the first window. After that, every view change goes through three shared
 * routines: setYAxis lays out the axes for the shown series, changeDisplayed rebuilds the wheel's
 * graph lines, and ixAxis_iSlideWindow keeps a requested window inside the log and pushes it to
 * the time axis, graph and date label. These routines read the toggles isPrsShown, isTmpShown and
 * isScalesShown, the zoom step iDayRange and WheelIndex. The form reports back through
 * DialogResult: No when the wheel has too few samples, OK from the back button.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Reflection;

using BelmeLor;

using ElroFen.Controls;

namespace ElroFen
{
    /// <summary>
    /// Every handler below assumes the constructor got past its sample check, since only then are
    /// the log bounds, corner bitmaps and wheel arrays set.
    /// </summary>
    public class DatalogViewerFrm : TSForm
    { 
        #region Globals
        /// <summary>
        /// Window widths in whole days; the numeric value is used directly in btnZoomIn_Out_Click,
        /// where a value of 4 gives a window of 4 × 24 hours centred on the old midpoint.
        /// LESS_THAN_ONE is 0 and marks a log shorter than two days, for which zooming is switched
        /// off.
        /// </summary>
        private enum DayRange { LESS_THAN_ONE = 0, ONE = 1, TWO = 2, FOUR = 4, SEVEN = 7, FOURTEEN = 14 }
        
        /// <summary>
        /// Which series are drawn. Pressure starts on and temperature off, and the scale button
        /// handlers enable their buttons so that at least one of the two stays on.
        /// </summary>
        private bool isPrsShown = true;
        private bool isTmpShown = false;
        /// <summary>
        /// When false, setYAxis hides both value axes and the corner images and widens the time
        /// axis and graph across the full panel.
        /// </summary>
        private bool isScalesShown = true;

        /// <summary>
        /// Indexed by DateTime.Month − 1 when the date label is built, so month 3 reads entry 2.
        /// </summary>
        private string[] months = new string[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };

        public string result;

        /// <summary>
        /// Filled in populateFields in a fixed order that every addLine call relies on: index 0 for
        /// limit lines, 1 for pressure, 2 for temperature.
        /// </summary>
        private List<Color> iGraphColorPool = new List<Color>();

        public string original;

        /// <summary>
        /// Log sources passed in by the caller; DoMemoryCleanup sets both to null, after which no
        /// method that reads samples may run.
        /// </summary>
        private DataLogCore iDLC;
        private DataLogFile iDLF;
        /// <summary>
        /// Local times of the chosen wheel's first and last sample; ixAxis_iSlideWindow keeps every
        /// window inside them.
        /// </summary>
        private DateTime tBegin, tEnd;
        /// <summary>
        /// Length of the whole log; it decides whether zooming is possible at all and how far
        /// changeZoom may zoom out.
        /// </summary>
        private TimeSpan tDiff;
        /// <summary>
        /// Starting window: the last day of the log, or the whole log when it is under two days
        /// long.
        /// </summary>
        private DateTime tWBegin, tWEnd;

        /// <summary>
        /// Current zoom step; starts at ONE to match the one-day starting window and the zoom-in
        /// button that the layouts create disabled.
        /// </summary>
        private DayRange iDayRange = DayRange.ONE;

        /// <summary>
        /// Pixel offset derived from the form width in DatalogViewerFrm_Resize and handed to the
        /// axes and graph; never below 1.
        /// </summary>
        private int resizeConstant = 1;

        /// <summary>
        /// Index into WheelData of the wheel being graphed; it is also the key of the graph lines
        /// that changeDisplayed removes and re-adds.
        /// </summary>
        private int WheelIndex;
        /// <summary>
        /// Unit flags read once from TSSettings in the constructor; isC picks the temperature axis
        /// limits and iskPa the pressure limits.
        /// </summary>
        private bool isC;
        private bool iskPa;

        /// <summary>
        /// While set, ixAxis_iSlideWindow drops slide requests that arrive less than 0.4 s after
        /// the previous one.
        /// </summary>
        private bool isMouseDown = false;
        /// <summary>
        /// True only while a zoom button handler runs; passed on to TimeScaleBar.setRange.
        /// </summary>
        private bool isZooming;

        /// <summary>
        /// Corner images loaded from embedded resources in the constructor. setYAxis puts
        /// bmpLeft_Press or bmpLeft_Temp in the left corner, depending on which series owns the
        /// left axis, and btnBack_click disposes all three.
        /// </summary>
        private Bitmap bmpLeft_Temp;
        private Bitmap bmpLeft_Press;
        private Bitmap bmpRight_Temp;

        /// <summary>
        /// Wheel layout drawn by wheelControl1, with one selected flag and one enabled flag per
        /// wheel position; populateFields sizes both arrays from the log's tPosSize.
        /// </summary>
        private WHTemplate wht;
        private bool[] whSelected;
        private bool[] wEnabled;

        /// <summary>
        /// Home bounds of the wheel panel in the title bar, captured in populateFields.
        /// doWheelControlSelection compares the current location with this to know whether the map
        /// is collapsed or spread over the graph.
        /// </summary>
        private Point whLocation = Point.Empty;
        private Size whSize = Size.Empty;

        #endregion

        #region Component Initializer
        private System.ComponentModel.IContainer components;
        private ElroFen.Controls.DatalogGraph iGraph;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel panel4;
        private ElroFen.Controls.ButtonWImgBg btnBack;
        private System.Windows.Forms.Label lblWheel;
        private System.Windows.Forms.Label lblDate;
        private ElroFen.Controls.DatalogYAxis iYAxis;
        private ElroFen.Controls.TimeScaleBar iXAxis;
        private System.Windows.Forms.Panel pnlBottomLeft;
        private System.Windows.Forms.PictureBox picBottomLeft;
        private ElroFen.Controls.DatalogYAxis iYAxis2;
        private System.Windows.Forms.Panel pnlBottomRight;
        private System.Windows.Forms.PictureBox picBottomRight;
        private ElroFen.Controls.ButtonWImgBg btnZoomIn;
        private ElroFen.Controls.ButtonWImgBg btnZoomOut;
        private System.Windows.Forms.Panel pnl_WHControl;
        private BelmeLor.Controls.wheelControl wheelControl1;
        private ElroFen.Controls.ButtonWImgBg btnScaleP;
        private ElroFen.Controls.ButtonWImgBg btnScales;
        private ElroFen.Controls.ButtonWImgBg btnScaleT;
        private System.Windows.Forms.Panel pnlContainer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout for tall screens: a 265 px graph, 37 px buttons and the dl37 image
        /// set. The constructor runs either this or InitializeComponent320, never both, because
        /// each one creates every control afresh and attaches the same handlers.
        /// </summary>
        private void InitializeComponent800()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(DatalogViewerFrm));
            this.panel3 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnBack = new ElroFen.Controls.ButtonWImgBg();
            this.lblWheel = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.pnl_WHControl = new System.Windows.Forms.Panel();
            this.wheelControl1 = new BelmeLor.Controls.wheelControl();
            this.pnlBottomLeft = new System.Windows.Forms.Panel();
            this.picBottomLeft = new System.Windows.Forms.PictureBox();
            this.pnlBottomRight = new System.Windows.Forms.Panel();
            this.picBottomRight = new System.Windows.Forms.PictureBox();
            this.btnScaleT = new ElroFen.Controls.ButtonWImgBg();
            this.btnScaleP = new ElroFen.Controls.ButtonWImgBg();
            this.btnScales = new ElroFen.Controls.ButtonWImgBg();
            this.btnZoomOut = new ElroFen.Controls.ButtonWImgBg();
            this.btnZoomIn = new ElroFen.Controls.ButtonWImgBg();
            this.iYAxis2 = new ElroFen.Controls.DatalogYAxis();
            this.iXAxis = new ElroFen.Controls.TimeScaleBar();
            this.iYAxis = new ElroFen.Controls.DatalogYAxis();
            this.iGraph = new DatalogGraph();
            this.pnlContainer = new System.Windows.Forms.Panel();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.pnl_WHControl.SuspendLayout();
            this.pnlBottomLeft.SuspendLayout();
            this.pnlBottomRight.SuspendLayout();
            this.pnlContainer.SuspendLayout();
            this.SuspendLayout();

            // panel3
            this.panel3.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel3.Controls.Add(this.label9);
            this.panel3.Location = new System.Drawing.Point(1, 1);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(238, 17);
            // label9
            this.label9.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.label9.ForeColor = System.Drawing.Color.White;
            this.label9.Location = new System.Drawing.Point(4, -1);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(160, 17);
            this.label9.Text = "BelmeLor Mobile";
            // panel4
            this.panel4.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel4.Controls.Add(this.btnBack);
            this.panel4.Controls.Add(this.lblWheel);
            this.panel4.Controls.Add(this.lblDate);
            this.panel4.Location = new System.Drawing.Point(1, 19);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(238, 31);
            // btnBack
            this.btnBack.Location = new System.Drawing.Point(1, 0);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(34, 31);
            this.btnBack.StrImgDn = "backDown.bmp";
            this.btnBack.StrImgUp = "back.bmp";
            this.btnBack.Click += new System.EventHandler(this.btnBack_click);
            // lblWheel
            this.lblWheel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblWheel.ForeColor = System.Drawing.Color.White;
            this.lblWheel.Location = new System.Drawing.Point(35, 1);
            this.lblWheel.Name = "lblWheel";
            this.lblWheel.Size = new System.Drawing.Size(200, 16);
            // Design-time text; changeDisplayed and populateFields replace both labels once data
            // is loaded.
            this.lblWheel.Text = "Wheel 1 - Pressure";
            // lblDate
            this.lblDate.ForeColor = System.Drawing.Color.White;
            this.lblDate.Location = new System.Drawing.Point(34, 15);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(210, 19);
            this.lblDate.Text = "7 days starting Feb 31, 2008";
            // pnl_WHControl
            this.pnl_WHControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))),
                ((int)(((byte)(130)))), ((int)(((byte)(181)))));
            this.pnl_WHControl.Controls.Add(this.wheelControl1);
            // Home spot of the wheel map, overlapping the right end of panel4; populateFields
            // stores this location and size as the collapsed state.
            this.pnl_WHControl.Location = new System.Drawing.Point(206, 19);
            this.pnl_WHControl.Name = "pnl_WHControl";
            this.pnl_WHControl.Size = new System.Drawing.Size(33, 31);
            // wheelControl1
            this.wheelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wheelControl1.Location = new System.Drawing.Point(0, 0);
            this.wheelControl1.Name = "wheelControl1";
            this.wheelControl1.Size = new System.Drawing.Size(33, 31);
            this.wheelControl1.TabIndex = 18;
            this.wheelControl1.Text = "wheelControl2";

            // pnlBottomLeft
            this.pnlBottomLeft.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.pnlBottomLeft.BackColor = Color.FromArgb(52, 52, 52);
            this.pnlBottomLeft.Controls.Add(picBottomLeft);
            this.pnlBottomLeft.Location = new System.Drawing.Point(0, 267);
            this.pnlBottomLeft.Name = "pnlBottomLeft";
            this.pnlBottomLeft.Size = new System.Drawing.Size(27, 39);
            // picBottomLeft
            this.picBottomLeft.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.picBottomLeft.BackColor = Color.FromArgb(240, 240, 240);
            this.picBottomLeft.Image = (System.Drawing.Image)(resources.GetObject("picBottomLeft.Image"));
            this.picBottomLeft.Location = new System.Drawing.Point(1, 1);
            this.picBottomLeft.Name = "picBottomLeft";
            this.picBottomLeft.Size = new System.Drawing.Size(25, 36);
            this.picBottomLeft.SizeMode = PictureBoxSizeMode.CenterImage;


            // pnlBottomRight
            this.pnlBottomRight.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.pnlBottomRight.BackColor = Color.FromArgb(52, 52, 52);
            this.pnlBottomRight.Controls.Add(picBottomRight);
            this.pnlBottomRight.Location = new System.Drawing.Point(210, 267);
            this.pnlBottomRight.Name = "pnlBottomRight";
            this.pnlBottomRight.Size = new System.Drawing.Size(27, 39);
            // picBottomRight
            this.picBottomRight.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.picBottomRight.BackColor = Color.FromArgb(240, 240, 240);
            this.picBottomRight.Image = (System.Drawing.Image)(resources.GetObject("picBottomRight.Image"));
            this.picBottomRight.Location = new System.Drawing.Point(1, 1);
            this.picBottomRight.Name = "picBottomRight";
            this.picBottomRight.Size = new System.Drawing.Size(25, 36);
            this.picBottomRight.SizeMode = PictureBoxSizeMode.CenterImage;

            // btnScaleT
            this.btnScaleT.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnScaleT.IsToggleButton = false;
            this.btnScaleT.Location = new System.Drawing.Point(49, 308);
            this.btnScaleT.Name = "btnScaleT";
            this.btnScaleT.Size = new System.Drawing.Size(42, 37);
            this.btnScaleT.StrImgDisabled = "dl37Tmp_shown.png";
            this.btnScaleT.StrImgDn = "dl37Tmp_dn.png";
            this.btnScaleT.StrImgUp = "dl37Tmp_up.png";
            this.btnScaleT.Click += new System.EventHandler(this.btnScaleT_Click);

            // btnScaleP
            this.btnScaleP.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            // Starts disabled because pressure is the only series shown at first, and hiding it
            // would leave nothing drawn.
            this.btnScaleP.Enabled = false;
            this.btnScaleP.IsToggleButton = false;
            this.btnScaleP.Location = new System.Drawing.Point(1, 308);
            this.btnScaleP.Name = "btnScaleP";
            this.btnScaleP.Size = new System.Drawing.Size(42, 37);
            this.btnScaleP.StrImgDisabled = "dl37Prs_shown.png";
            this.btnScaleP.StrImgDn = "dl37Prs_dn.png";
            this.btnScaleP.StrImgUp = "dl37Prs_up.png";
            this.btnScaleP.Click += new System.EventHandler(this.btnScaleP_Click);

            // btnScales
            this.btnScales.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnScales.Location = new System.Drawing.Point(98, 308);
            this.btnScales.Name = "btnScales";
            this.btnScales.Size = new System.Drawing.Size(42, 37);
            this.btnScales.StrImgDisabled = "";
            this.btnScales.StrImgDn = "dl37ScalesNotShown_dn.png";
            this.btnScales.StrImgUp = "dl37ScalesNotShown_up.png";
            this.btnScales.Click += new System.EventHandler(this.btnScales_Click);

            // btnZoomOut
            this.btnZoomOut.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnZoomOut.Location = new System.Drawing.Point(147, 308);
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new System.Drawing.Size(42, 37);
            this.btnZoomOut.StrImgDisabled = "dl37ZoomOut_dis.png";
            this.btnZoomOut.StrImgDn = "dl37ZoomOut_dn.png";
            this.btnZoomOut.StrImgUp = "dl37ZoomOut_up.png";
            // Both zoom buttons share one handler that tells them apart by Name, so the Name
            // strings must stay as they are.
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomIn_Out_Click);

            // btnZoomIn
            this.btnZoomIn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            // Disabled at start because the first window is already one day, the narrowest zoom
            // step.
            this.btnZoomIn.Enabled = false;
            this.btnZoomIn.Location = new System.Drawing.Point(195, 308);
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new System.Drawing.Size(42, 37);
            this.btnZoomIn.StrImgDisabled = "dl37ZoomIn_dis.png";
            this.btnZoomIn.StrImgDn = "dl37ZoomIn_dn.png";
            this.btnZoomIn.StrImgUp = "dl37ZoomIn_up.png";
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Out_Click);

            // iYAxis2
            this.iYAxis2.IsAxisOnLeft = false;
            // Right-hand axis, shown only when pressure and temperature are drawn together;
            // setYAxis resets its units and limits.
            this.iYAxis2.LimitHigh = 240;
            this.iYAxis2.Location = new System.Drawing.Point(208, 0);
            this.iYAxis2.Name = "iYAxis2";
            this.iYAxis2.Size = new System.Drawing.Size(30, 257);
            this.iYAxis2.TabIndex = 13;

            // iXAxis
            this.iXAxis.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.iXAxis.IsLegend = true;
            this.iXAxis.Location = new System.Drawing.Point(26, 267);
            this.iXAxis.Name = "iXAxis";
            this.iXAxis.Size = new System.Drawing.Size(185, 38);
            this.iXAxis.TabIndex = 8;
            this.iXAxis.Text = "X-Axis";
            // The time bar raises iSlideWindow with a begin and end time; ixAxis_iSlideWindow
            // clamps and applies them.
            this.iXAxis.iSlideWindow += new TimeScaleBar.RangeChanged(this.ixAxis_iSlideWindow);

            // iYAxis
            this.iYAxis.IsAxisOnLeft = true;
            this.iYAxis.LimitHigh = 230;
            this.iYAxis.Location = new System.Drawing.Point(0, 0);
            this.iYAxis.Name = "iYAxis";
            this.iYAxis.Size = new System.Drawing.Size(30, 265);
            this.iYAxis.TabIndex = 7;

            // iGraph
            this.iGraph.Location = new System.Drawing.Point(0, 0);
            this.iGraph.Name = "iGraph";
            this.iGraph.Size = new System.Drawing.Size(238, 265);
            this.iGraph.TabIndex = 3;

            // setYAxis later moves and resizes the time axis and graph inside this panel, using
            // the edges of the two value axes as fixed anchors.
            this.pnlContainer.Controls.Add(this.iYAxis);
            this.pnlContainer.Controls.Add(this.btnScaleT);
            this.pnlContainer.Controls.Add(this.iGraph);
            this.pnlContainer.Controls.Add(this.btnScaleP);
            this.pnlContainer.Controls.Add(this.iXAxis);
            this.pnlContainer.Controls.Add(this.btnScales);
            this.pnlContainer.Controls.Add(this.pnlBottomLeft);
            this.pnlContainer.Controls.Add(this.iYAxis2);
            this.pnlContainer.Controls.Add(this.btnZoomOut);
            this.pnlContainer.Controls.Add(this.pnlBottomRight);
            this.pnlContainer.Controls.Add(this.btnZoomIn);
            this.pnlContainer.Location = new System.Drawing.Point(0, 50);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Size = new System.Drawing.Size(238, 350);

            // DatalogViewerFrm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlContainer);
            this.Controls.Add(this.pnl_WHControl);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel4);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatalogViewerFrm";
            this.Text = "BelmeLor Mobile";
            this.WindowState = FormWindowState.Maximized;
            // Each size change recomputes resizeConstant from the actual form width.
            this.Resize += new System.EventHandler(this.DatalogViewerFrm_Resize);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.pnl_WHControl.ResumeLayout(false);
            this.pnlBottomLeft.ResumeLayout(false);
            this.pnlBottomRight.ResumeLayout(false);
            this.pnlContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Builds the layout for screens 640 px high or less: a 208 px graph, 27 px buttons and the
        /// dl image set. Unlike the tall layout, the graph and value axes are anchored top and
        /// bottom, so they stretch with the container.
        /// </summary>
        private void InitializeComponent320()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(DatalogViewerFrm));
            this.panel3 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnBack = new ElroFen.Controls.ButtonWImgBg();
            this.lblWheel = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.pnl_WHControl = new System.Windows.Forms.Panel();
            this.wheelControl1 = new BelmeLor.Controls.wheelControl();
            this.pnlBottomLeft = new System.Windows.Forms.Panel();
            this.picBottomLeft = new System.Windows.Forms.PictureBox();
            this.pnlBottomRight = new System.Windows.Forms.Panel();
            this.picBottomRight = new System.Windows.Forms.PictureBox();
            this.btnScaleT = new ElroFen.Controls.ButtonWImgBg();
            this.btnScaleP = new ElroFen.Controls.ButtonWImgBg();
            this.btnScales = new ElroFen.Controls.ButtonWImgBg();
            this.btnZoomOut = new ElroFen.Controls.ButtonWImgBg();
            this.btnZoomIn = new ElroFen.Controls.ButtonWImgBg();
            this.iYAxis2 = new ElroFen.Controls.DatalogYAxis();
            this.iXAxis = new ElroFen.Controls.TimeScaleBar();
            this.iYAxis = new ElroFen.Controls.DatalogYAxis();
            this.iGraph = new DatalogGraph();
            this.pnlContainer = new System.Windows.Forms.Panel();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.pnl_WHControl.SuspendLayout();
            this.pnlBottomLeft.SuspendLayout();
            this.pnlBottomRight.SuspendLayout();
            this.pnlContainer.SuspendLayout();
            this.SuspendLayout();

            // panel3
            this.panel3.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel3.Controls.Add(this.label9);
            this.panel3.Location = new System.Drawing.Point(1, 1);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(238, 17);
            // label9
            this.label9.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.label9.ForeColor = System.Drawing.Color.White;
            this.label9.Location = new System.Drawing.Point(4, -1);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(160, 17);
            this.label9.Text = "BelmeLor Mobile";
            // panel4
            this.panel4.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel4.Controls.Add(this.btnBack);
            this.panel4.Controls.Add(this.lblWheel);
            this.panel4.Controls.Add(this.lblDate);
            this.panel4.Location = new System.Drawing.Point(1, 19);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(238, 31);
            // btnBack
            this.btnBack.Location = new System.Drawing.Point(1, 0);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(34, 31);
            this.btnBack.StrImgDn = "backDown.bmp";
            this.btnBack.StrImgUp = "back.bmp";
            this.btnBack.Click += new System.EventHandler(this.btnBack_click);
            // lblWheel
            this.lblWheel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblWheel.ForeColor = System.Drawing.Color.White;
            this.lblWheel.Location = new System.Drawing.Point(35, 1);
            this.lblWheel.Name = "lblWheel";
            this.lblWheel.Size = new System.Drawing.Size(200, 16);
            this.lblWheel.Text = "Wheel 1 - Pressure";
            // lblDate
            this.lblDate.ForeColor = System.Drawing.Color.White;
            this.lblDate.Location = new System.Drawing.Point(34, 15);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(210, 19);
            this.lblDate.Text = "7 days starting Feb 31, 2008";
            // pnl_WHControl
            this.pnl_WHControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))),
                ((int)(((byte)(130)))), ((int)(((byte)(181)))));
            this.pnl_WHControl.Controls.Add(this.wheelControl1);
            this.pnl_WHControl.Location = new System.Drawing.Point(206, 19);
            this.pnl_WHControl.Name = "pnl_WHControl";
            this.pnl_WHControl.Size = new System.Drawing.Size(33, 31);
            // wheelControl1
            this.wheelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wheelControl1.Location = new System.Drawing.Point(0, 0);
            this.wheelControl1.Name = "wheelControl1";
            this.wheelControl1.Size = new System.Drawing.Size(33, 31);
            this.wheelControl1.TabIndex = 18;
            this.wheelControl1.Text = "wheelControl2";

            // pnlBottomLeft
            this.pnlBottomLeft.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.pnlBottomLeft.BackColor = Color.FromArgb(52, 52, 52);
            this.pnlBottomLeft.Controls.Add(picBottomLeft);
            this.pnlBottomLeft.Location = new System.Drawing.Point(0, 208);
            this.pnlBottomLeft.Name = "pnlBottomLeft";
            this.pnlBottomLeft.Size = new System.Drawing.Size(30, 31);

            // picBottomLeft
            this.picBottomLeft.Image = (System.Drawing.Image)(resources.GetObject("picBottomLeft.Image"));
            this.picBottomLeft.Location = new System.Drawing.Point(1, 0);
            this.picBottomLeft.Name = "picBottomLeft";
            this.picBottomLeft.Size = new System.Drawing.Size(28, 30);
            // Stretched rather than centred, so the image fills the smaller corner panel.
            this.picBottomLeft.SizeMode = PictureBoxSizeMode.StretchImage;

            // pnlBottomRight
            this.pnlBottomRight.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.pnlBottomRight.BackColor = Color.FromArgb(52, 52, 52);
            this.pnlBottomRight.Controls.Add(picBottomRight);
            this.pnlBottomRight.Location = new System.Drawing.Point(208, 208);
            this.pnlBottomRight.Name = "pnlBottomRight";
            this.pnlBottomRight.Size = new System.Drawing.Size(30, 31);

            // picBottomRight
            this.picBottomRight.Image = (System.Drawing.Image)(resources.GetObject("picBottomRight.Image"));
            this.picBottomRight.Location = new System.Drawing.Point(1, 0);
            this.picBottomRight.Name = "picBottomRight";
            this.picBottomRight.Size = new System.Drawing.Size(28, 30);
            this.picBottomRight.SizeMode = PictureBoxSizeMode.StretchImage;

            // btnScaleT
            this.btnScaleT.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnScaleT.IsToggleButton = false;
            this.btnScaleT.Location = new System.Drawing.Point(50, 241);
            this.btnScaleT.Name = "btnScaleT";
            this.btnScaleT.Size = new System.Drawing.Size(42, 27);
            this.btnScaleT.StrImgDisabled = "dlTmp_shown.png";
            this.btnScaleT.StrImgDn = "dlTmp_dn.png";
            this.btnScaleT.StrImgUp = "dlTmp_up.png";
            this.btnScaleT.Click += new System.EventHandler(this.btnScaleT_Click);

            // btnScaleP
            this.btnScaleP.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnScaleP.Enabled = false;
            this.btnScaleP.IsToggleButton = false;
            this.btnScaleP.Location = new System.Drawing.Point(2, 241);
            this.btnScaleP.Name = "btnScaleP";
            this.btnScaleP.Size = new System.Drawing.Size(42, 27);
            this.btnScaleP.StrImgDisabled = "dlPrs_shown.png";
            // All three states use the "shown" image because pressure starts visible;
            // btnScaleP_Click switches to the up and down images once pressure is hidden.
            this.btnScaleP.StrImgDn = "dlPrs_shown.png";
            this.btnScaleP.StrImgUp = "dlPrs_shown.png";
            this.btnScaleP.Click += new System.EventHandler(this.btnScaleP_Click);

            // btnScales
            this.btnScales.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnScales.Location = new System.Drawing.Point(99, 241);
            this.btnScales.Name = "btnScales";
            this.btnScales.Size = new System.Drawing.Size(42, 27);
            this.btnScales.StrImgDisabled = "";
            this.btnScales.StrImgDn = "dlScalesShown.png";
            this.btnScales.StrImgUp = "dlScalesShown.png";
            this.btnScales.Click += new System.EventHandler(this.btnScales_Click);

            // btnZoomOut
            this.btnZoomOut.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnZoomOut.Location = new System.Drawing.Point(148, 241);
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new System.Drawing.Size(42, 27);
            this.btnZoomOut.StrImgDisabled = "dlZoomOut_dis.png";
            this.btnZoomOut.StrImgDn = "dlZoomOut_dn.png";
            this.btnZoomOut.StrImgUp = "dlZoomOut_up.png";
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomIn_Out_Click);

            // btnZoomIn
            this.btnZoomIn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnZoomIn.Enabled = false;
            this.btnZoomIn.Location = new System.Drawing.Point(196, 241);
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new System.Drawing.Size(42, 27);
            this.btnZoomIn.StrImgDisabled = "dlZoomIn_dis.png";
            this.btnZoomIn.StrImgDn = "dlZoomIn_dn.png";
            this.btnZoomIn.StrImgUp = "dlZoomIn_up.png";
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Out_Click);

            // iYAxis2
            this.iYAxis2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.iYAxis2.IsAxisOnLeft = false;
            this.iYAxis2.LimitHigh = 240;
            this.iYAxis2.Location = new System.Drawing.Point(208, 0);
            this.iYAxis2.Name = "iYAxis2";
            this.iYAxis2.Size = new System.Drawing.Size(30, 208);
            this.iYAxis2.TabIndex = 13;

            // iXAxis
            this.iXAxis.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.iXAxis.IsLegend = true;
            this.iXAxis.Location = new System.Drawing.Point(29, 207);
            this.iXAxis.Name = "iXAxis";
            this.iXAxis.Size = new System.Drawing.Size(180, 32);
            this.iXAxis.TabIndex = 8;
            this.iXAxis.Text = "X-Axis";
            this.iXAxis.iSlideWindow += new TimeScaleBar.RangeChanged(this.ixAxis_iSlideWindow);

            // iYAxis
            this.iYAxis.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.iYAxis.IsAxisOnLeft = true;
            this.iYAxis.LimitHigh = 230;
            this.iYAxis.Location = new System.Drawing.Point(0, 0);
            this.iYAxis.Name = "iYAxis";
            this.iYAxis.Size = new System.Drawing.Size(30, 208);
            this.iYAxis.TabIndex = 7;

            // iGraph
            this.iGraph.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.iGraph.Location = new System.Drawing.Point(0, 0);
            this.iGraph.Name = "iGraph";
            this.iGraph.Size = new System.Drawing.Size(238, 208);
            this.iGraph.TabIndex = 3;

            this.pnlContainer.Controls.Add(this.iYAxis);
            this.pnlContainer.Controls.Add(this.btnScaleT);
            this.pnlContainer.Controls.Add(this.iGraph);
            this.pnlContainer.Controls.Add(this.btnScaleP);
            this.pnlContainer.Controls.Add(this.iXAxis);
            this.pnlContainer.Controls.Add(this.btnScales);
            this.pnlContainer.Controls.Add(this.pnlBottomLeft);
            this.pnlContainer.Controls.Add(this.iYAxis2);
            this.pnlContainer.Controls.Add(this.btnZoomOut);
            this.pnlContainer.Controls.Add(this.pnlBottomRight);
            this.pnlContainer.Controls.Add(this.btnZoomIn);
            this.pnlContainer.Location = new System.Drawing.Point(0, 50);
            this.pnlContainer.Name = "pnlContainer";
            // The container is 270 px tall here against 350 in the tall layout, and the buttons
            // sit along its bottom at y 241.
            this.pnlContainer.Size = new System.Drawing.Size(238, 270);

            // DatalogViewerFrm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlContainer);
            this.Controls.Add(this.pnl_WHControl);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel4);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatalogViewerFrm";
            this.Text = "BelmeLor Mobile";
            this.WindowState = FormWindowState.Maximized;
            this.Resize += new System.EventHandler(this.DatalogViewerFrm_Resize);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.pnl_WHControl.ResumeLayout(false);
            this.pnlBottomLeft.ResumeLayout(false);
            this.pnlBottomRight.ResumeLayout(false);
            this.pnlContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// wheelIndex indexes WheelData and may be moved to a later wheel when the chosen one has
        /// no samples. dlc supplies both the samples and the log's wheel positions, and in_wht is
        /// handed to the wheel map.
        /// </summary>
        public DatalogViewerFrm(int wheelIndex, DataLogCore dlc, DataLogFile dlf, WHTemplate in_wht)
        {
            // Screens 640 px high or less get the compact layout; 641 px and taller get the tall
            // one.
            if (Screen.PrimaryScreen.Bounds.Height < 641)
            {
                InitializeComponent320();
            }
            else
            {
                InitializeComponent800();
            }

            wht = in_wht;
            iDLC = dlc;
            iDLF = dlf;


            // Units are read only here, so a settings change while the form is open does not reach
            // the axes or graph.
            iskPa = BelmeLor.TSSettings.Instance.IsKPA;
            isC   = BelmeLor.TSSettings.Instance.IsCelsius;
            
            WheelIndex = wheelIndex;
            iGraph.isC = isC;
            iGraph.iskPa = iskPa;


             // When the chosen wheel has no samples, all scopes are loaded and the loop moves to
             // the first wheel at or after it that has any. Wheels before the chosen one are not
             // checked; if none after it has data, WheelIndex stays as passed.
             if(iDLC.iDataSource.WheelData[WheelIndex].SensorData == null || iDLC.iDataSource.WheelData[WheelIndex].SensorData.Length == 0)
             {
                 dlc.LoadAllScopes(false);

                 // We'll scan upwards from the chosen wheel to see if there is any data
                 // on it -- if not, then we'll use default there.
                 for(int tmpx = wheelIndex; tmpx < iDLC.iDataSource.WheelData.Length; tmpx++)
                 {
                     if(iDLC.iDataSource.WheelData[tmpx].SensorData != null && 
                         iDLC.iDataSource.WheelData[tmpx].SensorData.Length > 0)
                     {
                         // Both the parameter and the field change, so the rest of the constructor
                         // works on the wheel that was found.
                         WheelIndex = wheelIndex = tmpx;
                         break;
                     }
                 }
             }

             // At least two samples are needed to form a time span. With fewer, the constructor
             // stops here with DialogResult No and leaves the graph, bitmaps and wheel arrays
             // unset, so callers have to check DialogResult. A wheel found above with a single
             // sample still ends here.
             if (iDLC.iDataSource.WheelData[WheelIndex].SensorData == null || iDLC.iDataSource.WheelData[WheelIndex].SensorData.Length < 2)
             {
                 BelmeLor.Fullscreen.DontDeactivate = true;
                 DialogResult = DialogResult.No;
                 return;
             }

            // The first and last samples are taken as the log bounds, converted with
            // DataConv.Y2KOToDate and then to local time.
            tBegin = DataConv.Y2KOToDate(iDLC.iDataSource.WheelData[WheelIndex].SensorData[0].Time).ToLocalTime();
            tEnd = DataConv.Y2KOToDate(iDLC.iDataSource.WheelData[WheelIndex].SensorData[iDLC.iDataSource.WheelData[WheelIndex].SensorData.Length-1].Time).ToLocalTime();
            tDiff = tEnd - tBegin;

            tWEnd = tEnd;
            // Logs shorter than two days are shown whole, with both zoom buttons and the time bar
            // disabled; a 30-hour log, for example, shows all 30 hours with the label "< 1 day".
            if (tDiff.TotalDays < 2)
            {
                tWBegin = tBegin;
                iDayRange = DayRange.LESS_THAN_ONE;
                btnZoomOut.Enabled = btnZoomIn.Enabled = false;
                btnZoomOut.Invalidate();
                btnZoomIn.Invalidate();
                iXAxis.Enabled = false;
            }
            else
            {
                // Longer logs open on their final 24 hours, matching iDayRange ONE.
                tWBegin = tWEnd.AddDays(-1);
            }

            // Interim text; populateFields overwrites it with the window description.
            lblDate.Text = "Datalog -- Wheel position " + WheelIndex;
            
            
            // The resource names must match the embedded bitmap names exactly, or no stream is
            // found and the Bitmap construction fails.
            bmpLeft_Temp  = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.dl_bottomLeftTemp.bmp"));
            bmpLeft_Press = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.dl_bottomLeftPrs.bmp"));
            bmpRight_Temp = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.dl_bottomRight.bmp"));
            
            populateFields();
        }
        
        /// <summary>
        /// Frees the log caches, drops the form's references to both log objects and forces a full
        /// garbage collection, with short pauses between the steps. Afterwards iDLC and iDLF are
        /// null, so populateFields, changeDisplayed and doWheelControlSelection must not run again.
        /// </summary>
        public void DoMemoryCleanup()
        {
            iDLF.ReleaseCache();
            iDLC.ReleaseAllScopes();
            Thread.Sleep(20);

            iDLF = null;
            iDLC = null;
            Thread.Sleep(20);

            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            Thread.Sleep(20);            
        }

        /// <summary>
        /// Second half of construction, run only after the log bounds and starting window are
        /// known. The order matters: wheel arrays and panel bounds first, then graph lines, then
        /// setYAxis and changeDisplayed, then the first slide, which fixes the axis times the date
        /// label reads.
        /// </summary>
        private void populateFields()
        {
            // One entry per wheel position the log records; WheelIndex must be below this count,
            // or the selection write below throws.
            int[] wPos = new int[iDLC.iDataLog.LogInfo.tPosSize];
            wEnabled = new bool[wPos.Length];
            whSelected = new bool[wPos.Length];
            
            for (int x = 0; x < wPos.Length; x++)
            {
                wPos[x] = iDLC.iDataLog.LogInfo.tPosIndex[x];
                wEnabled[x] = true;
                whSelected[x] = false;
            }
            whSelected[WheelIndex] = true;

            // The wheel map paints each wheel through drawWheel and reports clicks to
            // doWheelControlSelection.
            wheelControl1.drawWh = drawWheel;
            wheelControl1.selection = BelmeLor.Controls.wheelControl.selectionMode.SINGLE;
            wheelControl1.RTDViewing = BelmeLor.Controls.wheelControl.RTDViewingState.Select_Wheel_Position;
            wheelControl1.OnWheelClickHandler = doWheelControlSelection;

            // Captured before any click can move the panel, because doWheelControlSelection treats
            // this location as the collapsed state.
            whLocation = pnl_WHControl.Location;
            whSize = pnl_WHControl.Size;

            picBottomLeft.Image = bmpLeft_Press;


            iGraph.setTimeZone(BelmeLor.TimeZoneInfo.Local);
            // The order of these adds fixes the indices used below: 0 for limit lines, 1 for
            // pressure, 2 for temperature.
            iGraphColorPool.Add(Color.FromArgb(244, 201, 201));
            iGraphColorPool.Add(Color.FromArgb(0, 0, 160));
            iGraphColorPool.Add(Color.FromArgb(0, 90, 0));

            // The same pressure set that changeDisplayed builds for the pressure-only view;
            // changeDisplayed removes and rebuilds these lines right after.
            iGraph.addLine(WheelIndex, iDLC.iDataSource.WheelData[WheelIndex].SensorData, DataDisplay.presLimit_Hi, iGraphColorPool[0], null);
            iGraph.addLine(WheelIndex, iDLC.iDataSource.WheelData[WheelIndex].SensorData, DataDisplay.presLimit_Cold, iGraphColorPool[0], null);
            iGraph.addLine(WheelIndex, iDLC.iDataSource.WheelData[WheelIndex].SensorData, DataDisplay.presMinMax, iGraphColorPool[1], null);
            // Power regions are not tied to a wheel and sit under key -1, which no wheel index
            // uses, so the removeLine calls keyed by WheelIndex are not aimed at them.
            iGraph.addLine(-1, iDLC.iDataSource.PowerState, DataDisplay.powerRegions, Color.LightGray, null);

            setYAxis();
            changeDisplayed();
            // Passing the starting window through the slide handler clamps it and sets the axis,
            // graph and date label in one step.
            ixAxis_iSlideWindow(tWBegin, tWEnd);

            // Rewrites the label that changeDisplayed just set, with the same text as the starting
            // pressure-only view.
            lblWheel.Text = "Wheel " + (WheelIndex+1) + " - Pressure";
            // The text is the range word, "from", the month abbreviation, the day and the short
            // time of the axis start; FOUR gives "4 days from " followed by those parts.
            lblDate.Text = (iDayRange == DayRange.LESS_THAN_ONE ? "< 1 day " : iDayRange == DayRange.ONE ? "1 day " : ((int)iDayRange + " days ")) + "from " + months[iXAxis.timeBegin.Month - 1] + " " + iXAxis.timeBegin.Day + " " + iXAxis.timeBegin.ToShortTimeString();

            // Loads every wheel's data so the loop below can judge which wheels may be picked.
            iDLC.LoadAllScopes(false);
            
            // Wheels with fewer than three samples are greyed out in the map, and
            // doWheelControlSelection ignores clicks on them.
            for(int tmpx=0; tmpx < iDLC.iDataSource.WheelData.Length; tmpx++)
            {
                if (iDLC.iDataSource.WheelData[tmpx].SensorData == null || 
                    iDLC.iDataSource.WheelData[tmpx].SensorData.Length < 3)
                {
                    this.wEnabled[tmpx] = false;
                }
            }
            
            // Template and enabled flags go in before the selection, so the map marks the current
            // wheel among the right set of wheels.
            wheelControl1.changeWheelTemplate(wht, wEnabled);
            wheelControl1.doSelectionFromList(whSelected);
            wheelControl1.Invalidate();
        }

        /// <summary>
        /// Lays out the value axes, corner images, time axis and graph for the current scale and
        /// series flags, then sets each shown value axis's units and limits. Hidden value axes keep
        /// their place, so their Left and Right edges still anchor the time axis and graph.
        /// </summary>
        private void setYAxis()
        {
            if (!isScalesShown)
            {
                // With scales hidden, the time axis starts at x 1 and ends where the right axis
                // ends; in the tall layout that edge is 238, so the time axis and graph get width
                // 237.
                pnlBottomLeft.Visible = pnlBottomRight.Visible = false;
                picBottomLeft.Visible = picBottomRight.Visible = false;
                iYAxis.Hide();
                iYAxis2.Hide();
                iXAxis.Location = new Point(1, iXAxis.Top);
                iXAxis.Size = new Size((iYAxis2.Right - 1), iXAxis.Height);
                iGraph.Left = iXAxis.Left;
                iGraph.Size = new Size(iXAxis.Width, iGraph.Height);
            }
            else
            {
                // Both series: pressure on the left axis, temperature on the right. With 30 px
                // axes at 0 and 208, the time axis starts at 29 and is 179 wide, and the graph is
                // 180 wide so that it meets the right axis.
                if (isPrsShown && isTmpShown)
                {
                    picBottomLeft.Image = bmpLeft_Press;
                    picBottomRight.Image = bmpRight_Temp;
                    pnlBottomLeft.Visible = pnlBottomRight.Visible = true;
                    picBottomLeft.Visible = picBottomRight.Visible = true;
                    iYAxis.Show();
                    iYAxis2.Show();
                    iXAxis.Location = new Point(iYAxis.Right - 1, iXAxis.Top);
                    iXAxis.Size = new Size(iYAxis2.Left - iYAxis.Right + 1, iXAxis.Height);
                    iGraph.Left = iYAxis.Right - 1;
                    iGraph.Size = new Size(iXAxis.Width + 1, iGraph.Height);
                }
                else if (isPrsShown != isTmpShown)
                {
                    // One series: only the left axis shows, and the time axis runs to the right
                    // axis's outer edge; with resizeConstant 1 that is 238 − 30 + 1 = 209 px.
                    pnlBottomLeft.Visible = true;
                    picBottomLeft.Visible = true;
                    pnlBottomRight.Visible = false;
                    picBottomRight.Visible = false;
                    iYAxis.Show();
                    iYAxis2.Hide();

                    iXAxis.Location = new Point(iYAxis.Right - 1, iXAxis.Top);
                    iXAxis.Size = new Size((iYAxis2.Right - iYAxis.Right + resizeConstant), iXAxis.Height);
                    iGraph.Left = iYAxis.Right - 1;
                    iGraph.Size = new Size(iXAxis.Width, iGraph.Height);
                }

                // When pressure is shown it always owns the left axis: 0 to 1600 when iskPa is
                // set, otherwise 0 to 230.
                if (isPrsShown)
                {
                    iYAxis.IsPressure = true;
                    picBottomLeft.Image = bmpLeft_Press;
                    iYAxis.IsUnitMetric = iskPa;
                    iYAxis.LimitLow = 0;
                    if (iskPa)
                        iYAxis.LimitHigh = 1600;
                    else
                        iYAxis.LimitHigh = 230;

                    // Temperature then goes on the right axis, from −40 to 110 when isC is set,
                    // otherwise to 240.
                    if (isTmpShown)
                    {
                        iYAxis2.IsPressure = false;
                        iYAxis2.IsUnitMetric = isC;
                        iYAxis2.LimitLow = -40;
                        if (isC)
                            iYAxis2.LimitHigh = 110;
                        else
                            iYAxis2.LimitHigh = 240;

                    }
                }
                else if (isTmpShown)
                {
                    // Temperature alone moves to the left axis with the same limits and swaps the
                    // left corner image.
                    picBottomLeft.Image = bmpLeft_Temp;
                    iYAxis.IsPressure = false;
                    iYAxis.IsUnitMetric = isC;
                    iYAxis.LimitLow = -40;
                    if (isC)
                        iYAxis.LimitHigh = 110;
                    else
                        iYAxis.LimitHigh = 240;
                }

                // Recomputed from the time axis's new client width, 4 px beyond it.
                this.iXAxis.xTSliderEnd = this.iXAxis.ClientRectangle.Width + 4;

                iYAxis.Invalidate();
                iYAxis2.Invalidate();
                iXAxis.Invalidate();
            }

            // Only the corner images still visible are repainted; the hidden-scales branch also
            // skips the axis repaints above.
            if (picBottomLeft.Visible)
                picBottomLeft.Invalidate();
            if (picBottomRight.Visible)
                picBottomRight.Invalidate();
        }

        /// <summary>
        /// Rebuilds the title and the current wheel's graph lines from the series flags. Pressure
        /// alone adds min/max plus high and cold limit lines, and temperature alone adds its max
        /// plus its limit line. Both together add just the two data lines, with no limit lines.
        /// </summary>
        private void changeDisplayed()
        {
            // The shown number is one-based: WheelIndex 0 reads "Wheel 1".
            lblWheel.Text = "Wheel " + (WheelIndex+1);

            if (isPrsShown && isTmpShown)
                lblWheel.Text += " - Prs vs Tmp";
            else if (isPrsShown)
                lblWheel.Text += " - Pressure";
            else if (isTmpShown)
                lblWheel.Text += " - Temperature";
			
            // removeLine is called twice for the current wheel's key before the lines for the
            // current flags are added back.
            iGraph.removeLine(WheelIndex);
            iGraph.removeLine(WheelIndex);
            if (isPrsShown)
            {
                iGraph.addLine(WheelIndex, iDLC.iDataSource.WheelData[WheelIndex].SensorData, DataDisplay.presMinMax, iGraphColorPool[1], null);

                if (!isTmpShown)
                {
                    iGraph.addLine(WheelIndex, iDLC.iDataSource.WheelData[WheelIndex].SensorData, DataDisplay.presLimit_Hi, iGraphColorPool[0], null);
                    iGraph.addLine(WheelIndex, iDLC.iDataSource.WheelData[WheelIndex].SensorData, DataDisplay.presLimit_Cold, iGraphColorPool[0], null);
                }

            }
            if (isTmpShown)
            {
                iGraph.addLine(WheelIndex, iDLC.iDataSource.WheelData[WheelIndex].SensorData, DataDisplay.tempMax, iGraphColorPool[2], null);
                if (!isPrsShown)
                {
                    iGraph.addLine(WheelIndex, iDLC.iDataSource.WheelData[WheelIndex].SensorData, DataDisplay.tempLimit, iGraphColorPool[0], null);
                }
            }
            iGraph.Invalidate();
        }

        private long iLastInvalidateTime = 0;
         
        /// <summary>
        /// Applies a requested window: it keeps the window inside the log, then updates the time
        /// axis, the graph window and the date label and repaints them at once. The parameters hide
        /// the fields of the same names, which is why the log bounds are read through this.
        /// </summary>
        private void ixAxis_iSlideWindow(DateTime tBegin, DateTime tEnd)
        {
            // While isMouseDown is set, a call within 0.4 s (4,000,000 ticks) of the previous one
            // is dropped. The timestamp is updated on every call, dropped or not.
            bool isThrottled = false;
            if (isMouseDown)
            {
                if (System.DateTime.Now.Ticks - iLastInvalidateTime <= (TimeSpan.TicksPerSecond * 0.4))
                    isThrottled = true;
            }

            // DateTime.MinValue at either end means no window, and the request is ignored.
            if (!isThrottled && tBegin != DateTime.MinValue && tEnd != DateTime.MinValue)
            {
                // A window that lies fully inside the log is used as given.
                if (tBegin >= this.tBegin && tEnd <= this.tEnd)
                {
                    iXAxis.setRange(tBegin, tEnd, isZooming);
                    iXAxis.setWindow(tBegin, tEnd);
                }
                else
                {
                    // A window starting before the log is moved to start at the log start with the
                    // same length; otherwise it ran past the end and is moved to end at the log
                    // end. Example: with the log ending at E, a request for E − 1 h to E + 23 h
                    // becomes E − 24 h to E.
                    if (tBegin < this.tBegin)
                    {
                        iXAxis.setRange(this.tBegin, this.tBegin + (tEnd - tBegin), isZooming);
                        // The window is read back from the axis, so the axis's own times are what
                        // the graph and label use.
                        iXAxis.setWindow(iXAxis.timeBegin, iXAxis.timeEnd);
                    }
                    else
                    {
                        iXAxis.setRange(this.tEnd - (tEnd - tBegin), this.tEnd, isZooming);
                        iXAxis.setWindow(iXAxis.timeBegin, iXAxis.timeEnd);
                    }
                }

                // The graph follows the axis times rather than the raw arguments, so both always
                // show the same window.
                iGraph.setWDate(iXAxis.timeBegin, iXAxis.timeEnd);
                lblDate.Text = (iDayRange == DayRange.LESS_THAN_ONE ? "< 1 day " : iDayRange == DayRange.ONE ? "1 day " : ((int)iDayRange + " days ")) + "from " + months[iXAxis.timeBegin.Month - 1] + " " + iXAxis.timeBegin.Day + " " + iXAxis.timeBegin.ToShortTimeString();

                // Update after Invalidate paints at once instead of waiting for the message queue,
                // so the bar and graph redraw together during a slide.
                iXAxis.Invalidate();
                iXAxis.Update();

                iGraph.Invalidate();
                iGraph.Update();
            }
            iLastInvalidateTime = System.DateTime.Now.Ticks;
        }


        #region Event Handlers
        /// <summary>
        /// Frees the child controls' resources and the three corner bitmaps, then sets DialogResult
        /// OK, which ends a ShowDialog loop. Nothing may draw the corner images afterwards, since
        /// the bitmaps are disposed.
        /// </summary>
        private void btnBack_click(object sender, EventArgs e)
        {
            wheelControl1.Cleanup(true);
            iGraph.cleanup();
            iXAxis.cleanup();
            iYAxis.cleanup();
            iYAxis2.cleanup();

            bmpLeft_Press.Dispose();
            bmpLeft_Press = null;
            picBottomLeft.Image = null;
            bmpLeft_Temp.Dispose();
            bmpLeft_Temp = null;
            picBottomRight.Image = null;
            bmpRight_Temp.Dispose();
            bmpRight_Temp = null;

            // Set just before DialogResult, in the same order as the constructor's No path.
            BelmeLor.Fullscreen.DontDeactivate = true;
            this.DialogResult = DialogResult.OK;
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.doMinimizeForm(this);
        }

		
		/// <summary>
		/// Moves iDayRange one step and sets which zoom buttons stay enabled; it does not move the
		/// window, which btnZoomIn_Out_Click does afterwards.
		/// </summary>
		private void changeZoom(bool zoomIn)
		{
			// Zooming in goes 14 → 7 → 4 → 2 → 1 days, and reaching one day disables zoom in. ONE
			// has no case here because zoom in is already disabled at that step.
			if (zoomIn)
			{
				btnZoomOut.Enabled = true;
				switch (iDayRange)
				{
					case DayRange.FOURTEEN:
						iDayRange = DayRange.SEVEN;						
						break;
					case DayRange.SEVEN:
						iDayRange = DayRange.FOUR;
						break;
					case DayRange.FOUR:
						iDayRange = DayRange.TWO;
						break;
					case DayRange.TWO:
						iDayRange = DayRange.ONE;
						btnZoomIn.Enabled = false;
						break;
					// A short log stays at LESS_THAN_ONE with both buttons off.
					case DayRange.LESS_THAN_ONE:
						iDayRange = DayRange.LESS_THAN_ONE;
						btnZoomIn.Enabled = false;
						btnZoomOut.Enabled = false;
						btnZoomIn.Invalidate();
						btnZoomOut.Invalidate();
						break;
				}
			}
			else
			{
				// Zooming out always re-enables zoom in and turns zoom out off unless a case below
				// turns it back on by the log length. Example: a 5-day log goes ONE → TWO with
				// zoom out still on (5 > 4), then TWO → FOUR with zoom out off (5 is not over 7).
				btnZoomIn.Enabled = true;
				btnZoomOut.Enabled = false;
				switch (iDayRange)
				{
					case DayRange.ONE:
						iDayRange = DayRange.TWO;
						if (tDiff.TotalDays > 4)
							btnZoomOut.Enabled = true;						
						break;
					// With a log of 4 days or less, TWO stays TWO and zoom out remains off.
					case DayRange.TWO:
						if (tDiff.TotalDays > 4)
							iDayRange = DayRange.FOUR;
						if (tDiff.TotalDays > 7)
							btnZoomOut.Enabled = true;						
						break;
					// From FOUR, a log over 7 days moves to SEVEN, after which zoom out stays off.
					case DayRange.FOUR:
						if (tDiff.TotalDays > 7)
						{
							iDayRange = DayRange.SEVEN;
							btnZoomOut.Enabled = false;							
						}
						break;
				}
			}
			
			btnZoomIn.Invalidate();
			btnZoomOut.Invalidate();
		}

        /// <summary>
        /// Paint callback for the wheel map. Disabled wheels get the DISABLED fill and every
        /// enabled wheel the NODATA fill; the selected wheel also gets a NODATA outline, which is
        /// what marks it.
        /// </summary>
        public void drawWheel(BelmeLor.Controls.wheelControl ctrl, Graphics BufferedGraphics, Rectangle bounds, bool selected, bool enabled, int wPos)
        {
            if (!enabled)
            {
                ctrl.fillWheelBG(BufferedGraphics, wPos, bounds, BelmeLor.Controls.wheelControl.wheelColor.DISABLED);
                return;
            }
            
            if (selected)
            {
                ctrl.fillWheelBG(BufferedGraphics, wPos, bounds, BelmeLor.Controls.wheelControl.wheelColor.NODATA);
                ctrl.drawWheelOL(BufferedGraphics, wPos, bounds, BelmeLor.Controls.wheelControl.wheelColor.NODATA);
                return;
            }
            else
            {
                ctrl.fillWheelBG(BufferedGraphics, wPos, bounds, BelmeLor.Controls.wheelControl.wheelColor.NODATA);
            }
        }

        /// <summary>
        /// The wheel map has two states, told apart by the panel's position. At its home spot, any
        /// click spreads the map over the graph and hides the scale buttons. When spread, a click
        /// on an enabled wheel shrinks it back and switches the graph to that wheel, while a miss
        /// or a disabled wheel leaves it spread. The selection flags are pushed back to the map on
        /// every call.
        /// </summary>
        public void doWheelControlSelection(bool hitDetected, int wIdx, Rectangle wBounds)
        {
            int x;

            if (pnl_WHControl.Location.X == whLocation.X && pnl_WHControl.Location.Y == whLocation.Y)
            {
                // top "graph" level setup
                pnl_WHControl.Location = new Point(pnlContainer.Left, pnlContainer.Top);
                // Spans from the left axis's left edge to the right axis's right edge (238 px in
                // both layouts) and takes the graph's height.
                pnl_WHControl.Size = new Size(iYAxis2.Right - iYAxis.Left, iGraph.Height);
                pnl_WHControl.BringToFront();
                pnl_WHControl.Invalidate();
                wheelControl1.Invalidate();

                btnScales.Visible = btnScaleT.Visible = btnScaleP.Visible = false;
            }
            else if (hitDetected && wEnabled[wIdx])
            {
                // "back" to WH setup
                this.pnl_WHControl.Location = whLocation;
                this.pnl_WHControl.Size = whSize;

                btnScales.Visible = btnScaleT.Visible = btnScaleP.Visible = true;

                // The old wheel's lines go first, because changeDisplayed removes only under the
                // new WheelIndex set below.
                iGraph.removeLine(WheelIndex);
                iGraph.removeLine(WheelIndex);

                WheelIndex = wIdx;
                for (x = 0; x < whSelected.Length; x++)
                    whSelected[x] = false;
                whSelected[WheelIndex] = true;

                // Adds the new wheel's lines with the current series flags and renames the title;
                // the log bounds and window are left as they were.
                changeDisplayed();
                iGraph.Invalidate();
                pnl_WHControl.Invalidate();
                wheelControl1.Invalidate();
            }

            wheelControl1.doSelectionFromList(whSelected);
        }



        /// <summary>
        /// Keeps the form in portrait and scales pixel offsets with the width: resizeConstant is
        /// the width divided by 220 and at least 1, so 240 px gives 1 and 480 px gives 2. Each axis
        /// and the graph receive the new value and are repainted.
        /// </summary>
        private void DatalogViewerFrm_Resize(object sender, EventArgs e)
        {
            BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.PORTRAIT);
            
            resizeConstant = Math.Max(this.Width / 220, 1);

            // The graph starts resizeConstant px inside the left axis's right edge, so the two
            // overlap, or at x 1 when that axis is hidden.
            iGraph.Left = iYAxis.Visible ? iYAxis.Right - resizeConstant: 1;
            iXAxis.resizeConstant = resizeConstant;
            iYAxis.resizeConstant = resizeConstant;
            iYAxis.Invalidate();
            iYAxis2.resizeConstant = resizeConstant;
            iYAxis2.Invalidate();
            iGraph.rConst = resizeConstant;
            iGraph.Invalidate();
        }
        /// <summary>
        /// Shared by both zoom buttons. After changeZoom picks the new step, the window is rebuilt
        /// around the midpoint of the current axis window with a half-width of iDayRange × 12
        /// hours. Example: at FOUR it runs from the midpoint − 48 h to the midpoint + 48 h, and
        /// ixAxis_iSlideWindow then shifts it back inside the log if needed.
        /// </summary>
        private void btnZoomIn_Out_Click(object sender, EventArgs e)
        {
            // The direction comes from the sender's Name; any other name counts as zoom out.
            bool zoomIn = ((Control)sender).Name == "btnZoomIn";

            // Set only around the slide call below, which passes it on to the time axis.
            isZooming = true;

            changeZoom(zoomIn);

            DateTime timeMidpoint = iXAxis.timeBegin.AddSeconds((iXAxis.timeEnd - iXAxis.timeBegin).TotalSeconds / 2);
            ixAxis_iSlideWindow(timeMidpoint.AddHours(-(int)iDayRange * 12), timeMidpoint.AddHours((int)iDayRange * 12));

            isZooming = false;
        }

        /// <summary>
        /// Toggles the pressure series. The enabling rule keeps at least one series on: the
        /// temperature button works only while pressure shows, and the pressure button only while
        /// temperature shows. Trace: from pressure only, turning temperature on enables both
        /// buttons; hiding pressure then disables the temperature button, so temperature cannot
        /// also be hidden.
        /// </summary>
        private void btnScaleP_Click(object sender, EventArgs e)
        {
            isPrsShown = !isPrsShown;

            btnScaleT.Enabled = isPrsShown;
            btnScaleP.Enabled = isTmpShown;


            // The prefix picks the dl37 or dl image set, the same two sets the two layouts load.
            string name = (MainFrm.is800Res == true) ? "dl37" : "dl";

            // The shown state uses one image for both up and down.
            if (isPrsShown)
            {
                btnScaleP.StrImgUp = name + "Prs_shown.png";
                btnScaleP.StrImgDn = name + "Prs_shown.png";
            }
            else
            {
                btnScaleP.StrImgUp = name + "Prs_up.png";
                btnScaleP.StrImgDn = name + "Prs_dn.png";
            }
            btnScaleP.Invalidate();
            // Layout comes before lines: setYAxis places and scales the axes, then changeDisplayed
            // rebuilds the wheel's lines and title.
            setYAxis();
            changeDisplayed();
        }
        /// <summary>
        /// Mirror of btnScaleP_Click for the temperature series, with the same enabling rule and
        /// image prefix.
        /// </summary>
        private void btnScaleT_Click(object sender, EventArgs e)
        {
            isTmpShown = !isTmpShown;

            btnScaleT.Enabled = isPrsShown;
            btnScaleP.Enabled = isTmpShown;

            string name = MainFrm.is800Res ? "dl37" : "dl";
            if (isTmpShown)
            {
                btnScaleT.StrImgUp = name + "Tmp_shown.png";
                btnScaleT.StrImgDn = name + "Tmp_shown.png";
            }
            else
            {
                btnScaleT.StrImgUp = name + "Tmp_up.png";
                btnScaleT.StrImgDn = name + "Tmp_dn.png";
            }
            btnScaleT.Invalidate();
            setYAxis();
            changeDisplayed();
        }

        /// <summary>
        /// Toggles the value axes and corner images, switches the button between the shown and
        /// not-shown image sets, then reapplies the layout and the lines.
        /// </summary>
        private void btnScales_Click(object sender, EventArgs e)
        {
            isScalesShown = !isScalesShown;

            string name = (MainFrm.is800Res == true) ? "dl37" : "dl";

            if (isScalesShown)
            {
                btnScales.StrImgUp = name + "ScalesShown.png";

                btnScales.StrImgDn = name + "ScalesShown.png";
            }
            else
            {
                btnScales.StrImgUp = name + "ScalesNotShown_up.png";

                btnScales.StrImgDn = name + "ScalesNotShown_dn.png";
            }

            setYAxis();
            changeDisplayed();

        }
        #endregion

    }
}
