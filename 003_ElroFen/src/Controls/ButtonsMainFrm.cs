/*
 * Draws a two-button strip, settings on the left and disconnect on the right, from embedded PNG
 * images scaled by an integer factor, with one key colour made transparent. A mouse down on a
 * button marks it pressed so the next paint shows its down image. A mouse up raises settingsClick
 * or disconnectedClick only when the release lands on the button that was pressed. The first paint
 * loads the images, setSettingsLockFileString can swap the settings ones later, and doDispose
 * frees them all and stops further painting.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ElroFen.Controls
{
    public class ButtonsMainFrm : Panel
    {
        private bool HomeDown = false;
        private bool SetDown = false;
        public event EventHandler disconnectedClick;
        public event EventHandler settingsClick;

        /// <summary>
        /// The base background is painted once; later paint requests skip it, so the images are not
        /// erased underneath, until repaintBg clears bgPainted.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (this.bgPainted == false)
                base.OnPaintBackground(e);
            this.bgPainted = true;
            // ignore all paint messages until repaintBg is called.
        }

        /// <summary>
        /// When false, the settings button is drawn with its disabled image and presses on it are
        /// ignored.
        /// </summary>
        public bool setEnabled = true;

        Bitmap bmpSetUp;
        Bitmap bmpSetDn;
        Bitmap bmpSetDs;
        Bitmap bmpHomeUp;
        Bitmap bmpHomeDn;
        Bitmap bmpHomeDs;

        bool bgPainted = false;
        /// <summary>
        /// Integer scale factor for every drawn rectangle and hit test, set at first paint as Width
        /// / 230 with a floor of 1: a 480-pixel panel gives 2, a 200-pixel one gives 1.
        /// </summary>
        int rConst = 1;

        string SettingsLockFileString = "";

        public bool iDisposed;
        private System.Drawing.Imaging.ImageAttributes imgAttr = new System.Drawing.Imaging.ImageAttributes();

        public ButtonsMainFrm()
        {
            InitializeComponent();
            imgAttr.ClearColorKey();
            // Pixels of exactly RGB 255,173,214 in the button images are not drawn when imgAttr is
            // passed to DrawImage.
            imgAttr.SetColorKey(Color.FromArgb(255, 173, 214), Color.FromArgb(255, 173, 214));

        }


        /// <summary>
        /// Lets OnPaintBackground paint once more, then requests a repaint.
        /// </summary>
        public void repaintBg()
        {
            bgPainted = false;
            Invalidate();
        }

        /// <summary>
        /// Picks the resource suffix from the two flags and reloads only the settings up and down
        /// images; lockEnabled true with isLocked false loads "settingsUp_UnLocked.png". The
        /// disabled image keeps the suffix that was in force at first paint. Called before the
        /// first paint, the suffix is simply used when OnPaint loads everything.
        /// </summary>
        public void setSettingsLockFileString(bool lockEnabled, bool isLocked)
        {
            if (!lockEnabled)
            {
                SettingsLockFileString = "";
            }
            else
            {
                if (isLocked)
                {
                    SettingsLockFileString = "_Locked";
                }
                else
                {
                    SettingsLockFileString = "_UnLocked";
                }
            }

            bmpSetUp = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.btnImgBG.settingsUp" + SettingsLockFileString + ".png"));
            bmpSetDn = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.btnImgBG.settingsDn" + SettingsLockFileString + ".png"));
            Invalidate();
        }


        protected override void OnPaint(PaintEventArgs pe)
        {
            // Checked before the null test below, because doDispose nulls bmpHomeDn and a later
            // paint would otherwise reload every image.
            if (this.iDisposed)
                return;

            // bmpHomeDn serves as the not-yet-loaded marker for all six images, and the scale
            // factor is fixed from the width at that same moment.
            if (this.bmpHomeDn == null)
            {
                rConst = Math.Max(1, base.Width / 230);

                bmpSetUp = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.btnImgBG.settingsUp" + SettingsLockFileString + ".png"));
                bmpSetDn = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.btnImgBG.settingsDn" + SettingsLockFileString + ".png"));
                bmpSetDs = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.btnImgBG.settingsDisabled" + SettingsLockFileString + ".png"));

                bmpHomeUp = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.btnImgBG.disconnectUp.png"));
                bmpHomeDn = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.btnImgBG.disconnectDn.png"));
                bmpHomeDs = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.btnImgBG.disconnectDisabled.png"));
            }

            // Exactly one settings image is drawn, copying a 118 by 44 source region to 118·rConst
            // by 44·rConst at the left edge.
            if (SetDown == false && this.setEnabled == true)
            {
                pe.Graphics.DrawImage(bmpSetUp, new Rectangle(0,0,118 * rConst,44 * rConst), 0, 0, 118, 44, GraphicsUnit.Pixel, imgAttr);
            }
            if (SetDown == true && this.setEnabled == true)
            {
                pe.Graphics.DrawImage(bmpSetDn, new Rectangle(0,0,118 * rConst, 44 * rConst), 0, 0, 118, 44, GraphicsUnit.Pixel, imgAttr);
            }
            if (this.setEnabled == false)
            {
                pe.Graphics.DrawImage(bmpSetDs, new Rectangle(0,0,118 * rConst, 44 * rConst), 0, 0, 118, 44, GraphicsUnit.Pixel, imgAttr);
            }

            if (HomeDown == false)
            {
                // The disconnect image starts where the settings one ends, at x = 118·rConst; at
                // rConst 2 it spans x 236 to 480.
                pe.Graphics.DrawImage(bmpHomeUp, new Rectangle(118 * rConst, 0, 122 * rConst, 44 * rConst), 0, 0, 122, 44, GraphicsUnit.Pixel, imgAttr);
            }
            if (HomeDown == true)
            {
                pe.Graphics.DrawImage(bmpHomeDn, new Rectangle(118 * rConst, 0, 122 * rConst, 44 * rConst), 0, 0, 122, 44, GraphicsUnit.Pixel, imgAttr);
            }
    
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Bounds are strict, so x = 119·rConst belongs to neither button. The base handler
            // runs only on a hit, so presses elsewhere raise no MouseDown event.
            if (setEnabled && e.X > 3 * rConst && e.X < 119 * rConst && e.Y > 4 && e.Y < 42 * rConst)
            {
                this.SetDown = true;
                this.Invalidate();
                base.OnMouseDown(e);      
            }
            else if (e.X > 119 * rConst && e.X < 238 * rConst && e.Y > 4 * rConst && e.Y < 42 * rConst)      
            {
                this.HomeDown = true;
                this.Invalidate();
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Releasing outside the pressed button's area cancels the click.
            if (this.SetDown == true && setEnabled && e.X > 3 * rConst && e.X < 119 * rConst && e.Y > 4 && e.Y < 42 * rConst)    
            {
                this.settingsClick(this, new EventArgs());
            }
            else if (this.HomeDown == true && e.X > 119 * rConst && e.X < 238 * rConst && e.Y > 4 * rConst && e.Y < 42 * rConst)    
            {
                this.disconnectedClick(this, new EventArgs());
            }
            // Both flags are cleared on every release, wherever it lands, so the next paint shows
            // both buttons up.
            SetDown = false;
            HomeDown = false;
            this.Invalidate();
            base.OnMouseUp(e);
        }

        public void doDispose()
        {

            // Set first so any paint that follows returns at once; each loaded bitmap is then
            // disposed and nulled.
            this.iDisposed = true;
            if (this.bmpSetUp != null)
            {
                this.bmpSetUp.Dispose();
            }
            this.bmpSetUp = null;
            if (this.bmpSetDn != null)
            {
                this.bmpSetDn.Dispose();
            }
            this.bmpSetDn = null;
            if (this.bmpSetDs != null)
            {
                this.bmpSetDs.Dispose();
            }
            this.bmpSetDs = null;

            if (this.bmpHomeUp != null)
            {
                this.bmpHomeUp.Dispose();
            }
            this.bmpHomeUp = null;
            if (this.bmpHomeDn != null)
            {
                this.bmpHomeDn.Dispose();
            }
            this.bmpHomeDn = null;
            if (this.bmpHomeDs != null)
            {
                this.bmpHomeDs.Dispose();
            }
            this.bmpHomeDs = null;
        }

#region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.Text = "label1";
            this.ResumeLayout(false);

        }
        #endregion

#endregion

        private System.Windows.Forms.Label label1;
    }
}
