/*
 * A scrolling list whose rows subclasses draw into an off-screen bitmap; it responds to taps,
 * drags and keys. A press starts a 100 ms repaint timer, and also a hold timer when OnMouseHold
 * has a subscriber. A drag steps a hidden VScrollBar one row at a time, and a release selects the
 * tapped row unless a drag step happened during that press. The scrollbar's Value is the index of
 * the top visible row, and its ValueChanged repaints the control. OnResize rebuilds the buffer,
 * the scrollbar's range and the rConst scale used by the painted scroll indicator.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Drawing;
using Microsoft.WindowsCE.Forms;

namespace ElroFen.Controls
{
	public class OwnerDrawnListBox : System.Windows.Forms.Control
	{
		/// <summary>
		/// Width given to the scrollbar, which is placed at x = ClientSize.Width, just past the
		/// client area, and kept invisible.
		/// </summary>
		protected const int SCROLL_WIDTH = 20;
		/// <summary>
		/// Unscaled row height; ItemHeight multiplies it by rConst. Subclasses must set it before
		/// any press, resize or key handling divides by ItemHeight.
		/// </summary>
		private int itemHeight = -1;
		public event System.EventHandler OnMouseHold;
		private bool isFrozen;
		public bool IsFrozen
		{
			get
			{
				return isFrozen;
			}
			set
			{
				isFrozen = value;
			}
		}
		private int selectedIndex = -1;
		/// <summary>
		/// Row under the last press: top row plus touch y divided by the scaled row height. It is
		/// not checked against Items.Count.
		/// </summary>
		public int MouseDownIndex = -1;

		protected System.Drawing.Bitmap offScreen;
		protected int	listSize = 6;
		protected System.Windows.Forms.VScrollBar	vs;
		protected System.Collections.ArrayList items;
		public bool isScrolling;
		protected System.Drawing.Graphics gOScreen;
		public int rConst = 1; 	//<-- Global size value for resizing drawn content

		private System.Drawing.Bitmap bmlVSTop 	= new System.Drawing.Bitmap(new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.VScrollbar_top.png")));
		private System.Drawing.Bitmap bmlVSMid 	= new System.Drawing.Bitmap(new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.VScrollbar_center.png")));
		private System.Drawing.Bitmap bmlVSBtm 	= new System.Drawing.Bitmap(new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.VScrollbar_bottom.png")));
		private System.Windows.Forms.Timer tmrMouseHold = new System.Windows.Forms.Timer();
		private System.Windows.Forms.Timer tmrMouseRefresh = new System.Windows.Forms.Timer();
		private System.Drawing.Point ptMouseDown;
		/// <summary>
		/// Extra offset added to the indicator's top; this class leaves it at 0.
		/// </summary>
		private int yBarOffset = 0;
		private int yMoved = 0;
		private int yScrollMoved = 0;
		/// <summary>
		/// The indicator geometry is kept between paints, so the previous values are reused when
		/// itemHeight or Maximum is 0.
		/// </summary>
		private int yDrawTop = 0;
		private int yDrawHeight = 0;
		private int yDrawBottom = 0;
		public bool iiDisposed = false;
		/// <summary>
		/// Divisor for the drag threshold. The first step needs itemHeight/2.6 pixels of travel;
		/// after that it is set to 1.3 and stays there.
		/// </summary>
		private float slideQuotient = 2.6f;

		public OwnerDrawnListBox()
		{
			tmrMouseHold.Enabled = false;
			// A press held for 2 seconds fires OnMouseHold once.
			tmrMouseHold.Interval = 2000;
			tmrMouseHold.Tick += new EventHandler(tmrMouseHold_Tick);

			tmrMouseRefresh.Enabled = false;
			tmrMouseRefresh.Interval = 100;
			tmrMouseRefresh.Tick +=new EventHandler(tmrMouseRefresh_Tick);

			this.vs = new System.Windows.Forms.VScrollBar();
			// The scrollbar is never shown; it only keeps Value, Maximum and LargeChange. Each
			// Value change triggers a synchronous Refresh.
			this.vs.Parent = this;
			this.vs.Visible = false;
			this.vs.SmallChange = 1;
			this.vs.ValueChanged += new System.EventHandler (this.ScrollValueChanged);
			this.items = new System.Collections.ArrayList ();
		}

		public System.Collections.ArrayList Items
		{
			get { return items; }
		}

		// OffScreen is our "scratch" image buffer so we can draw offscreen
		// and then bitblt that to the display.  This avoids flicker and screen
		// tearing.
		protected System.Drawing.Bitmap OffScreen
		{
			get { return offScreen; }
		}

		// gOffScreen is the graphics context of our offscreen buffer
		protected System.Drawing.Graphics gOffScreen
		{
			get { return gOScreen; }
		}

		// VScrollBar is the vertical-scrollbar we show along the right-hand
		// side of the control.
		protected System.Windows.Forms.VScrollBar VScrollBar
		{
			get { return vs; }
		}

		// We fire an event when the SelectedIndex property value changes.
		public event System.EventHandler SelectedIndexChanged;
		protected virtual void OnSelectedIndexChanged(System.EventArgs e)
		{
			if (null != SelectedIndexChanged)
				SelectedIndexChanged(this, e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.ptMouseDown = new Point(e.X, e.Y);

			if(this.OnMouseHold != null)
				this.tmrMouseHold.Enabled = true;
			this.tmrMouseRefresh.Enabled = true;
			
			// Example: with Value 3, touch y 95 and ItemHeight 40, the row is 3 + 95/40 = 5.
			// Refresh paints at once so the pressed row can be drawn highlighted.
			this.MouseDownIndex = this.vs.Value + e.Y / this.ItemHeight;
			this.Refresh();
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Clearing both counters makes the next drag measure only from its own press point.
			this.yMoved = 0;
			this.yScrollMoved = 0;
			this.tmrMouseHold.Enabled = false;
			this.tmrMouseRefresh.Enabled = false;

			if (!this.isFrozen) // NONE OF THIS WORKS IF THE COMPONENT IS FROZEN
			{
				// A tap selects only when no drag step occurred and the release lies inside the
				// control. The e.X > 0 test also excludes the leftmost column.
				if (!this.isScrolling && e.X > 0) 
					if (this.ClientRectangle.Contains (new Point (e.X, e.Y)))
						this.SelectedIndex = this.vs.Value + e.Y / this.ItemHeight;
			}
			this.isScrolling = false;

			base.Invalidate ();
			base.OnMouseUp (e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// A touch screen reports moves only while pressed; a desktop pointer passing over the
			// list with no button down is no drag and must not scroll it.
			if(e.Button == MouseButtons.None)
			{
				base.OnMouseMove(e);
				return;
			}
			// yMoved is the total travel since the press, positive when the finger moves up.
			// yScrollMoved is the part of that travel already turned into row steps.
			Point pt = new Point(e.X, Math.Max(0, Math.Min(this.Height, e.Y)));
			this.yMoved = (this.ptMouseDown.Y - pt.Y);

			// Example with itemHeight 40: the first threshold is (int)(40/2.6) = 15. A 16-pixel
			// upward drag advances one row and sets yScrollMoved to 40. The next step then needs
			// yMoved above 40 + (int)(40/1.3) = 70. Each move event takes at most one step.
			if((this.yMoved - this.yScrollMoved) > ((int)(this.itemHeight / this.slideQuotient)))
			{
				this.isScrolling = true;
				this.slideQuotient = 1.3f;
				this.yScrollMoved += this.itemHeight;
				// Value is capped at Maximum, so a drag can scroll until the last item is the top
				// row.
				if(this.VScrollBar.Value < this.VScrollBar.Maximum)
					this.VScrollBar.Value++;
			}
			else if((this.yMoved - this.yScrollMoved) < -((int)(this.itemHeight / this.slideQuotient)))
			{
				this.isScrolling = true;
				this.slideQuotient = 1.3f;
				this.yScrollMoved -= this.itemHeight;
				if(this.VScrollBar.Value > 0)
					this.VScrollBar.Value--;
			}

			base.OnMouseMove(e);
		}

		protected override void OnClick(EventArgs e)
		{
			base.Focus();
			base.OnClick(e);
		}

		private void tmrMouseHold_Tick(object sender, EventArgs e)
		{
			// Disabling first makes the event fire once per press. The timer only starts when
			// OnMouseHold had a subscriber at press time.
			this.tmrMouseHold.Enabled = false;
			this.OnMouseHold(this, EventArgs.Empty);
		}

		private void tmrMouseRefresh_Tick(object sender, EventArgs e)
		{
			base.Invalidate();
		}

		public int SelectedIndex
		{
			// Returns -1 when the stored index is at or beyond Items.Count, for example after
			// items are removed. The setter stores any value and raises SelectedIndexChanged on
			// every assignment, even an unchanged one.
			get { return (this.selectedIndex < this.items.Count) ? this.selectedIndex : -1; }
			set
			{
				this.selectedIndex = value;
				if(this.SelectedIndexChanged != null)
					this.SelectedIndexChanged(this, System.EventArgs.Empty);
			}
		}
		
		protected void ScrollValueChanged (object o, EventArgs e)
		{
			this.Refresh ();
		}

		public void drawScrollBarIndicator(Graphics gfx)
		{
			// Draws only when there are items and Maximum is at least LargeChange.
			if(this.items.Count > 0 && this.VScrollBar.Maximum >= this.VScrollBar.LargeChange)
			{
				if((this.itemHeight != 0) && (this.VScrollBar.Maximum != 0))
				{
					// Example: with Maximum 19, Height 200, LargeChange 6, Value 5 and rConst 1,
					// the top is 5*200/20 + 2 = 52, the height is 6*200/20 - 3 = 57 and the bottom
					// is 52 + 57 - 4 = 105.
					int maxCnt = this.VScrollBar.Maximum + 1;
					this.yDrawTop 		= (((this.VScrollBar.Value * this.Height) / maxCnt)    + (2 * this.rConst)) + yBarOffset;
					this.yDrawHeight	= ((this.VScrollBar.LargeChange * this.Height) / maxCnt) - (3 * this.rConst);
					this.yDrawBottom 	= (this.yDrawTop + this.yDrawHeight) - (4 * this.rConst);
				}


				int incrVal = 0;
				// The middle strip is tiled from a 4x2 source slice in 2-pixel steps, whatever
				// rConst is. The 3-pixel caps are then drawn over its ends, 6*rConst from the
				// right edge.
				while(incrVal < (yDrawHeight - (3 * rConst)))
				{
					gfx.DrawImage(this.bmlVSMid, new Rectangle(this.Width - (6 * this.rConst), yDrawTop + incrVal, (4 * this.rConst), (2 * this.rConst)), new Rectangle(0, 0, 4, 2), GraphicsUnit.Pixel);
					incrVal += 2;
				}

				gfx.DrawImage(this.bmlVSTop, new Rectangle(this.Width - (6 * this.rConst), yDrawTop, 	 (4 * this.rConst), (3 * this.rConst)), new Rectangle(0, 0, 4, 3), GraphicsUnit.Pixel);
				gfx.DrawImage(this.bmlVSBtm, new Rectangle(this.Width - (6 * this.rConst), yDrawBottom, (4 * this.rConst), (3 * this.rConst)), new Rectangle(0, 0, 4, 3), GraphicsUnit.Pixel);
			}
		}

		protected virtual int ItemHeight
		{
			get { return this.itemHeight * this.rConst; }
			set { this.itemHeight = value; }
		}

		public void EnsureVisible(int index)
		{
			// Scrolls as little as needed. An index above the top row becomes the top; one at or
			// past the fifth visible row becomes the last of DrawCount rows. Example: with Value 0
			// and index 7, Value becomes 3.
			if (index < vs.Value) {
				vs.Value = index;
				Refresh();
				return;
			}
			if (index >= vs.Value + DrawCount) {
				vs.Value = index - DrawCount + 1;
				Refresh();
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (!isFrozen)
			{
				switch (e.KeyCode) 
				{
					case Keys.Down:
						// The limit is vs.Maximum, which is Items.Count - 1 as of the last resize,
						// not the live count.
						if (SelectedIndex	< vs.Maximum) 
						{
							// ++SelectedIndex reads the range-checked getter, then assigns through
							// the setter, which raises SelectedIndexChanged.
							EnsureVisible ( ++SelectedIndex );
							Refresh ();
						}
						break;
					case Keys.Up:
						if (SelectedIndex > vs.Minimum) 
						{
							EnsureVisible ( --SelectedIndex );
							Refresh ();
						}
						break;
					case Keys.PageDown:
						// Pages by DrawCount, clamped to the scrollbar range. Example: index 2
						// with Maximum 9 becomes 7.
						SelectedIndex = Math.Min(vs.Maximum, SelectedIndex + DrawCount);
						EnsureVisible ( SelectedIndex );
						Refresh ();
						break;
					case Keys.PageUp:
						SelectedIndex = Math.Max(vs.Minimum, SelectedIndex - DrawCount);
						EnsureVisible ( SelectedIndex );
						Refresh ();
						break;
					case Keys.Home:
						SelectedIndex = 0;
						EnsureVisible ( SelectedIndex );
						Refresh ();
						break;
					case Keys.End:
						// On an empty list this sets -1, so EnsureVisible is skipped.
						SelectedIndex = this.items.Count - 1;
						if (SelectedIndex >= 0)
							EnsureVisible ( SelectedIndex );
						Refresh ();
						break;
				}
				base.OnKeyDown (e);
			}
		}

		protected int DrawCount
		{
			// Fixed at five rows whatever the height. Keyboard paging and EnsureVisible use it,
			// while OnResize derives LargeChange from the height.
			get	{ return 5; }
		}

		/// <summary>
		/// Releases the references to the three indicator bitmaps without calling Dispose on them.
		/// </summary>
		public void doDispose()
		{
			if (!this.iiDisposed)
			{
				this.bmlVSTop = null;
				this.bmlVSMid = null;
				this.bmlVSBtm = null;
			}
		}

		// We need to resize our offscreen "scratch" bitmap whenever OUR
		// size changes, so we reallocate our bitmap context.  Also, we need
		// to update the metrics passed to our vertical scrollbar.
		protected override void OnResize(System.EventArgs e)
		{
			// The old buffer and its Graphics are disposed before a buffer of the new client size
			// is allocated.
			if (null != this.offScreen)
			{
				this.offScreen.Dispose();
				this.offScreen = null;
			}
			if (null != this.gOScreen)
			{
				this.gOScreen.Dispose();
				this.gOScreen = null;
			}

			// Rows that fit, plus one for a partial row. Example: height 200 and ItemHeight 40
			// give 6. This uses the rConst from before the resize, because rConst is recomputed
			// further down.
			int count	= this.ClientSize.Height / this.ItemHeight + 1;
			this.vs.Bounds = new System.Drawing.Rectangle (this.ClientSize.Width, 0,  SCROLL_WIDTH, this.ClientSize.Height);
			this.vs.Visible = false;
				
			if (this.items.Count > count) 
				this.vs.LargeChange = count;
			else 
				this.vs.LargeChange = this.items.Count;
			this.offScreen	= new System.Drawing.Bitmap(this.ClientSize.Width, this.ClientSize.Height);
			this.gOScreen	= System.Drawing.Graphics.FromImage (this.OffScreen);
			// Items added later do not change Maximum until the next resize. An empty list gives
			// 0, so the scroll position never drops below the first item.
			this.vs.Maximum = Math.Max(0, this.items.Count - 1);

			// rConst is 1 below 460 pixels of width, 2 from 460 and 3 from 690.
			this.rConst = Math.Max(1, (this.Width / 230));		//<-- Dynamic value for later drawing size specifications

			// Paints the background at once through a newly created Graphics for the control.
			this.OnPaintBackground(new System.Windows.Forms.PaintEventArgs(base.CreateGraphics(), base.ClientRectangle));
		}
	}
}
