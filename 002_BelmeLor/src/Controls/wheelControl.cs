/*
 * Draws a vehicle's wheel layout from a wheel template, colours each wheel, and turns clicks and
 * hovers into wheel selection. Template coordinates are fractions from 0 to 1 of the working size,
 * which scaleUpX and scaleUpY turn into pixels for painting and hit testing. OnPaint builds each
 * frame in a back buffer, in this order: background, template images, shapes, axles, then the
 * wheels through the replaceable drawWh callback, captions, labels and border. Callers usually
 * draw a wheel with fillWheelBG and drawWheelOL, which pick from palettes that initColors builds
 * once and every instance shares. Mouse handlers update whSelected and report through the public
 * delegates.
 */
#region Using

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using Microsoft.Win32;

#endregion

namespace BelmeLor.Controls
{
    /// <summary>
    /// Draws the wheel layout of a vehicle and handles wheel selection.
    /// </summary>
    public partial class wheelControl : System.Windows.Forms.Control
    {
        #region Colors

        /// <summary>
        /// Base colours for the palettes. initColors scales each one to five intensities through
        /// AdjustColor.
        /// </summary>
        private static readonly Color gray = Color.FromArgb(75, 75, 75);
        private static readonly Color blue = Color.FromArgb(54, 110, 204);
        private static readonly Color sbLoBlue = Color.FromArgb(21, 59, 114);
        private static readonly Color sbHiBlue = Color.FromArgb(146, 187, 227);
        private static readonly Color white = Color.FromArgb(180, 180, 180);
        private static readonly Color green = Color.FromArgb(20, 110, 50);
        private static readonly Color purple = Color.FromArgb(106, 6, 124);
        private static readonly Color orange = Color.FromArgb(223, 113, 33);
        private static readonly Color red = Color.FromArgb(137, 12, 8);
        /// <summary>
        /// The outline colours: wOutline is used for solid outlines and wRedOutline for flashing
        /// ones, each at several pen widths.
        /// </summary>
        private static readonly Color wOutline = Color.FromArgb(40, 130, 240);
        private static readonly Color wRedOutline = Color.FromArgb(245, 90, 70);
        private static readonly Pen p3DHi = new Pen(Color.PaleTurquoise);
        private static readonly Pen p3DLo = new Pen(Color.SteelBlue);
        private static readonly Pen pBlack = new Pen(Color.Black);
        /// <summary>
        /// This pen is per instance and is rebuilt whenever BorderColor is set. It stays
        /// transparent until then.
        /// </summary>
        private Pen pBorder = new Pen(Color.Transparent, 1.0f);
        /// <summary>
        /// The outline drawn around every axle bar in both the graphical and the box drawing
        /// styles.
        /// </summary>
        private static readonly Pen axelOutline = new Pen(Color.FromArgb(80, 80, 80));
        /// <summary>
        /// This flag is static, so the shared palettes are built only by the first instance that
        /// calls initColors.
        /// </summary>
        private static bool colorsInitialized = false;

        /// <summary>
        /// Both brushes are static and shared. OnPaint changes the colour of brsPowBlue, so the
        /// change is seen by every instance.
        /// </summary>
        private static readonly SolidBrush brsPowBlue = new SolidBrush(Color.PowderBlue);
        private static readonly SolidBrush brsLightBlue = new SolidBrush(Color.LightCyan);
        #endregion

        #region Lists

        Font iSmallFont;
        /// <summary>
        /// The palette chosen by the most recent fillWheelBG call. Colours without a case there
        /// keep the arrays left by the previous call.
        /// </summary>
        Brush[] brsArr = null;
        Pen[] pArr = null;
        Font[] fntLabels = null;
        SolidBrush[] brsLabels;
        /// <summary>
        /// Each of these static arrays holds five shades of one colour, from darkest to brightest,
        /// indexed 0 to 4.
        /// </summary>
        private static  Pen[] pWhites = null;
        private static  Pen[] pGrays = null;
        private static  Pen[] pGreens = null;
        private static  Pen[] pBlues = null;
        private static  Pen[] pPurples = null;
        private static  Pen[] pSBHiBlues = null;
        private static  Pen[] pSBLoBlues = null;
        private static  Pen[] pOranges = null;
        private static  Pen[] pReds = null;
        /// <summary>
        /// Outline pens of widths 2 to 6 at indices 0 to 4. drawWheelOL uses the flash set for
        /// FLASHING colours and the solid set for all others.
        /// </summary>
        private static  Pen[] oPensFlash = null;
        private static  Pen[] oPensSolid = null;
        private static  SolidBrush[] brsWhites = null;
        private static  SolidBrush[] brsGrays = null;
        private static  SolidBrush[] brsGreens = null;
        private static  SolidBrush[] brsBlues = null;
        private static  SolidBrush[] brsPurples = null;
        private static  SolidBrush[] brsSBLoBlues = null;
        private static  SolidBrush[] brsSBHiBlues = null;
        private static  SolidBrush[] brsOranges = null;
        private static  SolidBrush[] brsReds = null;
        /// <summary>
        /// Four axle shading brushes, from dark grey at index 0 to white at index 3.
        /// </summary>
        private static  SolidBrush[] axels = null;
        /// <summary>
        /// A reusable buffer of five points. fillWheelBG overwrites it for each polygon instead of
        /// allocating a new one.
        /// </summary>
        private        Point[] wPointsArray = null;
        private        List<Bitmap> bgImages = new List<Bitmap>();
        /// <summary>
        /// Keeps, in the same order as bgImages, the index into wht.Images of each bitmap that
        /// loaded. If one file fails, the later images still find their size and centre.
        /// </summary>
        private        List<int> bgImagesRef = new List<int>();
        /// <summary>
        /// The colour key set in the constructors makes pixels of that one exact colour transparent
        /// when background images are drawn.
        /// </summary>
        private        ImageAttributes imgAttr = new ImageAttributes();
        #endregion

        #region Image Calculation Functions

        /// <summary>
        /// Convert the float 0.0-1.0 proportion into the actual X size coord
        /// </summary>
        /// <param name="proportion">0.0-1.0</param>
        /// <returns></returns>
        private int scaleUpX(float proportion)
        {
            // Truncates toward zero. For example, with workingWidth 200 a proportion of 0.255
            // gives 51.
            return (int)(workingWidth * proportion);
        }

        /// <summary>
        /// Convert the float 0.0-1.0 proportion into the actual Y size coord
        /// </summary>
        /// <param name="proportion">0.0-1.0</param>
        /// <returns></returns>
        private int scaleUpY(float proportion)
        {
            // The vertical counterpart of scaleUpX, based on workingHeight.
            return (int)(workingHeight * proportion);
        }

        /// <summary>
        /// Convert the float 0.0-1.0 proportion into the actual X size coord
        /// </summary>
        /// <param name="proportion">0.0-1.0 x-coord on a scale of 0.18f wide</param>
        /// <returns></returns>
        private int scaleUpWHX(float proportion, int wId)
        {
            // Maps a coordinate from the 0.18-wide wheel outline table onto one wheel's real pixel
            // width. For example, with workingWidth 200 and a wheel Width of 0.09, 0.18 maps to
            // 200*0.18*0.09/0.18 = 18 px, the same as scaleUpX(0.09).
            return (int)(workingWidth * proportion * wht.Wheels[wId].Width / 0.18f);
        }

        /// <summary>
        /// Convert the float 0.0-1.0 proportion into the actual Y size coord
        /// </summary>
        /// <param name="proportion">0.0-1.0 y-coord on a scale of 0.24f tall</param>
        /// <returns></returns>
        private int scaleUpWHY(float proportion, int wId)
        {
            // Maps outline coordinates measured on a 0.24-tall wheel onto the pixel height of
            // wheel wId. The wheel's Height fraction sets the scale.
            return (int)(workingHeight * proportion * wht.Wheels[wId].Height / 0.24f);
        }

        /// <summary>
        /// Scale each channel of a color by a percentage, capped at 255
        /// </summary>
        /// <param name="src"></param>
        /// <param name="adjust"></param>
        /// <returns></returns>
        private Color AdjustColor(Color src, int adjust)
        {
            // Each channel is multiplied by adjust percent and capped at 255. The three-argument
            // FromArgb returns an opaque colour, so any alpha in src is dropped. For example, an
            // orange red channel of 223 at 134% gives 298, which is capped to 255.
            return Color.FromArgb(Math.Min(255, (src.R * adjust) / 100),
                                    Math.Min(255, (src.G * adjust) / 100),
                                    Math.Min(255, (src.B * adjust) / 100));
        }

