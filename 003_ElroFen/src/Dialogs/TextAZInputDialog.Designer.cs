namespace ElroFen.Dialogs
{
    partial class TextAZInputDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent800()
        {
            this.pnlOuter = new System.Windows.Forms.Panel();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.lblRestrictionAlert = new System.Windows.Forms.Label();
            this.lblRestriction = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtResults = new System.Windows.Forms.TextBox();
            this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R9 = new BelmeLor.Controls.PPCToolTipButton();
            this.btnSpace = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R8 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R0 = new BelmeLor.Controls.PPCToolTipButton();
            this.btnChangeLetterSet = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R3 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R7 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R4 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R8 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R5 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R6 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R2 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R7 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R1 = new BelmeLor.Controls.PPCToolTipButton();
            this.btnBack = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R1 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R0 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN3R6 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R6 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R2 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R7 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R6 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R8 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R5 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R9 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN3R0 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R3 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R4 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R4 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN3R1 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN3R3 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R3 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R5 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R0 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN3R4 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN3R2 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R2 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R1 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN3R5 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R9 = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlOuter.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.btnCancel);
            this.pnlOuter.Controls.Add(this.lblRestrictionAlert);
            this.pnlOuter.Controls.Add(this.lblRestriction);
            this.pnlOuter.Controls.Add(this.lblTitle);
            this.pnlOuter.Controls.Add(this.txtResults);
            this.pnlOuter.Controls.Add(this.btnOk);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new System.Drawing.Size(398, 35);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            this.btnCancel.Location = new System.Drawing.Point(332, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the input";
            this.btnCancel.Size = new System.Drawing.Size(63, 27);
            this.btnCancel.StrImgDn = "toolbarST";
            this.btnCancel.StrImgUp = "toolbarST";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblRestrictionAlert
            // 
            this.lblRestrictionAlert.Font = new System.Drawing.Font("Tahoma", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))));
            this.lblRestrictionAlert.ForeColor = System.Drawing.Color.Maroon;
            this.lblRestrictionAlert.Location = new System.Drawing.Point(-2, 14);
            this.lblRestrictionAlert.Name = "lblRestrictionAlert";
            this.lblRestrictionAlert.Size = new System.Drawing.Size(96, 17);
            this.lblRestrictionAlert.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblRestrictionAlert.Visible = false;
            // 
            // lblRestriction
            // 
            this.lblRestriction.ForeColor = System.Drawing.Color.White;
            this.lblRestriction.Location = new System.Drawing.Point(3, 20);
            this.lblRestriction.Name = "lblRestriction";
            this.lblRestriction.Size = new System.Drawing.Size(91, 14);
            this.lblRestriction.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.RoyalBlue;
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(1, 2);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(95, 17);
            this.lblTitle.Text = "Textpad Text";
            // 
            // txtResults
            // 
            this.txtResults.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtResults.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.txtResults.Location = new System.Drawing.Point(97, 3);
            this.txtResults.Name = "txtResults";
            this.txtResults.Size = new System.Drawing.Size(168, 29);
            this.txtResults.TabIndex = 20;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new System.Drawing.Point(267, 4);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Set the device name to the contents of the input field.";
            this.btnOk.Size = new System.Drawing.Size(63, 27);
            this.btnOk.StrImgDn = "toolbarST";
            this.btnOk.StrImgUp = "toolbarST";
            this.btnOk.Click += new System.EventHandler(this.btnOk_click);
            // 
            // bLN0R9
            // 
            this.bLN0R9.BtnText = "0";
            this.bLN0R9.BtnTextSize = 12;
            this.bLN0R9.Location = new System.Drawing.Point(358, 39);
            this.bLN0R9.Name = "bLN0R9";
            this.bLN0R9.NoteCaption = "Cancel";
            this.bLN0R9.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R9.Size = new System.Drawing.Size(40, 42);
            this.bLN0R9.StrImgDn = "42_40";
            this.bLN0R9.StrImgUp = "42_40";
            // 
            // btnSpace
            // 
            this.btnSpace.BtnText = " ";
            this.btnSpace.BtnTextSize = 12;
            this.btnSpace.Location = new System.Drawing.Point(65, 211);
            this.btnSpace.Name = "btnSpace";
            this.btnSpace.NoteCaption = "Cancel";
            this.btnSpace.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnSpace.Size = new System.Drawing.Size(269, 27);
            this.btnSpace.StrImgDn = "27_269_blu";
            this.btnSpace.StrImgUp = "27_269_blu";
            this.btnSpace.Click += new System.EventHandler(this.LetterButton_Click);
            // 
            // bLN0R8
            // 
            this.bLN0R8.BtnText = "9";
            this.bLN0R8.BtnTextSize = 12;
            this.bLN0R8.Location = new System.Drawing.Point(319, 39);
            this.bLN0R8.Name = "bLN0R8";
            this.bLN0R8.NoteCaption = "Cancel";
            this.bLN0R8.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R8.Size = new System.Drawing.Size(40, 42);
            this.bLN0R8.StrImgDn = "42_40";
            this.bLN0R8.StrImgUp = "42_40";
            // 
            // bLN0R0
            // 
            this.bLN0R0.BtnText = "1";
            this.bLN0R0.BtnTextSize = 12;
            this.bLN0R0.Location = new System.Drawing.Point(7, 39);
            this.bLN0R0.Name = "bLN0R0";
            this.bLN0R0.NoteCaption = "Cancel";
            this.bLN0R0.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R0.Size = new System.Drawing.Size(40, 42);
            this.bLN0R0.StrImgDn = "42_40";
            this.bLN0R0.StrImgUp = "42_40";
            // 
            // btnChangeLetterSet
            // 
            this.btnChangeLetterSet.BtnText = "AAA";
            this.btnChangeLetterSet.BtnTextSize = 12;
            this.btnChangeLetterSet.Location = new System.Drawing.Point(8, 168);
            this.btnChangeLetterSet.Name = "btnChangeLetterSet";
            this.btnChangeLetterSet.NoteCaption = "Cancel";
            this.btnChangeLetterSet.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnChangeLetterSet.Size = new System.Drawing.Size(55, 42);
            this.btnChangeLetterSet.StrImgDn = "42_55_blu";
            this.btnChangeLetterSet.StrImgUp = "42_55_blu";
            this.btnChangeLetterSet.Click += new System.EventHandler(this.btnChangeLetterSet_Click);
            // 
            // bLN1R3
            // 
            this.bLN1R3.BtnText = "r";
            this.bLN1R3.BtnTextSize = 12;
            this.bLN1R3.Location = new System.Drawing.Point(124, 82);
            this.bLN1R3.Name = "bLN1R3";
            this.bLN1R3.NoteCaption = "Cancel";
            this.bLN1R3.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R3.Size = new System.Drawing.Size(40, 42);
            this.bLN1R3.StrImgDn = "42_40";
            this.bLN1R3.StrImgUp = "42_40";
            // 
            // bLN0R7
            // 
            this.bLN0R7.BtnText = "8";
            this.bLN0R7.BtnTextSize = 12;
            this.bLN0R7.Location = new System.Drawing.Point(280, 39);
            this.bLN0R7.Name = "bLN0R7";
            this.bLN0R7.NoteCaption = "Cancel";
            this.bLN0R7.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R7.Size = new System.Drawing.Size(40, 42);
            this.bLN0R7.StrImgDn = "42_40";
            this.bLN0R7.StrImgUp = "42_40";
            // 
            // bLN1R4
            // 
            this.bLN1R4.BtnText = "t";
            this.bLN1R4.BtnTextSize = 12;
            this.bLN1R4.Location = new System.Drawing.Point(163, 82);
            this.bLN1R4.Name = "bLN1R4";
            this.bLN1R4.NoteCaption = "Cancel";
            this.bLN1R4.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R4.Size = new System.Drawing.Size(40, 42);
            this.bLN1R4.StrImgDn = "42_40";
            this.bLN1R4.StrImgUp = "42_40";
            // 
            // bLN2R8
            // 
            this.bLN2R8.BtnText = "l";
            this.bLN2R8.BtnTextSize = 12;
            this.bLN2R8.Location = new System.Drawing.Point(319, 125);
            this.bLN2R8.Name = "bLN2R8";
            this.bLN2R8.NoteCaption = "Cancel";
            this.bLN2R8.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R8.Size = new System.Drawing.Size(40, 42);
            this.bLN2R8.StrImgDn = "42_40";
            this.bLN2R8.StrImgUp = "42_40";
            // 
            // bLN1R5
            // 
            this.bLN1R5.BtnText = "y";
            this.bLN1R5.BtnTextSize = 12;
            this.bLN1R5.Location = new System.Drawing.Point(202, 82);
            this.bLN1R5.Name = "bLN1R5";
            this.bLN1R5.NoteCaption = "Cancel";
            this.bLN1R5.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R5.Size = new System.Drawing.Size(40, 42);
            this.bLN1R5.StrImgDn = "42_40";
            this.bLN1R5.StrImgUp = "42_40";
            // 
            // bLN0R6
            // 
            this.bLN0R6.BtnText = "7";
            this.bLN0R6.BtnTextSize = 12;
            this.bLN0R6.Location = new System.Drawing.Point(241, 39);
            this.bLN0R6.Name = "bLN0R6";
            this.bLN0R6.NoteCaption = "Cancel";
            this.bLN0R6.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R6.Size = new System.Drawing.Size(40, 42);
            this.bLN0R6.StrImgDn = "42_40";
            this.bLN0R6.StrImgUp = "42_40";
            // 
            // bLN1R2
            // 
            this.bLN1R2.BtnText = "e";
            this.bLN1R2.BtnTextSize = 12;
            this.bLN1R2.Location = new System.Drawing.Point(85, 82);
            this.bLN1R2.Name = "bLN1R2";
            this.bLN1R2.NoteCaption = "Cancel";
            this.bLN1R2.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R2.Size = new System.Drawing.Size(40, 42);
            this.bLN1R2.StrImgDn = "42_40";
            this.bLN1R2.StrImgUp = "42_40";
            // 
            // bLN2R7
            // 
            this.bLN2R7.BtnText = "k";
            this.bLN2R7.BtnTextSize = 12;
            this.bLN2R7.Location = new System.Drawing.Point(280, 125);
            this.bLN2R7.Name = "bLN2R7";
            this.bLN2R7.NoteCaption = "Cancel";
            this.bLN2R7.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R7.Size = new System.Drawing.Size(40, 42);
            this.bLN2R7.StrImgDn = "42_40";
            this.bLN2R7.StrImgUp = "42_40";
            // 
            // bLN1R1
            // 
            this.bLN1R1.BtnText = "w";
            this.bLN1R1.BtnTextSize = 12;
            this.bLN1R1.Location = new System.Drawing.Point(46, 82);
            this.bLN1R1.Name = "bLN1R1";
            this.bLN1R1.NoteCaption = "Cancel";
            this.bLN1R1.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R1.Size = new System.Drawing.Size(40, 42);
            this.bLN1R1.StrImgDn = "42_40";
            this.bLN1R1.StrImgUp = "42_40";
            // 
            // btnBack
            // 
            this.btnBack.BtnText = "«";
            this.btnBack.BtnTextSize = 12;
            this.btnBack.Location = new System.Drawing.Point(335, 168);
            this.btnBack.Name = "btnBack";
            this.btnBack.NoteCaption = "Cancel";
            this.btnBack.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnBack.Size = new System.Drawing.Size(55, 42);
            this.btnBack.StrImgDn = "42_55_blu";
            this.btnBack.StrImgUp = "42_55_blu";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // bLN0R1
            // 
            this.bLN0R1.BtnText = "2";
            this.bLN0R1.BtnTextSize = 12;
            this.bLN0R1.Location = new System.Drawing.Point(46, 39);
            this.bLN0R1.Name = "bLN0R1";
            this.bLN0R1.NoteCaption = "Cancel";
            this.bLN0R1.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R1.Size = new System.Drawing.Size(40, 42);
            this.bLN0R1.StrImgDn = "42_40";
            this.bLN0R1.StrImgUp = "42_40";
            // 
            // bLN1R0
            // 
            this.bLN1R0.BtnText = "q";
            this.bLN1R0.BtnTextSize = 12;
            this.bLN1R0.Location = new System.Drawing.Point(7, 82);
            this.bLN1R0.Name = "bLN1R0";
            this.bLN1R0.NoteCaption = "Cancel";
            this.bLN1R0.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R0.Size = new System.Drawing.Size(40, 42);
            this.bLN1R0.StrImgDn = "42_40";
            this.bLN1R0.StrImgUp = "42_40";
            // 
            // bLN3R6
            // 
            this.bLN3R6.BtnText = "m";
            this.bLN3R6.BtnTextSize = 12;
            this.bLN3R6.Location = new System.Drawing.Point(296, 168);
            this.bLN3R6.Name = "bLN3R6";
            this.bLN3R6.NoteCaption = "Cancel";
            this.bLN3R6.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN3R6.Size = new System.Drawing.Size(40, 42);
            this.bLN3R6.StrImgDn = "42_40";
            this.bLN3R6.StrImgUp = "42_40";
            // 
            // bLN1R6
            // 
            this.bLN1R6.BtnText = "u";
            this.bLN1R6.BtnTextSize = 12;
            this.bLN1R6.Location = new System.Drawing.Point(241, 82);
            this.bLN1R6.Name = "bLN1R6";
            this.bLN1R6.NoteCaption = "Cancel";
            this.bLN1R6.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R6.Size = new System.Drawing.Size(40, 42);
            this.bLN1R6.StrImgDn = "42_40";
            this.bLN1R6.StrImgUp = "42_40";
            // 
            // bLN0R2
            // 
            this.bLN0R2.BtnText = "3";
            this.bLN0R2.BtnTextSize = 12;
            this.bLN0R2.Location = new System.Drawing.Point(85, 39);
            this.bLN0R2.Name = "bLN0R2";
            this.bLN0R2.NoteCaption = "Cancel";
            this.bLN0R2.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R2.Size = new System.Drawing.Size(40, 42);
            this.bLN0R2.StrImgDn = "42_40";
            this.bLN0R2.StrImgUp = "42_40";
            // 
            // bLN1R7
            // 
            this.bLN1R7.BtnText = "i";
            this.bLN1R7.BtnTextSize = 12;
            this.bLN1R7.Location = new System.Drawing.Point(280, 82);
            this.bLN1R7.Name = "bLN1R7";
            this.bLN1R7.NoteCaption = "Cancel";
            this.bLN1R7.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R7.Size = new System.Drawing.Size(40, 42);
            this.bLN1R7.StrImgDn = "42_40";
            this.bLN1R7.StrImgUp = "42_40";
            // 
            // bLN2R6
            // 
            this.bLN2R6.BtnText = "j";
            this.bLN2R6.BtnTextSize = 12;
            this.bLN2R6.Location = new System.Drawing.Point(241, 125);
            this.bLN2R6.Name = "bLN2R6";
            this.bLN2R6.NoteCaption = "Cancel";
            this.bLN2R6.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R6.Size = new System.Drawing.Size(40, 42);
            this.bLN2R6.StrImgDn = "42_40";
            this.bLN2R6.StrImgUp = "42_40";
            // 
            // bLN1R8
            // 
            this.bLN1R8.BtnText = "o";
            this.bLN1R8.BtnTextSize = 12;
            this.bLN1R8.Location = new System.Drawing.Point(319, 82);
            this.bLN1R8.Name = "bLN1R8";
            this.bLN1R8.NoteCaption = "Cancel";
            this.bLN1R8.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R8.Size = new System.Drawing.Size(40, 42);
            this.bLN1R8.StrImgDn = "42_40";
            this.bLN1R8.StrImgUp = "42_40";
            // 
            // bLN0R5
            // 
            this.bLN0R5.BtnText = "6";
            this.bLN0R5.BtnTextSize = 12;
            this.bLN0R5.Location = new System.Drawing.Point(202, 39);
            this.bLN0R5.Name = "bLN0R5";
            this.bLN0R5.NoteCaption = "Cancel";
            this.bLN0R5.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R5.Size = new System.Drawing.Size(40, 42);
            this.bLN0R5.StrImgDn = "42_40";
            this.bLN0R5.StrImgUp = "42_40";
            // 
            // bLN1R9
            // 
            this.bLN1R9.BtnText = "p";
            this.bLN1R9.BtnTextSize = 12;
            this.bLN1R9.Location = new System.Drawing.Point(358, 82);
            this.bLN1R9.Name = "bLN1R9";
            this.bLN1R9.NoteCaption = "Cancel";
            this.bLN1R9.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R9.Size = new System.Drawing.Size(40, 42);
            this.bLN1R9.StrImgDn = "42_40";
            this.bLN1R9.StrImgUp = "42_40";
            // 
            // bLN3R0
            // 
            this.bLN3R0.BtnText = "z";
            this.bLN3R0.BtnTextSize = 12;
            this.bLN3R0.Location = new System.Drawing.Point(62, 168);
            this.bLN3R0.Name = "bLN3R0";
            this.bLN3R0.NoteCaption = "Cancel";
            this.bLN3R0.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN3R0.Size = new System.Drawing.Size(40, 42);
            this.bLN3R0.StrImgDn = "42_40";
            this.bLN3R0.StrImgUp = "42_40";
            // 
            // bLN2R3
            // 
            this.bLN2R3.BtnText = "f";
            this.bLN2R3.BtnTextSize = 12;
            this.bLN2R3.Location = new System.Drawing.Point(124, 125);
            this.bLN2R3.Name = "bLN2R3";
            this.bLN2R3.NoteCaption = "Cancel";
            this.bLN2R3.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R3.Size = new System.Drawing.Size(40, 42);
            this.bLN2R3.StrImgDn = "42_40";
            this.bLN2R3.StrImgUp = "42_40";
            // 
            // bLN0R4
            // 
            this.bLN0R4.BtnText = "5";
            this.bLN0R4.BtnTextSize = 12;
            this.bLN0R4.Location = new System.Drawing.Point(163, 39);
            this.bLN0R4.Name = "bLN0R4";
            this.bLN0R4.NoteCaption = "Cancel";
            this.bLN0R4.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R4.Size = new System.Drawing.Size(40, 42);
            this.bLN0R4.StrImgDn = "42_40";
            this.bLN0R4.StrImgUp = "42_40";
            // 
            // bLN2R4
            // 
            this.bLN2R4.BtnText = "g";
            this.bLN2R4.BtnTextSize = 12;
            this.bLN2R4.Location = new System.Drawing.Point(163, 125);
            this.bLN2R4.Name = "bLN2R4";
            this.bLN2R4.NoteCaption = "Cancel";
            this.bLN2R4.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R4.Size = new System.Drawing.Size(40, 42);
            this.bLN2R4.StrImgDn = "42_40";
            this.bLN2R4.StrImgUp = "42_40";
            // 
            // bLN3R1
            // 
            this.bLN3R1.BtnText = "x";
            this.bLN3R1.BtnTextSize = 12;
            this.bLN3R1.Location = new System.Drawing.Point(101, 168);
            this.bLN3R1.Name = "bLN3R1";
            this.bLN3R1.NoteCaption = "Cancel";
            this.bLN3R1.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN3R1.Size = new System.Drawing.Size(40, 42);
            this.bLN3R1.StrImgDn = "42_40";
            this.bLN3R1.StrImgUp = "42_40";
            // 
            // bLN3R3
            // 
            this.bLN3R3.BtnText = "v";
            this.bLN3R3.BtnTextSize = 12;
            this.bLN3R3.Location = new System.Drawing.Point(179, 168);
            this.bLN3R3.Name = "bLN3R3";
            this.bLN3R3.NoteCaption = "Cancel";
            this.bLN3R3.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN3R3.Size = new System.Drawing.Size(40, 42);
            this.bLN3R3.StrImgDn = "42_40";
            this.bLN3R3.StrImgUp = "42_40";
            // 
            // bLN0R3
            // 
            this.bLN0R3.BtnText = "4";
            this.bLN0R3.BtnTextSize = 12;
            this.bLN0R3.Location = new System.Drawing.Point(124, 39);
            this.bLN0R3.Name = "bLN0R3";
            this.bLN0R3.NoteCaption = "Cancel";
            this.bLN0R3.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R3.Size = new System.Drawing.Size(40, 42);
            this.bLN0R3.StrImgDn = "42_40";
            this.bLN0R3.StrImgUp = "42_40";
            // 
            // bLN2R5
            // 
            this.bLN2R5.BtnText = "h";
            this.bLN2R5.BtnTextSize = 12;
            this.bLN2R5.Location = new System.Drawing.Point(202, 125);
            this.bLN2R5.Name = "bLN2R5";
            this.bLN2R5.NoteCaption = "Cancel";
            this.bLN2R5.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R5.Size = new System.Drawing.Size(40, 42);
            this.bLN2R5.StrImgDn = "42_40";
            this.bLN2R5.StrImgUp = "42_40";
            // 
            // bLN2R0
            // 
            this.bLN2R0.BtnText = "a";
            this.bLN2R0.BtnTextSize = 12;
            this.bLN2R0.Location = new System.Drawing.Point(7, 125);
            this.bLN2R0.Name = "bLN2R0";
            this.bLN2R0.NoteCaption = "Cancel";
            this.bLN2R0.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R0.Size = new System.Drawing.Size(40, 42);
            this.bLN2R0.StrImgDn = "42_40";
            this.bLN2R0.StrImgUp = "42_40";
            // 
            // bLN3R4
            // 
            this.bLN3R4.BtnText = "b";
            this.bLN3R4.BtnTextSize = 12;
            this.bLN3R4.Location = new System.Drawing.Point(218, 168);
            this.bLN3R4.Name = "bLN3R4";
            this.bLN3R4.NoteCaption = "Cancel";
            this.bLN3R4.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN3R4.Size = new System.Drawing.Size(40, 42);
            this.bLN3R4.StrImgDn = "42_40";
            this.bLN3R4.StrImgUp = "42_40";
            // 
            // bLN3R2
            // 
            this.bLN3R2.BtnText = "c";
            this.bLN3R2.BtnTextSize = 12;
            this.bLN3R2.Location = new System.Drawing.Point(140, 168);
            this.bLN3R2.Name = "bLN3R2";
            this.bLN3R2.NoteCaption = "Cancel";
            this.bLN3R2.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN3R2.Size = new System.Drawing.Size(40, 42);
            this.bLN3R2.StrImgDn = "42_40";
            this.bLN3R2.StrImgUp = "42_40";
            // 
            // bLN2R2
            // 
            this.bLN2R2.BtnText = "d";
            this.bLN2R2.BtnTextSize = 12;
            this.bLN2R2.Location = new System.Drawing.Point(85, 125);
            this.bLN2R2.Name = "bLN2R2";
            this.bLN2R2.NoteCaption = "Cancel";
            this.bLN2R2.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R2.Size = new System.Drawing.Size(40, 42);
            this.bLN2R2.StrImgDn = "42_40";
            this.bLN2R2.StrImgUp = "42_40";
            // 
            // bLN2R1
            // 
            this.bLN2R1.BtnText = "s";
            this.bLN2R1.BtnTextSize = 12;
            this.bLN2R1.Location = new System.Drawing.Point(46, 125);
            this.bLN2R1.Name = "bLN2R1";
            this.bLN2R1.NoteCaption = "Cancel";
            this.bLN2R1.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R1.Size = new System.Drawing.Size(40, 42);
            this.bLN2R1.StrImgDn = "42_40";
            this.bLN2R1.StrImgUp = "42_40";
            // 
            // bLN3R5
            // 
            this.bLN3R5.BtnText = "n";
            this.bLN3R5.BtnTextSize = 12;
            this.bLN3R5.Location = new System.Drawing.Point(257, 168);
            this.bLN3R5.Name = "bLN3R5";
            this.bLN3R5.NoteCaption = "Cancel";
            this.bLN3R5.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN3R5.Size = new System.Drawing.Size(40, 42);
            this.bLN3R5.StrImgDn = "42_40";
            this.bLN3R5.StrImgUp = "42_40";
            // 
            // bLN2R9
            // 
            this.bLN2R9.BtnText = ".";
            this.bLN2R9.BtnTextSize = 12;
            this.bLN2R9.Location = new System.Drawing.Point(358, 125);
            this.bLN2R9.Name = "bLN2R9";
            this.bLN2R9.NoteCaption = "Cancel";
            this.bLN2R9.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R9.Size = new System.Drawing.Size(40, 42);
            this.bLN2R9.StrImgDn = "42_40";
            this.bLN2R9.StrImgUp = "42_40";
            // 
            // TextAZInputDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.bLN2R9);
            this.Controls.Add(this.bLN0R9);
            this.Controls.Add(this.pnlOuter);
            this.Controls.Add(this.btnSpace);
            this.Controls.Add(this.bLN0R8);
            this.Controls.Add(this.bLN0R0);
            this.Controls.Add(this.btnChangeLetterSet);
            this.Controls.Add(this.bLN1R3);
            this.Controls.Add(this.bLN0R7);
            this.Controls.Add(this.bLN1R4);
            this.Controls.Add(this.bLN2R8);
            this.Controls.Add(this.bLN1R5);
            this.Controls.Add(this.bLN0R6);
            this.Controls.Add(this.bLN1R2);
            this.Controls.Add(this.bLN2R7);
            this.Controls.Add(this.bLN1R1);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.bLN0R1);
            this.Controls.Add(this.bLN1R0);
            this.Controls.Add(this.bLN3R6);
            this.Controls.Add(this.bLN1R6);
            this.Controls.Add(this.bLN0R2);
            this.Controls.Add(this.bLN1R7);
            this.Controls.Add(this.bLN2R6);
            this.Controls.Add(this.bLN1R8);
            this.Controls.Add(this.bLN0R5);
            this.Controls.Add(this.bLN1R9);
            this.Controls.Add(this.bLN3R0);
            this.Controls.Add(this.bLN2R3);
            this.Controls.Add(this.bLN0R4);
            this.Controls.Add(this.bLN2R4);
            this.Controls.Add(this.bLN3R1);
            this.Controls.Add(this.bLN3R3);
            this.Controls.Add(this.bLN0R3);
            this.Controls.Add(this.bLN2R5);
            this.Controls.Add(this.bLN2R0);
            this.Controls.Add(this.bLN3R4);
            this.Controls.Add(this.bLN3R2);
            this.Controls.Add(this.bLN2R2);
            this.Controls.Add(this.bLN2R1);
            this.Controls.Add(this.bLN3R5);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextAZInputDialog";
            this.Text = "TextInput";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.TextInputDialog_Activated);
            this.Resize += new System.EventHandler(this.TextInputDialog_Resize);
            this.Deactivate += new System.EventHandler(this.TextInputDialog_Deactivate);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TextAZInputDialog_Closing);
            this.pnlOuter.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void InitializeComponent320()
        {
            this.pnlOuter = new System.Windows.Forms.Panel();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.lblRestrictionAlert = new System.Windows.Forms.Label();
            this.lblRestriction = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtResults = new System.Windows.Forms.TextBox();
            this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
            this.btnSpace = new BelmeLor.Controls.PPCToolTipButton();
            this.btnChangeLetterSet = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R8 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R7 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN3R6 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R6 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN3R0 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN3R1 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R0 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN3R2 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R1 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN3R5 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R2 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN3R4 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R5 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN3R3 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R4 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R3 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R9 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R8 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R7 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R6 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R0 = new BelmeLor.Controls.PPCToolTipButton();
            this.btnBack = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R1 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R2 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R5 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R4 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN1R3 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R9 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R8 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R7 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R6 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R0 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R1 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R2 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R5 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R4 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN0R3 = new BelmeLor.Controls.PPCToolTipButton();
            this.bLN2R9 = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlOuter.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.btnCancel);
            this.pnlOuter.Controls.Add(this.lblRestrictionAlert);
            this.pnlOuter.Controls.Add(this.lblRestriction);
            this.pnlOuter.Controls.Add(this.lblTitle);
            this.pnlOuter.Controls.Add(this.txtResults);
            this.pnlOuter.Controls.Add(this.btnOk);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new System.Drawing.Size(320, 35);
            // 
            // btnCancel
            // 
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            this.btnCancel.Location = new System.Drawing.Point(267, 2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the input";
            this.btnCancel.Size = new System.Drawing.Size(52, 31);
            this.btnCancel.StrImgDn = "toolbarST";
            this.btnCancel.StrImgUp = "toolbarST";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblRestrictionAlert
            // 
            this.lblRestrictionAlert.Font = new System.Drawing.Font("Tahoma", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))));
            this.lblRestrictionAlert.ForeColor = System.Drawing.Color.Maroon;
            this.lblRestrictionAlert.Location = new System.Drawing.Point(-2, 14);
            this.lblRestrictionAlert.Name = "lblRestrictionAlert";
            this.lblRestrictionAlert.Size = new System.Drawing.Size(80, 17);
            this.lblRestrictionAlert.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblRestrictionAlert.Visible = false;
            // 
            // lblRestriction
            // 
            this.lblRestriction.ForeColor = System.Drawing.Color.White;
            this.lblRestriction.Location = new System.Drawing.Point(3, 20);
            this.lblRestriction.Name = "lblRestriction";
            this.lblRestriction.Size = new System.Drawing.Size(79, 14);
            this.lblRestriction.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.RoyalBlue;
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(1, 2);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(79, 17);
            this.lblTitle.Text = "Textpad Text";
            // 
            // txtResults
            // 
            this.txtResults.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.txtResults.Location = new System.Drawing.Point(83, 3);
            this.txtResults.Name = "txtResults";
            this.txtResults.Size = new System.Drawing.Size(130, 29);
            this.txtResults.TabIndex = 20;
            // 
            // btnOk
            // 
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new System.Drawing.Point(215, 2);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Set the device name to the contents of the input field.";
            this.btnOk.Size = new System.Drawing.Size(50, 31);
            this.btnOk.StrImgDn = "toolbarST";
            this.btnOk.StrImgUp = "toolbarST";
            this.btnOk.Click += new System.EventHandler(this.btnOk_click);
            // 
            // btnSpace
            // 
            this.btnSpace.BtnText = " ";
            this.btnSpace.BtnTextSize = 12;
            this.btnSpace.Location = new System.Drawing.Point(23, 207);
            this.btnSpace.Name = "btnSpace";
            this.btnSpace.NoteCaption = "Cancel";
            this.btnSpace.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnSpace.Size = new System.Drawing.Size(269, 27);
            this.btnSpace.StrImgDn = "27_269_blu";
            this.btnSpace.StrImgUp = "27_269_blu";
            this.btnSpace.Click += new System.EventHandler(this.LetterButton_Click);
            // 
            // btnChangeLetterSet
            // 
            this.btnChangeLetterSet.BtnText = "AAA";
            this.btnChangeLetterSet.BtnTextSize = 12;
            this.btnChangeLetterSet.Location = new System.Drawing.Point(0, 165);
            this.btnChangeLetterSet.Name = "btnChangeLetterSet";
            this.btnChangeLetterSet.NoteCaption = "Cancel";
            this.btnChangeLetterSet.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnChangeLetterSet.Size = new System.Drawing.Size(47, 42);
            this.btnChangeLetterSet.StrImgDn = "42_47_blu";
            this.btnChangeLetterSet.StrImgUp = "42_47_blu";
            this.btnChangeLetterSet.Click += new System.EventHandler(this.btnChangeLetterSet_Click);
            // 
            // bLN2R8
            // 
            this.bLN2R8.BtnText = "l";
            this.bLN2R8.BtnTextSize = 12;
            this.bLN2R8.Location = new System.Drawing.Point(256, 123);
            this.bLN2R8.Name = "bLN2R8";
            this.bLN2R8.NoteCaption = "Cancel";
            this.bLN2R8.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R8.Size = new System.Drawing.Size(33, 42);
            this.bLN2R8.StrImgDn = "33_42";
            this.bLN2R8.StrImgUp = "33_42";
            // 
            // bLN2R7
            // 
            this.bLN2R7.BtnText = "k";
            this.bLN2R7.BtnTextSize = 12;
            this.bLN2R7.Location = new System.Drawing.Point(224, 123);
            this.bLN2R7.Name = "bLN2R7";
            this.bLN2R7.NoteCaption = "Cancel";
            this.bLN2R7.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R7.Size = new System.Drawing.Size(33, 42);
            this.bLN2R7.StrImgDn = "33_42";
            this.bLN2R7.StrImgUp = "33_42";
            // 
            // bLN3R6
            // 
            this.bLN3R6.BtnText = "m";
            this.bLN3R6.BtnTextSize = 12;
            this.bLN3R6.Location = new System.Drawing.Point(240, 165);
            this.bLN3R6.Name = "bLN3R6";
            this.bLN3R6.NoteCaption = "Cancel";
            this.bLN3R6.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN3R6.Size = new System.Drawing.Size(33, 42);
            this.bLN3R6.StrImgDn = "33_42";
            this.bLN3R6.StrImgUp = "33_42";
            // 
            // bLN2R6
            // 
            this.bLN2R6.BtnText = "j";
            this.bLN2R6.BtnTextSize = 12;
            this.bLN2R6.Location = new System.Drawing.Point(192, 123);
            this.bLN2R6.Name = "bLN2R6";
            this.bLN2R6.NoteCaption = "Cancel";
            this.bLN2R6.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R6.Size = new System.Drawing.Size(33, 42);
            this.bLN2R6.StrImgDn = "33_42";
            this.bLN2R6.StrImgUp = "33_42";
            // 
            // bLN3R0
            // 
            this.bLN3R0.BtnText = "z";
            this.bLN3R0.BtnTextSize = 12;
            this.bLN3R0.Location = new System.Drawing.Point(48, 165);
            this.bLN3R0.Name = "bLN3R0";
            this.bLN3R0.NoteCaption = "Cancel";
            this.bLN3R0.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN3R0.Size = new System.Drawing.Size(33, 42);
            this.bLN3R0.StrImgDn = "33_42";
            this.bLN3R0.StrImgUp = "33_42";
            // 
            // bLN3R1
            // 
            this.bLN3R1.BtnText = "x";
            this.bLN3R1.BtnTextSize = 12;
            this.bLN3R1.Location = new System.Drawing.Point(80, 165);
            this.bLN3R1.Name = "bLN3R1";
            this.bLN3R1.NoteCaption = "Cancel";
            this.bLN3R1.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN3R1.Size = new System.Drawing.Size(33, 42);
            this.bLN3R1.StrImgDn = "33_42";
            this.bLN3R1.StrImgUp = "33_42";
            // 
            // bLN2R0
            // 
            this.bLN2R0.BtnText = "a";
            this.bLN2R0.BtnTextSize = 12;
            this.bLN2R0.Location = new System.Drawing.Point(0, 123);
            this.bLN2R0.Name = "bLN2R0";
            this.bLN2R0.NoteCaption = "Cancel";
            this.bLN2R0.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R0.Size = new System.Drawing.Size(33, 42);
            this.bLN2R0.StrImgDn = "33_42";
            this.bLN2R0.StrImgUp = "33_42";
            // 
            // bLN3R2
            // 
            this.bLN3R2.BtnText = "c";
            this.bLN3R2.BtnTextSize = 12;
            this.bLN3R2.Location = new System.Drawing.Point(112, 165);
            this.bLN3R2.Name = "bLN3R2";
            this.bLN3R2.NoteCaption = "Cancel";
            this.bLN3R2.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN3R2.Size = new System.Drawing.Size(33, 42);
            this.bLN3R2.StrImgDn = "33_42";
            this.bLN3R2.StrImgUp = "33_42";
            // 
            // bLN2R1
            // 
            this.bLN2R1.BtnText = "s";
            this.bLN2R1.BtnTextSize = 12;
            this.bLN2R1.Location = new System.Drawing.Point(32, 123);
            this.bLN2R1.Name = "bLN2R1";
            this.bLN2R1.NoteCaption = "Cancel";
            this.bLN2R1.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R1.Size = new System.Drawing.Size(33, 42);
            this.bLN2R1.StrImgDn = "33_42";
            this.bLN2R1.StrImgUp = "33_42";
            // 
            // bLN3R5
            // 
            this.bLN3R5.BtnText = "n";
            this.bLN3R5.BtnTextSize = 12;
            this.bLN3R5.Location = new System.Drawing.Point(208, 165);
            this.bLN3R5.Name = "bLN3R5";
            this.bLN3R5.NoteCaption = "Cancel";
            this.bLN3R5.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN3R5.Size = new System.Drawing.Size(33, 42);
            this.bLN3R5.StrImgDn = "33_42";
            this.bLN3R5.StrImgUp = "33_42";
            // 
            // bLN2R2
            // 
            this.bLN2R2.BtnText = "d";
            this.bLN2R2.BtnTextSize = 12;
            this.bLN2R2.Location = new System.Drawing.Point(64, 123);
            this.bLN2R2.Name = "bLN2R2";
            this.bLN2R2.NoteCaption = "Cancel";
            this.bLN2R2.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R2.Size = new System.Drawing.Size(33, 42);
            this.bLN2R2.StrImgDn = "33_42";
            this.bLN2R2.StrImgUp = "33_42";
            // 
            // bLN3R4
            // 
            this.bLN3R4.BtnText = "b";
            this.bLN3R4.BtnTextSize = 12;
            this.bLN3R4.Location = new System.Drawing.Point(176, 165);
            this.bLN3R4.Name = "bLN3R4";
            this.bLN3R4.NoteCaption = "Cancel";
            this.bLN3R4.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN3R4.Size = new System.Drawing.Size(33, 42);
            this.bLN3R4.StrImgDn = "33_42";
            this.bLN3R4.StrImgUp = "33_42";
            // 
            // bLN2R5
            // 
            this.bLN2R5.BtnText = "h";
            this.bLN2R5.BtnTextSize = 12;
            this.bLN2R5.Location = new System.Drawing.Point(160, 123);
            this.bLN2R5.Name = "bLN2R5";
            this.bLN2R5.NoteCaption = "Cancel";
            this.bLN2R5.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R5.Size = new System.Drawing.Size(33, 42);
            this.bLN2R5.StrImgDn = "33_42";
            this.bLN2R5.StrImgUp = "33_42";
            // 
            // bLN3R3
            // 
            this.bLN3R3.BtnText = "v";
            this.bLN3R3.BtnTextSize = 12;
            this.bLN3R3.Location = new System.Drawing.Point(144, 165);
            this.bLN3R3.Name = "bLN3R3";
            this.bLN3R3.NoteCaption = "Cancel";
            this.bLN3R3.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN3R3.Size = new System.Drawing.Size(33, 42);
            this.bLN3R3.StrImgDn = "33_42";
            this.bLN3R3.StrImgUp = "33_42";
            // 
            // bLN2R4
            // 
            this.bLN2R4.BtnText = "g";
            this.bLN2R4.BtnTextSize = 12;
            this.bLN2R4.Location = new System.Drawing.Point(128, 123);
            this.bLN2R4.Name = "bLN2R4";
            this.bLN2R4.NoteCaption = "Cancel";
            this.bLN2R4.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R4.Size = new System.Drawing.Size(33, 42);
            this.bLN2R4.StrImgDn = "33_42";
            this.bLN2R4.StrImgUp = "33_42";
            // 
            // bLN2R3
            // 
            this.bLN2R3.BtnText = "f";
            this.bLN2R3.BtnTextSize = 12;
            this.bLN2R3.Location = new System.Drawing.Point(96, 123);
            this.bLN2R3.Name = "bLN2R3";
            this.bLN2R3.NoteCaption = "Cancel";
            this.bLN2R3.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R3.Size = new System.Drawing.Size(33, 42);
            this.bLN2R3.StrImgDn = "33_42";
            this.bLN2R3.StrImgUp = "33_42";
            // 
            // bLN1R9
            // 
            this.bLN1R9.BtnText = "p";
            this.bLN1R9.BtnTextSize = 12;
            this.bLN1R9.Location = new System.Drawing.Point(288, 81);
            this.bLN1R9.Name = "bLN1R9";
            this.bLN1R9.NoteCaption = "Cancel";
            this.bLN1R9.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R9.Size = new System.Drawing.Size(33, 42);
            this.bLN1R9.StrImgDn = "33_42";
            this.bLN1R9.StrImgUp = "33_42";
            // 
            // bLN1R8
            // 
            this.bLN1R8.BtnText = "o";
            this.bLN1R8.BtnTextSize = 12;
            this.bLN1R8.Location = new System.Drawing.Point(256, 81);
            this.bLN1R8.Name = "bLN1R8";
            this.bLN1R8.NoteCaption = "Cancel";
            this.bLN1R8.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R8.Size = new System.Drawing.Size(33, 42);
            this.bLN1R8.StrImgDn = "33_42";
            this.bLN1R8.StrImgUp = "33_42";
            // 
            // bLN1R7
            // 
            this.bLN1R7.BtnText = "i";
            this.bLN1R7.BtnTextSize = 12;
            this.bLN1R7.Location = new System.Drawing.Point(224, 81);
            this.bLN1R7.Name = "bLN1R7";
            this.bLN1R7.NoteCaption = "Cancel";
            this.bLN1R7.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R7.Size = new System.Drawing.Size(33, 42);
            this.bLN1R7.StrImgDn = "33_42";
            this.bLN1R7.StrImgUp = "33_42";
            // 
            // bLN1R6
            // 
            this.bLN1R6.BtnText = "u";
            this.bLN1R6.BtnTextSize = 12;
            this.bLN1R6.Location = new System.Drawing.Point(192, 81);
            this.bLN1R6.Name = "bLN1R6";
            this.bLN1R6.NoteCaption = "Cancel";
            this.bLN1R6.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R6.Size = new System.Drawing.Size(33, 42);
            this.bLN1R6.StrImgDn = "33_42";
            this.bLN1R6.StrImgUp = "33_42";
            // 
            // bLN1R0
            // 
            this.bLN1R0.BtnText = "q";
            this.bLN1R0.BtnTextSize = 12;
            this.bLN1R0.Location = new System.Drawing.Point(0, 81);
            this.bLN1R0.Name = "bLN1R0";
            this.bLN1R0.NoteCaption = "Cancel";
            this.bLN1R0.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R0.Size = new System.Drawing.Size(33, 42);
            this.bLN1R0.StrImgDn = "33_42";
            this.bLN1R0.StrImgUp = "33_42";
            // 
            // btnBack
            // 
            this.btnBack.BtnText = "«";
            this.btnBack.BtnTextSize = 12;
            this.btnBack.Location = new System.Drawing.Point(274, 165);
            this.btnBack.Name = "btnBack";
            this.btnBack.NoteCaption = "Cancel";
            this.btnBack.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnBack.Size = new System.Drawing.Size(47, 42);
            this.btnBack.StrImgDn = "42_47_blu";
            this.btnBack.StrImgUp = "42_47_blu";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // bLN1R1
            // 
            this.bLN1R1.BtnText = "w";
            this.bLN1R1.BtnTextSize = 12;
            this.bLN1R1.Location = new System.Drawing.Point(32, 81);
            this.bLN1R1.Name = "bLN1R1";
            this.bLN1R1.NoteCaption = "Cancel";
            this.bLN1R1.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R1.Size = new System.Drawing.Size(33, 42);
            this.bLN1R1.StrImgDn = "33_42";
            this.bLN1R1.StrImgUp = "33_42";
            // 
            // bLN1R2
            // 
            this.bLN1R2.BtnText = "e";
            this.bLN1R2.BtnTextSize = 12;
            this.bLN1R2.Location = new System.Drawing.Point(64, 81);
            this.bLN1R2.Name = "bLN1R2";
            this.bLN1R2.NoteCaption = "Cancel";
            this.bLN1R2.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R2.Size = new System.Drawing.Size(33, 42);
            this.bLN1R2.StrImgDn = "33_42";
            this.bLN1R2.StrImgUp = "33_42";
            // 
            // bLN1R5
            // 
            this.bLN1R5.BtnText = "y";
            this.bLN1R5.BtnTextSize = 12;
            this.bLN1R5.Location = new System.Drawing.Point(160, 81);
            this.bLN1R5.Name = "bLN1R5";
            this.bLN1R5.NoteCaption = "Cancel";
            this.bLN1R5.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R5.Size = new System.Drawing.Size(33, 42);
            this.bLN1R5.StrImgDn = "33_42";
            this.bLN1R5.StrImgUp = "33_42";
            // 
            // bLN1R4
            // 
            this.bLN1R4.BtnText = "t";
            this.bLN1R4.BtnTextSize = 12;
            this.bLN1R4.Location = new System.Drawing.Point(128, 81);
            this.bLN1R4.Name = "bLN1R4";
            this.bLN1R4.NoteCaption = "Cancel";
            this.bLN1R4.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R4.Size = new System.Drawing.Size(33, 42);
            this.bLN1R4.StrImgDn = "33_42";
            this.bLN1R4.StrImgUp = "33_42";
            // 
            // bLN1R3
            // 
            this.bLN1R3.BtnText = "r";
            this.bLN1R3.BtnTextSize = 12;
            this.bLN1R3.Location = new System.Drawing.Point(96, 81);
            this.bLN1R3.Name = "bLN1R3";
            this.bLN1R3.NoteCaption = "Cancel";
            this.bLN1R3.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN1R3.Size = new System.Drawing.Size(33, 42);
            this.bLN1R3.StrImgDn = "33_42";
            this.bLN1R3.StrImgUp = "33_42";
            // 
            // bLN0R9
            // 
            this.bLN0R9.BtnText = "0";
            this.bLN0R9.BtnTextSize = 12;
            this.bLN0R9.Location = new System.Drawing.Point(288, 39);
            this.bLN0R9.Name = "bLN0R9";
            this.bLN0R9.NoteCaption = "Cancel";
            this.bLN0R9.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R9.Size = new System.Drawing.Size(33, 42);
            this.bLN0R9.StrImgDn = "33_42";
            this.bLN0R9.StrImgUp = "33_42";
            // 
            // bLN0R8
            // 
            this.bLN0R8.BtnText = "9";
            this.bLN0R8.BtnTextSize = 12;
            this.bLN0R8.Location = new System.Drawing.Point(256, 39);
            this.bLN0R8.Name = "bLN0R8";
            this.bLN0R8.NoteCaption = "Cancel";
            this.bLN0R8.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R8.Size = new System.Drawing.Size(33, 42);
            this.bLN0R8.StrImgDn = "33_42";
            this.bLN0R8.StrImgUp = "33_42";
            // 
            // bLN0R7
            // 
            this.bLN0R7.BtnText = "8";
            this.bLN0R7.BtnTextSize = 12;
            this.bLN0R7.Location = new System.Drawing.Point(224, 39);
            this.bLN0R7.Name = "bLN0R7";
            this.bLN0R7.NoteCaption = "Cancel";
            this.bLN0R7.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R7.Size = new System.Drawing.Size(33, 42);
            this.bLN0R7.StrImgDn = "33_42";
            this.bLN0R7.StrImgUp = "33_42";
            // 
            // bLN0R6
            // 
            this.bLN0R6.BtnText = "7";
            this.bLN0R6.BtnTextSize = 12;
            this.bLN0R6.Location = new System.Drawing.Point(192, 39);
            this.bLN0R6.Name = "bLN0R6";
            this.bLN0R6.NoteCaption = "Cancel";
            this.bLN0R6.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R6.Size = new System.Drawing.Size(33, 42);
            this.bLN0R6.StrImgDn = "33_42";
            this.bLN0R6.StrImgUp = "33_42";
            // 
            // bLN0R0
            // 
            this.bLN0R0.BtnText = "1";
            this.bLN0R0.BtnTextSize = 12;
            this.bLN0R0.Location = new System.Drawing.Point(0, 39);
            this.bLN0R0.Name = "bLN0R0";
            this.bLN0R0.NoteCaption = "Cancel";
            this.bLN0R0.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R0.Size = new System.Drawing.Size(33, 42);
            this.bLN0R0.StrImgDn = "33_42";
            this.bLN0R0.StrImgUp = "33_42";
            // 
            // bLN0R1
            // 
            this.bLN0R1.BtnText = "2";
            this.bLN0R1.BtnTextSize = 12;
            this.bLN0R1.Location = new System.Drawing.Point(32, 39);
            this.bLN0R1.Name = "bLN0R1";
            this.bLN0R1.NoteCaption = "Cancel";
            this.bLN0R1.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R1.Size = new System.Drawing.Size(33, 42);
            this.bLN0R1.StrImgDn = "33_42";
            this.bLN0R1.StrImgUp = "33_42";
            // 
            // bLN0R2
            // 
            this.bLN0R2.BtnText = "3";
            this.bLN0R2.BtnTextSize = 12;
            this.bLN0R2.Location = new System.Drawing.Point(64, 39);
            this.bLN0R2.Name = "bLN0R2";
            this.bLN0R2.NoteCaption = "Cancel";
            this.bLN0R2.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R2.Size = new System.Drawing.Size(33, 42);
            this.bLN0R2.StrImgDn = "33_42";
            this.bLN0R2.StrImgUp = "33_42";
            // 
            // bLN0R5
            // 
            this.bLN0R5.BtnText = "6";
            this.bLN0R5.BtnTextSize = 12;
            this.bLN0R5.Location = new System.Drawing.Point(160, 39);
            this.bLN0R5.Name = "bLN0R5";
            this.bLN0R5.NoteCaption = "Cancel";
            this.bLN0R5.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R5.Size = new System.Drawing.Size(33, 42);
            this.bLN0R5.StrImgDn = "33_42";
            this.bLN0R5.StrImgUp = "33_42";
            // 
            // bLN0R4
            // 
            this.bLN0R4.BtnText = "5";
            this.bLN0R4.BtnTextSize = 12;
            this.bLN0R4.Location = new System.Drawing.Point(128, 39);
            this.bLN0R4.Name = "bLN0R4";
            this.bLN0R4.NoteCaption = "Cancel";
            this.bLN0R4.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R4.Size = new System.Drawing.Size(33, 42);
            this.bLN0R4.StrImgDn = "33_42";
            this.bLN0R4.StrImgUp = "33_42";
            // 
            // bLN0R3
            // 
            this.bLN0R3.BtnText = "4";
            this.bLN0R3.BtnTextSize = 12;
            this.bLN0R3.Location = new System.Drawing.Point(96, 39);
            this.bLN0R3.Name = "bLN0R3";
            this.bLN0R3.NoteCaption = "Cancel";
            this.bLN0R3.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN0R3.Size = new System.Drawing.Size(33, 42);
            this.bLN0R3.StrImgDn = "33_42";
            this.bLN0R3.StrImgUp = "33_42";
            // 
            // bLN2R9
            // 
            this.bLN2R9.BtnText = ".";
            this.bLN2R9.BtnTextSize = 12;
            this.bLN2R9.Location = new System.Drawing.Point(288, 123);
            this.bLN2R9.Name = "bLN2R9";
            this.bLN2R9.NoteCaption = "Cancel";
            this.bLN2R9.NoteText = "Cancel the name change, and return to the previous screen.";
            this.bLN2R9.Size = new System.Drawing.Size(33, 42);
            this.bLN2R9.StrImgDn = "33_42";
            this.bLN2R9.StrImgUp = "33_42";
            // 
            // TextAZInputDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.bLN2R9);
            this.Controls.Add(this.bLN0R9);
            this.Controls.Add(this.pnlOuter);
            this.Controls.Add(this.btnSpace);
            this.Controls.Add(this.bLN0R8);
            this.Controls.Add(this.bLN0R0);
            this.Controls.Add(this.btnChangeLetterSet);
            this.Controls.Add(this.bLN1R3);
            this.Controls.Add(this.bLN0R7);
            this.Controls.Add(this.bLN1R4);
            this.Controls.Add(this.bLN2R8);
            this.Controls.Add(this.bLN1R5);
            this.Controls.Add(this.bLN0R6);
            this.Controls.Add(this.bLN1R2);
            this.Controls.Add(this.bLN2R7);
            this.Controls.Add(this.bLN1R1);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.bLN0R1);
            this.Controls.Add(this.bLN1R0);
            this.Controls.Add(this.bLN3R6);
            this.Controls.Add(this.bLN1R6);
            this.Controls.Add(this.bLN0R2);
            this.Controls.Add(this.bLN1R7);
            this.Controls.Add(this.bLN2R6);
            this.Controls.Add(this.bLN1R8);
            this.Controls.Add(this.bLN0R5);
            this.Controls.Add(this.bLN1R9);
            this.Controls.Add(this.bLN3R0);
            this.Controls.Add(this.bLN2R3);
            this.Controls.Add(this.bLN0R4);
            this.Controls.Add(this.bLN2R4);
            this.Controls.Add(this.bLN3R1);
            this.Controls.Add(this.bLN3R3);
            this.Controls.Add(this.bLN0R3);
            this.Controls.Add(this.bLN2R5);
            this.Controls.Add(this.bLN2R0);
            this.Controls.Add(this.bLN3R4);
            this.Controls.Add(this.bLN3R2);
            this.Controls.Add(this.bLN2R2);
            this.Controls.Add(this.bLN2R1);
            this.Controls.Add(this.bLN3R5);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextAZInputDialog";
            this.Text = "TextInput";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.TextInputDialog_Activated);
            this.Resize += new System.EventHandler(this.TextInputDialog_Resize);
            this.Load += new System.EventHandler(this.TextAZInputDialog_Load);
            this.Deactivate += new System.EventHandler(this.TextInputDialog_Deactivate);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TextAZInputDialog_Closing);
            this.pnlOuter.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlOuter;
        private System.Windows.Forms.Label lblTitle;
        private BelmeLor.Controls.PPCToolTipButton btnCancel;
        private BelmeLor.Controls.PPCToolTipButton btnOk;
        private BelmeLor.Controls.PPCToolTipButton btnBack;
        private System.Windows.Forms.Label lblRestriction;
        private BelmeLor.Controls.PPCToolTipButton bLN1R0;
        private BelmeLor.Controls.PPCToolTipButton bLN1R1;
        private BelmeLor.Controls.PPCToolTipButton bLN1R4;
        private BelmeLor.Controls.PPCToolTipButton bLN1R3;
        private BelmeLor.Controls.PPCToolTipButton bLN1R2;
        private BelmeLor.Controls.PPCToolTipButton bLN1R5;
        private System.Windows.Forms.Label lblRestrictionAlert;
        private System.Windows.Forms.TextBox txtResults;
        private BelmeLor.Controls.PPCToolTipButton bLN1R6;
        private BelmeLor.Controls.PPCToolTipButton bLN1R7;
        private BelmeLor.Controls.PPCToolTipButton bLN1R9;
        private BelmeLor.Controls.PPCToolTipButton bLN1R8;
        private BelmeLor.Controls.PPCToolTipButton bLN2R8;
        private BelmeLor.Controls.PPCToolTipButton bLN2R7;
        private BelmeLor.Controls.PPCToolTipButton bLN2R6;
        private BelmeLor.Controls.PPCToolTipButton bLN2R0;
        private BelmeLor.Controls.PPCToolTipButton bLN2R1;
        private BelmeLor.Controls.PPCToolTipButton bLN2R2;
        private BelmeLor.Controls.PPCToolTipButton bLN2R5;
        private BelmeLor.Controls.PPCToolTipButton bLN2R4;
        private BelmeLor.Controls.PPCToolTipButton bLN2R3;
        private BelmeLor.Controls.PPCToolTipButton bLN3R6;
        private BelmeLor.Controls.PPCToolTipButton bLN3R0;
        private BelmeLor.Controls.PPCToolTipButton bLN3R1;
        private BelmeLor.Controls.PPCToolTipButton bLN3R2;
        private BelmeLor.Controls.PPCToolTipButton bLN3R5;
        private BelmeLor.Controls.PPCToolTipButton bLN3R4;
        private BelmeLor.Controls.PPCToolTipButton bLN3R3;
        private BelmeLor.Controls.PPCToolTipButton btnChangeLetterSet;
        private BelmeLor.Controls.PPCToolTipButton btnSpace;
        private BelmeLor.Controls.PPCToolTipButton bLN0R9;
        private BelmeLor.Controls.PPCToolTipButton bLN0R8;
        private BelmeLor.Controls.PPCToolTipButton bLN0R7;
        private BelmeLor.Controls.PPCToolTipButton bLN0R6;
        private BelmeLor.Controls.PPCToolTipButton bLN0R0;
        private BelmeLor.Controls.PPCToolTipButton bLN0R1;
        private BelmeLor.Controls.PPCToolTipButton bLN0R2;
        private BelmeLor.Controls.PPCToolTipButton bLN0R5;
        private BelmeLor.Controls.PPCToolTipButton bLN0R4;
        private BelmeLor.Controls.PPCToolTipButton bLN0R3;
        private BelmeLor.Controls.PPCToolTipButton bLN2R9;
    }
}
