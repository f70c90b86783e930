using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using BelmeLor;
using ElroFen.Controls;


namespace ElroFen.Dialogs
{
    /// <summary>
    /// Typed entry of one value: a number, a sensor ID, a numeric password or a dotted address.
    /// OK closes with DialogResult.Yes and the entry in returnText, but only once the entry passes
    /// the restriction mode and the range; otherwise a message names what is allowed and the
    /// dialog stays open. Cancel closes with DialogResult.Cancel and leaves returnText at the
    /// starting text.
    /// </summary>
    public class TextInputDialog : BelmeLor.TSForm
    {
        public String returnText = "";

        private Restriction_mode opMode;
        private bool unitFlag;
        private int minL;
        private int maxL;
        /// <summary>
        /// Text that names what the entry may be, for example "a number from 0 to 15000". It is
        /// shown above the text box and repeated in the message when an entry is refused.
        /// </summary>
        private String restriction;

        private Panel pnlOuter;
        private Panel pnlInner;
        private Label lblTitle;
        private Label lblRestriction;
        private TextBox txtResults;
        private BelmeLor.Controls.PPCToolTipButton btnOk;
        private BelmeLor.Controls.PPCToolTipButton btnCancel;

        /// <summary>
        /// maxLength counts the digits or characters typed; a minus sign, allowed only when min is
        /// below zero, is not counted. For FOUR_OCTET it is ignored and the box holds a whole
        /// address. unitFlag is the caller's kPa or Celsius flag and names the units of the pressure
        /// and temperature modes. In PRESSURE_1BIT6KPA initialText is the raw pressure (1 bit = 6 kPa)
        /// and in TEMPERATURE the raw temperature byte; each starts the box converted to those units
        /// by DataConv, as the callers convert min and max and the slider shows its value. The
        /// password modes never put initialText in the box.
        /// </summary>
        public TextInputDialog(String title, int maxLength, Restriction_mode mode, bool unitFlag, int min, int max, String initialText)
        {
            this.InitializeComponent();
            opMode = mode;
            this.unitFlag = unitFlag;
            minL = min;
            maxL = max;
            if (opMode == Restriction_mode.PRESSURE_1BIT6KPA)
                initialText = ((int)(unitFlag ? DataConv.intToKPA(int.Parse(initialText)) : DataConv.intToPSI(int.Parse(initialText)))).ToString();
            else if (opMode == Restriction_mode.TEMPERATURE)
                initialText = ((int)(unitFlag ? DataConv.intToDEGC(int.Parse(initialText)) : DataConv.intToDEGF(int.Parse(initialText)))).ToString();
            returnText = initialText;

            lblTitle.Text = title;
            switch (opMode)
            {
                case Restriction_mode.SENSORID:
                    restriction = "1 to " + maxLength + " hex digits (0-9, A-F)";
                    txtResults.MaxLength = maxLength;
                    txtResults.CharacterCasing = CharacterCasing.Upper;
                    break;
                case Restriction_mode.HEX_NUMBER:
                    restriction = "a hex number from " + minL.ToString("X") + " to " + maxL.ToString("X");
                    txtResults.MaxLength = maxLength;
                    txtResults.CharacterCasing = CharacterCasing.Upper;
                    break;
                case Restriction_mode.FOUR_OCTET:
                    restriction = "four numbers from " + minL + " to " + maxL + " separated by dots";
                    txtResults.MaxLength = MAX_TEXT_LENGTH.IPADDRESS;
                    break;
                default:
                    restriction = "a number from " + minL + " to " + maxL + units();
                    txtResults.MaxLength = maxLength + (minL < 0 ? 1 : 0);
                    break;
            }
            lblRestriction.Text = "Enter " + restriction;

            if (opMode == Restriction_mode.PASSWORD_SHOW_DISABLE_CHK || opMode == Restriction_mode.PASSWORD_DONT_SHOW_DISABLE_CHK)
            {
                // Callers pass the stored password as the starting text, so the box starts empty
                // and OK can only return what was typed.
                if (opMode == Restriction_mode.PASSWORD_DONT_SHOW_DISABLE_CHK)
                    txtResults.PasswordChar = '*';
            }
            else
            {
                // The whole value is selected, so typing replaces it rather than appending.
                txtResults.Text = initialText;
                txtResults.SelectionStart = 0;
                txtResults.SelectionLength = txtResults.Text.Length;
            }
            this.ActiveControl = txtResults;
        }

