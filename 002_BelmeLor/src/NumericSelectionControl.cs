/*
 * Lets the user pick a grid size of 1 to 8 columns by 1 to 8 rows and previews it as a grid of
 * wheels. Buttons along the top set the width and buttons down the left set the height. Each click
 * recolors its row of buttons and, when both sides would be 7 or 8, cuts the other side to 6, then
 * rebuilds the grid through setupTemplate. setupTemplate gets a numeric template from
 * WheelTemplates and hands it, with a fresh all-false flag array, to the embedded wheelControl. It
 * then recolors both button rows with actualClick false, so it does not call itself again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BelmeLor;
using BelmeLor.Controls;
using System.ComponentModel;

namespace BelmeLor
{
    public class NumericSelectionControl : System.Windows.Forms.UserControl
    {

        /// <summary>
        /// Grid of wheels docked inside panel_WHControl. It is created in the constructor and given
        /// a new template on every size change.
        /// </summary>
        private BelmeLor.Controls.wheelControl whControl;
        /// <summary>
        /// Current template; replaced each time setupTemplate runs.
        /// </summary>
        private WHTemplate nWht;

        /// <summary>
        /// Current size in columns (width) and rows (height); both start at 4. The click handlers
        /// and the clamp in doHButtonsClick and doVButtonsClick change them, and setupTemplate
        /// reads them.
        /// </summary>
        private int width = 4;
        private int height = 4;

        /// <summary>
        /// One flag per wheel, sized width * height (16 for the first 4 x 4 grid). setupTemplate
        /// reallocates it all false, and the enable handler passes it to whControl.
        /// </summary>
        private bool[] wEnabled = new bool[16];       

        private bool isPPC = true;   //should always be TRUE!

        /// <summary>
        /// Highlight color for buttons at or below the chosen size; unchosen buttons get grey
        /// 222,222,222.
        /// </summary>
        private Color colSelected = Color.FromArgb(150,190,228);

        /*private neccessities */
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel_WHControl;

        /// <summary>
        /// hBtnN picks width N and vBtnN picks height N; the click handlers read N back from the
        /// fifth character of the button's Name.
        /// </summary>
        private System.Windows.Forms.Button hBtn8;
        private System.Windows.Forms.Button hBtn7;
        private System.Windows.Forms.Button hBtn3;
        private System.Windows.Forms.Button hBtn2;
        private System.Windows.Forms.Button vBtn1;
        private System.Windows.Forms.Button hBtn6;
        private System.Windows.Forms.Button hBtn4;
        private System.Windows.Forms.Button hBtn1;
        private System.Windows.Forms.Button hBtn5;
        private System.Windows.Forms.Button vBtn2;
        private System.Windows.Forms.Button vBtn3;
        private System.Windows.Forms.Button vBtn4;
        private System.Windows.Forms.Button vBtn5;
        private System.Windows.Forms.Button vBtn6;
        private System.Windows.Forms.Button vBtn7;
        private System.Windows.Forms.Button vBtn8;

        /// <summary>
        /// Returns 0 until whControl exists. TemplateSize below has no such check.
        /// </summary>
        public int NumericWidth
        {
            get
            {
                if (whControl != null)
                    return width;
                else return 0;
            }
        }
        public int NumericHeight
        {
            get
            {
                if (whControl != null)
                    return height;
                else return 0;
            }
        }
        public Size TemplateSize
        {
            get { return new Size(width, height); }
        }

        public NumericSelectionControl()
        {
            InitializeComponent();

            // Starting flag array for the 4 x 4 grid, all false; setupTemplate at the end of the
            // constructor replaces it.
            int bSize = width * height;
            bool[] bTyres = new bool[bSize];

            nWht = WheelTemplates.GetNumericTemplate(4, 4, true);


            for (int i = 0; i < bTyres.Length; i++)
            {
                bTyres[i] = false;
            }

            // whControl has to be built and parented before setupTemplate runs, because
            // setupTemplate calls changeWheelTemplate on it.
            whControl = new wheelControl(nWht, bTyres);
            whControl.Parent = this.panel_WHControl;
            this.panel_WHControl.Controls.Add(whControl);
            whControl.Dock = System.Windows.Forms.DockStyle.Fill;

            // The wheels only preview the size, so wheel selection is turned off.
            whControl.selection = wheelControl.selectionMode.DISABLED;

            // Replaces the wheel painting with drawWheel below.
            whControl.drawWh = new wheelControl.drawWheel(drawWheel);

            // Sets the designer's button colors to match the 4 x 4 size.
            this.setupTemplate(this.width, this.height);
        }

        /// <summary>
        /// Rebuilds the grid for tWidth x tHeight. For 7 x 6 it makes 42 all-false flags, fetches
        /// the template and repaints whControl straight away with Invalidate and Update.
        /// </summary>
        public void setupTemplate(int tWidth, int tHeight)
        {
            width = tWidth;
            height = tHeight;

            wEnabled = new bool[tWidth * tHeight];

            for (int i = 0; i < wEnabled.Length; i++)
            {
                wEnabled[i] = false;
            }

            nWht = WheelTemplates.GetNumericTemplate(tWidth, tHeight, true);

            whControl.changeWheelTemplate(nWht, wEnabled);
            whControl.Invalidate();
            whControl.Update();

            // actualClick false only recolors, so there is no loop back into setupTemplate. The
            // height passed on the next line is read after this call, so a height cut to 6 here
            // reaches doVButtonsClick.
            this.doHButtonsClick(width, false);
            this.doVButtonsClick(height, false);
        }

        /// <summary>
        /// Paint callback for each wheel: enabled wheels get the NODATA background and others the
        /// DISABLED one.
        /// </summary>
        public void drawWheel(
            wheelControl ctrl,
            Graphics BufferedGraphics,
            Rectangle bounds,
            bool selected,
            bool enabled,
            int wPos)
        {
            if(enabled)
                whControl.fillWheelBG(BufferedGraphics, wPos, bounds, BelmeLor.Controls.wheelControl.wheelColor.NODATA);
            else 
                whControl.fillWheelBG(BufferedGraphics, wPos, bounds, BelmeLor.Controls.wheelControl.wheelColor.DISABLED);
         
        }

        /// <summary>
        /// Only hBtn2 to hBtn8 are wired here, so the parsed digit is 2 to 8; for "hBtn7",
        /// Substring(4, 1) gives "7".
        /// </summary>
        private void HButton_Click(object sender, EventArgs e)
        {
            width = Int32.Parse(((System.Windows.Forms.Button)sender).Name.Substring(4, 1));

            doHButtonsClick(width, true);           
        }

        private void VButton_Click(object sender, EventArgs e)
        {
            height = Int32.Parse(((System.Windows.Forms.Button)sender).Name.Substring(4, 1));

            doVButtonsClick(height, true);            
        }

        /// <summary>
        /// Sets the width and recolors the top buttons. If actualClick is true it also rebuilds the
        /// grid.
        /// </summary>
        public void doHButtonsClick(int templateWidth, bool actualClick)
        {
            width = templateWidth;
            
            // A disabled control greys every top button and writes Gray text on them, whatever the
            // width.
            if (this.Enabled)
            {
                // hBtn1 is always highlighted because 1 is the smallest width; it is disabled in
                // the designer and has no click handler.
                this.hBtn1.BackColor = this.colSelected;
                this.hBtn1.ForeColor = Color.Black;

                this.hBtn2.BackColor = width > 1 ? this.colSelected : Color.FromArgb(222, 222, 222);
                this.hBtn2.ForeColor = Color.Black;

                this.hBtn3.BackColor = width > 2 ? this.colSelected : Color.FromArgb(222, 222, 222);
                this.hBtn3.ForeColor = Color.Black;

                this.hBtn4.BackColor = width > 3 ? this.colSelected : Color.FromArgb(222, 222, 222);
                this.hBtn4.ForeColor = Color.Black;

                this.hBtn5.BackColor = width > 4 ? this.colSelected : Color.FromArgb(222, 222, 222);
                this.hBtn5.ForeColor = Color.Black;

                this.hBtn6.BackColor = width > 5 ? this.colSelected : Color.FromArgb(222, 222, 222);
                this.hBtn6.ForeColor = Color.Black;

                this.hBtn7.BackColor = width > 6 ? this.colSelected : Color.FromArgb(222, 222, 222);
                this.hBtn7.ForeColor = Color.Black;

                // Width 8 is the largest, so only equality needs testing.
                this.hBtn8.BackColor = width == 8 ? this.colSelected : Color.FromArgb(222, 222, 222);
                this.hBtn8.ForeColor = Color.Black;

                // Limits the grid: both sides cannot be 7 or 8 together. With width 4 and height
                // 8, clicking 7 here gives width 7 and height 6, vBtn7 and vBtn8 turn grey, and
                // setupTemplate(7, 6) follows.
                if ((width == 8 || width == 7) && (height == 8 || height == 7))
                {
                    this.height = 6;
                    this.vBtn7.BackColor = this.vBtn8.BackColor = Color.FromArgb(222, 222, 222);
                }
            }
            else
            {
                this.hBtn1.BackColor = Color.FromArgb(222, 222, 222);
                this.hBtn1.ForeColor = Color.Gray;

                this.hBtn2.BackColor = Color.FromArgb(222, 222, 222);
                this.hBtn2.ForeColor = Color.Gray;

                this.hBtn3.BackColor = Color.FromArgb(222, 222, 222);
                this.hBtn3.ForeColor = Color.Gray;

                this.hBtn4.BackColor = Color.FromArgb(222, 222, 222);
                this.hBtn4.ForeColor = Color.Gray;

                this.hBtn5.BackColor = Color.FromArgb(222, 222, 222);
                this.hBtn5.ForeColor = Color.Gray;

                this.hBtn6.BackColor = Color.FromArgb(222, 222, 222);
                this.hBtn6.ForeColor = Color.Gray;

                this.hBtn7.BackColor = Color.FromArgb(222, 222, 222);
                this.hBtn7.ForeColor = Color.Gray;

                this.hBtn8.BackColor = Color.FromArgb(222, 222, 222);
                this.hBtn8.ForeColor = Color.Gray;
            }

            // Only real clicks rebuild the grid; calls from setupTemplate and the enable handler
            // pass false.
            if (actualClick)
            {
                this.setupTemplate(width, height);

                whControl.Invalidate();
            }
        }

        /// <summary>
        /// Mirror of doHButtonsClick for the height and the left buttons. Its clamp cuts the width
        /// to 6 and greys hBtn7 and hBtn8.
        /// </summary>
        public void doVButtonsClick(int templateHeight, bool actualClick)
        {
            height = templateHeight;

            if (this.Enabled)
            {
                this.vBtn1.BackColor = this.colSelected;
                this.vBtn1.ForeColor = Color.Black;

                this.vBtn2.BackColor = height > 1 ? this.colSelected : Color.FromArgb(222, 222, 222);
                this.vBtn2.ForeColor = Color.Black;

                this.vBtn3.BackColor = height > 2 ? this.colSelected : Color.FromArgb(222, 222, 222);
                this.vBtn3.ForeColor = Color.Black;

                this.vBtn4.BackColor = height > 3 ? this.colSelected : Color.FromArgb(222, 222, 222);
                this.vBtn4.ForeColor = Color.Black;

                this.vBtn5.BackColor = height > 4 ? this.colSelected : Color.FromArgb(222, 222, 222);
                this.vBtn5.ForeColor = Color.Black;

                this.vBtn6.BackColor = height > 5 ? this.colSelected : Color.FromArgb(222, 222, 222);
                this.vBtn6.ForeColor = Color.Black;

                this.vBtn7.BackColor = height > 6 ? this.colSelected : Color.FromArgb(222, 222, 222);
                this.vBtn7.ForeColor = Color.Black;

                this.vBtn8.BackColor = height == 8 ? this.colSelected : Color.FromArgb(222, 222, 222);
                this.vBtn8.ForeColor = Color.Black;

                // Runs after the height buttons are colored, so a cut width is shown only on hBtn7
                // and hBtn8 until the next recolor.
                if ((width == 8 || width == 7) && (height == 8 || height == 7))
                {
                    this.width = 6;
                    this.hBtn7.BackColor = this.hBtn8.BackColor = Color.FromArgb(222, 222, 222);
                }
            }
            else
            {
                this.vBtn1.BackColor = Color.FromArgb(222, 222, 222);
                this.vBtn1.ForeColor = Color.Gray;

                this.vBtn2.BackColor = Color.FromArgb(222, 222, 222);
                this.vBtn2.ForeColor = Color.Gray;

                this.vBtn3.BackColor = Color.FromArgb(222, 222, 222);
                this.vBtn3.ForeColor = Color.Gray;

                this.vBtn4.BackColor = Color.FromArgb(222, 222, 222);
                this.vBtn4.ForeColor = Color.Gray;

                this.vBtn5.BackColor = Color.FromArgb(222, 222, 222);
                this.vBtn5.ForeColor = Color.Gray;

                this.vBtn6.BackColor = Color.FromArgb(222, 222, 222);
                this.vBtn6.ForeColor = Color.Gray;

                this.vBtn7.BackColor = Color.FromArgb(222, 222, 222);
                this.vBtn7.ForeColor = Color.Gray;

                this.vBtn8.BackColor = Color.FromArgb(222, 222, 222);
                this.vBtn8.ForeColor = Color.Gray;
            }

            if (actualClick)
            {
                this.setupTemplate(width, height);

                whControl.Invalidate();
            }
        }

        /// <summary>
        /// Runs whenever Enabled changes. It recolors both button rows for the new state, then lets
        /// whControl enable or disable its wheels using wEnabled.
        /// </summary>
        private void NumericSelectionControl_EnabledChanged(object sender, EventArgs e)
        {
            // Set to false in both directions; whControl.Enabled is not turned back on here.
            whControl.Enabled = false;

            doHButtonsClick(width, false);
            doVButtonsClick(height, false);

            whControl.doWheelEnableDisable(this.wEnabled, this.Enabled);
            
        }

        private void Btn_MouseDown(object sender, MouseEventArgs e)
        {
            if (!isPPC)
            {
                Button p = (Button)sender;
            }
        }

        private void Btn_MouseUp(object sender, MouseEventArgs e)
        {
            if (!isPPC)
            {
                Button p = (Button)sender;
            }
        }
    
        #region WINDOWS CE CONTROL

        /// <summary>
        /// Places the top buttons at y 0 in 24-pixel steps from x 26, and the left buttons at x 0
        /// in 25-pixel steps from y 26, around the 193 x 200 wheel panel. The colors set here are
        /// overwritten when the constructor calls setupTemplate.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel_WHControl = new System.Windows.Forms.Panel();
            this.hBtn8 = new System.Windows.Forms.Button();
            this.hBtn7 = new System.Windows.Forms.Button();
            this.hBtn3 = new System.Windows.Forms.Button();
            this.hBtn2 = new System.Windows.Forms.Button();
            this.vBtn1 = new System.Windows.Forms.Button();
            this.hBtn6 = new System.Windows.Forms.Button();
            this.hBtn4 = new System.Windows.Forms.Button();
            this.hBtn1 = new System.Windows.Forms.Button();
            this.hBtn5 = new System.Windows.Forms.Button();
            this.vBtn2 = new System.Windows.Forms.Button();
            this.vBtn3 = new System.Windows.Forms.Button();
            this.vBtn4 = new System.Windows.Forms.Button();
            this.vBtn5 = new System.Windows.Forms.Button();
            this.vBtn6 = new System.Windows.Forms.Button();
            this.vBtn7 = new System.Windows.Forms.Button();
            this.vBtn8 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // panel_WHControl
            // 
            this.panel_WHControl.BackColor = System.Drawing.SystemColors.Control;
            this.panel_WHControl.Location = new System.Drawing.Point(24, 25);
            this.panel_WHControl.Name = "panel_WHControl";
            this.panel_WHControl.Size = new System.Drawing.Size(193, 200);
            // 
            // hBtn8
            // 
            this.hBtn8.BackColor = System.Drawing.Color.FromArgb(222, 222, 222);
            this.hBtn8.Font = new System.Drawing.Font("Arial", 11.0F, System.Drawing.FontStyle.Bold);
            this.hBtn8.Location = new System.Drawing.Point(194, 0);
            this.hBtn8.Name = "hBtn8";
            this.hBtn8.Size = new System.Drawing.Size(23, 24);
            this.hBtn8.TabIndex = 42;
            this.hBtn8.Text = "8";
            this.hBtn8.Click += new System.EventHandler(this.HButton_Click);
            // 
            // hBtn7
            // 
            this.hBtn7.BackColor = System.Drawing.Color.FromArgb(222, 222, 222);
            this.hBtn7.Font = new System.Drawing.Font("Arial", 11.0F, System.Drawing.FontStyle.Bold);
            this.hBtn7.Location = new System.Drawing.Point(170, 0);
            this.hBtn7.Name = "hBtn7";
            this.hBtn7.Size = new System.Drawing.Size(23, 24);
            this.hBtn7.TabIndex = 41;
            this.hBtn7.Text = "7";
            this.hBtn7.Click += new System.EventHandler(this.HButton_Click);
            // 
            // hBtn3
            // 
            this.hBtn3.BackColor = System.Drawing.Color.FromArgb(150, 190, 228);
            this.hBtn3.Font = new System.Drawing.Font("Arial", 11.0F, System.Drawing.FontStyle.Bold);
            this.hBtn3.ForeColor = System.Drawing.Color.Black;
            this.hBtn3.Location = new System.Drawing.Point(74, 0);
            this.hBtn3.Name = "hBtn3";
            this.hBtn3.Size = new System.Drawing.Size(23, 24);
            this.hBtn3.TabIndex = 37;
            this.hBtn3.Text = "3";
            this.hBtn3.Click += new System.EventHandler(this.HButton_Click);
            // 
            // hBtn2
            // 
            this.hBtn2.BackColor = System.Drawing.Color.FromArgb(150, 190, 228);
            this.hBtn2.Font = new System.Drawing.Font("Arial", 11.0F, System.Drawing.FontStyle.Bold);
            this.hBtn2.ForeColor = System.Drawing.Color.Gray;
            this.hBtn2.Location = new System.Drawing.Point(50, 0);
            this.hBtn2.Name = "hBtn2";
            this.hBtn2.Size = new System.Drawing.Size(23, 24);
            this.hBtn2.TabIndex = 36;
            this.hBtn2.Text = "2";
            this.hBtn2.Click += new System.EventHandler(this.HButton_Click);
            // 
            // vBtn1
            // 
            this.vBtn1.BackColor = System.Drawing.Color.FromArgb(150, 190, 228);
            this.vBtn1.Enabled = false;
            this.vBtn1.Font = new System.Drawing.Font("Arial", 11.0F, System.Drawing.FontStyle.Bold);
            this.vBtn1.ForeColor = System.Drawing.Color.Gray;
            this.vBtn1.Location = new System.Drawing.Point(0, 26);
            this.vBtn1.Name = "vBtn1";
            this.vBtn1.Size = new System.Drawing.Size(23, 24);
            this.vBtn1.TabIndex = 43;
            this.vBtn1.Text = "1";
            // 
            // hBtn6
            // 
            this.hBtn6.BackColor = System.Drawing.Color.FromArgb(222, 222, 222);
            this.hBtn6.Font = new System.Drawing.Font("Arial", 11.0F, System.Drawing.FontStyle.Bold);
            this.hBtn6.Location = new System.Drawing.Point(146, 0);
            this.hBtn6.Name = "hBtn6";
            this.hBtn6.Size = new System.Drawing.Size(23, 24);
            this.hBtn6.TabIndex = 40;
            this.hBtn6.Text = "6";
            this.hBtn6.Click += new System.EventHandler(this.HButton_Click);
            // 
            // hBtn4
            // 
            this.hBtn4.BackColor = System.Drawing.Color.FromArgb(150, 190, 228);
            this.hBtn4.Font = new System.Drawing.Font("Arial", 11.0F, System.Drawing.FontStyle.Bold);
            this.hBtn4.ForeColor = System.Drawing.Color.Black;
            this.hBtn4.Location = new System.Drawing.Point(98, 0);
            this.hBtn4.Name = "hBtn4";
            this.hBtn4.Size = new System.Drawing.Size(23, 24);
            this.hBtn4.TabIndex = 38;
            this.hBtn4.Text = "4";
            this.hBtn4.Click += new System.EventHandler(this.HButton_Click);
            // 
            // hBtn1
            // 
            this.hBtn1.BackColor = System.Drawing.Color.FromArgb(150, 190, 228);
            this.hBtn1.Enabled = false;
            this.hBtn1.Font = new System.Drawing.Font("Arial", 11.0F, System.Drawing.FontStyle.Bold);
            this.hBtn1.ForeColor = System.Drawing.Color.Gray;
            this.hBtn1.Location = new System.Drawing.Point(26, 0);
            this.hBtn1.Name = "hBtn1";
            this.hBtn1.Size = new System.Drawing.Size(23, 24);
            this.hBtn1.TabIndex = 35;
            this.hBtn1.Text = "1";
            // 
            // hBtn5
            // 
            this.hBtn5.BackColor = System.Drawing.Color.FromArgb(222, 222, 222);
            this.hBtn5.Font = new System.Drawing.Font("Arial", 11.0F, System.Drawing.FontStyle.Bold);
            this.hBtn5.Location = new System.Drawing.Point(122, 0);
            this.hBtn5.Name = "hBtn5";
            this.hBtn5.Size = new System.Drawing.Size(23, 24);
            this.hBtn5.TabIndex = 39;
            this.hBtn5.Text = "5";
            this.hBtn5.Click += new System.EventHandler(this.HButton_Click);
            // 
            // vBtn2
            // 
            this.vBtn2.BackColor = System.Drawing.Color.FromArgb(150, 190, 228);
            this.vBtn2.Font = new System.Drawing.Font("Arial", 11.0F, System.Drawing.FontStyle.Bold);
            this.vBtn2.ForeColor = System.Drawing.Color.Gray;
            this.vBtn2.Location = new System.Drawing.Point(0, 51);
            this.vBtn2.Name = "vBtn2";
            this.vBtn2.Size = new System.Drawing.Size(23, 24);
            this.vBtn2.TabIndex = 51;
            this.vBtn2.Text = "2";
            this.vBtn2.Click += new System.EventHandler(this.VButton_Click);
            // 
            // vBtn3
            // 
            this.vBtn3.BackColor = System.Drawing.Color.FromArgb(150, 190, 228);
            this.vBtn3.Font = new System.Drawing.Font("Arial", 11.0F, System.Drawing.FontStyle.Bold);
            this.vBtn3.ForeColor = System.Drawing.Color.Black;
            this.vBtn3.Location = new System.Drawing.Point(0, 76);
            this.vBtn3.Name = "vBtn3";
            this.vBtn3.Size = new System.Drawing.Size(23, 24);
            this.vBtn3.TabIndex = 52;
            this.vBtn3.Text = "3";
            this.vBtn3.Click += new System.EventHandler(this.VButton_Click);
            // 
            // vBtn4
            // 
            this.vBtn4.BackColor = System.Drawing.Color.FromArgb(150, 190, 228);
            this.vBtn4.Font = new System.Drawing.Font("Arial", 11.0F, System.Drawing.FontStyle.Bold);
            this.vBtn4.ForeColor = System.Drawing.Color.Black;
            this.vBtn4.Location = new System.Drawing.Point(0, 101);
            this.vBtn4.Name = "vBtn4";
            this.vBtn4.Size = new System.Drawing.Size(23, 24);
            this.vBtn4.TabIndex = 53;
            this.vBtn4.Text = "4";
            this.vBtn4.Click += new System.EventHandler(this.VButton_Click);
            // 
            // vBtn5
            // 
            this.vBtn5.BackColor = System.Drawing.Color.FromArgb(222, 222, 222);
            this.vBtn5.Font = new System.Drawing.Font("Arial", 11.0F, System.Drawing.FontStyle.Bold);
            this.vBtn5.ForeColor = System.Drawing.Color.Black;
            this.vBtn5.Location = new System.Drawing.Point(0, 126);
            this.vBtn5.Name = "vBtn5";
            this.vBtn5.Size = new System.Drawing.Size(23, 24);
            this.vBtn5.TabIndex = 54;
            this.vBtn5.Text = "5";
            this.vBtn5.Click += new System.EventHandler(this.VButton_Click);
            // 
            // vBtn6
            // 
            this.vBtn6.BackColor = System.Drawing.Color.FromArgb(222, 222, 222);
            this.vBtn6.Font = new System.Drawing.Font("Arial", 11.0F, System.Drawing.FontStyle.Bold);
            this.vBtn6.ForeColor = System.Drawing.Color.Black;
            this.vBtn6.Location = new System.Drawing.Point(0, 151);
            this.vBtn6.Name = "vBtn6";
            this.vBtn6.Size = new System.Drawing.Size(23, 24);
            this.vBtn6.TabIndex = 55;
            this.vBtn6.Text = "6";
            this.vBtn6.Click += new System.EventHandler(this.VButton_Click);
            // 
            // vBtn7
            // 
            this.vBtn7.BackColor = System.Drawing.Color.FromArgb(222, 222, 222);
            this.vBtn7.Font = new System.Drawing.Font("Arial", 11.0F, System.Drawing.FontStyle.Bold);
            this.vBtn7.ForeColor = System.Drawing.Color.Black;
            this.vBtn7.Location = new System.Drawing.Point(0, 176);
            this.vBtn7.Name = "vBtn7";
            this.vBtn7.Size = new System.Drawing.Size(23, 24);
            this.vBtn7.TabIndex = 56;
            this.vBtn7.Text = "7";
            this.vBtn7.Click += new System.EventHandler(this.VButton_Click);
            // 
            // vBtn8
            // 
            this.vBtn8.BackColor = System.Drawing.Color.FromArgb(222, 222, 222);
            this.vBtn8.Font = new System.Drawing.Font("Arial", 11.0F, System.Drawing.FontStyle.Bold);
            this.vBtn8.ForeColor = System.Drawing.Color.Black;
            this.vBtn8.Location = new System.Drawing.Point(0, 201);
            this.vBtn8.Name = "vBtn8";
            this.vBtn8.Size = new System.Drawing.Size(23, 24);
            this.vBtn8.TabIndex = 57;
            this.vBtn8.Text = "8";
            this.vBtn8.Click += new System.EventHandler(this.VButton_Click);
            // 
            // NumericSelectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.hBtn2);
            this.Controls.Add(this.hBtn4);
            this.Controls.Add(this.hBtn5);
            this.Controls.Add(this.vBtn8);
            this.Controls.Add(this.hBtn6);
            this.Controls.Add(this.panel_WHControl);
            this.Controls.Add(this.hBtn8);
            this.Controls.Add(this.vBtn1);
            this.Controls.Add(this.hBtn3);
            this.Controls.Add(this.vBtn3);
            this.Controls.Add(this.hBtn1);
            this.Controls.Add(this.vBtn7);
            this.Controls.Add(this.hBtn7);
            this.Controls.Add(this.vBtn6);
            this.Controls.Add(this.vBtn4);
            this.Controls.Add(this.vBtn5);
            this.Controls.Add(this.vBtn2);
            this.Name = "NumericSelectionControl";
            this.Size = new System.Drawing.Size(217, 225);
            this.EnabledChanged += new System.EventHandler(this.NumericSelectionControl_EnabledChanged);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
