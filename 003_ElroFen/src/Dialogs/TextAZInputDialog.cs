/*
 * Edits one line of text with an on-screen keyboard, in one of two layouts chosen by the primary
 * screen height. Each constructor builds that layout and then calls loadKeys, which wires the grid
 * buttons to LetterButton_Click and fills three character tables that line up with RowsOfButtons.
 * Key presses insert the button's first character at the caret in txtResults, replacing any
 * selection and staying within sizeLimit. The back key deletes text, and the letter-set key
 * rewrites every caption to cycle through lowercase, uppercase and symbols. OK stores the text in
 * returnText and sets DialogResult.Yes, after an optional Yes/No confirmation; Cancel sets
 * DialogResult.Cancel. When the compact layout loads under an owner of another type, a timer opens
 * a second instance owned by this one, copies that instance's result and closes this one.
 */
using System;
using System.Windows.Forms;

using BelmeLor;
using BelmeLor.Controls;


namespace ElroFen.Dialogs
{
    public partial class TextAZInputDialog : BelmeLor.TSForm
    {
        /// <summary>
        /// Text handed back to the caller; only btnOk_click and tmrLaunchChild_Tick assign it, so
        /// after Cancel it keeps whatever value it held before.
        /// </summary>
        public String returnText = "";
        /// <summary>
        /// Maximum text length enforced by LetterButton_Click; the parameterless constructor leaves
        /// it at 0, under which every key press is refused.
        /// </summary>
        private int sizeLimit;

        private bool isHex = false;
        private bool isPosNeg = false;
        private int minL;
        private int maxL;

        private Restriction_mode opMode;
        private int ptBitValue = 0;
        /// <summary>
        /// When both confirm strings are null, btnOk_click accepts without asking; otherwise it
        /// shows a Yes/No message built from them.
        /// </summary>
        private String confirmHead = null;
        private String confirmMessage = null;

        /// <summary>
        /// The order LOWER, UPPER, SYMBOLS is the cycle order, because btnChangeLetterSet_Click
        /// steps through the values with modulo 3.
        /// </summary>
        private enum LETTER_SET { LOWER, UPPER, SYMBOLS };
        /// <summary>
        /// Used only by btnBack_Click; LetterButton_Click declares locals of the same names.
        /// </summary>
        private int selStart = 0;
        private int selLen = 0;

        private String saveText = "";
        /// <summary>
        /// Starting value kept so tmrLaunchChild_Tick can give the nested dialog the same initial
        /// text.
        /// </summary>
        private String dispVal = "";

        
        
        /// <summary>
        /// Set to txtResults by the parameterised constructors; the key handlers read the caret and
        /// selection through it.
        /// </summary>
        private TextBox typingBox;

        

        /// <summary>
        /// One-shot delay that opens the nested dialog after Load has returned, rather than from
        /// inside Load.
        /// </summary>
        private Timer tmrLaunchChild = new Timer();

        /// <summary>
        /// Indexed [row][column] like the three character tables, so changeLetterSet can copy
        /// table[i][j] onto button [i][j].
        /// </summary>
        PPCToolTipButton[][] RowsOfButtons = new PPCToolTipButton[4][];
        char[][] lettersLower = new char[4][];
        char[][] lettersUpper = new char[4][];
        char[][] letterSymbol = new char[4][];
        /// <summary>
        /// Starts at LOWER, the default enum value, which matches the lowercase captions set in the
        /// designer.
        /// </summary>
        LETTER_SET LSett;



