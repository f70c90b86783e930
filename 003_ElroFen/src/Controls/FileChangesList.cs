/*
 * Shows a scrolling, owner-drawn list of five kinds of row: label and value pairs, centred
 * headers, two-line headers, multi-column wheel rows and template rows with an image. The addItem
 * overloads put each row both in the public Items list, which drawing reads, and in the base class
 * list; while saving is true, added rows are flagged so they draw in green. Each paint fills an
 * off-screen buffer, draws the window of rows that starts at the scroll bar's value, adds the
 * scroll indicator and copies the buffer to the screen. The row classes at the end carry the data
 * each kind draws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace ElroFen.Controls
{
    class FileChangesList : OwnerDrawnListBox
    {

        int listHeight;

       public int ListHeight
        {
            get { return listHeight; }
            set { listHeight = value; }
        }

        /// <summary>
        /// While true, addItem flags each row it receives as changed, or for a WheelItem sets all
        /// three included flags, so the paint draws it green.
        /// </summary>
        public bool saving = false;
        /// <summary>
        /// True only when SelectedIndex points at an existing row; -1 or an index past the end
        /// gives false.
        /// </summary>
        public bool Selected
        {
            get { return (SelectedIndex > -1 && SelectedIndex < Items.Count); }
        }

        SolidBrush brsB = new SolidBrush(Color.Black);              // black
        SolidBrush brsG = new SolidBrush(Color.FromArgb(170,170,170));   // gray for text
        SolidBrush brsGreen = new SolidBrush(Color.FromArgb(0,130,0)); // text of changed item
        SolidBrush brsW = new SolidBrush(Color.White);
        SolidBrush brsHi = new SolidBrush(Color.RoyalBlue);

        /// <summary>
        /// Chosen per row inside OnPaint and, in wheel rows, again for each column group.
        /// </summary>
        SolidBrush refBrs;
        Pen pLines = new Pen(Color.FromArgb(170, 192, 255));
        Pen pBlack = new Pen(Color.Black);
            
        Font fntNorm = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
        Font fntSMBold = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
        Font fntBold = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Bold);
        Font fntHeaderBold = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Bold);

        StringFormat strLft = new StringFormat();
        StringFormat strRgt = new StringFormat();

        /// <summary>
        /// OnPaint takes both the rows and the row count from this list, so a row added only to the
        /// base list is never drawn.
        /// </summary>
        public List<DataItem> Items = new List<DataItem>();

         private System.ComponentModel.IContainer components;
        private System.Drawing.Imaging.ImageAttributes imgAttr = new System.Drawing.Imaging.ImageAttributes();
        private bool firstDraw = true;

        /// <summary>
        /// Row height is 40 when MainFrm.is800Res is set and 35 otherwise; the same flag sets how
        /// many rows one paint draws.
        /// </summary>
        public FileChangesList()
        {
            Graphics g = CreateGraphics();
            if (MainFrm.is800Res)
            {
                ItemHeight = 40;
            }
            else
            {
                ItemHeight = 35;
            }
            g.Dispose();
            imgAttr.ClearColorKey();
            imgAttr.SetColorKey(Color.FromArgb(255, 173, 214), Color.FromArgb(255, 173, 214));

            strLft.LineAlignment = StringAlignment.Near;
            // strRgt right-aligns text inside the rectangle it is given; strLft places lines at
            // the top.
            strRgt.Alignment = StringAlignment.Far;
            VScrollBar.LargeChange = 4;
        }

        /// <summary>
        /// Sums the three channels to pick text colour: RoyalBlue (65, 105, 225) sums to 395, above
        /// 256, so it gets black, while a sum of 256 or less gives white; Color.Empty also gives
        /// black.
        /// </summary>
        Color CalcTextColor(Color backgroundColor)
        {
            if (!backgroundColor.Equals(Color.Empty))
            {
                int CombinedBgColor = backgroundColor.R + backgroundColor.G + backgroundColor.B;

                if (CombinedBgColor > 256)
                    return Color.Black;
                else
                    return Color.White;
            }
                return Color.Black;
        }

		/// <summary>
		/// Each overload flags the row when saving, then appends it to Items and to the base list.
		/// </summary>
		public void addItem(DataItem dtItem)
        {
            if (saving)
            {
                dtItem.changed = true;
            }
            Items.Add(dtItem);
			base.items.Add(dtItem);
        }

        public void addItem(HeaderItem hdrItem)
        {
            if (saving)
            {
                hdrItem.changed = true;
            }
            Items.Add(hdrItem);
			base.items.Add(hdrItem);
        }

        public void addItem(TemplateItem tmpItem)
        {
            if (saving)
            {
                tmpItem.changed = true;
            }
            Items.Add(tmpItem);
			base.items.Add(tmpItem);
        }

        /// <summary>
        /// A wheel row's colours come from its three included flags rather than from changed, so
        /// saving sets those flags instead.
        /// </summary>
        public void addItem(WheelItem whItem)
        {
            if (saving)
            {
                whItem.wSTATIncluded = true;
                whItem.wIDIncluded = true;
                whItem.wALIncluded = true;
            }
            Items.Add(whItem);
			base.items.Add(whItem);
        }

        /// <summary>
        /// Hides the scroll bar and sets its maximum to 0; the next OnPaint raises the maximum to
        /// the row count again if there are rows.
        /// </summary>
        public void resetVScrollBarHeight()
        {
			VScrollBar.LargeChange = 4;
            VScrollBar.Maximum = 0;
            VScrollBar.Visible = false;
            VScrollBar.Refresh();
        }

        /// <summary>
        /// Rows drawn per paint: 8 with the resolution flag, 7 without; with heights 40 and 35 that
        /// covers 320 or 245 pixels.
        /// </summary>
        protected int drawCount
        {
            get 
            {
                if (MainFrm.is800Res)
                {
                    return 8;
                }
                return 7;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (rConst == 2)
            {
                pBlack = new Pen(Color.Black, 2);
            }
            // The first paint computes rConst with a divisor of 200, while OnResize uses 230: a
            // 400-pixel-wide list gets 2 here and 1 there, and whichever ran last holds. The
            // scroll bar is widened by the factor while its right edge stays in place.
            if (firstDraw)
            {
                rConst = Math.Max(1, Width / 200);
                VScrollBar.Left = VScrollBar.Right - (VScrollBar.Width * rConst);
                VScrollBar.Width = VScrollBar.Width * rConst;
                firstDraw = false;
            }

            // The maximum only grows in this method, up to Items.Count.
            if (VScrollBar.Maximum < Items.Count)
            {
                VScrollBar.SmallChange = 1;
                VScrollBar.LargeChange = 4;
                VScrollBar.Maximum = Items.Count;
            }

            gOffScreen.FillRectangle(new SolidBrush(BackColor), 0, 0, ClientRectangle.Width, ClientRectangle.Height);

            int n = 0;

            // Stops at drawCount rows or the end of Items, whichever comes first; n is the current
            // row's y offset and advances by ItemHeight.
            for (int i = VScrollBar.Value; i < Math.Min(VScrollBar.Value + drawCount, Items.Count); i++)
            {
                if (i == SelectedIndex)
                {
                    // The highlight is inset by rConst on the left and 10·rConst on the right; its
                    // text then switches to white.
                    gOffScreen.FillRectangle(brsHi, rConst, n + rConst, ClientSize.Width - (rConst * 10), ItemHeight);
                    refBrs = brsW;
                }
                else
                {
                    refBrs = (Items[i].changed) ? brsGreen : brsG;
                }

                gOffScreen.DrawLine(pLines, 4, n + ItemHeight,
                    Width - 11 * rConst, n + ItemHeight);

                // Types are compared exactly because every row class derives from DataItem, so an
                // is-DataItem test would also match headers and wheels. A type not listed gets
                // only its separator and highlight.
                Type classType = Items[i].GetType();
                if (classType == typeof(DataItem))
                {
                    gOffScreen.DrawString(Items[i].item, fntNorm, refBrs, 
                        6 * rConst, n + (3 * rConst), strLft);

                    SizeF sz3 = gOffScreen.MeasureString(Items[i].value, fntBold);

                    // Right-aligned by measuring: at width 240, rConst 1 and a 50-pixel value, x =
                    // 240 − 50 − 15 = 175; Math.Max keeps x at 3 or more when the text is wider
                    // than the row.
                    gOffScreen.DrawString(Items[i].value, fntBold, refBrs, 
                        Math.Max(3, Width - sz3.Width - (15 * rConst)), n + (18 * rConst), strLft);
                }
                else if (classType == typeof(HeaderItem))
                {
                    SizeF sz3 = gOffScreen.MeasureString(((HeaderItem)Items[i]).header, fntHeaderBold);

                    // Centred in the width left after 10·rConst: at width 240, rConst 1 and an
                    // 80-pixel header, x = 115 − 40 = 75.
                    gOffScreen.DrawString(((HeaderItem)Items[i]).header, fntHeaderBold, refBrs, 
                        ((Width - 10 * rConst) / 2) - (sz3.Width / 2),
                        n + (18 * rConst), strLft);
                }
                else if (classType == typeof(DoubleHeaderItem))
                {
                    gOffScreen.DrawString(((DoubleHeaderItem)Items[i]).HLine1, fntBold, refBrs, 
                        5 * rConst, n + (3 * rConst), strLft);                    
                    gOffScreen.DrawString(((DoubleHeaderItem)Items[i]).HLine2, fntBold, refBrs, 
                        5 * rConst, n + (18 * rConst), strLft);
                }
                else if (classType == typeof(WheelItem))
                {
                    WheelItem wItem = (WheelItem) Items[i];

                    // Replacing refBrs here means wheel text is green or gray even on the selected
                    // row; wIDIncluded colours position, id and trim.
                    refBrs = (wItem.wIDIncluded) ? brsGreen : brsG;
                    // fill in position(based on wPos)
                    gOffScreen.DrawString(wItem.wPos.ToString(), 
                        fntSMBold, refBrs, 
                        new RectangleF(15 * rConst, n + (3 * rConst), 40 * rConst, 15 * rConst),
                        strLft);
                    // fill id field
                    gOffScreen.DrawString(((String)wItem.id).ToString(), 
                        fntSMBold, refBrs,
                        new RectangleF(15 * rConst, n + 18f * rConst, 40 * rConst, 15 * rConst),
                        strLft);
                    gOffScreen.DrawString(wItem.trim.ToString(),
                        fntSMBold, refBrs,
                        new RectangleF(180 * rConst, n + 3f * rConst, 40 * rConst, 15 * rConst),
                        strRgt);

                    // wALIncluded colours the six lpa, hpa and hta values, set in column pairs at
                    // x 45, 90 and 135 times rConst, first value on the top line.
                    refBrs = (wItem.wALIncluded) ? brsGreen : brsG;
                    gOffScreen.DrawString(wItem.lpa1.ToString(), 
                        fntSMBold, refBrs,
                        new RectangleF(45 * rConst, n + 3f * rConst, 40 * rConst, 15 * rConst),
                        strRgt);
                    gOffScreen.DrawString(wItem.lpa2.ToString(), 
                        fntSMBold, refBrs,
                        new RectangleF(45 * rConst, n + 18f * rConst, 40 * rConst, 15 * rConst),
                        strRgt);
                    gOffScreen.DrawString(wItem.hpa1.ToString(), 
                        fntSMBold, refBrs, 
                        new RectangleF(90 * rConst, n + 3f * rConst, 40 * rConst, 15 * rConst),
                        strRgt);
                    gOffScreen.DrawString(wItem.hpa2.ToString(), 
                        fntSMBold, refBrs,
                        new RectangleF(90 * rConst, n + 18f * rConst, 40 * rConst, 15 * rConst),
                        strRgt);
                    gOffScreen.DrawString(wItem.hta1.ToString(), 
                        fntSMBold, refBrs, 
                        new RectangleF(135 * rConst, n + 3f * rConst, 40 * rConst, 15 * rConst),
                        strRgt);
                    gOffScreen.DrawString(wItem.hta2.ToString(), 
                        fntSMBold, refBrs, 
                        new RectangleF(135 * rConst, n + 18f * rConst, 40 * rConst, 15 * rConst),
                        strRgt);

                    // wSTATIncluded colours only stat, drawn under trim at x 180·rConst.
                    refBrs = (wItem.wSTATIncluded) ? brsGreen : brsG;
                    gOffScreen.DrawString(((String)wItem.stat).ToString(), 
                        fntSMBold, refBrs, 
                        new RectangleF(180 * rConst, n + 18f * rConst, 40 * rConst, 15 * rConst),
                        strRgt);
                }
                else if (classType == typeof(TemplateItem)) 
                {
                    TemplateItem tmpItem = (TemplateItem) Items[i];
                    // The selected row shows bmpDn and others bmpUp, each copying a 33·rConst
                    // square from the image's top-left corner.
                    if (i == SelectedIndex)
                    {
                        gOffScreen.DrawImage(tmpItem.bmpDn, new Rectangle(6, n + 1, 
                            33 * rConst, 33 * rConst), 
                            new Rectangle(0, 0, 33 * rConst, 33 * rConst),
                            GraphicsUnit.Pixel);
                    }
                    else
                    {
                        gOffScreen.DrawImage(tmpItem.bmpUp, new Rectangle(6, n + 1, 
                            33 * rConst, 33 * rConst), 
                            new Rectangle(0, 0, 33 * rConst, 33 * rConst),
                            GraphicsUnit.Pixel);
                    }

                    gOffScreen.DrawString(tmpItem.tmpName, fntBold, refBrs, 
                        50 * rConst, n + (10 * rConst), strLft);
                }
                n += ItemHeight;
            }

            // Drawn after the rows, so the indicator sits on top of them in the buffer.
            drawScrollBarIndicator(gOffScreen);

            e.Graphics.DrawImage(OffScreen, 0, 0);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // ignore paints - use OnPaint to draw the whole background
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize (e);

            int drawItemCount;
            Size s = this.ClientSize;

            // The extra one counts a partly visible row: a 280-pixel-high list with 35-pixel rows
            // gives 9.
            drawItemCount = s.Height / this.ItemHeight + 1;

            vs.Bounds = new Rectangle(ClientSize.Width, 0, 20, ClientSize.Height);

            vs.Visible = false;

            // LargeChange is the smaller of that count and the row count, so a 3-row list pages by
            // 3.
            if (this.items.Count > drawItemCount)
            {
                vs.LargeChange = drawItemCount;
            }
            else
            {
                vs.LargeChange = this.items.Count;
            }

            // An empty list gives 0, so the scroll position never drops below the first item.
            vs.Maximum = Math.Max(0, items.Count - 1);

            rConst = Math.Max(1, Width / 230);

            this.OnPaintBackground(new PaintEventArgs(this.CreateGraphics(), this.ClientRectangle));
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(192)));
            this.ResumeLayout(false);
        }
        #endregion



    }

    /// <summary>
    /// Label and value row; changed picks green over gray text when the row is not selected, and
    /// every subclass reuses it.
    /// </summary>
    public class DataItem
    {
        public string item;
        public string value;
        public bool changed;

        public DataItem()
        {
        }

        public DataItem(string item, string value, bool changed)
        {
            this.item = item;
            this.value = value;
            this.changed = changed;
        }
    }

    /// <summary>
    /// item and value are set to empty strings so the inherited text fields are not null.
    /// </summary>
    public class HeaderItem : DataItem
    {
        public string header;

        public HeaderItem(string header, bool changed)
        {
            this.header = header;
            this.changed = changed;
            this.item = "";
            this.value = "";
        }
    }

    public class DoubleHeaderItem : DataItem
    {
        public string HLine1;
        public string HLine2;

        public DoubleHeaderItem(string HLine1, string HLine2, bool changed)
        {
            this.HLine1 = HLine1;
            this.HLine2 = HLine2;
            this.item = "";
            this.value = "";
            this.changed = changed;
        }
    }

    public class TemplateItem : DataItem
    {
        public Bitmap bmpUp;
        public Bitmap bmpDn;
        public string tmpName;

        public TemplateItem(Bitmap bmpUp, Bitmap bmpDn, string tmpName, bool changed)
        {
            this.bmpUp = bmpUp;
            this.bmpDn = bmpDn;
            this.tmpName = tmpName;
            this.changed = changed;
        }
    }

    public class WheelItem : DataItem
    {
        public int wPos;
        public string id;
        public int hta1;
        public int hta2;
        public int hpa2;
        public int hpa1;
        public int lpa1;
        public int lpa2;
        public int trim;
        public string stat;

        public bool wIDIncluded;
        public bool wALIncluded;
        public bool wSTATIncluded;

        /// <summary>
        /// Parameters list hpa2 before hpa1, while hta and lpa go 1 then 2; callers must pass
        /// arguments in exactly this order.
        /// </summary>
        public WheelItem(int wPos, string id, int hta1, int hta2, int hpa2, int hpa1, int lpa1, int lpa2, 
            int trim, string stat, bool wIDIncluded, bool wALIncluded, bool wSTATIncluded, bool changed)
        {
            this.wPos = wPos;
            this.id = id;
            this.hta1 = hta1;
            this.hta2 = hta2;
            this.hpa2 = hpa2;
            this.hpa1 = hpa1;
            this.lpa1 = lpa1;
            this.lpa2 = lpa2;
            this.trim = trim;
            this.stat = stat;
            this.changed = changed;
            this.wIDIncluded = wIDIncluded;
            this.wALIncluded = wALIncluded;
            this.wSTATIncluded = wSTATIncluded;
        }
    }
}
