/*
 * Draws a scrollable list of entries, each an object array holding a name at index 0, start and
 * end DateTimes at 1 and 2, and normal and selected bitmaps at 4 and 5. OnPaint renders the
 * visible rows into the inherited off-screen buffer and copies that to the screen in one call,
 * with the scrollbar's Value as the first row shown. A scale factor, fixed on the first paint from
 * the control width, sizes the images, text offsets, pen and scrollbar. doDispose releases each
 * item's bitmaps and the buffer, and OnPaint returns without drawing once iDisposed is set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElroFen.Controls
{
	internal class dLList : OwnerDrawnListBox
	{
		private const int FONT_SIZE = 10;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Drawing.SolidBrush brsB;
		private System.Drawing.SolidBrush brsG;
		private System.Drawing.SolidBrush brsW;
		private System.Drawing.SolidBrush brsHi;

		private System.Drawing.Bitmap bmpDrawn;

		private const int DRAW_OFFSET = 5;

		private int listHeight;
		
		public int ListHeight
		{
			get { return listHeight; }
			set	{ listHeight = value; }
		}

		public bool Selected
		{
			// True only when SelectedIndex points at an existing item; check it before reading
			// SelectedFaceName.
			get { return SelectedIndex > -1 && SelectedIndex < Items.Count; }
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private System.Drawing.Font fntDLName = new Font(FontFamily.GenericSansSerif, (float)11, FontStyle.Bold);
		private System.Drawing.Font fntDLRange = new Font(FontFamily.GenericSansSerif, (float)9);

		private string[] months = new string[] {"Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec"};		

		private System.Drawing.SolidBrush refBrs;
		private System.Drawing.Pen pBlack = new Pen(Color.Black);

		private System.Drawing.Imaging.ImageAttributes imgAttr = new System.Drawing.Imaging.ImageAttributes();
		private bool initialized;
		public bool iDisposed;		

		public dLList()
		{
			Graphics g = this.CreateGraphics();

			// Taller rows go with the higher-resolution flag, matching drawCount, which shows five
			// rows there instead of four.
			if (MainFrm.is800Res)
			{
				this.ItemHeight = 75;
			}
			else
			{
				this.ItemHeight = 65;
			}
			
			g.Dispose();

			brsB = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
			brsG = new System.Drawing.SolidBrush(System.Drawing.Color.Gray);
			brsW = new System.Drawing.SolidBrush(System.Drawing.Color.White);
			brsHi = new System.Drawing.SolidBrush(System.Drawing.Color.RoyalBlue);

			imgAttr.ClearColorKey();
			// Pixels of exactly this color in item bitmaps become transparent when drawn with
			// imgAttr.
			imgAttr.SetColorKey(Color.FromArgb(255, 173, 214), Color.FromArgb(255, 173, 214));

			VScrollBar.LargeChange = 4;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();

            this.BackColor = Color.FromArgb(192, 192, 192);

			this.ResumeLayout(false);
		}
		#endregion

		public string SelectedFaceName
		{
			// Reads without the Selected check, so call it only when Selected is true.
			get { return (string)((object[])Items[SelectedIndex])[0]; }
		}

		private Color CalcTextColor(Color backgroundColor)
		{
			if (backgroundColor.Equals(Color.Empty))
			{
				return Color.Black;
			}

			// Summed channels over 256 give black text, for example (100,100,100) sums to 300;
			// (80,80,80) sums to 240 and gives white.
			int temp = backgroundColor.R + backgroundColor.G + backgroundColor.B;
	
			if (temp > 256)
			{
				return Color.Black;
			}
			else
			{
				return Color.White;
			}
		}

		public void resetVScrollBarHeight()
		{
			VScrollBar.LargeChange = 4;
			// Setting Maximum to zero makes the next OnPaint raise it back to Items.Count.
			VScrollBar.Maximum = 0;
			VScrollBar.Visible = false;
			VScrollBar.Refresh();
		}

		protected int drawCount
		{
			get
			{
				if (MainFrm.is800Res)
				{
					return 5;
				}
				else
				{
					return 4;
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (iDisposed)
			{
				return;
			}	

			if (!initialized)
			{
				initialized = true;

				// Width 480 gives 2 and width 240 gives 1; it never drops below 1.
				rConst = Math.Max(1, this.Width / 220);

				pBlack = new Pen(Color.Black, 1 * rConst);
				// The scrollbar widens by rConst while its right edge stays put, because Left
				// moves first using the old width.
				VScrollBar.Left = VScrollBar.Right - VScrollBar.Width * rConst;
				VScrollBar.Width = VScrollBar.Width * rConst;
			}

			// Maximum only grows here, so it tracks additions but keeps a larger value after items
			// are removed until resetVScrollBarHeight runs.
			if (VScrollBar.Maximum < this.Items.Count)
			{
				VScrollBar.SmallChange = 1;
				VScrollBar.LargeChange = 4;
				VScrollBar.Maximum = this.Items.Count;			
			}
			
			gOffScreen.FillRectangle(new SolidBrush(this.BackColor), 0, 0, this.Width, this.Height);

			int drawFrom, drawTo, offsetY = 0;
			
			drawFrom = VScrollBar.Value;
			// With Value 3, drawCount 5 and 8 items, rows 3 through 7 are drawn.
			drawTo = Math.Min(VScrollBar.Value + drawCount, Items.Count);

			DateTime dt1;
			DateTime dt2;

			for (int i = drawFrom; i < drawTo; i++)
			{
				if (i == this.SelectedIndex)
				{
					// The selected row is filled and gets white text and its selected bitmap at
					// index 5.
					gOffScreen.FillRectangle(brsHi, rConst, offsetY + rConst, base.ClientSize.Width - rConst * FONT_SIZE, this.ItemHeight);
					refBrs = brsW;
					bmpDrawn = (System.Drawing.Bitmap)((object[])Items[i])[5];
				}
				else
				{
					refBrs = brsB;
					bmpDrawn = (System.Drawing.Bitmap)((object[])Items[i])[4];
				}

				dt1 = (DateTime)((object[])Items[i])[1];
                dt2 = (DateTime)((object[])Items[i])[2];			
			
                gOffScreen.DrawImage(bmpDrawn, new Rectangle(DRAW_OFFSET, offsetY + 8 * rConst, 50 * rConst, 50 * rConst), 0, 0, 50 * rConst, 50 * rConst, GraphicsUnit.Pixel, imgAttr);

				gOffScreen.DrawString((string)((object[])(Items[i]))[0], fntDLName, refBrs, DRAW_OFFSET + 55 * rConst, offsetY + DRAW_OFFSET);
                // The comparison with FONT_SIZE (10) pads one-digit years, so 2005 becomes "05".
                gOffScreen.DrawString("End:  " + months[dt2.Month - 1] + " " + (dt2.Day).ToString() + " " + (dt2.Year % 100  < FONT_SIZE ? "0" : "") + (dt2.Year % 100).ToString() + " " + dt2.ToShortTimeString(), fntDLRange, i == SelectedIndex ? refBrs : brsG, DRAW_OFFSET + 65 * rConst, offsetY + 22 * rConst);
                gOffScreen.DrawString("Start: " + months[dt1.Month - 1] + " " + (dt1.Day).ToString() + " " + (dt1.Year % 100  < FONT_SIZE ? "0" : "") + (dt1.Year % 100).ToString() + " " + dt1.ToShortTimeString(), fntDLRange, i == SelectedIndex ? refBrs : brsG, DRAW_OFFSET + 65 * rConst, offsetY + 39 * rConst);
				
				offsetY += this.ItemHeight;
			}

			this.drawScrollBarIndicator(gOffScreen);

			if (rConst == 1)
			{
				gOffScreen.DrawRectangle(pBlack, 0, 0, this.Width - 1, this.Height - 1);
			}
			else
			{
				// With a thicker pen the border is inset so its full width stays inside the
				// control.
				gOffScreen.DrawRectangle(pBlack, 1, 1, this.Width - 3, this.Height - 3);
			}

			e.Graphics.DrawImage(OffScreen, 0, 0);
		}

		/// <summary>
		/// Left empty so the background is not erased before OnPaint, which already fills the whole
		/// buffer.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		public void doDispose()
		{
			if (!iDisposed)
			{
				// Both bitmaps of each item are disposed before the list is cleared, so no item
				// may be painted afterwards.
				for(int i=0;i<items.Count;i++)
				{
					((System.Drawing.Bitmap)((object[])Items[i])[4]).Dispose();
					((object[])Items[i])[4] = null;
					((System.Drawing.Bitmap)((object[])Items[i])[5]).Dispose();
					((object[])Items[i])[5] = null;
				}
	
				items.Clear();		
				items = null;
			
				bmpDrawn = null;

				if (offScreen != null) { offScreen.Dispose(); } offScreen = null;
				if (bmpDrawn != null) { bmpDrawn.Dispose(); } bmpDrawn = null;

				base.doDispose();
			}
		}
	}
}
