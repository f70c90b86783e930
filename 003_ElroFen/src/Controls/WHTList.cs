using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BelmeLor;

namespace ElroFen.Controls
{
	/// <summary>
	/// Owner-drawn list. Each item is an object[] holding the normal icon, the selected icon and
	/// the caption, in that order.
	/// </summary>
	internal class WHTList : ElroFen.Controls.OwnerDrawnListBox {
		private System.ComponentModel.IContainer components;

		private Bitmap bmpDrawn;

		private const int FONT_SIZE = 10;

		private int listHeight;

		private SolidBrush refBrs;

		//Let the drawing code and hit testing code know how high the list is.
		public int ListHeight {
			set {
				this.listHeight = value;
			}
			get {
				return this.listHeight;
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// WHTList
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(192)));
			this.ResumeLayout(false);	
		}

		private Font fntTName = new Font (FontFamily.GenericSansSerif, 11, FontStyle.Bold);

		private SolidBrush brsB = new SolidBrush (Color.Black);

		private SolidBrush brsG = new SolidBrush (Color.Gray);

		private SolidBrush brsW = new SolidBrush (Color.White);

		private SolidBrush brsHi = new SolidBrush (Color.RoyalBlue);

		private Pen pBlack = new Pen (Color.Black);

		private SolidBrush brsWhite = new SolidBrush (Color.White);

		private System.Drawing.Imaging.ImageAttributes imgAttr = new System.Drawing.Imaging.ImageAttributes();

		public bool Selected {
			get {
                // SelectedIndex is -1 when nothing is selected, so both bounds are checked.
                return   SelectedIndex > -1 && SelectedIndex < Items.Count;                 
			}
		}

		public WHTList() {
			Graphics OffScreen = base.CreateGraphics();
			// Row height and drawCount change together: 75 px and 5 rows on 800-res screens,
			// otherwise 65 px and 4 rows.
			if (MainFrm.is800Res) base.ItemHeight = 75; else base.ItemHeight = 65;
			OffScreen.Dispose();
			imgAttr.ClearColorKey();
			// Equal low and high keys make only that one pink colour transparent when icons are
			// drawn.
			imgAttr.SetColorKey(Color.FromArgb(255, 173, 214), Color.FromArgb(255, 173, 214));

			this.VScrollBar.LargeChange = 4;
		}

		public string SelectedFaceName {
			get {
                return (string)((object[])Items[SelectedIndex])[2];
			}
		}

		private Color CalcTextColor(Color backgroundColor) {
			// Calculate a contrasting color, using ~ half-saturation as the cut-off. 

			// An empty color gets black text.
			if (backgroundColor.Equals(Color.Empty)) {
				return Color.Black;
			}

			// R+G+B runs from 0 to 765. For example, (100,100,50) sums to 250, so it gets white
			// text.
			int t = backgroundColor.R + backgroundColor.G + backgroundColor.B;

			if (t > 256)
				// black text on light backgrounds 
				return Color.Black;
			else
				// White text on dark backgrounds
				return Color.White;
		}

		public void resetVScrollBarHeight() {
			this.VScrollBar.LargeChange = 4;
			this.VScrollBar.Maximum = 0; //setting the maximum resets the thumbsize
			this.VScrollBar.Visible = false;
			this.VScrollBar.Refresh();

		}

		protected int drawCount {
			get {
				if (MainFrm.is800Res) {
					return 5;
				}
				return 4;
			}
		}

		protected override void OnPaint(PaintEventArgs e) {
			// rConst is updated after this check, so the thicker pen is used from the next paint
			// on.
			if (rConst == 2) {
				pBlack = new Pen(Color.Black, 2.5F);
			}

			// The scale comes from the screen height: 320 px gives 1, 640 px gives 2.
			rConst = Math.Max(1,Screen.PrimaryScreen.Bounds.Height / 319);

			// Maximum only grows here, to Items.Count. resetVScrollBarHeight sets it back to -1.
			if ( this.VScrollBar.Maximum < Items.Count) {
				this.VScrollBar.SmallChange = 1;
				this.VScrollBar.LargeChange = 4;
				this.VScrollBar.Maximum = Items.Count;
			}

			//Draw the background
			gOffScreen.FillRectangle(this.brsWhite, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);

			//loop foer each Item in the List
			int top = 0;
			// Draws at most drawCount rows, starting at the scroll position. An empty list draws
			// no rows.
			for (int i=VScrollBar.Value ; i < Math.Min(VScrollBar.Value + drawCount, Items.Count) ; i++) {
				//if this Item is Hilighted then we must draw as such
				if (i == this.SelectedIndex) {
					// Leaves rConst*FONT_SIZE pixels free on the right, for example 20 px when
					// rConst is 2.
					gOffScreen.FillRectangle(this.brsHi, rConst, top+rConst, this.ClientSize.Width-rConst*FONT_SIZE, ItemHeight);
					refBrs = brsW;
					bmpDrawn = (Bitmap)((object[])Items[i])[1];
				} else {
					refBrs = brsB;
					bmpDrawn = (Bitmap)((object[])Items[i])[0];
				}
				// Source and destination are both 55*rConst square, so the icon is copied 1:1 from
				// its top-left corner.
				gOffScreen.DrawImage(bmpDrawn, new Rectangle(4*rConst, top + 4*rConst, 55*rConst, 55*rConst), 0, 0, 55*rConst, 55*rConst, System.Drawing.GraphicsUnit.Pixel, this.imgAttr);

				//Draw the text last
				gOffScreen.DrawString((string)((object[])Items[i])[2], fntTName, refBrs, new RectangleF(65F*rConst, top + 20 * rConst, this.Width - ((FONT_SIZE * rConst) + 65F*rConst), 40F*rConst));

				//position the next Item to be displayed
				
                 top += ItemHeight;

			}
            drawScrollBarIndicator(gOffScreen);
			//draw the border
			if (rConst == 1) {
				gOffScreen.DrawRectangle(pBlack, 0, 0, this.Width-1, Height-1);
			} else {
				// The inset matches the 2.5 px pen, so the border stays inside the control.
				gOffScreen.DrawRectangle(pBlack, 0, 0, this.Width-3, Height-3);
			}

			//Now draw the entire bit map to the screen
			e.Graphics.DrawImage(this.OffScreen, 0, 0);

			//done all that is required
		}

        /// <summary>
        /// Left empty because OnPaint covers the whole area from the off-screen bitmap. Erasing
        /// first would only add flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) { }
		
	}
}
