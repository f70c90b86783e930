using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using Graphics = System.Drawing.Graphics;

namespace ElroFen.Controls
{
    public class ButtonWImgBg : Panel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private Label label1;

        private bool isDown = false;
        /// <summary>
        /// Public and read by OnPaint as 0, 1 or 2, where 1 is the base state.
        /// </summary>
        public int toggleState = 1;
        private int toggleStates = 0;
        private bool isToggleButton = false;
        private bool isMultiToggle = false;
        /// <summary>
        /// Starts true, so a toggle button first shows its pressed image.
        /// </summary>
        bool toggled = true;

        ///
        /// <summary>
        /// Dispose of the resources used by the control.
        /// Dispose of the resources used by the control.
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

        ///
        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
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

        ///
        /// <summary>
        /// IsToggleButton is accessor and mutator for toggle button state
        /// IsToggleButton is accessor and mutator for toggle button state
        /// </summary>
        public bool IsToggleButton
        {
            get { return this.isToggleButton; }
            set { this.isToggleButton = value; }
        }

        ///
        /// <summary>
        /// IsMultiToggle is accessor and mutator for multi-toggle button state
        /// IsMultiToggle is accessor and mutator for multi-toggle button state
        /// </summary>
        public bool IsMultiToggle

        {
            get { return this.isMultiToggle; }
            set { this.isMultiToggle = value; }
        }

        ///
        /// <summary>
        /// Toggled is accessor and mutator for toggled state
        /// Toggled is accessor and mutator for toggled state
        /// </summary>
        public bool Toggled
        {
            get { return this.toggled; }
            set
            {
                this.toggled = value;

                // Clearing Toggled returns a two-state toggle button to state 1, while a
                // multi-toggle button keeps its state.
                if (!toggled && !IsMultiToggle)
                {
                    toggleState = 1;
                }
            }
        }

        ///
        /// <summary>
        /// StrImgDn is accessor and mutator for name of the BMP image to display in the "down" or "pressed" state.
        /// StrImgDn is accessor and mutator for name of the BMP image to display in the "down" or "pressed" state.
        /// </summary>
        public String StrImgDn
        {
            get { return this.strImgDn; }
            set
            {
                // ".bmp" names are mapped to ".png" so either extension finds the same resource. A
                // null value throws here.
                this.strImgDn = value.Replace(".bmp", ".png");
                doneImageLoad = false;
            }
        }

        ///
        /// <summary>
        /// StrImgUp is accessor and mutator for name of the BMP image to display in the "up" or "normal" state.
        /// StrImgUp is accessor and mutator for name of the BMP image to display in the "up" or "normal" state.
        /// </summary>
        public String StrImgUp
        {
            get { return this.strImgUp; }
            set
            {
                // Same ".bmp" to ".png" mapping as StrImgDn.
                this.strImgUp = value.Replace(".bmp", ".png");
                doneImageLoad = false;
            }
        }

        ///
        /// <summary>
        /// StrImgDisabled is accessor and mutator for name of the BMP image to display in the "disabled" state.
        /// StrImgDisabled is accessor and mutator for name of the BMP image to display in the "disabled" state.
        /// </summary>
        public String StrImgDisabled
        {
            get { return this.strImgDisabled; }
            set
            {
                // Same ".bmp" to ".png" mapping as StrImgDn.
                this.strImgDisabled = value.Replace(".bmp", ".png");
                doneImageLoad = false;
            }
        }

        ///
        /// <summary>
        /// StrImg1Dn is accessor and mutator for name of the BMP image for state 1 pressed overlay image.
        /// StrImg1Dn is accessor and mutator for name of the BMP image for state 1 pressed overlay image.
        /// </summary>
        public String StrImg1Dn
        {
            get { return this.strImg1Dn; }
            set
            {
                // Together with StrImg2Dn, a non-empty name here enables the click cycle.
                this.strImg1Dn = value.Replace(".bmp", ".png");
                doneImageLoad = false;
            }
        }

        ///
        /// <summary>
        /// StrImg1Up is accessor and mutator for name of the BMP image for state 1 normal overlay image.
        /// StrImg1Up is accessor and mutator for name of the BMP image for state 1 normal overlay image.
        /// </summary>
        public String StrImg1Up
        {

            get { return this.strImg1Up; }
            set
            {
                this.strImg1Up = value.Replace(".bmp", ".png");
                doneImageLoad = false;
            }
        }

