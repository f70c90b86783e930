using System;
using System.Drawing;
using System.Windows.Forms;
using BelmeLor.Coms;
using BelmeLor.Coms.Command;
using BelmeLor.Controls;
using ElroFen.Controls;
using ButtonWImgBg = ElroFen.Controls.ButtonWImgBg;
using ElroFen.Dialogs;

namespace ElroFen
{
	/// <summary>
	/// Summary description for SettingsWheelListFrm.
	/// </summary>
	public class SettingsWheelListFrm : BelmeLor.TSForm
	{
		private System.ComponentModel.IContainer components;
		private Panel panel1;

		private string strPosns;
		private Label label1;
		private Label label7;
		private int[] templateIndex;

		private ColumnHeader Position;
		private ColumnHeader PressureHi;
		private ColumnHeader Temperature;
		private ColumnHeader PressureLow;
		private ColumnHeader Sensor;
		private PPCToolTipButton btnApply;
		/// <summary>
		/// checkedWheels and enabledWheels are indexed by list row, and row i is wheel position
		/// i+1.
		/// </summary>
		private bool[] checkedWheels;
		private bool[] enabledWheels;
		private bool selectAll;
		private bool updatedTemplate = false;

		private BelmeLor.Coms.Command.GetWPMegaRsp.WPData[] wheels;
		private BelmeLor.Coms.Command.GetWPMegaRsp.WPData[] originalWheels;
		private ButtonWImgBg btnBack;
		private Panel panel4;
		private Label label9;
		private Label label6;
		private ListView wheelList;
		private Panel panelWHControlLayout;
		private PPCToolTipButton btnProgram;
		private string[] strwheelData;
		private PPCToolTipButton btnCalibrate;

		private bool iskPa;
		private bool isC;

		private Font fntWheel;
		private SolidBrush brsW;
		private SolidBrush brsB;
		private int idLength;
		/// <summary>
		/// saveIDs holds the IDs shown in the list and offered as the default in the Program
		/// dialog.
		/// </summary>
		private string[] saveIDs;

