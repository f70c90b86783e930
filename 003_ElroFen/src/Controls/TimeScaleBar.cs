/*
 * A Windows Forms control that draws a horizontal time scale for a range, with tick marks, date
 * labels and a highlighted window inside that range, and lets the user drag, resize or page that
 * window with the mouse. setRange stores the range, and recalcTicks picks a tick unit and step
 * count from the range length and maps the window dates to pixel edges. OnPaint draws everything
 * into an off-screen bitmap and copies it to the screen in one call. The mouse handlers share
 * press flags: OnMouseDown sets them, OnMouseMove reads them and either changes the window through
 * setWindow or raises events, and OnMouseUp clears them. Pixel and time conversions both keep a
 * 4-pixel margin at each side of the client area.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;

using BelmeLor;
using TimeZoneInfo = BelmeLor.TimeZoneInfo;

namespace ElroFen.Controls
{
    public class TimeScaleBar : Control
    {
        /// <summary>
        /// Signature shared by both window events; the arguments are the window's begin and end.
        /// </summary>
        public delegate void RangeChanged(DateTime tBegin, DateTime tEnd);
        private IContainer components;
        ImageList imgLstHandles;
        ImageList imgLstBGSliders;
        ImageList imgLstLegend;
        /// <summary>
        /// Scale factor for legend drawing: legend image heights and tick lengths are multiplied by
        /// it, and a value of 2 makes OnPaint switch to 2.5-pixel tick pens.
        /// </summary>
        public int resizeConstant = 1;

        /// <summary>
        /// Full range shown by the bar; tDiff holds tEnd - tBegin and is the divisor in xFromDate,
        /// so it must be refreshed whenever the bounds change.
        /// </summary>
        private DateTime tBegin, tEnd;
        /// <summary>
        /// Range length, recomputed by setRange and recalcTicks but not by the timeBegin/timeEnd
        /// setters.
        /// </summary>
        public TimeSpan tDiff;
        /// <summary>
        /// Window length, kept current by setWindow and read by the minimum-size checks in
        /// OnMouseMove.
        /// </summary>
        public TimeSpan tWinDiff;

        /// <summary>
        /// Window sub-range; its pixel edges are cached in xTSliderBegin and xTSliderEnd, so the
        /// two must be updated together.
        /// </summary>
        private DateTime tWindowBegin, tWindowEnd;

        #region Dragging members
        
        /// <summary>
        /// Pixel x of the window's left and right edges, as used by painting and hit testing.
        /// </summary>
        public int xTSliderBegin, xTSliderEnd;
        /// <summary>
        /// Pointer x at the last press or move, so each move computes a delta relative to the
        /// previous event.
        /// </summary>
        int xSlideInitial;
        /// <summary>
        /// Per-move pixel delta, stored with its sign flipped from the pointer motion unless an
        /// edge drag overrides it, then turned into time with timeDiffFromX.
        /// </summary>
        public int xSlideDiff;
        /// <summary>
        /// Previous move x, used only to set isSlideLeft and isSlideRight.
        /// </summary>
        int xSlideSave;
        /// <summary>
        /// Distances from the press point to each window edge, recorded when the press lands on the
        /// window body.
        /// </summary>
        int slideOffsetLeft, slideOffsetRight;
        #endregion

        /// <summary>
        /// Tick granularity chosen by recalcTicks; none means no ticks are drawn.
        /// </summary>
        private enum timeScaleUnit
        {
            none, hours, half_day, day, half_month, month, year
        }

        timeScaleUnit tsUnit;
        bool showWindow;
        /// <summary>
        /// Number of fine steps across the range (days, hours, minutes or seconds by unit); the
        /// tick loop in OnPaint runs this many times and advances one step per iteration.
        /// </summary>
        long ticksLoNumber;
        /// <summary>
        /// Approximate pixel width of one major step, recomputed at the start of each paint.
        /// </summary>
        int tickWidth;
        
        /// <summary>
        /// When true, the window edges have drag handles and can be resized, and the window gets a
        /// coloured bar.
        /// </summary>
        bool isDynamicRange;
        /// <summary>
        /// Legend mode draws stretched end images and vertical two-line labels instead of the tiled
        /// tick background.
        /// </summary>
        bool isLegend;
        /// <summary>
        /// When true, recalcTicks and setWindow place the window edges just outside the control,
        /// and ranges up to 3 days use the half-day unit.
        /// </summary>
        bool isPPC = true;
        /// <summary>
        /// Month abbreviations indexed by Month - 1 for the labels.
        /// </summary>
        string[] months = new string[]{ "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec"};
        Pen pGray = new Pen(Color.Gray), pGrayOutline = new Pen(Color.FromArgb(52, 52, 52));
        Pen pBlack = new Pen(Color.Black), pWhite = new Pen(Color.White);
        /// <summary>
        /// brsBG takes BackColor once at construction, so later BackColor changes do not reach it.
        /// </summary>
        Brush brsBG, brsWhite = new SolidBrush(Color.White), brsBlack = new SolidBrush(Color.Black), brsGreyLegend = new SolidBrush(Color.FromArgb(200, 200, 200)), brsGreySlider = new SolidBrush(Color.FromArgb(210, 211, 214));
        Pen pDrawTick = new Pen(Color.FromArgb(210, 210, 210)), pDrawTickDn = new Pen(Color.FromArgb(140, 150, 160));
        Pen pWinBlueHigh = new Pen(Color.FromArgb(154, 177, 212)), pWinBlueHighDn = new Pen(Color.FromArgb(136, 162, 206)), pWinBlueLow = new Pen(Color.FromArgb(29, 42, 74));
        Brush brsWinBlueBar = new SolidBrush(Color.FromArgb(157, 203, 245)), brsWinBlueBarDn = new SolidBrush(Color.FromArgb(100, 174, 241));

        Bitmap imgHandleDn, imgHandleUp, imgBgLegend, imgBgBlue, imgBgBlue_dn, imgBgGrey, imgBgPPCLegend_up_l, imgBgPPCLegend_up_r, imgBgPPCLegend_dn_l, imgBgPPCLegend_dn_r;

        /// <summary>
        /// Font used for both measuring and drawing labels.
        /// </summary>
        Font fntText = new Font("Arial", 9f, FontStyle.Regular);
        /// <summary>
        /// Off-screen bitmap and its Graphics; OnPaint creates them on first use and the Resize
        /// handler rebuilds them at the new size.
        /// </summary>
        Bitmap BackBuffer;
        Graphics bGFX;

        /// <summary>
        /// Set at the start of each paint and cleared after the first date label, so that only the
        /// first label can carry extra context such as the year or the month and day.
        /// </summary>
        bool drawFirstTick;

        /// <summary>
        /// Mouse state set in OnMouseDown and cleared in OnMouseUp; Left/Right mean an edge handle,
        /// Dn alone means the window body, and Jump means the area outside the window.
        /// </summary>
        public bool isWindowLeftDn, isWindowRightDn, isWindowDn, isWindowJumpLeft, isWindowJumpRight, isSlideLeft, isSlideRight;
        /// <summary>
        /// Multicast delegates behind the two events; each is null until a handler is added.
        /// </summary>
        private RangeChanged slideWindowHandlers, resizeWindowHandlers;
        /// <summary>
        /// Zone that tick times are converted into before labels are chosen; it starts as UTC.
        /// </summary>
        private TimeZoneInfo iTZI = TimeZoneInfo.Utc;

        /// <summary>
        /// Raised during body drags, and during any drag when the range is not dynamic, with the
        /// window shifted by the drag; on this path the control does not change its own window.
        /// </summary>
        public event RangeChanged iSlideWindow
        {
            add { slideWindowHandlers += value; }
            remove { slideWindowHandlers -= value; }
        }

        /// <summary>
        /// Raised after an edge drag changes the window, and on every mouse up whether or not a
        /// jump happened.
        /// </summary>
        public event RangeChanged iResizeWindow
        {
            add { resizeWindowHandlers += value; }
            remove { resizeWindowHandlers -= value; }
        }

        /// <summary>
        /// doChangeDynScale is set when an edge drag is clamped to the minimum pixel width; this
        /// class only sets it.
        /// </summary>
        public bool doChangeDynScale, isMouseDown;

        public bool IsDynamicRange
        {
            get { return isDynamicRange; }
            set { isDynamicRange = value; }
        }

        public bool IsLegend
        {
            get { return isLegend; }
            set { isLegend = value; }
        }

        /// <summary>
        /// Writes tEnd directly without touching tDiff, the ticks or the slider pixels; call
        /// setRange or recalcTicks afterwards.
        /// </summary>
        public DateTime timeEnd
        {
            get { return tEnd; }
            set { tEnd = value; }
        }
        public DateTime timeBegin
        {
            get { return tBegin; }
            set { tBegin = value; }
        }
        public DateTime TWindowBegin
        {
            get { return tWindowBegin; }
            set { tWindowBegin = value; }
        }
        public DateTime TWindowEnd
        {
            get { return tWindowEnd; }
            set { tWindowEnd = value; }
        }

        /// <summary>
        /// Both bounds start equal, so the range length is zero until setRange supplies a real one.
        /// </summary>
        public TimeScaleBar()
        {
            tBegin = new DateTime(2007, 11, 30);
            tEnd = new DateTime(2007, 11, 30);
            brsBG = new SolidBrush(this.BackColor);
            // Attaches the Resize handler and sets the default size.
            InitializeComponent();
            showWindow = true;
        }

        /// <summary>
        /// Only drops references and does not dispose anything; because imgBgGrey becomes null, the
        /// next OnPaint reloads the PPC images and builds a new back buffer.
        /// </summary>
        public void cleanup()
        {
            bGFX = null;
            BackBuffer = null;
            imgBgGrey = null;
            imgBgPPCLegend_dn_l = null;
            imgBgPPCLegend_dn_r = null;
            imgBgPPCLegend_up_l = null;
            imgBgPPCLegend_up_r = null;
        }
        /// <summary>
        /// Takes effect on the next paint, where each tick time is converted with this zone.
        /// </summary>
        public void setTimeZone(TimeZoneInfo tzi)
        {
            iTZI = tzi;
        }

        /// <summary>
        /// Chooses the unit from the range length and sets ticksLoNumber in that unit's fine steps.
        /// For example, a 30-day range exceeds 16 days, so it is half_month with 720 hourly steps,
        /// and a 200-day range is month with 4800 steps.
        /// </summary>
        public void recalcTicks()
        {
            tDiff = tEnd - tBegin;
            tsUnit = timeScaleUnit.none;
            // Above 450 days there is one step per day, so a 500-day range gives 500 steps.
            if (tDiff.TotalDays > 450)                  //YEAR
            {
                tsUnit = timeScaleUnit.year;
                ticksLoNumber = (long)tDiff.TotalDays;
            }
            else if (tDiff.TotalDays > 100)             //MONTH
            {
                tsUnit = timeScaleUnit.month;
                ticksLoNumber = (int)tDiff.TotalHours;
            }
            else if (tDiff.TotalDays > 16)              //HALT_MONTH
            {
                tsUnit = timeScaleUnit.half_month;
                ticksLoNumber = (int)tDiff.TotalHours;
            }
            else if (tDiff.TotalDays > 3)              //DAY
            {
                tsUnit = timeScaleUnit.day;
                ticksLoNumber = (int)tDiff.TotalMinutes;
            }
            else if (tDiff.TotalHours > 20 ||isPPC)              //HALF_DAY
            {
                tsUnit = timeScaleUnit.half_day;
                ticksLoNumber = (int)tDiff.TotalMinutes;
            }
            else                                        //HOURS
            {
                tsUnit = timeScaleUnit.hours;
                ticksLoNumber = (int)tDiff.TotalSeconds;
            }

            // In PPC mode the edges sit 4 pixels outside the control so the window covers the
            // whole width; otherwise the window dates are mapped with xFromDate, which needs a
            // non-zero tDiff.
            if (showWindow)
            {
                if (isPPC)
                {
                    xTSliderBegin = -4;
                    xTSliderEnd = Width + 4;
                }
                else
                { 
                    xTSliderBegin = xFromDate(tWindowBegin);
                    xTSliderEnd = xFromDate(tWindowEnd);
                }
            }
        }

        /// <summary>
        /// Stores the window, updates tWinDiff and recomputes the pixel edges; it does not repaint,
        /// so callers must invalidate.
        /// </summary>
        public void setWindow(DateTime tBegin, DateTime tEnd)
        {
            this.tWindowBegin = tBegin;
            this.tWindowEnd = tEnd;
            tWinDiff = tEnd - tBegin;
            if (showWindow)
            {
                if (isPPC)
                {
                    xTSliderBegin = -4;
                    xTSliderEnd = Width + 4;
                }
                else
                {
                    xTSliderBegin = xFromDate(tWindowBegin);
                    xTSliderEnd = xFromDate(tWindowEnd);
                }
            }
        }

        /// <summary>
        /// Passing false for doRecalcTicks keeps the previous unit, step count and slider pixels
        /// until recalcTicks is called.
        /// </summary>
        public void setRange(DateTime tBegin, DateTime tEnd, bool doRecalcTicks)
        {
            this.tBegin = tBegin;
            this.tEnd = tEnd;
            this.tDiff = tEnd - tBegin;
            if (doRecalcTicks)
                recalcTicks();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {


            // Images are loaded once from embedded resources; imgBgGrey serves as the loaded
            // marker, which cleanup resets.
            if (imgBgGrey == null)
            {
                imgBgGrey = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.dl_LegendBG_PPC_disabled.png"));
                imgBgPPCLegend_up_l = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.dl_LegendBG_PPC_up_left.png"));
                imgBgPPCLegend_up_r = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.dl_LegendBG_PPC_up_right.png"));
                imgBgPPCLegend_dn_l = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.dl_LegendBG_PPC_dn_left.png"));
                imgBgPPCLegend_dn_r = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.dl_LegendBG_PPC_dn_right.png"));
            }

            // Recreates the tick pens on every paint while the scale factor is 2.
            if (resizeConstant == 2)
            {
                pDrawTick = new Pen(Color.FromArgb(210, 210, 210), 2.5f);
                pDrawTickDn = new Pen(Color.FromArgb(140, 150, 160), 2.5f);
            }

            #region fields
            // Drawable span between the 4-pixel margins, the same span that xFromDate and
            // dateFromX use.
            int width = this.ClientRectangle.Width - 8;
            Rectangle innerRectangle = new Rectangle(1, 1, 100, this.ClientRectangle.Height - 2);
            Point innerRectLocation = new Point(1, 1);
            Pen pSlider = new Pen(Color.Empty);
            innerRectangle.Location = innerRectLocation;
            int xPosition = 0;
            tickWidth = 0;
            drawFirstTick = true;
            // The buffer gets the client size at the first paint; later size changes are handled
            // by the Resize handler.
            if (BackBuffer == null)
            {
                BackBuffer = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
                bGFX = Graphics.FromImage(BackBuffer);
            }

            #endregion


            bool isTickDate = false, isTickTick = false;
            string str = "";

            int tmpX = 0;
            int tmpY = 0;

            /* ****** TICKS DRAWING ****** */
            switch (tsUnit)
            {
                #region switch
                case timeScaleUnit.year:
                    // Pixels per 30 days. For a client 408 wide and a 400-day range, 400 / (400 /
                    // 30) gives 30. The month and half_month cases give pixels per day (24 hours),
                    // day and half_day give pixels per hour (60 minutes), and hours gives pixels
                    // per 15 minutes (900 seconds).
                    tickWidth = (int)((this.ClientRectangle.Width - 8) / ((float)ticksLoNumber / 30f));
                    break;
                case timeScaleUnit.month:
                    tickWidth = (int)((this.ClientRectangle.Width - 8) / ((float)ticksLoNumber / 24f));
                    break;
                case timeScaleUnit.half_month:
                    tickWidth = (int)((this.ClientRectangle.Width - 8) / ((float)ticksLoNumber / 24f));
                    break;
                case timeScaleUnit.day:
                    tickWidth = (int)((this.ClientRectangle.Width - 8) / ((float)ticksLoNumber / 60f));
                    break;
                case timeScaleUnit.half_day:
                    tickWidth = (int)((this.ClientRectangle.Width - 8) / ((float)ticksLoNumber / 60f));
                    break;
                case timeScaleUnit.hours:
                    tickWidth = (int)((this.ClientRectangle.Width - 8) / ((float)ticksLoNumber / (60f * 15f)));
                    break;
                    #endregion
            }

            // Walking counter that starts at tBegin and moves forward one fine step per loop
            // iteration; it keeps tBegin's ticks with an Unspecified kind.
            DateTime tCounter = new DateTime(tBegin.Ticks, DateTimeKind.Unspecified);

            // Legend mode stretches 120x30 images at both ends; a disabled control shows the grey
            // image at both ends, and otherwise the pressed or released pair is chosen by
            // isMouseDown.
            if (isLegend) /// LEGEND
            {
                #region legend bitmap - draw!
                if (!Enabled)
                {
                    bGFX.DrawImage(imgBgGrey, new Rectangle(1, 1, 120 * resizeConstant, 30 * resizeConstant), new Rectangle(0, 0, 120, 30), GraphicsUnit.Pixel);
                    bGFX.DrawImage(imgBgGrey, new Rectangle(Width - 120 * resizeConstant - 1, 1, 120 * resizeConstant, 30 * resizeConstant), new Rectangle(0, 0, 120, 30), GraphicsUnit.Pixel);
                }
                else
                {
                    if (isMouseDown)
                    {
                        bGFX.DrawImage(imgBgPPCLegend_dn_l, new Rectangle(0, 1, 120 * resizeConstant, this.ClientRectangle.Height), new Rectangle(0, 0, 120, 30), GraphicsUnit.Pixel);
                        bGFX.DrawImage(imgBgPPCLegend_dn_r, new Rectangle(Width - 120 * resizeConstant, 1, 120 * resizeConstant, this.ClientRectangle.Height), new Rectangle(0, 0, 120, 30), GraphicsUnit.Pixel);
                    }
                    else
                    {
                        bGFX.DrawImage(imgBgPPCLegend_up_l, new Rectangle(0, 1, 120 * resizeConstant, this.ClientRectangle.Height), new Rectangle(0, 0, 120, 30), GraphicsUnit.Pixel);
                        bGFX.DrawImage(imgBgPPCLegend_up_r, new Rectangle(Width - 120 * resizeConstant, 1, 120 * resizeConstant, this.ClientRectangle.Height), new Rectangle(0, 0, 120, 30), GraphicsUnit.Pixel);
                    }

                }
                #endregion
            }
            else
            {
                #region tick's bitmap - draw!
                // Tiles the background every 100 pixels across the full client width.
                for (int i = 0; i < this.ClientRectangle.Width; i += 100)
                {
                    bGFX.DrawImage(imgBgGrey, i, 1);
                }
                #endregion
            }
            #region time window bitmap
            /* ****** TIME WINDOW ****** */
            if (showWindow && !isLegend)
            {
                // The window area is tiled in 100-pixel steps from the left edge; pSlider is
                // picked here and reused later for the edge lines, and dynamic ranges add a
                // 6-pixel bar at y=15 that is darker while the body is pressed.
                if (isWindowDn)
                {
                    pSlider = pWinBlueHighDn;
                    for (int i = this.xTSliderBegin; i < this.xTSliderEnd; i += 100)
                    {/// BORDERS WITH MOUSE DOWN
                        innerRectLocation.X = i;
                        innerRectangle.Width = ((i + 100 < this.xTSliderEnd) ? 100 : this.xTSliderEnd - i);
                        innerRectangle.Location = innerRectLocation;
                        bGFX.DrawImage(imgBgBlue_dn, i, 1);
                    }
                    if (this.IsDynamicRange)
                        bGFX.FillRectangle(brsWinBlueBarDn, xTSliderBegin, 15, xTSliderEnd - xTSliderBegin, 6);
                }
                else
                {
                    pSlider = pWinBlueHigh;
                    for (int i = this.xTSliderBegin; i < this.xTSliderEnd; i += 100)
                    {/// BORDERS WITH MOUSE UP	
                        innerRectLocation.X = i;
                        innerRectangle.Width = ((i + 100 < xTSliderEnd) ? 100 : xTSliderEnd - i);
                        innerRectangle.Location = innerRectLocation;
                        bGFX.DrawImage(imgBgBlue_dn, i, 1);

                    }
                    if (this.IsDynamicRange)
                        bGFX.FillRectangle(brsWinBlueBar, xTSliderBegin, 15, xTSliderEnd - xTSliderBegin, 6);
                }
            }

            #endregion


            #region tick drawing
            // Each iteration converts the current step to the chosen zone, decides whether it is a
            // labelled tick, a plain tick or neither, and advances tCounter by one step. The x
            // position is proportional to i, so step 360 of 720 with width 400 lands at 4 + 360 *
            // 400 / 720 = 204.
            for (long i = 0; i < ticksLoNumber; i++)
            {
                DateTime dt = TimeZoneInfo.ConvertTimeFromUtc(tCounter, iTZI); 
                

                switch (tsUnit)
                {
                    // The none unit draws nothing.
                    case timeScaleUnit.none:
                        continue;
                    case timeScaleUnit.year:
                        // Year unit: a tick on the first of each month, with a year label when
                        // that day is January 1.
                        if (dt.Day == 1)
                        {
                            if (dt.Month == 1)
                            {
                                isTickDate = true;
                                str = dt.ToString("yyyy");
                            }
                            isTickTick = true;
                        }
                        tCounter = tCounter.AddDays(1);
                        break;

                    case timeScaleUnit.month:
                        // Month unit: a tick at each midnight and a month label on the 1st. The
                        // date format leaves the {0} placeholder in place for string.Format to
                        // fill with the month name, with the year on a second line for January or
                        // for the first label in a non-dynamic range.
                        if (dt.Hour == 0)
                        {
                            if (dt.Day == 1)
                            {
                                isTickDate = true;
                                if (dt.Month == 1 || (this.drawFirstTick && !isDynamicRange))
                                    str = string.Format(dt.ToString("{0}\nyyyy"), months[(dt.Month - 1)]);
                                else
                                    str = months[(dt.Month - 1)];
                            }
                            isTickTick = true;
                        }
                        tCounter = tCounter.AddHours(1);
                        break;

                    case timeScaleUnit.half_month:
                        if (dt.Hour == 0)
                        {
                            // Half-month unit: every midnight gets a tick, and the 1st and 15th
                            // also get month, day and year.
                            if (dt.Day == 1 || dt.Day == 15)
                            {
                                isTickDate = true;
                                str = string.Format(dt.ToString("{0} d\nyyyy"), months[(dt.Month - 1)]);
                            }
                            isTickTick = true;
                        }
                        tCounter = tCounter.AddHours(1);
                        break;

                    case timeScaleUnit.day:
                        // Day unit: midnights are labelled with the day number, or with the month
                        // and day on the 1st of the month or the first label. In legend mode
                        // January 1 also gets a zero-padded two-digit year, so a year % 100 of 5
                        // gives "05". Other whole hours are plain ticks.
                        if (dt.Minute == 0)
                        {
                            if (dt.Hour == 0)
                            {
                                isTickDate = true;
                                if (dt.Day == 1 || (this.drawFirstTick && !isDynamicRange))
                                    str = months[(dt.Month - 1) % 12] + "\n" + dt.Day + ((isLegend && dt.Month == 1 && dt.Day == 1) ? " " + (dt.Year % 100 < 10 ? ("0" + (dt.Year % 100)) : (dt.Year % 100).ToString()) : "");
                                else
                                    str = dt.Day.ToString();
                            }
                            else
                            {
                                isTickTick = true;
                            }
                        }
                        tCounter = tCounter.AddMinutes(1);
                        break;

                    case timeScaleUnit.half_day:
                        // Half-day unit: midnight shows the hour with AM/PM plus the month and
                        // day, noon shows the hour only unless it is the first label in a
                        // non-dynamic range, and other whole hours are plain ticks.
                        if (dt.Minute == 0)
                        {
                            if (dt.Hour == 0)
                            {
                                isTickDate = true;
                                str = string.Format(dt.ToString("htt\n{0} d"), months[dt.Month - 1]);
                            }
                            else if (dt.Hour == 12)
                            {
                                isTickDate = true;
                                if (this.drawFirstTick && !isDynamicRange)
                                    str = string.Format(dt.ToString("htt\n{0} d"), months[dt.Month - 1]);
                                else
                                    str = dt.ToString("htt");
                            }
                            else
                            {
                                isTickTick = true;
                            }
                        }
                        tCounter = tCounter.AddMinutes(1);
                        break;

                    case timeScaleUnit.hours:
                        // Hours unit: whole hours get an "h tt" label with the month and day added
                        // at legend midnights or on the first label, and other quarter hours are
                        // plain ticks.
                        if (dt.Second == 0)
                        {
                            if (dt.Minute == 0)
                            {
                                isTickDate = true;
                                str = dt.ToString("h tt");
                                if ((isLegend && dt.Hour == 0) || (this.drawFirstTick && !isDynamicRange))
                                    str += string.Format(dt.ToString("\n{0} d"), months[dt.Month - 1]);

                            }
                            else if (dt.Minute % 15 == 0)
                            {
                                isTickTick = true;
                            }
                        }
                        tCounter = tCounter.AddSeconds(1);
                        break;
                }

                if (isTickDate || isTickTick)
                {
                    // Maps the step index onto the inner span, offset by the 4-pixel left margin.
                    xPosition = (int)(4 + (i * (float)width / ticksLoNumber));
                    if (isTickDate)
                    {
                        if (isLegend)
                        {
                            bGFX.DrawLine(isWindowDn ? pDrawTickDn : pDrawTick, xPosition, 0, xPosition, 30 * resizeConstant);
                        }
                        else
                        {
                            if(isDynamicRange)
                                bGFX.DrawLine(pDrawTick, xPosition, 3, xPosition, 20);
                            else
                                bGFX.DrawLine(pDrawTick, xPosition, 3, xPosition, 16);
                        }
                        // Outside the legend, labels are flattened onto one line to fit the bar
                        // height.
                        if(!isLegend)
                            str = str.Replace("\n", " ");
                        tmpX = xPosition + (int)bGFX.MeasureString(str, fntText).Width;
                        // Legend labels are centred on 15 * resizeConstant; otherwise the top is
                        // at 1 for dynamic ranges and at 3 otherwise.
                        tmpY = isLegend ? 15 * resizeConstant - (int)bGFX.MeasureString(str, fntText).Height / 2 : (isDynamicRange ? 1 : 3);
                        // drawFirstTick is cleared after the first date tick even if the label is
                        // skipped below.
                        if (isTickDate)
                            drawFirstTick = false;
                        // The label is skipped when its measured right end reaches Right - 3.
                        if (tmpX < this.Right-3)
                            bGFX.DrawString(str, fntText, Enabled ? brsWhite : brsBlack, new Rectangle(1+xPosition, tmpY, (int)(bGFX.MeasureString(str, fntText).Width + 2), 28 * resizeConstant));


                    }
                    else
                        if (isDynamicRange || isLegend)
                        {
                            // Plain ticks are drawn only in legend mode, and only when major steps
                            // are wider than 4 pixels.
                            if(tickWidth > 4 && isLegend)
                                bGFX.DrawLine(isWindowDn?pDrawTickDn:pDrawTick, xPosition, 1, xPosition, 4*resizeConstant);
                        }
                }

                // Flags are reset for every step so that one tick's state cannot carry into the
                // next.
                isTickDate = isTickTick = false;
            }
            #endregion
            #region draw bitmap borders
            /* ****** BORDERS ****** */
            bGFX.DrawLine(pGray, 0, 0, Width - 1, 0);
            // The left border is omitted in legend mode, and the legend gets an extra dark bottom
            // line.
            if(!isLegend)
                bGFX.DrawLine(pGray, 0, 0, 0, Height - 1);
            bGFX.DrawLine(pGray, 0, Height - 1, Width - 1, Height - 1);
            bGFX.DrawLine(pGray, Width - 1, 0, Width - 1, Height - 1);
            if (isLegend)
                bGFX.DrawLine(pGrayOutline, 0, Height - 1, Width - 1, Height - 1);
            #endregion
            #region draw time window edges
            // Window outline: pSlider on the top and left, white inner highlights while the body
            // is not pressed, and a dark colour on the outer right and bottom.
            if (showWindow && !isLegend)
            {
                bGFX.DrawLine(pSlider, xTSliderBegin, 0, xTSliderBegin, ClientRectangle.Height);
                if (!isWindowDn)
                    bGFX.DrawLine(pWhite, xTSliderBegin + 1, 1, xTSliderBegin + 1, ClientRectangle.Height - 2);
                bGFX.DrawLine(pSlider, xTSliderBegin, 0, xTSliderEnd, 0);
                if (!isWindowDn)
                    bGFX.DrawLine(pWhite, xTSliderBegin + 1, 1, xTSliderEnd - 1, 1);
                bGFX.DrawLine(pSlider, xTSliderEnd - 1, 1, xTSliderEnd - 1, ClientRectangle.Height);
                bGFX.DrawLine(pWinBlueLow, xTSliderEnd, 0, xTSliderEnd, ClientRectangle.Height);
                bGFX.DrawLine(pSlider, xTSliderBegin + 1, ClientRectangle.Height - 2, xTSliderEnd - 1, ClientRectangle.Height - 2);
                bGFX.DrawLine(pWinBlueLow, xTSliderBegin, ClientRectangle.Height - 1, xTSliderEnd, ClientRectangle.Height - 1);
            }
            #endregion
            #region draw handle
            // Each handle is drawn 4 pixels left of its edge, using the pressed image while that
            // edge is being dragged.
            if (isDynamicRange)
            {
                if (isWindowLeftDn)
                    bGFX.DrawImage(imgHandleDn, this.xTSliderBegin - 4, 1);
                else
                    bGFX.DrawImage(imgHandleUp, this.xTSliderBegin - 4, 1);

                if (isWindowRightDn)
                    bGFX.DrawImage(imgHandleDn, this.xTSliderEnd - 4, 1);
                else
                    bGFX.DrawImage(imgHandleUp, this.xTSliderEnd - 4, 1);

            }
            #endregion


            // Copies the finished frame in one call; together with the empty OnPaintBackground,
            // the control is never erased between frames.
            pe.Graphics.DrawImage(BackBuffer, 0, 0);


            base.OnPaint(pe);

        }

        /// <summary>
        /// Left empty so the background is not cleared before the buffer is copied.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        /// <summary>
        /// Converts minutes from tBegin to pixels. For a 1440-minute range and client width 408, a
        /// date 720 minutes in gives 720 * 400 / 1440 + 4 = 204. A MinValue date is treated as one
        /// minute in, and minutes are truncated to whole values before scaling.
        /// </summary>
        public int xFromDate(DateTime in_date)
        {
            TimeSpan t;
            if (in_date == DateTime.MinValue)
                t = new TimeSpan(0, 1, 0);
            else
                t = in_date - tBegin;
            long posi = (long)t.TotalMinutes;
            posi *= this.ClientRectangle.Width - 8;
            posi = (long)((posi / tDiff.TotalMinutes)) + 4;
            return (int)posi;

        }

        /// <summary>
        /// Inverse of xFromDate: with the same numbers, x=204 gives tBegin plus 720 minutes. It
        /// uses the current bounds rather than tDiff.
        /// </summary>
        public DateTime dateFromX(int in_x)
        {
            return this.tBegin.AddMinutes(((this.tEnd - this.tBegin).TotalMinutes) * ((double)(in_x - 4) / (double)(this.ClientRectangle.Width - 8)));
        }
        /// <summary>
        /// Length represented by a pixel distance, without the margin offset, truncated to whole
        /// minutes and keeping its sign; 10 pixels with 1440 minutes over 400 gives 36 minutes.
        /// </summary>
        public TimeSpan timeDiffFromX(int in_x)
        {
            return new TimeSpan(0, (int)((this.tEnd - this.tBegin).TotalMinutes * ((double)(in_x) / (double)(this.ClientRectangle.Width - 8))), 0);
        }
        #region controls methods
        /// <summary>
        /// Recomputes the ticks and slider pixels each time the control becomes visible.
        /// </summary>
        private void DLViewerRangeBar_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
                recalcTicks();
        }
        #endregion
        #region mouse movements
        /// <summary>
        /// Classifies the press inside the band that excludes 2 pixels at the top and bottom. With
        /// edges at 100 and 200, x=150 hits the body, x=98 the left handle, x=230 the right jump
        /// zone and x=50 the left jump zone.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            isMouseDown = true;
            xSlideInitial = e.X;

            if (!isLegend || isPPC )
            {
                if (e.Y > 2 && e.Y < this.ClientRectangle.Height - 2)
                {
                    this.isWindowDn = (e.X > this.xTSliderBegin + 4 && e.X < this.xTSliderEnd - 4);
                    this.isWindowLeftDn = (e.X > this.xTSliderBegin - 4 && e.X < this.xTSliderBegin + 4);
                    this.isWindowRightDn = (e.X > this.xTSliderEnd - 4 && e.X < this.xTSliderEnd + 4);

                    this.isWindowJumpLeft = (e.X > 4 && e.X < this.xTSliderBegin - 4);
                    this.isWindowJumpRight = (e.X < this.ClientRectangle.Width - 4 && e.X > this.xTSliderEnd + 4);
                }

                // For non-dynamic ranges the window is widened to at least 5 pixels (pinned to the
                // right margin if needed), and the body test uses the exact edges, so the whole
                // window can be dragged.
                if (!this.isDynamicRange)
                {
                    if (xTSliderEnd - xTSliderBegin < 5)
                    {
                        if (xTSliderBegin + 5 > ClientRectangle.Width - 4)
                        {
                            xTSliderBegin = ClientRectangle.Width - 9;
                            xTSliderEnd = ClientRectangle.Width - 4;
                        }
                        else
                            xTSliderEnd = xTSliderBegin + 5;
                    }
                    this.isWindowDn = (e.Y > 2 && e.Y < this.ClientRectangle.Height - 2 && e.X > this.xTSliderBegin && e.X < this.xTSliderEnd);
                }

                // Offsets from the press point to the edges are kept for the whole body drag.
                if (isWindowDn)
                {
                    slideOffsetLeft = e.X - xTSliderBegin;
                    slideOffsetRight = xTSliderEnd - e.X;
                }

                // Repaints at once to show the pressed state.
                this.Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!isLegend || isPPC)
            {
                // Both flags are true when x has not changed since the last move.
                isSlideLeft = (e.X - xSlideSave < 1);
                isSlideRight = (e.X - xSlideSave > -1);
                xSlideSave = e.X;
                int recordMinWidth;

                if (isMouseDown)
                {
                    // Minimum window width in pixels; a 432-pixel client gives (432 - 32) / 16 =
                    // 25.
                    recordMinWidth = (this.ClientRectangle.Width - 32) / 16;
                    // Motion is ignored when the window already touches a margin and the pointer
                    // is inside that same margin.
                    if ((xTSliderBegin > 4 || e.X > 4) &&
                        (xTSliderEnd < (this.ClientRectangle.Width - 5) || e.X < this.ClientRectangle.Width - 4))
                    {
                        // Body drags always pass. Other drags pass only when the recordMinWidth
                        // test against the opposite edge allows it; otherwise xSlideDiff is zeroed
                        // so nothing moves.
                        if (isWindowDn ||
                        ((isWindowRightDn || xTSliderBegin < xTSliderEnd - recordMinWidth - 1 || e.X < xTSliderEnd - recordMinWidth - 1) &&
                        (isWindowLeftDn || xTSliderEnd > xTSliderBegin + recordMinWidth + 1 || e.X > xTSliderBegin + recordMinWidth + 1)))
                        {
                            xSlideDiff = e.X - xSlideInitial;
                            xSlideDiff = -xSlideDiff;

                            // During an edge drag, when the pointer has crossed the edge in the
                            // direction of motion, the delta becomes the pointer's offset from the
                            // edge. With the left edge at 100, a previous x of 103 and a new x of
                            // 95, the delta first becomes 8 and is then replaced by -5.
                            if (isWindowLeftDn)
                            {
                                if (xSlideDiff > 0 && e.X < xTSliderBegin)
                                {
                                    xSlideInitial = e.X;
                                    xSlideDiff = e.X - xTSliderBegin;
                                }
                                else if (xSlideDiff < 0 && e.X > xTSliderBegin)
                                { 
                                    xSlideInitial = e.X;
                                    xSlideDiff = e.X - xTSliderBegin;
                                }
                            }
                            else if (isWindowRightDn)
                            {
                                if (xSlideDiff > 0 && e.X < xTSliderEnd)
                                {
                                    xSlideInitial = e.X;
                                    xSlideDiff = e.X - xTSliderEnd;
                                }
                                else if (xSlideDiff < 0 && e.X > xTSliderEnd)
                                {
                                    xSlideInitial = e.X;
                                    xSlideDiff = e.X - xTSliderEnd;
                                }
                            }
                        }
                        else
                            xSlideDiff = 0;
                    }
                    else
                        xSlideDiff = 0;


                    if (!isLegend || isPPC)
                    {
                        // Right-edge resize: it moves tWindowEnd by the delta and clamps at tEnd,
                        // then enforces at least 7 hours and at least recordMinWidth pixels of
                        // time, the latter also setting doChangeDynScale. A 5-hour result becomes
                        // begin + 7 hours.
                        if (isWindowRightDn && this.isDynamicRange)
                        {
                            if (tWindowEnd + timeDiffFromX(xSlideDiff) < tEnd)
                            {
                                setWindow(tWindowBegin, tWindowEnd + timeDiffFromX(xSlideDiff));
                                if (isDynamicRange)
                                {
                                    if ((int)tWinDiff.TotalHours < 7)
                                        setWindow(tWindowBegin, tWindowBegin.AddHours(7));
                                    else if (tWinDiff < timeDiffFromX(recordMinWidth))
                                    {
                                        doChangeDynScale = true;
                                        setWindow(tWindowBegin, tWindowBegin + timeDiffFromX(recordMinWidth));
                                    }
                                }
                            }
                            else
                            {
                                setWindow(tWindowBegin, tEnd);
                            }
                            if (resizeWindowHandlers != null) resizeWindowHandlers(tWindowBegin, tWindowEnd);
                        }
                        else if (isWindowLeftDn && this.isDynamicRange)
                        {
                            // Left-edge resize, mirroring the right-edge case: it clamps at tBegin
                            // and grows the window leftwards from tWindowEnd when it is too short.
                            if (tWindowBegin + timeDiffFromX(xSlideDiff) > tBegin)
                            {
                                setWindow(tWindowBegin + timeDiffFromX(xSlideDiff), tWindowEnd);
                                if (this.isDynamicRange)
                                {
                                    if ((int)tWinDiff.TotalHours < 7)
                                        setWindow(tWindowEnd.AddHours(-7), tWindowEnd);
                                    else if (tWinDiff < timeDiffFromX(recordMinWidth))
                                    {
                                        doChangeDynScale = true;
                                        setWindow(tWindowEnd - timeDiffFromX(recordMinWidth), tWindowEnd);
                                    }
                                }
                            }
                            else
                                setWindow(tBegin, tWindowEnd);

                            if (resizeWindowHandlers != null) resizeWindowHandlers(tWindowBegin, tWindowEnd);
                        }
                        else if (isWindowDn || !this.isDynamicRange)
                        {
                            if (slideWindowHandlers != null) slideWindowHandlers(tWindowBegin + timeDiffFromX(xSlideDiff), tWindowEnd + timeDiffFromX(xSlideDiff));
                        }
                        // Makes the next move's delta relative to this position.
                        xSlideInitial = e.X;
                    }
                }
            }
            base.OnMouseMove(e);
        }
        /// <summary>
        /// The whole body, including base.OnMouseUp, runs only outside non-PPC legend mode. Jump
        /// zones page the window by its own length and clamp it inside the range: a 10:00–12:00
        /// window with the range starting at 9:00 becomes 9:00–11:00. Then the event is raised, the
        /// flags are cleared and the control repaints.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!isLegend || isPPC)
            {
                TimeSpan jumpSize = tWindowEnd - tWindowBegin;

                if (this.isWindowJumpLeft)
                {
                    if (tWindowBegin - jumpSize > tBegin)
                        setWindow(tWindowBegin - jumpSize, tWindowEnd - jumpSize);
                    else
                        setWindow(tBegin, tBegin + jumpSize);
                }
                else if (this.isWindowJumpRight)
                {
                    if (tWindowEnd + jumpSize < tEnd)
                        setWindow(tWindowBegin + jumpSize, tWindowEnd + jumpSize);
                    else
                        setWindow(tEnd - jumpSize, tEnd);
                }
                if (resizeWindowHandlers != null) resizeWindowHandlers(tWindowBegin, tWindowEnd);
                isMouseDown = false;
                isWindowJumpLeft = isWindowJumpRight = isWindowDn = isWindowLeftDn = isWindowRightDn = false;
                Invalidate();
                base.OnMouseUp(e);
            }
        }


        #endregion

        /// <summary>
        /// Rebuilds the buffer at the new size only if one already exists, then recomputes the
        /// slider pixels and paints immediately through Update.
        /// </summary>
        private void TimeScaleBar_Resize(object sender, EventArgs e)
        {
            if (BackBuffer != null)
            {
                BackBuffer.Dispose();
                bGFX.Dispose();
                BackBuffer = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
                bGFX = Graphics.FromImage(BackBuffer);
            }
            recalcTicks();
            Invalidate();
            Update();
        }
        #region new
        #region new
        /// <summary>
        /// Sets the default size and attaches the Resize handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DLViewerRangeBar
            // 
            this.Size = new Size(50, 427);
            this.Resize += new EventHandler(TimeScaleBar_Resize);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
        #region clean up
        /// <summary>
        /// Disposes the components container when it is set, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (disposing && !(components == null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion
    }
}
