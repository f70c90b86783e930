/*
 * Draws a vertical bar for a pressure or temperature range with draggable limit labels: an L1 and
 * an outer L2 above the normal zone and, in pressure mode, a matching pair below it. Limits are
 * stored as raw integers between valMin and valMax. yFromP and pFromY map those values to pixel
 * rows, and displayVal converts them for the text. initializeVariables must run before painting:
 * it builds the back buffer, margins, brushes and label polygons, and it runs again on resize and
 * on handle creation. OnMouseDown records which label was hit, OnMouseMove clamps the new value,
 * moves any tied limits and raises ValueChanged, and OnMouseUp reports the handle to the
 * manual-entry delegate.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;


namespace BelmeLor.Controls
{
	/// <summary>
	/// Keeps four limits in raw units: limitHigh and limitHigh2 above the normal zone, limitLow and
	/// limitLow2 below it. The painting expects each L2 to lie farther from the normal zone than
	/// its L1.
	/// </summary>
	public class PTSlider : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Pressure mode draws and hit-tests both the high and the low pairs. Temperature mode uses
		/// only the high pair and leaves a narrow left margin.
		/// </summary>
		public enum SliderMode : int
		{
			PTSLIDER_TEMPERATURE,
			PTSLIDER_PRESSURE
		};

		/// <summary>
		/// Degree enumerator
		/// </summary>
		public enum SliderUnits : int
		{
			/// <summary>
			/// Tells displayVal which DataConv conversion to apply; what it converts to also
			/// depends on SMode.
			/// </summary>
			PTSLIDER_PSI_F,
			PTSLIDER_KPA_C
		};

		/// <summary>
		/// Identifies the label being dragged, listed from the bottom of the bar to the top. NONE
		/// means the last mouse press hit no label.
		/// </summary>
		public enum SliderHandleDragged : int
		{
			NONE,
			LOW2,
			LOW1,
			HIGH1,
			HIGH2
		};

		/// <summary>
		/// Called on every mouse release with this control and the handle hit at the preceding
		/// press, including NONE.
		/// </summary>
		public delegate void DoSliderDraggedShowManualEntry(PTSlider callingForm, SliderHandleDragged sliderDragged);

		/// <summary>
		/// Stays null until DoEntryDelegate is set; OnMouseUp skips the call while it is null.
		/// </summary>
		private DoSliderDraggedShowManualEntry doSliderDraggedShowManualEntry = null;
		/// <summary>
		/// Callback function for actiongs on the PTSlider.
		/// </summary>
		public delegate void SliderValueUdpate(object o);
		/// <summary>
		/// Callback event.
		/// </summary>
		public event SliderValueUdpate ValueChanged;

		/// <summary>
		/// Written by OnMouseDown and read by OnMouseUp, so the release reports the label that was
		/// pressed.
		/// </summary>
		private SliderHandleDragged sliderHandleDragged = SliderHandleDragged.NONE;

		/// <summary>
		/// Pixel margins between the control edges and the bar, set by initializeVariables from the
		/// mode, the compact flag and resizeConstant. yFromP and pFromY read the top and bottom
		/// margins.
		/// </summary>
		private int leftBarOffset;
		private int rightBarOffset;
		private int topBarOffset;
		private int bottomBarOffset;
		private bool initialized;
		/// <summary>
		/// Cached valMax - valMin. yFromP and pFromY divide by it, so it must be nonzero. After
		/// ValMin or ValMax change it is stale until initializeVariables runs again.
		/// </summary>
		private int range;
		/// <summary>
		/// Scratch gap between an L1 and its L2, captured at the start of an offset-mode L1 drag so
		/// L2 moves with it.
		/// </summary>
		private int tempOffset;
		private bool iskPa;
		/// <summary>
		/// Same flag as PressureOffsetLinked. In offset mode, dragging either L2 mirrors the other
		/// L2 so both sit the same distance from their L1.
		/// </summary>
		public bool isOffsetLinked;
		/// <summary>
		/// Bounds on the distance between an L1 and its L2 while UseOffset is set. offsetHighest
		/// also places the thin reference lines drawn in OnPaint.
		/// </summary>
		private int offsetLowest;
		private int offsetHighest;
		private int limitHigh;
		private int limitLow;
		private int limitHigh2;
		private int limitLow2;

		/// <summary>
		/// Not default slider, reduses size to half.
		/// </summary>
		public bool DrawCompactSlider
		{
			get { return drawMinimalSlider; }
			set { drawMinimalSlider = value; }
		}

		/// <summary>
		/// Linked warning limits.
		/// </summary>
		public bool PressureOffsetLinked { get { return isOffsetLinked; } set { isOffsetLinked = value; } }

		/// <summary>
		/// kPa or depends on mode.
		/// </summary>
		public bool IskPa { get { return iskPa; } set { iskPa = value; } }

		/// <summary>
		/// Higest offset.
		/// </summary>
		public int OffsetHighest { get { return offsetHighest; } set { offsetHighest = value; } }
		/// <summary>
		/// Lowest offset.
		/// </summary>
		public int OffsetLowest { get { return offsetLowest; } set { offsetLowest = value; } }
		/// <summary>
		/// min val
		/// </summary>
		public int ValMin { get { return valMin; } set { valMin = value; } }
		/// <summary>
		/// max val
		/// </summary>
		public int ValMax { get { return valMax; } set { valMax = value; } }

		/// <summary>
		/// Lowest-highest psi diff
		/// </summary>
		public int LoHiMinDiff { get { return loHiMinDiff; } set { loHiMinDiff = value; } }

		/// <summary>
		/// L1 Low
		/// </summary>
		public int LimitLow { get { return limitLow; } 
			// Raises the value to at least limitLoL2Min, then moves the pixel row and label
			// polygon at once. yFromP relies on the range and margins that the constructor's
			// initializeVariables call already set.
			set { 
				limitLow = Math.Max(value,limitLoL2Min); 
				yLow = yFromP(limitLow); 		
				initializeLabelPoints(false); 
			} 
		}

		/// <summary>
		/// L2 Low
		/// </summary>
		public int LimitLow2 { get { return limitLow2; } set { limitLow2 = Math.Max(value,limitLoL2Min); yLowOffset = yFromP(limitLow2); initializeLabelPoints(false); } }
		/// <summary>
		/// L1 Hight
		/// </summary>
		public int LimitHigh { get { return limitHigh; } set { limitHigh = Math.Min(value,limitHiL2Max); yHigh = yFromP(limitHigh); initializeLabelPoints(false); } }
		/// <summary>
		/// L2 High
		/// </summary>
		public int LimitHigh2 { get { return limitHigh2; } set { limitHigh2 = Math.Min(value,limitHiL2Max); yHighOffset = yFromP(limitHigh2); initializeLabelPoints(false); } }

		/// <summary>
		/// Uses L1 or off of L1
		/// </summary>
		public bool UseOffset { get { return useOffset; } set { useOffset = value; } }

		/// <summary>
		/// Lowest highest
		/// </summary>
		public int LimitHighLowest { get { return limitHighLowest; } set { limitHighLowest = value; } }
		/// <summary>
		/// Highest lowest
		/// </summary>
		public int LimitLowHighest { get { return limitLowHighest; } set { limitLowHighest = value; } }

		/// <summary>
		/// When true, an L1 drag carries its L2 along and an L2 drag is bounded by the offset
		/// range. When false, the absolute LimitHi/LimitLo bounds below apply instead.
		/// </summary>
		private bool useOffset = true;

		/// <summary>
		/// With valMin defaulting to 0, the default range is 100.
		/// </summary>
		private int valMax = 100;

		/// <summary>
		/// Label polygon sizes in pixels. initializeVariables rescales them by resizeConstant and
		/// the tablet factors.
		/// </summary>
		private int labelWidth = 40;
		private int labelHeight = 16;
		private int labelSlant = 8;

		/// <summary>
		/// Scale factors set by sizeUpHandles; they only affect label size on the next
		/// initializeVariables call.
		/// </summary>
		private float xFactor = 1;
		private float yFactor = 1;

		/// <summary>
		/// lblFont draws the values inside the labels. limitFont draws the values at the bar ends
		/// and the L1/L2 captions. Compact mode replaces lblFont.
		/// </summary>
		private Font lblFont = new System.Drawing.Font(FontFamily.GenericSansSerif, 11, FontStyle.Regular);
		private Font limitFont = new System.Drawing.Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular);

		/// <summary>
		/// These colors are turned into brushes only inside initializeVariables, so a change shows
		/// after the next resize or handle creation.
		/// </summary>
		private Color criticalLevelColor = Color.FromArgb(255, 106, 95);
		private Color warningLevelColor = Color.FromArgb(255, 181, 95);
		private Color normalLevelColor = Color.FromArgb(95, 183, 255);

		/// <summary>
		/// Critical level color.
		/// </summary>
		public Color CriticalLevelColor { get { return criticalLevelColor; } set { criticalLevelColor = value; } }
		/// <summary>
		/// Warning level color.
		/// </summary>
		public Color WarningLevelColor { get { return warningLevelColor; } set { warningLevelColor = value; } }
		/// <summary>
		/// Normal level color.
		/// </summary>
		public Color NormalLevelColor { get { return normalLevelColor; } set { normalLevelColor = value; } }

		/// <summary>
		/// Label font.
		/// </summary>
		public Font LabelFont { get { return lblFont; } set { lblFont = value; } }
		/// <summary>
		/// Limit font.
		/// </summary>
		public Font LimitFont { get { return limitFont; } set { limitFont = value; } }

		/// <summary>
		/// brBG is replaced by a brush of BackColor in initializeVariables. brHighlight fills a
		/// label while it is pressed.
		/// </summary>
		private Brush brBlack = new SolidBrush(Color.Black);
		private Brush brWhite = new SolidBrush(Color.White);
		private Brush brBG = new SolidBrush(Color.White);
		private Brush brHighlight = new SolidBrush(Color.Blue);

		/// <summary>
		/// The defaults give a pressure slider in kPa.
		/// </summary>
		private SliderMode smode = SliderMode.PTSLIDER_PRESSURE;
		private SliderUnits sunits = SliderUnits.PTSLIDER_KPA_C;

		/// <summary>
		/// Mode: Pressure/Temperature.
		/// </summary>
		public SliderMode SMode { get { return smode; } set { smode = value; } }
		/// <summary>
		/// Kilopascal/Celcius, PSI/Fahrenheit.
		/// </summary>
		public SliderUnits SUnits { get { return sunits; } set { sunits = value; } }

		/// <summary>
		/// Callback invoked when a handle is released.
		/// </summary>
		public PTSlider.DoSliderDraggedShowManualEntry DoEntryDelegate { set { doSliderDraggedShowManualEntry = value; } }

		/// <summary>
		/// Absolute bounds used when UseOffset is false. limitHiL2Max and limitLoL2Min also clamp
		/// the LimitHigh* and LimitLow* property setters.
		/// </summary>
		int limitHiL2Max;
		int limitHiL2Min;
		int limitHiL1Max;
		int limitHiL1Min;
		int limitLoL2Max;
		int limitLoL2Min;
		int limitLoL1Max;
		int limitLoL1Min;

		public int LimitHiL2Max { get { return limitHiL2Max; } set { limitHiL2Max = value; } }
		public int LimitHiL2Min { get { return limitHiL2Min; } set { limitHiL2Min = value; } }
		public int LimitHiL1Max { get { return limitHiL1Max; } set { limitHiL1Max = value; } }
		public int LimitHiL1Min { get { return limitHiL1Min; } set { limitHiL1Min = value; } }
		public int LimitLoL2Max { get { return limitLoL2Max; } set { limitLoL2Max = value; } }
		public int LimitLoL2Min { get { return limitLoL2Min; } set { limitLoL2Min = value; } }
		public int LimitLoL1Max { get { return limitLoL1Max; } set { limitLoL1Max = value; } }
		public int LimitLoL1Min { get { return limitLoL1Min; } set { limitLoL1Min = value; } }


		/// <summary>
		/// Multiplier applied to the margins, label sizes and bar pen width.
		/// </summary>
		public int resizeConstant = 1;

		private int valMin;
		/// <summary>
		/// In offset mode, limitHighLowest is the floor for high L1 and limitLowHighest is the
		/// ceiling for low L1. loHiMinDiff is the minimum gap between low L1 and high L1 in both
		/// modes.
		/// </summary>
		private int limitHighLowest;
		private int limitLowHighest;
		private int loHiMinDiff;

		/// <summary>
		/// yvalMin is the pixel row of valMin, the bar bottom. Compact painting keeps yHigh and
		/// yLowOffset at least 3 pixels above it.
		/// </summary>
		private int yvalMin, yvalMax;
		private int yRange;
		/// <summary>
		/// Cached pixel rows of the four limits, refreshed by the setters, by the drag code and by
		/// initializeVariables.
		/// </summary>
		private int yHigh, yLow;
		private int yHighOffset, yLowOffset;
		/// <summary>
		/// Four corner points per label. Their X values change only in initializeLabelPoints(true);
		/// their Y values follow the cached rows on every call.
		/// </summary>
		private Point[] yHighOffsetLabel = new Point[4];
		private Point[] yHighLabel = new Point[4];
		private Point[] yLowOffsetLabel = new Point[4];
		private Point[] yLowLabel = new Point[4];

		/// <summary>
		/// Set once by sizeUpHandles. Tablet mode shifts the labels toward the bar by tabOff and
		/// hides the L1/L2 captions.
		/// </summary>
		bool IsTablet = false;
		int tabOff = 0;
		/// <summary>
		/// Bar geometry cached by initializeVariables for initializeLabelPoints. OnPaint uses
		/// locals of the same names instead.
		/// </summary>
		int barXl;
		int barXr;
		int barYt;
		int barYb;
		int barWidth;
		int barHeight;
		/// <summary>
		/// Pressed flags for the four labels. At most one is set by a mouse press, and OnMouseMove
		/// acts on whichever is set.
		/// </summary>
		bool isHighLblDown;
		bool isHighOffsetLblDown;
		/// <summary>
		/// Pen distance from the limit line to the point where the label was grabbed. It is kept as
		/// a non-negative number and applied back during drags.
		/// </summary>
		int penCoOrLabelValueDiff;

		bool isLowLblDown;
		bool isLowOffsetLblDown;

		/// <summary>
		/// Built in initializeVariables from the three level colors.
		/// </summary>
		Brush brBlue;
		Brush brOrange;
		Brush brRed;

      bool drawMinimalSlider = false;
      /// <summary>
      /// Thin grey line drawn under each value in compact mode in place of a label polygon.
      /// </summary>
      Pen pMinimalLine = new Pen(Color.FromArgb(170,170,170), 1f);
      
      // Bitmapbuffer
		private Bitmap BackBuffer;
      	/// <summary>
      	/// Drawing target for OnPaint. It is recreated with BackBuffer in initializeVariables and
      	/// released by Cleanup.
      	/// </summary>
      	private Graphics BufferGraphics;

      private System.ComponentModel.IContainer components;

      /// <summary>
      /// Releases only the designer container. The back buffer is released through Cleanup when the
      /// handle is destroyed.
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
	  /// Designer setup: DPI autoscaling, white background and a default size of 140 by 220.
	  /// </summary>
	  private void InitializeComponent()
	  {
		  this.SuspendLayout();
		  // 
		  // PTSlider
		  // 
		  this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		  this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		  this.BackColor = System.Drawing.Color.White;
		  this.Name = "PTSlider";
		  this.Size = new System.Drawing.Size(140, 220);
		  this.ResumeLayout(false);

	  }

		/// <summary>
		/// Calls initializeVariables right away so the buffer, range and margins exist before any
		/// limit setter or paint needs them.
		/// </summary>
		public PTSlider()
		{
			InitializeComponent();
			initializeVariables();
		}

		/// <summary>
		/// Converts a pixel row back to a raw value with integer division. With height 220, margins
		/// 20 and range 0 to 100, bot is 200 and row 110 gives 90*100/180 = 50.
		/// </summary>
		int pFromY(int y)
		{
			int bot = ClientRectangle.Height - bottomBarOffset;
			return ((bot - y) * range / (bot - topBarOffset) + valMin);
		}

		/// <summary>
		/// Maps a raw value to a pixel row, where larger values sit higher. In the same setup, p =
		/// 51 gives 200 - 9180/100 = 200 - 91 = 109, because the division truncates.
		/// </summary>
		int yFromP(int p)
		{
			int bot = ClientRectangle.Height - bottomBarOffset;
			return bot - (bot - topBarOffset) * (p - valMin) / range; //p == min means y == max
		}

		/// <summary>
		/// Chooses a DataConv conversion by mode and units for the text only; stored limits stay
		/// raw. An unknown mode shows 0.
		/// </summary>
		int displayVal(int byteVal)
		{
			switch (smode)
			{
				case SliderMode.PTSLIDER_PRESSURE:
					if (sunits == SliderUnits.PTSLIDER_KPA_C)
						return (int)DataConv.intToKPA(byteVal);
					else
						return (int)DataConv.intToPSI(byteVal);
				case SliderMode.PTSLIDER_TEMPERATURE:
					if (sunits == SliderUnits.PTSLIDER_KPA_C)
						return (int)DataConv.intToDEGC(byteVal);
					else
						return (int)DataConv.intToDEGF(byteVal);
				default:
					return 0;
			}
		}

		/// <summary>
		/// Rebuilds the label polygons. X values are recomputed only when XandY is true, so callers
		/// that only moved a limit pass false.
		/// </summary>
		void initializeLabelPoints(bool XandY)
		{
			if (XandY)
			{
				// In tablet mode the labels are pulled toward the bar by 20% of its width times
				// xFactor.
				tabOff = IsTablet ? (int)((xFactor * ((float)(barXr - barXl))) * 0.2f) : 0;
				// Low labels sit left of the bar. The corner nearest the bar is cut in by
				// labelSlant on the row away from the line.
				yLowLabel[0].X = barXl - labelWidth + tabOff;
				yLowLabel[1].X = barXl + tabOff;
				yLowLabel[2].X = barXl - labelSlant + tabOff;
				yLowLabel[3].X = barXl - labelWidth + tabOff;

				yLowOffsetLabel[0].X = barXl - labelWidth + tabOff;
				yLowOffsetLabel[1].X = barXl + tabOff;
				yLowOffsetLabel[2].X = barXl - labelSlant + tabOff;
				yLowOffsetLabel[3].X = barXl - labelWidth + tabOff;

				// High labels mirror the low ones on the right side of the bar, slanting at the
				// corner next to the bar.
				yHighLabel[0].X = barXr - tabOff;
				yHighLabel[1].X = barXr + labelWidth - tabOff;
				yHighLabel[2].X = barXr + labelWidth - tabOff;
				yHighLabel[3].X = barXr + labelSlant - tabOff;

				yHighOffsetLabel[0].X = barXr - tabOff;
				yHighOffsetLabel[1].X = barXr + labelWidth - tabOff;
				yHighOffsetLabel[2].X = barXr + labelWidth - tabOff;
				yHighOffsetLabel[3].X = barXr + labelSlant - tabOff;
			}

			// The low L1 label sits above its line and the low L2 label below its line. The high
			// L1 label sits below its line and the high L2 label above it. Each pair therefore
			// opens away from the other, and the labels do not cover each other while each L2
			// stays beyond its L1.
			yLowLabel[0].Y = yLow;
			yLowLabel[1].Y = yLow;
			yLowLabel[2].Y = yLow - labelHeight;
			yLowLabel[3].Y = yLow - labelHeight;

			yLowOffsetLabel[0].Y = yLowOffset;
			yLowOffsetLabel[1].Y = yLowOffset;
			yLowOffsetLabel[2].Y = yLowOffset + labelHeight;
			yLowOffsetLabel[3].Y = yLowOffset + labelHeight;

			yHighLabel[0].Y = yHigh;
			yHighLabel[1].Y = yHigh;
			yHighLabel[2].Y = yHigh + labelHeight;
			yHighLabel[3].Y = yHigh + labelHeight;

			yHighOffsetLabel[0].Y = yHighOffset;
			yHighOffsetLabel[1].Y = yHighOffset;
			yHighOffsetLabel[2].Y = yHighOffset - labelHeight;
			yHighOffsetLabel[3].Y = yHighOffset - labelHeight;
		}

      /// <summary>
      /// Renders everything into BufferGraphics and copies it to the screen in one DrawImage call.
      /// Limit values are not changed here, but compact mode may pull the yHigh and yLowOffset rows
      /// up.
      /// </summary>
      protected override void OnPaint(PaintEventArgs pe)
		{
			// A disabled slider is hidden. Mono also disables the form while a modal dialog
			// it owns is open (a Manual entry), which must not hide it.
			if (!Enabled && FindForm().Enabled)
			{
				Visible = false;
			}

			// Before initializeVariables, or after the handle is destroyed, there is no buffer to
			// draw into.
			if (!initialized) return;

			// Recomputed from ClientRectangle on every paint; these locals hide the cached fields
			// of the same names.
			int barXl = ClientRectangle.Left + leftBarOffset;  //x of left bar
			int barXr = ClientRectangle.Right - rightBarOffset;  //x of right bar
			int barYt = ClientRectangle.Top + topBarOffset;  //y of top bar
			int barYb = ClientRectangle.Bottom - bottomBarOffset;  //y of bottom bar

          int barWidth = barXr - barXl;
			int barHeight = barYb - barYt;

			// Edges shifted by tabOff so the value text stays centered in labels moved toward the
			// bar.
			int tabAdjustedLeft = barXl + tabOff;
			int tabAdjustedRight = barXr - tabOff;

         // Full mode fills with brBG, which holds BackColor as captured at the last
         // initialization. Compact mode clears to the current BackColor.
         if(!drawMinimalSlider)
         {            
			// Start drawing
				BufferGraphics.FillRectangle(brBG, new System.Drawing.Rectangle(0, 0, this.Width, this.Height));
         }
         else
         {
				BufferGraphics.Clear(BackColor);
         }
			Pen penBar = new Pen(Color.Black, resizeConstant);

			try
			{
				//outer rectangle
            BufferGraphics.FillRectangle(brBlue, new Rectangle(barXl + 1, barYt + 1, barWidth  - 1, barHeight - 1));	
				BufferGraphics.DrawRectangle(penBar, new System.Drawing.Rectangle(barXl, barYt, barWidth, barHeight));

				// fill red between highOffset and BarTop
				BufferGraphics.FillRectangle(brRed, new Rectangle(barXl + 1, barYt + 1, barWidth - 1, yHighOffset - barYt));
            if (smode == SliderMode.PTSLIDER_PRESSURE)
            {
               // Critical zone from the low L2 line down to the bar bottom, drawn only where a low
               // pair exists.
               BufferGraphics.FillRectangle(brRed, new Rectangle(barXl + 1, yLowOffset, barWidth - 1, barYb - yLowOffset));
            }
            // fill orange between high and highOffset
				BufferGraphics.FillRectangle(brOrange, new Rectangle(barXl + 1, yHighOffset, barWidth - 1, yHigh - yHighOffset));
            // draw line at highOffset
            BufferGraphics.DrawLine(penBar,barXl, yHighOffset,barXr,yHighOffset);
				// fill orange between low and lowOffset

            if (smode == SliderMode.PTSLIDER_PRESSURE)
            {
               BufferGraphics.FillRectangle(brOrange, new Rectangle(barXl + 1, yLow, barWidth - 1, yLowOffset - yLow));
               BufferGraphics.DrawLine(penBar,barXl, yLowOffset,barXr,yLowOffset);
            }
            
				//draws horizontal limitlines
				if (UseOffset)
				{
					// Reference line at limitHigh + offsetHighest, the farthest an L2 drag can
					// move above L1 in offset mode. It is skipped when its row is 20 or less.
					if (yFromP(limitHigh + offsetHighest) > 20)
						BufferGraphics.DrawLine(penBar, barXl, yFromP(limitHigh + offsetHighest), barXr, yFromP(limitHigh + offsetHighest));
					if (smode == SliderMode.PTSLIDER_PRESSURE)
					{
						// The same reference line below low L1, skipped when it falls within 20
						// pixels of the control bottom.
						if (yFromP(limitLow - offsetHighest) < ClientRectangle.Height - 20)
							BufferGraphics.DrawLine(penBar, barXl, yFromP(limitLow - offsetHighest), barXr, yFromP(limitLow - offsetHighest));
					}
				}
				
				// The L1 lines are drawn last so they stay visible over the zone fills.
				BufferGraphics.DrawLine(penBar, barXl, yHigh, barXr, yHigh);
				if (smode == SliderMode.PTSLIDER_PRESSURE)
					BufferGraphics.DrawLine(penBar, barXl, yLow, barXr, yLow);

				//Draws labels for max min values(driven through the label because the label moves)

				SizeF sizes;
				// Centers the value in the part of the label beyond the slant. With labelWidth 40,
				// labelSlant 8 and text 20 wide, the text starts at the right edge plus 8 + (32 -
				// 20)/2 = 14.
				sizes = BufferGraphics.MeasureString(displayVal(limitHigh).ToString(), lblFont);
				RectangleF rf = new RectangleF(tabAdjustedRight + labelSlant + (((float)(labelWidth - labelSlant)) - sizes.Width) / 2.0f,
											   yHigh + (((float)labelHeight) - sizes.Height) / 2, 
											   sizes.Width, 
											   sizes.Height);
				// Compact mode keeps the high L1 line at least 3 pixels above the bar bottom. This
				// writes the yHigh field itself, so the clamp remains until the next
				// recalculation.
				if (drawMinimalSlider)
				{
					rf.Y = Math.Min(rf.Y, (float)(yvalMin - 3));
					yHigh = Math.Min(yHigh, yvalMin - 3);
					BufferGraphics.DrawLine(pMinimalLine, (int)rf.Left, yHigh, (int)rf.Right, yHigh);
					rf.Y = rf.Y;
				}
				else
				{
					// Full mode shows valMax centered above the bar and valMin centered below it.
					sizes = BufferGraphics.MeasureString(displayVal(valMax).ToString(), limitFont);
					BufferGraphics.DrawString(displayVal(valMax).ToString(), limitFont, brBlack, (float)(barXl + ( (barWidth / 2) - (sizes.Width / 2))), (float)(barYt - (sizes.Height+ 1)));

					sizes = BufferGraphics.MeasureString(displayVal(valMin).ToString(), limitFont);
					BufferGraphics.DrawString(displayVal(valMin).ToString(), limitFont, brBlack, (float)(barXl + ((barWidth / 2) - (sizes.Width / 2))), (float)(barYb+1));

					// A pressed label is filled with the highlight color and outlined.
					BufferGraphics.FillPolygon(isHighLblDown ? brHighlight : brBlack, yHighLabel);
					if (isHighLblDown)
					{
						BufferGraphics.DrawPolygon(penBar, yHighLabel);
					}
				}
				BufferGraphics.DrawString(displayVal(limitHigh).ToString(), lblFont, brWhite, rf);

            // The captions are placed just outside the labels and are hidden in tablet mode.
            if (!IsTablet)
            {
               rf = new RectangleF(barXr + labelWidth + 3, yHigh + (((float)labelHeight) - sizes.Height) / 2, sizes.Width + 10, sizes.Height);
               BufferGraphics.DrawString("L1", limitFont, brBlack, rf);
            }

				//displays offset label
				sizes = BufferGraphics.MeasureString(displayVal(limitHigh2).ToString(), lblFont);                
				// The high L2 label lies above its line, so the text is centered in the band from
				// labelHeight above the line down to the line.
				rf = new RectangleF(tabAdjustedRight + labelSlant + (((float)(labelWidth - labelSlant)) - sizes.Width) / 2, 
									yHighOffset - (((float)labelHeight) + sizes.Height) / 2, 
									sizes.Width, 
									sizes.Height);
				if (drawMinimalSlider)
				{
					BufferGraphics.DrawLine(pMinimalLine, (int)rf.Left, yHighOffset, (int)rf.Right, yHighOffset);
					// In compact mode the text moves down one pixel to sit on its grey line.
					rf.Y = rf.Y + 1;
				}
				else
				{
					BufferGraphics.FillPolygon(isHighOffsetLblDown ? brHighlight : brBlack, yHighOffsetLabel);
					if (isHighOffsetLblDown)
					{
						BufferGraphics.DrawPolygon(penBar, yHighOffsetLabel);
					}
				}
				BufferGraphics.DrawString(displayVal(limitHigh2).ToString(), lblFont, brWhite, rf);

            if (!IsTablet)
            {
               sizes = BufferGraphics.MeasureString("L2", limitFont);
               rf = new RectangleF(barXr + labelWidth + 3, yHighOffset - (((float)labelHeight) + sizes.Height) / 2, sizes.Width, sizes.Height);
               BufferGraphics.DrawString("L2", limitFont, brBlack, rf);
            }

				// Only pressure mode has a low pair to draw.
				if (smode == SliderMode.PTSLIDER_PRESSURE)
				{
					sizes = BufferGraphics.MeasureString(displayVal(limitLow).ToString(), lblFont);

					// Centers the text in the part of a left label before the slant. With 40, 8
					// and text 20 wide, it starts 40 - 6 = 34 pixels left of the shifted bar edge.
					rf = new RectangleF(tabAdjustedLeft - (labelWidth - ((labelWidth - labelSlant - sizes.Width) / 2)), yLow - (((float)labelHeight) + sizes.Height) / 2, sizes.Width, sizes.Height);
					if (drawMinimalSlider)
					{
						BufferGraphics.DrawLine(pMinimalLine, (int)rf.Left, yLow, (int)rf.Right, yLow);
						rf.Y = rf.Y + 1;
					}
					else
					{
						BufferGraphics.FillPolygon(isLowLblDown ? brHighlight : brBlack, yLowLabel);
						if (isLowLblDown)
						{
							BufferGraphics.DrawPolygon(penBar, yLowLabel);
						}
					}
					BufferGraphics.DrawString(displayVal(limitLow).ToString(), lblFont, brWhite, rf);

               if (!IsTablet)
               {
                  sizes = BufferGraphics.MeasureString("L1", limitFont);
                  rf = new RectangleF(barXl - (labelWidth + sizes.Width), yLow - (((float)labelHeight) + sizes.Height) / 2, sizes.Width, sizes.Height);
                  BufferGraphics.DrawString("L1", limitFont, brBlack, rf);
               }

					sizes = BufferGraphics.MeasureString(displayVal(limitLow2).ToString(), lblFont);
					rf = new RectangleF(tabAdjustedLeft - (labelWidth - ((labelWidth - labelSlant - sizes.Width) / 2)), yLowOffset + (((float)labelHeight) - sizes.Height) / 2, sizes.Width, sizes.Height);
					if (drawMinimalSlider)
					{
						// Like the high L1 line, compact mode keeps the low L2 row at least 3
						// pixels above the bar bottom and writes the clamp into yLowOffset.
						rf.Y = Math.Min(rf.Y, (float)(yvalMin - 3));
						yLowOffset = Math.Min(yLowOffset, yvalMin - 3);
						BufferGraphics.DrawLine(pMinimalLine, (int)rf.Left, yLowOffset, (int)rf.Right, yLowOffset);
						rf.Y = rf.Y;
					}
					else
					{
						BufferGraphics.FillPolygon(isLowOffsetLblDown ? brHighlight : brBlack, yLowOffsetLabel);
						if (isLowOffsetLblDown)
						{
							BufferGraphics.DrawPolygon(penBar, yLowOffsetLabel);
						}
					}
					BufferGraphics.DrawString(displayVal(limitLow2).ToString(), lblFont, brWhite, rf);

               if (!IsTablet)
               {
                  sizes = BufferGraphics.MeasureString("L2", limitFont);
                  rf = new RectangleF(barXl - (labelWidth + sizes.Width), yLowOffset + (((float)labelHeight) - sizes.Height) / 2, sizes.Width, sizes.Height);
                  BufferGraphics.DrawString("L2", limitFont, brBlack, rf);
               }
				}

				// Copy BackBuffer to Surface
				pe.Graphics.DrawImage(this.BackBuffer, 0, 0);
			}
			finally
			{
				// The pen is created on every paint, so it is released even when drawing throws.
				if (penBar != null)
				{
					penBar.Dispose();
				}
			}
			base.OnPaint(pe);
		}

		/// <summary>
		/// Left empty so the base class does not erase the control before OnPaint. The buffer
		/// already covers every pixel, and skipping the erase avoids flicker.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Send nothing
		}

		/// <summary>
		/// Rebuilds all derived drawing state from the current size, mode, flags and limits.
		/// Margins and range are set before any yFromP call because yFromP reads both. It must run
		/// again after ValMin, ValMax, SMode, DrawCompactSlider or the colors change.
		/// </summary>
		public void initializeVariables()
		{
			// The old buffer is released before a new one is made. The bitmap is at least 1 by 1,
			// because a zero-sized control would otherwise have no valid bitmap size.
			Cleanup();

			// Create the frame backbuffer
			this.BackBuffer = new System.Drawing.Bitmap(Math.Max(1, this.Width), Math.Max(1, this.Height));
			this.BufferGraphics = Graphics.FromImage(this.BackBuffer);

			brBG = new SolidBrush(BackColor);
         // Compact mode halves every margin: a pressure slider with resizeConstant 1 gets 30 left
         // and right and 10 top and bottom.
         float compResFactor = drawMinimalSlider ? 0.5f : 1f;           

			// Pressure mode leaves 60 pixels on both sides for low and high labels. Temperature
			// mode needs only 10 on the left. Any other mode keeps the previous margins.
			switch (smode)
			{
				case SliderMode.PTSLIDER_PRESSURE:
					leftBarOffset = (int)(60 * resizeConstant * compResFactor);
					rightBarOffset = (int)(60 * resizeConstant * compResFactor);
					topBarOffset = (int)(20 * resizeConstant * compResFactor);
					bottomBarOffset = (int)(20 * resizeConstant * compResFactor);
					break;
				case SliderMode.PTSLIDER_TEMPERATURE:
					leftBarOffset = (int)(10 * resizeConstant * compResFactor);
					rightBarOffset = (int)(60 * resizeConstant * compResFactor);
					topBarOffset = (int)(20 * resizeConstant * compResFactor);
					bottomBarOffset = (int)(20 * resizeConstant * compResFactor);
					break;
				default:
					break;
			}
         
			// Brushes are made fresh from the color fields here, so color properties take effect
			// only at this point.
			brRed = new SolidBrush(criticalLevelColor);
			brOrange = new SolidBrush(warningLevelColor);
			brBlue = new SolidBrush(normalLevelColor);

			// The four limit rows are recomputed from the stored limits, so limits set earlier are
			// placed correctly at the new size.
			range = valMax - valMin;
			yvalMin = yFromP(valMin);
			yvalMax = yFromP(valMax);
			yRange = yvalMin - yvalMax;
			yHigh = yFromP(limitHigh);
			yLow = yFromP(limitLow);
			yHighOffset = yFromP(limitHigh2);
			yLowOffset = yFromP(limitLow2);

			// Cached for initializeLabelPoints, which runs outside OnPaint.
			barXl = ClientRectangle.Left + leftBarOffset;
			barXr = ClientRectangle.Right - rightBarOffset;
			barYt = ClientRectangle.Top + topBarOffset;
			barYb = ClientRectangle.Bottom - bottomBarOffset;

			barWidth = barXr - barXl;
			barHeight = barYb - barYt;

			labelWidth = (int)(40*resizeConstant*xFactor);
			labelHeight = (int)(16 * resizeConstant*yFactor);
			labelSlant = (int)(8 * resizeConstant*xFactor);
         // Compact mode replaces the label font, uses a negative slant and overwrites the three
         // color fields. Colors set through the properties are therefore lost in compact mode.
         if (drawMinimalSlider)
         {
            lblFont = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Bold);
            labelSlant = -10;
            criticalLevelColor = Color.FromArgb(209,107,99);
            warningLevelColor = Color.FromArgb(209,158,99);
            normalLevelColor = Color.FromArgb(99, 159, 209); 
            
            brWhite = new SolidBrush(Color.FromArgb(228, 228, 228));

            brRed = new SolidBrush(criticalLevelColor);
            brOrange = new SolidBrush(warningLevelColor);
            brBlue = new SolidBrush(normalLevelColor);            
         }
			initializeLabelPoints(true);

			initialized = true;
		}

		/// <summary>
		/// Reset all handles.
		/// </summary>
		public void resetAllHandles(SliderHandleDragged handle)
		{

			// Clears only the pressed flag that matches handle. NONE clears none of them and just
			// requests a repaint.
			if (handle == SliderHandleDragged.HIGH1)
				isHighLblDown = false;
			if (handle == SliderHandleDragged.HIGH2)
				isHighOffsetLblDown = false;
			if (handle == SliderHandleDragged.LOW1)
				isLowLblDown = false;
			if (handle == SliderHandleDragged.LOW2)
				isLowOffsetLblDown = false;
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// With NONE this only requests a repaint; the flag from the previous drag was already
			// cleared on mouse up.
			resetAllHandles(SliderHandleDragged.NONE);

			Point p = new Point(e.X, e.Y);

			int barXl = ClientRectangle.Left + leftBarOffset;  //x of left bar
			int barXr = ClientRectangle.Right - rightBarOffset;  //x of right bar

			//ok someme is clicking on the high slider
			if (p.X > barXr && p.X <= ClientRectangle.Right && p.Y > yHighLabel[0].Y && p.Y <= yHighLabel[3].Y)
			{
				//to see which part of the label(upper part or lower part is the pen on
				penCoOrLabelValueDiff = p.Y - yHighLabel[1].Y;
				// The diff is the pen's distance below the line. With yHigh 100 and a press at row
				// 108 the diff is 8; moving the pen to 58 places the value at row 50.
				sliderHandleDragged = SliderHandleDragged.HIGH1;
				isHighLblDown = true;
			}
			else if (p.X > barXr && p.X <= ClientRectangle.Right && p.Y > yHighOffsetLabel[3].Y && p.Y <= yHighOffsetLabel[0].Y)
			{
				// The high L2 label lies above its line, so the diff is measured upward and added
				// back in OnMouseMove.
				penCoOrLabelValueDiff = yHighOffsetLabel[1].Y - p.Y;
				sliderHandleDragged = SliderHandleDragged.HIGH2;
				isHighOffsetLblDown = true;
			}
			//ok someme is clicking on the low slider
			else if (smode == SliderMode.PTSLIDER_PRESSURE)
			{
				// Low labels are hit-tested only in pressure mode, and only left of the bar.
				if (p.X > ClientRectangle.Left && p.X <= barXl)
				{
					if (p.Y > yLowLabel[2].Y && p.Y <= yLowLabel[1].Y)
					{
						// For low L1 the label is above the line; the diff measured upward is
						// added back while dragging.
						penCoOrLabelValueDiff = yLowLabel[1].Y - p.Y;
						sliderHandleDragged = SliderHandleDragged.LOW1;
						isLowLblDown = true;
					}
					else if (p.Y > yLowOffsetLabel[0].Y && p.Y <= yLowOffsetLabel[3].Y)
					{
						// For low L2 the label is below the line; the diff measured downward is
						// subtracted while dragging.
						penCoOrLabelValueDiff = p.Y - yLowOffsetLabel[1].Y;
						sliderHandleDragged = SliderHandleDragged.LOW2;
						isLowOffsetLblDown = true;
					}
					else
					{
						// A press that hits no label leaves NONE, so OnMouseMove changes nothing
						// and OnMouseUp reports NONE.
						sliderHandleDragged = SliderHandleDragged.NONE;
					}
				}
				else
				{
					sliderHandleDragged = SliderHandleDragged.NONE;
				}
			}
			else
			{
				sliderHandleDragged = SliderHandleDragged.NONE;
			}
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Acts only while a pressed flag is set, whatever mouse buttons are reported. The flag is
		/// set by OnMouseDown or adjustSliderFromOutside and cleared on release. Each branch clamps
		/// the dragged value, updates any tied limit, refreshes rows and polygons, repaints and
		/// raises ValueChanged.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{

			if (isHighLblDown)
			{
				// Keeps the current L1-to-L2 gap so L2 follows L1.
				tempOffset = limitHigh2 - limitHigh;
				limitHigh = pFromY(e.Y - penCoOrLabelValueDiff);
            // With L1 60, L2 70 and valMax 100, a pen at value 95 gives L1 90 and L2 100. The
            // later floor checks can still raise L1.
            if (useOffset)
            {
               if (limitHigh + tempOffset > valMax)
                  limitHigh = valMax - tempOffset;
               if (limitHigh < limitHighLowest)
                  limitHigh = limitHighLowest;
               if (limitHigh < limitLow + loHiMinDiff)
                  limitHigh = limitLow + loHiMinDiff;

               limitHigh2 = limitHigh + tempOffset;
            }
            else
            {
               // Without offsets, L1 is held within the L1 bounds and above low L1 by loHiMinDiff.
               if (limitHigh > limitHiL1Max)
                  limitHigh = limitHiL1Max;
               // If L1 reaches L2, L2 is pushed to L1 + 1 through the LimitHigh2 setter, which
               // also caps it at limitHiL2Max. With L2 at 70 and L1 dragged to 72, L2 becomes 73.
               if (limitHigh >= LimitHigh2)
               {
                  if (limitHigh >= limitHiL2Max)
                     limitHigh = limitHiL2Max-1;
                  LimitHigh2 = limitHigh+1;
               }
               if (limitHigh < limitHiL1Min)
                  limitHigh = limitHiL1Min;
               if (limitHigh < limitLow + loHiMinDiff)
                  limitHigh = limitLow + loHiMinDiff;
            }
				// Both rows are refreshed because the clamps may have moved either limit.
				yHigh = yFromP(limitHigh);
				yHighOffset = yFromP(limitHigh2);
				initializeLabelPoints(false);
				Invalidate();
				// Raised on every move step, not only on release.
				if (ValueChanged != null)
				{
					ValueChanged(this);
				}
			}
			else if (isHighOffsetLblDown)
         {
            // The diff is added because the grab point lies above the line.
            limitHigh2 = pFromY(e.Y + penCoOrLabelValueDiff);
            
            if (useOffset)
            {					
               // The gap to L1 is held between offsetLowest and offsetHighest. The valMax cap is
               // applied last, so it wins over offsetLowest.
               if (limitHigh2 - limitHigh > offsetHighest)
                  limitHigh2 = limitHigh + offsetHighest;
               if (limitHigh2 - limitHigh < offsetLowest)
                  limitHigh2 = limitHigh + offsetLowest;
               if (limitHigh2 > valMax)
                  limitHigh2 = valMax;

               // Mirrors the gap onto the low side. With high L1 60, low L1 40 and L2 dragged to
               // 75, low L2 becomes 25. If valMin is 30, low L2 stops at 30 and high L2 goes back
               // to 70.
               if (isOffsetLinked)
               {
                  limitLow2 = limitLow + limitHigh - limitHigh2;
                  if (limitLow2 < valMin)
                  {
                     limitLow2 = valMin;
                     limitHigh2 = limitHigh + limitLow - limitLow2;
                  }
                  yLowOffset = yFromP(limitLow2);
               }
				
            }
            else
            {
               // If L2 drops below L1 + 1, L1 is pushed down to L2 - 1 within its floors, and L2
               // is then set to L1 + 1. With L1 60 and L2 dragged to 55, the result is L1 54 and
               // L2 55.
               if (limitHigh2 < limitHigh+1)
               {
                  limitHigh = limitHigh2 - 1;
                  if (limitHigh <= limitLow + loHiMinDiff)
                     limitHigh = limitLow + loHiMinDiff;
                  if (limitHigh <= limitHiL1Min)
                     limitHigh = limitHiL1Min;
                  limitHigh2 = limitHigh + 1;
               }
               if ( limitHigh2 > limitHiL2Max)
                  limitHigh2 = limitHiL2Max;
            }
				yHighOffset = yFromP(limitHigh2);
				yHigh = yFromP(limitHigh);
				initializeLabelPoints(false);
				Invalidate();
				if (ValueChanged != null)
				{
					ValueChanged(this);
				}
			}
			else if (isLowLblDown)
			{
				// Keeps the L1-to-L2 gap on the low side so L2 follows L1 down.
				tempOffset = limitLow - limitLow2;
				limitLow = pFromY(e.Y + penCoOrLabelValueDiff);
            if (useOffset)
            {
               // With low L1 40, L2 30 and valMin 0, a pen at value 5 gives L1 10 and L2 0.
               if (limitLow - tempOffset < valMin)
                  limitLow = valMin + tempOffset;
               if (limitLow > limitLowHighest)
                  limitLow = limitLowHighest;
               if (limitLow > limitHigh - loHiMinDiff)
                  limitLow = limitHigh - loHiMinDiff;

               limitLow2 = limitLow - tempOffset;
            }
            else
            {  
               if (limitLow > limitLoL1Max)
                  limitLow = limitLoL1Max;
               // If low L1 reaches L2, L2 is pushed to L1 - 1 through the LimitLow2 setter. L1 is
               // first kept above limitLoL2Min so L2 can fit below it.
               if (limitLow <= limitLow2)
               {
                  if (limitLow <= limitLoL2Min)
                     limitLow = limitLoL2Min+1;
                  LimitLow2 = limitLow-1;
               }
               if (limitLow < limitLoL1Min)
                  limitLow = limitLoL1Min;
               if (limitLow > limitHigh - loHiMinDiff)
                  limitLow = limitHigh - loHiMinDiff;
            }
            
				yLow = yFromP(limitLow);
				yLowOffset = yFromP(limitLow2);
				initializeLabelPoints(false);
				Invalidate();
				if (ValueChanged != null)
				{
					ValueChanged(this);
				}
			}
			else if (isLowOffsetLblDown)
         {
            // The diff is subtracted because the grab point lies below the line.
            limitLow2 = pFromY(e.Y - penCoOrLabelValueDiff);
            if (useOffset)
            {
               // The low gap is held within the offset bounds, and valMin is applied last.
               if (limitLow - limitLow2 > OffsetHighest)
                  limitLow2 = limitLow - OffsetHighest;
               if (limitLow - limitLow2 < OffsetLowest)
                  limitLow2 = limitLow - offsetLowest;
               if (limitLow2 < valMin)
                  limitLow2 = valMin;

               // Mirrors the low gap onto the high side. With low L1 40, low L2 30 and high L1 60,
               // high L2 becomes 70. If valMax is 65, high L2 stops there and low L2 moves back to
               // 35.
               if (isOffsetLinked)
               {
                  limitHigh2 = limitHigh + limitLow - limitLow2;
                  if (limitHigh2 > valMax)
                  {
                     limitHigh2 = valMax;
                     limitLow2 = limitLow + limitHigh - limitHigh2;
                  }
                  yHighOffset = yFromP(limitHigh2);
               }

            }
            else
            {
               // If low L2 rises to L1 or above, L1 is pushed to L2 + 1 within its ceilings, and
               // L2 is then set to L1 - 1. With L1 40 and L2 dragged to 45, the result is L1 46
               // and L2 45.
               if (limitLow2 > limitLow-1)
               {
                  limitLow = limitLow2 + 1;
                  if (limitLow > limitHigh - loHiMinDiff)
                     limitLow = limitHigh - loHiMinDiff;
                  if (limitLow > limitLoL1Max)
                     limitLow = limitLoL1Max;
                  limitLow2 = limitLow-1;
               }
               if (limitLow2 < limitLoL2Min)
                  limitLow2 = limitLoL2Min;
               if (limitLow2 > limitLoL2Max)
                  limitLow2 = limitLoL2Max;
            }
            // Both rows are refreshed because the low L1 may have moved as well.
            yLow = yFromP(limitLow);
            yLowOffset = yFromP(limitLow2);
            initializeLabelPoints(false);
            Invalidate();
            if (ValueChanged != null)
            {
               ValueChanged(this);
            }
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Called on every release, including clicks that hit no label.
			if (doSliderDraggedShowManualEntry != null)
			{
				this.doSliderDraggedShowManualEntry(this, this.sliderHandleDragged);
			}
			// Clears the pressed flag of the handle that was dragged, so its label loses the
			// highlight on the repaint.
			resetAllHandles(sliderHandleDragged);

			base.OnMouseUp(e);
		}

		/// <summary>
		/// Releases the back buffer and its Graphics and nulls both, so a repeated call does
		/// nothing.
		/// </summary>
		private void Cleanup()
		{
			if (BackBuffer != null)
			{
				BackBuffer.Dispose();
				BackBuffer = null;
			}

			if (BufferGraphics != null)
			{
				BufferGraphics.Dispose();
				BufferGraphics = null;
			}
		}

		/// <summary>
		/// Marking the control uninitialized makes OnPaint return early and lets OnHandleCreated
		/// rebuild the buffer.
		/// </summary>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			Cleanup();
			initialized = false;
			base.OnHandleDestroyed(e);
		}

		/// <summary>
		/// Rebuilds only if a handle destruction cleared the state. The constructor has already
		/// initialized the first handle.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			if (!initialized)
				this.initializeVariables();
			base.OnHandleCreated(e);
		}

		/// <summary>
		/// The buffer, margins and rows depend on the control size, so all of them are rebuilt.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.initializeVariables();
			initializeLabelPoints(true);
		}

		/// <summary>
		/// Lets the format manual entry communicate back and make the sliders move outside of the normal OnMouseMove way.
		/// </summary>
		public void adjustSliderFromOutside(SliderHandleDragged theSlider, int newVal)
		{
			// Reuses the drag path so a typed value gets the same clamping, linking and
			// ValueChanged event as a mouse drag. The case sets exactly one pressed flag and a
			// zero grab diff.
			int newY = 0;
			switch (theSlider)
			{
				case SliderHandleDragged.HIGH1:
					isHighOffsetLblDown = false;
					isHighLblDown = true;
					isLowLblDown = false;
					isLowOffsetLblDown = false;
					newY = yFromP(newVal);
					penCoOrLabelValueDiff = 0;
					break;
				case SliderHandleDragged.HIGH2:
					isHighOffsetLblDown = true;
					isHighLblDown = false;
					isLowLblDown = false;
					isLowOffsetLblDown = false;
					newY = yFromP(newVal);
					penCoOrLabelValueDiff = 0;
					break;
				case SliderHandleDragged.LOW1:
					isHighOffsetLblDown = false;
					isHighLblDown = false;
					isLowLblDown = true;
					isLowOffsetLblDown = false;
					newY = yFromP(newVal);
					penCoOrLabelValueDiff = 0;
					break;
				case SliderHandleDragged.LOW2:
					isHighOffsetLblDown = false;
					isHighLblDown = false;
					isLowLblDown = false;
					isLowOffsetLblDown = true;
					newY = yFromP(newVal);
					penCoOrLabelValueDiff = 0;
					break;
			}
			// Passes the row one pixel higher to offset the truncation in yFromP. With height 220
			// and range 0 to 100, value 51 maps to row 109, and pFromY(109) gives 50 while
			// pFromY(108) gives 51. With NONE, newY stays 0 and no flag is set here.
			this.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 1, 1, newY - 1, 1));
			// Clears every flag so later mouse moves do not keep dragging.
			isHighOffsetLblDown = false;
			isHighLblDown = false;
			isLowLblDown = false;
			isLowOffsetLblDown = false;
			this.Invalidate();
		}

		/// <summary>
		/// Resizes certain Slider elemet.  In this case the editing parts so they can be seen better on a touch screen.
		/// </summary>
		public void sizeUpHandles(float xFactor, float yFactor)
		{
			// Switches to tablet layout: a bold font 3 points larger and scale factors that
			// enlarge the labels. The new label size and position appear after the next
			// initializeVariables call.
			IsTablet = true;
			LabelFont = new Font(LabelFont.Name, LabelFont.Size + 3, FontStyle.Bold);

			this.xFactor = xFactor;
			this.yFactor = yFactor;
			tabOff = IsTablet ? (int)((xFactor * ((float)(barXr - barXl))) * 0.2f) : 0;
		}
	}
}