        public TextAZInputDialog()
        {
            // Heights up to 640 get the compact layout and larger ones get the wide one; for
            // example, 640 picks InitializeComponent320 and 800 picks InitializeComponent800. Only
            // the compact layout subscribes to Load, so the nested-dialog launch runs only with
            // it.
            if (Screen.PrimaryScreen.Bounds.Height < 641 )
            {
                this.InitializeComponent320();
            }
            else
            {
                this.InitializeComponent800();
            }
            // Must follow InitializeComponent, because loadKeys puts the buttons created there
            // into RowsOfButtons and attaches their handlers.
            loadKeys();

        }


        
        public TextAZInputDialog(String title, int txtSizeLimit, String displayValue)
        {
            if (Screen.PrimaryScreen.Bounds.Height < 641)
            {
                this.InitializeComponent320();
            }
            else
            {
                this.InitializeComponent800();
            }
            loadKeys();
            sizeLimit = txtSizeLimit;
            isHex = (opMode == Restriction_mode.HEX_CAPS_ONLY || opMode == Restriction_mode.HEX_NUMBER);
            isPosNeg = (opMode == Restriction_mode.SIGNED_INT || opMode == Restriction_mode.PRESSURE_1BIT1KPA);

            lblTitle.Text = title;
            // Copies the restriction label's text onto the alert label; the designer sets no text
            // on either label.
            this.lblRestrictionAlert.Text = this.lblRestriction.Text;
            this.txtResults.Text = this.dispVal = displayValue;
            // Selecting the whole text makes the first key press replace it. For example, with
            // "Pump1" fully selected, the length minus the selection is 0, which passes the size
            // check, and pressing "a" leaves "a".
            txtResults.Focus();
            txtResults.SelectionStart = 0;
            txtResults.SelectionLength = txtResults.Text.Length;
            // From here on the key handlers read through typingBox, which refers to the same
            // control as txtResults.
            typingBox = txtResults;
        }
        


        /// <summary>
        /// Same as the three-argument constructor, but also keeps the confirmation heading and
        /// message that btnOk_click shows before accepting.
        /// </summary>
        public TextAZInputDialog(String title, int txtSizeLimit, String displayValue, String confirmHead, String confirmMessage)
        {
            if (Screen.PrimaryScreen.Bounds.Height < 641)
            {
                this.InitializeComponent320();
            }
            else
            {
                this.InitializeComponent800();
            }
            loadKeys();
            sizeLimit = txtSizeLimit;
            isHex = (opMode == Restriction_mode.HEX_CAPS_ONLY || opMode == Restriction_mode.HEX_NUMBER);
            isPosNeg = (opMode == Restriction_mode.SIGNED_INT || opMode == Restriction_mode.PRESSURE_1BIT1KPA);

            lblTitle.Text = title;
            this.lblRestrictionAlert.Text = this.lblRestriction.Text;
            this.txtResults.Text = this.dispVal = displayValue;
            txtResults.Focus();
            txtResults.SelectionStart = 0;
            txtResults.SelectionLength = txtResults.Text.Length;
            typingBox = txtResults;
            this.confirmHead = confirmHead;
            this.confirmMessage = confirmMessage;
        }



        private void TextAZInputDialog_Load(object sender, EventArgs e)
        {
            // A nested instance is owned by a TextAZInputDialog, so it skips this branch and does
            // not launch yet another dialog.
            if ( base.Owner.GetType() != typeof(TextAZInputDialog) )
            {
                tmrLaunchChild.Interval = 50;
                tmrLaunchChild.Tick += new System.EventHandler(this.tmrLaunchChild_Tick);
                tmrLaunchChild.Enabled = true;
            }
        }



        private void tmrLaunchChild_Tick(Object sender, EventArgs e)
        {
            // Disabled before ShowDialog so the timer cannot tick again while the modal loop of
            // the nested dialog runs.
            tmrLaunchChild.Enabled = false;

            // The nested dialog gets the same title, limit, starting text and confirm strings, so
            // it behaves like this one.
            TextAZInputDialog dialog = new TextAZInputDialog(lblTitle.Text, sizeLimit, dispVal, confirmHead, confirmMessage);
            Fullscreen.openingNewForm = true;
            // Blocks until the nested dialog closes. Its result and text then become this dialog's
            // result, and Close returns them to whoever showed this dialog.
            DialogResult dr = dialog.ShowDialog(this);
            this.returnText = dialog.returnText;
            this.DialogResult = dr;
            this.Close();
        }



        #region == Keys ==

