/*
 * Lets the user pick a standard or custom wheel template from a thumbnail list and writes the
 * choice to the connected unit. The constructor builds one of two layouts by screen height, then
 * fills the list from static item caches whose thumbnails are drawn only once per process. Picking
 * a row enables OK, which asks for confirmation, rebuilds the template index, per-wheel limits and
 * live-data arrays on MainFrm.m_unitProps, and commits them. A failed commit invokes the Action
 * that MainFrm.KeepTemplate returned and ends with DialogResult.Abort; success ends with
 * DialogResult.Yes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ElroFen.Controls;
using BelmeLor.Controls;
using BelmeLor.Coms.Command;

namespace ElroFen
{
	public class SettingsWheel_TemplateDialog : BelmeLor.TSForm
	{
		/// <summary>
		/// Static caches shared by every instance of this dialog, one for standard and one for
		/// custom templates. Each entry is an object[] holding the normal thumbnail, the selected
		/// (blue) thumbnail and the display name, in that order.
		/// </summary>
		private static List<object[]> standardListItems = new List<object[]>();
		private static List<object[]> customListItems = new List<object[]>();
		/// <summary>
		/// Set once both caches are filled; later dialogs reuse the cached items without redrawing
		/// any thumbnails.
		/// </summary>
		private static bool listsInitialized = false;

		
		/// <summary>
		/// Row picked in the list, recorded by whtList_SelectedIndexChanged and used by btnOk_Click
		/// to choose the template.
		/// </summary>
		private int tIndex;
		/// <summary>
		/// Set to the chosen template's name when OK is confirmed.
		/// </summary>
		public string strTemplate;

		private BelmeLor.Controls.PPCToolTipButton btnCancel;

		private BelmeLor.Controls.PPCToolTipButton btnOk;

		/// <summary>
		/// Starts as the template MainFrm currently holds and is replaced by the user's choice in
		/// btnOk_Click.
		/// </summary>
		private BelmeLor.WHTemplate wht = MainFrm.wht;

		private Label label3;

		private Panel pnlInner;

		private Panel pnlOuter;

		private WHTList templateList;

		private BelmeLor.Controls.wheelControl wcImgs;

		/// <summary>
		/// When true, the Load handler shows a notice and ends the dialog with DialogResult.OK.
		/// </summary>
		private bool closeIfNoTemplates;

		/// <summary>
		/// Chooses which cache fills the list and which template collection btnOk_Click indexes
		/// into.
		/// </summary>
		private bool iStandardTemplates;

		private SolidBrush brsWhite = new SolidBrush(Color.White);

		private SolidBrush brsBluSelect = new SolidBrush(Color.RoyalBlue);

		private Pen pBlack = new Pen(Color.Black, 1F);

		/// <summary>
		/// True when the unit's reported protocol value is at or above the CUSTOMTEMPLATESUPPORT
		/// level.
		/// </summary>
		private bool customSupport = MainFrm.m_unitProps.Protocol.Value >= (int)BelmeLor.UnitProperties.ProtoDefs.CUSTOMTEMPLATESUPPORT;
		

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// iStandardTemplates selects the standard or the custom template set for this instance.
		/// </summary>
		public SettingsWheel_TemplateDialog(bool iStandardTemplates)
		{
			this.iStandardTemplates = iStandardTemplates;

			// Screens shorter than 641 pixels get the shorter 320 layout. A layout must be built
			// before initializeLists, because that method adds items to templateList.
			if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height < 641)
				this.InitializeComponent320();
			else
				this.InitializeComponent800();
			
			initializeLists();
			this.templateList.BringToFront();
		}

		

		/// <summary>
		/// Builds both thumbnail caches on first use, then copies the cache matching
		/// iStandardTemplates into templateList. Calling it again on the same dialog adds the items
		/// a second time.
		/// </summary>
		public void initializeLists()
		{
			BelmeLor.WHTemplate template;

			if (!listsInitialized)
			{
				// Only evaluated while the caches are being built: asking for custom templates
				// when none exist flags the dialog to close on Load.
				if (iStandardTemplates == false && BelmeLor.WheelTemplates.Instance.customTemplates.Count == 0)
					closeIfNoTemplates = true;

				// Thumbnail scale grows with screen height: 800 / 319 = 2 gives 110x110 images,
				// 320 / 319 = 1 gives 55x55, and Math.Max keeps screens under 319 pixels at 1
				// rather than 0.
				int displayScale = Math.Max(1, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 319);
				// A single off-screen wheelControl renders every thumbnail; its template is
				// swapped for each entry, and thumbnail mode routes wheel painting through
				// DrawWheel.
				this.wcImgs = new BelmeLor.Controls.wheelControl(BelmeLor.WheelTemplates.WH22, null);
				wcImgs.isThumbnailDrawing = true;
				wcImgs.drawWh += new wheelControl.drawWheel(DrawWheel);

				for (int i = 0; i < BelmeLor.WheelTemplates.Instance.StandardTemplates.Count; i++)
				{
					template = BelmeLor.WheelTemplates.Instance.StandardTemplates[i];
					// Blank names are replaced on the shared template object itself, so the new
					// name also appears wherever that template is shown later.
					if (template.templateName == null || template.templateName == "")
						template.templateName = "Unnamed Custom";

					// All wheels are marked enabled so each thumbnail shows the template's full
					// layout.
					bool[] wheelEnabled = new bool[template.Wheels.Length];
					for (int j = 0; j < wheelEnabled.Length; j++)
						wheelEnabled[j] = true;

					this.wcImgs.changeWheelTemplate(template, wheelEnabled);
					Bitmap imgUp = new Bitmap(55 * displayScale, 55 * displayScale); //keep this square
					Bitmap imgBlue = new Bitmap(55 * displayScale, 55 * displayScale);
					Graphics gr = Graphics.FromImage(imgUp);
					// The background is filled first so any area the control leaves undrawn
					// matches the list's normal row colour.
					gr.FillRectangle(brsWhite, 0, 0, 55 * displayScale, 55 * displayScale);
					wcImgs.isPPCListDownState = false;
					wcImgs.DrawControlToGraphics(gr, new Rectangle(0, 0, 55 * displayScale, 55 * displayScale));
					// Paints a 2-pixel strip along the left and top edges in the background
					// colour, covering the control's outermost pixels there.
					gr.FillRectangle(brsWhite, 0, 0, 2, 55 * displayScale);
					gr.FillRectangle(brsWhite, 0, 0, 55 * displayScale, 2);

					gr = Graphics.FromImage(imgBlue);
					// The selected variant repeats the same steps on a RoyalBlue background with
					// the control in its down state.
					gr.FillRectangle(brsBluSelect, 0, 0, 55 * displayScale, 55 * displayScale);
					wcImgs.isPPCListDownState = true;
					wcImgs.DrawControlToGraphics(gr, new Rectangle(0, 0, 55 * displayScale, 55 * displayScale));
					gr.FillRectangle(brsBluSelect, 0, 0, 2, 55 * displayScale);
					gr.FillRectangle(brsBluSelect, 0, 0, 55 * displayScale, 2);

					standardListItems.Add(new object[] { imgUp, imgBlue, template.templateName });
				}

				// Same rendering as the standard loop, applied to the custom templates and stored
				// in the custom cache.
				for (int i = 0; i < BelmeLor.WheelTemplates.Instance.customTemplates.Count; i++)
				{
					template = BelmeLor.WheelTemplates.Instance.customTemplates[i];
					if (template.templateName == null || template.templateName == "")
						template.templateName = "Unnamed Custom";

					bool[] wheelEnabled = new bool[template.Wheels.Length];
					for (int j = 0; j < wheelEnabled.Length; j++)
						wheelEnabled[j] = true;

					this.wcImgs.changeWheelTemplate(template, wheelEnabled);
					Bitmap imgUp = new Bitmap(55 * displayScale, 55 * displayScale); //keep this square
					Bitmap imgBlue = new Bitmap(55 * displayScale, 55 * displayScale);
					Graphics gr = Graphics.FromImage(imgUp);
					gr.FillRectangle(brsWhite, 0, 0, 55 * displayScale, 55 * displayScale);
					wcImgs.isPPCListDownState = false;
					wcImgs.DrawControlToGraphics(gr, new Rectangle(0, 0, 55 * displayScale, 55 * displayScale));
					gr.FillRectangle(brsWhite, 0, 0, 2, 55 * displayScale);
					gr.FillRectangle(brsWhite, 0, 0, 55 * displayScale, 2);

					gr = Graphics.FromImage(imgBlue);
					gr.FillRectangle(brsBluSelect, 0, 0, 55 * displayScale, 55 * displayScale);
					wcImgs.isPPCListDownState = true;
					wcImgs.DrawControlToGraphics(gr, new Rectangle(0, 0, 55 * displayScale, 55 * displayScale));
					gr.FillRectangle(brsBluSelect, 0, 0, 2, 55 * displayScale);
					gr.FillRectangle(brsBluSelect, 0, 0, 55 * displayScale, 2);

					customListItems.Add(new object[] { imgUp, imgBlue, template.templateName });
				}
				listsInitialized = true;
			}

			// Cache items are added by reference, so every dialog instance shares the same Bitmap
			// objects.
			if (this.iStandardTemplates)
			{
				for (int i = 0; i < standardListItems.Count; i++)
				{
					this.templateList.Items.Add(standardListItems[i]);
				}
			}
			else 
			{
				for (int i = 0; i < customListItems.Count; i++)
				{
					this.templateList.Items.Add(customListItems[i]);
				}
			}
		}

		/// <summary>
		/// Disposes the list control, sets Fullscreen.DontDeactivate, and closes with
		/// DialogResult.Cancel without touching unit properties.
		/// </summary>
		private void btnCancel_click(object sender, System.EventArgs e)
		{
			((System.ComponentModel.Component)(this.templateList)).Dispose();
			BelmeLor.Fullscreen.DontDeactivate = true;
			base.DialogResult = DialogResult.Cancel;
			base.Close();
		}

		/// <summary>
		/// Wheel-paint callback for the thumbnail renderer: every position is filled with the
		/// NODATA colour, whatever the selected and enabled flags say.
		/// </summary>
		public void DrawWheel(BelmeLor.Controls.wheelControl ctrl, Graphics BufferedGraphics, Rectangle whBounds, bool selected, bool enabled, int templatePosition)
		{
			ctrl.fillWheelBG(BufferedGraphics, templatePosition, whBounds, BelmeLor.Controls.wheelControl.wheelColor.NODATA);
		}

		/// <summary>
		/// OK stays disabled unless a row is selected, so btnOk_Click always has a valid index to
		/// work with.
		/// </summary>
		private void whtList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.btnOk.Enabled = false;
			if (this.templateList.SelectedIndex > -1)
			{
				this.tIndex = this.templateList.SelectedIndex;
				this.btnOk.Enabled = true;
			}
		}

		/// <summary>
		/// Runs only after the user confirms. If the answer is No, nothing changes and the dialog
		/// stays open.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// The prompt takes its name from the collection matching the current mode, at the
			// list's selected index.
			string message = "A " + (this.iStandardTemplates == true ? BelmeLor.WheelTemplates.Instance.StandardTemplates[this.templateList.SelectedIndex].templateName : BelmeLor.WheelTemplates.Instance.customTemplates[this.templateList.SelectedIndex].templateName) + 
				" template has been selected.  Changing the wheel template will erase the datalog.  Do you want to continue?";

			if (ElroFen.Controls.tsMessage.Show(this, message, "Change Wheel Template", MessageBoxButtons.YesNo, ElroFen.Controls.tsMessage.WarningLevel.ORANGE) == DialogResult.Yes)
			{
				int nTemplateSize = 0;
				BelmeLor.INT[] templateIndex = null;
				BelmeLor.Coms.Command.GetWPMegaRsp.WPData[] wheelInfo = null;

				//change wheel definition
				if (this.iStandardTemplates == true)
				{
					// Standard rows map by position to eight fixed templates: 0 is WH22, 1 is WH24
					// and so on up to 7, WH444. Any other index keeps the current wht.
					if(this.tIndex == 0)
						wht = BelmeLor.WheelTemplates.WH22;
					else if (this.tIndex == 1)
						wht = BelmeLor.WheelTemplates.WH24;
					else if (this.tIndex == 2)
						wht = BelmeLor.WheelTemplates.WH42;
					else if (this.tIndex == 3)
						wht = BelmeLor.WheelTemplates.WH44;
					else if (this.tIndex == 4)
						wht = BelmeLor.WheelTemplates.WH222;
					else if (this.tIndex == 5)
						wht = BelmeLor.WheelTemplates.WH242;
					else if (this.tIndex == 6)
						wht = BelmeLor.WheelTemplates.WH244;
					else if (this.tIndex == 7)
						wht = BelmeLor.WheelTemplates.WH444;
					// Standard templates are all sent with templateID 1; custom templates keep
					// their own ID.
					wht.templateID = 1;
					this.strTemplate = wht.templateName;
				}
				else 
				{
					wht = BelmeLor.WheelTemplates.Instance.customTemplates[this.tIndex];
					this.strTemplate = wht.templateName;
				}

				// One entry per wheel in every array built below, so all of them share this
				// length.
				nTemplateSize = wht.Wheels.Length;
				templateIndex = new BelmeLor.INT[nTemplateSize];

				for (int i = 0; i < nTemplateSize; ++i)
				{
					templateIndex[i] = new BelmeLor.INT();
					// The unit receives each wheel's position, in template order.
					templateIndex[i].Value = wht.Wheels[i].position;
				}

				wheelInfo = new BelmeLor.Coms.Command.GetWPMegaRsp.WPData[nTemplateSize];

				for (int i = 0; i < nTemplateSize; ++i)
				{
					wheelInfo[i] = new BelmeLor.Coms.Command.GetWPMegaRsp.WPData();
					// Every wheel starts with en set to 0 and the unit's default low/high pressure
					// and high temperature limits.
					wheelInfo[i].en = 0;
					wheelInfo[i].lpa2 = MainFrm.m_unitProps.wheelDefLoPress2.Value;
					wheelInfo[i].lpa1 = MainFrm.m_unitProps.wheelDefLoPress.Value;
					wheelInfo[i].hpa1 = MainFrm.m_unitProps.wheelDefHiPress.Value;
					wheelInfo[i].hpa2 = MainFrm.m_unitProps.wheelDefHiPress2.Value;
					wheelInfo[i].hta1 = MainFrm.m_unitProps.wheelDefHiTemp.Value;
					wheelInfo[i].hta2 = MainFrm.m_unitProps.wheelDefHiTemp2.Value;
					// Sensor IDs are 1-based and zero-padded to two digits: i = 0 gives "01", i =
					// 11 gives "12".
					wheelInfo[i].sid = ((ushort)(i + 1)).ToString("00");
				}

				// Only element 0 is created and set, holding the wheel count; elements 1 and 2
				// stay null.
				BelmeLor.INT[] templateSize = new BelmeLor.INT[3];
				templateSize[0] = new BelmeLor.INT();
				templateSize[0].Value = nTemplateSize;

				// The Action returned here is invoked only if the commit below fails.
				Action putBack = MainFrm.KeepTemplate();
				// Live wheel data is replaced with fresh, empty entries sized to the new template,
				// so no reading from the old layout remains.
				MainFrm.m_unitProps.WheelRTD = new BelmeLor.Coms.Command.GetSensorDataRsp.WheelRTD[nTemplateSize];
				for (int i = 0; i < nTemplateSize; ++i)
					MainFrm.m_unitProps.WheelRTD[i] = new BelmeLor.Coms.Command.GetSensorDataRsp.WheelRTD();

				// The new template is marked as changed and its type, size, position index and
				// wheel limits are set before CommitProps, which sends the WHEEL_TEMPLATE
				// properties.
				MainFrm.m_unitProps.TemplateChanged.Value = true;
				MainFrm.m_unitProps.TemplateType[0].Value = this.wht.templateID;
				MainFrm.m_unitProps.TemplateSize = templateSize;
				MainFrm.m_unitProps.TemplateIndex = templateIndex;
				MainFrm.m_unitProps.WheelInfo = wheelInfo;

				// MainFrm.wht is switched to the new template before the commit result is known.
				MainFrm.wht = wht;
				((System.ComponentModel.Component)(this.templateList)).Dispose();
				((System.ComponentModel.Component)(this.templateList)).Dispose();
				string msg = null;
				// CommitProps reports failure by returning false; msg receives its output text.
				if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link, BelmeLor.UnitProperties.PropertyMask.WHEEL_TEMPLATE, out msg))
				{
					putBack();
					ElroFen.Controls.tsMessage.Show(this, "Error writing wheel template.", "Error", MessageBoxButtons.OK, ElroFen.Controls.tsMessage.WarningLevel.ORANGE);
					// Abort signals a failed write to the code that opened this dialog.
					base.DialogResult = DialogResult.Abort;
				}
				else
				{
					BelmeLor.Fullscreen.DontDeactivate = true;
					// Yes signals that the new template was written to the unit.
					base.DialogResult = DialogResult.Yes;
				}
			}
		}

		private void SettingsWheel_TemplateDialog_Load(object sender, System.EventArgs e)
		{
			// Reached when custom templates were requested but none exist. Setting DialogResult
			// ends the modal dialog once the notice is acknowledged.
			if (this.closeIfNoTemplates == true)
				if (ElroFen.Controls.tsMessage.Show(this, "No custom templates have been loaded onto the handheld.  Custom templates are onlyused by specific customers.  Use a standard template for typical wheel configurations", "No custom templates",
				MessageBoxButtons.OK, ElroFen.Controls.tsMessage.WarningLevel.BLUE) == DialogResult.OK)
				{
					base.DialogResult = DialogResult.OK;
				}
		}

		/// <summary>
		/// Keeps the form in portrait orientation whenever it is resized. Only the 800 layout
		/// subscribes this handler.
		/// </summary>
		private void SettingsWheel_TemplateDialog_Resize(object sender, EventArgs e)
		{
			BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.PORTRAIT);
		}

		/// <summary>
		/// Releases the designer component container, if one exists, before the base form cleanup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Taller layout: the outer panel is 398 high and the list 316, with the buttons at y =
		/// 330. The inner panel is anchored on all four sides.
		/// </summary>
		private void InitializeComponent800()
		{
			this.pnlOuter = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.pnlInner = new System.Windows.Forms.Panel();
			this.templateList = new ElroFen.Controls.WHTList();
			this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
			this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
			this.pnlOuter.SuspendLayout();
			this.pnlInner.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlOuter
			// 
			this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
			this.pnlOuter.Controls.Add(this.label3);
			this.pnlOuter.Controls.Add(this.pnlInner);
			this.pnlOuter.Location = new System.Drawing.Point(1, 1);
			this.pnlOuter.Name = "pnlOuter";
			this.pnlOuter.Size = new System.Drawing.Size(238, 398);
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.RoyalBlue;
			this.label3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label3.ForeColor = System.Drawing.Color.White;
			this.label3.Location = new System.Drawing.Point(2, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(212, 20);
			this.label3.Text = "Wheel Template";
			// 
			// pnlInner
			// 
			this.pnlInner.Anchor = System.Windows.Forms.AnchorStyles.Top| System.Windows.Forms.AnchorStyles.Bottom |
				 System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.pnlInner.Controls.Add(this.templateList);
			this.pnlInner.Controls.Add(this.btnOk);
			this.pnlInner.Controls.Add(this.btnCancel);
			this.pnlInner.Location = new System.Drawing.Point(3, 20);
			this.pnlInner.Name = "pnlInner";
			this.pnlInner.Size = new System.Drawing.Size(232, 375);
			// 
			// templateList
			// 
			this.templateList.Location = new System.Drawing.Point(6, 6);
			this.templateList.Name = "templateList";
			this.templateList.Size = new System.Drawing.Size(220, 316);
			this.templateList.TabIndex = 3;
			this.templateList.SelectedIndexChanged += new System.EventHandler(this.whtList_SelectedIndexChanged);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.btnOk.AutoScroll = true;
			this.btnOk.BtnText = "OK";
			this.btnOk.BtnTextSize = 12;
			// OK starts disabled until a list row is selected.
			this.btnOk.Enabled = false;
			this.btnOk.Location = new System.Drawing.Point(90, 330);
			this.btnOk.Name = "btnOk";
			this.btnOk.NoteCaption = "Add dialog";
			this.btnOk.NoteText = "test";
			this.btnOk.Size = new System.Drawing.Size(55, 37);
			this.btnOk.StrImgDn = "37_55";
			this.btnOk.StrImgUp = "37_55";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.btnCancel.BtnText = "Cancel";
			this.btnCancel.BtnTextSize = 12;
			this.btnCancel.Location = new System.Drawing.Point(154, 330);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.NoteCaption = "Cancel";
			this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
			this.btnCancel.Size = new System.Drawing.Size(70, 37);
			this.btnCancel.StrImgDn = "37_70";
			this.btnCancel.StrImgUp = "37_70";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
			// 
			// SettingsWheel_TemplateDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.ControlBox = false;
			this.Controls.Add(this.pnlOuter);
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsWheel_TemplateDialog";
			this.Text = "BelmeLor Mobile";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.SettingsWheel_TemplateDialog_Load);
			this.Resize += new System.EventHandler(this.SettingsWheel_TemplateDialog_Resize);
			this.pnlOuter.ResumeLayout(false);
			this.pnlInner.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Shorter layout for screens under 641 pixels high: the outer panel is 318 high and the
		/// list 242, with the buttons at y = 252. The inner panel and the list are not anchored on
		/// the right.
		/// </summary>
		private void InitializeComponent320()
		{
			this.pnlOuter = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.pnlInner = new System.Windows.Forms.Panel();
			this.templateList = new ElroFen.Controls.WHTList();
			this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
			this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
			this.pnlOuter.SuspendLayout();
			this.pnlInner.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlOuter
			// 
			this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
			this.pnlOuter.Controls.Add(this.label3);
			this.pnlOuter.Controls.Add(this.pnlInner);
			this.pnlOuter.Location = new System.Drawing.Point(1, 1);
			this.pnlOuter.Name = "pnlOuter";
			this.pnlOuter.Size = new System.Drawing.Size(238, 318);
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.RoyalBlue;
			this.label3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label3.ForeColor = System.Drawing.Color.White;
			this.label3.Location = new System.Drawing.Point(2, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(212, 20);
			this.label3.Text = "Wheel Template";
			// 
			// pnlInner
			// 
			this.pnlInner.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |
				 System.Windows.Forms.AnchorStyles.Left;
			this.pnlInner.Controls.Add(this.templateList);
			this.pnlInner.Controls.Add(this.btnOk);
			this.pnlInner.Controls.Add(this.btnCancel);
			this.pnlInner.Location = new System.Drawing.Point(3, 20);
			this.pnlInner.Name = "pnlInner";
			this.pnlInner.Size = new System.Drawing.Size(232, 295);
			// 
			// templateList
			// 
			this.templateList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |
				 System.Windows.Forms.AnchorStyles.Left;
			// ListHeight is set to 0 only in this layout.
			this.templateList.ListHeight = 0;
			this.templateList.Location = new System.Drawing.Point(6, 5);
			this.templateList.Name = "templateList";
			this.templateList.Size = new System.Drawing.Size(220, 242);
			this.templateList.TabIndex = 3;
			this.templateList.Text = "whtList1";
			this.templateList.SelectedIndexChanged += new System.EventHandler(this.whtList_SelectedIndexChanged);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.btnOk.AutoScroll = true;
			this.btnOk.BtnText = "OK";
			this.btnOk.BtnTextSize = 12;
			// OK starts disabled here as well, until a row is selected.
			this.btnOk.Enabled = false;
			this.btnOk.Location = new System.Drawing.Point(90, 252);
			this.btnOk.Name = "btnOk";
			this.btnOk.NoteCaption = "Add dialog";
			this.btnOk.NoteText = "test";
			this.btnOk.Size = new System.Drawing.Size(55, 37);
			this.btnOk.StrImgDn = "37_55";
			this.btnOk.StrImgUp = "37_55";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.btnCancel.BtnText = "Cancel";
			this.btnCancel.BtnTextSize = 12;
			this.btnCancel.Location = new System.Drawing.Point(156, 252);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.NoteCaption = "Cancel";
			this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
			this.btnCancel.Size = new System.Drawing.Size(70, 37);
			this.btnCancel.StrImgDn = "37_70";
			this.btnCancel.StrImgUp = "37_70";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
			// 
			// SettingsWheel_TemplateDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.ControlBox = false;
			this.Controls.Add(this.pnlOuter);
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsWheel_TemplateDialog";
			this.Text = "BelmeLor Mobile";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			// Unlike the 800 layout, this one does not subscribe the Resize handler.
			this.Load += new System.EventHandler(this.SettingsWheel_TemplateDialog_Load);
			this.pnlOuter.ResumeLayout(false);
			this.pnlInner.ResumeLayout(false);
			this.ResumeLayout(false);
		}

	}
}