        /// <summary>
        /// Initialize the static brush and pen arrays, a series of increasing intensity per color
        /// </summary>
        private void initColors()
        {
            // After the first call this returns at once, so every instance shares the same brush
            // and pen objects.
            if (colorsInitialized)
                return;

            // BEGIN REV 3.4.4 (3/13/13)
            #region Initialize the brushes and the pens
            brsWhites = new SolidBrush[5];
            brsGrays = new SolidBrush[5];
            brsGreens = new SolidBrush[5];
            brsBlues = new SolidBrush[5];
            brsPurples = new SolidBrush[5];
            brsSBLoBlues = new SolidBrush[5];
            brsSBHiBlues = new SolidBrush[5];
            brsOranges = new SolidBrush[5];
            brsReds = new SolidBrush[5];
            axels = new SolidBrush[4];
            pWhites = new Pen[5];
            pGrays = new Pen[5];
            pGreens = new Pen[5];
            pBlues = new Pen[5];
            pPurples = new Pen[5];
            pSBHiBlues = new Pen[5];
            pSBLoBlues = new Pen[5];
            pOranges = new Pen[5];
            pReds = new Pen[5];

            // The intensity for shade i is min + delta*i*i percent, which gives 70, 74, 86, 106
            // and 134 for i from 0 to 4. The steps get larger toward the bright end.
            int delta = 4;
            int min = 70;
            for (int i = 0; i < 5; i++)
            {
                // For example, white (180) becomes 126, 133, 154, 190 and 241 across the five
                // shades.
                brsWhites[i] = new SolidBrush(AdjustColor(white, min + delta * i * i));
                brsGrays[i] = new SolidBrush(AdjustColor(gray, min + delta * i * i));
                brsBlues[i] = new SolidBrush(AdjustColor(blue, min + delta * i * i));
                brsSBLoBlues[i] = new SolidBrush(AdjustColor(sbLoBlue, min + delta * i * i));
                brsSBHiBlues[i] = new SolidBrush(AdjustColor(sbHiBlue, min + delta * i * i));
                brsGreens[i] = new SolidBrush(AdjustColor(green, min + delta * i * i));
                brsPurples[i] = new SolidBrush(AdjustColor(purple, min + delta * i * i));
                brsOranges[i] = new SolidBrush(AdjustColor(orange, min + delta * i * i));
                brsReds[i] = new SolidBrush(AdjustColor(red, min + delta * i * i));
                pWhites[i] = new Pen(AdjustColor(white, min + delta * i * i));
                pGrays[i] = new Pen(AdjustColor(gray, min + delta * i * i));
                pBlues[i] = new Pen(AdjustColor(blue, min + delta * i * i));
                pSBLoBlues[i] = new Pen(AdjustColor(sbLoBlue, min + delta * i * i));
                pSBHiBlues[i] = new Pen(AdjustColor(sbHiBlue, min + delta * i * i));
                pGreens[i] = new Pen(AdjustColor(green, min + delta * i * i));
                pPurples[i] = new Pen(AdjustColor(purple, min + delta * i * i));
                pOranges[i] = new Pen(AdjustColor(orange, min + delta * i * i));
                pReds[i] = new Pen(AdjustColor(red, min + delta * i * i));
            }

            axels[0] = new SolidBrush(Color.FromArgb(100, 100, 100));
            axels[1] = new SolidBrush(Color.FromArgb(150, 150, 150));
            axels[2] = new SolidBrush(Color.FromArgb(220, 220, 220));
            axels[3] = new SolidBrush(Color.FromArgb(255, 255, 255));

            oPensFlash = new Pen[5];
            oPensSolid = new Pen[5];
            // Each outline set grows one pixel per index, from 2 to 6. drawWheelOL stacks several
            // widths to build a thick outline.
            oPensFlash[0] = new Pen(wRedOutline, 2.0f);
            oPensFlash[1] = new Pen(wRedOutline, 3.0f);
            oPensFlash[2] = new Pen(wRedOutline, 4.0f);
            oPensFlash[3] = new Pen(wRedOutline, 5.0f);
            oPensFlash[4] = new Pen(wRedOutline, 6.0f);
            oPensSolid[0] = new Pen(wOutline, 2.0f);
            oPensSolid[1] = new Pen(wOutline, 3.0f);
            oPensSolid[2] = new Pen(wOutline, 4.0f);
            oPensSolid[3] = new Pen(wOutline, 5.0f);
            oPensSolid[4] = new Pen(wOutline, 6.0f);
            #endregion
            // END REV 3.4.4 (3/13/13)

            colorsInitialized = true;
            
        }

        #endregion

        #region Border Color

