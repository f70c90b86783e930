using System;
using System.Windows.Forms;
using System.Drawing;

using System.Reflection;

namespace BelmeLor.Controls
{
    /// <summary>
    /// Panel drawn entirely from embedded PNGs. The _up, _dn and _dis images are chosen by press
    /// and enabled state. Text split on 'æ' is drawn over the image through an off-screen bitmap.
    /// </summary>
    public class PPCToolTipButton : System.Windows.Forms.Panel
    {
        private Bitmap BackBuffer;
        private Graphics bGFX;
        /// <summary>
        /// Button rendering control for correlation
        /// 
        /// For correlation calculator it should be enough to leave a reference to the CorrelationCalculator.dll but the following routine
        /// is for creating a control from this .cs directly.
        /// 
        /// call setTSPPCAssemblyReference with the assembly for where the calling images are stored
        /// </summary>
        private static Assembly assembly;

        private Font btnFont;

        private string[] textLines;
        private int[] textLeftPositions;
        private int[] textTopPositions;
        private int textHeight;
        private bool textLineCalcsDone;

        private Color offWhite = Color.FromArgb(230, 230, 230);
        private Color foreColor = Color.Black;
        private Bitmap bmpDn;
        private Bitmap bmpUp;
        private Bitmap bmpDis;
        private bool isDown = false;
        private bool doneImageLoad;
        private string strImgDn;
        /// <summary>
        /// Down button image name
        /// Don't pass a path to the image, it is built in to controls, just the base image name
        /// </summary>
        public string StrImgDn
        {
            get { return this.strImgDn; }
            set
            {
                this.strImgDn = value;
                // Without an assembly only the name is kept; the first paint loads the image.
                if (assembly != null)
                    bmpDn = new Bitmap(assembly.GetManifestResourceStream(strPath + strImgDn + "_dn.png"));
            }
        }
        private string strImgUp;
        /// <summary>
        /// Up button image name
        /// Don't pass a path to the image, it is built in to controls, just the base image name
        /// </summary>
        public string StrImgUp
        {
            get { return this.strImgUp; }
            set
            {
                this.strImgUp = value;
                if (assembly != null)
                    bmpUp = new Bitmap(assembly.GetManifestResourceStream(strPath + strImgUp + "_up.png"));
            }
        }

        private string strImgDisabled;
        /// <summary>
        /// Disabled Command Button image name to do appropriate image drawing for enabled and disabled
        /// </summary>
        public string StrImgDisabled
        {
            get { return this.strImgDisabled; }
            set
            {
                this.strImgDisabled = value;
                if (assembly != null)
                    bmpDis = new Bitmap(assembly.GetManifestResourceStream(strPath + strImgDisabled + "_dis.png"));
            }
        }

        /// <summary>
        /// The text font colour the button should display
        /// </summary>
        public Color TextColor
        {
            get { return this.foreColor; }
            set { this.foreColor = value; }
        }
        public string noteCaption;
        /// <summary>
        /// Feature for putting up a messagebox on button depress
        /// </summary>
        public string NoteCaption
        {
            get { return this.noteCaption; }
            set { this.noteCaption = value; }
        }
        public string noteText;
        /// <summary>
        /// Some text to go in the message box if one is displayed on button depress
        /// </summary>
        public string NoteText
        {
            get { return this.noteText; }
            set { this.noteText = value; }
        }
        private bool isLeftAlign = false;
        /// <summary>
        /// If the button should draw specified text left aligned
        /// </summary>
        public bool IsLeftAlign
        {
            get { return this.isLeftAlign; }
            set { this.isLeftAlign = value; }
        }
        private int btnTextSize = 9;
        /// <summary>
        /// Text height for the button text to draw with
        /// </summary>
        public int BtnTextSize
        {
            get { return this.btnTextSize; }
            set
            {
                this.btnTextSize = value;
                this.btnFont = new Font(FontFamily.GenericSansSerif, btnTextSize,
                               FontStyle.Bold);
            }
        }
        private string btnText;
        /// <summary>
        /// The string of text the button should display
        /// </summary>
        public string BtnText
        {
            get { return this.btnText; }
            set
            {
                //convert double && to single &
                this.btnText = value.Replace("&&", "&");
                // On the first set no positions exist yet, so only the split below is needed.
                // Later sets clear the cached positions and repaint.
                if (textLines != null)
                {
                    textLines = this.btnText.Split('æ');
                    textLineCalcsDone = false;
                    this.Invalidate();
                }
                textLines = this.btnText.Split('æ');
            }
        }


