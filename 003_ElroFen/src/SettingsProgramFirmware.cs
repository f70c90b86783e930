/*
 * Lets the user choose a firmware file and build from the app's Firmware folder, warns what the
 * update will clear, and writes the chosen images to the connected unit on a background thread.
 * The constructor picks one of two layouts by screen height and loads every readable .bin file;
 * choosing a file fills the build list and sets the keep-settings box, the warning text and the
 * Program button. Program starts ProgramThread, which reaches the UI only through Invoke
 * delegates: it first copies the selections into the pro* fields, then WriteImage sends the main
 * image and each supplementary image in chunks, verifies and programs them, and a reset command
 * ends the run. Progress is shared through fields that the worker thread reads and the UI-thread
 * helper advances. Completion starts secTimer, which counts down and then reconnects the BT link,
 * saving a copy of the unit properties first when reloadSettings is set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BelmeLor.Coms;
using System.IO;
using System.Threading;
using BelmeLor.Coms.Command;
using ElroFen.Controls;

namespace ElroFen
{
    /// <summary>
    /// Modal firmware-update screen; it closes itself by setting DialogResult (OK from Back, Retry
    /// after a failure or a chosen reconnect, Abort when the screen check in Load refuses access).
    /// </summary>
    public class SettingsProgramFirmware : BelmeLor.TSForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel panel1;
        private ElroFen.Controls.ButtonWImgBg btnBack;
        private System.Windows.Forms.ComboBox iFirmwareCombo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblCurrent;
        private System.Windows.Forms.Timer secTimer;
        private System.Windows.Forms.CheckBox iKeepSettings;
        private BelmeLor.Controls.PPCToolTipButton btnProgram;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label msgBox;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ComboBox iBuildCombo;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel pnlContainer;

        /// <summary>
        /// Parsed firmware files, kept in the same order as the items of iFirmwareCombo, so a combo
        /// SelectedIndex is used directly as an index into this list.
        /// </summary>
        private System.Collections.Generic.List<BelmeLor.FirmwareFileMerged> FWMergedList =
                                         new System.Collections.Generic.List<BelmeLor.FirmwareFileMerged>();
        private BelmeLor.IPAQProgressForm pf;
        /// <summary>
        /// Countdown shown by secTimer_Tick before reconnecting; it is decremented once per tick,
        /// so 55 ticks of one second pass before the reconnect tick.
        /// </summary>
        private int seconds = 55;
        /// <summary>
        /// The three delegates below are built once in the constructor and passed to Invoke, so the
        /// worker thread runs these methods on the UI thread.
        /// </summary>
        private DisplayCompletion iDisplayCompletion;
        private ProgrammerHelper iProgrammerHelper;
        private ProgressHelper iProgressHelper;
        /// <summary>
        /// Text prepended to the Program confirmation and to msgBox; rebuilt from empty on every
        /// firmware selection.
        /// </summary>
        private string warningNotes = "";

        /// <summary>
        /// Outcome passed to the completion and helper methods; RESETTING means only the first
        /// stage was written and the unit must be programmed again.
        /// </summary>
        private enum ProgrammingStatus
        {
            PROGRAMMING,
            RESETTING,
            COMPLETED,
            FAILED
        };
        
        // Completion Messages
        private delegate void DisplayCompletion(ProgrammingStatus status);

        // Statup & Completion Messages
        private delegate void ProgrammerHelper(ProgrammingStatus status);

        const string ErasePrefix = "Erasing ";
        const string ProgramPrefix = "Writing ";
        const string VerifyPrefix = "Verifying ";

        // Image Description Values
        const string ReceiverProgramSection = "receiver image";
        const string DisplayProgramSection  = "display image";
        const string SupplementProgramSection  = "supplementary image";

        private delegate void ProgressHelper(int imageIdx);

        /// <summary>
        /// Unit properties and link captured in the constructor; ProgramThread reads these fields
        /// instead of the static sources.
        /// </summary>
        BelmeLor.UnitProperties unitProps;

        BelmeLor.Connection connection;

        /// <summary>
        /// Set by firmware selection when keep-settings is in effect, and from the box again when
        /// Program is confirmed; read by secTimer_Tick.
        /// </summary>
        private bool reloadSettings = false;

        /// <summary>
        /// Progress state shared with the worker thread: progressDivisor is total chunks per
        /// percent, progressWrittenChunks counts chunks of images already finished, progressPercent
        /// is the next percent to report and is only advanced by doProgressHelper.
        /// </summary>
        float progressDivisor;
        int progressWrittenChunks;
        int progressTotalChunks;
        int progressPercent;
        /// <summary>
        /// imageCount is the number of supplementary images plus one for the main image;
        /// imageWriting is the index of the image being written, 0 for the main image.
        /// </summary>
        int imageCount;
        int imageWriting;

        // these are used to pass info to the thread
        BelmeLor.FirmwareFileMerged proFFM;
        BelmeLor.FirmwareFileMerged.FirmwareImageMainHW8 proFIHW8;
        bool proKeepSettings;
        BelmeLor.FirmwareFileMerged.FirmwareImageSuppHW8[] proSuppList;

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base form
        /// release its own resources.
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

        /// <summary>
        /// Layout for screens at least 641 pixels high: controls sit directly on the form and a
        /// Resize handler keeps the screen upright.
        /// </summary>
        private void InitializeComponent800()
        {
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnBack = new ElroFen.Controls.ButtonWImgBg();
            this.iFirmwareCombo = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblCurrent = new System.Windows.Forms.Label();
            this.secTimer = new System.Windows.Forms.Timer();
            this.iKeepSettings = new System.Windows.Forms.CheckBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.msgBox = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.iBuildCombo = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnProgram = new BelmeLor.Controls.PPCToolTipButton();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();

            // Header bar labels: label8 shows the unit name, which the constructor overwrites with
            // the connected unit's name.
            this.label3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(98, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(118, 19);
            this.label3.Text = "Update Firmware";

            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(34, 15);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(183, 19);
            this.label6.Text = "Settings > ";

            this.label8.ForeColor = System.Drawing.Color.White;
            this.label8.Location = new System.Drawing.Point(34, -1);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(189, 16);
            this.label8.Text = "Name";

            this.panel1.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel1.Controls.Add(this.btnBack);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Location = new System.Drawing.Point(1, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(238, 31);

            // Back button images are given by file name; the click closes the form with OK.
            this.btnBack.Location = new System.Drawing.Point(1, 0);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(34, 31);
            this.btnBack.StrImgDisabled = "backDisabled.bmp";
            this.btnBack.StrImgDn = "backDown.bmp";
            this.btnBack.StrImgUp = "back.bmp";
            this.btnBack.Click += new System.EventHandler(this.btnBack_click);

            this.iFirmwareCombo.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.iFirmwareCombo.Location = new System.Drawing.Point(5, 105);
            this.iFirmwareCombo.Name = "iFirmwareCombo";
            this.iFirmwareCombo.Size = new System.Drawing.Size(231, 24);
            this.iFirmwareCombo.TabIndex = 4;
            // Changing the firmware selection rebuilds the build list and the warnings, so this
            // handler also fires when ReadFirmwareFiles sets the initial selection.
            this.iFirmwareCombo.SelectedIndexChanged += new System.EventHandler(this.iFirmwareCombo_SelectedIndexChanged);

            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(5, 88);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 17);
            this.label1.Text = "Available Firmware:";

            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(5, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(121, 16);
            this.label2.Text = "Current Firmware:";

            this.lblCurrent.BackColor = System.Drawing.Color.White;
            this.lblCurrent.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblCurrent.Location = new System.Drawing.Point(145, 62);
            this.lblCurrent.Name = "lblCurrent";
            this.lblCurrent.Size = new System.Drawing.Size(79, 16);
            // Overwritten in the constructor with the unit's reported firmware, and again after a
            // completed update or reconnect.
            this.lblCurrent.Text = "8.49";

            // One tick per second; the timer stays off until doDisplayCompletion enables it, and
            // each tick advances the restart countdown.
            this.secTimer.Interval = 1000;
            this.secTimer.Tick += new System.EventHandler(this.secTimer_Tick);

            this.iKeepSettings.Location = new System.Drawing.Point(3, 194);
            this.iKeepSettings.Name = "iKeepSettings";
            this.iKeepSettings.Size = new System.Drawing.Size(104, 29);
            this.iKeepSettings.TabIndex = 13;
            this.iKeepSettings.Text = "Keep Settings";

            this.panel3.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel3.Controls.Add(this.label9);
            this.panel3.Location = new System.Drawing.Point(1, 1);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(238, 17);

            this.label9.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.label9.ForeColor = System.Drawing.Color.White;
            this.label9.Location = new System.Drawing.Point(4, -1);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(160, 17);
            this.label9.Text = "BelmeLor Mobile";

            // Anchored on all four sides so the message area grows with its black border panel.
            this.msgBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.msgBox.BackColor = System.Drawing.Color.LightGray;
            this.msgBox.Location = new System.Drawing.Point(1, 1);
            this.msgBox.Name = "msgBox";
            this.msgBox.Size = new System.Drawing.Size(228, 154);

            this.panel2.BackColor = System.Drawing.SystemColors.ControlText;
            this.panel2.Controls.Add(this.msgBox);
            this.panel2.Location = new System.Drawing.Point(6, 238);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(230, 156);

            this.iBuildCombo.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.iBuildCombo.Location = new System.Drawing.Point(5, 157);
            this.iBuildCombo.Name = "iBuildCombo";
            this.iBuildCombo.Size = new System.Drawing.Size(231, 24);
            this.iBuildCombo.TabIndex = 26;
            this.iBuildCombo.SelectedIndexChanged += new System.EventHandler(this.iBuildCombo_SelectedIndexChanged);

            this.label4.BackColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(6, 139);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(112, 17);
            this.label4.Text = "Firmware build:";

            // NoteCaption and NoteText are tooltip properties of the button; Click starts the
            // confirmation and the programming thread.
            this.btnProgram.BtnText = "Program";
            this.btnProgram.BtnTextSize = 10;
            this.btnProgram.Location = new System.Drawing.Point(115, 191);
            this.btnProgram.Name = "btnProgram";
            this.btnProgram.NoteCaption = "Server Registration";
            this.btnProgram.NoteText = "Use this option to configure the information allowing the unit to connect to a server.";
            this.btnProgram.Size = new System.Drawing.Size(120, 37);
            this.btnProgram.StrImgDisabled = "37_120";
            this.btnProgram.StrImgDn = "37_120";
            this.btnProgram.StrImgUp = "37_120";
            this.btnProgram.Click += new System.EventHandler(this.btnProgram_Click);

            // The form is maximised without a control box, so Back is the only way out the layout
            // offers.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.iBuildCombo);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.btnProgram);
            this.Controls.Add(this.iKeepSettings);
            this.Controls.Add(this.lblCurrent);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.iFirmwareCombo);
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsProgramFirmware";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler(this.Programmer_Deactivate);
            this.Load += new System.EventHandler(this.Programmer_Load);
            this.Activated += new System.EventHandler(this.Programmer_Activated);
            // Only this layout hooks Resize, so only the tall-screen version holds portrait
            // orientation.
            this.Resize += new System.EventHandler(this.SettingsProgramFirmware_Resize);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Layout for screens under 641 pixels high: the same control fields, with shorter labels
        /// and smaller spacing, grouped in pnlContainer below the header.
        /// </summary>
        private void InitializeComponent320()
        {
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnBack = new ElroFen.Controls.ButtonWImgBg();
            this.iFirmwareCombo = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblCurrent = new System.Windows.Forms.Label();
            this.secTimer = new System.Windows.Forms.Timer();
            this.iKeepSettings = new System.Windows.Forms.CheckBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.msgBox = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.iBuildCombo = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnProgram = new BelmeLor.Controls.PPCToolTipButton();
            // The container holds every control below the header bar so they move together on
            // small screens.
            this.pnlContainer = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnlContainer.SuspendLayout();
            this.SuspendLayout();

            this.label3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(98, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(118, 19);
            this.label3.Text = "Update Firmware";

            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(34, 15);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(183, 19);
            this.label6.Text = "Settings > ";

            this.label8.ForeColor = System.Drawing.Color.White;
            this.label8.Location = new System.Drawing.Point(34, -1);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(189, 16);
            this.label8.Text = "Name";

            this.panel1.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel1.Controls.Add(this.btnBack);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Location = new System.Drawing.Point(1, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(238, 31);

            this.btnBack.Location = new System.Drawing.Point(1, 0);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(34, 31);
            this.btnBack.StrImgDisabled = "backDisabled.bmp";
            this.btnBack.StrImgDn = "backDown.bmp";
            this.btnBack.StrImgUp = "back.bmp";
            this.btnBack.Click += new System.EventHandler(this.btnBack_click);

            this.iFirmwareCombo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.iFirmwareCombo.Location = new System.Drawing.Point(39, 24);
            this.iFirmwareCombo.Name = "iFirmwareCombo";
            this.iFirmwareCombo.Size = new System.Drawing.Size(195, 25);
            this.iFirmwareCombo.TabIndex = 4;
            this.iFirmwareCombo.SelectedIndexChanged += new System.EventHandler(this.iFirmwareCombo_SelectedIndexChanged);

            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(3, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 18);
            this.label1.Text = "New";

            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(3, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(108, 17);
            this.label2.Text = "Current Firmware:";

            this.lblCurrent.BackColor = System.Drawing.Color.White;
            this.lblCurrent.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblCurrent.Location = new System.Drawing.Point(120, 5);
            this.lblCurrent.Name = "lblCurrent";
            this.lblCurrent.Size = new System.Drawing.Size(79, 20);
            this.lblCurrent.Text = "8.49";

            this.secTimer.Interval = 1000;
            this.secTimer.Tick += new System.EventHandler(this.secTimer_Tick);

            this.iKeepSettings.Location = new System.Drawing.Point(1, 89);
            this.iKeepSettings.Name = "iKeepSettings";
            this.iKeepSettings.Size = new System.Drawing.Size(111, 20);
            this.iKeepSettings.TabIndex = 13;
            this.iKeepSettings.Text = "Keep Settings";

            this.panel3.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel3.Controls.Add(this.label9);
            this.panel3.Location = new System.Drawing.Point(1, 1);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(238, 17);

            this.label9.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.label9.ForeColor = System.Drawing.Color.White;
            this.label9.Location = new System.Drawing.Point(4, -1);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(160, 17);
            this.label9.Text = "BelmeLor Mobile";

            this.msgBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.msgBox.BackColor = System.Drawing.Color.LightGray;
            this.msgBox.Location = new System.Drawing.Point(1, 1);
            this.msgBox.Name = "msgBox";
            this.msgBox.Size = new System.Drawing.Size(228, 141);

            this.panel2.BackColor = System.Drawing.SystemColors.ControlText;
            this.panel2.Controls.Add(this.msgBox);
            this.panel2.Location = new System.Drawing.Point(4, 123);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(230, 143);

            this.iBuildCombo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.iBuildCombo.Location = new System.Drawing.Point(39, 52);
            this.iBuildCombo.Name = "iBuildCombo";
            this.iBuildCombo.Size = new System.Drawing.Size(195, 25);
            this.iBuildCombo.TabIndex = 26;
            this.iBuildCombo.SelectedIndexChanged += new System.EventHandler(this.iBuildCombo_SelectedIndexChanged);

            this.label4.BackColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(3, 56);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 18);
            this.label4.Text = "Build";

            this.btnProgram.BtnText = "Program";
            this.btnProgram.BtnTextSize = 12;
            // Starts disabled in this layout; the firmware selection handler enables it when a
            // newer or equal file is chosen.
            this.btnProgram.Enabled = false;
            this.btnProgram.Location = new System.Drawing.Point(113, 82);
            this.btnProgram.Name = "btnProgram";
            this.btnProgram.NoteCaption = "Server Registration";
            this.btnProgram.NoteText = "Use this option to configure the information allowing the unit to connect to a server.";
            this.btnProgram.Size = new System.Drawing.Size(120, 37);
            this.btnProgram.StrImgDisabled = "37_120";
            this.btnProgram.StrImgDn = "37_120";
            this.btnProgram.StrImgUp = "37_120";
            this.btnProgram.Click += new System.EventHandler(this.btnProgram_Click);

            // Controls are added to the container rather than the form, so their locations are
            // relative to the container's top at y = 50.
            this.pnlContainer.Controls.Add(this.label2);
            this.pnlContainer.Controls.Add(this.label4);
            this.pnlContainer.Controls.Add(this.iFirmwareCombo);
            this.pnlContainer.Controls.Add(this.iBuildCombo);
            this.pnlContainer.Controls.Add(this.label1);
            this.pnlContainer.Controls.Add(this.panel2);
            this.pnlContainer.Controls.Add(this.lblCurrent);
            this.pnlContainer.Controls.Add(this.iKeepSettings);
            this.pnlContainer.Controls.Add(this.btnProgram);
            this.pnlContainer.Location = new System.Drawing.Point(0, 50);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Size = new System.Drawing.Size(238, 270);

            // Same form settings as the tall layout, but without the Resize handler.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlContainer);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsProgramFirmware";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler(this.Programmer_Deactivate);
            this.Load += new System.EventHandler(this.Programmer_Load);
            this.Activated += new System.EventHandler(this.Programmer_Activated);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.pnlContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Both layouts create every control field used later, so the rest of the class does not
        /// depend on which one ran.
        /// </summary>
        public SettingsProgramFirmware()
        {
            // Height 640 or less picks the compact layout; 641 or more picks the tall one.
            if (Screen.PrimaryScreen.Bounds.Height < 641)
            { InitializeComponent320(); }
            else
            { InitializeComponent800(); }

            // Captured before ReadFirmwareFiles, because choosing the latest file calls
            // ValidImageList, which reads unitProps.
            unitProps = MainFrm.m_unitProps;
            connection = HomeFrm.instance.connMgr.link;
            // Delegates used with Invoke from the worker thread; they must exist before
            // btnProgram_Click can start ProgramThread.
            iDisplayCompletion = new DisplayCompletion(doDisplayCompletion);
            iProgrammerHelper = new ProgrammerHelper(doProgrammerHelper);
            iProgressHelper = new ProgressHelper(doProgressHelper);

            label8.Text = MainFrm.m_unitProps.Name.Value;
            this.lblCurrent.Text = "" + MainFrm.m_unitProps.Firmware.Value;

            // Runs during construction, so the lists, the build combo and the Program button are
            // already set when the form is shown.
            ReadFirmwareFiles();
        }


        #region GUI events


        /// <summary>
        /// Sets the fullscreen flag before closing with OK.
        /// </summary>
        private void btnBack_click(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.DontDeactivate = true;
            this.DialogResult = DialogResult.OK;
        }

        // find all the .bin files in the firmware directory
        public void ReadFirmwareFiles()
        {
            // Files are looked up only in the Firmware subfolder of the app folder, and only with
            // the .bin extension.
            string p = BelmeLor.TSSettings.Instance.AppFolderPath + "Firmware\\";

            BelmeLor.FirmwareFileMerged latestFFM = null;
            int latestIdx = -1;

            string[] pArr;
            try
            {
                // A missing or unreadable folder disables Program and returns before any progress
                // form is opened.
                pArr = System.IO.Directory.GetFiles(p, "*.bin");
            }
            catch (Exception ex)
            {
                btnProgram.Enabled = false;
                return;
            }

            // The progress form gets one item per file found, named by number.
            string[] textArray = new String[pArr.Length];
            for(int i = 0; i < textArray.Length; i++) {textArray[i] = i.ToString();}

            pf = new BelmeLor.IPAQProgressForm("Reading Files",  textArray);
            pf.Launch();
            int iter = 0;

            // Each file is parsed on its own; a file that fails to parse is skipped silently but
            // still advances the progress display.
            foreach (string pic in pArr)
            {
                try
                {
                    iter++;

                    BelmeLor.FirmwareFileMerged aFFM = null;
                    try
                    {
                        aFFM = new BelmeLor.FirmwareFileMerged(pic);

                        // Files whose full path contains the lower-case text "hwtestbuild" are
                        // hidden unless the ShowHWTestBuilds setting is on; hidden files are added
                        // to neither list.
                        if (BelmeLor.TSSettings.Instance.ShowHWTestBuilds || aFFM.filepath.IndexOf("hwtestbuild") < 0)
                        {
                            // The name without its folder, e.g. "a.bin"; the system may separate
                            // them with '/' rather than a backslash.
                            string shortFileName = Path.GetFileName(pic);

                            // The combo item and the parsed file are appended together, which
                            // keeps combo indexes and FWMergedList indexes equal.
                            iFirmwareCombo.Items.Add(shortFileName);

                            FWMergedList.Add(aFFM);
                            // determine whether this is newer than the previous one.
                            if (latestFFM == null ||
                                FileVersion(latestFFM).Short < FileVersion(aFFM).Short)
                            {
                                // Only a strictly higher main-image version replaces the current
                                // latest, so with equal versions the first file listed stays
                                // selected; for example versions 10, 12, 12 select index 1.
                                latestFFM = aFFM;
                                latestIdx = iFirmwareCombo.Items.Count - 1;
                            }
                        }
                    }
                    catch (Exception ex)
                    {}

                    pf.ProgressControl.UpdateItem(iter.ToString(), iter);
                    pf.ProgressControl.FinishItem(iter.ToString(), true, "Done");
                }
                catch (Exception ex)
                {
                    continue;
                }
            }
            // With no usable file, Program stays disabled and no selection is made, so the build
            // combo stays empty.
            if (iFirmwareCombo.Items.Count == 0)
                btnProgram.Enabled = false;
            // Setting the index raises SelectedIndexChanged, which fills the builds and sets the
            // warnings and Program state.
            if (latestFFM != null) { iFirmwareCombo.SelectedIndex = latestIdx; }
            pf.Close();
        }

        /// <summary>
        /// Refills the build list from the selected file, keeping only images that match the unit's
        /// hardware and aux module, and selects the first one.
        /// </summary>
        void UpdateBuildCombo()
        {
            iBuildCombo.Items.Clear();
            // Relies on the combo and FWMergedList sharing indexes; it is called only when the
            // combo holds items.
            BelmeLor.FirmwareFileMerged ff = FWMergedList[iFirmwareCombo.SelectedIndex];

            // handle the main build
            if (ff != null)
            {
                BelmeLor.FirmwareFileMerged.FirmwareImage[] imgList = ValidImageList(ff);
                for (int i = 0; i < imgList.Length; i++)
                {
                    iBuildCombo.Items.Add(imgList[i]);
                }
                if (iBuildCombo.Items.Count > 0)
                {
                    iBuildCombo.SelectedIndex = 0;
                }

            }
        }

        /// <summary>
        /// Changing the build has no effect of its own; warnings and keep-settings are set from the
        /// build selected when the file changed.
        /// </summary>
        private void iBuildCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Filters a file's images by the unit's hardware version and aux module; when either
        /// property is not valid, 0 and AUX_PORT_NONE are passed instead.
        /// </summary>
        private BelmeLor.FirmwareFileMerged.FirmwareImage[] ValidImageList(BelmeLor.FirmwareFileMerged ff)
        {
            return ff.MatchImageList(unitProps.Hardware.Valid ? unitProps.Hardware.Value.Short : (ushort)0,
                                     unitProps.AuxModule.Valid ? (BelmeLor.UnitProperties.AUX_MODULE)unitProps.AuxModule.Value : BelmeLor.UnitProperties.AUX_MODULE.AUX_PORT_NONE,
                                    false);
        }

        /// <summary>
        /// Collects every supplementary image by type from the file's validImages, without the
        /// hardware filter that ValidImageList applies.
        /// </summary>
        private BelmeLor.FirmwareFileMerged.FirmwareImageSuppHW8[] ValidSupplementList(BelmeLor.FirmwareFileMerged ff)
        {
            System.Collections.Generic.List<BelmeLor.FirmwareFileMerged.FirmwareImageSuppHW8> suppAL = new System.Collections.Generic.List<BelmeLor.FirmwareFileMerged.FirmwareImageSuppHW8>();
            for (int i = 0; i < ff.validImages.Count; i++)
            {
                // put all the images with non-zero selection ids into the supplement list.
                if (ff.validImages[i] is BelmeLor.FirmwareFileMerged.FirmwareImageSuppHW8)
                { suppAL.Add((BelmeLor.FirmwareFileMerged.FirmwareImageSuppHW8)ff.validImages[i]); }
            }

            return suppAL.ToArray();
        }

        /// <summary>
        /// Version of a file as the highest application version among its main images that match
        /// this unit; a file with none keeps the value of a new TMSVersion.
        /// </summary>
        private BelmeLor.TMSVersion FileVersion(BelmeLor.FirmwareFileMerged ff)
        {
            BelmeLor.TMSVersion maxVer = new BelmeLor.TMSVersion();
            foreach (BelmeLor.FirmwareFileMerged.FirmwareImage img in ValidImageList(ff))
            {
                if (img is BelmeLor.FirmwareFileMerged.FirmwareImageMainHW8 &&
                    maxVer.Short < ((BelmeLor.FirmwareFileMerged.FirmwareImageMainHW8)img).ImageAppl.Short)
                {
                    maxVer.SetVersion(((BelmeLor.FirmwareFileMerged.FirmwareImageMainHW8)img).ImageAppl.Short);
                }
            }
            return maxVer;
        }
        #endregion

        /// <summary>
        /// Sends one image region to the unit in chunks, retrying failed chunks, then asks the unit
        /// to verify and to program that image; returns false on any failure and true only when
        /// both commands succeed.
        /// </summary>
        private bool WriteImage(string section, BelmeLor.Connection c, BelmeLor.UnitProperties up, 
                                int imgSelect, ref byte[] image, int offset, int length, int ipd)
        {
            // Protocol version of the unit, passed to every chunk write.
            ushort proto = up.Protocol.Value;

            // default power down calculation.
            switch (c.Type)
            {
                // The interval starts at the caller's value and grows by a fixed amount per link
                // type; for a serial link the 10 passed by ProgramThread becomes 70. Other link
                // types keep the caller's value.
                case BelmeLor.Connection.ComType.SERIAL:
                    ipd += 60;
                    break;
                case BelmeLor.Connection.ComType.IRDA:
                    ipd += 25;
                    break;
                case BelmeLor.Connection.ComType.GPRS:
                    ipd += 50;
                    break;
                case BelmeLor.Connection.ComType.BPSTCP:
                    ipd += 500;
                    break;
            }

            // Only a GPRS link asks the unit about large packets; a missing or failed reply leaves
            // it false.
            bool largePacketSupport = false;

            if (c.Type == BelmeLor.Connection.ComType.GPRS)
            {
                BelmeLor.Coms.Command.GetNetStatusCmd netc = new BelmeLor.Coms.Command.GetNetStatusCmd();
                BelmeLor.Coms.Command.GetNetStatusRsp netr =
                    c.sendBlocking(netc) as BelmeLor.Coms.Command.GetNetStatusRsp;
                
                //determine largest packet settings
                if (netr != null && netr.Success == true && netr.LargePacketSupport == true)
                { largePacketSupport = true; }
                else
                { largePacketSupport = false; }
            }

            // why not make it the largest packet size available.  The comms module will said it down to
            // what the phone can do.
            int packetSz = (c.Type == BelmeLor.Connection.ComType.IRDA || c.Type == BelmeLor.Connection.ComType.SERIAL) ? 16 : 8;

            // A chunk is packetSz packets of 132 bytes: 2112 bytes on IRDA or serial, 1056
            // otherwise. The count is rounded up, so 5000 bytes over serial gives 5000/2112 = 2,
            // and since 2 × 2112 = 4224 < 5000, 3 chunks.
            int chunkCnt = length / (132 * packetSz);
            if (chunkCnt * (132 * packetSz) < length)
            { chunkCnt++; }

            bool contentsEqual;
            for (int i = 0; i < chunkCnt; i++)
            {
                // Start of chunk i within the whole file image; the region begins at offset, not
                // at zero.
                int idx = offset + i * (132 * packetSz);

                // if the image is going to be the same (equal 255) then skip it
                // I'm assuming anything not covered by the image sections is equal to 255.
                contentsEqual = true;
                // Only on IRDA is a chunk checked for being all 0xFF; bytes past the end of the
                // array are not checked, so a short final chunk counts as equal when its existing
                // bytes are all 0xFF. On other links every chunk is sent.
                if (c.Type == BelmeLor.Connection.ComType.IRDA)
                {
                    for (int j = 0; contentsEqual && j < packetSz * 132; j++)
                    {
                        // Note:  I assume that we don't check for a full index because the last chunk of the
                        //        image won't be a complete 132 byte chunk.
                        if (idx + j < image.Length && image[idx + j] != 0xff) { contentsEqual = false; }
                    }
                }
                else
                { contentsEqual = false; }

                if (!contentsEqual)
                {
                    // Up to three attempts per chunk: each failure decrements the counter, and
                    // while it stays above zero and the link is open, the power-down interval
                    // grows by 50 and the chunk is sent again. The third failure, or any failure
                    // on a closed link, returns false.
                    int retry = 3;
                    while (BelmeLor.FirmwareComm.WriteImageChunk(c, proto, imgSelect,
                                                      ref image, offset, i, ipd, packetSz, false, largePacketSupport) == -1)
                    {
                        if (--retry > 0 && c.State == BelmeLor.Connection.ComState.OPEN)
                        { ipd += 50; }
                        else
                        { return false; }
                    }
                }
                // Reports every percent point the written chunk count has passed. With 250 total
                // chunks the divisor is 2.5; at 6 chunks and percent 0, points 0, 1 and 2 are
                // reported, since 3 × 2.5 = 7.5 is not below 6. Invoke waits for doProgressHelper,
                // which increments progressPercent, so the loop sees the new value; it stops at
                // 100.
                if ((progressWrittenChunks + i) > (progressPercent * progressDivisor))
                {
                    while ((progressPercent * progressDivisor) < (progressWrittenChunks + i) && progressPercent < 100)
                    { this.Invoke(iProgressHelper, new object[] {progressPercent}); }
                }
            }

            // After all chunks are sent, the unit must first confirm the image verifies, then
            // accept the program command; a missing or unsuccessful reply to either fails the
            // image.
            CommandBinImageCmd ci = new CommandBinImageCmd(
                                                imgSelect,
                                                CommandBinImageCmd.BinImageCommand.BINIMAGE_VERIFY);
            GenericRsp gr = c.sendBlocking(ci) as GenericRsp;
            if (gr == null || !gr.Success) { return false; }

            ci = new CommandBinImageCmd(
                                                imgSelect,
                                                CommandBinImageCmd.BinImageCommand.BINIMAGE_PROGRAM);
            gr = c.sendBlocking(ci) as GenericRsp;
            if (gr == null || !gr.Success) { return false; }

            return true;
        }


        /// <summary>
        /// Runs on the UI thread through Invoke and shows the outcome in msgBox; RESETTING and
        /// COMPLETED start the restart countdown, FAILED re-enables Back and closes the screen with
        /// Retry after a warning.
        /// </summary>
        private void doDisplayCompletion(ProgrammingStatus status)
        {
            if (status == ProgrammingStatus.RESETTING)
            {
                msgBox.BackColor = System.Drawing.Color.FromArgb(255, 255, 210);
                msgBox.Text = "Unit resetting.  Reprogram unit with the same firmware to complete the operation!!";
                secTimer.Enabled = true;
            }
            if (status == ProgrammingStatus.COMPLETED)
            {
                msgBox.BackColor = System.Drawing.Color.FromArgb(225, 235, 255);
                msgBox.Text = "Firmware update successfully.";
                // Shows the chosen file's combo text as the current firmware.
                this.lblCurrent.Text = "" + iFirmwareCombo.SelectedItem;
                secTimer.Enabled = true;
            }
            if (status == ProgrammingStatus.FAILED)
            {
                msgBox.BackColor = System.Drawing.Color.FromArgb(255, 210, 210);
                msgBox.Text = "Firmware update failed!";
                btnBack.Enabled = true;
                // The progress form is shut down here on failure, since doProgrammerHelper only
                // closes it for COMPLETED or RESETTING.
                pf.Shutdown();

                tsMessage.Show(this, "Connection lost.  Please reconnect and try re-programming the unit.", "Connection", 
                                MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
                // Retry closes the dialog so the caller can handle reconnecting.
                this.DialogResult = DialogResult.Retry;
            }
            if (iKeepSettings.Enabled)
            {
                if (iKeepSettings.Checked)
                {
                }
                else
                {
                }
            }
        }


        /// <summary>
        /// On PROGRAMMING, captures the selections into the shared pro* fields and opens a 100-item
        /// progress form; on COMPLETED or RESETTING, shuts that form down.
        /// </summary>
        private void doProgrammerHelper(ProgrammingStatus status)
        {
            if (status == ProgrammingStatus.PROGRAMMING)
            {
                proFFM = FWMergedList[iFirmwareCombo.SelectedIndex];
                // The build combo holds FirmwareImage objects; the cast yields null when the
                // selection is not a main image.
                proFIHW8 = iBuildCombo.SelectedItem as BelmeLor.FirmwareFileMerged.FirmwareImageMainHW8;
                // Keep-settings counts only when the box is both enabled and checked.
                proKeepSettings = iKeepSettings.Enabled && iKeepSettings.Checked;
                proSuppList = ValidSupplementList(proFFM);

                imageCount = proSuppList.Length + 1; // maybe +1 for removal of the strings

                // One progress item per percent, named "0" to "99", matching the numbers
                // doProgressHelper passes.
                string[] textArray = new String[100];
                for (int i = 0; i < 100; i++) { textArray[i] = i.ToString(); }
                pf = new BelmeLor.IPAQProgressForm("Updating Firmware", textArray);
                pf.Launch();
            }
            else if (status == ProgrammingStatus.COMPLETED || status == ProgrammingStatus.RESETTING)
            {
                pf.Shutdown();
            }
        }

        /// <summary>
        /// Marks one percent item as done and moves progressPercent to the next point; the
        /// WriteImage loop depends on this increment to end.
        /// </summary>
        private void doProgressHelper(int percent)
        {
            pf.ProgressControl.UpdateItem(percent.ToString(), percent);
            pf.ProgressControl.FinishItem(percent.ToString(), true, "Done");
            progressPercent++;
        }

        /// <summary>
        /// Worker thread started by Program: writes the main image, then the supplementary images
        /// in order, then resets the unit and reports the result on the UI thread. Any exception
        /// goes to doProgramError.
        /// </summary>
        private void ProgramThread()
        {
            try
            {
                BelmeLor.Connection conn = this.connection;
                BelmeLor.UnitProperties up = this.unitProps;
                
                // this is the power down interval
                int initialIPD = 10;

                // Must run first, because it fills proFFM, proFIHW8 and proSuppList, which
                // everything below reads.
                this.Invoke(iProgrammerHelper, new object[] { ProgrammingStatus.PROGRAMMING });

                // determine the packet size.
                int packetSz = (conn.Type == BelmeLor.Connection.ComType.IRDA || conn.Type == BelmeLor.Connection.ComType.SERIAL) ? 16 : 8;

                // determine the number of chunks at the current settings.
                progressTotalChunks = (int)proFIHW8.length / (132 * packetSz);
                // The total uses whole chunks only, rounded down per image, while WriteImage
                // rounds up; a 5000-byte image over serial adds 2 here. Supplementary images are
                // added to the main image's count.
                for (int i = 0; i < proSuppList.Length; i++)
                { progressTotalChunks += (int)proSuppList[i].length / (132 * packetSz); }

                // Chunks per percent; 250 chunks gives 2.5, and progress reaches 100 once the
                // written count passes 250.
                progressDivisor = ((float)progressTotalChunks) / 100;
                imageWriting = 0;

                // The main image is written from the selected build's select id, offset and length
                // within the shared file image.
                if (!WriteImage(
                        ReceiverProgramSection,
                        conn,
                        up,
                        (int)proFIHW8.select,
                        ref proFFM.image,
                        (int)proFIHW8.offset,
                        (int)proFIHW8.length,
                        initialIPD))
                {
                    // A failed main image ends the run without a reset command.
                    this.Invoke(iDisplayCompletion, new object[] { ProgrammingStatus.FAILED });
                    return;
                }

                // Adds the finished image to the count WriteImage compares against, so the next
                // image's progress continues from here.
                progressWrittenChunks += (int)proFIHW8.length / (132 * packetSz);

                // go through all the supplementary images.
                bool resetReq = false;
                // Supplementary images are written in list order; imageWriting counts which one is
                // current.
                for (int i = 0; i < proSuppList.Length; i++)
                {
                    BelmeLor.FirmwareFileMerged.FirmwareImageSuppHW8 fi = proSuppList[i];

                    imageWriting++;
                    if (!WriteImage(
                            SupplementProgramSection + " ID:" + fi.select,
                            conn,
                            up,
                            (int)fi.select,
                            ref proFFM.image,
                            (int)fi.offset,
                            (int)fi.length,
                            initialIPD))
                    {
                        // A failure on the first supplementary image, or on any one when the unit
                        // protocol is above 8317, ends the run as failed with no reset. A later
                        // failure on a lower protocol instead stops the loop, tells the user, and
                        // resets the unit as the first stage of a two-step update.
                        if (i == 0 || up.Protocol.Value > 8317)
                        {
                                this.Invoke(iDisplayCompletion, new object[] { ProgrammingStatus.FAILED });

                            return;
                        }
                        else
                        {
                            tsMessage.Show(this, "This operation cannot be completed in a single step. " +
                                            "The unit will now reset completing the first stage of the update. " +
                                            "Please reconnect and update the firmware again to complete the process.", "Info", 
                                            MessageBoxButtons.OK, tsMessage.WarningLevel.BLUE);
                            resetReq = true;
                            break;
                        }
                    }
                    progressWrittenChunks += (int)fi.length / (132 * packetSz);
                }
                // Issue the Reset command
                BelmeLor.Coms.Command.ResetTargetCmd rstc = new BelmeLor.Coms.Command.ResetTargetCmd(up.Protocol.Value > 1034);

                conn.sendBlocking(rstc);

                // Completion display runs before the helper, so msgBox and the timer are set
                // before the progress form is shut down.
                this.Invoke(iDisplayCompletion, new object[] { resetReq ? ProgrammingStatus.RESETTING : ProgrammingStatus.COMPLETED });
                this.Invoke(iProgrammerHelper, new object[] { resetReq ? ProgrammingStatus.RESETTING : ProgrammingStatus.COMPLETED });
            }
            catch(Exception ex2)
            {
                // Any exception in the thread, including one from the commands above, ends in the
                // error prompt rather than in the FAILED display.
                this.Invoke(new ProgrammerHelper(doProgramError), new object[] { ProgrammingStatus.FAILED });
                return;
            }
        }

        /// <summary>
        /// Closes the progress form and asks whether to reconnect: Yes closes the screen with
        /// Retry; No re-enables Back and the file combo and reruns the selection handler to restore
        /// the warnings and Program state.
        /// </summary>
        private void doProgramError(ProgrammingStatus status)
        {
            pf.Shutdown();
            if (tsMessage.Show(this, "Error encountered, attempt to reconnect to unit?", "Error",
                                            MessageBoxButtons.YesNo, tsMessage.WarningLevel.BLUE) == DialogResult.Yes)
            {
                this.DialogResult = DialogResult.Retry;
            }
            else
            {
                btnBack.Enabled = true;
                iFirmwareCombo.Enabled = true;
                iFirmwareCombo_SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// After confirmation, locks the controls whose values the worker thread reads, records the
        /// keep-settings choice, and starts ProgramThread.
        /// </summary>
        private void btnProgram_Click(object sender, EventArgs e)
        {
            // warningNotes is appended to the confirmation, so the user sees the same warnings as
            // in msgBox.
            if (tsMessage.Show(this, "This will re-program the unit.  Are you sure you want to continue? \n" + warningNotes, "Program", MessageBoxButtons.YesNo, tsMessage.WarningLevel.BLUE) == DialogResult.Yes)
            { 
                // The file combo and build combo are read by doProgrammerHelper after the thread
                // starts; disabling the file combo keeps that selection fixed.
                btnBack.Enabled = false;
                this.iFirmwareCombo.Enabled = false;
                // The box can have changed since the selection; it is read before it is disabled.
                reloadSettings = iKeepSettings.Enabled && iKeepSettings.Checked;
                this.iKeepSettings.Enabled = false;

                this.iFirmwareCombo.Enabled = false;
                this.btnProgram.Enabled = false;

                // Programming runs off the UI thread so the form can keep handling the Invoke
                // calls it sends back.
                System.Threading.Thread th = new Thread(new ThreadStart(ProgramThread));
                th.Start();

                pf.Close();
            }
        }

        /// <summary>
        /// Counts down once per second from seconds down to 1, then on the next tick stops the
        /// timer and reconnects. It is also attached to the Program button after a failed
        /// reconnect; a click passes the first check through sender, and with seconds already at 0
        /// it goes straight to reconnecting.
        /// </summary>
        private void secTimer_Tick(object sender, EventArgs e)
        {
            if (secTimer.Enabled || sender == btnProgram)
            {
                // Set on every tick, also when the call came from the Reconnect button.
                MainFrm.btChooser.firmwareRestart = true;

                if (seconds > 0)
                {
                    // Post-decrement shows the current value first, so the texts read 55, 54, down
                    // to 1; seconds reaches 0 after 55 ticks.
                    this.msgBox.Text = "Firmware updated successfully.\r\n\r\nRestart in " + seconds-- + " seconds.\r\n\r\n";
                    
                    //show message about restoring settings
                    if (reloadSettings)
                        msgBox.Text += "Reconnection required to retain settings.\r\n\r\n";
                }
                else 
                {
                    //don't execute the instructions while disabled. This short cut is a workaround to an internal
		            //failure. When the seconds is set to -1, the timer is still active before the screen disappear!!!!
                    secTimer.Enabled = false;
                    
                    msgBox.Text = "Reconnecting...";

                    // Saves a copy of the current unit properties before reconnecting, only when
                    // keep-settings was in effect at Program time.
                    if (reloadSettings)
                        MainFrm.saveProps = new BelmeLor.UnitProperties(MainFrm.m_unitProps);

                    // Unless BTType is the excluded stack type, the link is closed, given one
                    // second, and started again before connecting.
                    if (HomeFrm.instance.connMgr.BTType != BTConnMgr.StackType.Widcomm)
                    {
                        HomeFrm.instance.connMgr.BT_Close(true);
                        Thread.Sleep(1000);
                        HomeFrm.instance.connMgr.BT_Init();
                    }

                    int cnt = 0;
                    bool suc = false;

                    // Up to three connection attempts, one second apart, to the device that was
                    // connected, at 115200. These sleeps run on the UI thread, so the form does
                    // not respond during them.
                    while (!suc && cnt < 3)
                    {
                        btnBack.Enabled = true;
                        cnt++;
                        Thread.Sleep(1000);
                        
                        suc = HomeFrm.instance.connMgr.BT_Connect(HomeFrm.instance.connMgr.ConnectedDev, 115200);

                        //if unit is connected update the status
                        if (suc)
                        {
                            // On success the label is refreshed from the unit properties and
                            // Program stays off, so no second update can be started from this
                            // screen.
                            this.msgBox.Text = "Firmware updated successfully.";
                            this.lblCurrent.Text = "" + MainFrm.m_unitProps.Firmware.Value;
                            btnProgram.Enabled = false;
                        }


                        // When the connection fails and settings were meant to be kept, the
                        // Program button becomes Reconnect: both handlers are removed first so the
                        // tick handler is attached exactly once, however many attempts fail.
                        if (!suc && reloadSettings)
                        {
                            btnProgram.BtnText = "Reconnect";
                            btnProgram.Click -= btnProgram_Click;
                            btnProgram.Click -= secTimer_Tick;
                            btnProgram.Click += secTimer_Tick;
                            btnProgram.Enabled = true;
                            btnProgram.Refresh();

                            msgBox.Text = "Error reconnecting to unit.\r\n\r\nHit \"Reconnect\" to try again.  Without reconnecting you will lose your settings.";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Activation and deactivation are passed to the fullscreen helper with this form.
        /// </summary>
        private void Programmer_Activated(object sender, EventArgs e)
        { BelmeLor.Fullscreen.doActivateForm(this); }

        private void Programmer_Deactivate(object sender, EventArgs e)
        { BelmeLor.Fullscreen.doDeactivateForm(this); }

        private void btnMinimize_Click(object sender, EventArgs e)
        { BelmeLor.Fullscreen.doMinimizeForm(this); }

        /// <summary>
        /// If the screen check for firmware settings fails, the form closes at once with Abort.
        /// </summary>
        private void Programmer_Load(object sender, EventArgs e)
        {
            if (!ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.FIRMWARE_SETTINGS)) //exit if Screen is not accessible
                this.DialogResult = DialogResult.Abort;
        }

        /// <summary>
        /// Keeps the tall layout in portrait orientation whenever it resizes.
        /// </summary>
        private void SettingsProgramFirmware_Resize(object sender, EventArgs e)
        {
            BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.PORTRAIT);
        }

        private delegate void pcFinishItem(string a, bool b, string c);

        /// <summary>
        /// Rebuilds the builds, the keep-settings box, the Program state and the warning text for
        /// the selected file. Nothing happens when the combo is empty.
        /// </summary>
        private void iFirmwareCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (iFirmwareCombo.Items.Count > 0)
            {
                UpdateBuildCombo();

                // Warnings start empty for each selection; txt collects the list of effects shown
                // below the warnings.
                warningNotes = "";
                string txt = "";
                BelmeLor.FirmwareFileMerged ff = FWMergedList[iFirmwareCombo.SelectedIndex];

                if (iBuildCombo.Items.Count > 0)
                {
                    // The warnings and settings below are decided by the first build, which
                    // UpdateBuildCombo has just selected.
                    BelmeLor.FirmwareFileMerged.FirmwareImageMainHW8 img = iBuildCombo.SelectedItem as BelmeLor.FirmwareFileMerged.FirmwareImageMainHW8;
                    //recommend keeping settings unless Disabled (forcibly cleared) or this updates from a version before Retain settings was implemented in
                    if (unitProps.Firmware.Value.Short > img.ImageAppl.Short)
                    {
                        // Every branch checks the box; they differ only in whether the user may
                        // change it. A downgrade (unit version above the image version) leaves it
                        // enabled.
                        iKeepSettings.Checked = true;
                        iKeepSettings.Enabled = true;
                    }
                    else if (unitProps.Firmware.Value.Short >= img.ImageRetainGlobal.Short &&
                        unitProps.Firmware.Value.Short >= img.ImageRetainNet.Short)
                    {
                        // When the unit is at or above both retain versions the box is checked but
                        // disabled, which makes keep-settings count as off for programming and for
                        // reloadSettings.
                        iKeepSettings.Checked = true;
                        iKeepSettings.Enabled = false;
                    }
                    else
                    {
                        iKeepSettings.Checked = true;
                        iKeepSettings.Enabled = true;
                    }
                    //force a reload the settings after programming the batch file
                    //this was added to reset hte BT manager to the latest parameters
                    if (iKeepSettings.Enabled && iKeepSettings.Checked)
                    {
                        // Program takes reloadSettings from the box again. It makes secTimer
                        // rebuild the saved properties and offer Reconnect when reconnection fails.
                        reloadSettings = true;
                    }

                    // Compares the text forms of the file and of the unit's firmware, not numeric
                    // versions; Program is allowed only when the file's text sorts at or after the
                    // unit's.
                    if (FWMergedList[iFirmwareCombo.SelectedIndex].ToString.CompareTo(MainFrm.m_unitProps.Firmware.Value.ToString()) >= 0)
                    {
                        btnProgram.Enabled = true;
                    }
                    else
                    {
                        btnProgram.Enabled = false;
                        warningNotes += "CAN'T BACKDATE OLD FIRMWARE";
                    }

                    // Shown before the null check so the backdate warning appears even when no
                    // file is found at the index.
                    msgBox.Text = warningNotes + txt;

                    // we are highlighting what the effects of updating with this firmware will have on the unit.
                    if (ff == null)
                    {
                        return;
                    }


                    // On a downgrade, the event log and datalog are always listed as cleared, and
                    // network settings are listed only on GPRS or BPSTCP links, where a warning is
                    // added as well.
                    if (unitProps.Firmware.Value.Short > img.ImageAppl.Short) //we are downgrading the firmware
                    {
                        txt += ("- The event log will be cleared during the update process." + "\r\n\r\n");
                        txt += ("- The datalog will be cleared during the update process." + "\r\n\r\n");
                        if (connection.Type == BelmeLor.Connection.ComType.GPRS || connection.Type == BelmeLor.Connection.ComType.BPSTCP)
                        {
                            txt += ("- The network settings will be cleared during the update process." + "\r\n\r\n");
                            warningNotes += "Warning : This update will result in loss of network connectivity. Network settings " +
                                    "will have to be manually restored to resume the network connection." + "\r\n\r\n";
                        }
                    }
                    else //we are upgrading the firmware
                    {
                        // On an upgrade, each item is listed only when the unit's version is below
                        // the image's retain version for that item; for example, unit version 100
                        // and an event retain version of 120 lists the event log as cleared.
                        if (unitProps.Firmware.Value.Short < img.ImageRetainEvent.Short)
                        {
                            txt += ("- The event log will be cleared during the update process." + "\r\n\r\n");
                        }
                        if (unitProps.Firmware.Value.Short < img.ImageRetainLog.Short)
                        {
                            txt += ("- The datalog will be cleared during the update process." + "\r\n\r\n");
                        }
                        // Network settings matter only on GPRS or BPSTCP links; on other links
                        // nothing is listed even when the retain version is not met.
                        if (unitProps.Firmware.Value.Short < img.ImageRetainNet.Short)
                        {
                            if (connection.Type == BelmeLor.Connection.ComType.GPRS || connection.Type == BelmeLor.Connection.ComType.BPSTCP)
                            {
                                txt += ("- The network settings will be cleared during the update process." + "\r\n\r\n");
                                warningNotes += "Warning : This update will result in loss of network connectivity. Network settings " +
                                        "will have to be manually restored to resume the network connection." + "\r\n\r\n";
                            }
                        }
                    }
                }
                // Final text is the warnings followed by the effects list; any warning turns the
                // box red, otherwise it is light grey.
                msgBox.Text = warningNotes + txt;

                if (warningNotes.Length > 0)
                    msgBox.BackColor = Color.FromArgb(255, 210, 210);
                else
                    msgBox.BackColor = Color.FromArgb(235, 235, 235);
            }


        }

    }

}
