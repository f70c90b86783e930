/*
 * Paints a scrollable list of devices, each item being a string array of status, name and address,
 * into an off-screen buffer and then copies it to the screen. The constructor sets row height and
 * brushes. The first paint loads the icon bitmaps and derives the scale factor rConst from the
 * control width. sortAndRefresh reorders the items and restores the selection by address.
 * doDispose releases the bitmaps and buffers, and later paints are skipped once iDisposed is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace ElroFen.Controls
{
	/// <summary>
	/// Owner-drawn list of devices.
	/// </summary>
	public class deviceList : OwnerDrawnListBox
	{
		private System.ComponentModel.IContainer components;
		
		// Declare pens and brushes.
		private System.Windows.Forms.ContextMenu contextMenu1;
		/// <summary>
		/// Item names use this font and addresses use the smaller one below; both keep fixed sizes
		/// and are not scaled by rConst.
		/// </summary>
		private System.Drawing.Font devNamesFont = new Font(FontFamily.GenericSansSerif, 11, System.Drawing.FontStyle.Regular );
		private System.Drawing.Font devAddrFont = new Font(FontFamily.GenericSansSerif, 9, System.Drawing.FontStyle.Regular );
		private SolidBrush brsBG;
		private SolidBrush brsB;
		private SolidBrush brsG;
		private SolidBrush brsW;
		private SolidBrush brsHi;
		private SolidBrush refBrs;
		private Bitmap bmpUp, bmpDn, bmpUn;
		private Bitmap bmpUp_sel, bmpDn_sel, bmpUn_sel;
		private Bitmap bmpDrawn;
		private System.Drawing.Imaging.ImageAttributes imgAttr = new System.Drawing.Imaging.ImageAttributes();
		private Pen pBlack = new Pen(Color.Black);

		/// <summary>
		/// Horizontal gap, in pixels, between the left edge and each row's icon.
		/// </summary>
		private const int FONT_SIZE = 10;
		private const int DRAW_OFFSET = 5;
		private listComparer devListComparer;
		public bool redraw = false;
		private int listHeight;
		private bool isKnownList;
		public bool iDisposed;
		
		#region Clean up any resources being used.
		//Declare the dispose flag for this form.
		protected override void Dispose(bool disposing)
		{
			//Check the flag in the Dispose method.
			if (disposing && (components != null))
			{
				//Dispose any components from the container.
				components.Dispose();
			}
			//Call the base class Dispose method.
			base.Dispose(disposing);
		}
		#endregion

		private void InitializeComponent()
		{
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.SuspendLayout();
			// 
			// deviceList
			// 
			this.BackColor = System.Drawing.Color.White;
			this.ResumeLayout( false );
		}
		public int ListHeight {
			get { return listHeight; }
			set { listHeight = value; }
		}
		public bool IsKnownList {
			get { return isKnownList; }
			set { isKnownList = value; }
		}
		/// <summary>
		/// Gets a value indicating whether anything is selected.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
		/// </value>
		public bool Selected {
			// Also false when SelectedIndex points past the end of Items.
			get { return (SelectedIndex > -1 && SelectedIndex < Items.Count); }
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="deviceList"/> class.
		/// </summary>
		public deviceList()
		{
			devListComparer = new listComparer();
			Graphics	g;
			// Row height depends only on the screen-resolution flag. It is 55 on 800-wide screens
			// and 45 otherwise.
			g = this.CreateGraphics();
			
			// Get height.
			
			if( MainFrm.is800Res )
				ItemHeight = 55;
			else
				ItemHeight = 45;
			g.Dispose();
			
			// Create pens and brushes.
			brsB = new SolidBrush( Color.Black );
			brsG = new SolidBrush( Color.Gray );
			brsW = new SolidBrush( Color.White );
			brsHi = new SolidBrush( Color.RoyalBlue);
            imgAttr.ClearColorKey();
            // Pixels of exactly this key color in the icons are left undrawn, so the background
            // shows through.
            imgAttr.SetColorKey(Color.FromArgb(255,173,214),Color.FromArgb(255,173,214));
		}

		public string SelectedFaceName {
			// Reads the name slot of the selected item, so it needs a valid selection; check
			// Selected first.
			get { return ((string[])Items[SelectedIndex])[1]; }
		}
		/// <summary>
		/// Calcs the color of the text.
		/// </summary>
		/// <param name="backgroundColor">Color of the background.</param>
		/// <returns></returns>
		private Color CalcTextColor( Color backgroundColor )
		{
			// Check for custum selection color.
			if( backgroundColor.Equals( Color.Empty ) )
				return Color.Black;

			int	c;
			c = backgroundColor.R + backgroundColor.G + backgroundColor.B;
			// A dark background gets white text. Gray (128,128,128) sums to 384 and gives black;
			// (100,50,50) sums to 200 and gives white. Color.Empty always gives black.
			if( c > 256 )
				return Color.Black;
			else
				return Color.White;
		}
		/// <summary>
		/// Sorts and refresh.
		/// </summary>
		/// <param name="selectedBTAddr">The selected BT addr.</param>
		public void sortAndRefresh( string selectedBTAddr ) {
			// Sorting moves items, so the selection is found again by address, held in slot 2. The
			// first match wins. An empty string or no match leaves SelectedIndex as the sort left
			// it.
			Items.Sort(devListComparer);
			if(selectedBTAddr != "") {
				for (int i=0; i<Items.Count; i++) {
					if (((string[])Items[i])[2] == selectedBTAddr) {
						SelectedIndex = i;
						break;
					}
				}
			}
			// Only sets the public flag; this method does not repaint the control itself.
			redraw = true;
		}
		public void resetVScrollBarHeight() {
			// Lowering Maximum to zero makes the next OnPaint rebuild the scroll bar settings from
			// the current item count.
			VScrollBar.Maximum=0;
		}
		protected int drawCount {
			get {
				// Both branches give 5, so at most five rows are painted, starting at the scroll
				// position.
				return MainFrm.is800Res?5:5;
			}
		}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
			if (iDisposed)
				return;

			if (rConst==2)
				pBlack = new Pen(Color.Black, 2.5f);
			if (bmpDn==null) {
				// Bitmaps and scale are set up on the first paint, when the width is known. A
				// width of 480 gives rConst 2, and any width under 400 gives 1. The scroll bar is
				// widened by rConst and moved left so its right edge stays put.
				rConst = Math.Max(1,base.Width/200);
				pBlack = new Pen(Color.Black, 1f*rConst);
				brsBG = new SolidBrush( BackColor );
				bmpDn = new Bitmap(new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.downTruck.png")));
				bmpUp = new Bitmap(new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.upTruck.png")));
				bmpUn = new Bitmap(new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.bluetooth.png")));
				bmpDn_sel = new Bitmap(new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.downTruck_sel.png")));
				bmpUp_sel = new Bitmap(new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.upTruck_sel.png")));
				bmpUn_sel = new Bitmap(new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.bluetooth_sel.png")));
				VScrollBar.Left = VScrollBar.Right-(VScrollBar.Width)*rConst;
				VScrollBar.Width = VScrollBar.Width*rConst;
			}//if (bmpDn==null)
			
			//recalculate scroll bar parameters if new item(s) has(ve) been added:
			if (VScrollBar.Maximum<Items.Count+1) {	//may happend by the background thread adds new device
				VScrollBar.SmallChange = 1;
				// One scroll step moves one row, and a page moves listHeight rows.
				VScrollBar.LargeChange = listHeight;
				VScrollBar.Maximum = Items.Count+1;
			}	
			
			// The whole buffer is filled here, which is why OnPaintBackground can do nothing
			// without leaving old pixels.
			gOffScreen.FillRectangle( brsBG, 0, 0, Width, Height );

			int	y = 0;
			for (int i=VScrollBar.Value; i<System.Math.Min(VScrollBar.Value+drawCount, Items.Count) ; i++) {
				if (i==SelectedIndex) {
					// The highlight stops rConst*8 pixels short of the right edge, leaving room
					// for the scroll bar.
					gOffScreen.FillRectangle(brsHi, rConst, y+rConst, ClientSize.Width-rConst*8, ItemHeight);
					refBrs = brsW;
					// Slot 0 picks the icon: "1online" draws the up truck, "3offline" the down
					// truck, and any other value the bluetooth icon.
					if (((string[])Items[i])[0] == "1online")
						bmpDrawn = bmpUp_sel;
					else if (((string[])Items[i])[0] == "3offline") 
						bmpDrawn = bmpDn_sel;
					else
						bmpDrawn = bmpUn_sel;
				} else {
					refBrs = brsB;
					if(((string[])Items[i])[0] == "1online")
						bmpDrawn = bmpUp;
					else if(((string[])Items[i])[0] == "3offline") 
						bmpDrawn = bmpDn;
					else
						bmpDrawn = bmpUn;
				}

				// A 48x39 region of the icon is scaled by rConst, so with rConst 2 it fills 96x78.
				gOffScreen.DrawImage(
					bmpDrawn,
					new Rectangle(DRAW_OFFSET,y+3*rConst,48*rConst,39*rConst),
					0,
					0,
					48,
					39,
					GraphicsUnit.Pixel,imgAttr);

				gOffScreen.DrawString( ((string[])Items[i])[1], devNamesFont, refBrs, DRAW_OFFSET+50*rConst, y );
				// The address sits 18*rConst lower and further right. It is gray unless the row is
				// selected.
				gOffScreen.DrawString( ((string[])Items[i])[2], devAddrFont, (i==SelectedIndex)?refBrs:brsG, DRAW_OFFSET+62*rConst, y+18*rConst );
			
				y += ItemHeight;
			}
			// At scale 1 the border follows the outer pixels. Otherwise it is inset one pixel, so
			// the wider pen stays inside the control.
			if (rConst==1)
				gOffScreen.DrawRectangle(pBlack,0,0,Width-1, Height-1);
			else
				gOffScreen.DrawRectangle(pBlack,1,1,Width-3, Height-3);
			drawScrollBarIndicator( gOffScreen );
			e.Graphics.DrawImage(OffScreen, 0,0);
		}
		/// <summary>
		/// Left empty so the background is not erased before each paint.
		/// </summary>
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e) {}
		public void doDispose() {
			// The iDisposed guard keeps a second call from disposing the same objects again.
			if (!iDisposed){
				if (bmpUp!=null)
					bmpUp.Dispose();
				bmpUp=null;
				if (bmpDn!=null)
					bmpDn.Dispose();
				bmpDn=null;
				if (bmpUn!=null)
					bmpUn.Dispose();
				bmpUn=null;
				if (bmpUp_sel!=null)
					bmpUp_sel.Dispose();
				bmpUp_sel=null;
				if (bmpDn_sel!=null)
					bmpDn_sel.Dispose();
				bmpDn_sel=null;
				if (bmpUn_sel!=null)
					bmpUn_sel.Dispose();
				bmpUn_sel=null;
				items.Clear();
				if (bmpDrawn!=null)
					bmpDrawn.Dispose();
				bmpDrawn=null;
				if (offScreen!=null)
					offScreen.Dispose();
				offScreen=null;
				if (gOffScreen!=null)
					gOScreen.Dispose();
				gOScreen=null;
				base.doDispose();
			}
		}
	}
}
