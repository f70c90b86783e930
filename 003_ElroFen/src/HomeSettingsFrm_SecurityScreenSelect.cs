/*
 * Presents a checkbox list of fourteen screens and saves which of them the user wants protected.
 * Each list item carries a Tag string that must spell a ScreenSecurity.Screens member exactly. The
 * constructor builds one of two layouts from the screen height. It then runs populateFields, which
 * first validates every tag and then ticks boxes. If ScreenSecurity.protectedScreens is NONE it
 * ticks a recommended set; otherwise it ticks from the '*'-joined
 * TSSettings.Instance.ScreensProtected string. OK writes the ticked tags back into that setting,
 * then calls ScreenSecurity.loadProtectedScreenNames; Cancel writes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BelmeLor;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using InTheHand.Net.Bluetooth;
using BelmeLor.Controls;

namespace ElroFen
{
	/// <summary>
	/// Lets the user choose which screens are password protected.
	/// </summary>
	public class HomeSettingsFrm_SecurityScreenSelect : TSForm
	{
		/// <summary>
		/// Picks a layout, then loads the checkbox state; the form is fully set up once this
		/// returns, or construction fails if populateFields throws on a bad tag.
		/// </summary>
		public HomeSettingsFrm_SecurityScreenSelect()
		{
			// Heights up to 640 get the 320x240 layout and taller screens get the VGA one. For
			// example, a height of 320 or 640 takes the first branch and 800 takes the second.
			// Only the VGA layout hooks the Resize handler.
			if (Screen.PrimaryScreen.Bounds.Height < 641)
			{
				//For 320x240 devices
				this.InitializeComponent320();
			}
			else
			{
				//For VGA devices
				this.InitializeComponent800();
			}
			// Must follow the layout call, because populateFields reads screenList.Items, which
			// only exist once an InitializeComponent method has created and filled the list.
			populateFields();
		}

		private bool wasDisabled = false;

		/// <summary>
		/// Runs in three steps: it checks that every item's tag names a known screen, applies the
		/// recommended defaults when nothing is protected yet, and otherwise mirrors the saved
		/// setting onto the checkboxes. Ticked boxes here are only a proposal; nothing is stored
		/// until OK is pressed.
		/// </summary>
		private void populateFields()
		{
			//This can't be done thanks to the compact framework, which requires
			//all enum values to be constant.
			//For this to ever occur, one/some screen flag(s) have been changed without
			//correcting the hard-coded values in this UI.
			for (int x = 0; x < screenList.Items.Count; x++)
			{
				// This is a membership test, so the order of the comparisons does not matter. An
				// enum value's ToString gives its member name, so the tag "HOME_BT_SEARCH" matches
				// Screens.HOME_BT_SEARCH. A tag that matches none of the fourteen names throws out
				// of populateFields and out of the constructor. Adding a list item therefore means
				// adding its name here as well.
				if (screenList.Items[x].Tag.ToString() != ScreenSecurity.Screens.HOME_BT_SEARCH.ToString() &&
					screenList.Items[x].Tag.ToString() != ScreenSecurity.Screens.HOME_APPLICATION_SETTINGS.ToString() &&
					screenList.Items[x].Tag.ToString() != ScreenSecurity.Screens.HOME_DATALOG_FOLDER.ToString() &&
					screenList.Items[x].Tag.ToString() != ScreenSecurity.Screens.HOME_SETTINGS_FOLDER.ToString() &&
					screenList.Items[x].Tag.ToString() != ScreenSecurity.Screens.HOME_DATALOG_BROWSER.ToString() &&
					//Vehicle Settings
					screenList.Items[x].Tag.ToString() != ScreenSecurity.Screens.VEHICLE_SETTINGS_ALL.ToString() &&
					screenList.Items[x].Tag.ToString() != ScreenSecurity.Screens.VEHICLE_SETTINGS_IMPORT.ToString() &&
					screenList.Items[x].Tag.ToString() != ScreenSecurity.Screens.GENERAL_SETTINGS.ToString() &&
					screenList.Items[x].Tag.ToString() != ScreenSecurity.Screens.WHEEL_IDS.ToString() &&
					screenList.Items[x].Tag.ToString() != ScreenSecurity.Screens.WHEEL_PT_ALERTS.ToString() &&
					screenList.Items[x].Tag.ToString() != ScreenSecurity.Screens.WHEEL_TEMPLATE.ToString() &&
					screenList.Items[x].Tag.ToString() != ScreenSecurity.Screens.NETWORK_SETTINGS.ToString() &&
					screenList.Items[x].Tag.ToString() != ScreenSecurity.Screens.ADVANCED_SETTINGS.ToString() &&
					screenList.Items[x].Tag.ToString() != ScreenSecurity.Screens.FIRMWARE_SETTINGS.ToString()
					)
					throw new Exception("screenList.Items[x].Tag MUST equal appropriate ScreenSecurity.Screens flag");
			}

			// With nothing protected, the user is told so and eight items are pre-ticked. Those
			// are the datalog and settings folders, settings import, general settings, wheel
			// template, network, advanced and firmware. Items that are not in this test stay
			// unticked.
			if (ScreenSecurity.protectedScreens == ScreenSecurity.Screens.NONE)
			{
				MessageBox.Show("No screens have been password protected.  We have pre-selected a few recommendations...");
				for (int x = 0; x < screenList.Items.Count; x++)
				{
					// The cast to String works because every tag set in the layout methods is a
					// string; a tag of any other type would make this cast throw.
					if ((String)screenList.Items[x].Tag == ScreenSecurity.Screens.HOME_DATALOG_FOLDER.ToString() ||
						(String)screenList.Items[x].Tag == ScreenSecurity.Screens.HOME_SETTINGS_FOLDER.ToString() ||
						//Vehicle Settings
						(String)screenList.Items[x].Tag == ScreenSecurity.Screens.VEHICLE_SETTINGS_IMPORT.ToString() || 
						(String)screenList.Items[x].Tag == ScreenSecurity.Screens.GENERAL_SETTINGS.ToString() ||
						(String)screenList.Items[x].Tag == ScreenSecurity.Screens.WHEEL_TEMPLATE.ToString() ||
						(String)screenList.Items[x].Tag == ScreenSecurity.Screens.NETWORK_SETTINGS.ToString() ||
						(String)screenList.Items[x].Tag == ScreenSecurity.Screens.ADVANCED_SETTINGS.ToString() ||
						(String)screenList.Items[x].Tag == ScreenSecurity.Screens.FIRMWARE_SETTINGS.ToString()
						)
						screenList.Items[x].Checked = true;
				}
			}

			// Runs whenever protectedScreens is anything but NONE, so on a normal open exactly one
			// of the two blocks applies.
			if (ScreenSecurity.protectedScreens != ScreenSecurity.Screens.NONE)
			{
				// The stored value has the format btnOK_click writes: tags joined by '*', such as
				// "WHEEL_IDS*NETWORK_SETTINGS".
				String list = BelmeLor.TSSettings.Instance.ScreensProtected;
				for (int x = 0; x < screenList.Items.Count; x++)
				{
					// Contains is a substring test on the whole joined string, not a split on '*'.
					// With the list above, WHEEL_IDS and NETWORK_SETTINGS get ticked. A new tag
					// that appears inside another tag's name would also be ticked whenever the
					// longer one is saved.
					if (list.Contains(screenList.Items[x].Tag.ToString()))
						screenList.Items[x].Checked = true;
				}
			}
		}

		/// <summary>
		/// Rebuilds the whole protected list from the checkboxes rather than applying changes, so
		/// unticking an item removes it from the setting.
		/// </summary>
		private void btnOK_click(object sender, EventArgs e)
		{
			try
			{
				//Enable/disable screens
				String checkedTags = "";
				// Tags are collected in list order, not in the order the user ticked them.
				for (int x = 0; x < screenList.Items.Count; x++)
				{
					if (screenList.Items[x].Checked)
					{
						// Each ticked tag is followed by '*'. For example, ticking
						// HOME_DATALOG_FOLDER and FIRMWARE_SETTINGS gives
						// "HOME_DATALOG_FOLDER*FIRMWARE_SETTINGS*" before the trailing '*' is
						// trimmed.
						checkedTags += screenList.Items[x].Tag.ToString() + '*';
					}
				}
				// Guards the trim. With nothing checked, checkedTags stays empty, Substring(0, -1) would
				// throw, and the empty string is stored instead.
				if (checkedTags != "")
					checkedTags = checkedTags.Substring(0, checkedTags.Length - 1);

				// The setting is written before loadProtectedScreenNames is called; swapping these
				// two lines would run that call before the new list is stored.
				BelmeLor.TSSettings.Instance.ScreensProtected = checkedTags;
				ScreenSecurity.loadProtectedScreenNames();

				// Setting DialogResult closes a modally shown form and hands OK back to the
				// caller.
				DialogResult = DialogResult.OK;
			}
			catch (Exception)
			{
				// Any exception while building, storing or reloading is swallowed, and the caller
				// sees only Abort. If the failure came from loadProtectedScreenNames, the new
				// string has already been written to the setting.
				DialogResult = DialogResult.Abort;
			}
		}

		/// <summary>
		/// Closes without touching the setting, so any ticks are dropped, including the recommended
		/// ones populateFields pre-selected.
		/// </summary>
		private void btnCancel_click(object sender, EventArgs e)
		{
			// Set before DialogResult, so the flag is already true when the form closes.
			Fullscreen.DontDeactivate = true;
			DialogResult = DialogResult.Cancel;
		}

		#region Windows Code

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
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Only screenList and the two button click handlers are used by the logic above; the other
		/// fields exist for layout.
		/// </summary>
		private BelmeLor.Controls.PPCToolTipButton btnOk;
		private BelmeLor.Controls.PPCToolTipButton btnCancel;
		private System.Windows.Forms.Panel pnlOuter;
		private System.Windows.Forms.Panel pnlInner;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Holds the fourteen tagged items. Its Checked states are the only input btnOK_click
		/// reads.
		/// </summary>
		private System.Windows.Forms.ListView screenList;
		/// <summary>
		/// columnHeader2 carries the readable screen names, which sit in each item's first subitem.
		/// </summary>
		private System.Windows.Forms.ColumnHeader columnHeader2;
		/// <summary>
		/// columnHeader1 is the narrow first column; item Text is empty, so it shows only the
		/// checkbox.
		/// </summary>
		private System.Windows.Forms.ColumnHeader columnHeader1;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent800()
		{
			// Fourteen items are declared here and given their tags below; the 320 layout declares
			// the same fourteen with identical tags, so the logic behaves the same on either
			// screen size.
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem();
			this.label2 = new System.Windows.Forms.Label();
			this.pnlOuter = new System.Windows.Forms.Panel();
			this.pnlInner = new System.Windows.Forms.Panel();
			this.screenList = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
			this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
			// Layout is suspended while the controls are sized and nested, and resumed at the end
			// of the method.
			this.pnlOuter.SuspendLayout();
			this.pnlInner.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.RoyalBlue;
			// The header label is the blue title strip above the inner panel; both layouts place
			// it at the same spot.
			this.label2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label2.ForeColor = System.Drawing.Color.White;
			this.label2.Location = new System.Drawing.Point(2, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(212, 20);
			this.label2.Text = "Screen-Level Security";
			// 
			// pnlOuter
			// 
			this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
			this.pnlOuter.Controls.Add(this.label2);
			this.pnlOuter.Controls.Add(this.pnlInner);
			this.pnlOuter.Location = new System.Drawing.Point(1, 1);
			this.pnlOuter.Name = "pnlOuter";
			// The outer panel is 423 pixels tall here against 318 in the 320 layout; this is the
			// main size difference between the two.
			this.pnlOuter.Size = new System.Drawing.Size(238, 423);
			// 
			// pnlInner
			// 
			this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			// The list and both buttons sit in the inner panel, which is anchored on all sides and
			// grows with the outer panel.
			this.pnlInner.Controls.Add(this.screenList);
			this.pnlInner.Controls.Add(this.btnCancel);
			this.pnlInner.Controls.Add(this.btnOk);
			this.pnlInner.Location = new System.Drawing.Point(3, 20);
			this.pnlInner.Name = "pnlInner";
			this.pnlInner.Size = new System.Drawing.Size(231, 400);
			// 
			// screenList
			// 
			this.screenList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			// Turns on the checkboxes whose Checked state populateFields sets and btnOK_click
			// reads.
			this.screenList.CheckBoxes = true;
			this.screenList.Columns.Add(this.columnHeader1);
			this.screenList.Columns.Add(this.columnHeader2);
			this.screenList.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			// Only this layout enables FullRowSelect; the 320 layout leaves it off.
			this.screenList.FullRowSelect = true;
			this.screenList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			// Each tag must spell a Screens member exactly, or populateFields throws when the form
			// opens.
			listViewItem1.Tag = "HOME_BT_SEARCH";
			listViewItem1.Text = "";
			listViewItem1.SubItems.Add("BT Search (Connect to vehicle)");
			listViewItem2.Tag = "HOME_APPLICATION_SETTINGS";
			listViewItem2.Text = "";
			listViewItem2.SubItems.Add("Home > Application Settings");
			listViewItem3.Tag = "HOME_DATALOG_FOLDER";
			listViewItem3.Text = "";
			listViewItem3.SubItems.Add("Home > Datalog Folder");
			listViewItem4.Tag = "HOME_SETTINGS_FOLDER";
			listViewItem4.Text = "";
			listViewItem4.SubItems.Add("Home > Settings Folder");
			listViewItem5.Tag = "HOME_DATALOG_BROWSER";
			listViewItem5.Text = "";
			listViewItem5.SubItems.Add("Home > Datalog Browser");
			listViewItem6.Tag = "VEHICLE_SETTINGS_ALL";
			listViewItem6.Text = "";
			listViewItem6.SubItems.Add("All Vehicle Settings");
			listViewItem7.Tag = "VEHICLE_SETTINGS_IMPORT";
			listViewItem7.Text = "";
			listViewItem7.SubItems.Add("Vehicle > Settings Import");
			listViewItem8.Tag = "GENERAL_SETTINGS";
			listViewItem8.Text = "";
			listViewItem8.SubItems.Add("General Settings");
			// WHEEL_PT_ALERTS comes before WHEEL_IDS here. The validation does not care about
			// order, but the saved string follows this list order.
			listViewItem9.Tag = "WHEEL_PT_ALERTS";
			listViewItem9.Text = "";
			listViewItem9.SubItems.Add("Wheels > P/T Alerts Enable");
			listViewItem10.Tag = "WHEEL_IDS";
			listViewItem10.Text = "";
			listViewItem10.SubItems.Add("Wheels > Sensor IDs");
			listViewItem11.Tag = "WHEEL_TEMPLATE";
			listViewItem11.Text = "";
			listViewItem11.SubItems.Add("Wheels > Template");
			listViewItem12.Tag = "NETWORK_SETTINGS";
			listViewItem12.Text = "";
			listViewItem12.SubItems.Add("Network Settings");
			listViewItem13.Tag = "ADVANCED_SETTINGS";
			listViewItem13.Text = "";
			listViewItem13.SubItems.Add("Home > Advanced Settings");
			listViewItem14.Tag = "FIRMWARE_SETTINGS";
			listViewItem14.Text = "";
			listViewItem14.SubItems.Add("Firmware Settings");
			// Items appear, and are saved, in the order they are added here.
			this.screenList.Items.Add(listViewItem1);
			this.screenList.Items.Add(listViewItem2);
			this.screenList.Items.Add(listViewItem3);
			this.screenList.Items.Add(listViewItem4);
			this.screenList.Items.Add(listViewItem5);
			this.screenList.Items.Add(listViewItem6);
			this.screenList.Items.Add(listViewItem7);
			this.screenList.Items.Add(listViewItem8);
			this.screenList.Items.Add(listViewItem9);
			this.screenList.Items.Add(listViewItem10);
			this.screenList.Items.Add(listViewItem11);
			this.screenList.Items.Add(listViewItem12);
			this.screenList.Items.Add(listViewItem13);
			this.screenList.Items.Add(listViewItem14);
			this.screenList.Location = new System.Drawing.Point(2, 2);
			this.screenList.Name = "screenList";
			this.screenList.Size = new System.Drawing.Size(227, 346);
			this.screenList.TabIndex = 13;
			// Details view is what makes the two column headers and the subitem text visible.
			this.screenList.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "";
			// 17 pixels leaves room for the checkbox alone; 17 plus 195 comes to 212, within the
			// list's width of 227.
			this.columnHeader1.Width = 17;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Protected Screens";
			this.columnHeader2.Width = 195;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.BtnText = "Cancel";
			this.btnCancel.BtnTextSize = 12;
			// Cancel starts at x 154, to the right of OK, which runs from 90 to 145. Both are
			// anchored bottom-right so they stay under the list when the panel resizes.
			this.btnCancel.Location = new System.Drawing.Point(154, 354);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.NoteCaption = "Cancel";
			this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
			this.btnCancel.Size = new System.Drawing.Size(70, 37);
			this.btnCancel.StrImgDn = "37_70";
			this.btnCancel.StrImgUp = "37_70";
			// Wires the Cancel button to btnCancel_click; the 320 layout wires it the same way.
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.BtnText = "OK";
			this.btnOk.BtnTextSize = 12;
			this.btnOk.Location = new System.Drawing.Point(90, 354);
			this.btnOk.Name = "btnOk";
			this.btnOk.NoteCaption = "OK";
			this.btnOk.NoteText = "Set the device name to the contents of the input field.";
			this.btnOk.Size = new System.Drawing.Size(55, 37);
			this.btnOk.StrImgDisabled = "37_55";
			this.btnOk.StrImgDn = "37_55";
			this.btnOk.StrImgUp = "37_55";
			// Wires the OK button to btnOK_click, which saves the ticked tags; both layouts
			// connect both buttons.
			this.btnOk.Click += new System.EventHandler(this.btnOK_click);

			// 
			// HomeSettingsFrm_SecurityScreenSelect
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			// Client size is set to 638x455, and the window is then maximized below.
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.ControlBox = false;
			this.Controls.Add(this.pnlOuter);
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HomeSettingsFrm_SecurityScreenSelect";
			this.Text = "BelmeLor Mobile";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			// Only this layout subscribes to Resize, so the portrait request happens on VGA
			// screens alone.
			this.Resize += new System.EventHandler(this.HomeSettingsFrm_SecurityScreenSelect_Resize);
			this.pnlOuter.ResumeLayout(false);
			this.pnlInner.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent320()
		{
			// Same fourteen items, tags and handlers as the VGA layout. The differences are
			// smaller panels, a 10-point list font, no FullRowSelect, the buttons moved up to y
			// 252, and no Resize handler.
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem();
			System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem();
			this.label2 = new System.Windows.Forms.Label();
			this.pnlOuter = new System.Windows.Forms.Panel();
			this.pnlInner = new System.Windows.Forms.Panel();
			this.screenList = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
			this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
			this.pnlOuter.SuspendLayout();
			this.pnlInner.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.RoyalBlue;
			this.label2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label2.ForeColor = System.Drawing.Color.White;
			this.label2.Location = new System.Drawing.Point(2, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(212, 20);
			this.label2.Text = "Screen-Level Security";
			// 
			// pnlOuter
			// 
			this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
			this.pnlOuter.Controls.Add(this.label2);
			this.pnlOuter.Controls.Add(this.pnlInner);
			this.pnlOuter.Location = new System.Drawing.Point(1, 1);
			this.pnlOuter.Name = "pnlOuter";
			// Outer panel height 318 holds the 20-pixel title plus the 295-pixel inner panel at y
			// 20.
			this.pnlOuter.Size = new System.Drawing.Size(238, 318);
			// 
			// pnlInner
			// 
			this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.pnlInner.Controls.Add(this.screenList);
			this.pnlInner.Controls.Add(this.btnCancel);
			this.pnlInner.Controls.Add(this.btnOk);
			this.pnlInner.Location = new System.Drawing.Point(3, 20);
			this.pnlInner.Name = "pnlInner";
			this.pnlInner.Size = new System.Drawing.Size(232, 295);
			// 
			// screenList
			// 
			this.screenList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.screenList.CheckBoxes = true;
			this.screenList.Columns.Add(this.columnHeader1);
			this.screenList.Columns.Add(this.columnHeader2);
			// A smaller font than the VGA layout's 11-point, to fit more rows in the
			// 241-pixel-tall list.
			this.screenList.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.screenList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			// These tags must stay identical to the VGA layout's; populateFields and btnOK_click
			// compare against them, not against the display text.
			listViewItem1.Tag = "HOME_BT_SEARCH";
			listViewItem1.Text = "";
			listViewItem1.SubItems.Add("BT Search (Connect to vehicle)");
			listViewItem2.Tag = "HOME_APPLICATION_SETTINGS";
			listViewItem2.Text = "";
			listViewItem2.SubItems.Add("Home > Application Settings");
			listViewItem3.Tag = "HOME_DATALOG_FOLDER";
			listViewItem3.Text = "";
			listViewItem3.SubItems.Add("Home > Datalog Folder");
			listViewItem4.Tag = "HOME_SETTINGS_FOLDER";
			listViewItem4.Text = "";
			listViewItem4.SubItems.Add("Home > Settings Folder");
			listViewItem5.Tag = "HOME_DATALOG_BROWSER";
			listViewItem5.Text = "";
			listViewItem5.SubItems.Add("Home > Datalog Browser");
			listViewItem6.Tag = "VEHICLE_SETTINGS_ALL";
			listViewItem6.Text = "";
			listViewItem6.SubItems.Add("All Vehicle Settings");
			listViewItem7.Tag = "VEHICLE_SETTINGS_IMPORT";
			listViewItem7.Text = "";
			listViewItem7.SubItems.Add("Vehicle > Settings Import");
			listViewItem8.Tag = "GENERAL_SETTINGS";
			listViewItem8.Text = "";
			listViewItem8.SubItems.Add("General Settings");
			listViewItem9.Tag = "WHEEL_PT_ALERTS";
			listViewItem9.Text = "";
			listViewItem9.SubItems.Add("Wheels > P/T Alerts Enable");
			listViewItem10.Tag = "WHEEL_IDS";
			listViewItem10.Text = "";
			listViewItem10.SubItems.Add("Wheels > Sensor IDs");
			listViewItem11.Tag = "WHEEL_TEMPLATE";
			listViewItem11.Text = "";
			listViewItem11.SubItems.Add("Wheels > Template");
			listViewItem12.Tag = "NETWORK_SETTINGS";
			listViewItem12.Text = "";
			listViewItem12.SubItems.Add("Network Settings");
			listViewItem13.Tag = "ADVANCED_SETTINGS";
			listViewItem13.Text = "";
			listViewItem13.SubItems.Add("Home > Advanced Settings");
			listViewItem14.Tag = "FIRMWARE_SETTINGS";
			listViewItem14.Text = "";
			listViewItem14.SubItems.Add("Firmware Settings");
			this.screenList.Items.Add(listViewItem1);
			this.screenList.Items.Add(listViewItem2);
			this.screenList.Items.Add(listViewItem3);
			this.screenList.Items.Add(listViewItem4);
			this.screenList.Items.Add(listViewItem5);
			this.screenList.Items.Add(listViewItem6);
			this.screenList.Items.Add(listViewItem7);
			this.screenList.Items.Add(listViewItem8);
			this.screenList.Items.Add(listViewItem9);
			this.screenList.Items.Add(listViewItem10);
			this.screenList.Items.Add(listViewItem11);
			this.screenList.Items.Add(listViewItem12);
			this.screenList.Items.Add(listViewItem13);
			this.screenList.Items.Add(listViewItem14);
			this.screenList.Location = new System.Drawing.Point(3, 3);
			this.screenList.Name = "screenList";
			// The list ends at y 244, leaving space for the buttons at y 252 inside the 295-pixel
			// inner panel.
			this.screenList.Size = new System.Drawing.Size(226, 241);
			this.screenList.TabIndex = 13;
			this.screenList.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "";
			this.columnHeader1.Width = 17;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Protected Screens";
			this.columnHeader2.Width = 195;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.BtnText = "Cancel";
			this.btnCancel.BtnTextSize = 12;
			// Cancel sits at x 156 here instead of 154, with the same 70x37 size.
			this.btnCancel.Location = new System.Drawing.Point(156, 252);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.NoteCaption = "Cancel";
			this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
			this.btnCancel.Size = new System.Drawing.Size(70, 37);
			this.btnCancel.StrImgDn = "37_70";
			this.btnCancel.StrImgUp = "37_70";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.BtnText = "OK";
			this.btnOk.BtnTextSize = 12;
			this.btnOk.Location = new System.Drawing.Point(90, 252);
			this.btnOk.Name = "btnOk";
			this.btnOk.NoteCaption = "OK";
			this.btnOk.NoteText = "Set the device name to the contents of the input field.";
			this.btnOk.Size = new System.Drawing.Size(55, 37);
			this.btnOk.StrImgDisabled = "37_55";
			this.btnOk.StrImgDn = "37_55";
			this.btnOk.StrImgUp = "37_55";
			// As in the VGA layout, OK is wired to btnOK_click, so saving works the same way on
			// both screen sizes.
			this.btnOk.Click += new System.EventHandler(this.btnOK_click);
			// 
			// HomeSettingsFrm_SecurityScreenSelect
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.ControlBox = false;
			this.Controls.Add(this.pnlOuter);
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HomeSettingsFrm_SecurityScreenSelect";
			this.Text = "BelmeLor Mobile";
			// No Resize handler is attached here, unlike the VGA layout, so
			// MobileUtils.holdScreenRotation is never called from this form on small screens.
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.pnlOuter.ResumeLayout(false);
			this.pnlInner.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Runs on every resize of the VGA layout and asks for portrait each time.
		/// </summary>
		private void HomeSettingsFrm_SecurityScreenSelect_Resize(object sender, EventArgs e)
		{
			// Called on every resize, not just once, so the portrait request is repeated whenever
			// the form's size changes.
			MobileUtils.holdScreenRotation((Form)this, MobileUtils.ScreenTilt.PORTRAIT);
		}

		#endregion

		#endregion
	}
}