		BelmeLor.Controls.wheelControl wheelControl1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent800()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.label6 = new System.Windows.Forms.Label();
			this.btnBack = new ElroFen.Controls.ButtonWImgBg();
			this.label1 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.wheelList = new System.Windows.Forms.ListView();
			this.Position = new System.Windows.Forms.ColumnHeader();
			this.Sensor = new System.Windows.Forms.ColumnHeader();
			this.PressureHi = new System.Windows.Forms.ColumnHeader();
			this.PressureLow = new System.Windows.Forms.ColumnHeader();
			this.Temperature = new System.Windows.Forms.ColumnHeader();
			this.panelWHControlLayout = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.label9 = new System.Windows.Forms.Label();
			this.btnProgram = new BelmeLor.Controls.PPCToolTipButton();
			this.btnApply = new BelmeLor.Controls.PPCToolTipButton();
			this.btnCalibrate = new BelmeLor.Controls.PPCToolTipButton();
			this.panel1.SuspendLayout();
			this.panel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.RoyalBlue;
			this.panel1.Controls.Add(this.label6);
			this.panel1.Controls.Add(this.btnBack);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.label7);
			this.panel1.Location = new System.Drawing.Point(1, 19);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(238, 31);
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label6.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label6.Location = new System.Drawing.Point(148, 15);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(84, 15);
			this.label6.Text = " (PSI/C)";
			this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// btnBack
			// 
			this.btnBack.Location = new System.Drawing.Point(1, 0);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(34, 31);
			this.btnBack.StrImgDisabled = "back.bmp";
			this.btnBack.StrImgDn = "backDown.bmp";
			this.btnBack.StrImgUp = "back.bmp";
			this.btnBack.Click += new System.EventHandler(this.btnBack_click);
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label1.Location = new System.Drawing.Point(34, -1);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(194, 16);
			this.label1.Text = "Name";
			// 
			// label7
			// 
			this.label7.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label7.Location = new System.Drawing.Point(34, 15);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(126, 15);
			this.label7.Text = "Settings > Wheel";
			// 
			// wheelList
			// 
			this.wheelList.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.wheelList.CheckBoxes = true;
			this.wheelList.Columns.Add(this.Position);
			this.wheelList.Columns.Add(this.Sensor);
			this.wheelList.Columns.Add(this.PressureHi);
			this.wheelList.Columns.Add(this.PressureLow);
			this.wheelList.Columns.Add(this.Temperature);
			this.wheelList.FullRowSelect = true;
			this.wheelList.Location = new System.Drawing.Point(1, 51);
			this.wheelList.Name = "wheelList";
			this.wheelList.Size = new System.Drawing.Size(238, 187);
			this.wheelList.TabIndex = 13;
			this.wheelList.View = System.Windows.Forms.View.Details;
			this.wheelList.SelectedIndexChanged += new System.EventHandler(this.wheelList_selectedIndexChanged);
			this.wheelList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.wheelList_ItemCheck);
			this.wheelList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.wheelList_ColumnClick);
			// 
			// Position
			// 
			this.Position.Text = " *";
			this.Position.Width = 33;
			// 
			// Sensor
			// 
			this.Sensor.Text = "ID";
			this.Sensor.Width = 52;
			// 
			// PressureHi
			// 
			this.PressureHi.Text = "P-Max";
			this.PressureHi.Width = 49;
			// 
			// PressureLow
			// 
			this.PressureLow.Text = "P-Min";
			this.PressureLow.Width = 41;
			// 
			// Temperature
			// 
			this.Temperature.Text = "T-Max";
			this.Temperature.Width = 52;
			// 
			// panelWHControlLayout
			// 
			this.panelWHControlLayout.Location = new System.Drawing.Point(3, 242);
			this.panelWHControlLayout.Name = "panelWHControlLayout";
			this.panelWHControlLayout.Size = new System.Drawing.Size(135, 140);
			// 
			// panel4
			// 
			this.panel4.BackColor = System.Drawing.Color.RoyalBlue;
			this.panel4.Controls.Add(this.label9);
			this.panel4.Location = new System.Drawing.Point(1, 1);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(238, 17);
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.label9.ForeColor = System.Drawing.Color.White;
			this.label9.Location = new System.Drawing.Point(4, -1);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(160, 17);
			this.label9.Text = "BelmeLor Mobile";
			// 
			// btnProgram
			// 
			this.btnProgram.BtnText = "Program";
			this.btnProgram.BtnTextSize = 10;
			this.btnProgram.Location = new System.Drawing.Point(145, 246);
			this.btnProgram.Name = "btnProgram";
			this.btnProgram.NoteCaption = "ADD DIALOG!";
			this.btnProgram.NoteText = "testing";
			this.btnProgram.Size = new System.Drawing.Size(90, 37);
			this.btnProgram.StrImgDisabled = "37_100";
			this.btnProgram.StrImgDn = "37_100";
			this.btnProgram.StrImgUp = "37_100";
			this.btnProgram.Click += new System.EventHandler(this.btnProgram_Click);
			// 
			// btnApply
			// 
			this.btnApply.BtnText = "Apply";
			this.btnApply.BtnTextSize = 10;
			this.btnApply.Location = new System.Drawing.Point(145, 341);
			this.btnApply.Name = "btnApply";
			this.btnApply.NoteCaption = "ADD DIALOG!";
			this.btnApply.NoteText = "testing";
			this.btnApply.Size = new System.Drawing.Size(90, 37);
			this.btnApply.StrImgDisabled = "37_100";
			this.btnApply.StrImgDn = "37_100";
			this.btnApply.StrImgUp = "37_100";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnCalibrate
			// 
			this.btnCalibrate.BtnText = "Set";
			this.btnCalibrate.BtnTextSize = 10;
			this.btnCalibrate.Location = new System.Drawing.Point(145, 293);
			this.btnCalibrate.Name = "btnCalibrate";
			this.btnCalibrate.NoteCaption = "ADD DIALOG!";
			this.btnCalibrate.NoteText = "testing";
			this.btnCalibrate.Size = new System.Drawing.Size(90, 37);
			this.btnCalibrate.StrImgDisabled = "90_wheel";
			this.btnCalibrate.StrImgDn = "90_wheel";
			this.btnCalibrate.StrImgUp = "90_wheel";
			this.btnCalibrate.Click += new System.EventHandler(this.btnCalibrate_Click);
			// 
			// SettingsWheelListFrm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.ControlBox = false;
			this.Controls.Add(this.btnCalibrate);
			this.Controls.Add(this.btnProgram);
			this.Controls.Add(this.panelWHControlLayout);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.wheelList);
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.panel1);
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsWheelListFrm";
			this.Text = "BelmeLor Mobile";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Activated += new System.EventHandler(this.SettingsWheelListFrm_Activated);
			this.Resize += new System.EventHandler(this.SettingsWheelListFrm_Resize);
			this.Deactivate += new System.EventHandler(this.SettingsWheelListFrm_Deactivate);
			this.panel1.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void InitializeComponent320()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.label6 = new System.Windows.Forms.Label();
			this.btnBack = new ElroFen.Controls.ButtonWImgBg();
			this.label1 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.wheelList = new System.Windows.Forms.ListView();
			this.Position = new System.Windows.Forms.ColumnHeader();
			this.Sensor = new System.Windows.Forms.ColumnHeader();
			this.PressureHi = new System.Windows.Forms.ColumnHeader();
			this.PressureLow = new System.Windows.Forms.ColumnHeader();
			this.Temperature = new System.Windows.Forms.ColumnHeader();
			this.panelWHControlLayout = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.label9 = new System.Windows.Forms.Label();
			this.btnProgram = new BelmeLor.Controls.PPCToolTipButton();
			this.btnApply = new BelmeLor.Controls.PPCToolTipButton();
			this.btnCalibrate = new BelmeLor.Controls.PPCToolTipButton();
			this.panel1.SuspendLayout();
			this.panel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.RoyalBlue;
			this.panel1.Controls.Add(this.label6);
			this.panel1.Controls.Add(this.btnBack);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.label7);
			this.panel1.Location = new System.Drawing.Point(1, 19);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(238, 31);
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label6.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label6.Location = new System.Drawing.Point(148, 15);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(84, 15);
			this.label6.Text = " (PSI/C)";
			this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// btnBack
			// 
			this.btnBack.Location = new System.Drawing.Point(1, 0);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(34, 31);
			this.btnBack.StrImgDisabled = "back.bmp";
			this.btnBack.StrImgDn = "backDown.bmp";
			this.btnBack.StrImgUp = "back.bmp";
			this.btnBack.Click += new System.EventHandler(this.btnBack_click);
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label1.Location = new System.Drawing.Point(34, -1);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(194, 16);
			this.label1.Text = "Name";
			// 
			// label7
			// 
			this.label7.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label7.Location = new System.Drawing.Point(34, 15);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(126, 15);
			this.label7.Text = "Settings > Wheel";
			// 
			// wheelList
			// 
			this.wheelList.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.wheelList.CheckBoxes = true;
			this.wheelList.Columns.Add(this.Position);
			this.wheelList.Columns.Add(this.Sensor);
			this.wheelList.Columns.Add(this.PressureHi);
			this.wheelList.Columns.Add(this.PressureLow);
			this.wheelList.Columns.Add(this.Temperature);
			this.wheelList.FullRowSelect = true;
			this.wheelList.Location = new System.Drawing.Point(1, 51);
			this.wheelList.Name = "wheelList";
			this.wheelList.Size = new System.Drawing.Size(238, 148);
			this.wheelList.TabIndex = 13;
			this.wheelList.View = System.Windows.Forms.View.Details;
			this.wheelList.SelectedIndexChanged += new System.EventHandler(this.wheelList_selectedIndexChanged);
			this.wheelList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.wheelList_ItemCheck);
			this.wheelList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.wheelList_ColumnClick);
			// 
			// Position
			// 
			this.Position.Text = " *";
			this.Position.Width = 33;
			// 
			// Sensor
			// 
			this.Sensor.Text = "ID";
			this.Sensor.Width = 50;
			// 
			// PressureHi
			// 
			this.PressureHi.Text = "P-Max 1/2";
			this.PressureHi.Width = 60;
			// 
			// PressureLow
			// 
			this.PressureLow.Text = "P-Min 1/2";
			this.PressureLow.Width = 60;
			// 
			// Temperature
			// 
			this.Temperature.Text = "T-Max 1/2";
			this.Temperature.Width = 60;
			// 
			// panelWHControlLayout
			// 
			this.panelWHControlLayout.Location = new System.Drawing.Point(6, 201);
			this.panelWHControlLayout.Name = "panelWHControlLayout";
			this.panelWHControlLayout.Size = new System.Drawing.Size(120, 120);
			// 
			// panel4
			// 
			this.panel4.BackColor = System.Drawing.Color.RoyalBlue;
			this.panel4.Controls.Add(this.label9);
			this.panel4.Location = new System.Drawing.Point(1, 1);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(238, 17);
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.label9.ForeColor = System.Drawing.Color.White;
			this.label9.Location = new System.Drawing.Point(4, -1);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(160, 17);
			this.label9.Text = "BelmeLor Mobile";
			// 
			// btnProgram
			// 
			this.btnProgram.BtnText = "Program";
			this.btnProgram.BtnTextSize = 10;
			this.btnProgram.Location = new System.Drawing.Point(141, 201);
			this.btnProgram.Name = "btnProgram";
			this.btnProgram.NoteCaption = "ADD DIALOG!";
			this.btnProgram.NoteText = "testing";
			this.btnProgram.Size = new System.Drawing.Size(90, 37);
			this.btnProgram.StrImgDisabled = "37_100";
			this.btnProgram.StrImgDn = "37_100";
			this.btnProgram.StrImgUp = "37_100";
			this.btnProgram.Click += new System.EventHandler(this.btnProgram_Click);
			// 
			// btnApply
			// 
			this.btnApply.BtnText = "Apply";
			this.btnApply.BtnTextSize = 10;
			this.btnApply.Location = new System.Drawing.Point(141, 281);
			this.btnApply.Name = "btnApply";
			this.btnApply.NoteCaption = "ADD DIALOG!";
			this.btnApply.NoteText = "testing";
			this.btnApply.Size = new System.Drawing.Size(90, 37);
			this.btnApply.StrImgDisabled = "37_100";
			this.btnApply.StrImgDn = "37_100";
			this.btnApply.StrImgUp = "37_100";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnCalibrate
			// 
			this.btnCalibrate.BtnText = "Set";
			this.btnCalibrate.BtnTextSize = 10;
			this.btnCalibrate.Location = new System.Drawing.Point(141, 241);
			this.btnCalibrate.Name = "btnCalibrate";
			this.btnCalibrate.NoteCaption = "ADD DIALOG!";
			this.btnCalibrate.NoteText = "testing";
			this.btnCalibrate.Size = new System.Drawing.Size(90, 37);
			this.btnCalibrate.StrImgDisabled = "90_wheel";
			this.btnCalibrate.StrImgDn = "90_wheel";
			this.btnCalibrate.StrImgUp = "90_wheel";
			this.btnCalibrate.Click += new System.EventHandler(this.btnCalibrate_Click);
			// 
			// SettingsWheelListFrm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.ControlBox = false;
			this.Controls.Add(this.btnCalibrate);
			this.Controls.Add(this.btnProgram);
			this.Controls.Add(this.panelWHControlLayout);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.wheelList);
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.panel1);
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsWheelListFrm";
			this.Text = "BelmeLor Mobile";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.SettingsWheelListFrm_Load);
			this.Deactivate += new System.EventHandler(this.SettingsWheelListFrm_Deactivate);
			this.panel1.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region Design/Help Methods

		/// <summary>
		/// Constructor.
		/// </summary>
		public SettingsWheelListFrm()
		{
			fntWheel = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Regular);
			brsB = new SolidBrush(Color.FromArgb(30, 30, 30));
			brsW = new SolidBrush(Color.FromArgb(220, 220, 220));

			// Screens up to 640 pixels high get the 320 layout and all taller ones get the 800
			// layout. The fonts and brushes are created first because they do not depend on the
			// layout.
			if (Screen.PrimaryScreen.Bounds.Height < 641)
				this.InitializeComponent320();
			else
				this.InitializeComponent800();

			this.populateFields();
		}
		
		private void populateFields()
		{
			// Column 0's header acts as the select-all toggle in wheelList_ColumnClick.
			this.wheelList.Columns[0].Text = "\u221A\u221A\u221A";

			if (MainFrm.m_unitProps != null)
			{
				// Populate the screen with the values.
				this.label1.Text = MainFrm.m_unitProps.Name.Value;

				// Units whose Protocol value is 8234 or higher take 6-character sensor IDs; older
				// ones take 4. This sets the input length in the Program dialog.
				idLength = MainFrm.m_unitProps.Protocol.Value >= 8234 ? 6 : 4;

				// This shares the array with m_unitProps.WheelInfo, so edits made through wheels
				// go straight into the unit properties. originalWheels is the only record of the
				// values before editing.
				this.wheels = MainFrm.m_unitProps.WheelInfo;
				if (saveIDs == null)
					saveIDs = new string[wheels.Length];
				// The snapshot is taken only on the first call. Later calls, such as after
				// calibration, keep the baseline from opening or from the last Apply, so changes
				// made before calibration can still be discarded.
				if (originalWheels == null)
				{
					originalWheels = new BelmeLor.Coms.Command.GetWPMegaRsp.WPData[wheels.Length];
					// The snapshot is built field by field into new objects because it must not
					// share the WPData instances held in wheels. Its change flags are always
					// false.
					for (int i = 0; i < originalWheels.Length; i++)
					{ 
						originalWheels[i] = new BelmeLor.Coms.Command.GetWPMegaRsp.WPData();
						originalWheels[i].AlertChanged = false;
						originalWheels[i].RFAChanged = false;
						originalWheels[i].WIDChanged = false;
						originalWheels[i].en = wheels[i].en;
						originalWheels[i].hpa1 = wheels[i].hpa1;
						originalWheels[i].hpa2 = wheels[i].hpa2;
						originalWheels[i].hta1 = wheels[i].hta1;
						originalWheels[i].hta2 = wheels[i].hta2;
						originalWheels[i].lpa1 = wheels[i].lpa1;
						originalWheels[i].lpa2 = wheels[i].lpa2;
						originalWheels[i].sid = wheels[i].sid;
						saveIDs[i] = wheels[i].sid;
					}
				}
				

				this.checkedWheels = new bool[wheels.Length];
				for (int i = 0; i < checkedWheels.Length; i++)
					checkedWheels[i] = false;

				// Rebuilt on the first call or when updatedTemplate is set. Otherwise
				// enabledWheels keeps the edits made on this screen across repopulation.
				if (templateIndex == null || updatedTemplate)
				{
					this.templateIndex = new int[MainFrm.m_unitProps.TemplateIndex.Length];
					this.enabledWheels = new bool[this.templateIndex.Length];
					for (int i = 0; i < templateIndex.Length; i++)
					{
						this.templateIndex[i] = MainFrm.m_unitProps.TemplateIndex[i].Value;
						// A missing WheelInfo entry counts as a disabled wheel.
						if (MainFrm.m_unitProps.WheelInfo[i] != null)
							this.enabledWheels[i] = MainFrm.m_unitProps.WheelInfo[i].en == 1;
						else
							this.enabledWheels[i] = false;
					}
				}

				// Draw wheel info here!
				this.strwheelData = new string [5];
				this.iskPa = BelmeLor.TSSettings.Instance.IsKPA;
				this.isC = BelmeLor.TSSettings.Instance.IsCelsius;
				// The unit label follows the current settings, e.g. "(kPa/C)" or "(PSI/F)".
				label6.Text = "(" + (this.iskPa ? "kPa/" : "PSI/") + (this.isC ? "C)" : "F)");
				this.buildWheelList();
				
				// The wheel control is created once. Later calls either reload the template or
				// only clear its selection.
				if (this.wheelControl1 == null)
				{
					placeWheelControl(templateIndex, enabledWheels);	// fire up the gui...
				}
				else
				{
					if (updatedTemplate)
					{
						this.wheelControl1.changeWheelTemplate(MainFrm.wht, this.enabledWheels);
						this.wheelControl1.Invalidate();
					}
					else
					{
						this.wheelControl1.clearSelected();
						this.wheelControl1.Invalidate();
					}
				}
				
				setButtonEnabledState();
			}
		}
		
		private void buildWheelList()
		{
			// start at a clean place...
			if (this.wheelList.Items.Count > 0)
				this.wheelList.Items.Clear();

			int i=0;
			for (i = 0; i < wheels.Length; i++)
			{
				this.strwheelData[0] = (i+1).ToString();
				// Disabled or missing wheels show "Disabled" in the P-Max column, with blank ID,
				// P-Min and T-Max cells.
				if (wheels[i] == null || !enabledWheels[i])
				{	
					// put the ... in the wheellist!
					this.strwheelData[2] = "Disabled";
					this.strwheelData[1] =  this.strwheelData[3] = this.strwheelData[4]= "";
				}
				else
				{
					// The ID column comes from saveIDs rather than wheels[i].sid.
					this.strwheelData[1] =  this.saveIDs[i];
					// Each limit cell shows two values as "a/b", each truncated to a whole number,
					// e.g. "35/32".
					this.strwheelData[2] = this.iskPa ? 
						(int)BelmeLor.DataConv.intToKPA(wheels[i].hpa1) + "/" + (int)BelmeLor.DataConv.intToKPA(wheels[i].hpa2) :
						(int)BelmeLor.DataConv.intToPSI(wheels[i].hpa1) + "/" + (int)BelmeLor.DataConv.intToPSI(wheels[i].hpa2) ;
					this.strwheelData[3] = this.iskPa ? 
						(int)BelmeLor.DataConv.intToKPA(wheels[i].lpa1) + "/" + (int)BelmeLor.DataConv.intToKPA(wheels[i].lpa2) :
						(int)BelmeLor.DataConv.intToPSI(wheels[i].lpa1) + "/" + (int)BelmeLor.DataConv.intToPSI(wheels[i].lpa2) ;
					// Only the low 8 bits of hta1 and hta2 reach the conversion because of the
					// byte cast.
					this.strwheelData[4] = this.isC ? 
						(int)BelmeLor.DataConv.ByteToDEGC((byte)wheels[i].hta1) + "/" + (int)BelmeLor.DataConv.ByteToDEGC((byte)wheels[i].hta2) :
						(int)BelmeLor.DataConv.ByteToDEGF((byte)wheels[i].hta1) + "/" + (int)BelmeLor.DataConv.ByteToDEGF((byte)wheels[i].hta2) ;
				}
				wheelList.Items.Add(new ListViewItem(this.strwheelData));
			}

			for (i = 0; i < wheels.Length; i++)
			{
				// Rows are recreated each time, so disabled rows are greyed again here.
				if (!enabledWheels[i])
					wheelList.Items[i].ForeColor = Color.Gray;
			}

		}

		
		private void placeWheelControl(int []tempIdx, bool [] whEnabled)
		{
			// The control is given enabledWheels and the two callbacks that draw a wheel and
			// report selection back to the list.
			this.wheelControl1 = new BelmeLor.Controls.wheelControl(MainFrm.wht, whEnabled);
			this.wheelControl1.drawWh = new BelmeLor.Controls.wheelControl.drawWheel(this.drawWheel);
			this.wheelControl1.doWhSelect = new BelmeLor.Controls.wheelControl.doWheelSelect(this.doWheelSelection);
			// Do we have our control already or are we starting from scratch?
			if (this.wheelControl1.Name == null || this.wheelControl1.Name == "")
				this.panelWHControlLayout.Controls.Add(this.wheelControl1);
		
			this.wheelControl1.Name = "wheelControl1";
			this.wheelControl1.Parent = this.panelWHControlLayout;
			this.wheelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wheelControl1.changeWheelTemplate(MainFrm.wht, whEnabled);
			this.wheelControl1.Invalidate();
		}
		
		#endregion

		#region Button Handlers

		//Canceling Wheel IDs
		//===================
		// If they click X - pop up a dialog box - save or discard changes
		private void btnBack_click(object sender, System.EventArgs e)
		{
			// Check to see if something changed and the user is exiting without doing anything with the wheel.
			// If so, prompt them to save, discard or cancel.
			for (int i = 0; i < this.wheelList.Items.Count; i++)
			{
				// A wheel counts as changed if any change flag is set or its enabled state differs
				// from the snapshot's en. The first changed wheel prompts once and the loop ends.
				if (this.wheels[i].AlertChanged || this.wheels[i].RFAChanged 
					|| this.wheels[i].WIDChanged || (!((originalWheels[i].en == 1) == this.enabledWheels[i])))
				{
					// something changed, prompt
					DialogResult res = tsMessage.Show(this, "Save changes?", "Exit wheel configuration", 
						MessageBoxButtons.YesNoCancel, tsMessage.WarningLevel.BLUE);

					if (res == DialogResult.Yes)
					{
						// Saving commits through the same path as the Apply button, then the form
						// closes with Yes, or with the Retry that a failed commit set.
						btnApply_Click(new object(), new System.EventArgs());
						if (this.DialogResult == DialogResult.Retry)
							return;
					
						break; // break out of the for loop
					}
					else if (res == DialogResult.No)
					{
                        // User doesn't want to save changes, reset back to the values we started with
						// and break out.
						if (this.originalWheels == null)
							break;
						
						// All wheels are restored from the snapshot. Its flags are always false,
						// so the change flags are cleared too.
						for (int j = 0; j < this.originalWheels.Length; j++)
						{
							this.wheels[j].AlertChanged =  this.originalWheels[j].AlertChanged;
							this.wheels[j].RFAChanged =  this.originalWheels[j].RFAChanged;
							this.wheels[j].WIDChanged =  this.originalWheels[j].WIDChanged;
							this.wheels[j].en =  this.originalWheels[j].en;
							this.wheels[j].hpa1 =  this.originalWheels[j].hpa1;
							this.wheels[j].hpa2 =  this.originalWheels[j].hpa2;
							this.wheels[j].hta1 =  this.originalWheels[j].hta1;
							this.wheels[j].hta2 =  this.originalWheels[j].hta2;
							this.wheels[j].lpa1 =  this.originalWheels[j].lpa1;
							this.wheels[j].lpa2 =  this.originalWheels[j].lpa2;
							this.wheels[j].sid =  this.originalWheels[j].sid;
						}
						
						break; // we're out of here!  No changes saved.
					}
					else
					{
						// Cancel leaves the form open with the edits intact.
						return;		// cancel, no change happens
					}
				}
			}
			// The flag is set before DialogResult is assigned, because that assignment closes the
			// modal form.
			BelmeLor.Fullscreen.DontDeactivate = true;
            this.DialogResult = DialogResult.Yes;
		}

		// Wheel Selection
		//----------
		// List changed.  Draw the wheels in the list that are checked - only the checked ones.  
		private void wheelList_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			this.strPosns = "";
			for (int i = 0; i < wheelList.Items.Count; i++)
			{
				// ItemCheck fires before the item's Checked value changes, so the row being
				// toggled is judged by e.NewValue and every other row by its current Checked. The
				// result is a comma-separated list of 1-based positions, e.g. rows 1 and 3 checked
				// gives "1,3", which is passed to the calibration form.
				if ((wheelList.Items[i].Checked &&  (e.Index != i || e.NewValue != CheckState.Unchecked))
					|| (e.Index == i && (e.NewValue == CheckState.Checked)))
				{
					this.strPosns += (this.strPosns.Length>0 ? "," + wheelList.Items[i].SubItems[0].Text : wheelList.Items[i].SubItems[0].Text);
					this.checkedWheels[i] = true;
				}
				else
					this.checkedWheels[i] = false;
			}
			
			// if we're not in control mouse, do a full
			// render to reflect the changes in the list selection
			if (!wheelControl1.isControlMouseDown)
			{
				// The handler is detached while the wheel control is updated and the buttons are
				// reset, so any check changes made along the way do not re-enter this handler. It
				// is reattached afterwards.
				this.wheelList.ItemCheck -= new System.Windows.Forms.ItemCheckEventHandler(this.wheelList_ItemCheck);
				this.wheelControl1.doSelectionFromList(checkedWheels);
				setButtonEnabledState();
				this.wheelList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.wheelList_ItemCheck);
			}
			return;
		}

		private void wheelList_selectedIndexChanged(object sender, EventArgs e)
		{
			for (int i = 0; i < wheelList.Items.Count; i++)
			{
				// Everything must be unchecked since we only want one selected at a time.
				if (!wheelList.Items[i].Focused)
				{
					wheelList.Items[i].Checked = false;
					checkedWheels[i] = false;
				}
			}
			// Check the wheel that was selected...
			if (wheelList.SelectedIndices.Count > 0)
			{
				int k = wheelList.SelectedIndices[0];
				// SO that we don't have to click twice...
				wheelList.Items[k].Checked = !wheelList.Items[k].Checked;
				checkedWheels[k] = true;
			}
		}

		private void wheelList_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Detached so that setting each row's Checked does not run the full rebuild once per
			// row.
			this.wheelList.ItemCheck -= new System.Windows.Forms.ItemCheckEventHandler(this.wheelList_ItemCheck);
			if (e.Column == 0)
			{
				// Check to see if all are selected.  If so select none.  Otherwise select all.
				this.selectAll = false;
				for (int i = 0; i < wheelList.Items.Count; i++)
				{
					if (!wheelList.Items[i].Checked)
					{
						this.selectAll = true;
						break;
					}
				}
				for (int i = 0; i < wheelList.Items.Count; i++)
				{
					wheelList.Items[i].Checked =  this.selectAll;
				}
			}
			this.wheelList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.wheelList_ItemCheck);
			// The handler was detached during the toggle, so it is run once by hand. Row 0's own
			// state is passed as both new and current value, so every row is judged by its real
			// Checked state. This also runs when a column other than 0 is clicked.
			this.wheelList_ItemCheck(this.wheelList, 
				new ItemCheckEventArgs(0, wheelList.Items[0].Checked ? CheckState.Checked : CheckState.Unchecked,
										wheelList.Items[0].Checked ? CheckState.Checked : CheckState.Unchecked));
		}


		
		private void setButtonEnabledState()
		{
			
			int numChecked = 0;
			this.btnProgram.BtnText = "Program";
			bool allEnabled = true;
			
			// can only do this operation to one wheel at a time right now...
			// If they clicked to enable... it's not a problem.  
			// It is a problem if one was already enabled and they are trying to disable.
			for (int i = 0; i < checkedWheels.Length; i++)
			{
				if (checkedWheels[i])
				{
					numChecked++;
					if (this.enabledWheels[i])
						this.btnProgram.BtnText = "Delete";
					else
						allEnabled = false;
				}
			}
			
			// With nothing checked, both buttons are turned off.
			if (numChecked==0)
				allEnabled = this.btnProgram.Enabled = false;
			this.btnCalibrate.Enabled = allEnabled;

			// how button calibrate and button program should be enabled...
			if (numChecked != 1)
			{
				this.btnProgram.Enabled = false;
			}	// turn it off on the above test ONLY if button text is still "Delete" or "Program"
			else if (this.btnProgram.BtnText == "Program")
			{
				this.btnProgram.Enabled = true;
			}
				// but always turn it on if a valid wheel was selected and text==Delete
				// if a disabled wheel is selected text will == Program with true that number of checked == 1
			
			if (this.btnProgram.BtnText == "Delete")
			{ 
				this.btnProgram.Enabled = true;
			}

			this.btnProgram.Invalidate();	// in case the button was already off and the text should change on it...

		}

		private void btnProgram_Click(object sender, System.EventArgs e)
		{
			if (!ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.WHEEL_IDS))
				return;
			// Determine which wheel is checked.
			// Program the wheel if it wasn't enabled.  If it is enabled then show a dialog asking if
			// they want to delete the wheel assignment.
			// They've asked to program or delete a wheel.
			// Show the dialog for the WID.
			TextInputDialog wid = null;
			// The mode comes from the button text set by setButtonEnabledState, so that method
			// must have run since the last check change.
			bool isProgramming = (this.btnProgram.BtnText == "Program");
			int wheelChecked = 0;
			// The last checked row wins. If no row is checked, wheel 0 is used.
			for(int i = 0; i < this.wheelList.Items.Count; i++)
			{
				this.checkedWheels[i] = wheelList.Items[i].Checked;
				if (this.checkedWheels[i])
					wheelChecked = i;
			}

			// if Program:
			// Pop up the dialog - wait for a response back from the dialog.
			// if it's ok - set the values and program it...
			// then reset the control to reflect the enabled/disabled new settings.
			if (isProgramming)
			{
				wid = new TextInputDialog("Wheel position # " + (wheelChecked+1), 
					this.idLength, Restriction_mode.SENSORID, false, 0, 0, this.saveIDs[wheelChecked]);
				BelmeLor.Fullscreen.openingNewForm = true;
				// A new ID is accepted only on Yes. An empty reply is dropped without changing
				// anything.
				if (wid.ShowDialog(this) == DialogResult.Yes)
				{ 
					// VERIFY THAT WID ISN"T ALREADY USED!!!!!
					if (wid.returnText == "")
						return;
					// The target is left unchanged when the reply matches the ID of an enabled
					// row (disabled rows show no ID).
					for (int i = 0; i < this.wheelList.Items.Count; i++)
					{
						if (wheelList.Items[i].SubItems[1].Text == wid.returnText && (this.enabledWheels[i]))
							return;
					}
					
					string newSetting = (wid.returnText);
					// The ID is kept in three places: the unit data, the list row and saveIDs.
					// buildWheelList reads saveIDs, so all three must change together.
					this.wheels[wheelChecked].sid = newSetting;
					// Update the wheel setting
					this.wheelList.Items[wheelChecked].SubItems[1].Text = newSetting;
					this.saveIDs[wheelChecked] = newSetting;
					// Signal a change
					this.wheels[wheelChecked].WIDChanged = true;
					this.enabledWheels[wheelChecked] = true;
				}
			}
			// We did a delete, or change after post processing above...
			// Change button text if we do don't do a delete and we have only one wheel selected... change text state
			if (!isProgramming || (isProgramming && wid.DialogResult == DialogResult.Yes))
			{ 
				this.wheelControl1.doWheelEnableDisable(this.checkedWheels, isProgramming);
				// buildWheelList recreates the rows unchecked, so the checks are restored from
				// checkedWheels afterwards.
				this.buildWheelList();
				for (int i = 0; i < this.checkedWheels.Length; i++)
				{
					this.wheelList.Items[i].Checked = this.checkedWheels[i];
				}
				for (int i = 0; i < this.enabledWheels.Length; i++)
				{
					if (!this.enabledWheels[i])
						this.wheelList.Items[i].ForeColor = Color.Gray;
					else
						this.wheelList.Items[i].ForeColor = Color.Black;
				}
				// now that everything is refreshed...  turn the buttons back on..
				btnProgram.Enabled = (wheelList.SelectedIndices.Count != 1) ? false : true;
				btnProgram.Invalidate();
			}
		}

		// Apply all the changes to this unit.
		//=====================================
		private void btnApply_Click(object sender, System.EventArgs e)
		{
			// Now we have an array of up to six wheels.
			// Some are enabled, some not.  The ones that are enabled need to be updated
			// if a change was made.  We set flags on the classes to indicate when they need to
			// be flushed.  However, for enable/disable we need to set a flag...
			for (int i = 0; i < wheelList.Items.Count; i++)
			{
				// is there a difference between the original and the modified?
				if (this.wheels[i].AlertChanged || this.wheels[i].RFAChanged 
					|| this.wheels[i].WIDChanged || !((originalWheels[i].en == 1) == this.enabledWheels[i]))
				{
					this.wheels[i].en = (byte)(this.enabledWheels[i] ? 1 : 0);
					this.wheels[i].AlertChanged =  true;
					this.wheels[i].RFAChanged = true;
					this.wheels[i].WIDChanged = true;
				}
			}
			
			string strWrit = null;

			// Only the changed wheel settings are written, i.e. the wheels flagged above. On failure the form closes
			// with Retry, which btnCalibrate_Click in turn passes on to its own caller.
			if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link,
				BelmeLor.UnitProperties.PropertyMask.WHEEL_SETTINGS | BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY, out strWrit))
			{
				tsMessage.Show(this, "Error writing wheel status.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
				this.DialogResult = DialogResult.Retry;
			}
			// The baseline is refreshed whether or not the commit succeeded, so later change tests
			// compare against the values now in wheels.
			for (int i = 0; i < originalWheels.Length; i++)
			{
				originalWheels[i] = new BelmeLor.Coms.Command.GetWPMegaRsp.WPData();
				originalWheels[i].AlertChanged =  false;
				originalWheels[i].RFAChanged =  false;
				originalWheels[i].WIDChanged =  false;
				originalWheels[i].en =  wheels[i].en;
				originalWheels[i].hpa1 =  wheels[i].hpa1;
				originalWheels[i].hpa2 =  wheels[i].hpa2;
				originalWheels[i].hta1 =  wheels[i].hta1;
				originalWheels[i].hta2 =  wheels[i].hta2;
				originalWheels[i].lpa1 =  wheels[i].lpa1;
				originalWheels[i].lpa2 =  wheels[i].lpa2;
				originalWheels[i].sid =  wheels[i].sid;
				saveIDs[i] = wheels[i].sid;
			}
		}

		// Trim dialog; not attached to any button on this screen
		private void btnTrim_Click(object sender, System.EventArgs e)
		{
			// Launch the dialog.
			//=========
			int wheelChecked = 0;
			for(int i = 0; i < this.checkedWheels.Length; i++)
			{
				// As in Program, the last checked wheel is used, or wheel 0 if none is checked.
				if (this.checkedWheels[i])
					wheelChecked = i;
			}
			// Get the trim value.
			TextInputDialog txtTrim = new TextInputDialog("Wheel # " + (wheelChecked+1) + " (" + wheelList.Items[wheelChecked].SubItems[1].Text + ") trim",
				4, Restriction_mode.SIGNED_INT, this.iskPa, 
				this.iskPa ? -128 : (int)BelmeLor.DataConv.KPA2PSI(-128),
				this.iskPa ? 127: (int)BelmeLor.DataConv.KPA2PSI(127),
				this.iskPa ? MainFrm.m_unitProps.WheelInfo[wheelChecked].ptrim.ToString() :
				((int)BelmeLor.DataConv.KPA2PSI(MainFrm.m_unitProps.WheelInfo[wheelChecked].ptrim)).ToString());		//PSI
			BelmeLor.Fullscreen.openingNewForm = true;
			if (txtTrim.ShowDialog(this) == DialogResult.Yes)
			{
				// Signal a change
				this.wheels[wheelChecked].WIDChanged = true;
			}
		}

		// CALIBRATION / SENSOR INFORMATION
		//======================================
		private void btnCalibrate_Click(object sender, System.EventArgs e)
		{	
			// strPosns holds the positions last gathered by the ItemCheck handler.
			SettingsWheelCalibrationFrm calFrm = new SettingsWheelCalibrationFrm(this.strPosns);
			BelmeLor.Fullscreen.openingNewForm = true;
			calFrm.ShowDialog(this);
			// Yes means the calibration changed data, so the screen is reloaded. Retry is passed
			// on to this form's caller.
			if (calFrm.DialogResult == DialogResult.Yes)
			{
				this.populateFields();
			}
			else if (calFrm.DialogResult == DialogResult.Retry)
				this.DialogResult = DialogResult.Retry;
		}

		// CANCEL WHEEL CHANGES
		//======================================
		private void btnDiscard_Click(object sender, System.EventArgs e)
		{
			// only reset the values for the wheels that were changed!
			for (int i = 0; i < wheelList.Items.Count; i++)
			{
				// is there a difference between the original and the modified?
				if (this.wheels[i].AlertChanged || this.wheels[i].RFAChanged 
					|| this.wheels[i].WIDChanged || !((originalWheels[i].en == 1) == this.enabledWheels[i]))
				{
					for (int j = i; j < this.wheels.Length; j++)
					{
						this.wheels[j].AlertChanged =  false;
						this.wheels[j].RFAChanged =  false;
						this.wheels[j].WIDChanged =  false;
						this.wheels[j].en =  originalWheels[j].en;
						this.wheels[j].hpa1 =  originalWheels[j].hpa1;
						this.wheels[j].hpa2 =  originalWheels[j].hpa2;
						this.wheels[j].hta1 =  originalWheels[j].hta1;
						this.wheels[j].hta2 =  originalWheels[j].hta2;
						this.wheels[j].lpa1 =  originalWheels[j].lpa1;
						this.wheels[j].lpa2 =  originalWheels[j].lpa2;
						this.wheels[j].sid =  originalWheels[j].sid;
					}
				}
			}
			BelmeLor.Fullscreen.DontDeactivate = true;
			// Discard closes with OK, while Back closes with Yes, so the caller can tell the two
			// exits apart.
			this.DialogResult = DialogResult.OK;
		}
		private void btnMinimize_Click(object sender, System.EventArgs e)
		{    
			BelmeLor.Fullscreen.doMinimizeForm(this);
		}

		private void SettingsWheelListFrm_Activated(object sender, System.EventArgs e)
		{
			BelmeLor.Fullscreen.doActivateForm(this);
		}

		private void SettingsWheelListFrm_Deactivate(object sender, System.EventArgs e)
		{
			BelmeLor.Fullscreen.doDeactivateForm(this);
		}

		private void SettingsWheelListFrm_Resize(object sender, System.EventArgs e)
		{
			// Resize, Activated and Deactivate are all wired in the 800 layout. The 320 layout
			// wires only Load and Deactivate.
			BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.PORTRAIT);
		}
		#endregion

		#region Methods Used to Draw & Configure Wheel Control

		/// <summary>
		/// This method specifies how a wheel is drawn in this screen
		/// </summary>
		/// <param name="ctrl">A reference to the wheel control itself</param>
		/// <param name="BufferedGraphics">The BufferedGraphics object that you need to use to draw</param>
		/// <param name="bounds">The bounds (a rectangle) where the wheel needs to be drawn</param>
		/// <param name="selected">Whether the wheel is currently selected</param>
		/// <param name="enabled">Whether the wheel is enabled</param>
		/// <param name="wPos">The wheel position</param>
		public void drawWheel(wheelControl ctrl, Graphics BufferedGraphics, Rectangle bounds, bool selected, bool enabled, int wPos)
		{
            // Disabled wheels get the light DISABLED fill, under dark numbers, and enabled wheels
            // the dark NODATA fill, under light numbers.
            if(!enabled)
                ctrl.fillWheelBG(BufferedGraphics, wPos, bounds, wheelControl.wheelColor.DISABLED);
            else
                ctrl.fillWheelBG(BufferedGraphics, wPos, bounds, wheelControl.wheelColor.NODATA);

			// Position numbers are drawn when TemplateType[0] is 1 or the template's larger side
			// is under 6. The text is centred: x = left + width/2 - textWidth/2, and the top
			// offset is 4 in graphical mode, otherwise 2.
			if (MainFrm.m_unitProps.TemplateType[0].Value == (int)BelmeLor.UnitProperties.TemplateMode.Template4x3 || Math.Max(MainFrm.wht.templateWidth, MainFrm.wht.templateHeight) < 6)
			{
				// Enabled wheels use the light brush and disabled wheels the dark one.
				BufferedGraphics.DrawString((wPos+1).ToString(), this.fntWheel, enabled? this.brsW : this.brsB, 
					bounds.Left + bounds.Width/2 - BufferedGraphics.MeasureString((wPos+1).ToString(), fntWheel).Width/2, 
					bounds.Top + (ctrl.IsGraphicalMode ? 4 : 2));
			}
			// The outline colour follows the same enabled rule as the fill.
			if (selected)
			{
                if(!enabled)
                    ctrl.drawWheelOL(BufferedGraphics, wPos, bounds, wheelControl.wheelColor.DISABLED);
                else
                    ctrl.drawWheelOL(BufferedGraphics, wPos, bounds, wheelControl.wheelColor.NODATA);
			}
		}
		#endregion

		// Enable or disable wheel -- via wheelControl
		//======================================
		/// <summary>
		/// This method (which is a delegate method) is invoked in the wheel control when selection
		/// state changes.  We have to make sure the selected wheels are selected in the list window as well.
		/// </summary>
		/// <param name="in_selectedWheels"></param>
		public void doWheelSelection(bool[] in_selectedWheels, BelmeLor.WHTemplate wht)
		{
			// The list is focused first so selecting rows from a control click shows on the list.
			this.wheelList.Focus();
			// Acts only in SINGLE selection mode, the control's default here. Each Checked assignment raises the list's
			// ItemCheck, which rebuilds strPosns and checkedWheels.
			for (int i = 0; i < in_selectedWheels.Length; i++)
			{
				if (this.wheelControl1.selection == BelmeLor.Controls.wheelControl.selectionMode.SINGLE)
				{
					if (in_selectedWheels[i] && !this.wheelList.Items[i].Checked)
					{
						this.wheelList.Items[i].Checked = true;
						// if we are clicking on the wheel, select it and make sure its in view
						if (this.wheelControl1.isControlMouseDown)
						{
							this.wheelList.Items[i].Selected = true;
							this.wheelList.EnsureVisible(i);
						}
					}
					else if (!in_selectedWheels[i] && this.wheelList.Items[i].Checked)
					{
						this.wheelList.Items[i].Checked = false;
						// de-select it if the control is in mouse.
						if (this.wheelControl1.isControlMouseDown)
							this.wheelList.Items[i].Selected = false;
					}
				}

			}
			// only run this if we're doing a control mouse down, since at the end of the wheelList checked
			// invokations it's run anyway...
			if (this.wheelControl1.isControlMouseDown)
			{
				this.setButtonEnabledState();
			}
		}

        private void SettingsWheelListFrm_Load(object sender, System.EventArgs e)
        {

        }

	}
}