            /// <summary>
            /// Row 3 holds 7 buttons and the other rows hold 10. Each table row below must have the
            /// same length as its button row, because changeLetterSet indexes both with the same i
            /// and j.
            /// </summary>
            private void loadKeys()
            {
                 // Row 1 - numbers
                RowsOfButtons[0] = new PPCToolTipButton[]{this.bLN0R0, this.bLN0R1, this.bLN0R2, this.bLN0R3, this.bLN0R4, this.bLN0R5, this.bLN0R6, this.bLN0R7, this.bLN0R8, this.bLN0R9};
                    // The grid buttons share one handler with btnSpace, which the designer wires
                    // to it; the handler tells the keys apart only by their caption.
                    this.bLN0R0.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN0R1.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN0R2.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN0R3.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN0R4.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN0R5.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN0R6.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN0R7.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN0R8.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN0R9.Click += new System.EventHandler(this.LetterButton_Click);        

                // Row 2 - Qwerty
                RowsOfButtons[1] = new PPCToolTipButton[]{this.bLN1R0, this.bLN1R1, this.bLN1R2, this.bLN1R3, this.bLN1R4, this.bLN1R5, this.bLN1R6, this.bLN1R7, this.bLN1R8, this.bLN1R9};
                    this.bLN1R0.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN1R1.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN1R2.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN1R3.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN1R4.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN1R5.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN1R6.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN1R7.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN1R8.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN1R9.Click += new System.EventHandler(this.LetterButton_Click);
            
                // Row 3 - ASDF
                RowsOfButtons[2] = new PPCToolTipButton[]{this.bLN2R0, this.bLN2R1, this.bLN2R2, this.bLN2R3, this.bLN2R4, this.bLN2R5, this.bLN2R6, this.bLN2R7, this.bLN2R8, this.bLN2R9};
                    this.bLN2R0.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN2R1.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN2R2.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN2R3.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN2R4.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN2R5.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN2R6.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN2R7.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN2R8.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN2R9.Click += new System.EventHandler(this.LetterButton_Click);

                // Row 4 - ZXCV
                RowsOfButtons[3] = new PPCToolTipButton[]{this.bLN3R0, this.bLN3R1, this.bLN3R2, this.bLN3R3, this.bLN3R4, this.bLN3R5, this.bLN3R6};
                    this.bLN3R0.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN3R1.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN3R2.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN3R3.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN3R4.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN3R5.Click += new System.EventHandler(this.LetterButton_Click);
                    this.bLN3R6.Click += new System.EventHandler(this.LetterButton_Click);

               // Load letter sets
                lettersLower[0] = new char[10];
                lettersLower[1] = new char[10];
                lettersLower[2] = new char[10];
                lettersLower[3] = new char[7];

                lettersUpper[0] = new char[10];
                lettersUpper[1] = new char[10];
                lettersUpper[2] = new char[10];
                lettersUpper[3] = new char[7];

                letterSymbol[0] = new char[10];
                letterSymbol[1] = new char[10];
                letterSymbol[2] = new char[10];
                letterSymbol[3] = new char[7];


                //     1                 2          3          4          5          6          7          8         9     0
                lettersLower[0][0] = '1'; lettersLower[1][0] = 'q'; lettersLower[2][0] = 'a'; lettersLower[3][0] = 'z';
                lettersLower[0][1] = '2'; lettersLower[1][1] = 'w'; lettersLower[2][1] = 's'; lettersLower[3][1] = 'x';
                lettersLower[0][2] = '3'; lettersLower[1][2] = 'e'; lettersLower[2][2] = 'd'; lettersLower[3][2] = 'c';
                lettersLower[0][3] = '4'; lettersLower[1][3] = 'r'; lettersLower[2][3] = 'f'; lettersLower[3][3] = 'v';
                lettersLower[0][4] = '5'; lettersLower[1][4] = 't'; lettersLower[2][4] = 'g'; lettersLower[3][4] = 'b';
                lettersLower[0][5] = '6'; lettersLower[1][5] = 'y'; lettersLower[2][5] = 'h'; lettersLower[3][5] = 'n';
                lettersLower[0][6] = '7'; lettersLower[1][6] = 'u'; lettersLower[2][6] = 'j'; lettersLower[3][6] = 'm';
                lettersLower[0][7] = '8'; lettersLower[1][7] = 'i'; lettersLower[2][7] = 'k';
                lettersLower[0][8] = '9'; lettersLower[1][8] = 'o'; lettersLower[2][8] = 'l';
                lettersLower[0][9] = '0'; lettersLower[1][9] = 'p'; lettersLower[2][9] = '.';

                //     1               2         3         4         5         6         7         8        9    0
                lettersUpper[0][0] = '!'; lettersUpper[1][0] = 'Q'; lettersUpper[2][0] = 'A'; lettersUpper[3][0] = 'Z';
                lettersUpper[0][1] = '@'; lettersUpper[1][1] = 'W'; lettersUpper[2][1] = 'S'; lettersUpper[3][1] = 'X';
                lettersUpper[0][2] = '#'; lettersUpper[1][2] = 'E'; lettersUpper[2][2] = 'D'; lettersUpper[3][2] = 'C';
                lettersUpper[0][3] = '$'; lettersUpper[1][3] = 'R'; lettersUpper[2][3] = 'F'; lettersUpper[3][3] = 'V';
                lettersUpper[0][4] = '%'; lettersUpper[1][4] = 'T'; lettersUpper[2][4] = 'G'; lettersUpper[3][4] = 'B';
                lettersUpper[0][5] = '^'; lettersUpper[1][5] = 'Y'; lettersUpper[2][5] = 'H'; lettersUpper[3][5] = 'N';
                lettersUpper[0][6] = '&'; lettersUpper[1][6] = 'U'; lettersUpper[2][6] = 'J'; lettersUpper[3][6] = 'M';
                lettersUpper[0][7] = '*'; lettersUpper[1][7] = 'I'; lettersUpper[2][7] = 'K';
                lettersUpper[0][8] = '('; lettersUpper[1][8] = 'O'; lettersUpper[2][8] = 'L';
                lettersUpper[0][9] = ')'; lettersUpper[1][9] = 'P'; lettersUpper[2][9] = '.';

                //     1          2      3      4      5           6     7     8    9     0
                letterSymbol[0][0] = ' '; letterSymbol[1][0] = '`'; letterSymbol[2][0] = '\\'; letterSymbol[3][0] = ' ';
                letterSymbol[0][1] = ' '; letterSymbol[1][1] = '~'; letterSymbol[2][1] = '|';  letterSymbol[3][1] = '/';
                letterSymbol[0][2] = ' '; letterSymbol[1][2] = '-'; letterSymbol[2][2] = ';';  letterSymbol[3][2] = '?';
                letterSymbol[0][3] = ' '; letterSymbol[1][3] = '_'; letterSymbol[2][3] = ':';  letterSymbol[3][3] = ' ';
                letterSymbol[0][4] = ' '; letterSymbol[1][4] = '+'; letterSymbol[2][4] = '\'';  letterSymbol[3][4] = ' ';
                letterSymbol[0][5] = ' '; letterSymbol[1][5] = '='; letterSymbol[2][5] = '"';  letterSymbol[3][5] = ' ';
                letterSymbol[0][6] = ' '; letterSymbol[1][6] = '[';  letterSymbol[2][6] = '<';  letterSymbol[3][6] = ' ';
                letterSymbol[0][7] = ' '; letterSymbol[1][7] = ']';  letterSymbol[2][7] = '>';
                letterSymbol[0][8] = ' '; letterSymbol[1][8] = '{';  letterSymbol[2][8] = ',';
                letterSymbol[0][9] = ' '; letterSymbol[1][9] = '}';  letterSymbol[2][9] = '.';
        }