        public PPCToolTipButton()
        {
            InitializeComponent();

            btnTextSize = 9;
            this.btnFont = new Font(FontFamily.GenericSansSerif, btnTextSize,
               FontStyle.Bold);
        }

        /// <summary>
        /// Not necessarily needed for correlation, hooks to set a path to an external collection of images path references are edited to change
        /// </summary>
        /// <param name="assembly"></param>
        public static void setTSPPCAssemblyReference(Assembly assembly)
        {
            PPCToolTipButton.assembly = assembly;
            // The resource prefix is chosen from the assembly's display name, compared in lower
            // case.
            if (assembly.ToString().ToLower().Contains("belmelor"))
            {
                strPath = "ElroFen.btnBGImgs.";
            }
            else
            {
                strPath = "correlationCalculator.images.";
            }
        }
        /// <summary>
        /// Prefix put before every resource name. It is shared by all buttons and stays empty until
        /// setTSPPCAssemblyReference runs.
        /// </summary>
        private static string strPath = "";

        /// <summary>
        /// Centres the block of lines on Height/2. Example with Height 40, line height 12 and three
        /// lines: base 20 - 6 = 14, so the tops are 1, 14 and 27 and the middle line spans 14-26.
        /// With two lines the tops are 7 and 20, straddling the centre.
        /// </summary>
        private void calcLinePositions(PaintEventArgs pe)
        {

            if (textLines == null)
            {
                textLines = new string[0];
            }
            textLeftPositions = new int[textLines.Length];
            textTopPositions = new int[textLines.Length];

            // Height of one line. The whole string is measured here, and 'æ' does not break a
            // line.
            textHeight = pe.Graphics.MeasureString(BtnText ?? "", btnFont).ToSize().Height;

            for (int i = 0; i < textLines.Length; ++i)
            {
                Size len = pe.Graphics.MeasureString(textLines[i], btnFont).ToSize();
                if (isLeftAlign)
                {
                    textLeftPositions[i] = 5;
                }
                else
                {
                    // Centred on the measured width; left alignment uses a fixed 5-pixel inset
                    // instead.
                    textLeftPositions[i] = base.Width / 2 - len.Width / 2;
                }
                textTopPositions[i] = base.Height / 2;
                textTopPositions[i] -= (textLines.Length % 2) * textHeight / 2;

                textTopPositions[i] -= (textLines.Length / 2 - i) * (textHeight + 1);
            }

            textLineCalcsDone = true;
        }

