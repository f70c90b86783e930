/*
 * Shows a modal, borderless message box whose border colour and header gradient follow a
 * three-step warning level, with one to three caption buttons. Each static Show overload builds a
 * new instance and stores it in the shared static field. It then sizes and positions the box
 * against the parent, applies the level and runs the dialog through the hiding ShowDialog wrapper.
 * The clicked button maps to a DialogResult according to the MessageBoxButtons value kept in the
 * instance. setTSPPCAssemblyReference must run before any instance is built, because the bitmap
 * field initializers read the static assembly and resource prefix.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using BelmeLor;

namespace ElroFen.Controls
{
    public class tsMessage : Form
    {
        /// <summary>
        /// Decides what each button click returns. It is left at its default, MessageBoxButtons.OK
        /// (zero), by the Show overloads that never assign it, so button1 then yields
        /// DialogResult.OK.
        /// </summary>
        private MessageBoxButtons mbButtons;

        private System.ComponentModel.IContainer components = null;
        private Panel pnlBorder;
        private Panel pnlForeground;
        private Panel pnlHeader;
        private BelmeLor.Controls.PPCToolTipButton button3;
        private BelmeLor.Controls.PPCToolTipButton button2;
        private BelmeLor.Controls.PPCToolTipButton button1;
        private Label lblMessage;

        /// <summary>
        /// These initializers run before every constructor body and read the statics set by
        /// setTSPPCAssemblyReference, so a null assembly fails here.
        /// </summary>
        Bitmap bmpBG0 = new Bitmap(assembly.GetManifestResourceStream(strPath + "gradientHeaderBLU.png"));
        Bitmap bmpBG1 = new Bitmap(assembly.GetManifestResourceStream(strPath + "gradientHeaderORA.png"));
        Bitmap bmpBG2 = new Bitmap(assembly.GetManifestResourceStream(strPath + "gradientHeaderRED.png"));

        Pen pBorder0 = new Pen(Color.FromArgb(34, 147, 194), 2);
        Pen pBorder1 = new Pen(Color.FromArgb(195, 106, 1), 2);
        Pen pBorder2 = new Pen(Color.FromArgb(204, 24, 24), 2);

        SolidBrush brsBlack = new SolidBrush(Color.Black);
        SolidBrush brsWhite = new SolidBrush(Color.White);

        Font fntHeader = new Font("Arial", 11, FontStyle.Bold);
        Font fntText = new Font("Arial", 9, FontStyle.Regular);

        /// <summary>
        /// Spacing multiplier used in button gaps and message height growth; at 1 the gaps are the
        /// raw pixel counts.
        /// </summary>
        int rSize = 1;

        /// <summary>
        /// An empty header makes pnlHeader_Paint skip the title.
        /// </summary>
        string txtMessage = "", txtHeader = "";

        private static string strPath = "";

        private static Assembly assembly;
        private WarningLevel WLevel;

        /// <summary>
        /// Holds the most recent box from any Show call; ShowDialog passes this field, not this, to
        /// Fullscreen.gXOpenDisplay.
        /// </summary>
        private static tsMessage instance;

        public tsMessage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With no header text the header panel shows only the gradient.
        /// </summary>
        public tsMessage(string text)
        {
            InitializeComponent();
            setButtons(new string[] { "Ok" });

            txtMessage = text;
            lblMessage.Text = txtMessage;

            this.setWLevel(WarningLevel.BLUE);
        }

        public tsMessage(string text, string header)
        {
            InitializeComponent();

            txtHeader = header;
            txtMessage = text;
            lblMessage.Text = txtMessage;
            setButtons(new string[] { "Ok" });
            this.setWLevel(WarningLevel.BLUE);
        }

        public tsMessage(string text, string header, string[] btnText)
        {
            InitializeComponent();

            txtHeader = header;
            txtMessage = text;
            lblMessage.Text = txtMessage;
            setButtons(btnText);
            this.setWLevel(WarningLevel.BLUE);
        }

        public static DialogResult Show(Form parent, string text, WarningLevel wLevel)
        {
            instance = new tsMessage(text);
            instance.alignMessage(parent);
            instance.setWLevel(wLevel);

            return instance.ShowDialog();
        }

        public static DialogResult Show(Form parent, string text, string header, WarningLevel wLevel)
        { 
            instance = new tsMessage(text, header);
            instance.alignMessage(parent);
            instance.setWLevel(wLevel);

            return instance.ShowDialog();
        }

        /// <summary>
        /// Button count picks the result mapping: 1 gives OK, 2 gives YesNo and 3 gives
        /// YesNoCancel. Any other count keeps the default OK mapping.
        /// </summary>
        public static DialogResult Show(Form parent, string text, string header, string[] btnText, WarningLevel wLevel)
        {
            instance = new tsMessage(text, header, btnText);
            if (btnText.Length == 1)
            {
                instance.mbButtons = MessageBoxButtons.OK;
            }
            else if (btnText.Length == 2)
            {
                instance.mbButtons = MessageBoxButtons.YesNo;
            }
            else if (btnText.Length == 3)
            {
                instance.mbButtons = MessageBoxButtons.YesNoCancel;
            }

            // ShowDialog below also calls gXOpenDisplay with the same instance, so this call
            // happens twice on this path.
            Fullscreen.gXOpenDisplay(instance);
            instance.alignMessage(parent);
            instance.setWLevel(wLevel);

            return instance.ShowDialog();
        }

        public static DialogResult Show(Form parent, string text, string header, MessageBoxButtons mButtons, WarningLevel wLevel)
        {
            // Each supported enum value becomes captions in the order button1, button2, button3,
            // matching the click handlers.
            string[] btnText = null;

            if (mButtons == MessageBoxButtons.OK)
            {
                btnText = new string[] { "Ok" };
            }
            else if (mButtons == MessageBoxButtons.OKCancel)
            {
                btnText = new string[] { "Ok", "Cancel" };
            }
            else if (mButtons == MessageBoxButtons.YesNo)
            {
                btnText = new string[] { "Yes", "No" };
            }
            else if (mButtons == MessageBoxButtons.YesNoCancel)
            {
                btnText = new string[] { "Yes", "No", "Cancel" };
            }
            else if (mButtons == MessageBoxButtons.RetryCancel)
            {
                btnText = new string[] { "Retry", "Cancel" };
            }
            else if (mButtons == MessageBoxButtons.AbortRetryIgnore)
            {
                throw new Exception("Ignore is reserved for cascade collapsing.");
            }

            instance = new tsMessage(text, header, btnText);
            instance.alignMessage(parent);
            instance.mbButtons = mButtons;
            instance.setWLevel(wLevel);

            return instance.ShowDialog();
        }

        /// <summary>
        /// Declared with new, so it only runs when called through a tsMessage reference; a call
        /// through a Form reference goes straight to base.ShowDialog and skips the open/close pair.
        /// gXCloseDisplay runs after the modal loop returns.
        /// </summary>
        new public DialogResult ShowDialog()
        {
            Fullscreen.gXOpenDisplay(instance);
            DialogResult retValue = base.ShowDialog();
            Fullscreen.gXCloseDisplay();

            return retValue;
        }

        private void setWLevel(WarningLevel wLevel)
        {
            WLevel = wLevel;
            // Any level other than BLUE or ORANGE gets the red border colour. The colour shows as
            // the one-pixel frame of pnlBorder around the white foreground panel.
            pnlBorder.BackColor = wLevel == WarningLevel.BLUE ? pBorder0.Color : wLevel == WarningLevel.ORANGE ? pBorder1.Color : pBorder2.Color;
        }

        private void setButtons(string[] btnText)
        {
            // A single button is 120 px wide and centred on the form width; the other two are
            // hidden.
            if (btnText.Length == 1)
            {
                button1.Width = 120;
                button1.StrImgUp = "37_120";
                button1.StrImgDn = "37_120";
                button1.StrImgDisabled = "37_120";
                button1.Location = new System.Drawing.Point(this.Width / 2 - button1.Width / 2, button1.Location.Y);
                button2.Visible = button3.Visible = false;
            }
            if (btnText.Length == 2)
            {
                // Screens taller than 799 px get 150 px buttons with a 12 px half-gap. With rSize
                // 1 the pair needs 2 * (150 + 12) = 324 px of panel, and the form grows by
                // whatever the panel lacks.
                if (Screen.PrimaryScreen.Bounds.Height > 799)
                {
                    button1.Width = button2.Width = 150;
                    button2.StrImgDn = button1.StrImgDn = "37_150";
                    button2.StrImgUp = button1.StrImgUp = "37_150";
                    button2.StrImgDisabled = button1.StrImgDisabled = "37_150";
                    this.Width = Math.Max(this.Width, this.Width - pnlForeground.Width + 2 * (button1.Width + 12 * rSize));
                    // The positions read pnlForeground.Width after the form resize, so they use
                    // the widened panel.
                    button1.Location = new System.Drawing.Point(pnlForeground.Width / 2 - button1.Width - 12 * rSize, button1.Location.Y);
                    button2.Location = new System.Drawing.Point(pnlForeground.Width / 2 + 12 * rSize, button2.Location.Y);
                }
                else
                {
                    button1.Width = button2.Width = 100;
                    button2.StrImgDn = button1.StrImgDn = "37_100";
                    button2.StrImgUp = button1.StrImgUp = "37_100";
                    button2.StrImgDisabled = button1.StrImgDisabled = "37_100";
                    // The pair sits either side of the panel centre with a 20 px gap; the form
                    // widens when the pair and its gaps would not fit.
                    this.Width = Math.Max(this.Width, this.Width - pnlForeground.Width + 2 * (button1.Width + 10 * rSize));
                    button1.Location = new System.Drawing.Point(pnlForeground.Width / 2 - button1.Width - 10 * rSize, button1.Location.Y);
                    button2.Location = new System.Drawing.Point(pnlForeground.Width / 2 + 10 * rSize, button2.Location.Y);
                }

                button3.Visible = false;
            }

            // Captions beyond the third are ignored. With three captions the designer layout of
            // three 65 px buttons is kept unchanged.
            button1.BtnText = btnText[0];
            if (btnText.Length > 1)
            {
                button2.BtnText = btnText[1];
            }
            if (btnText.Length > 2)
            {
                button3.BtnText = btnText[2];
            }
        }

        private void alignMessage(Form parent)
        {
            // Height changes by 15 px per full 30 characters, less one step. For example, 95
            // characters gives 95 / 30 = 3, so (3 - 1) * 15 = +30 px. Anything under 30 characters
            // gives -15 px.
            this.Height += (Math.Max(0, txtMessage.Length) / 30 - 1) * 15 * rSize;
            // Horizontally centred on the parent, with its vertical centre at two fifths of the
            // parent's height. Only the parent's size is used, not its location.
            this.Location = new Point(parent.Width / 2 - this.Width / 2, parent.Height * 2 / 5 - this.Height / 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        public static void setTSPPCAssemblyReference(Assembly assembly)
        {
            tsMessage.assembly = assembly;

            // The assembly's display name, lower-cased, chooses the manifest resource prefix that
            // the bitmap names are appended to.
            if(assembly.ToString().ToLower().Contains("belmelor"))
            {
                strPath = "ElroFen.GFX.";
            }
            else
            {
                strPath = "correlationCalculator.images.";
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Assigning DialogResult closes the modal form. A mapping not matched here leaves the
            // box open.
            if (mbButtons == MessageBoxButtons.OK || mbButtons == MessageBoxButtons.OKCancel)
            {
                this.DialogResult = DialogResult.OK;
                return;
            }
            if (mbButtons == MessageBoxButtons.YesNo || mbButtons == MessageBoxButtons.YesNoCancel)
            {
                this.DialogResult = DialogResult.Yes;
                return;
            }
            if (mbButtons == MessageBoxButtons.RetryCancel)
            {
                this.DialogResult = DialogResult.Retry;
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Under the OK mapping button2 sets nothing, so the box stays open.
            if (mbButtons == MessageBoxButtons.OKCancel)
            {
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            if (mbButtons == MessageBoxButtons.YesNo || mbButtons == MessageBoxButtons.YesNoCancel)
            {
                this.DialogResult = DialogResult.No;
                return;
            }
            if (mbButtons == MessageBoxButtons.RetryCancel)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // Only the YesNoCancel mapping gives the third button a result.
            if (mbButtons == MessageBoxButtons.YesNoCancel)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Order matters: BLUE is zero, so an instance that never calls setWLevel paints as BLUE.
        /// </summary>
        public enum WarningLevel
        {
            BLUE,
            ORANGE,
            RED
        }

        private void pnlHeader_Paint(object sender, PaintEventArgs e)
        {
            if (WLevel == WarningLevel.BLUE)
            {
                // The 2x25 px source strip is stretched across the whole header. The line at
                // Height - 2 uses the form's size in header coordinates.
                e.Graphics.DrawImage(bmpBG0, pnlHeader.ClientRectangle, new Rectangle(0, 0, 2, 25), GraphicsUnit.Pixel);
                e.Graphics.DrawLine(pBorder0, 0, Height - 2, Width, Height - 2);
            }
            else if (WLevel == WarningLevel.ORANGE)
            {
                e.Graphics.DrawImage(bmpBG1, pnlHeader.ClientRectangle, new Rectangle(0, 0, 2, 25), GraphicsUnit.Pixel);
                e.Graphics.DrawLine(pBorder1, 0, Height - 2, Width, Height - 2);
            }
            else
            {
                e.Graphics.DrawImage(bmpBG2, pnlHeader.ClientRectangle, new Rectangle(0, 0, 2, 25), GraphicsUnit.Pixel);
                e.Graphics.DrawLine(pBorder2, 0, Height - 2, Width, Height - 2);
            }

            if (txtHeader != "")
            {
                SizeF strSize = e.Graphics.MeasureString(txtHeader, fntHeader);
                // The title is centred on the form width, not the header width, and vertically
                // within the header.
                e.Graphics.DrawString(txtHeader, fntHeader, brsWhite, (this.Width / 2) - strSize.Width / 2, (pnlHeader.ClientRectangle.Height / 2) - strSize.Height / 2);
            }
        }

        private void tsMessage_Resize(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Nests the white foreground panel at (1,1) inside the border panel, so one pixel of the
        /// border colour shows on each side. The form is 220x129 client pixels, borderless and
        /// topmost. The buttons are anchored bottom-left, so they keep their x positions when the
        /// form widens.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlBorder = new System.Windows.Forms.Panel();
            this.pnlForeground = new System.Windows.Forms.Panel();
            this.lblMessage = new System.Windows.Forms.Label();
            this.button3 = new BelmeLor.Controls.PPCToolTipButton();
            this.button2 = new BelmeLor.Controls.PPCToolTipButton();
            this.button1 = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.pnlBorder.SuspendLayout();
            this.pnlForeground.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBorder
            // 
            this.pnlBorder.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBorder.BackColor = System.Drawing.Color.Black;
            this.pnlBorder.Controls.Add(this.pnlForeground);
            this.pnlBorder.Location = new System.Drawing.Point(1, 1);
            this.pnlBorder.Name = "pnlBorder";
            this.pnlBorder.Size = new System.Drawing.Size(218, 127);
            // 
            // pnlForeground
            // 
            this.pnlForeground.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlForeground.BackColor = System.Drawing.Color.White;
            this.pnlForeground.Controls.Add(this.lblMessage);
            this.pnlForeground.Controls.Add(this.button3);
            this.pnlForeground.Controls.Add(this.button2);
            this.pnlForeground.Controls.Add(this.button1);
            this.pnlForeground.Controls.Add(this.pnlHeader);
            this.pnlForeground.Location = new System.Drawing.Point(1, 1);
            this.pnlForeground.Name = "pnlForeground";
            this.pnlForeground.Size = new System.Drawing.Size(216, 125);
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage.Location = new System.Drawing.Point(11, 36);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(198, 44);
            this.lblMessage.Text = "label1";
            // 
            // button3
            // 
            this.button3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button3.BtnText = "Cancel";
            this.button3.BtnTextSize = 12;
            this.button3.Location = new System.Drawing.Point(145, 83);
            this.button3.Name = "button3";
            this.button3.NoteCaption = "Cancel";
            this.button3.NoteText = "Cancel the altitude change, and return to the previous screen.";
            this.button3.Size = new System.Drawing.Size(65, 37);
            this.button3.StrImgDisabled = "37_65";
            this.button3.StrImgDn = "37_65";
            this.button3.StrImgUp = "37_65";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button2.BtnText = "Cancel";
            this.button2.BtnTextSize = 12;
            this.button2.Location = new System.Drawing.Point(75, 83);
            this.button2.Name = "button2";
            this.button2.NoteCaption = "Cancel";
            this.button2.NoteText = "Cancel the altitude change, and return to the previous screen.";
            this.button2.Size = new System.Drawing.Size(65, 37);
            this.button2.StrImgDisabled = "37_65";
            this.button2.StrImgDn = "37_65";
            this.button2.StrImgUp = "37_65";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button1.BtnText = "Cancel";
            this.button1.BtnTextSize = 12;
            this.button1.Location = new System.Drawing.Point(5, 83);
            this.button1.Name = "button1";
            this.button1.NoteCaption = "Cancel";
            this.button1.NoteText = "Cancel the altitude change, and return to the previous screen.";
            this.button1.Size = new System.Drawing.Size(65, 37);
            this.button1.StrImgDisabled = "37_65";
            this.button1.StrImgDn = "37_65";
            this.button1.StrImgUp = "37_65";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(216, 25);
            this.pnlHeader.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlHeader_Paint);
            // 
            // tsMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.HighlightText;
            this.ClientSize = new System.Drawing.Size(220, 129);
            this.ControlBox = false;
            this.Controls.Add(this.pnlBorder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "tsMessage";
            this.Text = "tsMessage";
            this.TopMost = true;
            this.Resize += new System.EventHandler(this.tsMessage_Resize);
            this.pnlBorder.ResumeLayout(false);
            this.pnlForeground.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
