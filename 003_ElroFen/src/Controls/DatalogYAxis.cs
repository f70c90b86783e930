/*
 * Draws a vertical value scale for the datalog graph, with tick marks and numeric labels between
 * LimitLow and LimitHigh, over a gradient image loaded from embedded resources, then a gray
 * border. The caller sets the limits, the pressure and unit flags, and the axis side through
 * properties before the control paints. All painting happens in OnPaint, because default
 * background painting is suppressed. resizeConstant scales every pixel offset so the same layout
 * works at doubled resolution.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElroFen.Controls
{
    /// <summary>
    /// The control that draws the y axis of the datalog real-time data graph in both the portrait and landscape views
    /// </summary>
    public class DatalogYAxis : System.Windows.Forms.UserControl
    {
        Pen pGray = new Pen(Color.Gray);
        Pen pGrayOutline = new Pen(Color.FromArgb(52,52,52));
        Pen pBlack = new Pen(Color.Black);
        Pen pWhite = new Pen(Color.White);
        Brush brsBlack = new SolidBrush(Color.Black);
        Brush brsLGrey = new SolidBrush(Color.FromArgb(230, 230, 230));
        Pen pWinBlueHigh = new Pen(Color.FromArgb(154, 177, 212));
        Pen pWinBlueLow = new Pen(Color.FromArgb(29,42,74));
        Brush brsTxtGray = new SolidBrush(Color.FromArgb(190,190,190));
        Brush brsWinBlueBar = new SolidBrush(Color.FromArgb(189, 218, 245));
        Brush brsWinBlueFill = new SolidBrush(Color.FromArgb(218, 238, 254));
        Brush brsWinBlueBarDn = new SolidBrush(Color.FromArgb(157, 197, 227));
        Brush brsWinBlueFillDn = new SolidBrush(Color.FromArgb(116, 153, 188));
        Font fntText = new Font("Arial", 8, FontStyle.Regular);
        Font fntLabel = new Font("Arial", 14, FontStyle.Regular);
        StringFormat strFmt = new StringFormat();

        /// <summary>
        /// Both bitmaps are loaded on the first paint; cleanup sets them back to null, so the next
        /// paint loads them again from resources.
        /// </summary>
        Bitmap bgGradient = null;
        Bitmap bgGradient_reverse = null;
		private int limitLow = 0;
		private int limitHigh = 1;
        private bool isPressure = false;
        private bool isUnitMetric = false;
        private string txtLabel = "";
        private bool isAxisOnLeft = false;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Every pixel offset in OnPaint is multiplied by this value. When it is 2, the gray pens
        /// are also widened to 2.5.
        /// </summary>
        public int resizeConstant = 1;                  // if pocket pc 2003 resolution is 2, else its 1

        public void cleanup()
        {
            bgGradient = null;
            bgGradient_reverse = null;
        }

        public int LimitLow
        {
            get { return this.limitLow; }
            set { this.limitLow = value; }
        }

        public int LimitHigh
        {
            get { return this.limitHigh; }
            set { this.limitHigh = value; }
        }

        public bool IsPressure
        {
            get { return this.isPressure; }
            set { this.isPressure = value; }
        }

        public bool IsUnitMetric
        {
            get { return this.isUnitMetric; }
            set
            {
                this.isUnitMetric = value;
                // The label is built from isPressure as it stands at this moment, so IsPressure
                // must be set before IsUnitMetric. For example, setting IsPressure to true and
                // then IsUnitMetric to true gives "Pressure  (kPa)".
                this.txtLabel = (this.isPressure?("Pressure  " + (this.isUnitMetric?"(kPa)":"(PSI)")) : 
                    ("Temperature " + (this.isUnitMetric?"(°C)":"(°F)")));
            }
        }

        public bool IsAxisOnLeft
        {
            get { return this.isAxisOnLeft; }
            set { this.isAxisOnLeft = value; }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public DatalogYAxis()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Draw the y axis of the real time data graph 
        /// </summary>
        /// <param name="pe">Paint Event Arguments i.e the graphics object</param>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            if (bgGradient == null)
            {
                // Only bgGradient is checked, so both images are always loaded together.
                bgGradient = new Bitmap(new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen." + "GFX.dl_LegendBG_vert.png")));
                bgGradient_reverse = new Bitmap(new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen." + "GFX.dl_LegendBG_vert_reverse.png")));
            }
            int height,legend_x,dacY,range,step,offset,x,y;
            // Leaves a margin of 6 pixels, times resizeConstant, between the client height and the
            // span used for ticks.
            height = this.ClientRectangle.Height - 6 * resizeConstant;
            
            // Is 0 when the axis is on the left and 1 when it is on the right. It moves the tick
            // marks 25 scaled pixels to the left and switches the labels between right-aligned and
            // a fixed position.
            legend_x = (isAxisOnLeft?0:1);

            if (isAxisOnLeft)
            {
                // The 30x100 source region is stretched to fill the client area, inset by
                // resizeConstant on every side.
                pe.Graphics.DrawImage(bgGradient, new Rectangle(resizeConstant, resizeConstant, this.Width - 2 * resizeConstant,
                    this.Height - 2 * resizeConstant), new Rectangle(0, 0, 30, 100), GraphicsUnit.Pixel);
            }
            else
            {
                pe.Graphics.DrawImage(bgGradient_reverse, new Rectangle(resizeConstant, resizeConstant, this.Width - 2 * resizeConstant,
                    this.Height - 2 * resizeConstant), new Rectangle(0, 0, 30, 100), GraphicsUnit.Pixel);
            }

            if (resizeConstant == 2)
            {
                pGray = new Pen(pGray.Color, 2.5f);
                pGrayOutline = new Pen(pGrayOutline.Color, 2.5f);
            }

            range = (limitHigh - limitLow);
            // Picks the label interval from the range. For example, a range of 1500 gives 100, 250
            // gives 40, 150 gives 20, and 100 gives 10.
            step = (range > 1000 ? 100 : (range > 200 ? 40 : (range > 100 ? 20 : 10))); ;
            offset = 4 * resizeConstant;
            x = 0;
            // Visits every integer from high to low but labels only multiples of step. LimitHigh
            // must be greater than LimitLow, because their difference is the divisor in the next
            // line.
            for (y = limitHigh; y >= limitLow; --y)
            {
                // Maps the value to a pixel row using integer division. For example, with limits
                // 100 and 0, height 200 and resizeConstant 1, y=50 gives (50*200-8)/100+4 = 99+4 =
                // 103.
                dacY = ((limitHigh - y) * height - 8 * resizeConstant) / (limitHigh - limitLow) + 4 * ((resizeConstant == 2 && !isPressure)? resizeConstant :1); 
                if (y % step == 0)
                {
                    // Raises the label at LimitLow by 4 scaled pixels so it stays inside the
                    // control.
                    x = (y == limitLow ? 4 * resizeConstant : 0);
                    pe.Graphics.DrawLine(pGray, 25 * resizeConstant - legend_x * 25 * resizeConstant, dacY, 29 * resizeConstant - legend_x * 25 * resizeConstant, dacY);
                    // When the axis is on the right, text starts at a fixed 7 pixels. When it is
                    // on the left, text is shifted by 17-6*length so it is right-aligned toward
                    // the ticks. At scale 1, "100" starts at 6 and "0" starts at 18.
                    pe.Graphics.DrawString(y.ToString(), fntText, brsBlack, 7 * resizeConstant + (1 - legend_x) * (17 * resizeConstant - y.ToString().Length * 6 * resizeConstant), dacY - 8 * resizeConstant + offset - x);
                }
                // Because offset is cleared after the first row, only the topmost label is pushed
                // down by the initial offset.
                offset = 0;
            }

             // At scale 1 the border sits on the control edge; at scale 2 it is inset by one pixel
             // to suit the wider pens.
             if (resizeConstant == 1)     
             {
                pe.Graphics.DrawRectangle(pGray, new Rectangle(0, 0, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1));
                if (isAxisOnLeft)
                {
                    pe.Graphics.DrawLine(pGrayOutline, 0,0,0,this.ClientRectangle.Height-1);
                }
                else
                {
                    pe.Graphics.DrawLine(pGrayOutline, this.ClientRectangle.Width-1,0,this.ClientRectangle.Width-1,this.ClientRectangle.Height );
                }
                pe.Graphics.DrawLine(pGrayOutline, 0, 0, this.ClientRectangle.Width-1 ,0);
             }
             else
             {
                pe.Graphics.DrawRectangle(pGray, new Rectangle(1, 1, this.ClientRectangle.Width - 3, this.ClientRectangle.Height - 3));
                if (isAxisOnLeft)
                {
                    pe.Graphics.DrawLine(pGrayOutline, 1, 1,1, this.ClientRectangle.Height-1);
                }
                else
                {
                    pe.Graphics.DrawLine(pGrayOutline, this.ClientRectangle.Width-1, 1, this.ClientRectangle.Width-1, this.ClientRectangle.Height-1);
                }
                pe.Graphics.DrawLine(pGrayOutline, 1, 1, this.ClientRectangle.Width-1, 1); 
             }

            base.OnPaint(pe);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Ignore default background drawing to avoid flickering
        }

        /// <summary>
        /// Called when control is resized. Adjusts size of the user control to its client area and repaints it.
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Arguments</param>
        private void DatalogYAxis_Resize(object sender, System.EventArgs e)
        {
            // Matches the control size to its client area, then repaints at once, because Update
            // runs the pending paint immediately after Invalidate.
            this.Size = this.ClientRectangle.Size;
            this.Invalidate();
            this.Update();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "DatalogYAxis";
            this.Size = new System.Drawing.Size(50, 427);
            this.ResumeLayout(false);
        }

    }
}