        ///
        /// <summary>
        /// StrImg1Disabled is accessor and mutator for name of the BMP image for state 1 disabled overlay image.
        /// StrImg1Disabled is accessor and mutator for name of the BMP image for state 1 disabled overlay image.
        /// </summary>
        public String StrImg1Disabled
        {

            get { return this.strImg1Disabled; }
            set
            {
                this.strImg1Disabled = value.Replace(".bmp", ".png");
                doneImageLoad = false;
            }
        }

        ///
        /// <summary>
        /// StrImg2Dn is accessor and mutator for name of the BMP image for state 2 pressed overlay image.
        /// StrImg2Dn is accessor and mutator for name of the BMP image for state 2 pressed overlay image.
        /// </summary>
        public String StrImg2Dn
        {

            get { return this.strImg2Dn; }
            set
            {
                // Together with StrImg1Dn, a non-empty name here enables the click cycle.
                this.strImg2Dn = value.Replace(".bmp", ".png");
                doneImageLoad = false;
            }

        }

        ///
        /// <summary>
        /// StrImg2Up is accessor and mutator for name of the BMP image for state 2 normal overlay image.
        /// StrImg2Up is accessor and mutator for name of the BMP image for state 2 normal overlay image.
        /// </summary>
        public String StrImg2Up
        {

            get { return this.strImg2Up; }
            set
            {
                this.strImg2Up = value.Replace(".bmp", ".png");
                doneImageLoad = false;
            }

        }

        ///
        /// <summary>
        /// StrImg2Disabled is accessor and mutator for name of the BMP image for state 2 disabled overlay image.
        /// StrImg2Disabled is accessor and mutator for name of the BMP image for state 2 disabled overlay image.
        /// </summary>
        public String StrImg2Disabled
        {

            get { return this.strImg2Disabled; }
            set
            {
                this.strImg2Disabled = value.Replace(".bmp", ".png");
                doneImageLoad = false;
            }
        }

        ///
        /// <summary>
        /// NoteCaption is accessor and mutator for tool tip caption.
        /// NoteCaption is accessor and mutator for tool tip caption.
        /// </summary>
        public String NoteCaption
        {
            get
            {
                // Null is reported as "", so callers always get a string.
                if (this.noteCaption != null)
                {
                    return this.noteCaption;
                }
                return "";
            }
            set
            {
                this.noteCaption = value;
            }
        }

        ///
        /// <summary>
        /// NoteText is accessor and mutator for tool tip text.
        /// NoteText is accessor and mutator for tool tip text.
        /// </summary>
        public String NoteText
        {
            get
            {
                // Null is reported as "", so callers always get a string.
                if (this.noteText != null)
                {
                    return this.noteText;
                }
                return "";
            }
            set
            {
                this.noteText = value;
            }
        }

        ///
        /// <summary>
        /// ButtonWImgBg is a constructor for the ButtonWImgBg class
        /// ButtonWImgBg is a constructor for the ButtonWImgBg class
        /// </summary>
        public ButtonWImgBg()
        {
            // With three states, the cycle in OnClick wraps after state 0.
            toggleStates = 3;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        ///
        /// <summary>
        /// OnEnabledChanged is an internal helper to handle the event when the enabled state of the button changes.
        /// OnEnabledChanged is an internal helper to handle the event when the enabled state of the button changes.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            this.Invalidate();
            base.OnEnabledChanged(e);
        }

