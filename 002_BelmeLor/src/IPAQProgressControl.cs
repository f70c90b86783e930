/*
 * A panel that shows overall progress as a percentage next to an animated image. It implements
 * IProgressControl by counting inserted and finished items rather than listing them. Each paint
 * advances the animation frame, so calls to UpdateItem, which only refresh, drive the animation.
 * PretendBusy switches to animation-only mode, in which finishing items neither advances the count
 * nor raises onProgress. doDispose releases both image lists and then the control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace BelmeLor
{
    public class IPAQProgressControl : Panel, IProgressControl
    {
        public const int ITEM_HEIGHT = 16;      // Height of each item in the list. 16 pixels to suit SXGA displays.

        private IContainer components;
        private ImageList imgListLG;
        private ImageList imgListSM;
        private bool iDisposed;
        
        // method to perform removal of bitmaps from the image lists
        // before disposing of the control itself.
        public void doDispose()
        { 
            // The flag makes repeated calls do nothing. After the first call both image list
            // fields are null, so the control must not be painted again.
            if( iDisposed == false )
            {
                iDisposed = true;
                
                // remove the bitmaps from the list
            
                imgListLG.Images.Clear();
                imgListLG.Dispose();
                imgListLG = null;
            
                imgListSM.Images.Clear();
                imgListSM.Dispose();
                imgListSM = null;

                this.Dispose();     // now dispose of the parent object          
            }
        }
        Font writeFont;
        SolidBrush brsW = new SolidBrush(Color.White);
        int animImgIdx = 0;
        List<object> Items = new List<object>();
        ProgressUpdate progressHandlers;
        bool animate = false;

        /// <summary>
        /// A value of 1 selects the small image list at fixed coordinates. Any larger value selects
        /// the large list and scales the text and image positions by it.
        /// </summary>
        public int resizeConstant = 1;

        int iItemsTotal;
        int iItemsCompleted;
        bool bgPainted;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(BelmeLor.IPAQProgressControl));
            this.imgListLG = new System.Windows.Forms.ImageList();
            this.imgListSM = new System.Windows.Forms.ImageList();
            this.SuspendLayout();

            this.imgListLG.ImageSize = new global::System.Drawing.Size(76, 64);
            this.imgListLG.Images.Clear();
            this.imgListLG.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imgListLG.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));

            this.imgListLG.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.imgListLG.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.imgListLG.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            this.imgListLG.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
            this.imgListLG.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));

            this.imgListLG.Images.Add(((System.Drawing.Image)(resources.GetObject("resource7"))));
            this.imgListLG.Images.Add(((System.Drawing.Image)(resources.GetObject("resource8"))));

            this.imgListSM.ImageSize = new global::System.Drawing.Size(32, 27);
            this.imgListSM.Images.Clear();
            this.imgListSM.Images.Add(((System.Drawing.Image)(resources.GetObject("resource9"))));
            this.imgListSM.Images.Add(((System.Drawing.Image)(resources.GetObject("resource10"))));

            this.imgListSM.Images.Add(((System.Drawing.Image)(resources.GetObject("resource11"))));
            this.imgListSM.Images.Add(((System.Drawing.Image)(resources.GetObject("resource12"))));
            this.imgListSM.Images.Add(((System.Drawing.Image)(resources.GetObject("resource13"))));
            this.imgListSM.Images.Add(((System.Drawing.Image)(resources.GetObject("resource14"))));
            this.imgListSM.Images.Add(((System.Drawing.Image)(resources.GetObject("resource15"))));

            this.imgListSM.Images.Add(((System.Drawing.Image)(resources.GetObject("resource16"))));
            this.imgListSM.Images.Add(((System.Drawing.Image)(resources.GetObject("resource17"))));

            this.Size = new System.Drawing.Size(120, 84);

            this.ResumeLayout(false);

        }

        public bool Cancelled
        {
            get;
            set;
        }

        public event ProgressUpdate onProgress
        {
            add { progressHandlers += value; }
            remove { progressHandlers -= value; }
        }

        public delegate void ProgressUpdate();

        public IPAQProgressControl() 
            : base()
        {
            writeFont = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Regular);

             InitializeComponent();
        }


        public void PretendBusy()
        {
            animate = true;
            // Nine placeholder items are added only when none exist. While animate is set, the
            // percentage is not drawn and FinishItem no longer counts completions.
            if (iItemsTotal == 0)
            {
                for (int i = 0; i < 9; i++)
                    InsertItem(i.ToString());
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Pen p = new Pen(Color.Black))
            {
                e.Graphics.DrawRectangle(p, Left, Top, Width - 1, Height - 1);
                if (resizeConstant > 1)
                    e.Graphics.DrawRectangle(p, Left+1, Top+1, Width - 3, Height - 3);
            }

            using (SolidBrush sb = new SolidBrush(Color.Black))
            {
                // Clears the percentage area with white before drawing, because the background is
                // painted only once and old text would otherwise remain.
                e.Graphics.FillRectangle(brsW, 110 * resizeConstant, 45 * resizeConstant, 40 * resizeConstant, 20 * resizeConstant);
                if (!animate)
                    e.Graphics.DrawString(Progress.ToString() + "%", writeFont, sb, 110 * resizeConstant, 45 * resizeConstant);

                Pen p = new Pen(Color.Black);

                // Cycles frames 1 to 8 and never shows frame 0: after 8, (8+1)%9 is 0, which
                // Math.Max lifts to 1.
                animImgIdx = Math.Max((animImgIdx + 1) % 9, 1);
                if( resizeConstant == 1)
                    e.Graphics.DrawImage(imgListSM.Images[animImgIdx], 32, 15);
                else
                    e.Graphics.DrawImage(imgListLG.Images[animImgIdx], 24 * resizeConstant, 10 * resizeConstant);
       
                e.Graphics.DrawRectangle(p,
                        ClientRectangle.Left,
                        ClientRectangle.Top,
                        ClientRectangle.Width - 1,
                        ClientRectangle.Height - 1);
            }
        }

        public int Progress
        {
            get
            {
                if (iItemsTotal == 0)
                    return 0;

                // Integer division truncates: 2 of 3 items done gives 66.
                return iItemsCompleted * 100 / iItemsTotal;
            }
        }

        public bool InsertItem(string name)
        {
            // The name is ignored and always true is returned; only the total is counted.
            iItemsTotal++;
            return true;
        }

        public void FinishItem(string itemname, bool success, string result)
        {
            if (!animate)  // don't pretend complete if you are just performing an animation
				iItemsCompleted++;

            // Handlers are called only for real completions, not during animation.
            if (progressHandlers != null && !animate)
            {
                progressHandlers();
            }
        }

        public void UpdateItem(string itemname, int completed)
        {
            Refresh();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Leave Item painting functions to be redrawn by vary of the paint event
            // but do paint the rest of the background once.

            if (!bgPainted)
            {
                // Later background requests do nothing, so only OnPaint's own drawing updates the
                // panel after this.
                bgPainted = true; 
                e.Graphics.FillRectangle(brsW, ClientRectangle);
            }
        }
    }
}
