/*
 * Draws a scrolling list of string-array rows onto an off-screen buffer that is copied to the
 * screen in one call. Each paint starts at the row given by the scroll bar's Value and draws up to
 * drawCount rows. A row shows either a name with an elapsed-time caption or, in history mode, a
 * plain text field, next to two right-aligned value columns. Sizes and offsets are multiplied by
 * rConst so the same layout scales on larger screens. doDispose frees the buffer and sets
 * iDisposed, after which OnPaint draws nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ElroFen.Controls
{
    /// <summary>
    /// Each item must be a string[] with at least seven entries: index 1 is the name, 2 is an "H:M"
    /// time or history text, 4 and 5 are the two variants of the right column, and 6 is the middle
    /// column.
    /// </summary>
    internal class STList : OwnerDrawnListBox
    {
        private const int FONT_SIZE = 10;
        private Font fntBLg = new Font("Arial", 12f, FontStyle.Bold);
        private Font fntBLgX = new Font("Arial", 12f, FontStyle.Bold | FontStyle.Italic);
        private Font fntBMed = new Font("Arial", 12f, FontStyle.Bold);
        private Font ftnSm = new Font("Arial", 11f, FontStyle.Regular);
        private Pen pG = new Pen(Color.Gray);
        private Pen pBlack = new Pen(Color.Black);
        private SolidBrush brsB = new SolidBrush(Color.Black);
        private SolidBrush brsG = new SolidBrush(Color.Gray);
        private SolidBrush brsW = new SolidBrush(Color.White);
        private SolidBrush brsHi = new SolidBrush(Color.RoyalBlue);
        private SolidBrush brsHiLight = new SolidBrush(Color.FromArgb(221, 228, 251));
        /// <summary>
        /// Both row-badge bitmaps are read from embedded resources when the list is built and drawn
        /// from a 50x17 source area scaled by rConst.
        /// </summary>
        private Bitmap bmpItmDn = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.stIDbg_dn.bmp"));
        private Bitmap bmpItmUp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.stIDbg.bmp"));
        /// <summary>
        /// When set, the right column shows item field 5, otherwise item field 4.
        /// </summary>
        public bool isPrsAbsolute;
        /// <summary>
        /// Recomputed as 9 * rConst at the start of every paint, so the value set here only lasts
        /// until the first paint.
        /// </summary>
        private int DRAW_OFFSET = 9;
        private IContainer components;
        /// <summary>
        /// Sensor lists keep taking mouse presses even while the list is frozen.
        /// </summary>
        public bool isSensorList;
        public bool isDetailsShown;
        private SolidBrush refBrs;
        private bool isHistoryList;
        private bool doneNomadHack;
        /// <summary>
        /// Set by doDispose; once true, OnPaint returns without drawing.
        /// </summary>
        public bool iDisposed;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Used by OnPaint as the scroll bar's LargeChange, so one page-scroll moves this many
        /// rows.
        /// </summary>
        public int ListSize
        {
            get
            {
                return this.listSize;
            }
            set
            {
                this.listSize = value;
            }
        }

        public bool IsHistoryList
        {
            get
            {
                return this.isHistoryList;
            }
            set
            {
                this.isHistoryList = value;
            }
        }

        /// <summary>
        /// The number of rows drawn per paint: 11 when MainFrm.is800Res is set, otherwise 7,
        /// matching the taller or shorter ItemHeight chosen in the constructor.
        /// </summary>
        protected int drawCount
        {
            get
            {
                return !MainFrm.is800Res ? 7 : 11;
            }
        }

        /// <summary>
        /// True only when SelectedIndex points at an existing item, so -1 or an index left over
        /// after items were removed reads as no selection.
        /// </summary>
        public bool Selected
        {
            get
            {
                if (this.SelectedIndex > -1)
                    return this.SelectedIndex < this.Items.Count;
                else
                    return false;
            }
        }

        /// <summary>
        /// Row height depends on the same resolution flag as drawCount: 40 pixels at the larger
        /// resolution, 34 otherwise.
        /// </summary>
        public STList()
        {
            this.CreateGraphics();
            if (MainFrm.is800Res)
                this.ItemHeight = 40;
            else
                this.ItemHeight = 34;
        }

        /// <summary>
        /// Setting Maximum to 0 makes the next OnPaint see a Maximum smaller than Items.Count + 1,
        /// so it sets the scroll range again from the current item count.
        /// </summary>
        public void resetVScrollBarHeight()
        {
            this.VScrollBar.Maximum = 0;
            this.VScrollBar.Visible = false;
            this.VScrollBar.Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.iDisposed)
                return;
            // Example: rConst 2 gives a left margin of 18 pixels.
            this.DRAW_OFFSET = 9 * this.rConst;
            // Runs once per control on scaled screens. It thickens the black pen and widens the
            // scroll bar by rConst, moving it left by the extra width so its right edge stays put.
            // Example: width 13 and rConst 2 move Left by 13 and make Width 26.
            if (this.rConst > 1 && !this.doneNomadHack)
            {
                this.pBlack = new Pen(Color.Black, 2.5f);
                this.VScrollBar.Left -= this.VScrollBar.Width * this.rConst - this.VScrollBar.Width;
                this.VScrollBar.Width = this.VScrollBar.Width * this.rConst;
                this.doneNomadHack = true;
            }
            // The range only grows here. It is shrunk only through resetVScrollBarHeight, so
            // removing items leaves the old Maximum in place.
            if (this.VScrollBar.Maximum < this.Items.Count + 1)
            {
                this.VScrollBar.SmallChange = 1;
                this.VScrollBar.LargeChange = this.listSize;
                this.VScrollBar.Maximum = this.Items.Count + 1;
            }
            string str1 = "";
            string[] strArray = (string[])null;
            string s = "";
            // The whole client area is cleared in the buffer each time, which is why
            // OnPaintBackground does nothing.
            this.gOffScreen.FillRectangle(new SolidBrush(this.BackColor), 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
            int num1 = 0;
            int index;
            // Stops at whichever comes first, the end of the items or drawCount rows. Example:
            // Value 5, drawCount 7 and 9 items draw rows 5 to 8.
            for (index = this.VScrollBar.Value; index < Math.Min(this.VScrollBar.Value + this.drawCount, this.Items.Count); ++index)
            {
                strArray = (string[])this.Items[index];
                string str2 = this.isPrsAbsolute ? strArray[5] : strArray[4];
                string str3 = strArray[6];
                // The selected row gets a RoyalBlue fill, white text and the pressed badge. Other
                // rows get black text, the normal badge and a blue rule rConst pixels high along
                // their top edge.
                if (this.Selected && index == this.SelectedIndex)
                {
                    this.refBrs = this.brsW;
                    this.gOffScreen.FillRectangle(this.brsHi, this.rConst, num1, this.ClientSize.Width - this.rConst * 10, this.ItemHeight);
                    if (!this.isHistoryList)
                        this.gOffScreen.DrawImage(this.bmpItmDn, new Rectangle(this.rConst, num1 + this.rConst, 50 * this.rConst, 17 * this.rConst), new Rectangle(0, 0, 50, 17), GraphicsUnit.Pixel);
                }
                else
                {
                    this.refBrs = this.brsB;
                    if (!this.isHistoryList)
                        this.gOffScreen.DrawImage(this.bmpItmUp, new Rectangle(this.rConst, num1 + this.rConst, 50 * this.rConst, 17 * this.rConst), new Rectangle(0, 0, 50, 17), GraphicsUnit.Pixel);
                    this.gOffScreen.FillRectangle(this.brsHi, new Rectangle(this.rConst, num1 + this.rConst, this.ClientSize.Width - this.rConst * 10, this.rConst));
                }
                bool flag = false;
                // Middle values containing "-39" or "-40" suppress both value columns for that
                // row.
                if (!str3.Contains("-39") && !str3.Contains("-40"))
                {
                    // A trailing "  X" marker is stripped from the displayed text. When present, a
                    // grey italic "Xt" is drawn beside the column in place of the divider line.
                    flag = str3.Contains("  X");
                    str3 = str3.Replace("  X", "");
                    // Both columns are right-aligned by subtracting 12 * rConst per character from
                    // a fixed right edge. Example: rConst 1 and "25" put the middle column at 9 +
                    // 120 - 24 = 105 and a two-character right value at 9 + 220 - 24 = 205.
                    this.gOffScreen.DrawString(str3, this.fntBLg, this.refBrs, (float)(this.DRAW_OFFSET + 120 * this.rConst - str3.Length * 12 * this.rConst), (float)(num1 + 6 * this.rConst));
                    this.gOffScreen.DrawString(str2, this.fntBLg, this.refBrs, (float)(this.DRAW_OFFSET + 220 * this.rConst - str2.Length * 12 * this.rConst), (float)(num1 + 6 * this.rConst));
                }
                // The grey divider between the columns is drawn only on scaled screens. At rConst
                // 1 with no marker, nothing is drawn here.
                if (this.rConst > 1 && !flag)
                    this.gOffScreen.DrawLine(this.pG, this.DRAW_OFFSET + 125 * this.rConst + 1, num1 + 3 * this.rConst, this.DRAW_OFFSET + 125 * this.rConst + 1, num1 + 30 * this.rConst);
                else if (flag)
                    this.gOffScreen.DrawString("Xt", this.fntBLgX, this.brsG, (float)(this.DRAW_OFFSET + 110 * this.rConst + 1), (float)(num1 + 6 * this.rConst));
                // History rows show field 2 as plain small text and draw no badge. Other rows show
                // the name with an elapsed-time caption below it.
                if (this.isHistoryList)
                {
                    this.gOffScreen.DrawString(strArray[2], this.ftnSm, this.refBrs, (float)(this.DRAW_OFFSET - 5 * this.rConst), (float)(num1 + 15 * this.rConst));
                }
                else
                {
                    s = "";
                    // Only the hour and minute of field 2 are compared with the clock; the date is
                    // ignored. Example: "14:05" reads "2 hr" at 16:20, "25 min" at 14:30, "<1 min"
                    // at 14:05, and an empty caption at 14:00.
                    if (strArray[2].Contains(":") && strArray[2].Contains(":"))
                    {
                        string[] strArray1 = strArray[2].Split(':');
                        DateTime now = DateTime.Now;
                        // When the current hour is larger, only the hour difference is shown and
                        // the minutes are ignored.
                        if (DateTime.Now.Hour > int.Parse(strArray1[0]))
                        {
                            DateTime dateTime = DateTime.Now;
                            s = (dateTime.Hour - int.Parse(strArray1[0])).ToString() + " hr";
                        }
                        else
                        {
                            DateTime dateTime = DateTime.Now;
                            if (dateTime.Minute > int.Parse(strArray1[1]))
                            {
                                DateTime dateTime2 = DateTime.Now;
                                s = (dateTime2.Minute - int.Parse(strArray1[1])).ToString() + " min";
                            }
                            else if (DateTime.Now.Minute == int.Parse(strArray1[1]))
                                s = "<1 min";
                        }
                    }
                    this.gOffScreen.DrawString(strArray[1], this.fntBMed, this.refBrs, (float)(this.DRAW_OFFSET - 2 * this.rConst), (float)num1);
                    this.gOffScreen.DrawString(s, this.ftnSm, this.refBrs, (float)(this.DRAW_OFFSET - 2 * this.rConst), (float)(num1 + 15 * this.rConst));
                }
                // Rows are stacked from the top at ItemHeight intervals, whatever index the scroll
                // position starts from.
                num1 += this.ItemHeight;
            }
            this.drawScrollBarIndicator(this.gOffScreen);
            // The finished buffer, including the scroll indicator, is copied to the screen in one
            // DrawImage call.
            e.Graphics.DrawImage(this.OffScreen, 0, 0);
        }

        /// <summary>
        /// Left empty on purpose, because OnPaint fills the whole area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// While the list is frozen, non-sensor lists swallow presses and releases, so the
        /// selection cannot change.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!this.isSensorList && this.IsFrozen)
                return;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!this.isSensorList && this.IsFrozen)
                return;
            base.OnMouseUp(e);
        }

        public void doRedraw()
        {
            this.Update();
        }

        /// <summary>
        /// Clears the items and releases the off-screen resources before calling the base cleanup.
        /// iDisposed is set even on repeat calls, so later paints are skipped.
        /// </summary>
        public void doDispose()
        {
            if (!this.iDisposed)
            {
                this.items.Clear();
                if (this.offScreen != null)
                    this.offScreen.Dispose();
                this.offScreen = null;
                if (this.gOffScreen != null)
                    this.gOScreen.Dispose();
                this.gOScreen = null;
                base.doDispose();
            }
            this.iDisposed = true;
        }
    }
}
