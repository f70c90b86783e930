using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using FontFamily = System.Drawing.FontFamily;
using FontStyle = System.Drawing.FontStyle;
using Graphics = System.Drawing.Graphics;

namespace BelmeLor.Controls
{

    ///
    /// <summary>
    /// PPCToolTipButton is a BelmeLor PPC custom control that is used to display a button that can be pressed and has a tool tip message.
    /// PPCToolTipButton is a BelmeLor PPC custom control that is used to display a button that can be pressed and has a tool tip message.
    /// </summary>
    public class PPCToolTipButton : Panel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private Label label1;

        // Back buffer for double buffering
        private Bitmap BackBuffer;
        private Graphics bGFX;

        private static Assembly assembly;
        private Font btnFont;
        private string[] textLines;
        private int[] textLeftPositions, textTopPositions;
        private int textHeight;
        private bool textLineCalcsDone;

        // The 3 bitmaps that make up the button, used because of the transparent background edges.
        private Bitmap bmpDn, bmpUp, bmpDis;
        private bool isDown = false;

        private static String strPath = "";
        private String strImgDn;  //fully qualified address of image pressed-state overlay image
        private String strImgUp;  //fully qualified address of image unpressed-state overlay image
        private String strImgDisabled;  //fully qualified address of image disabled-state overlay image
        public String noteCaption; //used to give tool tip caption
        public String noteText;  //used to give tool tip text

        private bool isLeftAlign = false;

        private Color offWhite = Color.FromArgb(230, 230, 230);
        private Color foreColor = Color.Black;
        private int btnTextSize = 0; //default text size
        private String btnText;
        private bool doneImageLoad = false;

        ///
        /// <summary>
        /// strImgDn is accessor and mutator for name of the PNG image to display in the "down" or "pressed" state.
        /// strImgDn is accessor and mutator for name of the PNG image to display in the "down" or "pressed" state.
        /// </summary>
        public String StrImgDn
        {
            get { return strImgDn; }
            set
            {
                strImgDn = value;
                // The resource name is prefix + name + "_dn.png", e.g.
                // "correlationCalculator.images." + "ok" + "_dn.png". With no assembly set, the
                // name is only stored and the image waits for the first paint.
                if (assembly != null)
                    bmpDn = new Bitmap(new Bitmap(assembly.GetManifestResourceStream(strPath + strImgDn + "_dn.png")));
            }
        }

        ///
        /// <summary>
        /// strImgUp is accessor and mutator for name of the PNG image to display in the "up" or "normal" state.
        /// strImgUp is accessor and mutator for name of the PNG image to display in the "up" or "normal" state.
        /// </summary>
        public String StrImgUp
        {
            get { return strImgUp; }
            set
            {
                strImgUp = value;
                // Same naming, with the "_up.png" suffix.
                if (assembly != null)
                    bmpUp = new Bitmap(assembly.GetManifestResourceStream(strPath + strImgUp + "_up.png"));
            }
        }

        ///
        /// <summary>
        /// strImgDisabled is accessor and mutator for name of the PNG image to display in the "disabled" state.
        /// strImgDisabled is accessor and mutator for name of the PNG image to display in the "disabled" state.
        /// </summary>
        public String StrImgDisabled
        {
            get { return strImgDisabled; }
            set
            {
                strImgDisabled = value;
                // Same naming, with the "_dis.png" suffix.
                if (assembly != null)
                    bmpDis = new Bitmap(assembly.GetManifestResourceStream(strPath + strImgDisabled + "_dis.png"));
            }
        }

        ///
        /// <summary>
        /// TextColor is accessor and mutator for the color of the text displayed on the button.
        /// TextColor is accessor and mutator for the color of the text displayed on the button.
        /// </summary>
        public Color TextColor
        {
            get { return this.foreColor; }
            set { this.foreColor = value; }
        }

        ///
        /// <summary>
        /// NoteCaption is accessor and mutator for the caption displayed on the tool tip.
        /// NoteCaption is accessor and mutator for the caption displayed on the tool tip.
        /// </summary>
        public String NoteCaption
        {
            get { return noteCaption; }
            set { noteCaption = value; }
        }

        ///
        /// <summary>
        /// NoteText is accessor and mutator for the text displayed on the tool tip.
        /// NoteText is accessor and mutator for the text displayed on the tool tip.
        /// </summary>
        public String NoteText
        {
            get { return noteText; }
            set { noteText = value; }
        }

        ///
        /// <summary>
        /// IsLeftAlign is accessor and mutator for the left alignment text displayed on the button.
        /// IsLeftAlign is accessor and mutator for the left alignment text displayed on the button.
        /// </summary>
        public bool IsLeftAlign
        {
            get { return this.isLeftAlign; }
            set { this.isLeftAlign = value; }
        }

