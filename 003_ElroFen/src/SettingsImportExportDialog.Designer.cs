using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace ElroFen
{
    partial class SettingsImportExportDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.panel4 = new System.Windows.Forms.Panel();
            this.lblHeader = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnBack = new ElroFen.Controls.ButtonWImgBg();
            this.btnLoadSave = new ElroFen.Controls.ButtonWImgBg();
            this.changedList = new ElroFen.Controls.FileChangesList();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel4.Controls.Add(this.lblHeader);
            this.panel4.Location = new System.Drawing.Point(1, 1);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(238, 17);
            // 
            // lblHeader
            // 
            this.lblHeader.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.lblHeader.ForeColor = System.Drawing.Color.White;
            this.lblHeader.Location = new System.Drawing.Point(4, 0 - 1);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(160, 17);
            this.lblHeader.Text = "Load Settings File";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel1.Controls.Add(this.btnBack);
            this.panel1.Location = new System.Drawing.Point(1, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(238, 31);
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(1, 0);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(34, 31);            
            this.btnBack.StrImgDisabled = "back.bmp";
            this.btnBack.StrImgDn = "backDown.bmp";
            this.btnBack.StrImgUp = "back.bmp";
            this.btnBack.Click += new System.EventHandler( this.btnBack_click );
            // 
            // btnLoadSave
            //             
            this.btnLoadSave.Location = new Point(119, 19);
            this.btnLoadSave.Name = "btnLoadSave";
            this.btnLoadSave.Size = new Size(120, 31);            
            this.btnLoadSave.StrImgDisabled = "toolbarConfirm_dis.png";
            this.btnLoadSave.StrImgDn = "toolbarConfirm_dn.png";
            this.btnLoadSave.StrImgUp = "toolbarConfirm_up.png";
            this.btnLoadSave.Click += new EventHandler(this.btnLoadSave_Click);
            // 
            // changedList
            // 
			this.changedList.ListHeight = 5;
			this.changedList.Location = new System.Drawing.Point(1, 51);
			this.changedList.Name = "changedList";
			this.changedList.Size = new System.Drawing.Size(238, 348);
			this.changedList.TabIndex = 2;
			this.changedList.Text = "dLList1";
            // 
            // SettingsImportExportDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;            
            this.Controls.Add(this.btnLoadSave);
            this.Controls.Add(this.changedList);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel1);            
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsImportExportDialog";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Resize += new System.EventHandler(this.SettingsImportExportDialog_Resize);

            this.panel4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void InitializeComponent320()
        {
            this.panel4 = new System.Windows.Forms.Panel();
            this.lblHeader = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnBack = new ElroFen.Controls.ButtonWImgBg();
            this.btnLoadSave = new ElroFen.Controls.ButtonWImgBg();
            this.changedList = new ElroFen.Controls.FileChangesList();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel4.Controls.Add(this.lblHeader);
            this.panel4.Location = new System.Drawing.Point(1, 1);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(238, 17);
            // 
            // lblHeader
            // 
            this.lblHeader.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.lblHeader.ForeColor = System.Drawing.Color.White;
            this.lblHeader.Location = new System.Drawing.Point(4, 0 - 1);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(160, 17);
            this.lblHeader.Text = "Load Settings File";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.RoyalBlue;
            this.panel1.Controls.Add(this.btnBack);
            this.panel1.Location = new System.Drawing.Point(1, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(238, 31);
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
            // btnLoadSave
            // 
            this.btnLoadSave.Location = new Point(119, 19);
            this.btnLoadSave.Name = "btnLoadSave";
            this.btnLoadSave.Size = new Size(120, 31);
            this.btnLoadSave.StrImgDisabled = "toolbarConfirm_dis.png";
            this.btnLoadSave.StrImgDn = "toolbarConfirm_dn.png";
            this.btnLoadSave.StrImgUp = "toolbarConfirm_up.png";
            this.btnLoadSave.Click += new EventHandler(this.btnLoadSave_Click);
            // 
            // changedList
            // 
            this.changedList.ListHeight = 5;
            this.changedList.Location = new System.Drawing.Point(1, 51);
            this.changedList.Name = "changedList";
            this.changedList.Size = new System.Drawing.Size(238, 268);
            this.changedList.TabIndex = 2;
            this.changedList.Text = "dLList1";
            // 
            // SettingsImportExportDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;            
            this.Controls.Add(this.btnLoadSave);
            this.Controls.Add(this.changedList);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel1);            
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsImportExportDialog";
            this.Text = "BelmeLor Mobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.SettingsImportExportDialog_Load);

            this.panel4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Panel panel1;
        private ElroFen.Controls.ButtonWImgBg btnBack;
        private ElroFen.Controls.ButtonWImgBg btnLoadSave;
        private Pen pWhite = new Pen(Color.White);
        private ElroFen.Controls.FileChangesList changedList;
        private int rConst = 1;
        private BelmeLor.Controls.wheelControl whCtl;
        private BelmeLor.WHTemplate wht;
        private ValteFen.UnitParams uParams;

        public List<string> settItem = new List<string>();
        public List<object> settVal = new List<object>();
        public List<bool> settChanged = new List<bool>();

        private BelmeLor.UnitProperties nuProps;
        private BelmeLor.UnitProperties oldProps;

        private int xmFileVersion = 0;
        public bool saving = false;
    }
}