        #endregion


        /// <summary>
        /// handles all key-presses
        /// </summary>
        /// <param name="sender">The button sending the key-press</param>
        /// <param name="e">Arguments</param>
        private void LetterButton_Click(object sender, EventArgs e)
        {
            // Read before the text changes, because assigning Text moves the caret.
            int selStart = typingBox.SelectionStart;
            int selLen = typingBox.SelectionLength;
            // The inserted character is the first character of the button caption, so the space
            // button inserts ' '.
            char text2Add = ((PPCToolTipButton)sender).BtnText[0];

            // A key that would make the text longer than sizeLimit is refused.
            if (typingBox.Text.Length - selLen >= sizeLimit)
                return;

            // To reach here, the length minus the selection must be below sizeLimit. With a limit
            // of 8, an 8-character text refuses keys unless part of it is selected; with 2
            // characters selected, 6 < 8 and the key replaces them.
            if (selLen > 0)
            {
                // Replaces the selection with the key. For example, "abcdef" with selStart 1 and
                // selLen 2 gives "a" + "x" + Substring(3, 3) = "axdef".
                this.txtResults.Text = typingBox.Text.Substring(0, selStart) + text2Add + typingBox.Text.Substring(selStart + selLen, typingBox.Text.Length - selLen - selStart);
            }
            else
            {
                // Inserts at the caret. For example, "abc" with the caret at 1 and key 'x' gives
                // "axbc".
                this.txtResults.Text = typingBox.Text.Substring(0, selStart) + text2Add + typingBox.Text.Substring(selStart, typingBox.Text.Length - selStart);
            }

            // Puts the caret just after the inserted character, because assigning Text reset it.
            this.txtResults.SelectionStart = selStart + 1; 
        }