        ///
        /// <summary>
        /// BtnTextSize is accessor and mutator for the text size displayed on the button.
        /// BtnTextSize is accessor and mutator for the text size displayed on the button.
        /// </summary>
        public int BtnTextSize
        {
            get { return this.btnTextSize; }
            set
            {
                this.btnTextSize = value;
                // A new font is built on every set. Positions computed with the old font stay in
                // use until BtnText is set again.
                this.btnFont = new Font(FontFamily.GenericSansSerif, (float)btnTextSize, FontStyle.Bold);
            }
        }
        ///
        /// <summary>
        /// BtnText is accessor and mutator for the text displayed on the button.
        /// BtnText is accessor and mutator for the text displayed on the button.
        /// </summary>
        public String BtnText
        {
            get
            {
                return this.btnText;
            }
            set
            {
                // A doubled ampersand becomes a single one, and the 'æ' character separates
                // caption lines, so "SaveæData" draws as two lines. A null value throws here.
                this.btnText = value.Replace("&&", "&");
                // The first assignment only splits the caption. Later assignments also force the
                // positions to be recomputed and the button repainted, so a changed caption is
                // centred on its new line count.
                if (textLines != null)
                {
                    textLines = btnText.Split("æ".ToCharArray());
                    textLineCalcsDone = false;
                    this.Invalidate();

                }
                textLines = btnText.Split("æ".ToCharArray());
            }
        }

        ///
        /// <summary>
        /// setTSPPCAssemblyReference sets the assembly from which the button images are loaded.
        /// setTSPPCAssemblyReference sets the assembly from which the button images are loaded.
        /// </summary>
        public static void setTSPPCAssemblyReference(Assembly assembly)
        {
            // This is static, so one assembly and one resource prefix serve every button. Call it
            // before any image name is set, because the setters load nothing while it is null.
            PPCToolTipButton.assembly = assembly;

            // The resource prefix is chosen from the assembly's full name: any name containing
            // "belmelor", in any case, uses the first namespace, and all others use this
            // application's images.
            if (assembly.ToString().ToLower().Contains("belmelor"))
            {
                strPath = "ElroFen.btnBGImgs.";
            }
            else
            {
                strPath = "correlationCalculator.images.";
            }
        }

