/*
 * Shows the datalog files found in the configured download folder and opens the chosen one in
 * DatalogViewerFrm. The constructor picks a layout from the screen height and then fills the list.
 * Filling the list makes sure a folder path exists, loads and sorts the logs, and builds a wheel
 * template plus two thumbnails per log. The View button is enabled on mouse-up only while a row is
 * selected. The viewer is then fed the log matched by file path and the template at the selected
 * index, which lines up because templates and rows are built in the same sorted order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElroFen
{
    public class DatalogBrowser : BelmeLor.TSForm
    {
        public string result;
        public string original;
        private BelmeLor.DataLogManager dlMgr;
        private BelmeLor.Controls.wheelControl whCTL;
        /// <summary>
        /// Scale factor for thumbnail sizes and pen widths, set once in populateFields.
        /// </summary>
        private int rConst;
        /// <summary>
        /// Holds one wheel template per list row, in the same order as the rows, so a row's
        /// SelectedIndex also indexes this array.
        /// </summary>
        private BelmeLor.WHTemplate[] WHTs;
        private IContainer components;
        private Panel panel4;
        private Label label9;
        private Panel panel1;
        private ElroFen.Controls.ButtonWImgBg btnBack;
        private ElroFen.Controls.dLList DLList1;
        private ElroFen.Controls.ButtonWImgBg btnView;
        private Panel strechPanel;

        public DatalogBrowser()
        {
            // Screens up to 640 pixels tall get the 320 layout, which wraps everything in
            // strechPanel. Both layouts hook Load, which runs the screen-security check. Only
            // the 800 layout hooks Resize.
            if (Screen.PrimaryScreen.Bounds.Height < 641)
                this.InitializeComponent320();
            else
                this.InitializeComponent800();
            // Runs after the layout is built because the scale factor is derived from the form's
            // Width.
            this.populateFields();
        }

        private void populateFields()
        {
            // Example: a 238-pixel-wide form gives 1 and 50x50 thumbnails; a 480-pixel-wide form
            // gives 2 and 100x100 thumbnails.
            this.rConst = Math.Max(1, this.Width / 230);
            Bitmap image1 = new Bitmap(50 * this.rConst, 50 * this.rConst);
            Bitmap image2 = new Bitmap(50 * this.rConst, 50 * this.rConst);
            Graphics graphics = null;
            SolidBrush solidBrush = new SolidBrush(Color.White);
            new Pen(Color.Black, 2f * (float)this.rConst);
            Pen pen1 = new Pen(Color.White, 1f * (float)this.rConst);
            Pen pen2 = new Pen(Color.RoyalBlue, 1f * (float)this.rConst);
            // An empty folder path is replaced with "defaultPath" before the prompt. It stays that
            // way unless the folder browser returns OK with a chosen path, which then gets a
            // trailing backslash.
            if (BelmeLor.TSSettings.Instance.LogFolderPath == "")
            {
                if (BelmeLor.TSSettings.Instance.LogFolderPath == "")
                    BelmeLor.TSSettings.Instance.LogFolderPath = "defaultPath";
                bool _set_path = ElroFen.Controls.tsMessage.Show((Form)this, "The datalog download folder was not set.  A default folder has been set.  Would you like to change the location?", "Datalog download folder", MessageBoxButtons.YesNo, ElroFen.Controls.tsMessage.WarningLevel.BLUE) == DialogResult.Yes;
                BelmeLor.TSSettings.Instance.LogFolderPath = "defaultPath";
                if (_set_path)
                {
                    Dialogs.FolderBrowserForm folderBrowserForm = new Dialogs.FolderBrowserForm(Dialogs.FolderBrowserForm.FolderType.DATALOG_DOWNLOAD, BelmeLor.TSSettings.Instance.LogFolderPath);
                    BelmeLor.Fullscreen.openingNewForm = true;
                    // A Retry result leaves populateFields at once, so no logs are loaded and the
                    // list stays empty.
                    if (folderBrowserForm.ShowDialog((Form)this) == DialogResult.Retry)
                        return;
                    if (((Form)folderBrowserForm).DialogResult == DialogResult.OK)
                        BelmeLor.TSSettings.Instance.LogFolderPath = folderBrowserForm.returnPath + "\\";
                }
            }
            // The manager reads its log list from whatever folder path is set at this point.
            this.dlMgr = new BelmeLor.DataLogManager(BelmeLor.TSSettings.Instance.LogFolderPath);
            // Walks backwards so RemoveAt does not shift entries that have not been checked yet.
            for (int index = this.dlMgr.LogList.Count - 1; index > -1; --index)
            {
                if (this.dlMgr.LogList[index] == null)
                    this.dlMgr.LogList.RemoveAt(index);
            }
            // Sized after null entries are removed, so it has exactly one slot per list row.
            this.WHTs = new BelmeLor.WHTemplate[this.dlMgr.LogList.Count];
            // Sorting happens before the loop so that WHTs and the list rows share one order.
            this.dlMgr.sortByDate(true);
            for (int index = 0; index < this.dlMgr.LogList.Count; ++index)
            {
                BelmeLor.DataLogFile iDataFile = this.dlMgr.LogList[index];
                DateTime startTime = iDataFile.iDataLog.LogInfo.startTime;
                DateTime endTime = iDataFile.iDataLog.LogInfo.endTime;
                // The wheel positions are copied out of the log header, and every position is
                // marked as shown for the thumbnail.
                int[] numArray = new int[(int)iDataFile.iDataLog.LogInfo.tPosSize];
                bool[] showWheel = new bool[numArray.Length];
                for (int tPos = 0; tPos < numArray.Length; ++tPos)
                {
                    numArray[tPos] = (int)iDataFile.iDataLog.LogInfo.tPosIndex[tPos];
                    showWheel[tPos] = true;
                }
                // The template is matched from the position indexes, the position count and the
                // log's type value, and kept for the viewer opened later.
                this.WHTs[index] = BelmeLor.WheelTemplates.MatchTemplateFromArray(numArray, (int)iDataFile.iDataLog.LogInfo.tPosSize, (int)iDataFile.iDataLog.LogInfo.ttype);
                this.whCTL = new BelmeLor.Controls.wheelControl(this.WHTs[index], showWheel);
                // The callback fills every wheel position with the disabled colour, so thumbnails
                // show layout only.
                this.whCTL.drawWh = new BelmeLor.Controls.wheelControl.drawWheel(this.drawWheel);
                // Each log gets two thumbnails on a white fill: a normal one with a white border,
                // and a pressed one with a RoyalBlue border drawn after isPPCListDownState is set.
                graphics = Graphics.FromImage(image1);
                graphics.FillRectangle(solidBrush, 0, 0, 50 * this.rConst, 50 * this.rConst);
                this.whCTL.DrawControlToGraphics(graphics, new Rectangle(0, 0, 50 * this.rConst, 50 * this.rConst));
                graphics.DrawRectangle(pen1, 0, 0, 49 * this.rConst, 49 * this.rConst);
                this.whCTL.isPPCListDownState = true;
                this.whCTL.drawWh = new BelmeLor.Controls.wheelControl.drawWheel(this.drawWheel);
                graphics = Graphics.FromImage(image2);
                graphics.FillRectangle(solidBrush, 0, 0, 50 * this.rConst, 50 * this.rConst);
                this.whCTL.DrawControlToGraphics(graphics, new Rectangle(0, 0, 50 * this.rConst, 50 * this.rConst));
                graphics.DrawRectangle(pen2, 0, 0, 49 * this.rConst, 49 * this.rConst);
                // Row slots: 0 name, 1 start time, 2 end time, 3 file path (used by btnView_Click
                // to find the log), 4 normal thumbnail, 5 pressed thumbnail.
                this.DLList1.Items.Insert(this.DLList1.Items.Count, new object[6]{ iDataFile.iDataLog.LogInfo.name, startTime, endTime, iDataFile.iFilePath, image1, image2 });
                // Fresh bitmaps are needed because the row just added holds references to the
                // previous ones. Drawing on them again would change that row's thumbnails.
                image1 = new Bitmap(50 * this.rConst, 50 * this.rConst);
                image2 = new Bitmap(50 * this.rConst, 50 * this.rConst);
            }
            image1 = null;
            image2 = null;
            graphics = null;
        }

        /// <summary>
        /// Ignores the selected and enabled flags and paints the position background in the
        /// disabled colour.
        /// </summary>
        public void drawWheel(BelmeLor.Controls.wheelControl ctrl, Graphics BufferedGraphics, Rectangle bounds, bool selected, bool enabled, int wPos)
        {
            ctrl.fillWheelBG(BufferedGraphics, wPos, bounds, BelmeLor.Controls.wheelControl.wheelColor.DISABLED);
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            BelmeLor.Fullscreen.doMinimizeForm((Form)this);
        }

        /// <summary>
        /// Setting DialogResult closes the form when it is shown modally.
        /// </summary>
        private void btnBack_click(object sender, EventArgs e)
        {
            ((Form)this).DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Nothing happens unless a row is selected.
        /// </summary>
        private void btnView_Click(object sender, EventArgs e)
        {
            if (this.DLList1.SelectedIndex <= -1)
                return;
            BelmeLor.DataLogFile dataLogFile = (BelmeLor.DataLogFile)null;
            // Finds the log whose file path equals slot 3 of the selected row. If several match,
            // the last one wins.
            foreach (BelmeLor.DataLogFile dataLog in this.dlMgr.LogList)
            {
                if (dataLog.iFilePath == (string)((object[])this.DLList1.Items[this.DLList1.SelectedIndex])[3])
                    dataLogFile = dataLog;
            }
            // Loads the cache and all scopes before building the viewer, which receives the
            // template at the selected row's index.
            dataLogFile.LoadCache();
            BelmeLor.DataLogCore dataLog1 = new BelmeLor.DataLogCore(dataLogFile.iDataLog);
            dataLog1.LoadAllScopes(false);
            DatalogViewerFrm datalogViewerFrm = new DatalogViewerFrm(0, dataLog1, dataLogFile, this.WHTs[this.DLList1.SelectedIndex]);
            // The viewer reports No from its constructor when there is too little data. In that
            // case a message is shown and the viewer is never displayed.
            if (((Form)datalogViewerFrm).DialogResult == DialogResult.No)
            {
                ElroFen.Controls.tsMessage.Show((Form)this, "There is insufficient data to display.  There may be no wheels programmed, no data received from programmed sensors, or less than a full datalog interval recorded.", "Not Enough Data", MessageBoxButtons.OK, ElroFen.Controls.tsMessage.WarningLevel.BLUE);
            }
            else
            {
                datalogViewerFrm.ShowDialog((Form)this);
                // Cleanup runs after the modal viewer closes.
                datalogViewerFrm.DoMemoryCleanup();
            }
        }

        /// <summary>
        /// Checks both bounds so a stale or -1 index keeps View disabled.
        /// </summary>
        private void DLList1_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.DLList1.SelectedIndex > -1 && this.DLList1.SelectedIndex < this.DLList1.Items.Count)
                ((Control)this.btnView).Enabled = true;
            else
                ((Control)this.btnView).Enabled = false;
        }

        /// <summary>
        /// When the security check for the HOME_DATALOG_BROWSER screen returns false, DialogResult
        /// is set to Abort, which ends a modal show as soon as it loads.
        /// </summary>
        private void DatalogBrowser_Load(object sender, EventArgs e)
        {
            if (ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.HOME_DATALOG_BROWSER))
                return;
            ((Form)this).DialogResult = DialogResult.Abort;
        }

        private void DatalogBrowser_Resize(object sender, EventArgs e)
        {
            // Re-applies the portrait rotation hold on every resize.
            BelmeLor.MobileUtils.holdScreenRotation((Form)this, BelmeLor.MobileUtils.ScreenTilt.PORTRAIT);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout for screens taller than 640 pixels. The title bar, toolbar and list are placed
        /// directly on the form at fixed positions within a 238-pixel width.
        /// </summary>
        private void InitializeComponent800()
        {
            this.panel4 = new Panel();
            this.label9 = new Label();
            this.panel1 = new Panel();
            this.btnBack = new ElroFen.Controls.ButtonWImgBg();
            this.btnView = new ElroFen.Controls.ButtonWImgBg();
            this.DLList1 = new ElroFen.Controls.dLList();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.panel4.BackColor = Color.RoyalBlue;
            this.panel4.Controls.Add(this.label9);
            this.panel4.Location = new Point(1, 1);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(238, 17);
            this.label9.Font = new Font("Arial", 10f, FontStyle.Bold);
            this.label9.ForeColor = Color.White;
            this.label9.Location = new Point(4, -1);
            this.label9.Name = "label9";
            this.label9.Size = new Size(160, 17);
            this.label9.Text = "Datalog Browser";
            this.panel1.BackColor = Color.RoyalBlue;
            this.panel1.Controls.Add(this.btnBack);
            this.panel1.Location = new Point(1, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(238, 31);
            this.btnBack.Location = new Point(1, 0);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new Size(34, 31);
            this.btnBack.StrImgDisabled = "back.bmp";
            this.btnBack.StrImgDn = "backDown.bmp";
            this.btnBack.StrImgUp = "back.bmp";
            this.btnBack.Click += new EventHandler(this.btnBack_click);
            // View starts disabled and is enabled only by DLList1_MouseUp once a row is selected.
            this.btnView.Enabled = false;
            this.btnView.Location = new Point(119, 19);
            this.btnView.Name = "btnView";
            this.btnView.Size = new Size(120, 31);
            this.btnView.StrImgDisabled = "toolbarDL_dis.png";
            this.btnView.StrImgDn = "toolbarDL_dn.png";
            this.btnView.StrImgUp = "toolbarDL_up.png";
            this.btnView.Click += new EventHandler(this.btnView_Click);
            // This layout gives the list a fixed 348-pixel height and ListHeight 4.
            this.DLList1.ListHeight = 4;
            this.DLList1.Location = new Point(1, 51);
            this.DLList1.Name = "DLList1";
            this.DLList1.Size = new Size(238, 348);
            this.DLList1.TabIndex = 2;
            this.DLList1.Text = "dLList1";
            this.DLList1.MouseUp += new MouseEventHandler(this.DLList1_MouseUp);
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.btnView);
            this.Controls.Add(this.DLList1);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel1);
            this.Location = new Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatalogBrowser";
            this.Text = "BelmeLor Mobile";
            this.WindowState = FormWindowState.Maximized;
            this.Resize += new EventHandler(this.DatalogBrowser_Resize);
            this.Load += new EventHandler(this.DatalogBrowser_Load);
            this.panel4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Layout for screens up to 640 pixels tall, nested in a 238x320 panel.
        /// </summary>
        private void InitializeComponent320()
        {
            this.panel4 = new Panel();
            this.label9 = new Label();
            this.panel1 = new Panel();
            this.btnBack = new ElroFen.Controls.ButtonWImgBg();
            this.strechPanel = new Panel();
            this.btnView = new ElroFen.Controls.ButtonWImgBg();
            this.DLList1 = new ElroFen.Controls.dLList();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.strechPanel.SuspendLayout();
            this.SuspendLayout();
            this.panel4.BackColor = Color.RoyalBlue;
            this.panel4.Controls.Add(this.label9);
            this.panel4.Location = new Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(238, 17);
            this.label9.Font = new Font("Arial", 10f, FontStyle.Bold);
            this.label9.ForeColor = Color.White;
            this.label9.Location = new Point(4, -1);
            this.label9.Name = "label9";
            this.label9.Size = new Size(160, 17);
            this.label9.Text = "Datalog Browser";
            this.panel1.BackColor = Color.RoyalBlue;
            this.panel1.Controls.Add(this.btnBack);
            this.panel1.Location = new Point(0, 18);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(238, 31);
            this.btnBack.Location = new Point(1, 0);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new Size(34, 31);
            this.btnBack.StrImgDisabled = "back.bmp";
            this.btnBack.StrImgDn = "backDown.bmp";
            this.btnBack.StrImgUp = "back.bmp";
            this.btnBack.Click += new EventHandler(this.btnBack_click);
            this.strechPanel.Controls.Add(this.panel4);
            this.strechPanel.Controls.Add(this.btnView);
            this.strechPanel.Controls.Add(this.panel1);
            this.strechPanel.Controls.Add(this.DLList1);
            this.strechPanel.Location = new Point(1, 1);
            this.strechPanel.Name = "strechPanel";
            this.strechPanel.Size = new Size(238, 320);
            this.btnView.Enabled = false;
            this.btnView.Location = new Point(118, 18);
            this.btnView.Name = "btnView";
            this.btnView.Size = new Size(120, 31);
            this.btnView.StrImgDisabled = "toolbarDL_dis.png";
            this.btnView.StrImgDn = "toolbarDL_dn.png";
            this.btnView.StrImgUp = "toolbarDL_up.png";
            this.btnView.Click += new EventHandler(this.btnView_Click);
            // Anchored on all four sides so the list grows and shrinks with the panel. It uses
            // ListHeight 5 in place of the taller layout's 4.
            this.DLList1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.DLList1.ListHeight = 5;
            this.DLList1.Location = new Point(0, 50);
            this.DLList1.Name = "DLList1";
            this.DLList1.Size = new Size(238, 269);
            this.DLList1.TabIndex = 2;
            this.DLList1.Text = "dLList1";
            this.DLList1.MouseUp += new MouseEventHandler(this.DLList1_MouseUp);
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.strechPanel);
            this.Location = new Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatalogBrowser";
            this.Text = "BelmeLor Mobile";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.DatalogBrowser_Load);
            this.panel4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.strechPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