        public Color BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                // The pen is rebuilt here so that OnPaint can draw the border without making a new
                // pen on each paint.
                borderColor = value;
                pBorder = new Pen(borderColor, 1.0f);
                Invalidate();
            }
        }

        #endregion

        #region Background Color

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // The new colour is applied at the next paint, because OnPaint fills the back
                // buffer with BackColor first.
                base.BackColor = value;
                Invalidate();
            }
        }

        #endregion

        #region Define ENUMs

        /// <summary>
        /// Raised from the MouseMove handler with the index of the wheel under the cursor and its
        /// bounds in screen coordinates.
        /// </summary>
        public delegate void WheelMouseOver(int wheelIndex, Rectangle whBounds);

        /// <summary>
        /// OnPaint draws the current value, with underscores shown as spaces, as a caption at the
        /// top when the selection mode is RTDVIEWING.
        /// </summary>
        public enum RTDViewingState
        {
            Pressure = 1,
            Cold_Pressure = 2,
            Temperature = 0,
            Select_Wheel_Position = 3
        }

        /// <summary>
        /// Defines the selection modes available
        /// </summary>
        public enum selectionMode
        {
            /// <summary>
            /// display only, clicking is ignored
            /// </summary>
            DISABLED = 0,
            /// <summary>
            /// only one tyre can be selected, clicking on one de-selects the others. Clicking a 
            /// selected tyre de-selects it as well.
            /// </summary>
            SINGLE = 1,
            /// <summary>
            /// A series of tyres can be selected, clicking de-selects all others.
            /// </summary>
            MULTI = 2,
            /// <summary>
            /// In RTD viewing mode, not clickable but needs to show the wheels
            /// </summary>
            RTDVIEWING = 3,
            /// <summary>
            /// No others are effected, clicking toggles the button state between on and off.
            /// </summary>
            TOGGLE = 4,
            /// <summary>
            /// Like a tactile switch, no effect of other buttons, true while mouse is down, 
            /// clicking ignored
            /// </summary>
            PULSING_BUTTON = 5,
            /// <summary>
            /// Wheel position 'lights up' while being hovered over by mouse
            /// </summary>
            MOUSEOVER = 6
        };

        /// <summary>
        /// Defines the colors of the wheels
        /// </summary>
        public enum wheelColor
        {
            /// <summary>
            /// These values choose a palette in fillWheelBG and an outline shape in drawWheelOL.
            /// GetWheelColor maps only some of them to a flat display colour.
            /// </summary>
            DISABLED = 0,
            NODATA = 1,
            GOOD = 2,
            SENSOR_ERROR = 3,
            SELECTED = 4,
            SB_LO_BLUE = 5,
            SB_HI_BLUE = 6,
            /// <summary>
            /// drawWheelOL reads the last digit of the FLASHING names as the number of stacked
            /// outline rings, so these names must keep their final digit.
            /// </summary>
            FLASHING1 = 7,
            FLASHING2 = 8,
            FLASHING3 = 9,
            WARNING_L1 = 10,
            WARNING_L2 = 11
        };

        /// <summary>
        /// Raised by OnMouseDown. When hitDetected is false, wIdx is 0 and whBounds is
        /// Rectangle.Empty. On a hit, whBounds is in screen coordinates.
        /// </summary>
        public delegate void doOnWheelClick(bool hitDetected, int wIdx, Rectangle whBounds);

        /// <summary>
        /// Instructs use to either hide disabled wheels or show them
        /// </summary>
        public enum wheelVisibility
        {
            /// <summary>
            /// whVisibility holds this setting, but none of the drawing code here reads it.
            /// </summary>
            ENABLED = 0,
            ENABLEDANDDISABLED = 1
        };

        /// <summary>
        /// Receives the live whSelected array, not a copy, together with the current template. It
        /// is called after mouse selection and after the public selection methods.
        /// </summary>
        public delegate void doWheelSelect(bool[] SelectedWheels, WHTemplate wht);

        /// <summary>
        /// The per-wheel painting hook that OnPaint calls with the wheel's pixel bounds, its
        /// selected and enabled flags, and its index in the template.
        /// </summary>
        public delegate void drawWheel(wheelControl ctrl, Graphics BufferedGraphics, Rectangle whBounds, bool selected, bool enabled, int templatePosition);

        #endregion

        #region Members

        /// <summary>
        /// Decides how OnMouseDown and the MouseMove handler change whSelected. RTDVIEWING also
        /// changes the background and adds a caption.
        /// </summary>
        public selectionMode selection = selectionMode.SINGLE;
        public wheelVisibility whVisibility = wheelVisibility.ENABLEDANDDISABLED;
        public RTDViewingState RTDViewing = RTDViewingState.Pressure;
        private Font viewFont = new Font(FontFamily.GenericSansSerif, 11.0f, FontStyle.Bold);
        public int mouseoverIdx = -1;
        /// <summary>
        /// Replacing this hook changes how each wheel looks. When it is null, OnPaint draws no
        /// wheels at all.
        /// </summary>
        public drawWheel drawWh;
        public doOnWheelClick OnWheelClickHandler;
        public doWheelSelect doWhSelect;
        public WheelMouseOver OnWheelMouseOver;
        bool draggable = false;
        bool isMouseOver = false;
        Assembly assembly = Assembly.GetExecutingAssembly();
        /// <summary>
        /// Set true at the start of OnMouseDown and cleared once selection is handled. In
        /// RTDVIEWING mode OnPaint reads it to draw a pressed background.
        /// </summary>
        public bool isControlMouseDown = false;
        /// <summary>
        /// When true, OnPaint skips the background images, shapes and labels, and draws only the
        /// axles and wheels.
        /// </summary>
        public bool isThumbnailDrawing = false;
        public bool isCustomWHT = false;
        bool isPPC = true;
        int selectX;
        int selectY;
        int workingWidth;
        int workingHeight;
        int[] whPosition;
        int[] whAxleRef;            //axle ref 0 = nse, 1 = dse, 2 = fse
        /// <summary>
        /// Indexed like wht.Wheels. Matches compares it with wheel data, and in graph viewer mode
        /// OnMouseDown treats a click on a disabled wheel as a miss.
        /// </summary>
        bool[] whEnabled;
        /// <summary>
        /// Holds one flag per template wheel. initializeLists and changeWheelTemplate resize it to
        /// wht.Wheels.Length.
        /// </summary>
        public bool[] whSelected;      //axle organized: 0 = top left, 1 = bottom left, 2 = top right, 3 = bottom right, 4 = top middle leftside, ... 
        Bitmap BackBuffer = null;
        Graphics bGFX = null;
        float whWidth;
        float whHeight;
        /// <summary>
        /// The wheel outline table: x values from 0 to 0.19 and y values from 0 to 0.24. scaleUpWHX
        /// and scaleUpWHY scale these onto each wheel's bounds.
        /// </summary>
        float[] fXPt;
        float[] fYPt;
        /// <summary>
        /// A scale factor from ResizeConstant. OnPaint uses it for the doubled inner border and for
        /// the width test and height of the RTD caption.
        /// </summary>
        private int rSize = 1;
        private bool isGraphicalMode = true;
        bool showShapesInWheels;
        Color borderColor;
        public string[] positionDescriptions;
        private WHTemplate wht;
        /// <summary>
        /// Drives the WARNING_L2 pulse. It changes intNumericL2Alert every 800 ms and repaints.
        /// </summary>
        private System.Windows.Forms.Timer tmrNumericL2Alert = new Timer();
        public bool isGraphViewer = false;
        private bool isActionFromWheelControl = false;
        /// <summary>
        /// The shade index, from 0 to 4, used to fill WARNING_L2 diamonds. The timer moves it up
        /// and down by intNumericL2Direction.
        /// </summary>
        int intNumericL2Alert = 0;
        int intNumericL2Direction = 1;
        private int stringWidth;
        private bool hitDetected;

        private bool isFullScreenMode = false;
        /// <summary>
        /// When true and the mode is not RTDVIEWING, OnPaint draws a royal blue background with a
        /// black frame.
        /// </summary>
        public bool isPPCListDownState = false;
        /// <summary>
        /// Recomputed on every paint: true when the template is not graphical and the control is
        /// not in full screen mode. It chooses flat axle bars over shaded ones.
        /// </summary>
        public bool isBoxDrawing = false;
        #endregion
        #region Constructors
        /// <summary>
        /// The parameterless constructor starts on the WH24 template with six-slot selection and
        /// enable arrays. initializeLists later resizes whSelected to the template's wheel count.
        /// </summary>
        public wheelControl()
        {
            showShapesInWheels = TSSettings.Instance.ShowWHShapes;
            imgAttr.ClearColorKey();
            // Clears any earlier key, then makes that single colour transparent for every
            // background image drawn with imgAttr.
            imgAttr.SetColorKey(Color.FromArgb(231, 255, 255), Color.FromArgb(231, 255, 255));
            wht = WheelTemplates.WH24;
            whSelected = new bool[6];
            whEnabled = new bool[6];
            // The pulse timer is created stopped. Only changeWheelTemplate starts it, and only for
            // one template ID.
            tmrNumericL2Alert.Interval = 800;
            tmrNumericL2Alert.Enabled = false;
            tmrNumericL2Alert.Tick += new EventHandler(tmrNumericL2Alert_Tick);
            // This is required for the designer.
            InitializeComponent();
            // Builds positionDescriptions for the starting template before the working size is
            // copied from the designer size.
            generateWheelDescriptions();

            workingWidth = this.Width;
            workingHeight = this.Height;
            // Wheels start out drawn in the NODATA colour until a caller assigns its own drawing
            // hook.
            drawWh = defaultDrawWheel;
            initColors();
            initializeLists();

            // A template counts as custom when it compares equal with == to an entry in the custom
            // template list. A custom template hides the RTD caption.
            for (int iCustomWHTCount = 0; iCustomWHTCount < WheelTemplates.Instance.customTemplates.Count; iCustomWHTCount++)
            {
                if (WheelTemplates.Instance.customTemplates[iCustomWHTCount] == wht)
                {
                    isCustomWHT = true;
                    break;
                }
            }
        }
        /// <summary>
        /// Returns true only when the template ID matches, all three lengths agree, and each slot
        /// is consistent. A null snapshot needs a disabled wheel, and a non-null one needs an
        /// enabled wheel with the same position.
        /// </summary>
        public bool Matches(UnitDataSnapshot5.WheelSnapshot[] wheelData, int templateType)
        {
            if (wht.templateID != templateType)
            {
                return false;
            }

            if (wheelData.Length != wht.Wheels.Length)
            {
                return false;
            }

            if (wheelData.Length != this.whEnabled.Length)
            {
                return false;
            }

            for (int i = 0; i < wheelData.Length; i++)
            {
                // A missing snapshot is allowed only where the wheel is disabled. Otherwise the
                // layout differs from the data.
                if (wheelData[i] == null)
                {
                    if (whEnabled[i])
                    {
                        return false;
                    }
                    continue;
                }

                // The position reported in the data must be the one the template gives this slot.
                if (wht.Wheels[i].position != wheelData[i].position)
                {
                    return false;
                }

                // Data for a wheel that this control shows as disabled counts as a mismatch.
                if (!whEnabled[i])
                {
                    return false;
                }

            }

            return true;

        }


        /// <summary>
        /// Builds the control for a given template. EnabledWheels is stored by reference, so later
        /// changes the caller makes to that array show on the next paint.
        /// </summary>
        public wheelControl(WHTemplate in_wh, bool[] EnabledWheels)
        {
            showShapesInWheels = TSSettings.Instance.ShowWHShapes;
            this.wht = in_wh;
            imgAttr.ClearColorKey();
            imgAttr.SetColorKey(Color.FromArgb(231, 255, 255), Color.FromArgb(231, 255, 255));
            for (int iCustomWHTCount = 0; iCustomWHTCount < WheelTemplates.Instance.customTemplates.Count; iCustomWHTCount++)
            {
                if (WheelTemplates.Instance.customTemplates[iCustomWHTCount] == wht)
                {
                    isCustomWHT = true;
                    break;
                }
            }
            // A null argument means every wheel starts disabled, with one false flag per template
            // wheel.
            if (EnabledWheels == null)
            {
                EnabledWheels = new bool[in_wh.Wheels.Length];
            }
            this.whEnabled = EnabledWheels;
            // This is required for the designer.
            InitializeComponent();

            workingWidth = this.Width;
            workingHeight = this.Height;


            // whSelected is still null at this point in this constructor, so it is always created
            // here with one flag per wheel.
            if (whSelected == null || whSelected.Length != wht.Wheels.Length)
            {
                whSelected = new bool[wht.Wheels.Length];
            }

            // The images must be loaded before initializeLists and generateWheelDescriptions,
            // which only need the template.
            loadImagesFromWHT();
            initColors();
            initializeLists();
            generateWheelDescriptions();
        }

        /// <summary>
        /// Reloads the template's background bitmaps from disk and replaces any bitmaps loaded
        /// before.
        /// </summary>
        private void loadImagesFromWHT()
        {
            //load the images
            bgImages.Clear();
            bgImagesRef.Clear();
            for (int i = 0; wht.Images != null && i < wht.Images.Length; i++)
            {
                try
                {
                    // The path is the directory part of the running module's full path, followed
                    // by the Wheel Templates folder and the image's file name.
                    Bitmap img = new Bitmap(assembly.ManifestModule.FullyQualifiedName.
                        Substring(0, assembly.ManifestModule.FullyQualifiedName.
                        IndexOf(assembly.ManifestModule.Name)) + @"Wheel Templates\" + wht.Images[i].filename);
                    bgImages.Add(img);
                    // The template index is recorded only for bitmaps that loaded. A missing file
                    // is skipped and does not shift the later images.
                    bgImagesRef.Add(i);
                }
                catch (Exception)
                {
                    //if it can't load, don't load it.
                }
            }
        }

        /// <summary>
        /// Rebuilds the outline table, the point buffer and the position tables, and resets the
        /// selection to the current template's wheel count.
        /// </summary>
        private void initializeLists()
        {
            fXPt = new float[17];
            fYPt = new float[17];


            // Outline points are laid out inside this 0.2 by 0.24 box. fillWheelBG changes these
            // values to fractions of the control size for templates with individually sized
            // wheels.
            if (wht.IndividuallySizedWheels)
            {
                whWidth = 0.2f;      //the locations in the floats are scaled to the paint area. They have to be written with this in mind.
                whHeight = 0.24f;     //as e.g. below, the x-coords are from 0 to 0.2 while the y's go from 0 to 0.24
            }
            // Points 0 to 9 trace the wheel's rounded outline from the left side, across the top
            // and down the right. Points 10 to 16 are left-edge y values that set the heights of
            // fillWheelBG's bands.
            fXPt[0] = 0f; fYPt[0] = 0.2f;
            fXPt[1] = 0f; fYPt[1] = 0.02f;
            fXPt[2] = 0.02f; fYPt[2] = 0f;
            fXPt[3] = 0.17f; fYPt[3] = 0f;
            fXPt[4] = 0.19f; fYPt[4] = 0.02f;
            fXPt[5] = 0.19f; fYPt[5] = 0.2f;
            fXPt[6] = 0.19f; fYPt[6] = 0.22f;
            fXPt[7] = 0.17f; fYPt[7] = 0.24f;
            fXPt[8] = 0.02f; fYPt[8] = 0.24f;
            fXPt[9] = 0f; fYPt[9] = 0.22f;
            fXPt[10] = 0f; fYPt[10] = 0.01f;
            fXPt[11] = 0f; fYPt[11] = 0.03f;
            fXPt[12] = 0f; fYPt[12] = 0.05f;
            fXPt[13] = 0f; fYPt[13] = 0.06f;
            fXPt[14] = 0f; fYPt[14] = 0.17f;
            fXPt[15] = 0f; fYPt[15] = 0.2f;
            fXPt[16] = 0f; fYPt[16] = 0.24f;
            
            // These five points are shared by every polygon in fillWheelBG and are overwritten
            // before each use.
            wPointsArray = new Point[5];
            wPointsArray[0] = new Point();
            wPointsArray[1] = new Point();
            wPointsArray[2] = new Point();
            wPointsArray[3] = new Point();
            wPointsArray[4] = new Point();

            if (isGraphicalMode)
            {
                // Twelve position numbers, 1 to 12, in groups of four per axle reference 0, 1 and
                // 2. whSelected is sized from the template, not from these tables.
                whPosition = new int[12];
                whAxleRef = new int[12];
                whSelected = new bool[wht.Wheels.Length];
                whPosition[0] = 1; whAxleRef[0] = 0;
                whPosition[1] = 2; whAxleRef[1] = 0;
                whPosition[2] = 3; whAxleRef[2] = 0;
                whPosition[3] = 4; whAxleRef[3] = 0;
                whPosition[4] = 5; whAxleRef[4] = 1;
                whPosition[5] = 6; whAxleRef[5] = 1;
                whPosition[6] = 7; whAxleRef[6] = 1;
                whPosition[7] = 8; whAxleRef[7] = 1;
                whPosition[8] = 9; whAxleRef[8] = 2;
                whPosition[9] = 10; whAxleRef[9] = 2;
                whPosition[10] = 11; whAxleRef[10] = 2;
                whPosition[11] = 12; whAxleRef[11] = 2;
                clearSelected();
            }
        }

        /// <summary>
        /// Deselects every wheel and schedules a repaint. doWhSelect is not raised here.
        /// </summary>
        public void clearSelected()
        {
            for (int i = 0; i < whSelected.Length; i++)
            {
                whSelected[i] = false;
            }
            Invalidate();
        }

        /// <summary>
        /// Ticks move intNumericL2Alert through 0, 1, 2, 3, 4, 3, 2, 1, 0, 1 and so on. This keeps
        /// it a valid index into a five-shade palette.
        /// </summary>
        void tmrNumericL2Alert_Tick(object sender, EventArgs e)
        {
            //this is a 'pulse' code, it really uses the numbers the way I want :)
            intNumericL2Alert += intNumericL2Direction;
            // Direction flips to -1 once the value passes 3, which happens at 4. It flips back to
            // 1 once the value drops below 1, which happens at 0. Between those points it is
            // unchanged.
            intNumericL2Direction = (intNumericL2Alert > 3 ? -1 : (intNumericL2Alert < 1 ? 1 : intNumericL2Direction));
            Invalidate();
        }

        /// <summary>
        /// Switches to a new template with every wheel disabled, one false flag per wheel.
        /// </summary>
        public void changeWheelTemplate(WHTemplate in_wht)
        {
            this.showShapesInWheels = TSSettings.Instance.ShowWHShapes;
            // A new bool array is already all false, so this loop makes no change to the values.
            bool[] enabledWheels = new bool[in_wht.Wheels.Length];
            for (int i = 0; i < enabledWheels.Length; i++)
            {
                enabledWheels[i] = false;
            }
            changeWheelTemplate(in_wht, enabledWheels);
        }

        /// <summary>
        /// Switches the control to a new template. Cached label fonts, images, outline tables,
        /// enable flags, selection and descriptions are all rebuilt for it.
        /// </summary>
        public void changeWheelTemplate(WHTemplate in_wht, bool[] enabledWheels)
        {
            this.showShapesInWheels = TSSettings.Instance.ShowWHShapes;
            if (whSelected.Length != in_wht.Wheels.Length)
            {
                whSelected = new bool[in_wht.Wheels.Length];
            }
            
            // Dropping the cached fonts makes OnPaint build fonts and brushes for the new
            // template's labels.
            fntLabels = null;
            wht = in_wht;
            loadImagesFromWHT();
            this.initializeLists();
            // This is assigned after initializeLists and stored by reference. Its length should
            // match in_wht.Wheels, because painting indexes it per wheel.
            this.whEnabled = enabledWheels;
            if (tmrNumericL2Alert != null)
            {
                tmrNumericL2Alert.Interval = 800;
                // The pulse runs only for template ID 129. For any other template the timer stops,
                // and WARNING_L2 fills stay on the last pulse shade.
                tmrNumericL2Alert.Enabled = (this.wht.templateID == 129);
            }

            clearSelected();
            // Looks for the new template in the custom list. This loop only ever sets isCustomWHT
            // to true.
            for (int iCustomWHTCount = 0; iCustomWHTCount < WheelTemplates.Instance.customTemplates.Count; iCustomWHTCount++)
            {
                if (WheelTemplates.Instance.customTemplates[iCustomWHTCount] == wht)
                {
                    isCustomWHT = true;
                    break;
                }
            }
            generateWheelDescriptions();
        }

        #endregion
        #region Painting

        /// <summary>
        /// Gives a flat colour for a wheel status. SELECTED, the SB blues and the FLASHING values
        /// fall to the default, which is white.
        /// </summary>
        public static Color GetWheelColor(wheelColor clr)
        {
            switch (clr)
            {
                case wheelControl.wheelColor.DISABLED:
                    {
                        return Color.White;// 0000";
                    }
                case wheelControl.wheelColor.NODATA:
                    {
                        return Color.Gray;// 0001";
                    }
                case wheelControl.wheelColor.GOOD:
                    {
                        return Color.Green;// 0010";
                    }
                case wheelControl.wheelColor.SENSOR_ERROR:
                    {
                        return Color.FromArgb(172, 33, 196);// 0011";
                    }
                case wheelControl.wheelColor.WARNING_L1:
                    {
                        return Color.Orange;// 0110";
                    }
                case wheelControl.wheelColor.WARNING_L2:
                    {
                        return Color.Red;// 0111";
                    }
                default:
                    {
                        return Color.White;// 0000";
                    }
            }
        }
        /// <summary>
        /// Left empty because OnPaint covers the whole client area from the back buffer. Erasing
        /// the background first would cause flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //leave this here, it prevents the non-declared area from being painted a different color
            //and prevents it from flashing.
        }

        /// <summary>
        /// Draws the control to a graphics objext
        /// Used when Printing.
        /// </summary>
        /// <param name="g">The graphics object</param>
        /// <param name="rect">Where and how large it should be on the graphics object</param>
        /// 
        public void DrawControlToGraphics(Graphics g, Rectangle rect)
        {
            // Prints by swapping in a buffer the size of rect, running the normal OnPaint against
            // g, and then putting back the on-screen buffer and working size.
            this.workingWidth = rect.Width;
            this.workingHeight = rect.Height;
            // The screen buffer is kept aside so the printed frame does not overwrite it. It is
            // put back after the temporary buffer is disposed.
            Bitmap screenBuffer = BackBuffer;
            Graphics screenGFX = bGFX;
            BackBuffer = new Bitmap(rect.Width, rect.Height);
            bGFX = Graphics.FromImage(BackBuffer);
            PaintEventArgs pea = new PaintEventArgs(g, rect);
            // OnPaint always copies its buffer to (0,0). Shifting the origin places the image at
            // rect's corner, and the second transform undoes the shift.
            g.TranslateTransform(rect.X, rect.Y);
            OnPaint(pea);
            g.TranslateTransform(-rect.X, -rect.Y);
            bGFX.Dispose();
            BackBuffer.Dispose();
            BackBuffer = screenBuffer;
            bGFX = screenGFX;
            this.workingWidth = Width;
            this.workingHeight = Height;
        }

        /// <summary>
        /// Paints the whole control into BackBuffer and then copies it to the screen in one
        /// DrawImage call. The buffer is created here if OnResize has not yet made one.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
        
                //do the double buffering
                if (BackBuffer == null)
                {
                    // The first paint before any resize gets a buffer at the current working size.
                    BackBuffer = new Bitmap(workingWidth, workingHeight);
                    bGFX = Graphics.FromImage(BackBuffer);
                }

                if (bGFX != null)
                {
                    
                   // The flat box style is used for non-graphical templates unless full screen
                   // mode is on.
                   isBoxDrawing = !wht.isGraphicalMode && !isFullScreenMode;

                    #region Draw the background of the whole thing first
                    {
                    using (SolidBrush b = new SolidBrush(this.BackColor))
                    {
                        bGFX.FillRectangle(b, 0, 0, workingWidth, workingHeight);
                    }
                    }
                    #endregion

                    // RTD mode draws a button-like background. It shows a lighter pressed fill
                    // while the mouse is down and a light cyan fill otherwise. A second inner
                    // frame is added when rSize is above 1.
                    if (selection == selectionMode.RTDVIEWING)
                    {
                        if (isControlMouseDown)
                        {
                            // The shared static brush is changed here. After the pressed fill it
                            // is left SkyBlue, and the unpressed branch sets it back to
                            // PowderBlue.
                            brsPowBlue.Color = Color.FromArgb(224, 252, 252);
                            bGFX.FillRectangle(brsPowBlue, 0, 0, workingWidth, workingHeight);
                            bGFX.DrawRectangle(p3DLo, 0, 0, workingWidth - 1, workingHeight - 1);
                            if (rSize > 1)
                            {
                                bGFX.DrawRectangle(p3DLo, 1, 1, base.ClientRectangle.Width - 3, base.ClientRectangle.Height - 3);
                            }
                            brsPowBlue.Color = Color.SkyBlue;
                        }
                        else
                        {
                            brsPowBlue.Color = Color.PowderBlue;
                            bGFX.FillRectangle(brsLightBlue, 0, 0, workingWidth, workingHeight);
                            bGFX.DrawRectangle(p3DLo, 0, 0, workingWidth - 1, workingHeight - 1);
                            if (rSize > 1)
                            {
                                bGFX.DrawRectangle(p3DLo, 1, 1, base.ClientRectangle.Width - 3, base.ClientRectangle.Height - 3);
                            }

                        }
                    }
                    else if (isPPCListDownState)
                    {
                        // The list-down state gets its own royal blue fill with a black frame. The
                        // frame is doubled when rSize is above 1.
                        using (SolidBrush b = new SolidBrush(Color.RoyalBlue))
                        {
                            bGFX.FillRectangle(b, 0, 0, workingWidth, workingHeight);
                            bGFX.DrawRectangle(pBlack, 0, 0, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);
                            if (rSize > 1)
                            {
                                bGFX.DrawRectangle(pBlack, 1, 1, base.ClientRectangle.Width - 2, base.ClientRectangle.Height - 2);
                            }
                        }
                    }

                    #region Background images

                    // Background images are skipped on small controls and in thumbnails. Each
                    // image is centred on its template point.
                    if (workingWidth > wht.minSizeForBGImages && !isThumbnailDrawing)
                    {
                        for (int i = 0; i < bgImages.Count; i++)
                        {
                            Point center = new Point(
                                scaleUpX(wht.Images[bgImagesRef[i]].xCen),
                                scaleUpY(wht.Images[bgImagesRef[i]].yCen));

                            // The width comes from the control width and the image's ratio, and
                            // the height keeps the bitmap's aspect ratio. For example, with Width
                            // 400, ratio 0.5 and a 100×150 bitmap, the image is 200 by 300. If
                            // Height is 250, it is cut down to 166 by 250.
                            int widthX = (int)(this.Width * wht.Images[bgImagesRef[i]].widthRatio);
                            int widthY = widthX * bgImages[i].Height / bgImages[i].Width;
                            if (widthY > this.Height)
                            {
                                widthX = widthX * this.Height / widthY;
                                widthY = this.Height;
                            }
                            bGFX.DrawImage(bgImages[i],
                                          new Rectangle(center.X - widthX / 2, center.Y - widthY / 2, widthX, widthY),
                                          0, 0, bgImages[i].Width, bgImages[i].Height, GraphicsUnit.Pixel, imgAttr);
                        }
                    }
                    #endregion
                    #region Background shape polygons

                    // Template shapes are filled polygons whose points are given in template
                    // fractions. They are drawn over the images and under the axles.
                    if (wht.shapes != null && !isThumbnailDrawing)
                    {
                        Point[] pts = null;
                        for (int i = 0; i < wht.shapes.Length; i++)
                        {
                            pts = new Point[wht.shapes[i].Pts.Length];
                            for (int j = 0; j < wht.shapes[i].Pts.Length; j++)
                            {
                                pts[j] = new Point(scaleUpX(wht.shapes[i].Pts[j].X),
                                                    scaleUpY(wht.shapes[i].Pts[j].Y));
                            }
                            // Adding 0xFF000000 sets the alpha byte to full, so a value holding
                            // only red, green and blue draws opaque.
                            using (SolidBrush b = new SolidBrush(Color.FromArgb((int)(wht.shapes[i].clrFill + 0xFF000000))))
                            {
                                bGFX.FillPolygon(b, pts);
                            }

                            // A border is drawn only when its colour differs from the fill, so a
                            // shape with matching colours is drawn without an outline.
                            if (wht.shapes[i].clrBorder != wht.shapes[i].clrFill)
                            {
                                bGFX.DrawPolygon(new Pen(Color.FromArgb((int)(wht.shapes[i].clrBorder + 0xFF000000))), pts);
                            }
                        }
                    }
                    #endregion
                    #region Axles in the background

                    // Each axle is centred vertically on its Y. Graphical mode stacks five shaded
                    // bands to make it look round. Box mode fills one flat bar.
                    if (wht.Axles != null)
                    {
                        for (int i = 0; i < wht.Axles.Length; i++)
                        {
                            int x = scaleUpX(wht.Axles[i].X);
                            int y = scaleUpY(wht.Axles[i].Y);
                            int width = scaleUpX(wht.Axles[i].Width);
                            int height = scaleUpY(wht.Axles[i].Height);
                            if (!isBoxDrawing)
                            {
                                bGFX.FillRectangle(axels[0], x, (int)(y - height / 2.0f - 1), width, (int)(height * 0.2f));
                                bGFX.FillRectangle(axels[1], x, (int)(y - height * 0.45f), width, (int)(height * 0.27f));
                                bGFX.FillRectangle(axels[2], x, (int)(y - height * 0.35f), width, (int)(height * 0.27f));
                                bGFX.FillRectangle(axels[1], x, (int)(y - height * 0.15f), width, (int)(height * 0.4f));
                                bGFX.FillRectangle(axels[0], x, (int)(y + height * 0.1f), width, (int)(height * 0.46f));
                            }
                            else
                            {
                                bGFX.FillRectangle(axels[1], x, (int)(y - height / 2.0f), width, height);
                            }

                            // The outline is drawn in both styles and starts one pixel above the
                            // bar's top edge.
                            bGFX.DrawRectangle(axelOutline, x, (int)(y - height / 2.0f - 1), width, height + 1);
                        }
                    }
                    #endregion

                    #region Wheels
                    // No wheels are drawn while the control is draggable.
                    if (!draggable)
                    {
                        for (int i = 0; i < wht.Wheels.Length; i++)
                        {
                            float width = 0;
                            float height = 0;
                            if (wht.IndividuallySizedWheels)
                            {
                                width = wht.Wheels[i].Width;
                                height = wht.Wheels[i].Height;
                            }
                            else
                            {
                                width = wht.wheelWidth;
                                height = wht.wheelHeight;
                            }


                            // The pixel bounds come from the wheel's centre and its own Width and
                            // Height. OnMouseDown, MouseMove and getWheelBoundses use the same
                            // formula for the bounds they report.
                            if (drawWh != null)
                                drawWh(this, bGFX, new Rectangle(scaleUpX(wht.Wheels[i].xCen - wht.Wheels[i].Width / 2.0f),
                                    scaleUpY(wht.Wheels[i].yCen - wht.Wheels[i].Height / 2.0f), scaleUpX(wht.Wheels[i].Width),
                                    scaleUpY(wht.Wheels[i].Height)), whSelected[i], whEnabled[i], i);
                        }


                    }
                    #endregion

                    // BEGIN REV 4.1.1 (12/27/13)
                    if (selection == selectionMode.RTDVIEWING && !isCustomWHT)
                    {
                        //draw the selection that is currently displaying
                        if ((this.ClientRectangle.Width / rSize) > 150)
                        {
                            // The caption is centred on the control and shown only when the
                            // control is wider than 150 pixels per rSize unit.
                            stringWidth = (int)(bGFX.MeasureString(RTDViewing.ToString(), viewFont).Width);
                            bGFX.DrawString(RTDViewing.ToString().Replace('_', ' '), viewFont, brsGrays[0], 
                                new RectangleF(scaleUpX(0.5f) - stringWidth / 2, 0, stringWidth, 32 * rSize));
                        }
                    }
                    // END REV 4.1.1 (12/27/13)


                    #region Labels

                    if (wht.labels != null && workingWidth > wht.minSizeForBGImages && !isThumbnailDrawing)
                    {
                        // Label fonts and brushes are built once and reused. Only OnResize and
                        // changeWheelTemplate clear the font cache, which makes them rebuild.
                        if (this.fntLabels == null)
                        {
                            fntLabels = new Font[wht.labels.Length];
                            brsLabels = new SolidBrush[wht.labels.Length];
                            float size = 0;
                            for (int i = 0; i < wht.labels.Length; i++)
                            {
                                // A label's size is a percentage of the control height. For
                                // example, size 5 with Height 128 gives 6.4 pt, which is drawn.
                                // With Height 80 it gives 4 pt, which is created but then skipped
                                // by the test below.
                                size = (float)(wht.labels[i].size * this.Height / 100.0f);
                                if (size > 3)
                                {
                                    fntLabels[i] = new Font(Font.Name, size, FontStyle.Bold);
                                }
                                // The colour is rebuilt from its R, G and B channels, so every
                                // label brush is fully opaque.
                                brsLabels[i] = new SolidBrush(Color.FromArgb(wht.labels[i].color));
                                brsLabels[i].Color = Color.FromArgb(brsLabels[i].Color.R, brsLabels[i].Color.G,
                                    brsLabels[i].Color.B);
                            }
                        }

                        for (int i = 0; i < wht.labels.Length; i++)
                        {
                            // Labels with no font, because they were 3 pt or smaller, or with a
                            // font of 5 pt or smaller, are not drawn. Each drawn label is centred
                            // on its location.
                            if (fntLabels[i] != null && fntLabels[i].Size > 5)
                            {
                                SizeF size = bGFX.MeasureString(wht.labels[i].text, fntLabels[i]);
                                bGFX.DrawString(wht.labels[i].text, fntLabels[i], brsLabels[i],
                                  scaleUpX(wht.labels[i].xLoc) - size.Width / 2.0f,
                                  scaleUpY(wht.labels[i].yLoc) - size.Height / 2.0f);
                            }
                        }
                    }
                    #endregion

                    // A border is drawn only for a real colour, using the pen that BorderColor
                    // built.
                    if (borderColor != Color.Empty && borderColor != Color.Transparent)
                    {
                        bGFX.DrawRectangle(pBorder, 0, 0, this.Width - 1, this.Height - 1);
                    }

                    #region Draw it all to the screen
                    // The finished frame goes to the screen in one call, so partly drawn layers
                    // are never seen.
                    pe.Graphics.DrawImage(BackBuffer, 0, 0);

                    #endregion
                }
        }
        #endregion

        #region Drawing Logic

        /// <summary>
        /// Fill the wheel template in, add a background, line it up, etc.
        /// </summary>
        /// <param name="bGFX"></param>
        /// <param name="wIdx">Zero based index of Wheel</param>
        /// <param name="wBounds">Bounds rectangle of wheel</param>
        /// <param name="wColor">Color of wheel</param>
        public void fillWheelBG(Graphics bGFX, int wIdx, Rectangle wBounds, wheelColor wColor)
        {
            // Picks the five-shade brushes and pens for the status. Both drawing paths below index
            // these arrays.
            switch (wColor)
            {
                case wheelControl.wheelColor.DISABLED:
                    {
                        brsArr = brsWhites;
                        pArr = pWhites;
                        break;
                    }
                case wheelControl.wheelColor.NODATA:
                    {
                        brsArr = brsGrays;
                        pArr = pGrays;
                        break;
                    }
                case wheelControl.wheelColor.GOOD:
                    {
                        brsArr = brsGreens;
                        pArr = pGreens;
                        break;
                    }
                case wheelControl.wheelColor.SENSOR_ERROR:
                    {
                        brsArr = brsPurples;
                        pArr = pPurples;
                        break;
                    }
                case wheelControl.wheelColor.SELECTED:
                    {
                        brsArr = brsBlues;
                        pArr = pBlues;
                        break;
                    }
                case wheelControl.wheelColor.SB_LO_BLUE:
                    {
                        brsArr = brsSBLoBlues;
                        pArr = pSBLoBlues;
                        break;
                    }
                case wheelControl.wheelColor.SB_HI_BLUE:
                    {
                        brsArr = brsSBHiBlues;
                        pArr = pSBHiBlues;
                        break;
                    }
                case wheelControl.wheelColor.WARNING_L1:
                    {
                        brsArr = brsOranges;
                        pArr = pOranges;
                        break;
                    }
                case wheelControl.wheelColor.WARNING_L2:
                    {
                        brsArr = brsReds;
                        pArr = pReds;
                        break;
                    }
            }

            // Graphical and full screen modes draw a shaded tyre from the outline table. The box
            // style draws a flat cell, or a status shape when ShowWHShapes is on.
            if (wht.isGraphicalMode || isFullScreenMode)
            {
                if (wht.IndividuallySizedWheels)
                {
                    // For templates with individually sized wheels, the wheel's size is stored as
                    // a fraction of the control size.
                    whWidth = wBounds.Width / (float)this.Width;
                    whHeight = wBounds.Height / (float)this.Height;
                }
                //center of wheel
                float whCenX = workingWidth;
                //the colors used by this wheel are within borders that are the same width.
                //use scaleUpWHX/Y to get pixels relative to the wheel bounds.
                /***************** RECTANGLES, 2 per set ***************/
                //front rectangle, from left to right
                bGFX.FillRectangle(brsArr[0], wBounds.Left + scaleUpWHX(fXPt[2], wIdx) - 1,
                    wBounds.Top, scaleUpWHX(fXPt[3] - fXPt[2], wIdx) + 2, scaleUpWHY(fYPt[16], wIdx));
                // These rectangles start at the same top edge and end at heights 0.24, 0.2, 0.17,
                // 0.03, 0.06 and 0.05. Each shorter one paints over the top of the ones before it.
                // From top to bottom the bands are: shade 3 to 0.05, shade 4 to 0.06, shade 2 to
                // 0.17, shade 1 to 0.2, and shade 0 to 0.24.
                bGFX.FillRectangle(brsArr[1], wBounds.Left + scaleUpWHX(fXPt[2], wIdx) - 1,
                    wBounds.Top, scaleUpWHX(fXPt[3] - fXPt[2],wIdx) + 2, scaleUpWHY(fYPt[15],wIdx));
                bGFX.FillRectangle(brsArr[2], wBounds.Left + scaleUpWHX(fXPt[2],wIdx) - 1,
                    wBounds.Top, scaleUpWHX(fXPt[3] - fXPt[2],wIdx) + 2, scaleUpWHY(fYPt[14],wIdx));
                bGFX.FillRectangle(brsArr[3], wBounds.Left + scaleUpWHX(fXPt[2],wIdx) - 1,
                    wBounds.Top, scaleUpWHX(fXPt[3] - fXPt[2],wIdx) + 2, scaleUpWHY(fYPt[11],wIdx));
                bGFX.FillRectangle(brsArr[4], wBounds.Left + scaleUpWHX(fXPt[2],wIdx) - 1,
                    wBounds.Top, scaleUpWHX(fXPt[3] - fXPt[2],wIdx) + 2, scaleUpWHY(fYPt[13],wIdx));
                bGFX.FillRectangle(brsArr[3], wBounds.Left + scaleUpWHX(fXPt[2],wIdx) - 1,
                    wBounds.Top, scaleUpWHX(fXPt[3] - fXPt[2],wIdx) + 2, scaleUpWHY(fYPt[12],wIdx));

                /******************POLYGONS 1 per set********************/
                //rear facing polygon, quad shape, going clockwise
                for (int i = 0; i < 5; i++)
                {
                    // Indices 8, 9, 0, 1 and 2 wrap around the table and trace the rounded left
                    // side from bottom to top.
                    wPointsArray[i].X = scaleUpWHX(fXPt[(i+8) % 10], wIdx) + wBounds.Left;
                    wPointsArray[i].Y = scaleUpWHY(fYPt[(i + 8) % 10], wIdx) + wBounds.Top;
                }
                bGFX.FillPolygon(brsArr[3], wPointsArray);
                bGFX.DrawLines(pArr[2], wPointsArray);
                //front facing polygon, octogon shape, going counter clockwise
                for (int i = 0; i < 5; i++)
                {
                    // Indices 3 to 7 trace the rounded right side from top to bottom.
                    wPointsArray[i].X = scaleUpWHX(fXPt[i + 3], wIdx) + wBounds.Left;
                    wPointsArray[i].Y = scaleUpWHY(fYPt[i + 3], wIdx) + wBounds.Top;
                }
                bGFX.FillPolygon(brsArr[1], wPointsArray);
                bGFX.DrawLines(pArr[0], wPointsArray);

                /*********** LINES ************************/
                //rear facing right line
                bGFX.DrawLine(pArr[2], wBounds.Left + scaleUpWHX(fXPt[2], wIdx),
                                       wBounds.Top + scaleUpWHY(fYPt[2], wIdx),
                                       wBounds.Left + scaleUpWHX(fXPt[3], wIdx),
                                       wBounds.Top + scaleUpWHY(fYPt[3], wIdx));
                //front facing left line
                bGFX.DrawLine(pArr[0], wBounds.Left + scaleUpWHX(fXPt[8], wIdx),
                                       wBounds.Top + scaleUpWHY(fYPt[8], wIdx),
                                       wBounds.Left + scaleUpWHX(fXPt[7], wIdx),
                                       wBounds.Top + scaleUpWHY(fYPt[7], wIdx));
            }
            else
            {
                // This changes the shared static pen, so every later user of this palette's shade
                // 1 pen draws 2 pixels wide.
                pArr[1].Width = 2.0F;
                if (!showShapesInWheels)
                {
                    // Plain cells fill GOOD and WARNING_L1 with the middle shade and all other
                    // statuses with shade 3. Each cell is edged in the darkest shade.
                    Brush b = (wColor == wheelColor.WARNING_L1
                         || wColor == wheelColor.GOOD) ? brsArr[2] : brsArr[3];
                    bGFX.FillRectangle(b, wBounds);
                    bGFX.DrawLine(pArr[0], wBounds.Left, wBounds.Bottom - 1, wBounds.Left, wBounds.Top); //left side( all white)
                    bGFX.DrawLine(pArr[0], wBounds.Left, wBounds.Top, wBounds.Right - 1, wBounds.Top);   //top line
                    bGFX.DrawLine(pArr[0], wBounds.Right - 1, wBounds.Top, wBounds.Right - 1, wBounds.Bottom - 1);
                    bGFX.DrawLine(pArr[0], wBounds.Right - 1, wBounds.Bottom - 1, wBounds.Left, wBounds.Bottom - 1);
                }
                else if (showShapesInWheels)
                {
                    // BEGIN REV 01/13 2010
                    bGFX.FillRectangle(brsArr[3], wBounds);
                    // Disabled and no-data cells get a bevel: lighter top and left edges, and
                    // darker right and bottom edges.
                    if (wColor == wheelColor.DISABLED || wColor == wheelColor.NODATA)
                    {
                        bGFX.DrawLine(pArr[3], wBounds.Left, wBounds.Bottom - 1, wBounds.Left, wBounds.Top); //left side( all white)
                        bGFX.DrawLine(pArr[3], wBounds.Left, wBounds.Top, wBounds.Right - 1, wBounds.Top);   //top line
                        bGFX.DrawLine(pArr[0], wBounds.Right - 1, wBounds.Top, wBounds.Right - 1, wBounds.Bottom - 1);
                        bGFX.DrawLine(pArr[0], wBounds.Right - 1, wBounds.Bottom - 1, wBounds.Left, wBounds.Bottom - 1);
                    }
                    else if (wColor == wheelColor.GOOD)
                    {
                        // GOOD draws a circle inset by one pixel. It shrinks by 3 instead of 2 so
                        // the 2-pixel outline stays inside the cell.
                        wBounds = new Rectangle(wBounds.Left + 1, wBounds.Top + 1, wBounds.Width - 3, wBounds.Height - 3);
                        bGFX.FillEllipse(brsArr[3], wBounds);
                        bGFX.DrawEllipse(pArr[1], wBounds);
                    }
                    else if (wColor == wheelColor.WARNING_L1)
                    {
                        // WARNING_L1 draws an upward triangle: the bottom corners and the top
                        // middle of the inset cell.
                        wBounds = new Rectangle(wBounds.Left + 1, wBounds.Top + 1, wBounds.Width - 2, wBounds.Height - 2);
                        bGFX.FillPolygon(brsArr[2], new Point[3] { 
                        new Point(wBounds.Left, wBounds.Bottom),
                        new Point(wBounds.Left + wBounds.Width / 2, wBounds.Top),
                        new Point(wBounds.Right, wBounds.Bottom)});
                        bGFX.DrawPolygon(pArr[1], new Point[3] { 
                        new Point(wBounds.Left, wBounds.Bottom),
                        new Point(wBounds.Left + wBounds.Width / 2, wBounds.Top),
                        new Point(wBounds.Right, wBounds.Bottom)});
                    }
                    else if (wColor == wheelColor.WARNING_L2)
                    {
                        wBounds = new Rectangle(wBounds.Left + 1, wBounds.Top + 1, wBounds.Width - 2, wBounds.Height - 2);
                        // WARNING_L2 draws a diamond whose fill shade follows the timer pulse, so
                        // it brightens and dims while the timer runs.
                        bGFX.FillPolygon(brsArr[intNumericL2Alert], new Point[5] { 
                        new Point(wBounds.Left, wBounds.Top + wBounds.Height / 2),
                        new Point(wBounds.Left + wBounds.Width / 2, wBounds.Top),
                        new Point(wBounds.Right, wBounds.Top + wBounds.Height / 2),
                        new Point(wBounds.Left + wBounds.Width / 2, wBounds.Bottom),
                        new Point(wBounds.Left, wBounds.Top + wBounds.Height / 2)});
                        bGFX.DrawPolygon(pArr[1], new Point[5] { 
                        new Point(wBounds.Left, wBounds.Top + wBounds.Height / 2),
                        new Point(wBounds.Left + wBounds.Width / 2, wBounds.Top),
                        new Point(wBounds.Right, wBounds.Top + wBounds.Height / 2),
                        new Point(wBounds.Left + wBounds.Width / 2, wBounds.Bottom),
                        new Point(wBounds.Left, wBounds.Top + wBounds.Height / 2)});
                    }
                    // END REV 01/13 2010
                }
            }
        }

        /// <summary>
        /// Draws a wheel's outline. FLASHING statuses use red pens, and all other statuses use the
        /// blue solid set.
        /// </summary>
        public void drawWheelOL(Graphics bGFX, int wIdx, Rectangle wBounds, wheelColor wColor)
        {
            Pen[] oPens = null;
            // The choice rests on the enum name containing "flashing", so any new status with that
            // word in its name also gets red pens.
            if (wColor.ToString().ToLower().IndexOf("flashing") > -1)
            {
                oPens = oPensFlash;
            }
            else
            {
                oPens = oPensSolid;
            }
            // Graphical and full screen modes trace the nine-point tyre outline. The box style
            // outlines the status shape one pixel outside the cell.
            if (wht.isGraphicalMode || this.IsFullScreenMode)
            {
                int point = 0;
                Point[] pArr = new Point[9];
                for (int i = 0; i < 9; i++)
                {
                    // The sequence steps 1, 2, 3, 4, then jumps from 4 to 6, then 7, 8, 9, then
                    // wraps to 0. Point 5 is skipped, which closes the nine-point outline.
                    point = ((point + 1 == 0 || point + 1 == 5) ? point + 2 : point + 1) % 10;
                    pArr[i] = new Point(wBounds.Left + scaleUpWHX(fXPt[point] - (whWidth - whWidth) / 2.0f, wIdx),
                                        wBounds.Top + scaleUpWHY(fYPt[point] - (whHeight - whHeight) / 2.0f, wIdx));
                }

                if (wColor.ToString().ToLower().IndexOf("flashing") > -1)
                {
                    // The last digit of the name sets the ring count, using pens 0, 2 and 4. For
                    // example, FLASHING3 draws widths 2, 4 and 6. FLASHING1 draws only the 2-pixel
                    // ring.
                    int FlashNumber = int.Parse(wColor.ToString().Substring(wColor.ToString().Length - 1, 1));
                    for (int i = 0; i < FlashNumber; i++)
                    {
                        bGFX.DrawPolygon(oPens[i*2], pArr);
                    }
                }
                else
                {
                    // Solid outlines stack widths 2, 3 and 4. Full screen mode adds 5 and 6 for a
                    // heavier frame.
                    for (int i = 0; i < 3; i++)
                    {
                        bGFX.DrawPolygon(oPens[i], pArr);
                    }
                    if(this.isFullScreenMode)
                        for (int i = 3; i < 5; i++)
                    {
                        bGFX.DrawPolygon(oPens[i], pArr);
                    }
                }
            }
            else
            {
                // Disabled, no-data and selected statuses get a rectangle. GOOD gets an ellipse,
                // and the warnings get a triangle or a diamond. Other statuses draw nothing in
                // this style.
                if (wColor == wheelColor.DISABLED || wColor == wheelColor.NODATA
                    || wColor == wheelColor.SELECTED)
                {
                    //lower Left, unselected
                    bGFX.DrawRectangle(oPens[1], new Rectangle(wBounds.Left - 1, wBounds.Top - 1,
                        wBounds.Width + 1, wBounds.Height + 1));

                }
                else if (wColor == wheelColor.GOOD)
                {
                    bGFX.DrawEllipse(oPens[1], new Rectangle(wBounds.Left-1, wBounds.Top-1,
                        wBounds.Width + 2, wBounds.Height + 2));
                }
                else if (wColor == wheelColor.WARNING_L1)
                {
                    bGFX.DrawPolygon(oPens[1], new Point[3] {
                        new Point(wBounds.Left - 1, wBounds.Bottom + 1),
                        new Point(wBounds.Left + wBounds.Width / 2, wBounds.Top-1),
                        new Point(wBounds.Right + 1, wBounds.Bottom + 1)
                    });
                }
                else if (wColor == wheelColor.WARNING_L2)
                {
                    bGFX.DrawPolygon(oPens[1], new Point[5] { 
                        new Point(wBounds.Left - 1, wBounds.Top + wBounds.Height / 2),
                        new Point(wBounds.Left + wBounds.Width / 2, wBounds.Top - 1),
                        new Point(wBounds.Right + 1, wBounds.Top + wBounds.Height / 2),
                        new Point(wBounds.Left + wBounds.Width / 2, wBounds.Bottom + 1),
                        new Point(wBounds.Left - 1, wBounds.Top + wBounds.Height / 2)});
                }
            }
        }

        #endregion

        #region Default Functions
        /// <summary>
        /// The fallback drawing hook. It paints every wheel in the NODATA palette and ignores the
        /// selected and enabled flags.
        /// </summary>
        private void defaultDrawWheel(wheelControl ctrl, Graphics BufferedGraphics, Rectangle whBounds, bool selected, bool enabled, int templatePosition)
        {
            fillWheelBG(BufferedGraphics, templatePosition, whBounds, wheelColor.NODATA);
        }
        #endregion


        #region Mouse events

        /// <summary>
        /// Catches mouse down on the truck
        /// checks for wheel hit, accordingly sets the whSelect flag and then sends a message back
        /// in the form of a delegate event for doOnWheelClick().
        /// </summary>
        /// <param name="e">Mouse Arguments</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Set before anything else so that a repaint in RTD mode shows the pressed background.
            isControlMouseDown = true;
            if (this.selection == wheelControl.selectionMode.RTDVIEWING)
            {
                Invalidate();
            }
            selectX = e.X;
            selectY = e.Y;

            // In these modes a click only reports a miss. Returning here skips base.OnMouseDown,
            // so the MouseDown event is not raised.
            if (selection == selectionMode.DISABLED || selection == selectionMode.MOUSEOVER)
            {
                if (OnWheelClickHandler != null)
                {
                    OnWheelClickHandler(false,0, Rectangle.Empty);
                }
                return;
            }
            else
            {
                try
                {
                    if (!isControlMouseDown)
                    {
                        selectX = e.X;
                        selectY = e.Y;

                    }

                    hitDetected = false;
                    // Clicks outside the working area skip hit testing. doWhSelect is still
                    // called, and a miss is reported.
                    if (e.X >= 0 && e.X < this.workingWidth && e.Y >= 0 && e.Y < this.workingHeight)
                    {
                        // These modes clear every flag first, so a hit leaves exactly that wheel
                        // selected and a miss leaves none. TOGGLE and PULSING_BUTTON leave the
                        // other wheels unchanged.
                        if (selection == selectionMode.SINGLE || selection == selectionMode.RTDVIEWING
                            || selection == selectionMode.MULTI)
                        {
                            for (int i = 0; i < whSelected.Length; i++)
                            {
                                whSelected[i] = false;
                            }
                        }

                        //block 1: loops through the wheels to find the one that was hit and updates its whSelected flag.

                        for (int i = 0; i < wht.Wheels.Length; i++)
                        {
                            float width;
                            float height;
                            if (wht.IndividuallySizedWheels)
                            {
                                width = wht.Wheels[i].Width;
                                height = wht.Wheels[i].Height;
                            }
                            else
                            {
                                width = wht.wheelWidth;
                                height = wht.wheelHeight;
                            }


                            // A half-open box test. Its size is the template-wide wheel size
                            // unless wheels are individually sized. The first wheel in template
                            // order that contains the point wins.
                            if (scaleUpX(wht.Wheels[i].xCen - width / 2.0f) <= selectX &&
                                selectX < scaleUpX(wht.Wheels[i].xCen + width / 2.0f) &&
                                scaleUpY(wht.Wheels[i].yCen - height / 2.0f) <= selectY &&
                                selectY < scaleUpY(wht.Wheels[i].yCen + height / 2.0f))
                            {
                                /* don't want an indicator pop up on disabled wheels. */

                                if (!whEnabled[i] && this.isGraphViewer == true)
                                {
                                    // In graph viewer mode a click on a disabled wheel counts as a
                                    // miss, and any selection already cleared stays cleared.
                                    hitDetected = false;
                                    break;
                                }

                                // TOGGLE flips this wheel's flag, and every other mode sets it.
                                // Other wheels keep the state left by the clearing step.
                                if (selection == selectionMode.TOGGLE)
                                {
                                    //set flag to false if it's true, set to true of it's false
                                    whSelected[i] = !whSelected[i];
                                }
                                else
                                {
                                    whSelected[i] = true;
                                }

                                hitDetected = true;
                                if (OnWheelClickHandler != null)
                                {
                                    Rectangle bounds = new Rectangle(scaleUpX(wht.Wheels[i].xCen - wht.Wheels[i].Width / 2.0f),
                                        scaleUpY(wht.Wheels[i].yCen - wht.Wheels[i].Height / 2.0f), scaleUpX(wht.Wheels[i].Width),
                                        scaleUpY(wht.Wheels[i].Height));
                                    // Handlers get screen coordinates, for example to place a
                                    // pop-up next to the wheel.
                                    bounds = RectangleToScreen(bounds);
                                    OnWheelClickHandler(hitDetected, i, bounds);
                                }
                                break;
                            }
                        }
                    }

                    //block 2: give the tyre pressure collector a chance to select
                    if (doWhSelect != null)
                        doWhSelect(whSelected, wht);

                    //block 3: if they hit missed, that is, clicked in an empty place, then alert the page that they clicked on an empty place
                    if (OnWheelClickHandler != null && !hitDetected)
                    {
                        // A miss, including a click on a disabled wheel in the graph viewer, is
                        // reported with index 0 and an empty rectangle.
                        OnWheelClickHandler(hitDetected,0, Rectangle.Empty);
                    }
                    // The pressed state ends once selection is handled. Update repaints at once
                    // instead of waiting for the message queue.
                    isControlMouseDown = false;
                    Invalidate();
                    Update();
                }
                catch (ObjectDisposedException)
                {
                    //page is caught up in some cancelled animation, don't worry
                }
            }
            // Reached only in modes that hit test, after the click has been handled.
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Finds the wheel under the cursor and reports it on every move. MOUSEOVER mode also makes
        /// it the only selected wheel.
        /// </summary>
        private void wheelControl_MouseMove(object sender, MouseEventArgs e)
        {
            int hitWithin = -1;
            try
            {
                if (e.X >= 0 && e.X < this.workingWidth && e.Y >= 0 && e.Y < this.workingHeight)
                {
                    for (int i = 0; i < wht.Wheels.Length; i++)
                    {
                        Rectangle wBounds = new Rectangle(scaleUpX(wht.Wheels[i].xCen - wht.Wheels[i].Width / 2.0f),
                                                scaleUpY(wht.Wheels[i].yCen - wht.Wheels[i].Height / 2.0f), scaleUpX(wht.Wheels[i].Width),
                                                scaleUpY(wht.Wheels[i].Height));

                        // Rectangle.Contains excludes the right and bottom edges, and the first
                        // wheel found is the one reported.
                        if (wBounds.Contains(e.X, e.Y))
                        {
                            hitWithin = i;
                            if (OnWheelMouseOver != null)
                            {
                                wBounds = RectangleToScreen(wBounds);
                                OnWheelMouseOver(i, wBounds);
                            }
                            break;
                        }
                    }
                }

            }
            catch (ObjectDisposedException)
            {
                //page is caught up in some cancelled animation, don't worry
            }

            // In MOUSEOVER mode the selection follows the cursor. Moving off all wheels leaves
            // hitWithin at -1, which clears every flag.
            if (selection == selectionMode.MOUSEOVER)
            {
                bool changedSel = false;
                for (int i = 0; i < whSelected.Length; i++)
                {
                    // Only the hovered index becomes true. changedSel records whether any flag
                    // actually changed.
                    bool newValue = i == hitWithin;
                    if (whSelected[i] != newValue)
                    {
                        whSelected[i] = newValue;
                        changedSel = true;
                    }
                }

                // doWhSelect and the repaint run only when the selection changed, not on every
                // mouse move.
                if (changedSel)
                {
                    if (doWhSelect != null)
                        doWhSelect(whSelected, wht);

                    Invalidate();
                    Update();
                }
            }
        }
        #endregion


        #region public
        /// <summary>
        /// used by the client app to show which wheels have no sensor
        /// added for setup mode so users know why wheels are disconnected.
        /// </summary>
        /// <param name="selected"></param>
        /// <param name="enabled"></param>
        public void doWheelEnableDisable(bool[] selected, bool enabled)
        {
            // Sets the enable flag to the given value for each wheel marked in selected, and
            // leaves the rest unchanged. selected must be at least as long as whEnabled.
            for (int i = 0; i < whEnabled.Length; i++)
            {
                if (selected[i])
                {
                    whEnabled[i] = enabled;
                }
            }
            Invalidate();
        }
        /// <summary>
        /// Func for selecting one or more wheels by using an external code
        /// </summary>
        /// <param name="selected">The array of booleans of the slots to change in the wheel template, 
        /// in order that the wheels appear in the wheel template. Best to use the 
        /// wht.Wheels[...].position item to find the appropriate index and set the value accordingly</param>
        public void doSelectionFromList(bool[] selected)
        {
            // Copies as many flags as both lengths allow. Any wheels beyond the end of selected
            // keep their current state.
            for (int i = 0; i < wht.Wheels.Length && i < selected.Length; i++)
            {
                whSelected[i] = selected[i];
            }
            Invalidate();
            if (doWhSelect != null)
                doWhSelect(whSelected, wht);

        }

        /// <summary>
        /// An extension of the doSelectionFromList() function. Wheel positions dictate which
        /// wheel will be selected, with the rest being deselected.
        /// </summary>
        /// <param name="pos"></param>
        public void doSelectionFromPos(int pos)
        {
            // Stores the result at the wheel's position value, not at its template index. For pos
            // 2, only whSelected[wht.Wheels[1].position] becomes true, and the other position
            // slots become false.
            for (int i = 0; i < wht.Wheels.Length; i++)
            {
                whSelected[wht.Wheels[i].position] = (pos == i + 1);
            }
            
            Invalidate();
            if (doWhSelect != null)
                doWhSelect(whSelected, wht);
        }

        /// <summary>
        /// Makes the wheel control go and call the doWhSelect code
        /// </summary>
        public void doSelectEvent()
        {
            // Lets a caller send the current selection to the doWhSelect handler without changing
            // it.
            if (doWhSelect != null)
                doWhSelect(whSelected, wht);
        

        }

        /// <summary>
        /// Returns the same nine-point outline that drawWheelOL traces, scaled to this wheel, so
        /// callers can draw or hit test their own outline.
        /// </summary>
        public Point[] getWheelDrawPoints(Rectangle wBounds, int wIdx)
        {
            Point[] pArr = null;
            int point = 0;
                pArr = new Point[9];
                for (int i = 0; i < 9; i++)
                {
                    // The same index walk as drawWheelOL: 1, 2, 3, 4, 6, 7, 8, 9, 0.
                    point = ((point + 1 == 0 || point + 1 == 5) ? point + 2 : point + 1) % 10;
                    pArr[i] = new Point(wBounds.Left + scaleUpWHX(fXPt[point] - (whWidth - whWidth) / 2.0f, wIdx),
                                        wBounds.Top + scaleUpWHY(fYPt[point] - (whHeight - whHeight) / 2.0f, wIdx));
                }

                return pArr;
            
        }

        /// <summary>
        /// Returns each wheel's bounds in client coordinates, built the same way OnPaint builds the
        /// bounds it passes to drawWh.
        /// </summary>
        public Rectangle[] getWheelBoundses()
        {
            Rectangle[] whRs = new Rectangle[wht.Wheels.Length];
            for (int i = 0; i < whRs.Length; i++)
			{
                whRs[i] = new Rectangle(scaleUpX(wht.Wheels[i].xCen - wht.Wheels[i].Width / 2.0f),
                                        scaleUpY(wht.Wheels[i].yCen - wht.Wheels[i].Height / 2.0f), scaleUpX(wht.Wheels[i].Width),
                                        scaleUpY(wht.Wheels[i].Height));
			}
            return whRs;
        }

        #endregion

        /// <summary>
        /// This defines the scale for all of the wheels
        /// </summary>
        public int ResizeConstant
        {
            // The value is only written here. The repaint applies the new border and caption
            // scale.
            set
            {
                rSize = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Only initializeLists reads this field. Setting it has no effect until the template is
        /// loaded again, and painting checks wht.isGraphicalMode instead.
        /// </summary>
        public bool IsGraphicalMode
        {
            get
            {
                return isGraphicalMode;
            }
            set
            {
                isGraphicalMode = value;
            }
        }

        /// <summary>
        /// The setter does not repaint. The new mode shows at the next paint, where it forces the
        /// shaded tyre style and heavier outlines.
        /// </summary>
        public bool IsFullScreenMode
        {
            get
            {
                return isFullScreenMode;
            }
            set
            {
                isFullScreenMode = value;
            }
        }

        /// <summary>
        /// Which wheel template the wheel is drawing.
        /// </summary>
        public WHTemplate WHT { get { return wht; } }
         
        /// <summary>
        /// Has the mouse been over the wheel control recently?
        /// </summary>
        public bool IsMouseOver { get { return isMouseOver; } }

        /// <summary>
        /// Is the control being draggable
        /// </summary>
        public bool Draggable
        {
            // While this is true, OnPaint draws everything except the wheels.
            get
            {
                return draggable;
            }
            set
            {
                draggable = value;
            }
        }


        public bool IsActionFromWheelControl
        {
            get
            {
                return isActionFromWheelControl;
            }
            set
            {
                isActionFromWheelControl = value;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            //Resize the BackBuffer, since we don't want the user to see a black flash..
            //happens when we try to draw the new area without a buffer.
            //Ideally, the buffersize wouldn't suddenly change, but it does because the main
            //page tells us to resize and the scale and the size of the control changes..

            this.workingWidth = Width;
            // The working size follows the control. The label font cache is dropped because label
            // sizes depend on Height.
            this.workingHeight = Height;
            fntLabels = null;
            // Cleanup disposes the old buffer and clears the image lists, so the images are
            // reloaded right after.
            Cleanup(true);
            loadImagesFromWHT();

            // No buffer is created for a zero width or height. OnPaint then creates one on the
            // next paint.
            if (workingWidth != 0 && workingHeight != 0)
            {
                BackBuffer = new Bitmap(this.workingWidth, this.workingHeight);
                bGFX = Graphics.FromImage(BackBuffer);

            }
            
            Invalidate();

            base.OnResize(e);
        }

        /// <summary>
        /// Cleans up the buffered graphics, making sure to call it throughout the desctruction path
        /// </summary>
        public void Cleanup(bool dispose)
        {
            dispose = false; // REV #525 crash when setup but never truck selected
            // Disposes the back buffer and its Graphics and sets both to null, so OnPaint or
            // OnResize can create new ones.
            if (bGFX != null)
            {
                bGFX.Dispose();
                bGFX = null;
            }
            if (BackBuffer != null)
            {
                BackBuffer.Dispose();
                BackBuffer = null;
            }
            // The lists are only emptied here, and loadImagesFromWHT must run before background
            // images can be drawn again.
            if (bgImages != null && bgImages.Count > 0)
            {
                bgImages.Clear();
            }
            if (bgImagesRef != null && bgImagesRef.Count > 0)
            {
                bgImagesRef.Clear();
            }

        }

        protected override void Dispose(bool disposing)
        {
            // The timer is stopped and disposed whether or not disposing is true. The field is
            // then set to null, which changeWheelTemplate checks before touching the timer.
            tmrNumericL2Alert.Enabled = false;
            tmrNumericL2Alert.Dispose();
            tmrNumericL2Alert = null;

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// A plain font property. Nothing else in this control reads it.
        /// </summary>
        public Font SmallFont
        {
            get
            {
                return iSmallFont;
            }
            set
            {
                iSmallFont = value;
            }
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // wheelControl
            // 
            this.Size = new System.Drawing.Size(128, 128);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.wheelControl_MouseMove);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
