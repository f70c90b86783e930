namespace BelmeLor.Controls
{
    public partial class RSSICtrl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.iPanel0 = new System.Windows.Forms.Panel();
            this.iPanel1 = new System.Windows.Forms.Panel();
            this.iPanel2 = new System.Windows.Forms.Panel();
            this.iPanel3 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.iPanel4 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // iPanel0
            // 
            this.iPanel0.BackColor = System.Drawing.Color.Transparent;
            this.iPanel0.Location = new System.Drawing.Point(48, 5);
            this.iPanel0.Name = "iPanel0";
            this.iPanel0.Size = new System.Drawing.Size(6, 20);
            this.iPanel0.TabIndex = 1;
            // 
            // iPanel1
            // 
            this.iPanel1.BackColor = System.Drawing.Color.Transparent;
            this.iPanel1.Location = new System.Drawing.Point(42, 9);
            this.iPanel1.Name = "iPanel1";
            this.iPanel1.Size = new System.Drawing.Size(6, 16);
            this.iPanel1.TabIndex = 2;
            // 
            // iPanel2
            // 
            this.iPanel2.BackColor = System.Drawing.Color.Transparent;
            this.iPanel2.Location = new System.Drawing.Point(36, 13);
            this.iPanel2.Name = "iPanel2";
            this.iPanel2.Size = new System.Drawing.Size(6, 12);
            this.iPanel2.TabIndex = 2;
            // 
            // iPanel3
            // 
            this.iPanel3.BackColor = System.Drawing.Color.Transparent;
            this.iPanel3.Location = new System.Drawing.Point(30, 17);
            this.iPanel3.Name = "iPanel3";
            this.iPanel3.Size = new System.Drawing.Size(6, 8);
            this.iPanel3.TabIndex = 2;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(3, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(18, 18);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // iPanel4
            // 
            this.iPanel4.BackColor = System.Drawing.Color.Transparent;
            this.iPanel4.Location = new System.Drawing.Point(24, 21);
            this.iPanel4.Name = "iPanel4";
            this.iPanel4.Size = new System.Drawing.Size(6, 4);
            this.iPanel4.TabIndex = 3;
            // 
            // RSSICtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.iPanel4);
            this.Controls.Add(this.iPanel3);
            this.Controls.Add(this.iPanel2);
            this.Controls.Add(this.iPanel1);
            this.Controls.Add(this.iPanel0);
            this.Controls.Add(this.pictureBox1);
            this.Name = "RSSICtrl";
            this.Size = new System.Drawing.Size(56, 29);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel iPanel0;
        private System.Windows.Forms.Panel iPanel1;
        private System.Windows.Forms.Panel iPanel2;
        private System.Windows.Forms.Panel iPanel3;
        private System.Windows.Forms.Panel iPanel4;
    }
}