        ///
        /// <summary>
        /// OnPaintBackground is an internal helper to handle the event when the background of the button is painted.
        /// OnPaintBackground is an internal helper to handle the event when the background of the button is painted.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //Since we are drawing our own background in the OnPaint(), we don't want to
            //	override this method and do nothing.  If it is not overriden, the background
            //	will be painted twice.
        }

        ///
        /// <summary>
        /// OnPaint is an internal helper to handle the event when the button is painted.
        /// OnPaint is an internal helper to handle the event when the button is painted.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {

            // doDispose nulls the bitmaps, so from then on painting stops here instead of drawing
            // released images.
            if (iDisposed)
            {
                return;
            }
            // Resources come from the assembly holding this class, named strPath plus the stored
            // name, which already carries its extension.
            Assembly assembly = Assembly.GetExecutingAssembly();

            if (doneImageLoad == false)
            {
                // Each image is read only when its name is non-empty.
                if (strImgUp != null && strImgUp != "")
                {
                    bmpUp = new Bitmap(assembly.GetManifestResourceStream(strPath + strImgUp));
                }

                if (strImgDn != null && strImgDn != "")
                {
                    bmpDn = new Bitmap(new Bitmap(assembly.GetManifestResourceStream(strPath + strImgDn)));
                }

                if (strImgDisabled != null && strImgDisabled != "")
                {
                    bmpDis = new Bitmap(assembly.GetManifestResourceStream(strPath + strImgDisabled));
                }

                if (strImg1Up != null && strImg1Up != "")
                {
                    bmp1Up = new Bitmap(assembly.GetManifestResourceStream(strPath + strImg1Up));
                }

                if (strImg1Dn != null && strImg1Dn != "")
                {
                    bmp1Dn = new Bitmap(new Bitmap(assembly.GetManifestResourceStream(strPath + strImg1Dn)));
                }

                if (strImg1Disabled != null && strImg1Disabled != "")
                {
                    bmp1Dis = new Bitmap(assembly.GetManifestResourceStream(strPath + strImg1Disabled));
                }

                if (strImg2Up != null && strImg2Up != "")
                {
                    bmp2Up = new Bitmap(assembly.GetManifestResourceStream(strPath + strImg2Up));
                }

                if (strImg2Dn != null && strImg2Dn != "")
                {
                    bmp2Dn = new Bitmap(new Bitmap(assembly.GetManifestResourceStream(strPath + strImg2Dn)));
                }

                if (strImg2Disabled != null && strImg2Disabled != "")
                {
                    bmp2Dis = new Bitmap(assembly.GetManifestResourceStream(strPath + strImg2Disabled));
                }
                doneImageLoad = true;
            }
            // The replacement image needs only a non-null name.
            if (strImgReplaceWith != null && bmpReplace == null)
            {
                bmpReplace = new Bitmap(assembly.GetManifestResourceStream(strPath + strImgReplaceWith));
            }

            // A button without a disabled image keeps its normal look, as PPCToolTipButton does.
            if (Enabled || bmpDis == null)
            {
                // A replacement image, once set, is drawn in place of every enabled look. The
                // disabled look ignores it.
                if (imgReplaced)
                {
                    pe.Graphics.DrawImage(bmpReplace, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, bmpReplace.Width, bmpReplace.Height), GraphicsUnit.Pixel);
                    return;
                }

                if (!isToggleButton)
                {
                    // Not a toggle button

                    if (isDown)
                    {
                        pe.Graphics.DrawImage(bmpDn, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, bmpDn.Width, bmpDn.Height), GraphicsUnit.Pixel);
                        return;
                    }
                    else
                    {
                        pe.Graphics.DrawImage(bmpUp, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, bmpUp.Width, bmpUp.Height), GraphicsUnit.Pixel);
                        return;
                    }
                }
                else
                {
                    // Toggle button
                    if (!toggled)
                    {
                        // An untoggled button shows the up image of the current state.
                        if (this.toggleState == 1)
                        {
                            pe.Graphics.DrawImage(bmpUp, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, bmpUp.Width, bmpUp.Height), GraphicsUnit.Pixel);
                        }
                        if (this.toggleState == 2)
                        {
                            pe.Graphics.DrawImage(bmp1Up, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, bmp1Up.Width, bmp1Up.Height), GraphicsUnit.Pixel);
                        }
                        if (this.toggleState == 0)
                        {
                            pe.Graphics.DrawImage(bmp2Up, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, bmp2Up.Width, bmp2Up.Height), GraphicsUnit.Pixel);
                            return;
                        }
                    }
                    else
                    {
                        // A toggled button shows the pressed image of the current state. isDown is
                        // not consulted for toggle buttons.
                        if (this.toggleState == 1)
                        {
                            pe.Graphics.DrawImage(bmpDn, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, bmpDn.Width, bmpDn.Height), GraphicsUnit.Pixel);
                        }
                        if (this.toggleState == 2)
                        {
                            pe.Graphics.DrawImage(bmp1Dn, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, bmp1Dn.Width, bmp1Dn.Height), GraphicsUnit.Pixel);
                        }
                        if (this.toggleState == 0)
                        {
                            pe.Graphics.DrawImage(bmp2Dn, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, bmp2Dn.Width, bmp2Dn.Height), GraphicsUnit.Pixel);
                            return;
                        }
                    }
                }
            }
            else
            {
                // Button is disabled
                if (this.toggleState == 1)
                {
                    // The disabled image is picked by toggleState even for plain buttons, which
                    // stay in state 1.
                    pe.Graphics.DrawImage(bmpDis, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, bmpDis.Width, bmpDis.Height), GraphicsUnit.Pixel);
                    return;
                }
                else if (this.toggleState == 2)
                {
                    pe.Graphics.DrawImage(bmp1Dis, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, bmp1Dis.Width, bmp1Dis.Height), GraphicsUnit.Pixel);
                    return;
                }
                else if (this.toggleState == 0)
                {
                    pe.Graphics.DrawImage(bmp2Dis, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, bmp2Dis.Width, bmp2Dis.Height), GraphicsUnit.Pixel);
                    return;
                }
            }
        }

        ///
        /// <summary>
        /// OnClick is an internal helper to handle the event when the button is clicked.
        /// OnClick is an internal helper to handle the event when the button is clicked.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (isToggleButton)
            {
                // Cycling happens only once both alternate pressed-image names have been set. With
                // their defaults of "", the button keeps its current state.
                if ((StrImg1Dn != "") && (StrImg2Dn != ""))
                {
                    // Cycles 1 → 2 → 0 → 1 with three states. State 1 uses the base images, state
                    // 2 the "1" images and state 0 the "2" images.
                    this.toggleState = (this.toggleState + 1) % this.toggleStates;
                }
            }
            base.OnClick(e);
        }

        ///
        /// <summary>
        /// OnMouseDown is an internal helper to handle the event when the mouse is pressed down on the button.
        /// OnMouseDown is an internal helper to handle the event when the mouse is pressed down on the button.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Invalidate alone only queues the repaint, so the pressed image appears on the next
            // paint.
            isDown = true;
            this.Invalidate();
            base.OnMouseDown(e);
        }

        ///
        /// <summary>
        /// OnMouseUp is an internal helper to handle the event when the mouse is released on the button.
        /// OnMouseUp is an internal helper to handle the event when the mouse is released on the button.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Likewise, the up image appears on the next queued paint.
            isDown = false;
            this.Invalidate();
            base.OnMouseUp(e);
        }

        ///
        /// <summary>
        /// replaceImg is an internal helper to replace the current image with a new image.
        /// replaceImg is an internal helper to replace the current image with a new image.
        /// </summary>
        public void replaceImg(String strNewImg)
        {
            imgReplaced = true;
            // Stored with the same ".bmp" to ".png" mapping and read on a later paint.
            strImgReplaceWith = strNewImg.Replace(".bmp", ".png");
            if (bmpReplace != null)
            {
                bmpReplace.Dispose();
            }
            bmpReplace = null;
            this.Invalidate();
        }

        ///
        /// <summary>
        /// doDispose is an internal helper to dispose of the ButtonWImgBg object.
        /// doDispose is an internal helper to dispose of the ButtonWImgBg object.
        /// </summary>
        public void doDispose()
        {
            // Set first, so any paint arriving during or after the release returns early.
            iDisposed = true;
            if (bmpDn != null)
            {
                bmpDn.Dispose();
            }
            bmpDn = null;

            if (bmpUp != null)
            {
                bmpUp.Dispose();
            }
            bmpUp = null;

            if (bmpDis != null)
            {
                bmpDis.Dispose();
            }
            bmpDis = null;

            if (bmp1Dn != null)
            {
                bmp1Dn.Dispose();
            }
            bmp1Dn = null;

            if (bmp1Up != null)
            {
                bmp1Up.Dispose();
            }
            bmp1Up = null;

            if (bmp1Dis != null)
            {
                bmp1Dis.Dispose();
            }
            bmp1Dis = null;

            if (bmp2Dn != null)
            {
                bmp2Dn.Dispose();
            }
            bmp2Dn = null;

            if (bmp2Up != null)
            {
                bmp2Up.Dispose();
            }
            bmp2Up = null;

            if (bmp2Dis != null)
            {
                bmp2Dis.Dispose();
            }
            bmp2Dis = null;

            if (bmpReplace != null)
            {
                bmpReplace.Dispose();
            }
            bmpReplace = null;
        }

        /// <summary>
        /// A fixed prefix for this application's embedded images, independent of any static
        /// assembly reference.
        /// </summary>
        private String strPath = "correlationCalculator.images.";
        /// <summary>
        /// The alternate pressed names default to "", which keeps the click cycle off until both
        /// are set.
        /// </summary>
        private String strImg1Dn = "";
        private String strImg1Disabled = "";
        private String strImg2Dn = "";
        private String strImgDn;
        private String strImgUp;
        private String strImgDisabled;
        private String strImg1Up;
        private String strImg2Up;
        private String strImg2Disabled;

        public String noteCaption;
        public String noteText;

        // Bitmaps for all possible images that can be used;
        private Bitmap bmpDn, bmpUp, bmpDis;
        private Bitmap bmp1Dn, bmp1Up, bmp1Dis, bmp2Dn, bmp2Up, bmp2Dis;
        private Bitmap bmpReplace;

        // Object replace image flag
        public bool imgReplaced = false;
        private String strImgReplaceWith;

        private bool doneImageLoad = false;

        // Flag to determine if this object has been disposed
        public bool iDisposed = false;
    }
}
