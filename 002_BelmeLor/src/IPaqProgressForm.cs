/*
 * Small progress dialog that lists tasks in a progress control and mirrors that control's progress
 * into a bar, or shows a busy message with a Cancel button instead. Callers either build it with
 * tasks, call Launch and then Shutdown, or call showLoadingMessage, update it with
 * changeLoadingMessage and end with stopLoadingMessage. Cancel closes it with DialogResult.Cancel.
 */
using BelmeLor.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelmeLor
{
	public class IPAQProgressForm : Form
	{
        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private ProgressBar iProgressBar;
        private IPAQProgressControl iProgressControl;
        private Label lblTitle;
        public bool IsHandleCreated = false;
        private int progress;
        private PPCToolTipButton btnCancel;
        private UnitProperties uProps4Reconnect;

		public IPAQProgressForm(string title, String[] taskList)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Text = title;
			lblTitle.Text = title;
			iProgressBar.Visible = true;
			if (taskList.Length > 0)
			{
				foreach (String task in taskList)
				{
					iProgressControl.InsertItem(task);
				}
				// Grows the form 16 pixels per task so the added rows fit; for example, three
				// tasks add 48.
				Height += 16 * taskList.Length;
			}
			
			// From here on, every progress event from the control copies its Progress value into
			// the bar.
			iProgressControl.onProgress += new BelmeLor.IPAQProgressControl.ProgressUpdate(iProgressControl_onProgress);
		}

        void iProgressControl_onProgress()
        {
            iProgressBar.Value = iProgressControl.Progress;
        }

        /// <summary>
        /// Provides a handle to invoke methods the parent form.
        /// </summary>
        public IProgressControl ProgressControl
        {
            get { return iProgressControl; }
        }

		public void Launch()
		{
			this.Launch(null);
		}

		/// <summary>
		/// The parent argument is ignored, and the form is always shown modeless.
		/// </summary>
		public void Launch(Control parent)
		{
			Show();
		}

		public void Shutdown()
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel1 = new System.Windows.Forms.Panel();
            this.iProgressControl = new BelmeLor.IPAQProgressControl();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.lblTitle = new System.Windows.Forms.Label();
            this.iProgressBar = new System.Windows.Forms.ProgressBar();
            this.panel1.SuspendLayout();
            this.iProgressControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.iProgressControl);
            this.panel1.Location = new System.Drawing.Point(12, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(216, 80);
            // 
            // iProgressControl
            // 
            this.iProgressControl.Controls.Add(this.btnCancel);
            this.iProgressControl.Controls.Add(this.lblTitle);
            this.iProgressControl.Controls.Add(this.iProgressBar);
            this.iProgressControl.Location = new System.Drawing.Point(0, 0);
            this.iProgressControl.Name = "iProgressControl";
            this.iProgressControl.Size = new System.Drawing.Size(216, 80);
            // 
            // btnCancel
            // 
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.Location = new System.Drawing.Point(120, 39);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 37);
            this.btnCancel.StrImgDisabled = "37_90";
            this.btnCancel.StrImgDn = "37_90";
            this.btnCancel.StrImgUp = "37_90";
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblTitle.Location = new System.Drawing.Point(77, 20);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(136, 26);
            this.lblTitle.Text = "downloading datalog...";
            // 
            // iProgressBar
            // 
            this.iProgressBar.Location = new System.Drawing.Point(18, 60);
            this.iProgressBar.Name = "iProgressBar";
            this.iProgressBar.Size = new System.Drawing.Size(56, 10);
            // 
            // IPAQProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 90);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IPAQProgressForm";
            this.Text = "Text";
            this.Resize += new System.EventHandler(this.IPAQProgressForm_Resize);
            this.panel1.ResumeLayout(false);
            this.iProgressControl.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        public bool iDisposed;
        public void showLoadingMessage()
        {
            // Busy mode hides the bar and shows Cancel before the form appears.
            iProgressControl.PretendBusy();
            iProgressBar.Hide();
            btnCancel.Visible = true;
            Launch();
        }

        public void changeLoadingMessage(string message)
        {
            if (!this.IsDisposed)
            {
                this.Text = message;
                updateProgressText(message);
            }
        }

        public void stopLoadingMessage()
        {
            // iDisposed makes the teardown run once, so a second call does nothing.
            if (!iDisposed)
            {
                iDisposed = true;
                iProgressControl.doDispose();
                this.Hide();
                this.Dispose();
                this.Close();
            }
        }

        private void ProgressForm_OnHandleCreated(object sender, System.EventArgs e)
        {
            this.IsHandleCreated = true;
        }

        private void IPAQProgressForm_Resize(object sender, System.EventArgs e)
        {
            // Width is counted in 220-pixel steps with a floor of 1: 240 gives 1, 480 gives 2, and
            // anything under 440 gives 1.
            iProgressControl.resizeConstant = Math.Max(1, Width / 220);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Disabling and refreshing first lets the disabled button repaint at once, before
            // Close.
            btnCancel.Enabled = false;
            btnCancel.Refresh();
            lblTitle.Text = "    Cancelled   ";
            this.DialogResult = DialogResult.Cancel;     
            Close();
        }

        public void updateProgressText(string newTask)
        {
            lblTitle.Text = newTask;
            lblTitle.Invalidate();
        }

        /// <summary>
        /// Stored only for callers; the form itself never reads it.
        /// </summary>
        public UnitProperties UProps4Reconnect
        {
            get { return uProps4Reconnect; }
            set { uProps4Reconnect = value; }
        }
    }
}