        public bool iDisposed = false;
        protected override void OnPaint(PaintEventArgs pe)
        {
            // After doDispose the bitmaps are gone, so painting stops here.
            if (iDisposed) { return; }

            // Images are loaded once, on the first paint, from the stored names. This relies on
            // the static assembly already being set.
            if (!doneImageLoad)
            {
                if (strImgUp != null) bmpUp = new Bitmap(assembly.GetManifestResourceStream(strPath + strImgUp + "_up.png"));
                if (strImgDn != null) bmpDn = new Bitmap(new Bitmap(assembly.GetManifestResourceStream(strPath + strImgDn + "_dn.png")));
                if (strImgDisabled != null) bmpDis = new Bitmap(assembly.GetManifestResourceStream(strPath + strImgDisabled + "_dis.png"));
                doneImageLoad = true;
            }

            // Sized once from the client area at the first paint. Drawing goes here first and
            // reaches the screen in a single DrawImage, so a half-drawn button is never shown.
            if (BackBuffer == null)
            {
                BackBuffer = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
                bGFX = Graphics.FromImage(BackBuffer); // we create our graphics object from the backbuffer object
            }

            // Positions are cached. Only a BtnText change after the first set clears the flag.
            if (!textLineCalcsDone)
            {
                calcLinePositions(pe);
            }


            int bitmapWidth = this.ClientRectangle.Width;
            int bitmapHeight = this.ClientRectangle.Height;


            // The disabled look needs a non-empty disabled image name. Without one, a disabled
            // button draws the up or down image.
            if (strImgDisabled != null && strImgDisabled != "" && this.Enabled == false)
            {
                bGFX.DrawImage(bmpDis,
                    (new Rectangle(0, 0, bitmapWidth, bitmapHeight)),
                    (new Rectangle(0, 0, bmpDis.Width, bmpDis.Height)),
                    GraphicsUnit.Pixel);
                // Each text box runs from the line's left position to 2 pixels short of the right
                // edge, one line high.
                for (int i = 0; i < textLines.Length; ++i)
                {
                    bGFX.DrawString(textLines[i],
                        btnFont,
                        new SolidBrush(offWhite),
                        new RectangleF(textLeftPositions[i], textTopPositions[i], (this.Right - 2 - this.Left - textLeftPositions[i]), textHeight)
                        );
                }
            }
            else
            {
                // With no image for the current state, nothing is drawn into the buffer. The
                // buffer still holds the previous frame.
                if (!isDown && strImgUp != null)
                {
                    bGFX.DrawImage(bmpUp,
                        (new Rectangle(0, 0, bitmapWidth, bitmapHeight)),
                        (new Rectangle(0, 0, bmpUp.Width, bmpUp.Height)),
                        GraphicsUnit.Pixel);

                    for (int i = 0; i < textLines.Length; ++i)
                    {
                        bGFX.DrawString(textLines[i],
                            btnFont,
                            new SolidBrush(Color.White),
                        new RectangleF(textLeftPositions[i], textTopPositions[i], (this.Right - 2 - this.Left - textLeftPositions[i]), textHeight));
                    }
                }
                else if (isDown && strImgDn != null)
                {
                    bGFX.DrawImage(bmpDn,
                        (new Rectangle(0, 0, bitmapWidth, bitmapHeight)),
                        (new Rectangle(0, 0, bmpDn.Width, bmpDn.Height)),
                        GraphicsUnit.Pixel);

                    for (int i = 0; i < textLines.Length; ++i)
                    {
                        bGFX.DrawString(textLines[i],
                            btnFont,
                            new SolidBrush(Color.White),
                            new RectangleF(textLeftPositions[i], textTopPositions[i], (this.Right - 2 - this.Left - textLeftPositions[i]), textHeight));
                    }
                }
            }

            pe.Graphics.DrawImage(BackBuffer, 0, 0);

            base.OnPaint(pe);
        }



        protected override void OnClick(EventArgs e)
        {
            Invalidate();
            Update();
            base.OnClick(e);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            isDown = true;
            // Update paints at once, so the pressed image shows before mouse-down handlers run.
            Invalidate();
            Update();
            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Clearing the flag before the repaint brings the up image back before mouse-up and
            // click handlers run.
            isDown = false;
            Invalidate();
            Update();
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // The enabled state decides whether the disabled image is used.
            Invalidate();
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Should be called when this control is no longer useful
        /// </summary>
        public void doDispose() {
            // Runs only once. It frees the bitmaps and the back buffer, then sets iDisposed so
            // OnPaint draws nothing afterwards.
            if (!this.iDisposed)
            {
                this.iDisposed = true;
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
                if (BackBuffer != null)
                {
                    BackBuffer.Dispose();
                    bGFX.Dispose();
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Frees only the designer container. The bitmaps and back buffer are released by
            // doDispose.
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
		private void InitializeComponent() {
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
        private System.ComponentModel.IContainer components = null;
        private Label label1;
    }
}