        /// <summary>
        /// change the letter set displayed
        /// </summary>
        /// <param name="lSett">The new letter set</param>
        private void changeLetterSet(LETTER_SET lSett)
        {
            // Stored first, because btnChangeLetterSet_Click reads LSett after this call to choose
            // the label of the toggle key.
            LSett = lSett;

            // Layout is suspended while up to 37 captions and visibilities change, and resumed
            // once at the end.
            this.SuspendLayout();
            for (int i = 0; i < 4; i++)
            {
                // Uses each row's own length (10, 10, 10, 7) so the shorter bottom row is not
                // overrun.
                for (int j = 0; j < RowsOfButtons[i].Length; j++)
                {
                    if (LSett == LETTER_SET.LOWER)
                    {
                        RowsOfButtons[i][j].BtnText = lettersLower[i][j].ToString();
                    }
                    else if (LSett == LETTER_SET.UPPER)
                    {
                        RowsOfButtons[i][j].BtnText = lettersUpper[i][j].ToString();
                    }
                    else if (LSett == LETTER_SET.SYMBOLS)
                    {
                        RowsOfButtons[i][j].BtnText = letterSymbol[i][j].ToString();
                    }

                    // A blank caption marks an unused key in the current set, and such a key is
                    // hidden.
                    if (RowsOfButtons[i][j].BtnText == " ")
                    {
                        RowsOfButtons[i][j].Visible = false;
                    }
                    else
                    {
                        // Buttons hidden under the symbol set become visible again when a set with
                        // real characters returns.
                        if (RowsOfButtons[i][j].Visible == false) RowsOfButtons[i][j].Visible = true;
                    }
                    // Repaints the button so the new caption is drawn.
                    RowsOfButtons[i][j].Invalidate();
                }
            }
            this.ResumeLayout();
        }


