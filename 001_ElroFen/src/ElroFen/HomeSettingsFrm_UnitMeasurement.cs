/*
 * Shows a modal dialog for choosing pressure, temperature and altitude units, which are stored as
 * flags on TSSettings.Instance. The constructor builds one of two hand-written layouts according
 * to screen height. It then fills the button captions from the settings. Each toggle button flips
 * its flag and refreshes its own caption straight away, so a change is kept before OK is pressed.
 * OK sets DialogResult to Yes, which ends the modal loop run by TSForm.ShowDialog(owner).
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BelmeLor;
using ElroFen;

namespace ElroFen
{
    public class HomeSettingsFrm_UnitMeasurement : TSForm
    {
        private System.ComponentModel.IContainer components;

        public string result;
        public string original;
        /// <summary>
        /// Read only by populateFields; when true, it hides the altitude button and label.
        /// </summary>
        public bool hideAltitude;

        public HomeSettingsFrm_UnitMeasurement()
        {
            // Chooses the layout by primary screen height. A height of 640 gets the compact
            // layout, and 641 or more gets the taller one. Both methods assign the same fields, so
            // the code after this works with either.
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height < 641)
                InitializeComponent320();
            else InitializeComponent800();

            // Hides the altitude row before populateFields runs. In the code shown here, the row
            // stays hidden whatever hideAltitude holds.
            btnAltitude.Visible = lblAltitude.Visible = false; populateFields();
        }
        /// <summary>
        /// Runs from the constructor, after a layout method has created the controls, so
        /// hideAltitude is read with whatever value it has at construction.
        /// </summary>
        private void populateFields()
        {
            // Replaces the designer's ControlLight background with White so the labels match
            // pnlInner's white background.
            lblPress.BackColor = lblTemp.BackColor = lblAltitude.BackColor = Color.White;
            // Overwrites the designer's placeholder captions with the current settings. Each
            // mapping must match the one in the matching click handler.
            btnAltitude.BtnText = TSSettings.Instance.IsMeters ? "Meters" : "Feet";
            btnPressure.BtnText = TSSettings.Instance.IsKPA ? "kPa" : "PSI";
            btnTemperature.BtnText = TSSettings.Instance.IsCelsius ? "Celsius" : "Farenheit";
            if (hideAltitude) { btnAltitude.Hide(); lblAltitude.Hide(); }
        }

        private void btnOK_click(object sender, System.EventArgs e)
        {
            Fullscreen.DontDeactivate = true;
            // Assigning DialogResult closes the modal form. TSForm.ShowDialog then removes it from
            // formStack and returns Yes. Because Yes is not Ignore, the owner is not closed in
            // cascade.
            DialogResult = DialogResult.Yes; 
        }

        private void btnAltitude_click(object sender, EventArgs e)
        {
            // Writes the new value straight into the shared settings on every click. Two clicks
            // restore the original unit, and nothing here undoes a change on close.
            TSSettings.Instance.IsMeters = !TSSettings.Instance.IsMeters;
            btnAltitude.BtnText = TSSettings.Instance.IsMeters ? "Meters" : "Feet";
        }

        private void btnTemperature_click(object sender, EventArgs e)
        {
            // Same toggle pattern as altitude: flip the shared flag, then refresh the caption from
            // the new value.
            TSSettings.Instance.IsCelsius = !TSSettings.Instance.IsCelsius;
            btnTemperature.BtnText = TSSettings.Instance.IsCelsius ? "Celsius" : "Farenheit";
        }

        private void btnPressure_click(object sender, EventArgs e)
        {
            // Same toggle pattern; the caption is read back from the setting rather than from the
            // old button text.
            TSSettings.Instance.IsKPA = !TSSettings.Instance.IsKPA;
            btnPressure.BtnText = TSSettings.Instance.IsKPA ? "kPa" : "PSI";
        }

        private void HomeSettingsFrm_UnitMeasurement_Resize(object sender, EventArgs e)
        {
            // Runs whenever the form resizes. Only InitializeComponent800 subscribes this handler,
            // so the compact layout never calls it.
            MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base class disposal runs whether or not disposing is true, and whether or not
            // components is null.
            base.Dispose(disposing);
        }

        #region Forms Designer
        /// <summary>
        /// Builds the layout for screens taller than 640 pixels. Every button and label sits inside
        /// pnlInner, which sits inside pnlOuter.
        /// </summary>
        void InitializeComponent800()
        {
            label2 = new Label();
            pnlOuter = new Panel();
            pnlInner = new Panel();
            btnAltitude = new BelmeLor.Controls.PPCToolTipButton();
            btnPressure = new BelmeLor.Controls.PPCToolTipButton();
            btnTemperature = new BelmeLor.Controls.PPCToolTipButton();
            lblPress = new Label();
            lblTemp = new Label();
            lblAltitude = new Label();
            btnOk = new BelmeLor.Controls.PPCToolTipButton();
            // Layout is suspended while the children are added and positioned, then resumed
            // together at the end of the method.
            pnlOuter.SuspendLayout();
            pnlInner.SuspendLayout();
            SuspendLayout();
            // 
            // label2
            // 
            label2.BackColor = System.Drawing.Color.RoyalBlue;
            label2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            label2.ForeColor = System.Drawing.Color.White;
            label2.Location = new System.Drawing.Point(2, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(212, 20);
            label2.Text = "Units of Measurement";
            // 
            // pnlOuter
            // 
            pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            // WinForms puts earlier-added controls on top of the z-order. That means label2 (y 0
            // to 20) is drawn above pnlInner, which starts at y 20.
            pnlOuter.Controls.Add(label2);
            pnlOuter.Controls.Add(pnlInner);
            pnlOuter.Location = new System.Drawing.Point(1, 1);
            pnlOuter.Name = "pnlOuter";
            pnlOuter.Size = new System.Drawing.Size(238, 398);
            // 
            // pnlInner
            // 
            pnlInner.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            pnlInner.BackColor = System.Drawing.Color.White;
            // TSForm's closing cleanup only descends into plain Panel containers. Keeping the
            // buttons inside pnlInner lets it reach them.
            pnlInner.Controls.Add(btnAltitude);
            pnlInner.Controls.Add(btnPressure);
            pnlInner.Controls.Add(btnTemperature);
            pnlInner.Controls.Add(lblPress);
            pnlInner.Controls.Add(lblTemp);
            pnlInner.Controls.Add(lblAltitude);
            pnlInner.Controls.Add(btnOk);
            pnlInner.Location = new System.Drawing.Point(3, 20);
            pnlInner.Name = "pnlInner";
            pnlInner.Size = new System.Drawing.Size(232, 375);
            // 
            // btnAltitude
            // 
            btnAltitude.BtnText = "Meters";
            btnAltitude.BtnTextSize = 12;
            // Buttons sit at x 100 and rows are 50 pixels apart: y 70, 120 and 170.
            btnAltitude.Location = new System.Drawing.Point(100, 170);
            btnAltitude.Name = "btnAltitude";
            btnAltitude.NoteCaption = "Altitude Units";
            btnAltitude.NoteText = "Use this option to toggle meters or feet for the altitude measurement.";
            btnAltitude.Size = new System.Drawing.Size(120, 37);
            btnAltitude.StrImgDn = "37_120";
            btnAltitude.StrImgUp = "37_120";
            btnAltitude.Click += new System.EventHandler(this.btnAltitude_click);
            // 
            // btnPressure
            // 
            btnPressure.BtnText = "PSI";
            btnPressure.BtnTextSize = 12;
            btnPressure.Location = new System.Drawing.Point(100, 70);
            btnPressure.Name = "btnPressure";
            btnPressure.NoteCaption = "Pressure Units";
            btnPressure.NoteText = "Use this option to toggle PSI or kPa for the pressure measurement.";
            btnPressure.Size = new System.Drawing.Size(120, 37);
            btnPressure.StrImgDn = "37_120";
            btnPressure.StrImgUp = "37_120";
            btnPressure.Click += new System.EventHandler(this.btnPressure_click);
            // 
            // btnTemperature
            // 
            btnTemperature.BtnText = "Celsius";
            btnTemperature.BtnTextSize = 12;
            btnTemperature.Location = new System.Drawing.Point(100, 120);
            btnTemperature.Name = "btnTemperature";
            btnTemperature.NoteCaption = "Temperature Units";
            btnTemperature.NoteText = "Use this option to toggle Celsius or Farenheit for the temperature measurement.";
            btnTemperature.Size = new System.Drawing.Size(120, 37);
            btnTemperature.StrImgDn = "37_120";
            btnTemperature.StrImgUp = "37_120";
            btnTemperature.Click += new System.EventHandler(this.btnTemperature_click);
            // 
            // lblPress
            // 
            lblPress.BackColor = System.Drawing.SystemColors.ControlLight;
            // Each label spans x 12 to 110, so it overlaps its button (from x 100) by 10 pixels.
            // Buttons were added to pnlInner first, so they draw above the labels. Label bottoms
            // (75+32 = 107) line up with button bottoms (70+37 = 107).
            lblPress.Location = new System.Drawing.Point(12, 75);
            lblPress.Name = "lblPress";
            lblPress.Size = new System.Drawing.Size(98, 32);
            lblPress.Text = "Pressure:";
            // 
            // lblTemp
            // 
            lblTemp.BackColor = System.Drawing.SystemColors.ControlLight;
            lblTemp.Location = new System.Drawing.Point(12, 125);
            lblTemp.Name = "lblTemp";
            lblTemp.Size = new System.Drawing.Size(98, 32);
            lblTemp.Text = "Temperature:";
            // 
            // lblAltitude
            // 
            lblAltitude.BackColor = System.Drawing.SystemColors.ControlLight;
            lblAltitude.Location = new System.Drawing.Point(12, 175);
            lblAltitude.Name = "lblAltitude";
            lblAltitude.Size = new System.Drawing.Size(98, 32);
            lblAltitude.Text = "Altitude:";
            // 
            // btnOk
            // 
            btnOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            btnOk.BtnText = "OK";
            btnOk.BtnTextSize = 12;
            btnOk.Location = new System.Drawing.Point(168, 330);
            btnOk.Name = "btnOk";
            btnOk.NoteCaption = "OK";
            btnOk.NoteText = "Set the device name to the contents of the input field.";
            btnOk.Size = new System.Drawing.Size(55, 37);
            btnOk.StrImgDn = "37_55";
            btnOk.StrImgUp = "37_55";
            btnOk.Click += new System.EventHandler(this.btnOK_click);
            // 
            // HomeSettingsFrm_UnitMeasurement
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            // The form opens maximized, so this client size is replaced by the screen area. The
            // 238-pixel-wide pnlOuter keeps its own size.
            ClientSize = new System.Drawing.Size(638, 455);
            ControlBox = false;
            Controls.Add(pnlOuter);
            Location = new System.Drawing.Point(0, 0);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "HomeSettingsFrm_UnitMeasurement";
            Text = "BelmeLor Mobile";
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            // This is the only place the Resize handler is attached.
            Resize += new EventHandler(HomeSettingsFrm_UnitMeasurement_Resize);
            // ResumeLayout(false) re-enables layout without forcing an immediate pass.
            pnlOuter.ResumeLayout(false);
            pnlInner.ResumeLayout(false);
            ResumeLayout(false);
        }
        /// <summary>
        /// Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent320()
        {
            // Builds the compact layout for screens 640 pixels high or less. The three toggle
            // buttons sit directly in pnlOuter, while the labels and OK button sit in pnlInner.
            label2 = new Label();
            pnlOuter = new Panel();
            btnPressure = new BelmeLor.Controls.PPCToolTipButton();
            btnAltitude = new BelmeLor.Controls.PPCToolTipButton();
            btnTemperature = new BelmeLor.Controls.PPCToolTipButton();
            pnlInner = new Panel();
            lblPress = new Label();
            lblTemp = new Label();
            lblAltitude = new Label();
            btnOk = new BelmeLor.Controls.PPCToolTipButton();
            pnlOuter.SuspendLayout();
            pnlInner.SuspendLayout();
            SuspendLayout();
            // 
            // label2
            // 
            label2.BackColor = System.Drawing.Color.RoyalBlue;
            label2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            label2.ForeColor = System.Drawing.Color.White;
            label2.Location = new System.Drawing.Point(2, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(212, 20);
            label2.Text = "Units of Measurement";
            // 
            // pnlOuter
            // 
            pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            // These buttons are added to pnlOuter before pnlInner, so they draw on top of the
            // white inner panel they overlap.
            pnlOuter.Controls.Add(btnPressure);
            pnlOuter.Controls.Add(btnAltitude);
            pnlOuter.Controls.Add(btnTemperature);
            pnlOuter.Controls.Add(label2);
            pnlOuter.Controls.Add(pnlInner);
            pnlOuter.Location = new System.Drawing.Point(1, 1);
            pnlOuter.Name = "pnlOuter";
            // This pnlOuter is 80 pixels shorter than in the tall layout (318 vs 398), and
            // pnlInner is 80 pixels shorter to match (295 vs 375).
            pnlOuter.Size = new System.Drawing.Size(238, 318);
            // 
            // btnPressure
            // 
            btnPressure.BtnText = "PSI";
            btnPressure.BtnTextSize = 12;
            // Coordinates here are relative to pnlOuter. Subtracting pnlInner's (3, 20) offset
            // gives (100, 57) in pnlInner's frame. The button spans y 77 to 114 in pnlOuter.
            btnPressure.Location = new System.Drawing.Point(103, 77);
            btnPressure.Name = "btnPressure";
            btnPressure.NoteCaption = "Pressure Units";
            btnPressure.NoteText = "Use this option to toggle PSI or kPa for the pressure measurement.";
            btnPressure.Size = new System.Drawing.Size(120, 37);
            btnPressure.StrImgDn = "37_120";
            btnPressure.StrImgUp = "37_120";
            btnPressure.Click += new System.EventHandler(this.btnPressure_click);
            // 
            // btnAltitude
            // 
            btnAltitude.BtnText = "Meters";
            btnAltitude.BtnTextSize = 12;
            // Rows are 55 pixels apart in this layout: y 77, 132 and 187.
            btnAltitude.Location = new System.Drawing.Point(103, 187);
            btnAltitude.Name = "btnAltitude";
            btnAltitude.NoteCaption = "Altitude Units";
            btnAltitude.NoteText = "Use this option to toggle meters or feet for the altitude measurement.";
            btnAltitude.Size = new System.Drawing.Size(120, 37);
            btnAltitude.StrImgDn = "37_120";
            btnAltitude.StrImgUp = "37_120";
            btnAltitude.Click += new System.EventHandler(this.btnAltitude_click);
            // 
            // btnTemperature
            // 
            btnTemperature.BtnText = "Celsius";
            btnTemperature.BtnTextSize = 12;
            btnTemperature.Location = new System.Drawing.Point(103, 132);
            btnTemperature.Name = "btnTemperature";
            btnTemperature.NoteCaption = "Temperature Units";
            btnTemperature.NoteText = "Use this option to toggle Celsius or Farenheit for the temperature measurement.";
            btnTemperature.Size = new System.Drawing.Size(120, 37);
            btnTemperature.StrImgDn = "37_120";
            btnTemperature.StrImgUp = "37_120";
            btnTemperature.Click += new System.EventHandler(this.btnTemperature_click);
            // 
            // pnlInner
            // 
            pnlInner.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            pnlInner.BackColor = System.Drawing.Color.White;
            pnlInner.Controls.Add(lblPress);
            pnlInner.Controls.Add(lblTemp);
            pnlInner.Controls.Add(lblAltitude);
            pnlInner.Controls.Add(btnOk);
            pnlInner.Location = new System.Drawing.Point(3, 20);
            pnlInner.Name = "pnlInner";
            pnlInner.Size = new System.Drawing.Size(232, 295);
            // 
            // lblPress
            // 
            lblPress.Anchor = ((AnchorStyles)(AnchorStyles.Left));
            lblPress.BackColor = System.Drawing.SystemColors.ControlLight;
            // In pnlOuter's frame, this label spans y 86 to 114 (66+20 to 94+20). That gives it
            // the same bottom edge as btnPressure (77+37 = 114).
            lblPress.Location = new System.Drawing.Point(12, 66);
            lblPress.Name = "lblPress";
            lblPress.Size = new System.Drawing.Size(98, 28);
            lblPress.Text = "Pressure:";
            // 
            // lblTemp
            // 
            lblTemp.Anchor = ((AnchorStyles)(AnchorStyles.Left));
            lblTemp.BackColor = System.Drawing.SystemColors.ControlLight;
            lblTemp.Location = new System.Drawing.Point(12, 121);
            lblTemp.Name = "lblTemp";
            lblTemp.Size = new System.Drawing.Size(98, 28);
            lblTemp.Text = "Temperature:";
            // 
            // lblAltitude
            // 
            lblAltitude.Anchor = ((AnchorStyles)(AnchorStyles.Left));
            lblAltitude.BackColor = System.Drawing.SystemColors.ControlLight;
            lblAltitude.Location = new System.Drawing.Point(12, 176);
            lblAltitude.Name = "lblAltitude";
            lblAltitude.Size = new System.Drawing.Size(98, 28);
            lblAltitude.Text = "Altitude:";
            // 
            // btnOk
            // 
            btnOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            btnOk.BtnText = "OK";
            btnOk.BtnTextSize = 12;
            btnOk.Location = new System.Drawing.Point(171, 252);
            btnOk.Name = "btnOk";
            btnOk.NoteCaption = "OK";
            btnOk.NoteText = "Set the device name to the contents of the input field.";
            btnOk.Size = new System.Drawing.Size(55, 37);
            btnOk.StrImgDn = "37_55";
            btnOk.StrImgUp = "37_55";
            btnOk.Click += new System.EventHandler(this.btnOK_click);
            // 
            // HomeSettingsFrm_UnitMeasurement
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(638, 455);
            ControlBox = false;
            Controls.Add(pnlOuter);
            Location = new System.Drawing.Point(0, 0);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "HomeSettingsFrm_UnitMeasurement";
            Text = "BelmeLor Mobile";
            // No Resize handler is attached in this layout, unlike InitializeComponent800.
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            pnlOuter.ResumeLayout(false);
            pnlInner.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Both layout methods assign every one of these fields. populateFields and the click
        /// handlers use all of the buttons and labels without checking for null.
        /// </summary>
        private Panel pnlOuter;
        private Panel pnlInner;
        private Label label2;
        private BelmeLor.Controls.PPCToolTipButton btnOk;
        private BelmeLor.Controls.PPCToolTipButton btnPressure;
        private BelmeLor.Controls.PPCToolTipButton btnAltitude;
        private Label lblAltitude;
        private BelmeLor.Controls.PPCToolTipButton btnTemperature;
        private Label lblPress;
        private Label lblTemp;

        #endregion
    }
}
