using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElroFen.Controls
{
	/// <summary>
	/// A list that shows downloaded files with their download time and selects them for usage.
	/// </summary>
	internal class FileList : OwnerDrawnListBox
	{
		private const int FONT_SIZE = 10;

		private System.ComponentModel.IContainer components;

		Font fntFName = new Font(FontFamily.GenericSansSerif, FONT_SIZE, FontStyle.Bold);
		Font fntUName = new Font(FontFamily.GenericSansSerif, FONT_SIZE, FontStyle.Regular);

		SolidBrush brsB;
		SolidBrush brsG;
		SolidBrush brsW;
		SolidBrush brsHi;

		SolidBrush refBrs;
		
		string[] months = new string[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };

		Bitmap bmpDrawn;

		int listHeight;

		Pen pBlack = new Pen(Color.Black);
		private bool initialized;

		ImageAttributes imgAttr = new ImageAttributes();

		string imagePath = "";

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public FileList()
		{
			Graphics g = this.CreateGraphics();
			if (MainFrm.is800Res)
				ItemHeight = 75;
			else
				ItemHeight = 65;

			g.Dispose();

			brsB = new SolidBrush(Color.Black);
			brsG = new SolidBrush(Color.Gray);
			brsW = new SolidBrush(Color.White);
			brsHi = new SolidBrush(Color.RoyalBlue);

			imgAttr.ClearColorKey();
			// Icon pixels of exactly this colour are left undrawn, so the background shows
			// through.
			imgAttr.SetColorKey(Color.FromArgb(255, 173, 214), Color.FromArgb(255, 173, 214));

			VScrollBar.LargeChange = 4;
		}

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)),((System.Byte)(192)),((System.Byte)(192)));
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Gets/Sets the height of the list.
		/// </summary>
		public int ListHeight
		{
			get
			{
				return listHeight;
			}
			set
			{
				listHeight = value;
			}
		}

		/// <summary>
		/// Is something selected.
		/// </summary>
		public bool Selected
		{
			get { return (SelectedIndex > -1 && SelectedIndex < Items.Count); }
		}

		/// <summary>
		/// The name of the selected item.
		/// </summary>
		public string SelectedFaceName
		{
			get { return (string)((object[])Items[SelectedIndex])[0]; }
		}

		/// <summary>
		/// Calculates the color for the text from the background color given.
		/// </summary>
		/// <param name="backgroundColor">The specified background color of the string.</param>
		/// <returns>The color for the text.</returns>
		private Color CalcTextColor(Color backgroundColor)
		{
			if (backgroundColor.Equals(Color.Empty))
			{
				return Color.Black;
			}
			else
			{
				int colVal = backgroundColor.R + backgroundColor.G + backgroundColor.B;
				// Above 256 gives black text. For example, RoyalBlue (65, 105, 225) sums to 395
				// and gets black.
				if (colVal > 256)
				{
					return Color.Black;
				}
				else
				{
					return Color.White;
				}
			}
		}
		public void resetVScrollBarHeight()
		{
			VScrollBar.LargeChange = 4; 
			VScrollBar.Maximum = 0;
			VScrollBar.Visible = false;
			VScrollBar.Refresh();
		}

		/// <summary>
		/// The Event fired when the control is drawn.
		/// </summary>
		/// <param name="pe">Drawing properties</param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			if (rConst == 2)
			{
				pBlack = new Pen(Color.Black, 2.5f);
			}

			if (!initialized)
			{
				initialized = true;

				// Calculate "resolution constant".
				rConst = Math.Max(1, this.Width / 220);

				// Moves Left before widening so the right edge stays put.
				VScrollBar.Left = VScrollBar.Right - VScrollBar.Width * rConst;
				VScrollBar.Width *= rConst;
			}

			// Maximum only grows here. resetVScrollBarHeight sets it to -1 so the next paint sets
			// it again from Items.Count.
			if (VScrollBar.Maximum < Items.Count)
			{
				VScrollBar.SmallChange = 1;
				VScrollBar.LargeChange = 4;
				VScrollBar.Maximum = Items.Count;
			}

			// The whole area is filled here, which is why OnPaintBackground can do nothing without
			// leaving stale pixels.
			gOffScreen.FillRectangle(new SolidBrush(this.BackColor), 
				0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);

			string downloadTime, fileName;
			int i = 0;

			// Only the first six rows from the scroll position are drawn. Each item is an object
			// array holding the path, the download time, the normal icon and the selected icon, in
			// that order.
			for (int j = VScrollBar.Value; j < Math.Min(VScrollBar.Value + 6, Items.Count); j++)
			{
				// Draw file name and date/time of the download
				fileName = (string)((object[])Items[j])[0];
				// Keeps only the name without its folder, e.g. "b.txt"; the system may separate
				// them with '/' rather than a backslash.
				fileName = System.IO.Path.GetFileName(fileName);
				// Download timestamp
				downloadTime = (string)((object[])Items[j])[1];

				// Mark selected one
				if (j == SelectedIndex)
				{
					gOffScreen.FillRectangle(brsHi, rConst, i + rConst, this.ClientSize.Width - rConst * FONT_SIZE, ItemHeight);
					refBrs = brsW;
					bmpDrawn = (Bitmap)((object[])Items[j])[3];
				}
				else
				{
					refBrs = brsB;
					bmpDrawn = (Bitmap)((object[])Items[j])[2];
				}

				StringFormat fmt = new StringFormat();
				fmt.LineAlignment = StringAlignment.Near;
				gOffScreen.DrawImage(bmpDrawn, new Rectangle(6, i + 6, 50 * rConst, 50 * rConst), 0, 0, 50 * rConst, 50 * rConst, GraphicsUnit.Pixel, imgAttr);

				SizeF stringDimension = gOffScreen.MeasureString(fileName, fntFName);
				int fullWidth = base.Width - 15 * rConst;
				if (stringDimension.Width > fullWidth - 70 * rConst)
				{
					string fname = "";
					string sname = "";
					int k = 0;
					// Adds characters until the first line reaches the width limit. The loop stops
					// only once the limit is met, so the line can run one character past it. The
					// rest goes on a second line.
					while (k < fileName.Length && gOffScreen.MeasureString(fname, fntFName).Width < (fullWidth - 65 * rConst))
					{
						fname += fileName[k];
						k++;
					}
					sname = fileName.Substring(fname.Length, fileName.Length - fname.Length);
					gOffScreen.DrawString(fname, fntFName, refBrs, new RectangleF(62 * rConst, i + 6 * rConst, fullWidth - 55 * rConst, 50 * rConst), fmt);
					stringDimension = gOffScreen.MeasureString(sname, fntFName);
					// The second line is right-aligned, ending 4 * rConst before fullWidth.
					gOffScreen.DrawString(sname, fntFName, refBrs, new RectangleF(fullWidth - stringDimension.Width - 4 * rConst, i + 19 * rConst, stringDimension.Width, 50 * rConst), fmt);
					gOffScreen.DrawString("from: " + downloadTime, fntUName, j == SelectedIndex ? refBrs : brsG, 65 * rConst, i + 35 * rConst);
				}
				else
				{
					gOffScreen.DrawString(fileName, fntFName, refBrs, new RectangleF(62 * rConst, i + 8 * rConst, fullWidth - 55 * rConst, 50 * rConst), fmt);
					gOffScreen.DrawString("from: " + downloadTime, fntUName, j == SelectedIndex ? refBrs : brsG, 65 * rConst, i + 25 * rConst);
				}
				i = i + ItemHeight;
			}
			drawScrollBarIndicator(gOffScreen);
			// Copies the finished buffer in one step to avoid flicker.
			pe.Graphics.DrawImage(OffScreen, 0, 0);
		}

		/// <summary>
		/// Suppresses painting of the background.
		/// </summary>
		/// <param name="pevent">The e.</param>
		protected override void OnPaintBackground( PaintEventArgs pevent )
		{
		}
	}
}
