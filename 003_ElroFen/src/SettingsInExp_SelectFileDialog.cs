/*
 * Shows a full-screen list of settings files from the configured settings folder and lets the user
 * pick one to import. The constructor picks one of two layouts by screen height. It then calls
 * populateFields, which calls loadFiles. loadFiles reads every .tsxml file, splits it at a marker
 * into unit parameters and a unit config, and matches a wheel template from the first vehicle's
 * wheel positions. populateFields draws two thumbnails per file and adds one row to FileList.
 * filePaths, WHTs, uParams and uConfigs are filled in step, and btnSelectFile_Click passes the
 * entries at the selected index to SettingsImportExportDialog.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using ElroFen.Dialogs;
using BelmeLor;
using ElroFen.Controls;
using ButtonWImgBg = ElroFen.Controls.ButtonWImgBg;
using BelmeLor.Controls;
using ValteFen;
using System.IO;

namespace ElroFen
{
	/// <summary>
	/// The outcome is reported through DialogResult: OK from the back button, Yes when the import
	/// dialog answered Yes, and Abort when the screen security check in Load fails.
	/// </summary>
	public class SettingsInExp_SelectFileDialog : TSForm
    {
		private IContainer components;
		private Panel panel4;
		private Label lblHeader;
		private Panel panel1;
		private ButtonWImgBg btnBack;
		private FileList FileList;
		private ButtonWImgBg btnSelectFile;
		public String result, original;
		private wheelControl wheelControl1;
		/// <summary>
		/// Holds the raw text of each file, indexed like filePaths.
		/// </summary>
		private String[] strSettingsFiles;

        /// <summary>
        /// These arrays are sized to filePaths.Length by loadFiles, and entry j of each belongs to
        /// filePaths[j].
        /// </summary>
        private String[] filePaths;
        private WHTemplate[] WHTs;
        private ValteFen.UnitParams[] uParams;
        /// <summary>
        /// Each entry holds either a UnitConfigActive2 or a UnitConfigActive, depending on which
        /// parse succeeded, so the element type is object.
        /// </summary>
        private object[] uConfigs;

        /// <summary>
        /// This is the scale factor for thumbnails, set in populateFields from the form width; a
        /// width of 480 gives 480/220 = 2, so thumbnails are 100 by 100 pixels.
        /// </summary>
        private int rConst = 0;

        protected override void Dispose(bool disposing)
        {
            // components is not assigned in either layout method, so the null check keeps disposal
            // from dereferencing null.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// This layout is for screens at least 641 pixels tall. It differs from
        /// InitializeComponent320 only in the FileList height (348 instead of 270) and in attaching
        /// the Resize handler.
        /// </summary>
        private void InitializeComponent800()
        {
            this.panel4 = new Panel();
            this.lblHeader = new Label();
            this.panel1 = new Panel();
            this.btnBack = new ButtonWImgBg();
            this.btnSelectFile = new ButtonWImgBg();
            this.FileList = new ElroFen.Controls.FileList();
            // Layout is suspended while children are added and positioned and resumed at the end,
            // so the controls are not laid out again after each change.
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel4
            // 
            this.panel4.BackColor = Color.RoyalBlue;
            this.panel4.Controls.Add(this.lblHeader);
            this.panel4.Location = new Point(1, 1);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(238, 17);
            // 
            // lblHeader
            // 
            this.lblHeader.ForeColor = Color.White;
            this.lblHeader.Location = new Point(4, -1);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new Size(160, 17);
            this.lblHeader.Text = "Load Settings File";
            this.lblHeader.Font = new System.Drawing.Font("Arial", 10.0F, FontStyle.Bold);
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.RoyalBlue;
            this.panel1.Controls.Add(this.btnBack);
            this.panel1.Location = new Point(1, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(238, 31);
            // 
            // btnBack
            // 
            this.btnBack.Location = new Point(1, 0);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new Size(34, 31);
            this.btnBack.StrImgDisabled = "back.bmp";
            this.btnBack.StrImgDn = "backDown.bmp";
            this.btnBack.StrImgUp = "back.bmp";
            this.btnBack.Click += new EventHandler(this.btnBack_click);
            // 
            // btnSelectFile
            // 
            this.btnSelectFile.Enabled = false;
            this.btnSelectFile.Location = new Point(119, 19);
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.Size = new System.Drawing.Size(120, 31);
            this.btnSelectFile.StrImgDisabled = "toolbarFile_dis.png";
            this.btnSelectFile.StrImgDn = "toolbarFile_dn.png";
            this.btnSelectFile.StrImgUp = "toolbarFile_up.png";
            this.btnSelectFile.Click += new EventHandler(this.btnSelectFile_Click);
            // 
            // FileList
            // 
            this.FileList.ListHeight = 5;
            this.FileList.Location = new Point(1, 51);
            this.FileList.Name = "FileList";
            this.FileList.Size = new System.Drawing.Size(238, 348);
            this.FileList.TabIndex = 2;
            this.FileList.Text = "dLList1";
            this.FileList.MouseUp += new MouseEventHandler(this.FileList_MouseUp);
            // 
            // SettingsInExp_SelectFileDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.btnSelectFile);
            this.Controls.Add(this.FileList);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel1);
            this.Location = new Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsInExp_SelectFileDialog";
            this.Text = "BelmeLor Mobile";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.SettingsInExp_SelectFileDialog_Load);
            this.Resize += new EventHandler(this.SettingsInExp_SelectFileDialog_Resize);
            this.panel4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// This layout is for screens shorter than 641 pixels; it matches the 800 layout except for
        /// the shorter FileList and the missing Resize handler.
        /// </summary>
        private void InitializeComponent320()
        {
            this.panel4 = new Panel();
            this.lblHeader = new Label();
            this.panel1 = new Panel();
            this.btnBack = new ButtonWImgBg();
            this.btnSelectFile = new ButtonWImgBg();
            this.FileList = new ElroFen.Controls.FileList();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel4
            // 
            this.panel4.BackColor = Color.RoyalBlue;
            this.panel4.Controls.Add(this.lblHeader);
            this.panel4.Location = new Point(1, 1);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(238, 17);
            // 
            // lblHeader
            // 
            this.lblHeader.ForeColor = Color.White;
            this.lblHeader.Location = new Point(4, -1);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new Size(160, 17);
            this.lblHeader.Text = "Load Settings File";
            this.lblHeader.Font = new System.Drawing.Font("Arial", 10.0F, FontStyle.Bold);
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.RoyalBlue;
            this.panel1.Controls.Add(this.btnBack);
            this.panel1.Location = new Point(1, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(238, 31);
            // 
            // btnBack
            // 
            this.btnBack.Location = new Point(1, 0);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new Size(34, 31);
            this.btnBack.StrImgDisabled = "back.bmp";
            this.btnBack.StrImgDn = "backDown.bmp";
            this.btnBack.StrImgUp = "back.bmp";
            this.btnBack.Click += new EventHandler(this.btnBack_click);
            // 
            // btnSelectFile
            // 
            this.btnSelectFile.Enabled = false;
            this.btnSelectFile.Location = new Point(119, 19);
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.Size = new System.Drawing.Size(120, 31);
            this.btnSelectFile.StrImgDisabled = "toolbarFile_dis.png";
            this.btnSelectFile.StrImgDn = "toolbarFile_dn.png";
            this.btnSelectFile.StrImgUp = "toolbarFile_up.png";
            this.btnSelectFile.Click += new EventHandler(this.btnSelectFile_Click);
            // 
            // FileList
            // 
            this.FileList.ListHeight = 5;
            this.FileList.Location = new Point(1, 51);
            this.FileList.Name = "FileList";
            this.FileList.Size = new System.Drawing.Size(238, 270);
            this.FileList.TabIndex = 2;
            this.FileList.Text = "dLList1";
            this.FileList.MouseUp += new MouseEventHandler(this.FileList_MouseUp);
            // 
            // SettingsInExp_SelectFileDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.btnSelectFile);
            this.Controls.Add(this.FileList);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel1);
            this.Location = new Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsInExp_SelectFileDialog";
            this.Text = "BelmeLor Mobile";
            this.WindowState = FormWindowState.Maximized;
            // Both layouts attach Load and its screen security check; only the 800 layout attaches
            // Resize.
            this.Load += new EventHandler(this.SettingsInExp_SelectFileDialog_Load);
            this.panel4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

		public SettingsInExp_SelectFileDialog()
		{
            // Heights up to 640 take the small layout and 641 and above take the large one. The
            // layout must exist before populateFields, which reads Width and fills FileList.
            if (Screen.PrimaryScreen.Bounds.Height < 641)
                InitializeComponent320();
            else
                InitializeComponent800();

            populateFields();
		}

        private void populateFields()
        {          
            // Integer division gives 1 for widths 220 to 439, 2 for 440 to 659, and so on;
            // Math.Max turns the 0 from widths under 220 into 1.
            rConst = Math.Max(1,Width / 220);

            Graphics imgMemoryGraphics;
            // Each file gets two bitmaps: the first for the normal row image and the second for
            // the pressed image.
            Bitmap memoryImgFG = new Bitmap(50 * rConst, 50 * rConst), memoryImgDR = new Bitmap(50 * rConst, 50 * rConst);
            Pen wBoxOutline = new Pen(Color.Black);

            loadFiles();

            // filePaths stays null when loadFiles returned early because the folder dialog was
            // cancelled, and then no rows are added.
            if (filePaths == null)
                return;

            bool[] a;
            
            for (int j = 0; j < filePaths.Length; j++)
            {
                // One flag per wheel in the template, all false, is passed to wheelControl along
                // with the template.
                a = new bool[WHTs[j].Wheels.Length];
                wheelControl1 = new wheelControl(WHTs[j], a);
                // drawWheel fills every wheel with the NODATA colour, so the thumbnail shows only
                // the wheel layout.
                wheelControl1.drawWh = new wheelControl.drawWheel(this.drawWheel);
                imgMemoryGraphics = Graphics.FromImage(memoryImgFG);
                // The drawing goes into a 49-by-49 (times rConst) area of the 50-by-50 (times
                // rConst) bitmap.
                wheelControl1.DrawControlToGraphics(imgMemoryGraphics, new Rectangle(0, 0, 49 * rConst, 49 * rConst));
                // Switching to the list-down state before the second draw is what makes the
                // pressed-state image.
                wheelControl1.isPPCListDownState = true;
                wheelControl1.drawWh = new wheelControl.drawWheel(this.drawWheel);
                imgMemoryGraphics = Graphics.FromImage(memoryImgDR);
                wheelControl1.DrawControlToGraphics(imgMemoryGraphics, new Rectangle(0, 0, 49 * rConst, 49 * rConst));
                // Each row holds the path, the equipment name from the config, the normal image
                // and the pressed image. Appending at Count keeps row j in step with the arrays,
                // which btnSelectFile_Click relies on. The cast throws InvalidCastException if
                // config is not an Equipment.
                FileList.Items.Insert(FileList.Items.Count, new object[4] { filePaths[j], ((Equipment)uParams[j].config).Name, memoryImgFG, memoryImgDR });
                // New bitmaps are made for the next file because the previous pair now belongs to
                // the inserted row.
                memoryImgFG = new Bitmap(50 * rConst, 50 * rConst);
                memoryImgDR = new Bitmap(50 * rConst, 50 * rConst);
            }
        }

        private void loadFiles()
        {
            // An empty path means no folder was set, so a placeholder is stored and the user is
            // offered the chance to choose a folder.
            if (TSSettings.Instance.XMLSettingsPath == "")
            {
                if (TSSettings.Instance.XMLSettingsPath == "")
                    TSSettings.Instance.XMLSettingsPath = "defaultPath";

                if (tsMessage.Show(this, "The setting files folder was not set.  A default folder has been set.  Would you like to change the location?", "Settings files folder", MessageBoxButtons.YesNo, tsMessage.WarningLevel.BLUE) == DialogResult.Yes)
                {
                    ElroFen.Dialogs.FolderBrowserForm fb = new FolderBrowserForm(FolderBrowserForm.FolderType.SETTING_FILES, TSSettings.Instance.XMLSettingsPath);
                    Fullscreen.openingNewForm = true;

                    // Cancel returns before filePaths is assigned, which populateFields treats as
                    // no files. A chosen folder is stored with a trailing backslash appended.
                    if (fb.ShowDialog(this) == DialogResult.Cancel) return;
                    else if (fb.DialogResult == DialogResult.OK)
                        TSSettings.Instance.XMLSettingsPath = fb.returnPath + "\\";
                }
            }
            
            // Only files directly in the folder that match *.tsxml are listed, and the order
            // Directory.GetFiles returns sets the row order.
            filePaths = Directory.GetFiles(TSSettings.Instance.XMLSettingsPath, "*.tsxml");

            byte[] buffer;
            FileStream stream;

            // There is one progress item per file, named by its index, so UpdateItem and
            // FinishItem can address it by j.ToString().
            String[] progressItem = new String[filePaths.Length];
            for (int j = 0; j < filePaths.Length; j++)
                progressItem[j] = j.ToString();
            IPAQProgressForm pForm = new BelmeLor.IPAQProgressForm("Loading Files", progressItem);
            pForm.Launch();

            WHTs = new WHTemplate[filePaths.Length];
            uParams = new ValteFen.UnitParams[filePaths.Length];
            uConfigs = new object[filePaths.Length];
            StringBuilder[] sb = new StringBuilder[filePaths.Length]; ;
            strSettingsFiles = new string[filePaths.Length];
            
            for (int j = 0; j < filePaths.Length; j++)
            {
                // This is the percentage before file j: with 4 files, j = 1 reports 25. The item
                // is marked finished at once, before its file is read.
                pForm.ProgressControl.UpdateItem(j.ToString(), j * 100 / filePaths.Length);
                pForm.ProgressControl.FinishItem(j.ToString(), true, "Done");
                
                strSettingsFiles[j] = "";
                // The whole file is read into a byte array sized to the stream length.
                stream = File.OpenRead(filePaths[j]);
                buffer = new byte[stream.Length];
                stream.Read(buffer, 0, (int)stream.Length);
                stream.Close();
                sb[j] = new StringBuilder();
                // Each byte becomes one char of the same value (0 to 255), so the text is taken
                // byte for byte with no multibyte decoding.
                for (int i = 0; i < buffer.Length; i++)
                    sb[j].Append((char)buffer[i]);
                
                strSettingsFiles[j] = sb[j].ToString();

                // The marker is 14 characters, hence the +14: the text before it is parsed as
                // UnitParams and the text after it as the unit config. A file without the marker
                // gives -1 here, and Substring then throws outside the try below.
                int splitPoint = strSettingsFiles[j].IndexOf("123PELROLIA123");
                String decryptedParams = strSettingsFiles[j].Substring(0, splitPoint);
                String decryptedConfig = strSettingsFiles[j].Substring(splitPoint + 14, strSettingsFiles[j].Length - splitPoint - 14);

                // The config is tried as UnitConfigActive2 first, and any exception falls back to
                // UnitConfigActive. An exception thrown inside the fallback is not caught here and
                // ends loadFiles.
                try
                {
                    uParams[j] = ValteFen.UnitParams.FromXML(decryptedParams);
                    uConfigs[j] = UnitConfigActive2.FromXML(decryptedConfig);
                    
                }
                catch (Exception)
                {
                    uParams[j] = ValteFen.UnitParams.FromXML(decryptedParams);
                    uConfigs[j] = UnitConfigActive.FromXML(decryptedConfig);
                }
                
                // Only vehicle 0 is used. Its wheel Position values, in order, together with its
                // TemplateType, pick the template that the thumbnail shows.
                int[] v = new int[uParams[j].vehicles[0].Wheels.Length];
                for (int i = 0; i < uParams[j].vehicles[0].Wheels.Length; i++)
                    v[i] = uParams[j].vehicles[0].Wheels[i].Position;
                WHTs[j] = WheelTemplates.MatchTemplateFromArray(v, uParams[j].vehicles[0].Wheels.Length,uParams[j].vehicles[0].TemplateType);
            }

            // The progress form is closed once every file has been loaded.
            pForm.Shutdown();
        }

        /// <summary>
        /// This is the target for wheelControl.drawWh. It ignores selected and enabled and fills
        /// the wheel at wPos with the NODATA colour.
        /// </summary>
        public void drawWheel(wheelControl ctrl, Graphics BufferedGraphics, Rectangle bounds, bool selected, bool enabled, int wPos)
        {
            ctrl.fillWheelBG(BufferedGraphics, wPos, bounds, wheelControl.wheelColor.NODATA);
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            Fullscreen.doMinimizeForm(this);
        }

        private void btnBack_click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it, and OK here stands for going back.
            this.DialogResult = DialogResult.OK;
        }

        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected. Otherwise it indexes the arrays
            // directly, because rows were added in file order.
            if (FileList.SelectedIndex > -1)
            {
                SettingsImportExportDialog sIDialog = new SettingsImportExportDialog(WHTs[FileList.SelectedIndex], uParams[FileList.SelectedIndex], uConfigs[FileList.SelectedIndex], MainFrm.m_unitProps);
                // Only a Yes from the import dialog closes this form with Yes; any other result
                // leaves the list open.
                if (sIDialog.ShowDialog(this) == DialogResult.Yes)
                    this.DialogResult = DialogResult.Yes;
            }
        }

        private void FileList_MouseUp(object sender, MouseEventArgs e)
        {
            // The check runs on every mouse release, so the select button follows the list's
            // current selection.
            if ((FileList.SelectedIndex > -1) && (FileList.SelectedIndex < FileList.Items.Count))
                btnSelectFile.Enabled = true;
            else
                btnSelectFile.Enabled = false;
        }

        private void SettingsInExp_SelectFileDialog_Load(object sender, EventArgs e)
        {
            // When the check fails, Abort is set during Load, which ends the modal showing with
            // that result before the list can be used.
            if(!ScreenSecurity.verifyIfProtected(this,ScreenSecurity.Screens.VEHICLE_SETTINGS_IMPORT) )
                this.DialogResult = DialogResult.Abort;
        }

        private void SettingsInExp_SelectFileDialog_Resize(object sender, EventArgs e)
        {
            // Runs on every resize, so the form keeps asking for portrait orientation.
            MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
        }
	}
}