        private void InitializeComponent()
        {
            this.pnlOuter = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.lblRestriction = new System.Windows.Forms.Label();
            this.txtResults = new System.Windows.Forms.TextBox();
            this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.lblTitle);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new System.Drawing.Size(238, 150);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.RoyalBlue;
            this.lblTitle.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(2, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(232, 20);
            this.lblTitle.Text = "Textpad Text";
            // 
            // pnlInner
            // 
            this.pnlInner.Controls.Add(this.lblRestriction);
            this.pnlInner.Controls.Add(this.txtResults);
            this.pnlInner.Controls.Add(this.btnOk);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(232, 127);
            // 
            // lblRestriction
            // 
            this.lblRestriction.Font = new Font("Tahoma", 9F, FontStyle.Regular);
            this.lblRestriction.Location = new System.Drawing.Point(6, 4);
            this.lblRestriction.Name = "lblRestriction";
            this.lblRestriction.Size = new System.Drawing.Size(220, 32);
            // 
            // txtResults
            // 
            this.txtResults.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.txtResults.Location = new System.Drawing.Point(6, 38);
            this.txtResults.Name = "txtResults";
            this.txtResults.Size = new System.Drawing.Size(220, 29);
            this.txtResults.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new System.Drawing.Point(90, 82);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Accept the entry, and return to the previous screen.";
            this.btnOk.Size = new System.Drawing.Size(55, 37);
            this.btnOk.StrImgDn = "37_55";
            this.btnOk.StrImgUp = "37_55";
            this.btnOk.Click += new System.EventHandler(this.btnOk_click);
            // 
            // btnCancel
            // 
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            this.btnCancel.Location = new System.Drawing.Point(156, 82);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the entry, and return to the previous screen.";
            this.btnCancel.Size = new System.Drawing.Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // TextInputDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextInputDialog";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.TextInputDialog_Activated);
            this.Deactivate += new System.EventHandler(this.TextInputDialog_Deactivate);
            this.Resize += new System.EventHandler(this.TextInputDialog_Resize);
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Units named after the range: kPa or PSI for the pressure modes and C or F for
        /// temperature, chosen by unitFlag. Other modes have none.
        /// </summary>
        private String units()
        {
            switch (opMode)
            {
                case Restriction_mode.PRESSURE_1BIT1KPA:
                case Restriction_mode.PRESSURE_1BIT6KPA:
                    return unitFlag ? " kPa" : " PSI";
                case Restriction_mode.TEMPERATURE:
                    return unitFlag ? " C" : " F";
                default:
                    return "";
            }
        }


        /// <summary>
        /// True when text is whole decimal digits, with one leading minus only when minL is below
        /// zero, and its value lies in [minL, maxL].
        /// </summary>
        private bool inRange(String text)
        {
            int start = (minL < 0 && text.StartsWith("-")) ? 1 : 0;
            if (text.Length == start)
                return false;
            for (int i = start; i < text.Length; i++)
            {
                if (text[i] < '0' || text[i] > '9')
                    return false;
            }
            int value;
            return int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value) && value >= minL && value <= maxL;
        }


        private bool isValid(String text)
        {
            long hexValue;
            switch (opMode)
            {
                case Restriction_mode.SENSORID:
                    return long.TryParse(text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out hexValue);
                case Restriction_mode.HEX_NUMBER:
                    return long.TryParse(text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out hexValue) && hexValue >= minL && hexValue <= maxL;
                case Restriction_mode.FOUR_OCTET:
                    // Callers split the text on '.' and parse exactly four parts, so each part must
                    // be one to three digits within the range.
                    String[] octets = text.Split('.');
                    if (octets.Length != 4)
                        return false;
                    for (int i = 0; i < octets.Length; i++)
                    {
                        if (octets[i].Length > 3 || !inRange(octets[i]))
                            return false;
                    }
                    return true;
                default:
                    return inRange(text);
            }
        }


        /// <summary>
        /// respond to the OK button; an entry outside the restriction is refused and the dialog
        /// stays open
        /// </summary>
        private void btnOk_click(object sender, EventArgs e)
        {
            if (!isValid(this.txtResults.Text))
            {
                tsMessage.Show(this, "The entry must be " + restriction + ".", "Invalid entry", MessageBoxButtons.OK, tsMessage.WarningLevel.BLUE);
                return;
            }
            this.returnText = this.txtResults.Text;
            Fullscreen.DontDeactivate = true;
            this.DialogResult = DialogResult.Yes;
        }


        /// <summary>
        /// respond to the Cancel button; returnText keeps the starting text
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Fullscreen.DontDeactivate = true;
            this.DialogResult = DialogResult.Cancel;
        }


        private void TextInputDialog_Activated(object sender, EventArgs e)
        {
            Fullscreen.doActivateForm(this);
        }


        private void TextInputDialog_Deactivate(object sender, EventArgs e)
        {
            Fullscreen.doDeactivateForm(this);
        }


        private void TextInputDialog_Resize(object sender, EventArgs e)
        {
            MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
        }
    }
}