        /// <summary>
        /// respond to the toggle uppercase, lowercase, symbols key
        /// </summary>
        /// <param name="sender">The button sending the key-press</param>
        /// <param name="e">Arguments</param>
        private void btnChangeLetterSet_Click(object sender, EventArgs e)
        {
            // Advances one step through the cycle. From LOWER (0), (0 + 1) % 3 = 1 selects UPPER;
            // from SYMBOLS (2), (2 + 1) % 3 = 0 wraps back to LOWER.
            LETTER_SET newLetterSet = (LETTER_SET)((int)(LSett + 1) % 3);
            changeLetterSet(newLetterSet);

            // The toggle key shows the set one more press would select. After switching to UPPER,
            // (1 + 1) % 3 = 2 shows ": )"; after switching back to LOWER, it shows "AAA".
            newLetterSet = (LETTER_SET)((int)(LSett + 1) % 3);
            switch (newLetterSet)
            {
                case LETTER_SET.LOWER:
                    btnChangeLetterSet.BtnText = "aaa";
                    break;
                case LETTER_SET.UPPER:
                    btnChangeLetterSet.BtnText = "AAA";
                    break;
                case LETTER_SET.SYMBOLS:
                    btnChangeLetterSet.BtnText = ": )";
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// respond to the space key
        /// </summary>
        /// <param name="sender">The button sending the key-press</param>
        /// <param name="e">Arguments</param>
        private void btnSpace_Click(object sender, EventArgs e)
        {
            this.txtResults.Text += ' ';
        }
        
        /// <summary>
        /// respond to the back key
        /// </summary>
        /// <param name="sender">The button sending the key-press</param>
        /// <param name="e">Arguments</param>
        private void btnBack_Click(object sender, EventArgs e)
        {
            // Kept in fields here, unlike LetterButton_Click, which uses locals.
            this.selStart = typingBox.SelectionStart;
            this.selLen = typingBox.SelectionLength;

            if (selLen > 0)
            {
                // Deletes the selection. For example, "abcdef" with selStart 1 and selLen 2 gives
                // "a" + Substring(3, 3) = "adef", and the caret stays at 1.
                typingBox.Text = typingBox.Text.Substring(0, selStart) + typingBox.Text.Substring(selStart + selLen, typingBox.Text.Length - selLen - selStart);
                typingBox.SelectionStart = selStart;
                return;
            }

            // With no selection, a caret at the start or an empty text has nothing before it to
            // delete.
            if (typingBox.SelectionStart == 0 || typingBox.Text.Length == 0)
                return;

            // Caret at the end: drops the last character and keeps the caret at the new end.
            if ( selStart == typingBox.Text.Length )
            {
                typingBox.Text = typingBox.Text.Substring(0, typingBox.Text.Length - 1);
                typingBox.SelectionStart = typingBox.Text.Length;
                return;
            }
            
            // Removes the character before a caret in the middle. For example, "abcd" with the
            // caret at 2 gives "a" + "cd" = "acd", and the caret moves to 1.
            typingBox.Text = typingBox.Text.Substring(0, selStart - 1) + typingBox.Text.Substring(selStart, typingBox.Text.Length - selStart);
            typingBox.SelectionStart = selStart - 1;
        }
        
        /// <summary>
        /// respond to the OK button clicking, preparing the entered text for exit
        /// </summary>
        /// <param name="sender">The button sending the key-press</param>
        /// <param name="e">Arguments</param>
        private void btnOk_click(object sender, EventArgs e)
        {
            // && binds before ||, so the dialog accepts without a prompt only when both confirm
            // strings are null. Otherwise the message is shown, and only Yes accepts; No leaves
            // the dialog open for more editing.
            if ((confirmHead == null) && (confirmMessage == null) || ElroFen.Controls.tsMessage.Show(this, confirmMessage, confirmHead, MessageBoxButtons.YesNo, ElroFen.Controls.tsMessage.WarningLevel.BLUE) == DialogResult.Yes)
            {
                this.returnText = this.txtResults.Text;
                Fullscreen.DontDeactivate = true;
                // Callers see Yes rather than OK on acceptance, and the outer launcher passes this
                // value on unchanged.
                this.DialogResult = DialogResult.Yes; 
            }
        }

        
        /// <summary>
        /// respond to the Cancel button
        /// </summary>
        /// <param name="sender">The button sending the key-press</param>
        /// <param name="e">Arguments</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Fullscreen.DontDeactivate = true;
            // Setting DialogResult ends the modal dialog; returnText is left untouched.
            this.DialogResult = DialogResult.Cancel;
        }


        
        /// <summary>
        /// handles the Activated event, forwarding it to the Fullscreen handler
        /// </summary>
        /// <param name="sender">The form that is sending the event</param>
        /// <param name="e">Arguments</param>
        private void TextInputDialog_Activated(object sender, EventArgs e)
        {
            // The Fullscreen helper handles activation.
            Fullscreen.doActivateForm(this);
        }

        
        /// <summary>
        /// handles the Deactivate event, forwarding it to the Fullscreen handler
        /// </summary>
        /// <param name="sender">The form that is sending the event</param>
        /// <param name="e">Arguments</param>
        private void TextInputDialog_Deactivate(object sender, EventArgs e)
        {
            // The Fullscreen helper handles deactivation.
            Fullscreen.doDeactivateForm(this);
        }
        
        
        
        /// <summary>
        /// handles a Resize event, holding the screen rotation while the dialog is not closing
        /// </summary>
        /// <param name="sender">The form that is sending the event</param>
        /// <param name="e">Arguments</param>
        private bool isClosing = false;
        private void TextInputDialog_Resize(object sender, EventArgs e)
        {
            // Landscape is held on every resize while the dialog is open.
            if (!isClosing) MobileUtils.holdScreenRotation( this, MobileUtils.ScreenTilt.LANDSCAPE);
        }



        /// <summary>
        /// handles the Closing event, restoring the restriction on the orientation
        /// </summary>
        /// <param name="sender">The form that is sending the event</param>
        /// <param name="e">Arguments</param>
        private void TextAZInputDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This is set before anything else so that a Resize fired while closing does not hold
            // landscape again.
            isClosing = true;

            // Only the outer dialog, whose owner is not a TextAZInputDialog, switches back to
            // portrait. When a nested instance closes, its owner is still open and keeps
            // landscape.
            if (base.Owner.GetType() != typeof(TextAZInputDialog))
            {
                MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
            }
        }

    }
}
