/*
 * Shows a borderless, always-on-top modal message box with a coloured frame, a gradient header, a
 * message label and up to three buttons. The static Show overloads each build a new instance and
 * keep it in the static instance field. The constructor lays out the buttons, alignMessage sizes
 * and places the form over the parent, and setWLevel picks the colour; the hiding ShowDialog then
 * wraps the modal loop in the Fullscreen display calls. A button click turns the chosen
 * MessageBoxButtons mode into a DialogResult, which closes the form. setTSPPCAssemblyReference
 * must run before the first instance exists, because the field initializers load the header
 * bitmaps from that assembly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;
using BelmeLor.Controls;
using BelmeLor;

namespace ElroFen.Controls
{
    public class tsMessage : Form
    {
        /// <summary>
        /// Selects the frame colour in setWLevel and the header gradient in pnlHeader_Paint; RED is
        /// the fallback in both.
        /// </summary>
        public enum WarningLevel { BLUE, ORANGE, RED }
        
        /// <summary>
        /// Resource-name prefix set by setTSPPCAssemblyReference and joined to each bitmap file
        /// name below.
        /// </summary>
        private static string   strPath = "";

        private IContainer components = null;
        private Panel pnlBorder;
        private Panel pnlForeground;
        private Panel pnlHeader;
        private PPCToolTipButton button3;
        private PPCToolTipButton button2;
        private PPCToolTipButton button1;
        private Label lblMessage;

        /// <summary>
        /// These run on every construction, so a null assembly throws NullReferenceException before
        /// InitializeComponent runs.
        /// </summary>
        private Bitmap  bmpBG0 = new Bitmap(assembly.GetManifestResourceStream(strPath + "gradientHeaderBLU.png")),
                        bmpBG1 = new Bitmap(assembly.GetManifestResourceStream(strPath + "gradientHeaderORA.png")),
                        bmpBG2 = new Bitmap(assembly.GetManifestResourceStream(strPath + "gradientHeaderRED.png"));

        /// <summary>
        /// Only each pen's colour feeds the frame, and the pen itself draws the header line, so the
        /// two stay matched per level.
        /// </summary>
        private	Pen		pBorder0 = new Pen(Color.FromArgb(34, 147, 194), 2),
                        pBorder1 = new Pen(Color.FromArgb(195, 106, 1), 2),
                        pBorder2 = new Pen(Color.FromArgb(204, 24, 24), 2);

        private	SolidBrush	brsBlack = new SolidBrush(Color.Black),
                            brsWhite = new SolidBrush(Color.White);
    		
        private	Font	fntHeader = new Font("Arial", 11, FontStyle.Bold),
                        fntText = new Font("Arial", 9, FontStyle.Regular);
    	
        /// <summary>
        /// Defaults to MessageBoxButtons.OK, so the constructors that never set it make button1
        /// return DialogResult.OK.
        /// </summary>
        private MessageBoxButtons mbButtons;

        private WarningLevel WLevel;

        /// <summary>
        /// Multiplies the button gaps and the per-line height step; nothing here changes it from 1.
        /// </summary>
        private int		rSize			= 1;
        /// <summary>
        /// alignMessage sizes the form from txtMessage's length, and an empty txtHeader means the
        /// header shows no text.
        /// </summary>
        private string	txtMessage		= "", 
                        txtHeader		= "";
        private static Assembly assembly;
        /// <summary>
        /// Holds the dialog most recently built by a Show overload; ShowDialog hands this field,
        /// not this, to gXOpenDisplay.
        /// </summary>
        private static tsMessage instance;
    			
        /// <summary>
        /// Only builds the controls: text, buttons and level keep their designer defaults.
        /// </summary>
        public tsMessage() {
	        InitializeComponent();
        }

        /// <summary>
        /// One centred "Ok" button, blue frame and no header text.
        /// </summary>
        public tsMessage(string text) {
	        InitializeComponent();

            string[]  btnText = { "Ok" };
            txtMessage = text;
            lblMessage.Text = txtMessage;
            this.setWLevel(WarningLevel.BLUE);
            setButtons(btnText);
        }

        public tsMessage(string text, string header) {
            this.InitializeComponent();
            txtHeader = header;
            this.txtMessage = text;
            this.lblMessage.Text = this.txtMessage;
            string[] btnText = { "Ok" };
            this.setButtons(btnText);
            this.setWLevel(WarningLevel.BLUE);
        }

        /// <summary>
        /// Buttons are laid out before alignMessage runs in Show, so the form's final width is
        /// known when it is centred.
        /// </summary>
        public tsMessage(string text, string header, string[] btnText) {
            this.InitializeComponent();
            txtHeader = header;
            this.txtMessage = text;
            this.lblMessage.Text = this.txtMessage;
            this.setButtons(btnText);
            this.setWLevel(WarningLevel.BLUE);
        }

        //static
        public static DialogResult Show(Form parent, string text, WarningLevel wLevel) {
	        instance = new tsMessage(text);
	        instance.alignMessage(parent);
            instance.setWLevel(wLevel);

            return instance.ShowDialog();
        }

        /// <summary>
        /// mbButtons is left at its default, so the single button yields DialogResult.OK.
        /// </summary>
        public static DialogResult Show(Form parent, string text, string header, WarningLevel wLevel) {
	        instance = new tsMessage(text, header);
	        instance.alignMessage(parent);
            instance.setWLevel(wLevel);

            return instance.ShowDialog();
        }

        public static DialogResult Show(Form parent, string text, string header, string[] btnText, WarningLevel wLevel)
        {
            instance = new tsMessage(text, header, btnText);
            // The array length alone chooses the mode: two labels answer Yes/No and three answer
            // Yes/No/Cancel, whatever their text; other lengths keep OK.
            if(btnText.Length == 1)
                instance.mbButtons = MessageBoxButtons.OK;
            else if (btnText.Length == 2)
                instance.mbButtons = MessageBoxButtons.YesNo;
            else if (btnText.Length == 3)
                instance.mbButtons = MessageBoxButtons.YesNoCancel;

            BelmeLor.Fullscreen.gXOpenDisplay(instance);
	        instance.alignMessage(parent);
            instance.setWLevel(wLevel);
            return instance.ShowDialog();
        }

        /// <summary>
        /// Turns a standard button set into labels, then stores mButtons so the click handlers
        /// return the matching results.
        /// </summary>
        public static DialogResult Show(Form parent, string text, string header, MessageBoxButtons mButtons, WarningLevel wLevel) {
            string[]  btnText = null;
            
            if (mButtons == MessageBoxButtons.OK) { //0
	            string[]  buttons = { "Ok" };
	            btnText = buttons;
            } else if (mButtons == MessageBoxButtons.OKCancel) { //1
	            string[]  buttons = { "Ok", "Cancel" };
	            btnText = buttons;
            } else if (mButtons == MessageBoxButtons.YesNo) { //4
	            string[]  buttons = { "Yes", "No" };
	            btnText = buttons;
            } else if (mButtons == MessageBoxButtons.YesNoCancel) { //3
	            string[]  buttons = { "Yes", "No", "Cancel" };
	            btnText = buttons;
            } else if (mButtons == MessageBoxButtons.RetryCancel) { //5
	            string[]  buttons = { "Retry", "Cancel" };
	            btnText = buttons;
            } else if (mButtons == MessageBoxButtons.AbortRetryIgnore) { /*2*/
	            throw new Exception("Ignore is reserved for cascade collapsing.");
            }

            instance = new tsMessage(text, header, btnText);
            instance.alignMessage(parent);
            instance.mbButtons = mButtons;
            instance.setWLevel(wLevel);

            return instance.ShowDialog();
        }

        /// <summary>
        /// Declared with new, so it runs only when called through a tsMessage reference; a call
        /// through a Form reference reaches base.ShowDialog without the display calls.
        /// </summary>
        public new DialogResult ShowDialog() {
	        BelmeLor.Fullscreen.gXOpenDisplay(instance);
	        DialogResult res = base.ShowDialog();
	        BelmeLor.Fullscreen.gXCloseDisplay();
	        
	        return res;
        }

        /// <summary>
        /// pnlBorder shows as a 1-pixel frame because pnlForeground sits 1 pixel inside it on each
        /// side (218 by 127 around 216 by 125).
        /// </summary>
        private void setWLevel(WarningLevel wLevel) {
            this.WLevel = wLevel;
            switch (wLevel)
            {
                case WarningLevel.ORANGE: pnlBorder.BackColor = this.pBorder1.Color; break;
                case WarningLevel.BLUE: pnlBorder.BackColor = this.pBorder0.Color; break;
                default: pnlBorder.BackColor = this.pBorder2.Color; break;
            }
        }

        //private
        private void setButtons(string[] btnText) {
            //top and center btns
            if (btnText.Length == 1) {
	            // One button is widened to 120 and centred on the form: at a form width of 220 it
	            // starts at 110 - 60 = 50.
	            this.button1.Width = 120;
	            this.button1.StrImgUp = this.button1.StrImgDn = this.button1.StrImgDisabled = "37_120";
	            this.button1.Location = new Point(this.Width / 2 - this.button1.Width / 2, this.button1.Location.Y);
	            this.button2.Visible = this.button3.Visible = false;
	
            } else if (btnText.Length == 2) {
                // Three or more labels skip both layout branches and keep the designer row of
                // three 65-wide buttons at x 5, 75 and 145.
                if (Screen.PrimaryScreen.Bounds.Height > 799)
                {
                    this.button1.Width = this.button2.Width = 150;
                    this.button1.StrImgDn = this.button2.StrImgDn = "37_150";
                    this.button1.StrImgUp = this.button2.StrImgUp = "37_150";
                    this.button1.StrImgDisabled = this.button2.StrImgDisabled = "37_150";
                    // The form needs the frame around the panel plus both buttons and gaps: at
                    // designer size 4 + 2 * (150 + 12) = 328, so a 220-wide form grows to 328.
                    this.Width = Math.Max(this.Width, this.Width - this.pnlForeground.Width + 2 * (this.button1.Width + 12 * rSize));
                    this.button1.Location = new Point(this.pnlForeground.Width / 2 - this.button1.Width - 12 * rSize, this.button1.Location.Y);
                    this.button2.Location = new Point(this.pnlForeground.Width / 2 + 12 * rSize, this.button2.Location.Y);
                }
                else
                {
                    this.button1.Width = this.button2.Width = 100;
                    this.button1.StrImgDn = this.button2.StrImgDn = "37_100";
                    this.button1.StrImgUp = this.button2.StrImgUp = "37_100";
                    this.button1.StrImgDisabled = this.button2.StrImgDisabled = "37_100";
                    // The pair sits either side of the panel centre; the form widens when the
                    // pair and its gaps would not fit.
                    this.Width = Math.Max(this.Width, this.Width - this.pnlForeground.Width + 2 * (this.button1.Width + 10 * rSize));
                    // button1 ends 10 pixels left of the panel centre and button2 starts 10 pixels
                    // right of it, a 20-pixel gap.
                    this.button1.Location = new Point(this.pnlForeground.Width / 2 - this.button1.Width - 10 * rSize, this.button1.Location.Y);
                    this.button2.Location = new Point(this.pnlForeground.Width / 2 + 10 * rSize, this.button2.Location.Y);
                }
                this.button3.Visible = false;
            }

            //assign button text
            this.button1.BtnText = btnText[0];
            if (btnText.Length > 1)
	            this.button2.BtnText = btnText[1];
            if (btnText.Length > 2)
	            this.button3.BtnText = btnText[2];
        }
    	
        private void alignMessage(Form parent) {
            // Adds 15 pixels for each further 30 characters: 90 characters gives (3 - 1) * 15 = 30
            // more, 30 to 59 leave the height unchanged, and fewer than 30 make it 15 shorter.
            this.Height += (Math.Max(0, this.txtMessage.Length) / 30 - 1) * 15 * rSize;
            // Centres horizontally on the parent's width and puts the form's middle two-fifths
            // down the parent's height, using the parent's size but not its position.
            this.Location = new Point(parent.Width / 2 - this.Width / 2, parent.Height * 2 / 5 - this.Height / 2);
        }
    	
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
        }

        /// <summary>
        /// Chooses the resource prefix by whether the assembly name contains "belmelor", ignoring
        /// case.
        /// </summary>
        public static void setTSPPCAssemblyReference(Assembly assembly)
        {
            // Must run before any tsMessage is created, since the bitmap field initializers read
            // both assembly and strPath.
            tsMessage.assembly = assembly;
            if(assembly.ToString().ToLower().Contains("belmelor"))
                strPath = "ElroFen.GFX.";
            else
                strPath = "correlationCalculator.images.";
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it and makes ShowDialog return this
            // value.
            if (this.mbButtons == MessageBoxButtons.OK || this.mbButtons == MessageBoxButtons.OKCancel)
                this.DialogResult = DialogResult.OK;
            else if (this.mbButtons == MessageBoxButtons.YesNo || this.mbButtons == MessageBoxButtons.YesNoCancel)
                this.DialogResult = DialogResult.Yes;
            else if (this.mbButtons == MessageBoxButtons.RetryCancel)
                this.DialogResult = DialogResult.Retry;

        }

        private void button2_Click(object sender, EventArgs e)
        {
            // button2 is shown only for two-button modes, where it is the negative answer.
            if (this.mbButtons == MessageBoxButtons.OKCancel)
                this.DialogResult = DialogResult.Cancel;
            else if (this.mbButtons == MessageBoxButtons.YesNo || this.mbButtons == MessageBoxButtons.YesNoCancel)
                this.DialogResult = DialogResult.No;
            else if (this.mbButtons == MessageBoxButtons.RetryCancel)
                this.DialogResult = DialogResult.Cancel;

        }

        private void button3_Click(object sender, EventArgs e)
        {
            // In any other mode button3 is hidden, or it sets no result and the dialog stays open.
            if (mbButtons == MessageBoxButtons.YesNoCancel)
                this.DialogResult = DialogResult.Cancel;
        }

        private void pnlHeader_Paint(object sender, PaintEventArgs e)
        {
            if (WLevel == WarningLevel.BLUE)
            {
                // Stretches a 2-by-25-pixel slice of the gradient image across the whole header.
                e.Graphics.DrawImage(bmpBG0, this.pnlHeader.ClientRectangle, new Rectangle(0, 0, 2, 25), GraphicsUnit.Pixel);
                e.Graphics.DrawLine(pBorder0, 0, this.Height - 2, this.Width, this.Height - 2);
            }
            else if (WLevel == WarningLevel.ORANGE)
            {
                e.Graphics.DrawImage(bmpBG1, this.pnlHeader.ClientRectangle, new Rectangle(0, 0, 2, 25), GraphicsUnit.Pixel);
                e.Graphics.DrawLine(pBorder1, 0, this.Height - 2, this.Width, this.Height - 2);
            }
            else
            {
                e.Graphics.DrawImage(bmpBG2, this.pnlHeader.ClientRectangle, new Rectangle(0, 0, 2, 25), GraphicsUnit.Pixel);
                e.Graphics.DrawLine(pBorder2, 0, this.Height - 2, this.Width, this.Height - 2);
            }
           

            if (txtHeader != "")
            {
                SizeF step2Size = e.Graphics.MeasureString(txtHeader, this.fntHeader);
                // Centres the header text on the form's width and the header's height.
                e.Graphics.DrawString(txtHeader, this.fntHeader, this.brsWhite, this.Width / 2 - step2Size.Width / 2, this.pnlHeader.ClientRectangle.Height / 2 - step2Size.Height / 2);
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
        /// Nests pnlForeground inside pnlBorder and the label, buttons and header inside
        /// pnlForeground, all anchored. Growth from setButtons and alignMessage then stretches the
        /// panels and label, and the bottom-anchored buttons follow the bottom edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlBorder = new Panel();
            this.pnlForeground = new Panel();
            this.lblMessage = new Label();
            this.button3 = new PPCToolTipButton();
            this.button2 = new PPCToolTipButton();
            this.button1 = new PPCToolTipButton();
            this.pnlHeader = new Panel();
            this.pnlBorder.SuspendLayout();
            this.pnlForeground.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBorder
            // 
            this.pnlBorder.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlBorder.BackColor = Color.Black;
            this.pnlBorder.Controls.Add(this.pnlForeground);
            this.pnlBorder.Location = new Point(1, 1);
            this.pnlBorder.Name = "pnlBorder";
            this.pnlBorder.Size = new Size(218, 127);
            // 
            // pnlForeground
            // 
            this.pnlForeground.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlForeground.BackColor = Color.White;
            this.pnlForeground.Controls.Add(this.lblMessage);
            this.pnlForeground.Controls.Add(this.button3);
            this.pnlForeground.Controls.Add(this.button2);
            this.pnlForeground.Controls.Add(this.button1);
            this.pnlForeground.Controls.Add(this.pnlHeader);
            this.pnlForeground.Location = new Point(1, 1);
            this.pnlForeground.Name = "pnlForeground";
            this.pnlForeground.Size = new Size(216, 125);
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblMessage.Location = new Point(11, 36);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(198, 44);
            this.lblMessage.Text = "label1";
            // 
            // button3
            // 
            this.button3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button3.BtnText = "Cancel";
            this.button3.BtnTextSize = 12;
            this.button3.Location = new Point(145, 83);
            this.button3.Name = "button3";
            this.button3.NoteCaption = "Cancel";
            this.button3.NoteText = "Cancel the altitude change, and return to the previous screen.";
            this.button3.Size = new Size(65, 37);
            this.button3.StrImgDisabled = "37_65";
            this.button3.StrImgDn = "37_65";
            this.button3.StrImgUp = "37_65";
            this.button3.Click += new EventHandler(this.button3_Click);
            // 
            // button2
            // 
            this.button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button2.BtnText = "Cancel";
            this.button2.BtnTextSize = 12;
            this.button2.Location = new Point(75, 83);
            this.button2.Name = "button2";
            this.button2.NoteCaption = "Cancel";
            this.button2.NoteText = "Cancel the altitude change, and return to the previous screen.";
            this.button2.Size = new Size(65, 37);
            this.button2.StrImgDisabled = "37_65";
            this.button2.StrImgDn = "37_65";
            this.button2.StrImgUp = "37_65";
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button1.BtnText = "Cancel";
            this.button1.BtnTextSize = 12;
            this.button1.Location = new Point(5, 83);
            this.button1.Name = "button1";
            this.button1.NoteCaption = "Cancel";
            this.button1.NoteText = "Cancel the altitude change, and return to the previous screen.";
            this.button1.Size = new Size(65, 37);
            this.button1.StrImgDisabled = "37_65";
            this.button1.StrImgDn = "37_65";
            this.button1.StrImgUp = "37_65";
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new Size(216, 25);
            this.pnlHeader.Paint += new PaintEventHandler(this.pnlHeader_Paint);
            // 
            // tsMessage
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = SystemColors.HighlightText;
            this.ClientSize = new Size(220, 129);
            this.ControlBox = false;
            this.Controls.Add(this.pnlBorder);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "tsMessage";
            this.Text = "tsMessage";
            this.TopMost = true;
            this.Resize += new EventHandler(this.tsMessage_Resize);
            this.pnlBorder.ResumeLayout(false);
            this.pnlForeground.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
