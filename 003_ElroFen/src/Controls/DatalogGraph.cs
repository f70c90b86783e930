/*
 * Windows Forms control that plots logged per-wheel sensor, motion, diagnostic and on/off-range
 * series against a time window, and shows hover labels for the sample under the cursor. Callers
 * register series with the addLine overloads and set the window with setWDate, after which
 * setDateIdx turns the window times into begin and end sample indices stored on each DLLine.
 * RenderGraph draws into a cached off-screen bitmap in a fixed order and copies it to the target
 * in one call: alert-limit bands, then series polylines, then power regions over them, then hover
 * labels, then the frame. The mouse handlers turn the cursor x into a window time, move each
 * series' hover index to the matching sample, raise MousePositionChanged, and report left-button
 * drags as a signed time change through MouseDraggedInSeconds. The passes share the window times,
 * the per-line indices, and a set of fixed-size point and rectangle buffers that are reused and
 * flushed in batches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;

using static BelmeLor.DataLogCore;
using BelmeLor.DataGraph;
using DataConv = BelmeLor.DataConv;
using BelmeLor;

namespace ElroFen.Controls
{
    /// <summary>
    /// Holds the series list, the visible window and the mouse state, and paints everything itself
    /// through RenderGraph. The base background painting is skipped, so the only pixels that reach
    /// the screen are the ones copied from the finished bitmap.
    /// </summary>
    public class DatalogGraph : UserControl
    {
        private System.ComponentModel.IContainer components;

        //Summary members
        private Bitmap BackBuffer;
        /// <summary>
        /// Graphics bound to BackBuffer. RenderGraph creates the pair when BackBuffer is null,
        /// DatalogGraph_Resize replaces both at the new size once they exist, and cleanup drops
        /// both references so the next render builds them again at the rectangle it is given.
        /// </summary>
        private Graphics bGFX;

        public GraphingPeriod graphPeriod = GraphingPeriod.oneDay;

        /// <summary>
        /// Every series to draw, in the order added. Each pass of RenderGraph walks this list in
        /// order, so a later series paints over an earlier one within the same pass. Each DLLine
        /// carries its own window indices (whBeginIdx, whEndIdx) and hover index (whMOverIdx),
        /// which setDateIdx and the mouse handlers update in place.
        /// </summary>
        private List<DLLine> lines = new List<DLLine>();
        /// <summary>
        /// Legend entries; removeLines clears them together with the series.
        /// </summary>
        private List<DLLegend> legends = new List<DLLegend>();
        /// <summary>
        /// On the PPC path this timer re-attaches the mouse-move handler after
        /// DatalogGraph_MouseMove has detached it, so moves are processed at most about once per
        /// tick while a button is held. MouseDown enables it and MouseUp disables it.
        /// </summary>
        private Timer tmrMouseOver = new Timer();

        /// <summary>
        /// True once the pointer has moved over the control; RenderGraph draws the hover band and
        /// value labels only while it is set. MouseUp clears it on the PPC path and
        /// DatalogGraph_MouseLeave clears it as well.
        /// </summary>
        private bool mouseOver = false;
        /// <summary>
        /// Last pointer position seen by DatalogGraph_MouseMove, kept only to tell whether the
        /// pointer really moved before asking for a repaint.
        /// </summary>
        private int mouseYPos;
        private int mouseXPos;
        /// <summary>
        /// Pointer x of the latest move, converted into tWMouseOver.
        /// </summary>
        private int xCurrent;
        /// <summary>
        /// Pixels per slice of 900 window time units, recomputed by each RenderGraph call that has
        /// a window. Both alpha helpers read it, so narrow slices wash sample dots and min-max
        /// fills toward white and eventually hide them.
        /// </summary>
        private int timePeriodWidth;
        /// <summary>
        /// Selects the PPC behaviour: the timer-throttled move handling, a repaint on every
        /// processed move, no hover band behind the series, and the PPC set of vertical scale
        /// constants.
        /// </summary>
        bool isPPC = true;

        #region pData
        /// <summary>
        /// Shared point buffer for polylines. Points of several runs sit back to back; ln1Segs
        /// gives the point count of each run and Ln1InAlert whether that run is red. When lnPtr
        /// reaches 200 the buffered runs are drawn and the buffer restarts from the last point, so
        /// the line continues without a gap.
        /// </summary>
        Point[] ln1 = new Point[200];
        /// <summary>
        /// Point count of each run in ln1, indexed by run number (held in prevYLast1 while
        /// building). A run of n points yields n - 1 segments when drawn.
        /// </summary>
        int[] ln1Segs = new int[200];
        /// <summary>
        /// Per-run flag: true paints that run red instead of in the line colour.
        /// </summary>
        Boolean[] Ln1InAlert = new Boolean[200];
        /// <summary>
        /// Batch of up to 50 fill rectangles for the limit bands. Before a batch is drawn the
        /// unused entries are set to empty rectangles, so filling the whole array draws nothing
        /// extra for them.
        /// </summary>
        Rectangle[] rectangles = new Rectangle[50];
        /// <summary>
        /// Vertex batch for the cold-limit polygon. Padding a batch repeats existing positions,
        /// which adds no area to the filled shape.
        /// </summary>
        Point[] region = new Point[100];
        /// <summary>
        /// The four corners of one quad of the min-max pressure fill, rewritten for every quad.
        /// </summary>
        Point[] fillPolygon = new Point[4];
        #endregion

        /// <summary>
        /// Brush that clears the bitmap at the start of each render; the BackColor setter replaces
        /// it so it always matches the current colour.
        /// </summary>
        private SolidBrush brsBG;
        private Pen pBlack = new Pen(Color.Black);
        private Pen pRed = new Pen(Color.Red);
        /// <summary>
        /// Selects Celsius: picks the temperature scale constants and the °C label text; when false
        /// the labels use °F.
        /// </summary>
        public bool isC = true;
        /// <summary>
        /// Selects kPa over PSI in pressure labels and, on the PPC path, the pressure scale height
        /// (270 against 267).
        /// </summary>
        public bool iskPa = true;
        private Pen pGray = new Pen(Color.Gray);
        private Pen pLGray = new Pen(Color.LightGray);
        /// <summary>
        /// Light blue of the hover band drawn behind the series between the previous sample and the
        /// hovered one.
        /// </summary>
        private Pen pMouseover = new Pen(Color.FromArgb(157, 197, 227));
        private SolidBrush brsBlack = new SolidBrush(Color.Black);
        private Brush bMouseover = new SolidBrush(Color.FromArgb(157, 197, 227));
        /// <summary>
        /// Light gray used for limit-band stretches whose alert is switched off; stretches with the
        /// alert on use the line colour.
        /// </summary>
        private SolidBrush brsNoAlertEnabled = new SolidBrush(Color.FromArgb(225, 225, 225));
        /// <summary>
        /// Gates the power-region pass; when false, powerRegions series stay in the list but are
        /// not drawn.
        /// </summary>
        public bool arePowerRegionsShown = true;
        /// <summary>
        /// Any mode other than mode_Mouse makes labels read the sample just before the hover index,
        /// and keeps a label only when its hovered sample qualified.
        /// </summary>
        public graphingMode graphMode;
        /// <summary>
        /// Cleared at the start of each render and set by any limit series during the band pass.
        /// The line pass reads it when deciding red alert runs, so one limit series anywhere in the
        /// list turns on red alert colouring for every series.
        /// </summary>
        private bool areAlertsShown = false;
        private SolidBrush brsB = new SolidBrush(Color.Black);
        private bool iLegendOnLeft = true;
        private int minDotSpace = 60;
        private int absMinDotSpace = 30;
        /// <summary>
        /// Required, together with areAlertsShown, for red alert runs; in the min-max fill it also
        /// switches to a separate brush for each quad.
        /// </summary>
        public bool isClassicView = true;
        public bool isOldScale = true;
        private Pen pGrayOutline = new Pen(Color.FromArgb(52, 52, 52));
        /// <summary>
        /// Hover label fonts: the large bold font for the value, the small one for the wheel tag
        /// and the unit.
        /// </summary>
        private Font fntLblLarge;
        private Font fntLblSmall;
        /// <summary>
        /// Drawing scale, 1 or 2 in the code here: 2 gives 2.5-wide line pens, larger label boxes
        /// and arrows, doubled label borders, labels lifted by 20 pixels, and a thicker frame.
        /// </summary>
        public int rConst = 1;
        /// <summary>
        /// Pointer x at the previous drag step; each step reports the motion since this point and
        /// then moves it, so no movement is counted twice.
        /// </summary>
        public int mouseMoveX = 0;
        /// <summary>
        /// One stored delegate so that the PPC throttle removes and re-adds the same handler.
        /// Delegate equality compares target and method, so removing it also matches the handler
        /// that InitializeComponent attached.
        /// </summary>
        private MouseEventHandler graphMouseMove;
        /// <summary>
        /// Where the last button press happened; a drag that began over a button overlay's area is
        /// not reported as a time change.
        /// </summary>
        private Point dragStart = Point.Empty;
        /// <summary>
        /// Image buttons hit-tested by DatalogGraph_MouseDown; each pos is an offset from the edges
        /// named in its anchor.
        /// </summary>
        private List<ButtonOverlay> iButtonList = new List<ButtonOverlay>();
        private BelmeLor.TimeZoneInfo iTZI;

        //Mouse over movement members
        uint tWBegin = 0;
        /// <summary>
        /// Window bounds in DataConv.DateToY2KO units, set by setWDate: tWBegin is the left edge,
        /// tWEnd the right edge and tWDiff their difference. Every x is (Time - tWBegin) * width /
        /// tWDiff, so the band, line and power passes are skipped while tWEnd or tWDiff is zero.
        /// </summary>
        uint tWEnd = 0;
        uint tWDiff = 0;
        /// <summary>
        /// Window time under the pointer, from the latest move.
        /// </summary>
        uint tWMouseOver = 0;
        /// <summary>
        /// Ascending, duplicate-free wheel indices of the data series, rebuilt by updateselWhlList.
        /// </summary>
        ArrayList selWhlList = new ArrayList();

        /// <summary>
        /// Applies the designer resources and wires the mouse and resize handlers. Layout is
        /// suspended while the properties are set and resumed without an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatalogGraph));
            this.SuspendLayout();

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;

            this.BackColor = Color.White;
            this.Name = "DatalogGraph";
            this.MouseDown += new MouseEventHandler(DatalogGraph_MouseDown);
            this.MouseMove += new MouseEventHandler(DatalogGraph_MouseMove);
            this.MouseUp += new MouseEventHandler(DatalogGraph_MouseUp);
            this.Resize += new EventHandler(DatalogGraph_Resize);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Designer-style disposal: the component container only when disposing is true, then the
        /// base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Amount added to each RGB channel of a line colour for its sample dots: 255 - 2.2·w², cut
        /// to 0..255 and raised to at least 20. w = 3 gives 255 - 19 = 236, above the 230 draw
        /// threshold, so dots are skipped; w = 4 gives 255 - 35 = 220 and dots appear; w = 11 or
        /// more gives the floor of 20.
        /// </summary>
        private int getAlphaConstant4Pts(int timePeriodWidth)
        {
            return Math.Max(255 - Math.Min((int)(timePeriodWidth * timePeriodWidth * 2.2), 255), 20);
        }

        /// <summary>
        /// Dot lift for the current render; at 230 or more the dots are not drawn at all.
        /// </summary>
        private int alphaConstant4Pts = 0;

        /// <summary>
        /// Same curve as the dot lift but floored at 120, so the min-max fill always stays at least
        /// 120 per channel lighter than the line colour: w = 4 gives 220, w = 10 gives 35 which is
        /// raised to 120.
        /// </summary>
        private int getAlpha4MinMaxFill(int timePeriodWidth)
        {
            return Math.Max(255 - Math.Min((int)(timePeriodWidth * timePeriodWidth * 2.2), 255), 120);
        }

        /// <summary>
        /// Fill lift for the current render; the min-max fill is drawn only while it is below 230.
        /// </summary>
        private int alphaConstant4MinMaxFill = 0;

        /// <summary>
        /// Raised with the whole series list after a move changed the pointer position or a hover
        /// index, so subscribers can read each series' whMOverIdx.
        /// </summary>
        public event MouseMoveEvent MousePositionChanged;

        /// <summary>
        /// Raised during a left-button drag with the window-time change; positive when the pointer
        /// moves left.
        /// </summary>
        public event MouseDragged MouseDraggedInSeconds;

        /// <summary>
        /// The timer and the shared move handler are set up before InitializeComponent wires the
        /// events, then the background brush is rebuilt from the final BackColor and the two label
        /// fonts are created.
        /// </summary>
        public DatalogGraph()
        {

            // Interval of the PPC throttle: the move handler is re-attached this often while the
            // timer runs.
            tmrMouseOver.Interval = 100;
            tmrMouseOver.Enabled = false;
            tmrMouseOver.Tick += new EventHandler(tmrMouseOver_Tick);

            graphMouseMove = new MouseEventHandler(DatalogGraph_MouseMove);

            InitializeComponent();
            brsBG = new SolidBrush(BackColor);

            fntLblLarge = new Font("Arial", 13, FontStyle.Bold);
            fntLblSmall = new Font("Arial", 10, FontStyle.Bold);
        }

        /// <summary>
        /// Drops the bitmap and its Graphics so the next RenderGraph allocates a fresh pair sized
        /// to the rectangle passed to it.
        /// </summary>
        public void cleanup()
        {
            BackBuffer = null;
            bGFX = null;
        }

        /// <summary>
        /// Overridden so that setting the colour also rebuilds brsBG, which clears the bitmap at
        /// the start of each render.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                brsBG = new SolidBrush(BackColor);
            }
        }

        /// <summary>
        /// Registers an image button. pos is measured from the right or bottom edge when anchor
        /// includes Right or Bottom, and from the left or top otherwise. Clicks are matched in
        /// DatalogGraph_MouseDown against the image size; tPeriod and the three alpha values are
        /// stored with the button.
        /// </summary>
        public void AddButtonOverlay(Image img, Point pos, AnchorStyles anchor, float offAlpha, float onAlpha, float hoverAlpha, int tPeriod, ButtonClick onClick)
        {
            ButtonOverlay aButton = new ButtonOverlay();        
            aButton.image = img;
            aButton.pos = pos;
            aButton.anchor = anchor;
            aButton.offAlpha = offAlpha;
            aButton.onAlpha = onAlpha;
            aButton.hoverAlpha = hoverAlpha;
            aButton.onClick = onClick;
            aButton.tPeriod = tPeriod;
            iButtonList.Add(aButton);

            Invalidate();
        }

        public void initWheels(int positions)
        {
        }

        public void setTimeZone(BelmeLor.TimeZoneInfo tzi)
        {
            // Keeps the time zone on the control for later use.
            iTZI = tzi;
        }

        /// <summary>
        /// Sets the visible window and recomputes the sample range of every series. SpecifyKind
        /// only relabels both values as UTC without shifting the clock time, so DateToY2KO receives
        /// the same wall-clock values it was given.
        /// </summary>
        public void setWDate(DateTime dtBegin, DateTime dtEnd)
        {
            dtBegin = DateTime.SpecifyKind(dtBegin, DateTimeKind.Utc);
            dtEnd = DateTime.SpecifyKind(dtEnd, DateTimeKind.Utc);

            tWBegin = DataConv.DateToY2KO(dtBegin);
            tWEnd = DataConv.DateToY2KO(dtEnd);
            // Width of the window in the same units; a zero width makes RenderGraph skip its
            // drawing passes.
            tWDiff = (tWEnd - tWBegin);

            // -1 selects every series and true resets their indices first, so ranges found for the
            // previous window are not kept.
            setDateIdx(-1, true);
        }

        /// <summary>
        /// Insertion-sorts the wheel indices of data series into selWhlList, skipping limit and
        /// power-region series. Each wheel is inserted before the first larger entry, dropped when
        /// already present, or appended. Example: wheels 2, 0, 2, 1 give [2], then [0, 2], then
        /// unchanged, then [0, 1, 2].
        /// </summary>
        private void updateselWhlList()
        {
            // Rebuilt from scratch each time, so wheels of removed series do not linger.
            selWhlList.Clear();
            bool positionFound;
            int selIdx;

            foreach (DLLine theLine in lines)
            {
                // Limit and power-region series are overlays, not wheel data, so their wheels are
                // not listed.
                if (theLine.displayFlags != DataDisplay.presLimit_Cold && theLine.displayFlags != DataDisplay.presLimit_Hi && theLine.displayFlags != DataDisplay.tempLimit && theLine.displayFlags != DataDisplay.powerRegions)
                {
                    positionFound = false;
                    selIdx = 0;
                    // selIdx follows j4 and becomes the insertion point when a larger entry is
                    // met.
                    for (int j4 = 0; j4 < selWhlList.Count; j4++)
                    {
                        int listedWheel = (int)selWhlList[j4];

                        if (theLine.wheelIndex == listedWheel)
                        {
                            positionFound = true;
                            break;
                        }
                        if (theLine.wheelIndex < listedWheel)
                        {
                            positionFound = true;
                            selWhlList.Insert(selIdx, theLine.wheelIndex);
                            break;
                        }
                        selIdx++;
                    }

                    // The wheel is larger than every listed one, or the list was empty.
                    if (!positionFound) selWhlList.Add(theLine.wheelIndex);
                }
            }
        }

        public void addLegend(Color c, string legend)
        {
        }

        /// <summary>
        /// Adds a motion series; range becomes its full-scale value when drawn (at least 10, or 600
        /// for time moving). setDateIdx(-1, false) fills in window indices for every series whose
        /// indices are still zero and leaves set ones alone.
        /// </summary>
        public void addLine(MotionDataSource[] motionData, int range, DataDisplay displayFlags, Color lineColor, string legend)
        {
            DLLine line = new DLLine(motionData, displayFlags, lineColor, range);
            lines.Add(line);

            addLegend(lineColor, legend);

            setDateIdx(-1, false);
        }

        /// <summary>
        /// Adds a diagnostic series for one wheel; only that wheel's series get missing window
        /// indices filled in.
        /// </summary>
        public void addLine(int wheelIndex, SensorDiagnosticSource[] diagnosticData, int range, DataDisplay displayFlags, Color lineColor, string legend)
        {
            DLLine line = new DLLine(wheelIndex, diagnosticData, displayFlags, lineColor, range);
            lines.Add(line);

            addLegend(lineColor, legend);

            setDateIdx(wheelIndex, false);
        }

        /// <summary>
        /// Adds a sensor series for one wheel, refreshes selWhlList, and fills in missing window
        /// indices for that wheel.
        /// </summary>
        public void addLine(int wheelIndex, SensorDataSource[] sensorData, DataDisplay displayFlags, Color lineColor, string legend)
        {
            DLLine line = new DLLine(wheelIndex, sensorData, displayFlags, lineColor);
            lines.Add(line);

            addLegend(lineColor, legend);
            updateselWhlList();

            setDateIdx(wheelIndex, false);
        }

        /// <summary>
        /// Adds a series of time ranges for one wheel; setDateIdx locates its window through each
        /// range's End time.
        /// </summary>
        public void addLine(int wheelIndex, BinaryRangeSource[] binaryData, DataDisplay displayFlags, Color lineColor, string legend)
        {
            DLLine line = new DLLine(wheelIndex, binaryData, displayFlags, lineColor);
            lines.Add(line);

            addLegend(lineColor, legend);

            setDateIdx(wheelIndex, false);
        }

        /// <summary>
        /// Removes every series of the wheel. After RemoveAt the following series shifts into slot
        /// i, so i steps back to examine it; without that step two adjacent matches would leave the
        /// second one in place.
        /// </summary>
        public void removeLine(int wheelIndex)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                DLLine theLine = lines[i];

                if (theLine.wheelIndex == wheelIndex)
                {
                    lines.RemoveAt(i);
                    i--;
                }
            }

            // Fills in missing window indices for any series of that wheel that remain.
            setDateIdx(wheelIndex, false);
        }

        /// <summary>
        /// Like the overload above, but removes only series whose wheel and display both match, so
        /// the wheel keeps its other series.
        /// </summary>
        public void removeLine(int wheelIndex, DataDisplay displayFlags)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                DLLine theLine = lines[i];

                if (theLine.wheelIndex == wheelIndex && theLine.displayFlags == displayFlags)
                {
                    lines.RemoveAt(i);
                    i--;
                }
            }

            setDateIdx(wheelIndex, false);
        }

        /// <summary>
        /// Empties both the series list and the legends; the window times are kept, so series added
        /// afterwards are indexed against the same window.
        /// </summary>
        public void removeLines()
        {
            lines.Clear();
            legends.Clear();
        }

        /// <summary>
        /// Returns the first series with this wheel and display, or null when none matches.
        /// </summary>
        public DLLine findLine(int wheelIndex, DataDisplay displayFlags)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                DLLine theLine = lines[i];

                if (theLine.wheelIndex == wheelIndex && theLine.displayFlags == displayFlags)
                {
                    return theLine;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps the window times onto sample indices for each selected series; wheelIndex -1
        /// selects all. An index of 0 counts as not yet set, so with clearCurrent false only zero
        /// indices are filled. For sensor data, whBeginIdx is the first sample at or after tWBegin
        /// moved back by up to 8 samples, so drawing starts with points left of the window and the
        /// line reaches its left edge.
        /// </summary>
        public void setDateIdx(int wheelIndex, bool clearCurrent)
        {
            if(lines != null)
            {

                for (int i = 0; i < lines.Count; i++)
                {
                    DLLine theLine = lines[i];
                    DataDisplay disp = theLine.displayFlags;

                    // Either every series or only those of the given wheel.
                    if (wheelIndex == -1 || theLine.wheelIndex == wheelIndex)
                    {
                        // Resetting all three lets the scans below set them afresh; whMOverIdx
                        // back at 0 is treated by the hover code as having no hovered sample.
                        if (clearCurrent) theLine.whBeginIdx = theLine.whEndIdx = theLine.whMOverIdx = 0;

                        if (theLine.sensorData != null)
                        {
                            for (int ii = 0; ii < theLine.sensorData.Length; ii++)
                            {
                                // Example: if index 20 is the first sample with Time at or after
                                // tWBegin, whBeginIdx becomes 12; later samples also pass the time
                                // test, but the index is no longer 0 and stays 12.
                                if (theLine.whBeginIdx == 0 && theLine.sensorData[ii].Time >= tWBegin)
                                    theLine.whBeginIdx = (uint)Math.Max(0, ii - 8);

                                // The first sample reaching tWEnd, or the last sample if none
                                // does, sets whEndIdx one further, clamped to the last index, so
                                // the line runs past the right edge. Example: 60 samples with
                                // index 50 first reaching tWEnd give 51; if none reaches it, 59.
                                if (theLine.whEndIdx == 0 && (theLine.sensorData[ii].Time >= tWEnd || ii == theLine.sensorData.Length - 1))
                                    theLine.whEndIdx = (uint)Math.Min(ii + 1, theLine.sensorData.Length - 1);
                            }
                        }

                        // Ranges are located by their End: whBeginIdx is one before the first
                        // range ending at or after tWBegin, and whEndIdx is the first range ending
                        // at or after tWEnd, or the last range.
                        if (theLine.binaryData != null)
                        {
                            for (int ii = 0; ii < theLine.binaryData.Length; ii++)
                            {
                                if (theLine.whBeginIdx == 0 && theLine.binaryData[ii].End >= tWBegin)
                                    theLine.whBeginIdx = (uint)Math.Max(0, ii - 1);

                                if (theLine.whEndIdx == 0 && (theLine.binaryData[ii].End >= tWEnd || ii == theLine.binaryData.Length - 1))
                                    theLine.whEndIdx = (uint)ii;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the whole graph into BackBuffer and copies it to gdev at 0,0. The band, line and
        /// power passes run only with a non-zero window. Order matters: limit bands first, because
        /// they set areAlertsShown for the line pass; series lines next; power regions after them
        /// so they cover the lines; hover labels last so they sit on top; then the frame.
        /// interactive enables the hover parts.
        /// </summary>
        public void RenderGraph(Graphics gdev, Rectangle crect, bool interactive)
        {
            //Declare new brushes that need disposing
            List<Brush> disposeList = new List<Brush>();

            int width = crect.Width;
            int height = crect.Height;

            int PSIoffset = isOldScale ? 0 : 40;

            DateTime startGraphingProcess = DateTime.Now;

            // Created on first use at the size of crect; later size changes are handled by
            // DatalogGraph_Resize, which replaces the bitmap only once it exists.
            if (BackBuffer == null)
            {
                BackBuffer = new Bitmap(crect.Width, crect.Height);
                bGFX = Graphics.FromImage(BackBuffer);
            }
            // Clears the bitmap with the background colour so nothing from the previous frame
            // remains.
            bGFX.FillRectangle(brsBG, 0, 0, width - 1, height - 1);

            Pen pSingle;
            // Scratch state shared by all passes: xLast, yLast1 and yLast2 hold the previous
            // point, lnPtr is the next free slot in ln1, prevYLast1 is the current run number, and
            // ySeg is the next free slot in rectangles or region, or the read position while
            // drawing ln1.
            int xLast = 0;
            int yLast1 = 0;
            int yLast2 = 0;
            int prevYLast1 = 0;
            int lnPtr = 0;
            int ySeg = 0;

            if (tWEnd != 0 && tWDiff != 0)
            {
                // Splits the window into slices of 900 time units and derives pixels per slice.
                // Example: a window of 86400 units is 96 slices, and at 960 pixels wide that is 10
                // pixels each. A window under 900 units gives 0 slices, so the whole width counts
                // as one slice; the result is at least 1.
                int timePeriodWidth = (int)(tWEnd - tWBegin) / 900;

                if (timePeriodWidth == 0)
                    this.timePeriodWidth = Math.Max(1, width);
                else
                    this.timePeriodWidth = Math.Max(1, width / timePeriodWidth);
                // Both lifts come from this slice width, so zooming out lightens dots and fills
                // and, once a lift reaches 230, hides them.
                alphaConstant4MinMaxFill = getAlpha4MinMaxFill(this.timePeriodWidth);
                alphaConstant4Pts = getAlphaConstant4Pts(this.timePeriodWidth);

                // Hover band pass, run before the series so they draw over it: for each eligible
                // series, finds the x of the hovered sample and of the sample before it and, on
                // the non-PPC path, fills the strip between them over the full height.
                if (mouseOver)
                {
                    if (interactive)
                    {
                        for (int ii = 0; ii < lines.Count; ii++)
                        {
                            DLLine theLine = lines[ii];

                            // Eligibility shared with the labels: data present, hover left on by
                            // the last move, not a limit or power series, and a hover index above
                            // 0.
                            if (theLine.sensorData != null &&
                                theLine.sensorData.Length != 0 &&
                                theLine.isWHMOverOn &&
                                theLine.displayFlags != DataDisplay.powerRegions &&
                                theLine.displayFlags != DataDisplay.tempLimit &&
                                theLine.displayFlags != DataDisplay.presLimit_Hi &&
                                theLine.displayFlags != DataDisplay.presLimit_Cold &&
                                theLine.whMOverIdx > 0)
                            {
                                Brush bPoint = new SolidBrush(Color.FromArgb(255, 255, 255));
                                Brush bPoint2 = new SolidBrush(Color.FromArgb(Math.Min(theLine.lineColor.R + 130, 255), Math.Min(theLine.lineColor.G + 130, 255), Math.Min(theLine.lineColor.B + 130, 255)));
                                disposeList.Add(bPoint); disposeList.Add(bPoint2);

                                // Time maps to x as (Time - tWBegin) * width / tWDiff in long
                                // arithmetic, so samples before the window give negative x and the
                                // product does not overflow int. Example: tWBegin 1000, tWDiff
                                // 3600, width 720 and Time 1900 give 900 * 720 / 3600 = 180.
                                xLast = (int)((((long)theLine.sensorData[theLine.whMOverIdx].Time - tWBegin) * width) / tWDiff);
                                for (uint jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                                {
                                    int curX = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);

                                    // The hovered sample counts only if it continues a logging run
                                    // (Resume) or the series is motion or diagnostic data. When
                                    // reached, xLast still holds the previous sample's x, which
                                    // becomes the band's left edge.
                                    if (jj == theLine.whMOverIdx && (jj > 0 && theLine.sensorData[jj].Resume || theLine.sensorData.GetType() == typeof(MotionDataSource[]) || theLine.sensorData.GetType() == typeof(SensorDiagnosticSource[])))
                                    {
                                        //Mouseover
                                        if (!isPPC && curX > xLast && theLine.sensorData[jj].Resume)
                                        {
                                            bGFX.FillRectangle(bMouseover, xLast, 0, curX - xLast, crect.Height);
                                        }
                                        break;
                                    }

                                    xLast = curX;
                                }
                            }
                        }
                    }
                }

                // presHiAlert and presLoAlert are reused later as the previous and current alert
                // state of a polyline; pWAlert tracks whether the alert of the current band
                // stretch is switched on.
                bool presHiAlert = false;
                bool presLoAlert = false;
                bool pWAlert = false;
                areAlertsShown = false;

                // Limit pass: draws alert-threshold bands. The high-pressure and temperature
                // limits shade from the top of the graph down to the limit, the low-pressure limit
                // from the limit down to the bottom, and the cold limit is a polygon from the
                // bottom up to the limit. Stretches with the matching alert switched on use the
                // line colour, others light gray.
                for (int ii = 0; ii < lines.Count; ii++)
                {
                    DLLine theLine = lines[ii];

                    // Power regions have their own pass, and an empty series has nothing to map.
                    if (theLine.displayFlags == DataDisplay.powerRegions || theLine.sensorData.Length == 0) continue;

                    // Brushes for this series' bands, registered for disposal after the final
                    // copy.
                    SolidBrush sBrush = new SolidBrush(theLine.lineColor);
                    SolidBrush sBrush2 = new SolidBrush(Color.FromArgb((int)theLine.lineColor.R, (int)theLine.lineColor.G, (int)theLine.lineColor.B));
                    disposeList.Add(sBrush);
                    disposeList.Add(sBrush2);

                    xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);
                    // Leaves 6 pixels below the lowest value. y = bottomEdge - value * bottomEdge
                    // / graphLnHeight + zeroYOffset, so graphLnHeight is the value that reaches
                    // the top. Example: height 306, value 135, graphLnHeight 270 give 300 - 135 *
                    // 300 / 270 = 300 - 150 = 150.
                    int bottomEdge = crect.Height - 6;
                    int zeroYOffset = 0;
                    int graphLnHeight;
                    // Pressure scale for the pressure bands; the temperature band uses the scale
                    // chosen after the pressure bands.
                    if (isPPC)
                    {
                        graphLnHeight = iskPa ? 270 : 267;
                    }
                    else
                    {
                        graphLnHeight = 267;
                    }

                    int x = 0, y = 0;

                    // High-pressure limit: for each stretch of connected samples, rectangles reach
                    // from y = 0 down to the limit. A new rectangle opens where a run restarts or
                    // the limit steps, and a batch is drawn when the alert on/off state changes,
                    // when the array is nearly full, and at the end.
                    if (theLine.displayFlags == DataDisplay.presLimit_Hi)
                    {
                        SensorDataSource[] theData;
                        // A band needs at least two samples.
                        if (theLine.sensorData.Length < 2) continue;

                        theData = (SensorDataSource[])theLine.sensorData;

                        // The band starts in the switched-on state, and areAlertsShown now lets
                        // the line pass paint alert runs red.
                        presHiAlert = true;
                        pWAlert = presHiAlert;
                        areAlertsShown = true;
                        xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);
                        // Starting height from the limit at the first window sample.
                        yLast1 = bottomEdge - theData[theLine.whBeginIdx].MaxPressureLimit * bottomEdge / graphLnHeight + zeroYOffset;
                        for (uint jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                        {
                            x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);
                            y = bottomEdge - theData[jj].MaxPressureLimit * bottomEdge / graphLnHeight + zeroYOffset;

                            // A run start (Resume false) or the first window sample opens a
                            // rectangle at this x from the top.
                            if (!theLine.sensorData[jj].Resume || jj == theLine.whBeginIdx)
                            {
                                //deposit to rect
                                if (ySeg < 0)
                                {
                                    rectangles[ySeg].Width = (x - rectangles[ySeg].X);
                                    rectangles[ySeg].Height = yLast1;

                                    ySeg++;
                                }

                                // The open rectangle always starts at the top edge; its height is
                                // the limit's y.
                                rectangles[ySeg].X = x;
                                rectangles[ySeg].Y = 0;
                            }
                            // Inside a run: at the run's last sample the rectangle closes at the
                            // current limit height. When the limit changes mid-run it closes at
                            // the old height with one extra pixel of width so neighbouring
                            // rectangles meet, and a new one opens at this x.
                            if (theLine.sensorData[jj].Resume)
                            {
                                if (jj == theLine.whEndIdx || !theLine.sensorData[jj + 1].Resume)
                                {
                                    rectangles[ySeg].Height = y;
                                    rectangles[ySeg].Width = Math.Max(0, x - rectangles[ySeg].X);

                                    ySeg++;
                                }
                                else if (y != yLast1)
                                {
                                    rectangles[ySeg].Height = yLast1;
                                    rectangles[ySeg].Width = (x - rectangles[ySeg].X) + 1;

                                    ySeg++;
                                    rectangles[ySeg].X = x;
                                    rectangles[ySeg].Y = 0;
                                }
                            }

                            // An on/off change of the pressure alert closes the open rectangle,
                            // pads the rest of the batch with empty rectangles placed after the
                            // last one, and draws the batch. pWAlert already holds the new state
                            // when the brush is chosen, so the inverted choice paints the batch in
                            // the colour of the state it was collected under.
                            if (areAlertsShown && theData[jj].PressureAlertEnabled != pWAlert && jj < theLine.whEndIdx)
                            {
                                if (theLine.sensorData[jj + 1].Resume)
                                {
                                    rectangles[ySeg].Width = (x - rectangles[ySeg].X);
                                    rectangles[ySeg].Height = yLast1;
                                    ySeg++;
                                }
                                // Net effect of both branches: pWAlert takes the sample's
                                // PressureAlertEnabled value.
                                if (!theData[jj].PressureAlertEnabled && pWAlert != false) pWAlert = false;
                                else if (theData[jj].PressureAlertEnabled && pWAlert != true) pWAlert = true;

                                // X for the padding entries: the right edge of the last stored
                                // rectangle, or 0 when the batch is empty.
                                int rectBegin = (ySeg > 0) ? rectangles[ySeg - 1].X + rectangles[ySeg - 1].Width : 0; 

                                //fill in the rest with 0
                                for (; ySeg < rectangles.Length; ySeg++)
                                {
                                    rectangles[ySeg] = Rectangle.Empty;
                                    rectangles[ySeg].X = rectBegin;
                                }
                                for(int irect = 0; irect < rectangles.Length; irect++)
                                    bGFX.FillRectangle(pWAlert ? brsNoAlertEnabled : sBrush, rectangles[irect]);

                                // The next batch begins with a rectangle opening at this x in the
                                // new state.
                                ySeg = 0;
                                rectangles[ySeg].X = x;
                                rectangles[ySeg].Y = 0;
                            }

                            //flush to screen
                            if (ySeg == rectangles.Length - 1)
                            {
                                rectangles[ySeg].Height = yLast1;
                                rectangles[ySeg].Width = Math.Max(0, x - Math.Max(rectangles[ySeg].X, 0));
                                ySeg++;

                                // pWAlert is the state this batch was collected under, so
                                // switched-on stretches get the line colour and others gray.
                                for(int irect = 0; irect < rectangles.Length; irect++)
                                    bGFX.FillRectangle(pWAlert ? sBrush : brsNoAlertEnabled, rectangles[irect]);

                                ySeg = 0;
                            }

                            xLast = x;
                            yLast1 = y;
                        }
                        // After the last sample, leftover rectangles are padded and drawn in the
                        // colour of the final state.
                        if (ySeg > 0)
                        {
                            int rectBegin = (ySeg > 0) ? rectangles[ySeg - 1].X : 0;

                            //fill in the rest with 0
                            for (; ySeg < rectangles.Length; ySeg++)
                            {
                                rectangles[ySeg] = Rectangle.Empty;
                                rectangles[ySeg].X = rectBegin;
                            }
                            for(int irect = 0; irect < rectangles.Length; irect++)
                                bGFX.FillRectangle(pWAlert ? sBrush : brsNoAlertEnabled, rectangles[irect]);
                                
                            ySeg = 0;
                        }
                    }

                    // Low-pressure limit: mirror of the high limit using MinPressureLimit;
                    // rectangles start at the limit line and reach the bottom of the control
                    // (height - y), shading the area below the limit.
                    if (theLine.displayFlags == DataDisplay.presLimit_Lo)
                    {
                        SensorDataSource[] theData;
                        if (theLine.sensorData.Length < 2) continue;

                        theData = (SensorDataSource[])theLine.sensorData;

                        presHiAlert = true;
                        pWAlert = presHiAlert;
                        areAlertsShown = true;
                        xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);
                        yLast1 = bottomEdge - theData[theLine.whBeginIdx].MinPressureLimit * bottomEdge / graphLnHeight + zeroYOffset;
                        for (uint jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                        {
                            x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);
                            // Same y mapping as the high limit, applied to the minimum pressure
                            // limit.
                            y = bottomEdge - theData[jj].MinPressureLimit * bottomEdge / graphLnHeight + zeroYOffset;

                            if (!theLine.sensorData[jj].Resume || jj == theLine.whBeginIdx)
                            {
                                //deposit to rect
                                if (ySeg < 0)
                                {
                                    rectangles[ySeg].Width = (x - rectangles[ySeg].X);
                                    rectangles[ySeg].Height = height - yLast1;

                                    ySeg++;
                                }
                                
                                rectangles[ySeg].X = x;
                                rectangles[ySeg].Y = yLast1;
                            }
                            if (theLine.sensorData[jj].Resume)
                            {
                                if (jj == theLine.whEndIdx || !theLine.sensorData[jj + 1].Resume)
                                {
                                    // The height runs from the limit down to the control's bottom
                                    // edge.
                                    rectangles[ySeg].Height = height - y;
                                    rectangles[ySeg].Width = Math.Max(0, x - rectangles[ySeg].X);

                                    ySeg++;
                                }
                                else if (y != yLast1)
                                {
                                    rectangles[ySeg].Height = height - yLast1;
                                    rectangles[ySeg].Width = (x - rectangles[ySeg].X) + 1;

                                    ySeg++;
                                    rectangles[ySeg].X = x;
                                    rectangles[ySeg].Y = yLast1;
                                }
                            }

                            if (areAlertsShown && theData[jj].PressureAlertEnabled != pWAlert && jj < theLine.whEndIdx)
                            {
                                if (theLine.sensorData[jj + 1].Resume)
                                {
                                    rectangles[ySeg].Width = (x - rectangles[ySeg].X);
                                    rectangles[ySeg].Height = height - yLast1;
                                    ySeg++;
                                }
                                if (!theData[jj].PressureAlertEnabled && pWAlert != false) pWAlert = false;
                                else if (theData[jj].PressureAlertEnabled && pWAlert != true) pWAlert = true;

                                int rectBegin = (ySeg > 0) ? rectangles[ySeg - 1].X + rectangles[ySeg - 1].Width : 0;

                                //fill in the rest with 0
                                for (; ySeg < rectangles.Length; ySeg++)
                                {
                                    rectangles[ySeg] = Rectangle.Empty;
                                    rectangles[ySeg].X = rectBegin;
                                }
                                for(int irect = 0; irect < rectangles.Length; irect++)
                                    bGFX.FillRectangle(pWAlert ? brsNoAlertEnabled : sBrush, rectangles[irect]);

                                ySeg = 0;
                                rectangles[ySeg].X = x;
                                rectangles[ySeg].Y = y;
                            }

                            //flush to screen
                            if (ySeg == rectangles.Length - 1)
                            {
                                rectangles[ySeg].Height = height - yLast1;
                                rectangles[ySeg].Width = Math.Max(0, x - Math.Max(rectangles[ySeg].X, 0));
                                ySeg++;

                                for(int irect = 0; irect < rectangles.Length; irect++)
                                    bGFX.FillRectangle(pWAlert ? sBrush : brsNoAlertEnabled, rectangles[irect]);

                                ySeg = 0;
                            }

                            xLast = x;
                            yLast1 = y;
                        }
                        if (ySeg > 0)
                        {
                            int rectBegin = (ySeg > 0) ? rectangles[ySeg - 1].X : 0;

                            //fill in the rest with 0
                            for (; ySeg < rectangles.Length; ySeg++)
                            {
                                rectangles[ySeg] = Rectangle.Empty;
                                rectangles[ySeg].X = rectBegin;
                            }
                            for(int irect = 0; irect < rectangles.Length; irect++)
                                bGFX.FillRectangle(pWAlert ? sBrush : brsNoAlertEnabled, rectangles[irect]);
                                
                            ySeg = 0;
                        }
                    }

                    // Cold-pressure limit, drawn as filled polygons: each sample's limit is
                    // ColdPressureLimit when that sample uses cold alerts, otherwise
                    // MinPressureLimit. A polygon starts at the bottom edge, follows the limit
                    // with vertical steps, and returns to the bottom at each run end.
                    if (theLine.displayFlags == DataDisplay.presLimit_Cold)
                    {
                        SensorDataSource[] theData = (SensorDataSource[])theLine.sensorData;

                        // Limit of the first window sample, chosen by its own cold-alert setting.
                        int prevPres = (int)(theData[theLine.whBeginIdx].UseColdPressureAlerts ? theData[theLine.whBeginIdx].ColdPressureLimit : theData[theLine.whBeginIdx].MinPressureLimit);
                        areAlertsShown = true;
                        pWAlert = true;
                        int lastStepY = 0;
                        ySeg = 0;
                        xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);
                        // Starting height on the pressure scale, with the first vertex at the
                        // bottom edge.
                        yLast1 = bottomEdge - prevPres * bottomEdge / graphLnHeight + zeroYOffset;
                        region[ySeg].X = xLast;
                        region[ySeg].Y = crect.Height;

                        for (uint jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                        {
                            x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);
                            prevPres = (int)(theData[jj].UseColdPressureAlerts ? theData[jj].ColdPressureLimit : theData[jj].MinPressureLimit);
                            y = bottomEdge - prevPres * bottomEdge / graphLnHeight + zeroYOffset;

                            // At most seven vertices are added per sample (two to open a run, two
                            // for a step, two to close a run, one on an alert change), so with
                            // more than Length - 7 in use the batch is padded and drawn first.
                            // Padding repeats this x at the limit, or at the bottom outside a run,
                            // and the last vertex drops to the bottom so the shape closes along
                            // the edge.
                            if (ySeg > region.Length - 7)
                            {
                                for (; ySeg < region.Length; ySeg++)
                                {
                                    if (!theLine.sensorData[jj].Resume)
                                    {
                                        region[ySeg].X = x;
                                        region[ySeg].Y = crect.Height;
                                    }
                                    else
                                    {
                                        region[ySeg].X = x;
                                        region[ySeg].Y = y;
                                    }
                                }
                                region[ySeg - 1].Y = crect.Height;

                                bGFX.FillPolygon(pWAlert ? sBrush : brsNoAlertEnabled, region);

                                ySeg = 0;
                            }

                            // Run start: an opening vertex at the bottom edge and one at the limit
                            // for this x.
                            if (ySeg == 0 || !theLine.sensorData[jj].Resume)
                            {
                                //begin new polygon
                                region[ySeg].X = x;
                                region[ySeg].Y = crect.Height;
                                ySeg++;
                                region[ySeg].X = x;
                                region[ySeg].Y = y;
                                ySeg++;
                                lastStepY = y;
                            }

                            // A limit change of more than 1 pixel inside a run adds a vertical
                            // step from the old height to the new. The step sits at the previous x
                            // when the previous sample's limit differs from this sample's
                            // MinPressureLimit, otherwise at this x.
                            if (Math.Abs(lastStepY - y) > 1 && theLine.sensorData[jj].Resume)
                            {
                                //create line gap
                                prevPres = (int)(theData[jj - 1].UseColdPressureAlerts ? theData[jj - 1].ColdPressureLimit : theData[jj - 1].MinPressureLimit);
                                if (jj > 0 && prevPres != theData[jj].MinPressureLimit)
                                {
                                    region[ySeg].X = Math.Max(0, xLast);
                                    region[ySeg + 1].X = Math.Max(0, xLast);
                                }
                                else
                                {
                                    region[ySeg].X = Math.Max(0, x);
                                    region[ySeg + 1].X = Math.Max(0, x);
                                }
                                region[ySeg].Y = yLast1;
                                region[ySeg + 1].Y = y;
                                ySeg += 2;
                                lastStepY = y;
                            }

                            // Run end (last window sample, or the next sample starts a new run):
                            // down to the bottom edge at this x so the polygon closes.
                            if (jj == theLine.whEndIdx || !theLine.sensorData[jj + 1].Resume)
                            {
                                region[ySeg].X = x;
                                region[ySeg].Y = y;
                                ySeg++;
                                region[ySeg].X = x;
                                region[ySeg].Y = crect.Height;
                                ySeg++;
                            }
                            // Alert on/off change: close at this x, pad with bottom-edge vertices,
                            // fill in the colour of the state just ended, and if the run continues
                            // reopen a polygon at this x for the new state.
                            if (theData[jj].PressureAlertEnabled != pWAlert && jj < theLine.whEndIdx)
                            {

                                region[ySeg].X = x;
                                region[ySeg].Y = y;
                                ySeg++;

                                for (; ySeg < region.Length; ySeg++)
                                {
                                    region[ySeg].X = x;
                                    region[ySeg].Y = crect.Height;
                                }
                                ySeg = 0;

                                bGFX.FillPolygon(pWAlert ? sBrush : brsNoAlertEnabled, region);
                                if (theLine.sensorData[jj + 1].Resume)
                                {
                                    region[ySeg].X = x;
                                    region[ySeg].Y = crect.Height;
                                    ySeg++;
                                    region[ySeg].X = x;
                                    region[ySeg].Y = y;
                                    ySeg++;
                                }

                                // The new state takes effect for the vertices that follow.
                                pWAlert = theData[jj].PressureAlertEnabled;
                            }
                            xLast = x;
                            yLast1 = y;
                        }
                        // Final batch: pads with the last point, drops the last vertex to the
                        // bottom edge, and fills.
                        if (ySeg > 0)
                        {
                            //flush to screen
                            for (; ySeg < region.Length; ySeg++)
                            {
                                region[ySeg].X = x;
                                region[ySeg].Y = y;
                            }
                            region[region.Length - 1].Y = crect.Height;
                            bGFX.FillPolygon(pWAlert ? sBrush : brsNoAlertEnabled, region);
                            ySeg = 0;
                        }
                    }

                    // Temperature scale for the temperature band: on the PPC path Celsius adds a
                    // 6-pixel offset with height 292, otherwise 320; off the PPC path 305 or 314.
                    if (isPPC)
                    {
                        if (isC)
                        {
                            zeroYOffset = 6;
                            graphLnHeight = 292;
                        }
                        else
                        {
                            graphLnHeight = 320;
                        }
                    }
                    else
                    {
                        graphLnHeight = isC ? 305 : 314;
                    }

                    // Temperature limit: the rectangle scheme of the high-pressure limit applied
                    // to MaxTemperatureLimit and the temperature alert setting.
                    if (theLine.displayFlags == DataDisplay.tempLimit)
                    {
                        SensorDataSource[] theData;
                        if (theLine.sensorData.Length < 2) continue;

                        theData = (SensorDataSource[])theLine.sensorData;

                        pWAlert = true;
                        areAlertsShown = true;
                        xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);
                        // Starting height from the temperature limit of the first window sample.
                        yLast1 = bottomEdge - theData[theLine.whBeginIdx].MaxTemperatureLimit * bottomEdge / graphLnHeight + zeroYOffset;
                        for (uint jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                        {
                            x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);
                            y = bottomEdge - theData[jj].MaxTemperatureLimit * bottomEdge / graphLnHeight + zeroYOffset;

                            if (!theLine.sensorData[jj].Resume || jj == theLine.whBeginIdx)
                            {
                                //deposit to rect
                                if (ySeg < 0)
                                {
                                    rectangles[ySeg].Width = (xLast - rectangles[ySeg].X);
                                    rectangles[ySeg].Height = yLast1;

                                    ySeg++;
                                }

                                rectangles[ySeg].X = x;
                                rectangles[ySeg].Y = 0;
                            }
                            if (theLine.sensorData[jj].Resume)
                            {
                                if (jj == theLine.whEndIdx || !theLine.sensorData[jj + 1].Resume)
                                {
                                    rectangles[ySeg].Height = y;
                                    rectangles[ySeg].Width = Math.Max(0, x - rectangles[ySeg].X);

                                    ySeg++;
                                }
                                else if (y != yLast1)
                                {
                                    rectangles[ySeg].Height = yLast1;
                                    rectangles[ySeg].Width = (x - rectangles[ySeg].X) + 1;

                                    ySeg++;
                                    rectangles[ySeg].X = x;
                                    rectangles[ySeg].Y = 0;
                                }
                            }

                            // On/off change of the temperature alert; pWAlert takes the sample's
                            // TemperatureAlertEnabled value and the batch is drawn in the colour
                            // of the state just ended.
                            if (areAlertsShown && theData[jj].TemperatureAlertEnabled != pWAlert && jj < theLine.whEndIdx)
                            {
                                if (theLine.sensorData[jj + 1].Resume)
                                {
                                    rectangles[ySeg].Width = (x - rectangles[ySeg].X);
                                    rectangles[ySeg].Height = yLast1;
                                    ySeg++;
                                }
                                if (!theData[jj].TemperatureAlertEnabled && pWAlert != false) pWAlert = false;
                                else if (theData[jj].TemperatureAlertEnabled && pWAlert != true) pWAlert = true;

                                int rectBegin = (ySeg > 0) ? rectangles[ySeg - 1].X + rectangles[ySeg - 1].Width : 0;

                                //fill in the rest with 0
                                for (; ySeg < rectangles.Length; ySeg++)
                                {
                                    rectangles[ySeg] = Rectangle.Empty;
                                    rectangles[ySeg].X = rectBegin;
                                }
                                for (int irect = 0; irect < rectangles.Length; irect++)
                                    bGFX.FillRectangle(pWAlert ? brsNoAlertEnabled : sBrush, rectangles[irect]);

                                ySeg = 0;
                                rectangles[ySeg].X = x;
                                rectangles[ySeg].Y = 0;
                            }

                            //flush to screen
                            if (ySeg == rectangles.Length - 1)
                            {
                                rectangles[ySeg].Height = yLast1;
                                rectangles[ySeg].Width = Math.Max(0, x - Math.Max(rectangles[ySeg].X, 0));
                                ySeg++;

                                for (int irect = 0; irect < rectangles.Length; irect++)
                                    bGFX.FillRectangle(pWAlert ? sBrush : brsNoAlertEnabled, rectangles[irect]);

                                ySeg = 0;
                            }

                            xLast = x;
                            yLast1 = y;
                        }
                        if (ySeg > 0)
                        {
                            int rectBegin = (ySeg > 0) ? rectangles[ySeg - 1].X : 0;

                            //fill in the rest with 0
                            for (; ySeg < rectangles.Length; ySeg++)
                            {
                                rectangles[ySeg] = Rectangle.Empty;
                                rectangles[ySeg].X = rectBegin;
                            }
                            for (int irect = 0; irect < rectangles.Length; irect++)
                                bGFX.FillRectangle(pWAlert ? sBrush : brsNoAlertEnabled, rectangles[irect]);

                            ySeg = 0;
                        }
                    }
                    // Resets the batch position so the next series starts with an empty batch.
                    ySeg = 0;
                }

                // Line pass: draws each series as polylines with optional sample dots. Points go
                // into ln1 grouped into runs; a new run begins where logging restarted (Resume
                // false) or where the alert state changes, and repeated pixels inside a run are
                // dropped. Runs are drawn when the series ends or ln1 fills, red for alert runs
                // and in the line colour otherwise.
                for (int ii = 0; ii < lines.Count; ii++)
                {
                    DLLine theLine = lines[ii];

                    if (theLine.displayFlags == DataDisplay.powerRegions || theLine.sensorData.Length == 0) continue;

                    // Line pen, 1.5 wide or 2.5 when rConst is 2; its colour is switched per run
                    // while drawing.
                    pSingle = new Pen(theLine.lineColor, 1.5F);
                    if (rConst == 2)
                        pSingle = new Pen(theLine.lineColor, 2.5F);
                    // Dot pen, 3 wide, with each channel of the line colour raised by
                    // alphaConstant4Pts and capped at 255. Example: a lift of 35 turns (200, 0,
                    // 100) into (235, 35, 135).
                    Pen pSinglePts = new Pen(Color.FromArgb(Math.Min(theLine.lineColor.R + alphaConstant4Pts, 255), Math.Min(theLine.lineColor.G + alphaConstant4Pts, 255), Math.Min(theLine.lineColor.B + alphaConstant4Pts, 255)), 3);

                    xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);
                    // Temperature scale for the line pass; off the PPC path it uses 300 or 310,
                    // close to but not the same as the band pass's 305 or 314.
                    int zeroYOffset = 3;
                    int bottomEdge = crect.Height - 6;
                    int graphLnHeight;
                    if (isPPC)
                    {
                        if (isC)
                        {
                            zeroYOffset = 6;
                            graphLnHeight = 292;
                        }
                        else
                        {
                            graphLnHeight = 320;
                        }
                    }
                    else
                    {
                        graphLnHeight = isC ? 300 : 310;
                    }

                    uint jj;
                    int i;
                    int x = 0;
                    int intIdx;

                    // Maximum temperature line. Only samples flagged Internal are plotted, and the
                    // buffer starts at the first such sample. A run is red when the sample's
                    // MaxTemperatureAlert is set and both isClassicView and areAlertsShown are
                    // true.
                    if (theLine.displayFlags == DataDisplay.tempMax)
                    {
                        BelmeLor.DataLogCore.SensorDataSource[] theData = (BelmeLor.DataLogCore.SensorDataSource[])theLine.sensorData;
                        int y1 = 0;

                        // Resets the run buffer: no points, run 0 with zero points.
                        presHiAlert = false;
                        lnPtr = 0;
                        prevYLast1 = 0;
                        ln1Segs[prevYLast1] = 0;

                        for (jj = (theLine.whBeginIdx); jj <= theLine.whEndIdx; jj++)
                        {
                            if (theData[jj].Internal)
                            {
                                if (lnPtr == 0)
                                {
                                    // The first buffered point is taken from the sample at
                                    // whBeginIdx, so the line begins at the window's first index
                                    // even when the first Internal sample comes later.
                                    xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);
                                    yLast1 = bottomEdge - theData[theLine.whBeginIdx].MaxTemperature * bottomEdge / graphLnHeight + zeroYOffset;
                                    // Alert state of that first point; it also picks the dot
                                    // colour.
                                    presHiAlert = theData[theLine.whBeginIdx].MaxTemperatureAlert && isClassicView && areAlertsShown;
                                    Ln1InAlert[prevYLast1] = presHiAlert && isClassicView && areAlertsShown;
                                    if (presHiAlert)
                                    {
                                        // Alert dots are pure red lifted by the same amount: (255,
                                        // lift, lift).
                                        pSinglePts.Color = Color.FromArgb(Math.Min(255 + alphaConstant4Pts, 255), Math.Min(0 + alphaConstant4Pts, 255), Math.Min(0 + alphaConstant4Pts, 255));
                                    }
                                    else
                                    {
                                        pSinglePts.Color = Color.FromArgb(Math.Min(theLine.lineColor.R + alphaConstant4Pts, 255), Math.Min(theLine.lineColor.G + alphaConstant4Pts, 255), Math.Min(theLine.lineColor.B + alphaConstant4Pts, 255));
                                    }

                                    ln1[lnPtr].X = xLast;
                                    ln1[lnPtr].Y = yLast1;
                                    ln1Segs[prevYLast1]++;
                                    lnPtr++;
                                }
                                // Current Internal sample mapped to x and to y on the temperature
                                // scale.
                                x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);
                                y1 = bottomEdge - theData[jj].MaxTemperature * bottomEdge / graphLnHeight + zeroYOffset;
                                presLoAlert = theData[jj].MaxTemperatureAlert && isClassicView && areAlertsShown;

                                // Alert state changed: the current run is closed with its old flag
                                // and a new run starts. If logging continued, the new run begins
                                // with the previous point so the red and normal parts join; the
                                // length check leaves room for both points.
                                if (presLoAlert != presHiAlert)
                                {
                                    Ln1InAlert[prevYLast1] = presHiAlert;
                                    prevYLast1++;
                                    ln1Segs[prevYLast1] = 0;

                                    if (theLine.sensorData[jj].Resume)
                                    {
                                        if (lnPtr < ln1.Length - 1)
                                        {
                                            ln1[lnPtr].X = xLast;
                                            ln1[lnPtr].Y = yLast1;
                                            lnPtr++;
                                            ln1Segs[prevYLast1]++;
                                        }

                                        ln1[lnPtr].X = x;
                                        ln1[lnPtr].Y = y1;

                                        lnPtr++;
                                        ln1Segs[prevYLast1]++;
                                    }

                                    // The new run takes the new alert flag, and presHiAlert
                                    // remembers it for the next comparison.
                                    Ln1InAlert[prevYLast1] = presLoAlert;
                                    presHiAlert = presLoAlert;

                                    if (presLoAlert)
                                    {
                                        pSinglePts.Color = Color.FromArgb(Math.Min(255 + alphaConstant4Pts, 255), Math.Min(0 + alphaConstant4Pts, 255), Math.Min(0 + alphaConstant4Pts, 255));
                                    }
                                    else
                                    {
                                        pSinglePts.Color = Color.FromArgb(Math.Min(theLine.lineColor.R + alphaConstant4Pts, 255), Math.Min(theLine.lineColor.G + alphaConstant4Pts, 255), Math.Min(theLine.lineColor.B + alphaConstant4Pts, 255));
                                    }
                                }
                                else if (!theLine.sensorData[jj].Resume)
                                {
                                    // Logging restarted: a new run starts at this point, leaving a
                                    // gap after the previous run.
                                    prevYLast1++;
                                    ln1Segs[prevYLast1] = 0;
                                    Ln1InAlert[prevYLast1] = presLoAlert;

                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;
                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                }
                                else
                                {
                                    // Same run: a point landing on the previous pixel is skipped,
                                    // which saves buffer space when many samples share one column.
                                    if (xLast != x || yLast1 != y1)
                                    {
                                        ln1[lnPtr].X = x;
                                        ln1[lnPtr].Y = y1;
                                        lnPtr++;
                                        ln1Segs[prevYLast1]++;
                                    }
                                }

                                // A dot 2 pixels tall at each plotted sample, drawn only while the
                                // lift is under 230, that is for slices of 4 pixels or more.
                                if (alphaConstant4Pts < 230) bGFX.DrawLine(pSinglePts, x, y1 - 1, x, y1 + 1);

                                xLast = x;
                                yLast1 = y1;
                            }

                            #region drawlines
                            // Draws the buffered runs at the series end, or when ln1 is full.
                            // prevYLast1 becomes the run count; ySeg walks ln1, drawing ln1Segs[k]
                            // - 1 segments per run and then stepping to the next run's first
                            // point, and zero-length segments are skipped. Example: runs of 3 and
                            // 2 points draw segments 0–1, 1–2 and 3–4.
                            if ((jj == theLine.whEndIdx && lnPtr > 0) || lnPtr == ln1.Length)
                            {
                                prevYLast1++;
                                ySeg = 0;

                                for (intIdx = 0; intIdx < prevYLast1; intIdx++)
                                {
                                    // Each run's colour is set once before its segments are drawn.
                                    pSingle.Color = (Ln1InAlert[intIdx]) ? Color.Red : theLine.lineColor;

                                    for (i = 0; i < ln1Segs[intIdx] - 1; i++)
                                    {
                                        if (ln1[ySeg].X != ln1[ySeg + 1].X || ln1[ySeg].Y != ln1[ySeg + 1].Y)
                                            bGFX.DrawLine(pSingle, ln1[ySeg].X, ln1[ySeg].Y, ln1[ySeg + 1].X, ln1[ySeg + 1].Y);

                                        ySeg++;
                                    }
                                    ySeg++;
                                }
                                prevYLast1 = 0;
                                ln1Segs[prevYLast1] = 0;

                                // A full buffer restarts with the current point as run 0, so the
                                // next segment continues where the drawn part ended.
                                if (lnPtr == ln1.Length)
                                {
                                    lnPtr = 0;
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;

                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                    Ln1InAlert[prevYLast1] = presLoAlert && isClassicView && areAlertsShown;
                                }
                            }
                            #endregion
                        }
                    }

                    #region presMax
                    // Pressure scale for the pressure lines: bottomEdge sits 3 pixels above the
                    // control's bottom and no offset is added.
                    zeroYOffset = 0;
                    bottomEdge = crect.Height - 3;
                    if (isPPC)
                    {
                        graphLnHeight = iskPa ? 270 : 267;
                    }
                    else
                    {
                        graphLnHeight = 267;
                    }

                    // Min-max fill: shades the band between min and max pressure with quads
                    // joining each sample to the previous one, in the line colour lifted by
                    // alphaConstant4MinMaxFill. Drawn only while that lift is under 230, that is
                    // for slices of at least 4 pixels.
                    if (alphaConstant4MinMaxFill < 230 && theLine.displayFlags == DataDisplay.presMinMax)
                    {
                        // Default fill brush; in classic view a separate brush replaces it for
                        // each quad.
                        SolidBrush sBrush2 = new SolidBrush(Color.FromArgb(Math.Min(theLine.lineColor.R + alphaConstant4MinMaxFill, 255), Math.Min(theLine.lineColor.G + alphaConstant4MinMaxFill, 255), Math.Min(theLine.lineColor.B + alphaConstant4MinMaxFill, 255)));
                        disposeList.Add(sBrush2);

                        // If any temperature series is in the list, alert quads keep the line
                        // colour instead of turning red.
                        bool isTemperatureShown = false;
                        foreach (DLLine tLine in lines)
                        {
                            if (tLine.displayFlags == DataDisplay.tempMax || tLine.displayFlags == DataDisplay.average_Temperature || tLine.displayFlags == DataDisplay.maximum_Temperature || tLine.displayFlags == DataDisplay.minimum_Temperature) isTemperatureShown = true;
                        }

                        BelmeLor.DataLogCore.SensorDataSource[] theData = (BelmeLor.DataLogCore.SensorDataSource[])theLine.sensorData;
                        xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);
                        // Previous max and min y, both taken from the first window sample.
                        yLast1 = bottomEdge - theData[theLine.whBeginIdx].MaxPressure * bottomEdge / graphLnHeight + zeroYOffset;
                        yLast2 = bottomEdge - theData[theLine.whBeginIdx].MinPressure * bottomEdge / graphLnHeight + zeroYOffset;
                        for (jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                        {
                            x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);

                            int y1 = bottomEdge - theData[jj].MaxPressure * bottomEdge / graphLnHeight + zeroYOffset;
                            int y2 = bottomEdge - theData[jj].MinPressure * bottomEdge / graphLnHeight + zeroYOffset;
                            if (theLine.sensorData[jj].Resume)
                            {
                                // Quads are drawn only inside a run, and skipped where both ends
                                // are at most 1 pixel thick, since the min and max lines drawn
                                // next lie on them.
                                if (!(yLast2 - yLast1 <= 1 && y2 - y1 <= 1))
                                {

                                    // In classic view each quad gets a new brush, red-tinted for a
                                    // min or max alert sample when no temperature series is shown,
                                    // and disposes it right after filling.
                                    if (isClassicView)
                                    {

                                        if (theData[jj].MaxPressureAlert || theData[jj].MinPressureAlert)
                                        {
                                            if (!isTemperatureShown)
                                            {
                                                sBrush2 = new SolidBrush(Color.FromArgb(Math.Min(255 + alphaConstant4MinMaxFill, 255), Math.Min(0 + alphaConstant4MinMaxFill, 255), Math.Min(0 + alphaConstant4MinMaxFill, 255)));
                                            }
                                            else
                                            {
                                                sBrush2 = new SolidBrush(Color.FromArgb(Math.Min(theLine.lineColor.R + alphaConstant4MinMaxFill, 255), Math.Min(theLine.lineColor.G + alphaConstant4MinMaxFill, 255), Math.Min(theLine.lineColor.B + alphaConstant4MinMaxFill, 255)));

                                            }
                                        }
                                        else
                                        {
                                            sBrush2 = new SolidBrush(Color.FromArgb(Math.Min(theLine.lineColor.R + alphaConstant4MinMaxFill, 255), Math.Min(theLine.lineColor.G + alphaConstant4MinMaxFill, 255), Math.Min(theLine.lineColor.B + alphaConstant4MinMaxFill, 255)));
                                        }

                                    }

                                    // Corners in order: previous min, previous max, current max,
                                    // current min, which traces the band without crossing itself.
                                    fillPolygon[0].X = xLast;
                                    fillPolygon[0].Y = yLast2;

                                    fillPolygon[1].X = xLast;
                                    fillPolygon[1].Y = yLast1;

                                    fillPolygon[2].X = x;
                                    fillPolygon[2].Y = y1;

                                    fillPolygon[3].X = x;
                                    fillPolygon[3].Y = y2;

                                    bGFX.FillPolygon(sBrush2, fillPolygon);
                                    if (isClassicView) sBrush2.Dispose();
                                }
                            }
                            xLast = x;
                            yLast1 = y1;
                            yLast2 = y2;
                        }
                    }

                    // Maximum pressure line, also drawn for presMinMax. For presMinMax either the
                    // max or the min alert makes a run red, so both edges of the band change
                    // colour together.
                    if (theLine.displayFlags == DataDisplay.presMax || theLine.displayFlags == DataDisplay.presMinMax)
                    {
                        BelmeLor.DataLogCore.SensorDataSource[] theData = (BelmeLor.DataLogCore.SensorDataSource[])theLine.sensorData;
                        xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);
                        yLast1 = bottomEdge - theData[theLine.whBeginIdx].MaxPressure * bottomEdge / graphLnHeight + zeroYOffset;
                        presHiAlert = (theData[theLine.whBeginIdx].MaxPressureAlert || (theLine.displayFlags == DataDisplay.presMinMax && theData[theLine.whBeginIdx].MinPressureAlert)) && isClassicView && areAlertsShown;
                        lnPtr = 0;
                        prevYLast1 = 0;
                        ln1Segs[prevYLast1] = 0;
                        // Run 0 starts with the first sample's alert state.
                        Ln1InAlert[prevYLast1] = presHiAlert;

                        if (presHiAlert)
                        {
                            pSinglePts.Color = Color.FromArgb(Math.Min(255 + alphaConstant4Pts, 255), Math.Min(0 + alphaConstant4Pts, 255), Math.Min(0 + alphaConstant4Pts, 255));
                        }
                        else
                        {
                            pSinglePts.Color = Color.FromArgb(Math.Min(theLine.lineColor.R + alphaConstant4Pts, 255), Math.Min(theLine.lineColor.G + alphaConstant4Pts, 255), Math.Min(theLine.lineColor.B + alphaConstant4Pts, 255));
                        }

                        // The first window sample is buffered before the loop, so the first
                        // segment starts there.
                        ln1[lnPtr].X = xLast;
                        ln1[lnPtr].Y = yLast1;
                        ln1Segs[prevYLast1]++;
                        lnPtr++;

                        for (jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                        {
                            x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);
                            int y1 = bottomEdge - theData[jj].MaxPressure * bottomEdge / graphLnHeight + zeroYOffset;
                            // Alert state of this sample under the same rule as the first one.
                            presLoAlert = (theData[jj].MaxPressureAlert || (theLine.displayFlags == DataDisplay.presMinMax && theData[jj].MinPressureAlert)) && isClassicView && areAlertsShown;

                            if (presLoAlert != presHiAlert)
                            {
                                Ln1InAlert[prevYLast1] = presHiAlert;
                                prevYLast1++;
                                ln1Segs[prevYLast1] = 0;

                                if (theLine.sensorData[jj].Resume)
                                {
                                    if (lnPtr < ln1.Length - 1)
                                    {
                                        ln1[lnPtr].X = xLast;
                                        ln1[lnPtr].Y = yLast1;
                                        lnPtr++;
                                        ln1Segs[prevYLast1]++;
                                    }

                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;

                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                }

                                Ln1InAlert[prevYLast1] = presLoAlert;
                                presHiAlert = presLoAlert;
                                if (presLoAlert)
                                {
                                    pSinglePts.Color = Color.FromArgb(Math.Min(255 + alphaConstant4Pts, 255), Math.Min(0 + alphaConstant4Pts, 255), Math.Min(0 + alphaConstant4Pts, 255));
                                }
                                else
                                {
                                    pSinglePts.Color = Color.FromArgb(Math.Min(theLine.lineColor.R + alphaConstant4Pts, 255), Math.Min(theLine.lineColor.G + alphaConstant4Pts, 255), Math.Min(theLine.lineColor.B + alphaConstant4Pts, 255));
                                }
                            }
                            else if (!theLine.sensorData[jj].Resume)
                            {
                                prevYLast1++;
                                ln1Segs[prevYLast1] = 0;
                                Ln1InAlert[prevYLast1] = presLoAlert;

                                ln1[lnPtr].X = x;
                                ln1[lnPtr].Y = y1;
                                lnPtr++;
                                ln1Segs[prevYLast1]++;
                            }
                            else
                            {
                                if (xLast != x || yLast1 != y1)
                                {
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;
                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                }
                            }

                            if (alphaConstant4Pts < 230) bGFX.DrawLine(pSinglePts, x, y1 - 1, x, y1 + 1);

                            xLast = x;
                            yLast1 = y1;

                            // Draws the buffer at the last window sample or when it is full, by
                            // the same run walk as the temperature line.
                            if (jj == theLine.whEndIdx || lnPtr == ln1.Length)
                            {
                                prevYLast1++;
                                ySeg = 0;

                                for (intIdx = 0; intIdx < prevYLast1; intIdx++)
                                {
                                    pSingle.Color = (Ln1InAlert[intIdx]) ? Color.Red : theLine.lineColor;

                                    for (i = 0; i < ln1Segs[intIdx] - 1; i++)
                                    {
                                        if (ln1[ySeg].X != ln1[ySeg + 1].X || ln1[ySeg].Y != ln1[ySeg + 1].Y)
                                            bGFX.DrawLine(pSingle, ln1[ySeg].X, ln1[ySeg].Y, ln1[ySeg + 1].X, ln1[ySeg + 1].Y);

                                        ySeg++;
                                    }
                                    ySeg++;
                                }
                                prevYLast1 = 0;
                                ln1Segs[prevYLast1] = 0;

                                if (lnPtr == ln1.Length)
                                {
                                    lnPtr = 0;
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;

                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                    Ln1InAlert[prevYLast1] = presLoAlert;
                                }
                            }
                        }
                    }

                    // Minimum pressure line, the mirror of the maximum line: MinPressure values,
                    // with the max alert also counting for presMinMax.
                    if (theLine.displayFlags == DataDisplay.presMin || theLine.displayFlags == DataDisplay.presMinMax)
                    {
                        BelmeLor.DataLogCore.SensorDataSource[] theData = (BelmeLor.DataLogCore.SensorDataSource[])theLine.sensorData;
                        xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);
                        yLast1 = bottomEdge - theData[theLine.whBeginIdx].MinPressure * bottomEdge / graphLnHeight + zeroYOffset;
                        // Alert state of the first sample: min alert, or max alert too for
                        // presMinMax.
                        presHiAlert = (theData[theLine.whBeginIdx].MinPressureAlert || (theLine.displayFlags == DataDisplay.presMinMax && theData[theLine.whBeginIdx].MaxPressureAlert)) && isClassicView && areAlertsShown;
                        lnPtr = 0;
                        prevYLast1 = 0;
                        ln1Segs[prevYLast1] = 0;
                        Ln1InAlert[prevYLast1] = presHiAlert;

                        if (presHiAlert)
                        {
                            pSinglePts.Color = Color.FromArgb(Math.Min(255 + alphaConstant4Pts, 255), Math.Min(0 + alphaConstant4Pts, 255), Math.Min(0 + alphaConstant4Pts, 255));
                        }
                        else
                        {
                            pSinglePts.Color = Color.FromArgb(Math.Min(theLine.lineColor.R + alphaConstant4Pts, 255), Math.Min(theLine.lineColor.G + alphaConstant4Pts, 255), Math.Min(theLine.lineColor.B + alphaConstant4Pts, 255));
                        }

                        ln1[lnPtr].X = xLast;
                        ln1[lnPtr].Y = yLast1;
                        ln1Segs[prevYLast1]++;
                        lnPtr++;

                        for (jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                        {
                            x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);
                            int y1 = bottomEdge - theData[jj].MinPressure * bottomEdge / graphLnHeight + zeroYOffset;
                            presLoAlert = (theData[jj].MinPressureAlert || (theLine.displayFlags == DataDisplay.presMinMax && theData[jj].MaxPressureAlert)) && isClassicView && areAlertsShown;

                            if (presLoAlert != presHiAlert)
                            {
                                Ln1InAlert[prevYLast1] = presHiAlert;
                                prevYLast1++;
                                ln1Segs[prevYLast1] = 0;

                                if (theLine.sensorData[jj].Resume)
                                {
                                    if (lnPtr < ln1.Length - 1)
                                    {
                                        ln1[lnPtr].X = xLast;
                                        ln1[lnPtr].Y = yLast1;
                                        lnPtr++;
                                        ln1Segs[prevYLast1]++;
                                    }

                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;

                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                }

                                Ln1InAlert[prevYLast1] = presLoAlert;
                                presHiAlert = presLoAlert;
                                if (presLoAlert)
                                {
                                    pSinglePts.Color = Color.FromArgb(Math.Min(255 + alphaConstant4Pts, 255), Math.Min(0 + alphaConstant4Pts, 255), Math.Min(0 + alphaConstant4Pts, 255));
                                }
                                else
                                {
                                    pSinglePts.Color = Color.FromArgb(Math.Min(theLine.lineColor.R + alphaConstant4Pts, 255), Math.Min(theLine.lineColor.G + alphaConstant4Pts, 255), Math.Min(theLine.lineColor.B + alphaConstant4Pts, 255));
                                }
                            }
                            else if (!theLine.sensorData[jj].Resume)
                            {
                                prevYLast1++;
                                ln1Segs[prevYLast1] = 0;
                                Ln1InAlert[prevYLast1] = presLoAlert;

                                ln1[lnPtr].X = x;
                                ln1[lnPtr].Y = y1;
                                lnPtr++;
                                ln1Segs[prevYLast1]++;
                            }
                            else
                            {
                                if (xLast != x || yLast1 != y1)
                                {
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;
                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                }
                            }

                            if (alphaConstant4Pts < 230) bGFX.DrawLine(pSinglePts, x, y1 - 1, x, y1 + 1);

                            xLast = x;
                            yLast1 = y1;

                            // Same flush and restart as the other polylines.
                            if (jj == theLine.whEndIdx || lnPtr == ln1.Length)
                            {
                                prevYLast1++;
                                ySeg = 0;

                                for (intIdx = 0; intIdx < prevYLast1; intIdx++)
                                {
                                    pSingle.Color = (Ln1InAlert[intIdx]) ? Color.Red : theLine.lineColor;

                                    for (i = 0; i < ln1Segs[intIdx] - 1; i++)
                                    {
                                        if (ln1[ySeg].X != ln1[ySeg + 1].X || ln1[ySeg].Y != ln1[ySeg + 1].Y)
                                            bGFX.DrawLine(pSingle, ln1[ySeg].X, ln1[ySeg].Y, ln1[ySeg + 1].X, ln1[ySeg + 1].Y);

                                        ySeg++;
                                    }
                                    ySeg++;
                                }
                                prevYLast1 = 0;
                                ln1Segs[prevYLast1] = 0;

                                if (lnPtr == ln1.Length)
                                {
                                    lnPtr = 0;
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;

                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                    Ln1InAlert[prevYLast1] = presLoAlert;
                                }
                            }
                        }
                    }

                    // Cold pressure line: like the temperature line it plots only Internal samples
                    // and starts at the first one, but it has no alert colouring, so every run
                    // uses the line colour.
                    if (theLine.displayFlags == DataDisplay.presCold)
                    {
                        BelmeLor.DataLogCore.SensorDataSource[] theData = (BelmeLor.DataLogCore.SensorDataSource[])theLine.sensorData;
                        int y1 = 0;

                        lnPtr = 0;
                        prevYLast1 = 0;
                        ln1Segs[prevYLast1] = 0;
                        // Cold runs are never flagged as alerts.
                        Ln1InAlert[prevYLast1] = false;

                        for (jj = (theLine.whBeginIdx); jj <= theLine.whEndIdx; jj++)
                        {
                            if (theData[jj].Internal)
                            {
                                if (lnPtr == 0)
                                {
                                    xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);
                                    yLast1 = bottomEdge - theData[theLine.whBeginIdx].ColdPressure * bottomEdge / graphLnHeight + zeroYOffset;

                                    ln1[lnPtr].X = xLast;
                                    ln1[lnPtr].Y = yLast1;
                                    ln1Segs[prevYLast1] += 1;
                                    lnPtr++;
                                }
                                x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);
                                y1 = bottomEdge - theData[jj].ColdPressure * bottomEdge / graphLnHeight + zeroYOffset;

                                // Logging restarted: new run at this point; otherwise the point is
                                // added unless it repeats the previous pixel.
                                if (!theLine.sensorData[jj].Resume)
                                {
                                    prevYLast1++;
                                    ln1Segs[prevYLast1] = 0;
                                    Ln1InAlert[prevYLast1] = false;

                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;
                                    lnPtr++;
                                    ln1Segs[prevYLast1] += 1;
                                }
                                else
                                {
                                    if (xLast != x || yLast1 != y1)
                                    {
                                        ln1[lnPtr].X = x;
                                        ln1[lnPtr].Y = y1;
                                        lnPtr++;
                                        ln1Segs[prevYLast1] += 1;
                                    }
                                }

                                if (alphaConstant4Pts < 230) bGFX.DrawLine(pSinglePts, x, y1 - 1, x, y1 + 1);


                                xLast = x;
                                yLast1 = y1;
                            }

                            if ((jj == theLine.whEndIdx && lnPtr > 0) || lnPtr == ln1.Length)
                            {
                                prevYLast1++;
                                ySeg = 0;

                                for (intIdx = 0; intIdx < prevYLast1; intIdx++)
                                {
                                    pSingle.Color = (Ln1InAlert[intIdx]) ? Color.Red : theLine.lineColor;

                                    for (i = 0; i < ln1Segs[intIdx] - 1; i++)
                                    {
                                        if (ln1[ySeg].X != ln1[ySeg + 1].X || ln1[ySeg].Y != ln1[ySeg + 1].Y)
                                            bGFX.DrawLine(pSingle, ln1[ySeg].X, ln1[ySeg].Y, ln1[ySeg + 1].X, ln1[ySeg + 1].Y);

                                        ySeg++;
                                    }
                                    ySeg++;
                                }
                                prevYLast1 = 0;
                                ln1Segs[prevYLast1] = 0;

                                if (lnPtr == ln1.Length)
                                {
                                    lnPtr = 0;
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;

                                    lnPtr++;
                                    ln1Segs[prevYLast1] += 1;
                                    Ln1InAlert[prevYLast1] = false;
                                }
                            }
                        }
                    }
                    #endregion

                    #region Activity Analysing
                    // Motion lines scale against the series' range: y = bottomEdge - value *
                    // (bottomEdge - zeroYOffset) / max(10, range), with zeroYOffset 0 here.
                    // Example: bottomEdge 297, range 100 and value 50 give 297 - 148 = 149. There
                    // is no alert colouring; runs break only where Resume is false.
                    if (theLine.displayFlags == DataDisplay.motion_MaxSpeed)
                    {
                        graphLnHeight = Math.Max(10, theLine.range);
                        MotionDataSource[] theData = (MotionDataSource[])theLine.sensorData;
                        xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);
                        yLast1 = bottomEdge - theData[theLine.whBeginIdx].MaxSpeedKPH * (bottomEdge - zeroYOffset) / graphLnHeight;

                        lnPtr = 0;
                        prevYLast1 = 0;
                        ln1Segs[prevYLast1] = 0;
                        Ln1InAlert[prevYLast1] = false;

                        ln1[lnPtr].X = xLast;
                        ln1[lnPtr].Y = yLast1;
                        ln1Segs[prevYLast1]++;
                        lnPtr++;

                        for (jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                        {
                            x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);
                            int y1 = bottomEdge - theData[jj].MaxSpeedKPH * (bottomEdge - zeroYOffset) / graphLnHeight;

                            // Logging restarted: new run at this point.
                            if (!theLine.sensorData[jj].Resume)
                            {
                                prevYLast1++;
                                ln1Segs[prevYLast1] = 0;
                                Ln1InAlert[prevYLast1] = false;

                                ln1[lnPtr].X = x;
                                ln1[lnPtr].Y = y1;
                                lnPtr++;
                                ln1Segs[prevYLast1]++;
                            }
                            else
                            {
                                // Same run: added only when the pixel differs from the previous
                                // one.
                                if (xLast != x || yLast1 != y1)
                                {
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;
                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                }
                            }

                            if (alphaConstant4Pts < 230) bGFX.DrawLine(pSinglePts, x, y1 - 1, x, y1 + 1);

                            xLast = x;
                            yLast1 = y1;

                            // Draws the buffer at the last window sample or when it is full, then
                            // restarts it from this point if full.
                            if (jj == theLine.whEndIdx || lnPtr == ln1.Length)
                            {
                                prevYLast1++;
                                ySeg = 0;

                                for (intIdx = 0; intIdx < prevYLast1; intIdx++)
                                {
                                    pSingle.Color = (Ln1InAlert[intIdx]) ? Color.Red : theLine.lineColor;

                                    for (i = 0; i < ln1Segs[intIdx] - 1; i++)
                                    {
                                        if (ln1[ySeg].X != ln1[ySeg + 1].X || ln1[ySeg].Y != ln1[ySeg + 1].Y)
                                            bGFX.DrawLine(pSingle, ln1[ySeg].X, ln1[ySeg].Y, ln1[ySeg + 1].X, ln1[ySeg + 1].Y);

                                        ySeg++;
                                    }
                                    ySeg++;
                                }
                                prevYLast1 = 0;
                                ln1Segs[prevYLast1] = 0;

                                if (lnPtr == ln1.Length)
                                {
                                    lnPtr = 0;
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;

                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                    Ln1InAlert[prevYLast1] = false;
                                }
                            }
                        }
                    }
                    // Average speed line, with the same scale and run rules as the maximum speed
                    // line.
                    if (theLine.displayFlags == DataDisplay.motion_AveSpeed)
                    {
                        graphLnHeight = Math.Max(10, theLine.range);
                        MotionDataSource[] theData = (MotionDataSource[])theLine.sensorData;

                        xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);
                        yLast1 = bottomEdge - theData[theLine.whBeginIdx].AverageSpeedKPH * (bottomEdge - zeroYOffset) / graphLnHeight;

                        lnPtr = 0;
                        prevYLast1 = 0;
                        ln1Segs[prevYLast1] = 0;
                        Ln1InAlert[prevYLast1] = false;

                        ln1[lnPtr].X = xLast;
                        ln1[lnPtr].Y = yLast1;
                        ln1Segs[prevYLast1]++;
                        lnPtr++;

                        for (jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                        {
                            x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);
                            int y1 = bottomEdge - theData[jj].AverageSpeedKPH * (bottomEdge - zeroYOffset) / graphLnHeight;


                            if (!theLine.sensorData[jj].Resume)
                            {
                                prevYLast1++;
                                ln1Segs[prevYLast1] = 0;
                                Ln1InAlert[prevYLast1] = false;

                                ln1[lnPtr].X = x;
                                ln1[lnPtr].Y = y1;
                                lnPtr++;
                                ln1Segs[prevYLast1]++;
                            }
                            else
                            {
                                if (xLast != x || yLast1 != y1)
                                {
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;
                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                }
                            }

                            if (alphaConstant4Pts < 230) bGFX.DrawLine(pSinglePts, x, y1 - 1, x, y1 + 1);

                            xLast = x;
                            yLast1 = y1;

                            if (jj == theLine.whEndIdx || lnPtr == ln1.Length)
                            {
                                prevYLast1++;
                                ySeg = 0;

                                for (intIdx = 0; intIdx < prevYLast1; intIdx++)
                                {
                                    pSingle.Color = (Ln1InAlert[intIdx]) ? Color.Red : theLine.lineColor;

                                    for (i = 0; i < ln1Segs[intIdx] - 1; i++)
                                    {
                                        if (ln1[ySeg].X != ln1[ySeg + 1].X || ln1[ySeg].Y != ln1[ySeg + 1].Y)
                                            bGFX.DrawLine(pSingle, ln1[ySeg].X, ln1[ySeg].Y, ln1[ySeg + 1].X, ln1[ySeg + 1].Y);

                                        ySeg++;
                                    }
                                    ySeg++;
                                }
                                prevYLast1 = 0;
                                ln1Segs[prevYLast1] = 0;

                                if (lnPtr == ln1.Length)
                                {
                                    lnPtr = 0;
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;

                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                    Ln1InAlert[prevYLast1] = false;
                                }
                            }
                        }
                    }

                    // Distance line on the same scale; the scaled value is cast to int before
                    // being subtracted from bottomEdge.
                    if (theLine.displayFlags == DataDisplay.motion_TotalDist)
                    {
                        graphLnHeight = Math.Max(10, theLine.range);
                        MotionDataSource[] theData = (MotionDataSource[])theLine.sensorData;

                        xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);
                        yLast1 = bottomEdge - (int)(theData[theLine.whBeginIdx].TotalTraveledKM * (bottomEdge - zeroYOffset) / graphLnHeight);
                        lnPtr = 0;
                        prevYLast1 = 0;
                        ln1Segs[prevYLast1] = 0;
                        Ln1InAlert[prevYLast1] = false;

                        ln1[lnPtr].X = xLast;
                        ln1[lnPtr].Y = yLast1;
                        ln1Segs[prevYLast1]++;
                        lnPtr++;

                        for (jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                        {
                            x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);
                            int y1 = bottomEdge - (int)(theData[jj].TotalTraveledKM * (bottomEdge - zeroYOffset) / graphLnHeight);

                            if (!theLine.sensorData[jj].Resume)
                            {
                                prevYLast1++;
                                ln1Segs[prevYLast1] = 0;
                                Ln1InAlert[prevYLast1] = false;

                                ln1[lnPtr].X = x;
                                ln1[lnPtr].Y = y1;
                                lnPtr++;
                                ln1Segs[prevYLast1]++;
                            }
                            else
                            {
                                if (xLast != x || yLast1 != y1)
                                {
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;
                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                }
                            }

                            if (alphaConstant4Pts < 230) bGFX.DrawLine(pSinglePts, x, y1 - 1, x, y1 + 1);

                            xLast = x;
                            yLast1 = y1;

                            if (jj == theLine.whEndIdx || lnPtr == ln1.Length)
                            {
                                prevYLast1++;
                                ySeg = 0;

                                for (intIdx = 0; intIdx < prevYLast1; intIdx++)
                                {
                                    pSingle.Color = (Ln1InAlert[intIdx]) ? Color.Red : theLine.lineColor;

                                    for (i = 0; i < ln1Segs[intIdx] - 1; i++)
                                    {
                                        if (ln1[ySeg].X != ln1[ySeg + 1].X || ln1[ySeg].Y != ln1[ySeg + 1].Y)
                                            bGFX.DrawLine(pSingle, ln1[ySeg].X, ln1[ySeg].Y, ln1[ySeg + 1].X, ln1[ySeg + 1].Y);

                                        ySeg++;
                                    }
                                    ySeg++;
                                }
                                prevYLast1 = 0;
                                ln1Segs[prevYLast1] = 0;

                                if (lnPtr == ln1.Length)
                                {
                                    lnPtr = 0;
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;

                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                    Ln1InAlert[prevYLast1] = false;
                                }
                            }
                        }
                    }

                    // Time-in-motion line; its full scale is max(600, range) rather than max(10,
                    // range).
                    if (theLine.displayFlags == DataDisplay.motion_TimeMoving)
                    {
                        graphLnHeight = Math.Max(600, theLine.range);
                        MotionDataSource[] theData = (MotionDataSource[])theLine.sensorData;

                        xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);
                        yLast1 = bottomEdge - (int)(theData[theLine.whBeginIdx].TotalMotionSeconds * (bottomEdge - zeroYOffset) / graphLnHeight);
                        lnPtr = 0;
                        prevYLast1 = 0;
                        ln1Segs[prevYLast1] = 0;
                        Ln1InAlert[prevYLast1] = false;

                        ln1[lnPtr].X = xLast;
                        ln1[lnPtr].Y = yLast1;
                        ln1Segs[prevYLast1]++;
                        lnPtr++;

                        for (jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                        {
                            x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);
                            int y1 = bottomEdge - (int)(theData[jj].TotalMotionSeconds * (bottomEdge - zeroYOffset) / graphLnHeight);

                            if (!theLine.sensorData[jj].Resume)
                            {
                                prevYLast1++;
                                ln1Segs[prevYLast1] = 0;
                                Ln1InAlert[prevYLast1] = false;

                                ln1[lnPtr].X = x;
                                ln1[lnPtr].Y = y1;
                                lnPtr++;
                                ln1Segs[prevYLast1]++;
                            }
                            else
                            {
                                if (xLast != x || yLast1 != y1)
                                {
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;
                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                }
                            }

                            if (alphaConstant4Pts < 230) bGFX.DrawLine(pSinglePts, x, y1 - 1, x, y1 + 1);

                            xLast = x;
                            yLast1 = y1;

                            if (jj == theLine.whEndIdx || lnPtr == ln1.Length)
                            {
                                prevYLast1++;
                                ySeg = 0;

                                for (intIdx = 0; intIdx < prevYLast1; intIdx++)
                                {
                                    pSingle.Color = (Ln1InAlert[intIdx]) ? Color.Red : theLine.lineColor;

                                    for (i = 0; i < ln1Segs[intIdx] - 1; i++)
                                    {
                                        if (ln1[ySeg].X != ln1[ySeg + 1].X || ln1[ySeg].Y != ln1[ySeg + 1].Y)
                                            bGFX.DrawLine(pSingle, ln1[ySeg].X, ln1[ySeg].Y, ln1[ySeg + 1].X, ln1[ySeg + 1].Y);

                                        ySeg++;
                                    }
                                    ySeg++;
                                }
                                prevYLast1 = 0;
                                ln1Segs[prevYLast1] = 0;

                                if (lnPtr == ln1.Length)
                                {
                                    lnPtr = 0;
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;

                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                    Ln1InAlert[prevYLast1] = false;
                                }
                            }
                        }
                    }
                    #endregion
                    #region Sensor Diagnostic Analysing
                    // Voltage line: each reading is multiplied by 1.2 before scaling against
                    // max(10, range).
                    if (theLine.displayFlags == DataDisplay.diag_voltage)
                    {
                        graphLnHeight = Math.Max(10, theLine.range);
                        SensorDiagnosticSource[] theData = (SensorDiagnosticSource[])theLine.sensorData;

                        xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);
                        yLast1 = bottomEdge - (int)((theData[theLine.whBeginIdx].voltage * 1.2) * (bottomEdge - zeroYOffset) / graphLnHeight);

                        lnPtr = 0;
                        prevYLast1 = 0;
                        ln1Segs[prevYLast1] = 0;
                        Ln1InAlert[prevYLast1] = false;

                        ln1[lnPtr].X = xLast;
                        ln1[lnPtr].Y = yLast1;
                        ln1Segs[prevYLast1]++;
                        lnPtr++;

                        for (jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                        {
                            x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);

                            int y1 = bottomEdge - (int)((theData[jj].voltage * 1.2) * (bottomEdge - zeroYOffset) / graphLnHeight);

                            // A zero reading moves the point to y = -50, above the visible area.
                            if (theData[jj].voltage == 0)
                                y1 = -50;

                            if (!theLine.sensorData[jj].Resume)
                            {
                                prevYLast1++;
                                ln1Segs[prevYLast1] = 0;
                                Ln1InAlert[prevYLast1] = false;

                                ln1[lnPtr].X = x;
                                ln1[lnPtr].Y = y1;
                                lnPtr++;
                                ln1Segs[prevYLast1]++;
                            }
                            else
                            {
                                if (xLast != x || yLast1 != y1)
                                {
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;
                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                }
                            }

                            if (alphaConstant4Pts < 230) bGFX.DrawLine(pSinglePts, x, y1 - 1, x, y1 + 1);

                            xLast = x;
                            yLast1 = y1;

                            if (jj == theLine.whEndIdx || lnPtr == ln1.Length)
                            {
                                prevYLast1++;
                                ySeg = 0;

                                for (intIdx = 0; intIdx < prevYLast1; intIdx++)
                                {
                                    pSingle.Color = (Ln1InAlert[intIdx]) ? Color.Red : theLine.lineColor;

                                    for (i = 0; i < ln1Segs[intIdx] - 1; i++)
                                    {
                                        if (ln1[ySeg].X != ln1[ySeg + 1].X || ln1[ySeg].Y != ln1[ySeg + 1].Y)
                                            bGFX.DrawLine(pSingle, ln1[ySeg].X, ln1[ySeg].Y, ln1[ySeg + 1].X, ln1[ySeg + 1].Y);

                                        ySeg++;
                                    }
                                    ySeg++;
                                }
                                prevYLast1 = 0;
                                ln1Segs[prevYLast1] = 0;

                                if (lnPtr == ln1.Length)
                                {
                                    lnPtr = 0;
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;

                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                    Ln1InAlert[prevYLast1] = false;
                                }
                            }
                        }
                    }
                    // RSSI line: each reading is halved and reduced by 5 before scaling. Example:
                    // 60 gives 25, and with range 100 and bottomEdge 297 that is 297 - 25 * 297 /
                    // 100 = 297 - 74 = 223.
                    if (theLine.displayFlags == DataDisplay.diag_RSSI)
                    {
                        graphLnHeight = Math.Max(10, theLine.range);
                        SensorDiagnosticSource[] theData = (SensorDiagnosticSource[])theLine.sensorData;

                        xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);

                        int RSSI_Conv = (int)(theData[theLine.whBeginIdx].RSSI * 0.5f) - 5;
                        yLast1 = bottomEdge - RSSI_Conv * (bottomEdge - zeroYOffset) / graphLnHeight;

                        lnPtr = 0;
                        prevYLast1 = 0;
                        ln1Segs[prevYLast1] = 0;
                        Ln1InAlert[prevYLast1] = false;

                        ln1[lnPtr].X = xLast;
                        ln1[lnPtr].Y = yLast1;
                        ln1Segs[prevYLast1]++;
                        lnPtr++;

                        for (jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                        {
                            x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);
                            int y1 = bottomEdge - ((int)(theData[jj].RSSI * 0.5f) - 5) * (bottomEdge - zeroYOffset) / graphLnHeight;

                            // A zero reading moves the point to y = -50, above the visible area.
                            if (theData[jj].RSSI == 0)
                                y1 = -50;

                            if (!theLine.sensorData[jj].Resume)
                            {
                                prevYLast1++;
                                ln1Segs[prevYLast1] = 0;
                                Ln1InAlert[prevYLast1] = false;
                                ln1[lnPtr].X = x;
                                ln1[lnPtr].Y = y1;
                                lnPtr++;
                                ln1Segs[prevYLast1]++;
                            }
                            else
                            {
                                if (xLast != x || yLast1 != y1)
                                {
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;
                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                }
                            }

                            if (alphaConstant4Pts < 230) bGFX.DrawLine(pSinglePts, x, y1 - 1, x, y1 + 1);

                            xLast = x;
                            yLast1 = y1;

                            if (jj == theLine.whEndIdx || lnPtr == ln1.Length)
                            {
                                prevYLast1++;
                                ySeg = 0;

                                for (intIdx = 0; intIdx < prevYLast1; intIdx++)
                                {
                                    pSingle.Color = (Ln1InAlert[intIdx]) ? Color.Red : theLine.lineColor;

                                    for (i = 0; i < ln1Segs[intIdx] - 1; i++)
                                    {
                                        if (ln1[ySeg].X != ln1[ySeg + 1].X || ln1[ySeg].Y != ln1[ySeg + 1].Y)
                                            bGFX.DrawLine(pSingle, ln1[ySeg].X, ln1[ySeg].Y, ln1[ySeg + 1].X, ln1[ySeg + 1].Y);

                                        ySeg++;
                                    }
                                    ySeg++;
                                }
                                prevYLast1 = 0;
                                ln1Segs[prevYLast1] = 0;

                                if (lnPtr == ln1.Length)
                                {
                                    lnPtr = 0;
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;

                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                    Ln1InAlert[prevYLast1] = false;
                                }
                            }
                        }
                    }

                    // Lifetime transmit count, plotted as read and scaled against max(10, range).
                    if (theLine.displayFlags == DataDisplay.diag_LTC)
                    {
                        graphLnHeight = Math.Max(10, theLine.range);
                        SensorDiagnosticSource[] theData = (SensorDiagnosticSource[])theLine.sensorData;

                        xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);

                        int LTC_Conv = (int)theData[theLine.whBeginIdx].lifeTxCount;
                        yLast1 = bottomEdge - LTC_Conv * (bottomEdge - zeroYOffset) / graphLnHeight;

                        lnPtr = 0;
                        prevYLast1 = 0;
                        ln1Segs[prevYLast1] = 0;
                        Ln1InAlert[prevYLast1] = false;

                        ln1[lnPtr].X = xLast;
                        ln1[lnPtr].Y = yLast1;
                        ln1Segs[prevYLast1]++;
                        lnPtr++;

                        for (jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                        {
                            x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);
                            int LTC_Conv2 = (int)theData[jj].lifeTxCount;
                            int y1 = bottomEdge - LTC_Conv2 * (bottomEdge - zeroYOffset) / graphLnHeight;

                            // A count of -1 moves the point to y = -50, above the visible area.
                            if (theData[jj].lifeTxCount == -1)
                                y1 = -50;

                            if (!theLine.sensorData[jj].Resume)
                            {
                                prevYLast1++;
                                ln1Segs[prevYLast1] = 0;
                                Ln1InAlert[prevYLast1] = false;

                                ln1[lnPtr].X = x;
                                ln1[lnPtr].Y = y1;
                                lnPtr++;
                                ln1Segs[prevYLast1]++;
                            }
                            else
                            {
                                if (xLast != x || yLast1 != y1)
                                {
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;
                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                }
                            }

                            if (alphaConstant4Pts < 230) bGFX.DrawLine(pSinglePts, x, y1 - 1, x, y1 + 1);

                            xLast = x;
                            yLast1 = y1;

                            if (jj == theLine.whEndIdx || lnPtr == ln1.Length)
                            {
                                prevYLast1++;
                                ySeg = 0;

                                for (intIdx = 0; intIdx < prevYLast1; intIdx++)
                                {
                                    pSingle.Color = (Ln1InAlert[intIdx]) ? Color.Red : theLine.lineColor;

                                    for (i = 0; i < ln1Segs[intIdx] - 1; i++)
                                    {
                                        if (ln1[ySeg].X != ln1[ySeg + 1].X || ln1[ySeg].Y != ln1[ySeg + 1].Y)
                                            bGFX.DrawLine(pSingle, ln1[ySeg].X, ln1[ySeg].Y, ln1[ySeg + 1].X, ln1[ySeg + 1].Y);

                                        ySeg++;
                                    }
                                    ySeg++;
                                }
                                prevYLast1 = 0;
                                ln1Segs[prevYLast1] = 0;

                                if (lnPtr == ln1.Length)
                                {
                                    lnPtr = 0;
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;

                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                    Ln1InAlert[prevYLast1] = false;
                                }
                            }
                        }
                    }

                    // RX count scaled like the others, but its rise is limited to half of
                    // bottomEdge, so the line stays in the lower half. Example: bottomEdge 297
                    // caps the rise at 148 pixels, so y stays at or below 149.
                    if (theLine.displayFlags == DataDisplay.diag_RX)
                    {
                        graphLnHeight = Math.Max(10, theLine.range);
                        SensorDiagnosticSource[] theData = (SensorDiagnosticSource[])theLine.sensorData;

                        xLast = (int)((((long)theLine.sensorData[theLine.whBeginIdx].Time - tWBegin) * width) / tWDiff);

                        int RX_Conv = (int)theData[theLine.whBeginIdx].RXCount;
                        yLast1 = bottomEdge - Math.Min(bottomEdge / 2, RX_Conv * (bottomEdge - zeroYOffset) / graphLnHeight);

                        lnPtr = 0;
                        prevYLast1 = 0;
                        ln1Segs[prevYLast1] = 0;
                        Ln1InAlert[prevYLast1] = false;

                        ln1[lnPtr].X = xLast;
                        ln1[lnPtr].Y = yLast1;
                        ln1Segs[prevYLast1]++;
                        lnPtr++;

                        for (jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                        {
                            x = (int)((((long)theLine.sensorData[jj].Time - tWBegin) * width) / tWDiff);
                            int RX_Conv2 = (int)theData[jj].RXCount;
                            int y1 = bottomEdge - Math.Min(bottomEdge / 2, RX_Conv2 * (bottomEdge - zeroYOffset) / graphLnHeight);

                            if (!theLine.sensorData[jj].Resume)
                            {
                                prevYLast1++;
                                ln1Segs[prevYLast1] = 0;
                                Ln1InAlert[prevYLast1] = false;

                                ln1[lnPtr].X = x;
                                ln1[lnPtr].Y = y1;
                                lnPtr++;
                                ln1Segs[prevYLast1]++;
                            }
                            else
                            {
                                if (xLast != x || yLast1 != y1)
                                {
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;
                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                }
                            }

                            if (alphaConstant4Pts < 230) bGFX.DrawLine(pSinglePts, x, y1 - 1, x, y1 + 1);

                            xLast = x;
                            yLast1 = y1;

                            if (jj == theLine.whEndIdx || lnPtr == ln1.Length)
                            {
                                prevYLast1++;
                                ySeg = 0;

                                for (intIdx = 0; intIdx < prevYLast1; intIdx++)
                                {
                                    pSingle.Color = (Ln1InAlert[intIdx]) ? Color.Red : theLine.lineColor;

                                    for (i = 0; i < ln1Segs[intIdx] - 1; i++)
                                    {
                                        if (ln1[ySeg].X != ln1[ySeg + 1].X || ln1[ySeg].Y != ln1[ySeg + 1].Y)
                                            bGFX.DrawLine(pSingle, ln1[ySeg].X, ln1[ySeg].Y, ln1[ySeg + 1].X, ln1[ySeg + 1].Y);

                                        ySeg++;
                                    }
                                    ySeg++;
                                }
                                prevYLast1 = 0;
                                ln1Segs[prevYLast1] = 0;

                                if (lnPtr == ln1.Length)
                                {
                                    lnPtr = 0;
                                    ln1[lnPtr].X = x;
                                    ln1[lnPtr].Y = y1;

                                    lnPtr++;
                                    ln1Segs[prevYLast1]++;
                                    Ln1InAlert[prevYLast1] = false;
                                }
                            }
                        }
                    }
                    #endregion
                    // Pens are created per series and disposed here; brushes go through
                    // disposeList instead.
                    pSingle.Dispose();
                    pSinglePts.Dispose();
                }

                // Draw power regions after all the lines
                for (int ii = 0; ii < lines.Count && arePowerRegionsShown; ii++)
                {
                    // Power regions are drawn after all lines as full-height rectangles in the
                    // line colour, so they cover whatever lies beneath.
                    if (lines[ii].displayFlags == DataDisplay.powerRegions && lines[ii].binaryData.Length > 0)
                    {
                        DLLine theLine = lines[ii];

                        Brush whiteBrush = new SolidBrush(Color.FromArgb(255, 255, 255));
                        Brush binaryBrush = new SolidBrush(Color.FromArgb((int)theLine.lineColor.R, (int)theLine.lineColor.G, (int)theLine.lineColor.B));
                        disposeList.Add(whiteBrush); disposeList.Add(binaryBrush);

                        // Ranges whose pixel spans touch or overlap are merged: highX grows while
                        // the next range starts at or before it, and jj advances past the merged
                        // ranges. Example: spans 10–20 and 20–35 become one rectangle from 10 to
                        // 35.
                        for (uint jj = theLine.whBeginIdx; jj <= theLine.whEndIdx; jj++)
                        {
                            int lowX = (int)((((long)theLine.binaryData[jj].Start - tWBegin) * width) / tWDiff);
                            int highX = (int)((((long)theLine.binaryData[jj].End - tWBegin) * width) / tWDiff);
                            for (; jj < theLine.whEndIdx; jj++)
                            {
                                int nextXBegin = (int)((((long)theLine.binaryData[jj + 1].Start - tWBegin) * width) / tWDiff);
                                if (highX < nextXBegin)
                                {
                                    break;
                                }

                                highX = (int)((((long)theLine.binaryData[jj + 1].End - tWBegin) * width) / tWDiff);
                            }

                            // Check to see if the rect is onscreen
                            if ((lowX >= 0 && lowX <= crect.Width) ||
                                (highX >= 0 && highX <= crect.Width) ||
                                ((lowX <= 0) && (highX >= crect.Width)))
                            {
                                // Drawn only when it reaches into the visible width; the ends are
                                // then clipped to 0 and crect.Width - 1.
                                if (lowX < 0) lowX = 0;
                                if (highX >= crect.Width) highX = crect.Width - 1;
                                if (highX == lowX)
                                    bGFX.FillRectangle(whiteBrush, lowX, 0, highX - lowX, crect.Height);
                                else
                                    bGFX.FillRectangle(binaryBrush, lowX, 0, highX - lowX, crect.Height);
                            }
                        }
                    }
                }
            }

            // Hover labels: for each eligible series, finds the hovered sample, works out its y,
            // builds a box beside it, then pushes overlapping boxes apart before drawing them.
            // Skipped while the right mouse button is held.
            if (mouseOver)
            {
                if (interactive && (Control.MouseButtons & MouseButtons.Right) != MouseButtons.Right)
                {
                    List<MouseOverLabel> labelList = new List<MouseOverLabel>();

                    #region drawlines
                    for (int ii2 = 0; ii2 < lines.Count; ii2++)
                    {
                        // Series without data, with hover switched off by the last move, limit or
                        // power series, and a hover index of 0 get no label.
                        DLLine theLine2 = lines[ii2];
                        Color c1 = theLine2.lineColor;
                        if (theLine2.sensorData == null ||
                            theLine2.sensorData.Length == 0 ||
                            !theLine2.isWHMOverOn ||
                            theLine2.displayFlags == DataDisplay.powerRegions ||
                            theLine2.displayFlags == DataDisplay.tempLimit ||
                            theLine2.displayFlags == DataDisplay.presLimit_Hi ||
                            theLine2.displayFlags == DataDisplay.presLimit_Cold ||
                            theLine2.whMOverIdx <= 0)
                            continue;

                        // b1 is white and b2 the line colour raised by 130 per channel; both fill
                        // the label box.
                        Brush bPoint = new SolidBrush(Color.FromArgb(255, 255, 255));
                        Brush bPoint2 = new SolidBrush(Color.FromArgb(Math.Min(c1.R + 130, 255), Math.Min(c1.G + 130, 255), Math.Min(c1.B + 130, 255)));
                        disposeList.Add(bPoint); disposeList.Add(bPoint2);

                        bool doMouse = false;
                        // curX ends as the hovered sample's x and xLast as the previous sample's
                        // x; doMouse records whether the hovered sample was reached inside the
                        // window and qualifies (continues a run, or is motion or diagnostic data).
                        xLast = (int)((((long)theLine2.sensorData[theLine2.whMOverIdx].Time - tWBegin) * width) / tWDiff);
                        int curX = xLast;
                        for (uint jj = theLine2.whBeginIdx; jj <= theLine2.whEndIdx; jj++)
                        {
                            curX = (int)((((long)theLine2.sensorData[jj].Time - tWBegin) * width) / tWDiff);

                            if (jj == theLine2.whMOverIdx && (jj > 0 && theLine2.sensorData[jj].Resume || theLine2.sensorData.GetType() == typeof(MotionDataSource[]) || theLine2.sensorData.GetType() == typeof(SensorDiagnosticSource[])))
                            {
                                doMouse = true;
                                break;
                            }

                            xLast = curX;
                        }

                        // Outside mode_Mouse the label reads the sample before whMOverIdx, which
                        // after a move is the last sample at or before the pointer time; each
                        // branch below adds 1 back so the stored index is unchanged.
                        if (graphMode != graphingMode.mode_Mouse && theLine2.whMOverIdx > 0)
                            theLine2.whMOverIdx--;

                        // Label scale constants for pressure; temperature, motion and diagnostic
                        // series replace them below.
                        int zeroYOffset = 2;
                        int graphLnHeight = 290;
                        if (isPPC)
                        {
                            zeroYOffset = 2;
                            graphLnHeight = iskPa ? 270 : 267;
                        }
                        else
                        {
                            zeroYOffset = 3;
                            graphLnHeight = iskPa ? 265 : 265;
                        }
                        // Same 6-pixel bottom margin as the drawing passes.
                        int bottomEdge = crect.Height - 6;

                        // Temperature scale for labels, matching the temperature line's constants.
                        if (theLine2.displayFlags == DataDisplay.tempMax || theLine2.displayFlags == DataDisplay.average_Temperature || theLine2.displayFlags == DataDisplay.maximum_Temperature || theLine2.displayFlags == DataDisplay.minimum_Temperature)
                        {
                            zeroYOffset = 0;

                            if (isPPC)
                            {
                                zeroYOffset = 2;
                                if (isC)
                                {
                                    zeroYOffset = 6;
                                    graphLnHeight = 292;
                                }
                                else
                                {
                                    graphLnHeight = 320;
                                }
                            }
                            else
                            {
                                graphLnHeight = isC ? 300 : 310;
                            }

                            // At double scale the offset doubles as well.
                            if (rConst == 2) zeroYOffset *= rConst;

                            BelmeLor.DataLogCore.SensorDataSource[] theData = (BelmeLor.DataLogCore.SensorDataSource[])theLine2.sensorData;
                            yLast1 = bottomEdge - theData[theLine2.whMOverIdx].MaxTemperature * bottomEdge / graphLnHeight + zeroYOffset;
                        }
                        else if (theLine2.displayFlags == DataDisplay.presMin || theLine2.displayFlags == DataDisplay.minimum_MinPressure || theLine2.displayFlags == DataDisplay.maximum_MinPressure || theLine2.displayFlags == DataDisplay.average_MinPressure)
                        {
                            BelmeLor.DataLogCore.SensorDataSource[] theData = (BelmeLor.DataLogCore.SensorDataSource[])theLine2.sensorData;
                            yLast1 = bottomEdge - theData[theLine2.whMOverIdx].MinPressure * bottomEdge / graphLnHeight + zeroYOffset;
                        }
                        else if (theLine2.displayFlags == DataDisplay.presCold || theLine2.displayFlags == DataDisplay.average_ColdPressure || theLine2.displayFlags == DataDisplay.maximum_ColdPressure || theLine2.displayFlags == DataDisplay.minimum_ColdPressure)
                        {
                            BelmeLor.DataLogCore.SensorDataSource[] theData = (BelmeLor.DataLogCore.SensorDataSource[])theLine2.sensorData;
                            yLast1 = bottomEdge - theData[theLine2.whMOverIdx].ColdPressure * bottomEdge / graphLnHeight + zeroYOffset;
                        }
                        else if (theLine2.displayFlags == DataDisplay.presMax || theLine2.displayFlags == DataDisplay.average_MaxPressure || theLine2.displayFlags == DataDisplay.minimum_MaxPressure || theLine2.displayFlags == DataDisplay.maximum_MaxPressure)
                        {
                            BelmeLor.DataLogCore.SensorDataSource[] theData = (BelmeLor.DataLogCore.SensorDataSource[])theLine2.sensorData;
                            yLast1 = bottomEdge - theData[theLine2.whMOverIdx].MaxPressure * bottomEdge / graphLnHeight + zeroYOffset;
                        }
                        else if (theLine2.displayFlags == DataDisplay.presMinMax)
                        {
                            // Min-max labels need both ends: yLast1 at the max and yLast2 at the
                            // min.
                            BelmeLor.DataLogCore.SensorDataSource[] theData = (BelmeLor.DataLogCore.SensorDataSource[])theLine2.sensorData;
                            yLast1 = bottomEdge - theData[theLine2.whMOverIdx].MaxPressure * bottomEdge / graphLnHeight + zeroYOffset;
                            yLast2 = bottomEdge - theData[theLine2.whMOverIdx].MinPressure * bottomEdge / graphLnHeight + zeroYOffset;
                        }
                        else if (theLine2.displayFlags == DataDisplay.motion_MaxSpeed)
                        {
                            MotionDataSource[] theData = (MotionDataSource[])theLine2.sensorData;
                            // Motion and diagnostic labels use the same range-based scale as their
                            // lines.
                            graphLnHeight = Math.Max(10, theLine2.range);
                            yLast1 = bottomEdge - theData[theLine2.whMOverIdx].MaxSpeedKPH * (bottomEdge - zeroYOffset) / graphLnHeight;
                        }
                        else if (theLine2.displayFlags == DataDisplay.motion_AveSpeed)
                        {
                            MotionDataSource[] theData = (MotionDataSource[])theLine2.sensorData;
                            graphLnHeight = Math.Max(10, theLine2.range);
                            yLast1 = bottomEdge - theData[theLine2.whMOverIdx].AverageSpeedKPH * (bottomEdge - zeroYOffset) / graphLnHeight;
                        }
                        else if (theLine2.displayFlags == DataDisplay.motion_TotalDist)
                        {
                            MotionDataSource[] theData = (MotionDataSource[])theLine2.sensorData;
                            graphLnHeight = Math.Max(10, theLine2.range);
                            yLast1 = bottomEdge - (int)(theData[theLine2.whMOverIdx].TotalTraveledKM * (bottomEdge - zeroYOffset) / graphLnHeight);
                        }
                        else if (theLine2.displayFlags == DataDisplay.motion_TimeMoving)
                        {
                            MotionDataSource[] theData = (MotionDataSource[])theLine2.sensorData;
                            graphLnHeight = Math.Max(600, theLine2.range);
                            yLast1 = bottomEdge - (int)(theData[theLine2.whMOverIdx].TotalMotionSeconds * (bottomEdge - zeroYOffset) / graphLnHeight);
                        }
                        else if (theLine2.displayFlags == DataDisplay.diag_voltage)
                        {
                            SensorDiagnosticSource[] theData = (SensorDiagnosticSource[])theLine2.sensorData;
                            graphLnHeight = Math.Max(10, theLine2.range);
                            yLast1 = bottomEdge - (int)((theData[theLine2.whMOverIdx].voltage * 1.2) * (bottomEdge - zeroYOffset) / graphLnHeight);
                            // A zero voltage is placed at -50 as on the line.
                            if (theData[theLine2.whMOverIdx].voltage == 0)
                                yLast1 = -50;
                        }
                        else if (theLine2.displayFlags == DataDisplay.diag_RSSI)
                        {
                            SensorDiagnosticSource[] theData = (SensorDiagnosticSource[])theLine2.sensorData;
                            int rssiConv = (int)(theData[theLine2.whMOverIdx].RSSI * 0.5f) - 5;
                            graphLnHeight = Math.Max(10, theLine2.range);
                            yLast1 = bottomEdge - rssiConv * (bottomEdge - zeroYOffset) / graphLnHeight;
                            if (theData[theLine2.whMOverIdx].RSSI == 0) yLast1 = -50;
                        }
                        else if (theLine2.displayFlags == DataDisplay.diag_LTC)
                        {
                            SensorDiagnosticSource[] theData = (SensorDiagnosticSource[])theLine2.sensorData;
                            int rssiConv = (int)theData[theLine2.whMOverIdx].lifeTxCount;
                            graphLnHeight = Math.Max(10, theLine2.range);
                            yLast1 = bottomEdge - rssiConv * (bottomEdge - zeroYOffset) / graphLnHeight;
                            if (theData[theLine2.whMOverIdx].lifeTxCount == -1) yLast1 = -50;
                        }
                        else if (theLine2.displayFlags == DataDisplay.diag_RX)
                        {
                            SensorDiagnosticSource[] theData = (SensorDiagnosticSource[])theLine2.sensorData;
                            int rssiConv = (int)theData[theLine2.whMOverIdx].RXCount;
                            graphLnHeight = Math.Max(10, theLine2.range);
                            yLast1 = bottomEdge - Math.Min(bottomEdge / 2, rssiConv * (bottomEdge - zeroYOffset) / graphLnHeight);
                        }
                        else
                        {
                            // Series without a label format are skipped, after restoring the
                            // index.
                            if (graphMode != graphingMode.mode_Mouse)
                                theLine2.whMOverIdx++;
                            continue;
                        }

                        // Keeps each box at least 20 pixels above bottomEdge so it is not cut off
                        // at the bottom.
                        yLast1 = Math.Min(yLast1, bottomEdge - 20);
                        yLast2 = Math.Min(yLast2, bottomEdge - 20);
                        MouseOverLabel theLabel = new MouseOverLabel();

                        float textWidth;
                        float textWidth2;
                        // Min-max labels have two boxes: the max value just above the max point
                        // and the min value at the min point. rect spans from the top of the upper
                        // box to the bottom of the lower one for now, so the overlap check treats
                        // the pair as one block.
                        if (theLine2.displayFlags == DataDisplay.presMinMax)
                        {
                            SensorDataSource[] theData = (SensorDataSource[])theLine2.sensorData;

                            // Label text has three space-separated parts: w plus the 1-based wheel
                            // number, the converted value cast to int, and the unit, for example
                            // "w1 32 PSI". The drawing code splits on spaces and reads the parts
                            // by position.
                            if (!iskPa)
                                theLabel.s1 = "w" + (theLine2.wheelIndex + 1).ToString() + " " + ((int)DataConv.ByteToPSI((int)theData[theLine2.whMOverIdx].MaxPressure)).ToString() + " PSI";
                            else
                                theLabel.s1 = "w" + (theLine2.wheelIndex + 1).ToString() + " " + ((int)DataConv.ByteToKPA((int)theData[theLine2.whMOverIdx].MaxPressure)).ToString() + " kPa";

                            if (!iskPa)
                                theLabel.s2 = "w" + (theLine2.wheelIndex + 1).ToString() + " " + ((int)DataConv.ByteToPSI((int)theData[theLine2.whMOverIdx].MinPressure)).ToString() + " PSI";
                            else
                                theLabel.s2 = "w" + (theLine2.wheelIndex + 1).ToString() + " " + ((int)DataConv.ByteToKPA((int)theData[theLine2.whMOverIdx].MinPressure)).ToString() + " kPa";

                            // Width of the value part in the large font; the box adds 70 * rConst
                            // for the wheel tag and the unit.
                            textWidth = bGFX.MeasureString(theLabel.s1.Split(' ')[1], fntLblLarge).Width;
                            textWidth2 = bGFX.MeasureString(theLabel.s2.Split(' ')[1], fntLblLarge).Width;

                            Rectangle rect = new Rectangle(curX + 5, yLast1 - 20, (int)Math.Max(textWidth, textWidth2) + 70 * rConst, 20 * rConst);
                            Rectangle rect2 = new Rectangle(curX + 5, yLast2, (int)Math.Max(textWidth, textWidth2) + 70 * rConst, 20 * rConst);
                            theLabel.rectLo = new Rectangle(curX + 5, yLast2, (int)Math.Max(textWidth, textWidth2) + 70 * rConst, 20 * rConst);
                            theLabel.rect = new Rectangle(curX + 5, yLast1 - 20, (int)Math.Max(textWidth, textWidth2) + 70 * rConst, theLabel.rectLo.Bottom - (yLast1 - 20));

                            // If either box would cross the right edge, both move left of the
                            // previous sample's x, and flipped puts the arrow on their right side.
                            if (rect.Right > crect.Right || rect2.Right > crect.Right)
                            {
                                theLabel.rect.Location = new Point(xLast - 5 - theLabel.rect.Width, theLabel.rect.Location.Y);
                                theLabel.rectLo.Location = new Point(xLast - 5 - theLabel.rectLo.Width, theLabel.rectLo.Location.Y);
                                theLabel.flipped = true;
                            }

                            if (graphMode != graphingMode.mode_Mouse)
                                theLine2.whMOverIdx++;

                            theLabel.b1 = bPoint;
                            theLabel.b2 = bPoint2;
                        }
                        else
                        {
                            if (theLine2.displayFlags == DataDisplay.tempMax || theLine2.displayFlags == DataDisplay.average_Temperature || theLine2.displayFlags == DataDisplay.minimum_Temperature || theLine2.displayFlags == DataDisplay.maximum_Temperature)
                            {
                                BelmeLor.DataLogCore.SensorDataSource[] theData = (BelmeLor.DataLogCore.SensorDataSource[])theLine2.sensorData;

                                // Converted to °C or °F from the stored value and cast to int.
                                if (isC)
                                    theLabel.s1 = "w" + (theLine2.wheelIndex + 1).ToString() + " " + ((int)DataConv.logToDEGC(theData[theLine2.whMOverIdx].MaxTemperature)).ToString() + " °C";
                                else
                                    theLabel.s1 = "w" + (theLine2.wheelIndex + 1).ToString() + " " + ((int)DataConv.logToDEGF(theData[theLine2.whMOverIdx].MaxTemperature)).ToString() + " °F";
                            }
                            else if (theLine2.displayFlags == DataDisplay.presMin || theLine2.displayFlags == DataDisplay.average_MinPressure || theLine2.displayFlags == DataDisplay.minimum_MinPressure || theLine2.displayFlags == DataDisplay.maximum_MinPressure)
                            {
                                BelmeLor.DataLogCore.SensorDataSource[] theData = (BelmeLor.DataLogCore.SensorDataSource[])theLine2.sensorData;

                                if (!iskPa)
                                    theLabel.s1 = "w" + (theLine2.wheelIndex + 1).ToString() + " " + ((int)DataConv.ByteToPSI((int)theData[theLine2.whMOverIdx].MinPressure)).ToString() + " PSI";
                                else
                                    theLabel.s1 = "w" + (theLine2.wheelIndex + 1).ToString() + " " + ((int)DataConv.ByteToKPA((int)theData[theLine2.whMOverIdx].MinPressure)).ToString() + " kPa";
                            }
                            else if (theLine2.displayFlags == DataDisplay.presCold || theLine2.displayFlags == DataDisplay.average_ColdPressure || theLine2.displayFlags == DataDisplay.minimum_ColdPressure || theLine2.displayFlags == DataDisplay.maximum_ColdPressure)
                            {
                                BelmeLor.DataLogCore.SensorDataSource[] theData = (BelmeLor.DataLogCore.SensorDataSource[])theLine2.sensorData;

                                if (!iskPa)
                                    theLabel.s1 = "w" + (theLine2.wheelIndex + 1).ToString() + " " + ((int)DataConv.ByteToPSI((int)theData[theLine2.whMOverIdx].ColdPressure)).ToString() + " PSI";
                                else
                                    theLabel.s1 = "w" + (theLine2.wheelIndex + 1).ToString() + " " + ((int)DataConv.ByteToKPA((int)theData[theLine2.whMOverIdx].ColdPressure)).ToString() + " kPa";
                            }
                            else if (theLine2.displayFlags == DataDisplay.presMax || theLine2.displayFlags == DataDisplay.average_MaxPressure || theLine2.displayFlags == DataDisplay.minimum_MaxPressure || theLine2.displayFlags == DataDisplay.maximum_MaxPressure)
                            {
                                BelmeLor.DataLogCore.SensorDataSource[] theData = (BelmeLor.DataLogCore.SensorDataSource[])theLine2.sensorData;

                                if (!iskPa)
                                    theLabel.s1 = "w" + (theLine2.wheelIndex + 1).ToString() + " " + ((int)DataConv.ByteToPSI((int)theData[theLine2.whMOverIdx].MaxPressure)).ToString() + " PSI";
                                else
                                    theLabel.s1 = "w" + (theLine2.wheelIndex + 1).ToString() + " " + ((int)DataConv.ByteToKPA((int)theData[theLine2.whMOverIdx].MaxPressure)).ToString() + " kPa";
                            }

                            // Width of the value part, measured from the second space-separated
                            // part.
                            textWidth = bGFX.MeasureString(theLabel.s1.Split(' ')[1], fntLblLarge).Width;

                            // Single box: 7 pixels above the point, the value width plus 55 *
                            // rConst wide, 20 * rConst tall.
                            Rectangle rect = new Rectangle(curX + 5, yLast1 - 7, (int)textWidth + 55 * rConst, 20 * rConst);
                            theLabel.rect = rect;

                            // A box crossing the right edge moves left of the previous sample's x
                            // and points right.
                            if (theLabel.rect.Right > crect.Right)
                            {
                                theLabel.rect.Location = new Point(xLast - 5 - theLabel.rect.Width, theLabel.rect.Location.Y);
                                theLabel.flipped = true;
                            }

                            if (graphMode != graphingMode.mode_Mouse)
                                theLine2.whMOverIdx++;

                            // An empty s2 marks a single-box label for the drawing loop.
                            theLabel.s2 = string.Empty;
                            theLabel.b1 = bPoint;
                            theLabel.b2 = bPoint2;
                        }

                        // In mode_Mouse every label is kept; otherwise only those whose hovered
                        // sample qualified.
                        if (graphMode == graphingMode.mode_Mouse || (graphMode != graphingMode.mode_Mouse && doMouse != false))
                        {
                            labelList.Add(theLabel);
                        }
                    }
                    #endregion

                    //Sort list
                    if (labelList.Count > 0) labelList.Sort(comparer);
                    // With labels sorted by vertical centre, each intersecting pair is pushed
                    // apart one pixel per pass, the earlier (upper) one up and the later one down,
                    // until no two boxes intersect.
                    while (true)
                    {
                        bool intersecting = false;
                        for (int iLabels = 0; iLabels < labelList.Count; iLabels++)
                            for (int jLabels = iLabels; jLabels < labelList.Count; jLabels++)
                            {
                                if (iLabels != jLabels)
                                    if (labelList[iLabels].rect.IntersectsWith(labelList[jLabels].rect))
                                    {
                                        labelList[iLabels].rect.Offset(0, -1);
                                        labelList[jLabels].rect.Offset(0, 1);
                                        intersecting = true;
                                    }
                            }

                        if (!intersecting) break;
                    }
                    // Vertical text adjustment applied to every DrawString below.
                    int offset = -6;
                    foreach (MouseOverLabel theLabel in labelList)
                    {
                        int x_Pos;

                        x_Pos = 0;
                        // Extra horizontal gap between the value and the unit.
                        x_Pos = 4;
                        // At double scale the boxes move 20 pixels higher.
                        if (rConst == 2)
                        {
                            theLabel.rect.Y -= 20;
                            theLabel.rectLo.Y -= 20;
                        }

                        // Single box: its width is recomputed from the measured parts plus 40 *
                        // rConst, a small black triangle on the near side points at the sample at
                        // mid-height, and the text is drawn in two or three parts depending on how
                        // many space-separated parts it has.
                        if (theLabel.s2 == string.Empty)
                        {
                            int y = theLabel.rect.Top + theLabel.rect.Height / 2;
                            string[] s = theLabel.s1.Split(' ');
                            float w1 = 0;
                            // w1 is the width of the large-font part, which decides where the unit
                            // starts.
                            if (s.Length == 2) w1 = bGFX.MeasureString(theLabel.s1.Split(' ')[0], fntLblLarge).Width;
                            if (s.Length == 3) w1 = bGFX.MeasureString(theLabel.s1.Split(' ')[1], fntLblLarge).Width;
                            float w2 = bGFX.MeasureString(theLabel.s1.Split(' ')[s.Length - 1], fntLblSmall).Width;
                            theLabel.rect.Width = (int)w1 + (int)w2 + 40 * rConst;

                            bGFX.FillPolygon(brsBlack, new Point[] { new Point(theLabel.flipped ? theLabel.rect.Right + (5 * rConst) : theLabel.rect.Left - (5 * rConst), y), new Point(theLabel.flipped ? theLabel.rect.Right : theLabel.rect.Left, y - (4 * rConst)), new Point(theLabel.flipped ? theLabel.rect.Right : theLabel.rect.Left, y + (4 * rConst)) });
                            // White first, then the lifted line colour over it.
                            bGFX.FillRectangle(theLabel.b1, theLabel.rect);
                            bGFX.FillRectangle(theLabel.b2, theLabel.rect);
                            bGFX.DrawRectangle(pBlack, theLabel.rect);
                            if (rConst == 2)
                            {
                                bGFX.DrawRectangle(pBlack, new Rectangle(theLabel.rect.X - 1, theLabel.rect.Y - 1, theLabel.rect.Width + 2, theLabel.rect.Height + 2));
                            }
                            if (s.Length == 2)
                            {
                                bGFX.DrawString(s[0], fntLblLarge, brsBlack, theLabel.rect.Left + (3 * rConst), theLabel.rect.Top + 7 + offset);
                                bGFX.DrawString(s[1], fntLblSmall, brsBlack, theLabel.rect.Left + (4 * rConst) + w1 + x_Pos, theLabel.rect.Top + 10 + offset);
                            }
                            if (s.Length == 3)
                            {
                                // Three parts: small wheel tag, large value at 30 * rConst, small
                                // unit right after the value.
                                bGFX.DrawString(s[0], fntLblSmall, brsBlack, theLabel.rect.Left + (3 * rConst), theLabel.rect.Top + 10 + offset);
                                bGFX.DrawString(s[1], fntLblLarge, brsBlack, theLabel.rect.Left + (30 * rConst), theLabel.rect.Top + 7 + offset);
                                bGFX.DrawString(s[2], fntLblSmall, brsBlack, theLabel.rect.Left + (31 * rConst) + w1 + x_Pos, theLabel.rect.Top + 10 + offset);
                            }
                        }
                        else
                        {
                            // rectLo is re-anchored to the bottom of the block after nudging and
                            // rect shrinks back to one box height, so the pair moves together; the
                            // triangles sit at the bottom of the upper box and the top of the
                            // lower one.
                            theLabel.rectLo.Location = new Point(theLabel.rectLo.Location.X, theLabel.rect.Bottom - 20);
                            theLabel.rect.Height = 20 * rConst;
                            float w1 = bGFX.MeasureString(theLabel.s1.Split(' ')[1], fntLblLarge).Width;
                            float w2 = bGFX.MeasureString(theLabel.s2.Split(' ')[1], fntLblLarge).Width;

                            bGFX.FillPolygon(brsBlack, new Point[] { new Point(theLabel.flipped ? theLabel.rect.Right + (5 * rConst) : theLabel.rect.Left - (5 * rConst), theLabel.rect.Bottom), new Point(theLabel.flipped ? theLabel.rect.Right : theLabel.rect.Left, theLabel.rect.Bottom), new Point(theLabel.flipped ? theLabel.rect.Right : theLabel.rect.Left, theLabel.rect.Bottom - (4 * rConst)) });
                            bGFX.FillPolygon(brsBlack, new Point[] { new Point(theLabel.flipped ? theLabel.rectLo.Right + (5 * rConst) : theLabel.rectLo.Left - (5 * rConst), theLabel.rectLo.Top), new Point(theLabel.flipped ? theLabel.rectLo.Right : theLabel.rectLo.Left, theLabel.rectLo.Top), new Point(theLabel.flipped ? theLabel.rectLo.Right : theLabel.rectLo.Left, theLabel.rectLo.Top + (4 * rConst)) });

                            bGFX.FillRectangle(theLabel.b1, theLabel.rect);
                            bGFX.FillRectangle(theLabel.b2, theLabel.rect);
                            bGFX.FillRectangle(theLabel.b1, theLabel.rectLo);
                            bGFX.FillRectangle(theLabel.b2, theLabel.rectLo);
                            bGFX.DrawRectangle(pBlack, theLabel.rect);
                            bGFX.DrawRectangle(pBlack, theLabel.rectLo);
                            if (rConst == 2)
                            {
                                bGFX.DrawRectangle(pBlack, new Rectangle(theLabel.rect.X - 1, theLabel.rect.Y - 1, theLabel.rect.Width + 2, theLabel.rect.Height + 2));
                                bGFX.DrawRectangle(pBlack, new Rectangle(theLabel.rectLo.X - 1, theLabel.rectLo.Y - 1, theLabel.rectLo.Width + 2, theLabel.rectLo.Height + 2));
                            }
                            // Both boxes use the three-part layout: small wheel tag, large value,
                            // small unit.
                            bGFX.DrawString(theLabel.s1.Split(' ')[0], fntLblSmall, brsBlack, theLabel.rect.Left + (3 * rConst), theLabel.rect.Top + 10 + offset);
                            bGFX.DrawString(theLabel.s1.Split(' ')[1], fntLblLarge, brsBlack, theLabel.rect.Left + (30 * rConst), theLabel.rect.Top + 7 + offset);
                            bGFX.DrawString(theLabel.s1.Split(' ')[2], fntLblSmall, brsBlack, theLabel.rect.Left + (31 * rConst) + w1 + x_Pos, theLabel.rect.Top + 10 + offset);

                            bGFX.DrawString(theLabel.s2.Split(' ')[0], fntLblSmall, brsBlack, theLabel.rectLo.Left + (3 * rConst), theLabel.rectLo.Top + 10 + offset);
                            bGFX.DrawString(theLabel.s2.Split(' ')[1], fntLblLarge, brsBlack, theLabel.rectLo.Left + (30 * rConst), theLabel.rectLo.Top + 7 + offset);
                            bGFX.DrawString(theLabel.s2.Split(' ')[2], fntLblSmall, brsBlack, theLabel.rectLo.Left + (31 * rConst) + w2 + x_Pos, theLabel.rectLo.Top + 10 + offset);
                        }
                    }
                }
            }

            // Frame around the graph with a darker top line; at double scale the pens are 2.5 wide
            // and the rectangle is inset by one pixel so the thick border stays inside the bitmap.
            if (rConst == 2)
            {
                pGray = new Pen(pGray.Color, 2.5F);
                pGrayOutline = new Pen(pGrayOutline.Color, 2.5F);
                bGFX.DrawRectangle(pGray, crect.Left + 1, crect.Top + 1, crect.Width - 3, crect.Height - 2);
                bGFX.DrawLine(pGrayOutline, crect.Left + 1, crect.Top + 1, crect.Width - 1, crect.Top + 1);
            }
            else
            {
                bGFX.DrawRectangle(pGray, crect.Left, crect.Top, crect.Width - 1, crect.Height - 1);
                bGFX.DrawLine(pGrayOutline, crect.Left, crect.Top, crect.Width - 1, crect.Top);
            }

            // A single copy of the finished bitmap, so partly drawn states are not shown.
            gdev.DrawImage(BackBuffer, 0, 0);

            // Brushes are released only after the copy, since labels referenced some of them until
            // now.
            foreach (Brush b in disposeList)
                b.Dispose();
        }

        /// <summary>
        /// Paints through RenderGraph with the hover parts enabled. Any exception during rendering
        /// leaves a plain white surface instead of escaping from the paint handler.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                RenderGraph(pe.Graphics, ClientRectangle, true);
            }
            catch (Exception e)
            {
                pe.Graphics.Clear(Color.White);
            }
            base.OnPaint(pe);
        }

        /// <summary>
        /// Packs RGB into 0x00BBGGRR, the Win32 COLORREF byte order: Red in the low byte, Blue in
        /// bits 16–23. Example: R 0x12, G 0x34, B 0x56 give 0x563412.
        /// </summary>
        private uint penColour(byte Red, byte Green, byte Blue)
        {
            uint rtn = 0;
            rtn += (uint)Blue << 16;
            rtn += (uint)Green << 8;
            rtn += Red;

            return rtn;
        }

        /// <summary>
        /// Holds a two-int point laid out like the Win32 POINT struct.
        /// </summary>
        internal class w32
        {
            public struct POINT
            {
                public int X;
                public int Y;
            }
        }

        /// <summary>
        /// Orders labels top to bottom by the vertical centre of rect. Example: a box from 10 to 30
        /// (centre 20) against one centred at 50 gives -30, so it sorts first.
        /// </summary>
        private int comparer(MouseOverLabel mol1, MouseOverLabel mol2)
        {
            int y1 = (mol1.rect.Top + mol1.rect.Bottom) / 2;
            int y2 = (mol2.rect.Top + mol2.rect.Bottom) / 2;
            return y1 - y2;
        }

        /// <summary>
        /// One hover label: rect is the main box (the max value for min-max), rectLo the lower box
        /// for min-max, b1 and b2 the fills, s1 and s2 the texts (s2 empty for a single box), and
        /// flipped whether it sits left of its point.
        /// </summary>
        internal class MouseOverLabel
        {
            public Rectangle rect;
            public Rectangle rectLo;
            public Brush b1;
            public Brush b2;
            public string s1;
            public string s2;
            public bool flipped;

            public MouseOverLabel()
            {
            }
        }

        /// <summary>
        /// Left empty so the background is not erased before OnPaint; RenderGraph covers every
        /// pixel of the bitmap, and skipping the erase avoids a blank flash between frames.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Puts each series' hover index in the middle of its window, clamped to the window.
        /// Example: begin 10 and end 31 give 10 + 21 / 2 = 20.
        /// </summary>
        private void DatalogGraph_MouseEnter(object sender, EventArgs e)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                DLLine theLine = lines[i];
                theLine.whMOverIdx = theLine.whBeginIdx + ((theLine.whEndIdx - theLine.whBeginIdx) / 2);
                theLine.whMOverIdx = Math.Max(Math.Min(theLine.whMOverIdx, theLine.whEndIdx), theLine.whBeginIdx); 
            }
        }

        /// <summary>
        /// Buttons reported by the latest mouse event.
        /// </summary>
        private MouseButtons iMouseButtons;
        /// <summary>
        /// Ticks (100 ns units) of the last repaint request. Off the PPC path a move repaints only
        /// when more than cMinInvalidateInterval ticks have passed, which at 2000 is 0.2 ms.
        /// </summary>
        private long iLastInvalidateTime = 0;
        private long cMinInvalidateInterval = 2000;

        /// <summary>
        /// Records the press for drag tracking, starts the PPC throttle, and gives button overlays
        /// the first chance at a left click. If no overlay is hit, the press is handled as a move
        /// so the hover state updates, and Update repaints at once rather than waiting for the
        /// message queue.
        /// </summary>
        private void DatalogGraph_MouseDown(object sender, MouseEventArgs e)
        {
            isMouseDown = true;
            mouseMoveX = e.X;
            dragStart = new Point(e.X, e.Y);

            if (isPPC) tmrMouseOver.Enabled = true;

            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                //Calculate if the user clicked on a button overlay
                foreach (ButtonOverlay b in iButtonList)
                {
                    int drawLocX;
                    if ((b.anchor & AnchorStyles.Right) == AnchorStyles.Right)
                    {
                        // Right-anchored: pos.X is the distance from the right edge to the
                        // button's left edge.
                        drawLocX = ClientRectangle.Right - b.pos.X;
                    }
                    else
                    {
                        drawLocX = b.pos.X;
                    }

                    int drawLocY;
                    if ((b.anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom)
                    {
                        // Bottom-anchored: pos.Y is the distance from the bottom edge to the
                        // button's top edge.
                        drawLocY = ClientRectangle.Bottom - b.pos.Y;
                    }
                    else
                    {
                        drawLocY = b.pos.Y;
                    }

                    Rectangle r = new Rectangle(drawLocX, drawLocY, b.image.Width, b.image.Height);
                    // Hit test against the image's own size; a hit fires onClick and returns, so
                    // the press neither updates hover state nor repaints.
                    if (r.Contains(e.X, e.Y))
                    {
                        //this is the correct button
                        //Fire event
                        if(b.onClick != null) b.onClick(b, EventArgs.Empty);
                        return;
                    }
                }
            }

            iMouseButtons = e.Button;
            // Treats the press as a move so the hover indices follow it before the repaint.
            DatalogGraph_MouseMove(this, e);

            Invalidate();
            Update();
            iLastInvalidateTime = DateTime.Now.Ticks;
        }

        /// <summary>
        /// Ends a press: on the PPC path the throttle stops and the hover display is turned off,
        /// then the control repaints at once.
        /// </summary>
        private void DatalogGraph_MouseUp(object sender, MouseEventArgs e)
        {
            isMouseDown = false;

            if (isPPC)
            {
                tmrMouseOver.Enabled = false;
                mouseOver = false;
            }

            iMouseButtons = e.Button;

            Invalidate();
            Update();
            iLastInvalidateTime = DateTime.Now.Ticks;
        }

        /// <summary>
        /// Receives the series list; each DLLine's whMOverIdx is its hovered sample.
        /// </summary>
        public delegate void MouseMoveEvent(List<DLLine> lines);

        /// <summary>
        /// secondsChange is the window-time change implied by the drag, derived from tWDiff and the
        /// pixel distance.
        /// </summary>
        public delegate void MouseDragged(int secondsChange);

        public delegate void ButtonClick(object sender, EventArgs e);

        /// <summary>
        /// Settings of one image button; pos is an offset from the anchored edges, onClick runs
        /// when a left click lands on the image, and the alpha values and tPeriod are stored as
        /// given.
        /// </summary>
        public class ButtonOverlay
        {
            public Image image;
            public Point pos;
            public AnchorStyles anchor;
            public float offAlpha;
            public float onAlpha;
            public float hoverAlpha;
            public ButtonClick onClick;
            public int tPeriod;
        }

        /// <summary>
        /// Maps the pointer x to a window time, moves each data series' hover index to the first
        /// sample after that time within its window, decides whether the hovered sample may show a
        /// label, reports left-button drags as time changes, and asks for a repaint. On the PPC
        /// path it detaches itself at the end until the timer adds it back.
        /// </summary>
        private void DatalogGraph_MouseMove(object sender, MouseEventArgs e)
        {
            bool invalidate = false;

            if ((mouseYPos != e.Y) || (mouseXPos != e.X))
            {
                mouseXPos = e.X;
                mouseYPos = e.Y;
                invalidate = true;
            }

            Boolean areButtonsClicked = false;
            iMouseButtons = e.Button;

            xCurrent = e.X;

            // Example: tWBegin 1000, tWDiff 3600, width 720 and x 180 give 1000 + 180 * 3600 / 720
            // = 1900.
            tWMouseOver = tWBegin + (uint)(xCurrent * tWDiff / ClientRectangle.Width);
            DLLine theLine;
            for (int ii = 0; ii < lines.Count; ii++)
            {
                theLine = lines[ii];
                uint mOverIdx = theLine.whMOverIdx;

                // Limit and power series and empty series have no hover index to move.
                if (theLine.displayFlags == DataDisplay.powerRegions ||
                        theLine.displayFlags == DataDisplay.tempLimit ||
                        theLine.displayFlags == DataDisplay.presLimit_Cold ||
                        theLine.displayFlags == DataDisplay.presLimit_Hi ||
                        theLine.sensorData ==  null ||
                        theLine.sensorData.Length <= 0)
                    continue;

                // Hover starts on for this series; the checks below can turn it off.
                theLine.isWHMOverOn = true;
                // First walks back while the next sample is later than the pointer time, or the
                // index sits at whEndIdx, stopping at whBeginIdx and at 0; then walks forward
                // while the current sample is at or before that time, stopping at whEndIdx.
                // Example: samples at 1800, 1850, 1950 at indices 5 to 7 with pointer time 1900
                // end at index 7.
                while (theLine.whMOverIdx > 0 && theLine.whMOverIdx > theLine.whBeginIdx && (theLine.whMOverIdx == theLine.whEndIdx || theLine.sensorData[theLine.whMOverIdx + 1].Time > tWMouseOver))
                {
                    theLine.whMOverIdx--;
                }
                while(theLine.whMOverIdx < theLine.whEndIdx && theLine.sensorData[theLine.whMOverIdx].Time <= tWMouseOver) 
                {
                    theLine.whMOverIdx++;
                }

                // A changed index for any series forces a repaint even if the pointer itself did
                // not move.
                if (mOverIdx != theLine.whMOverIdx) invalidate = true;
                
                // Temperature and cold-pressure series plot only Internal samples, so a hovered
                // sample without that flag shows no label.
                if (theLine.displayFlags == DataDisplay.presCold || theLine.displayFlags == DataDisplay.tempMax || theLine.displayFlags == DataDisplay.average_ColdPressure || theLine.displayFlags == DataDisplay.maximum_ColdPressure || theLine.displayFlags == DataDisplay.minimum_ColdPressure || theLine.displayFlags == DataDisplay.average_Temperature || theLine.displayFlags == DataDisplay.maximum_Temperature || theLine.displayFlags == DataDisplay.minimum_Temperature) {
                    BelmeLor.DataLogCore.SensorDataSource[] theData = (BelmeLor.DataLogCore.SensorDataSource[])theLine.sensorData;
                    if (theData[theLine.whMOverIdx].Internal == false) theLine.isWHMOverOn = false;
                }
                
                // A hovered sample that starts a logging run (Resume false) turns the label off
                // for sensor series; motion and diagnostic series are exempt.
                if (!theLine.sensorData[theLine.whMOverIdx].Resume && theLine.sensorData.GetType() != typeof(BelmeLor.DataLogCore.MotionDataSource[]) && theLine.sensorData.GetType() != typeof(BelmeLor.DataLogCore.SensorDiagnosticSource[])) theLine.isWHMOverOn = false;
            }
            // The PPC path handles every processed move, since the timer already limits the rate;
            // otherwise only a real change after cMinInvalidateInterval ticks triggers the work.
            if (isPPC || (invalidate && (DateTime.Now.Ticks - iLastInvalidateTime > cMinInvalidateInterval)))
            {
                iLastInvalidateTime = DateTime.Now.Ticks;

                // Drags are reported only with the left button, with the pointer inside the
                // control and with a subscriber present.
                if ((e.Button == MouseButtons.Left) && (e.X > -1 && e.X < Width && e.Y > -1 && e.Y < Height) && MouseDraggedInSeconds != null)
                {
                    areButtonsClicked = false;

                    foreach (ButtonOverlay b in iButtonList)
                    {
                        // A drag that began inside a 32 by 30 pixel area measured pos.X from the
                        // right edge and pos.Y from the top of any button is ignored.
                        if (dragStart.X > Width - b.pos.X - 1 && dragStart.X < Width - b.pos.X + 32 && dragStart.Y > b.pos.Y && dragStart.Y < b.pos.Y + 30)
                        {
                            areButtonsClicked = true;
                            break;
                        }
                    }
                    if (areButtonsClicked == false)
                    {
                        // uint times int is evaluated as long, so the sign survives. Example:
                        // tWDiff 3600, width 720 and a move from x 200 to 180 give 3600 * 20 / 720
                        // = 100; dragging right gives a negative change.
                        int secondsChange = (int)(tWDiff * (mouseMoveX - e.X) / Width);
                        MouseDraggedInSeconds(secondsChange);
                        // The next step measures from here, so each report covers only new
                        // movement.
                        mouseMoveX = e.X;
                    }
                }
                Invalidate();

                // Subscribers are told only when the pointer or a hover index actually changed.
                if (invalidate && MousePositionChanged != null)
                {
                    MousePositionChanged(lines);
                }
            }
            // Turns the hover band and labels on for the next render.
            mouseOver = true;
            // PPC throttle: detach until the next timer tick adds the handler back.
            if (isPPC) MouseMove -= graphMouseMove;
        }

        /// <summary>
        /// Hides the hover band and labels and repaints at once.
        /// </summary>
        private void DatalogGraph_MouseLeave(object sender, EventArgs e)
        {
            mouseOver = false;

            Invalidate();
            Update();
        }

        /// <summary>
        /// Replaces the bitmap and its Graphics at the new size and disposes the old pair; when
        /// none exists yet, RenderGraph creates it on the next paint. Update repaints right away
        /// instead of waiting for the message queue.
        /// </summary>
        private void DatalogGraph_Resize(object sender, EventArgs e)
        {
            if (BackBuffer != null)
            {
                BackBuffer.Dispose();
                bGFX.Dispose();

                BackBuffer = new Bitmap(Width, Height);
                bGFX = Graphics.FromImage(BackBuffer);
            }

            Invalidate();
            Update();
        }

        /// <summary>
        /// True between a press and its release.
        /// </summary>
        bool isMouseDown = false;

        /// <summary>
        /// Re-attaches the shared move handler that DatalogGraph_MouseMove removed on the PPC path,
        /// letting the next move through.
        /// </summary>
        private void tmrMouseOver_Tick(object sender, EventArgs e)
        {
            MouseMove += graphMouseMove;
        }
    }
}