        ///
        /// <summary>
        /// PPCToolTipButton is a constructor that initializes the object.
        /// PPCToolTipButton is a constructor that initializes the object.
        /// </summary>
        public PPCToolTipButton()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Now do our initialization.
            btnTextSize = 9; //default text size
            // The default size of 9 is written to the field directly, so the font is built here
            // rather than by the BtnTextSize setter.
            btnFont = new Font(FontFamily.GenericSansSerif, (float)btnTextSize, FontStyle.Bold);
        }

        ///
        /// <summary>
        /// calcLinePositions is an internal helper to calculate the positions of the text lines on the button.
        /// calcLinePositions is an internal helper to calculate the positions of the text lines on the button.
        /// </summary>
        private void calcLinePositions(PaintEventArgs pe)
        {
            //this is just here to center the text
            if (textLines == null)
                textLines = new string[0];
            textLeftPositions = new int[textLines.Length];
            textTopPositions = new int[textLines.Length];

            // One height, measured on the whole caption, is shared by every line, so all lines use
            // the same pitch.
            textHeight = pe.Graphics.MeasureString(BtnText ?? "", btnFont).ToSize().Height;
            Size curSize;

            for (int i = 0; i < textLines.Length; i++)
            {
                curSize = pe.Graphics.MeasureString(textLines[i], btnFont).ToSize();

                if (isLeftAlign)
                {
                    // Left-aligned lines start at a fixed 5-pixel inset.
                    textLeftPositions[i] = 5;
                }
                else
                {
                    // Centres each line on its own width. For example, a Width of 80 and a
                    // 30-pixel line give a left edge of 25.
                    textLeftPositions[i] = ((Width / 2) - (curSize.Width / 2));
                }
                textTopPositions[i] = Height / 2;
                // For an odd line count the block moves up by half a line so the middle line
                // straddles the centre. An even count needs no shift.
                textTopPositions[i] -= ((textLines.Length % 2) * textHeight / 2);
                // Each line sits (count / 2 - i) line pitches above that point, where a pitch is
                // textHeight plus one pixel. Example: Height 60, textHeight 14 and three lines
                // give 30 - 7 = 23, then tops of 8, 23 and 38, so the block spans 8 to 52 around
                // 30. Two lines give tops of 15 and 30.
                textTopPositions[i] -= (((textLines.Length / 2) - i) * (textHeight + 1));
            }

            // These positions are reused by every paint until BtnText is set again.
            textLineCalcsDone = true;
        }


        ///
        /// <summary>
        /// OnPaint is an internal helper to paint the button.
        /// OnPaint is an internal helper to paint the button.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Images load once, on the first paint, from whatever names are set by then.
            // setTSPPCAssemblyReference must have run before this point.
            if (doneImageLoad == false)
            {
                if (strImgUp != null)
                {
                    bmpUp = new Bitmap(assembly.GetManifestResourceStream(strPath + strImgUp + "_up.png"));
                }

                if (strImgDn != null)
                {
                    bmpDn = new Bitmap(new Bitmap(assembly.GetManifestResourceStream(strPath + strImgDn + "_dn.png")));
                }

                if (strImgDisabled != null)
                {
                    bmpDis = new Bitmap(assembly.GetManifestResourceStream(strPath + strImgDisabled + "_dis.png"));
                }
                doneImageLoad = true;
            }
            // With neither an up nor a down image nothing is drawn, not even the base paint. Once
            // images have loaded, doDispose leaves both null, so later paints stop here.
            if (bmpDn == null && bmpUp == null)
                return;

            // The back buffer is sized from the client area on the first paint and keeps that size
            // afterwards.
            if (BackBuffer == null)
            {
                BackBuffer = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
                bGFX = Graphics.FromImage(BackBuffer);
            }

            if (!textLineCalcsDone)
            {
                calcLinePositions(pe);
            }

            // Looks are tried in order disabled, up, down. The disabled look needs a non-empty
            // disabled image name; without one, a disabled button shows its up or down look.
            int curWidth = this.ClientRectangle.Width;
            int curHeight = this.ClientRectangle.Height;

            // If there is a "disabled" image, and the button is not "enabled", draw the disabled image.
            if (strImgDisabled != null && strImgDisabled != "" && Enabled == false)
            {
                // Draw the background image
                bGFX.DrawImage(bmpDis, new Rectangle(0, 0, curWidth, curHeight), new Rectangle(0, 0, bmpDis.Width, bmpDis.Height), GraphicsUnit.Pixel);

                // Draw the text.
                for (int i = 0; i < textLines.Length; i++)
                {
                    // Disabled text is drawn in off-white, while the other looks use white. The
                    // clip width Right - 2 - Left - inset equals Width - 2 minus the line's left
                    // inset.
                    bGFX.DrawString(textLines[i], btnFont, new SolidBrush(this.offWhite), new RectangleF(textLeftPositions[i], textTopPositions[i], (this.Right - 2 - this.Left - textLeftPositions[i]), textHeight));
                }
            }
            else if (!isDown && strImgUp != null)
            {
                // Draw the background image
                bGFX.DrawImage(bmpUp, new Rectangle(0, 0, curWidth, curHeight), new Rectangle(0, 0, bmpUp.Width, bmpUp.Height), GraphicsUnit.Pixel);

                // Draw the text.
                for (int i = 0; i < textLines.Length; i++)
                {
                    bGFX.DrawString(textLines[i], btnFont, new SolidBrush(Color.White), new RectangleF(textLeftPositions[i], textTopPositions[i], (this.Right - 2 - this.Left - textLeftPositions[i]), textHeight));
                }
            }
            else if (isDown && strImgDn != null)
            {
                // Draw the background image
                bGFX.DrawImage(bmpDn, new Rectangle(0, 0, curWidth, curHeight), new Rectangle(0, 0, bmpDn.Width, bmpDn.Height), GraphicsUnit.Pixel);

                // Draw the text.
                for (int i = 0; i < textLines.Length; i++)
                {
                    bGFX.DrawString(textLines[i], btnFont, new SolidBrush(Color.White), new RectangleF(textLeftPositions[i], textTopPositions[i], (this.Right - 2 - this.Left - textLeftPositions[i]), textHeight));
                }
            }

            // Draw back buffer
            pe.Graphics.DrawImage(BackBuffer, 0, 0);

            // Next call the base class implementation.
            base.OnPaint(pe);
        }

        ///
        /// <summary>
        /// OnClick is an internal helper.
        /// OnClick is an internal helper.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            // Update paints at once, so the button is redrawn before click handlers run.
            this.Invalidate();    // by doing this, the control's OnPaint method will be called...
            this.Update();

            base.OnClick(e);
        }

        ///
        /// <summary>
        /// OnMouseDown is an internal helper.
        /// OnMouseDown is an internal helper.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Invalidate followed by Update shows the pressed look before MouseDown handlers run.
            isDown = true;

            this.Invalidate();
            this.Update();
            base.OnMouseDown(e);
        }

        ///
        /// <summary>
        /// OnMouseUp is an internal helper.
        /// OnMouseUp is an internal helper.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The same immediate repaint restores the up look before MouseUp handlers run.
            isDown = false;

            this.Invalidate();
            this.Update();
            base.OnMouseUp(e);
        }

        ///
        /// <summary>
        /// OnEnabledChanged is an internal helper.
        /// OnEnabledChanged is an internal helper.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            this.Invalidate();
            base.OnEnabledChanged(e);
        }

        ///
        /// <summary>
        /// doDispose is an internal helper to dispose of the button.
        /// doDispose is an internal helper to dispose of the button.
        /// </summary>
        public void doDispose()
        {
            // Releases the images and the back buffer. Dispose does not release them, so owners
            // call this themselves.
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

        ///
        /// <summary>
        /// Dispose is an internal helper to dispose of the button.
        /// Dispose is an internal helper to dispose of the button.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer components are released here; the bitmaps are released through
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

        ///
        /// <summary>
        /// InitializeComponent is an internal helper to initialize the component.
        /// InitializeComponent is an internal helper to initialize the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.SuspendLayout();
            // label1
            this.label1.Location = new Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(100, 20);
            this.label1.Text = "label1";
            this.ResumeLayout(false);
        }

        #endregion

    }
}
