using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelmeLor.Controls
{
	/// <summary>
	/// A panel that acts like a clickable button. You must create
	/// images for the panel in State Up and State Down
	/// 
	/// HOW TO ADD CONTROLS IN VISUAL STUDIO C#
	/// 
	/// Example
	/// Compile the code by going to menu bar and selecting Build and build Control1.
	/// We should now have a new folder called Bin holding the Control.dll. We can
	/// now proceed to use the control the same way as adding a standard button. 
	/// 
	/// Go to our Toolbox. Right-click, select, Menu->Add/Remove Items...
	/// Click the Browse button and navigate to our solutions Control1/Bin/Debug folder.
	/// Select the Control.dll and press OK. You will see a new node with items called
	/// Control, Control1, and ButtonWImgBg. Select the check box items called
	/// ButtonWImgBg and press the OK button.
	///
	/// You will see the new control appear in the Toolbox. Drag the control in to your
	/// designer. You will see the control appear just like a normal panel.
	/// 
	/// Resize the control in the designer such that it is the size we want it to appear in the app
	/// 
	/// To set the state 1 UP image, in the properties window, in the Miscellaneous section, it will
	/// be the last property in the list alphabetically (at least on VS 2005). In the Miscellaneous
	/// sections, you will see a property called StrImgUp. Click on the property value field. VS will
	/// create a filename input field with a '...' by it. Click the '...' and select the image you want
	/// that represents the UP state of the control.
	/// 
	/// To set the state 1 DOWN image, in the properties window, in the Miscellaneous section, it will
	/// be the last property in the list alphabetically (at least on VS 2005). In the Miscellaneous
	/// sections, you will see a property called StrImgDn. Click on the property value field. VS will
	/// create a filename input field with a '...' by it. Click the '...' and select the image you want
	/// that represents the DOWN state of the control.
	/// 
	/// To set the state 1 DISABLED image, in the properties window, in the Miscellaneous section, it will
	/// be the last property in the list alphabetically (at least on VS 2005). In the Miscellaneous
	/// sections, you will see a property called StrImgDisabled. Click on the property value field. VS will
	/// create a filename input field with a '...' by it. Click the '...' and select the image you want
	/// that represents the disabled state of the control.
	/// 
	/// Build and run the program on our device (or emulator), make sure our new control is represented
	/// in our form as you created it in the designer.
	/// </summary>
	public class ButtonWImgBg : Panel
	{
		#region java
		/**
        * @Class ButtonWImgBg
        *
        * This class acts as a clickable button and holds images for each of the possible states
        * the button could ever be in. 
        *
        * Images '_Up' and '_Dn' are required and represent set state 1 (UP) and state 2 (DOWN). NOTE if
        * this control is used as a toggle then a total of 8 images must be set. Image set 1 must contain a
        * '_Up' and '_Dn'. Image set 2 must contain a '_1Up' and '_1Dn'. Image set 3 must contain a '_2Up' and '_2Dn'
        *
        * In the case that 'isToggleButton == false' only the state 1 images are referenced.
        *
        * If not set then image set 2 and 3 are NOT referenced in the protected method: onPaint()
        */
		#endregion
		
		private IContainer components;

		public ButtonWImgBg()
		{
			this.toggleStates = 3;  // default value

			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 20);
			this.label1.Text = "label1";
			// 
			// ButtonWImgBg
			// 
			this.ResumeLayout(false);

		}

		#endregion

		private Label label1;

		#region java

		private bool isDown = false;

		public int toggleState = 1;

		private int toggleStates = 0;

		private bool isToggleButton = false;

		private bool isMultiToggle = false;

		#endregion

		public bool IsToggleButton
		{
			get { return isToggleButton; }
			set { isToggleButton = value; }
		}

        public bool IsMultiToggle
        {
            get { return isMultiToggle; }
            set { isMultiToggle = value; }
        }

		private bool toggled = true;

		/// <summary>
		/// Replaces the default Toggle value, If set to false it will restore the toggleState back to the default Toggled State &lt;br&gt;
		/// This will be image Set 1 due to there being no set 0. Only if IsMultiToggle is false;
		/// </summary>
		/// <param name="toggled"></param>
		public bool Toggled
		{
			get { return toggled; }
			set {
                toggled = value;
                if (!toggled && !IsMultiToggle)
                {
                    toggleState = 1;
                }
			}
		}

		#region java

		private String strImgDn = null;

		private String strImgUp = null;

		private String strImgDisabled = null;

		private String strImg1Up = null;

		private String strImg1Dn = "";

		private String strImg1Disabled = "";

		private String strImg2Up = null;

		private String strImg2Dn = "";

		private String strImg2Disabled = null;

		private String strPath = "ElroFen.btnImgBG.";

		/// <summary>
		/// State DOWN image file name, only set if NOT isToggleButton OR(isToggleButton AND NOT(setStateImg1Up and setStateImg1Dn)) &lt;br&gt;
		/// If set then _Up, _Dn, _Replace, _Disabled image sets can be set. image must end in .bmp
		/// </summary>
		public string StrImgDn
		{
			get { return strImgDn; }
			set { strImgDn = value.Replace(".bmp", ".png"); doneImageLoad = false; }
		}

		/// <summary>
		/// State UP image file name, only set if NOT isToggleButton OR(isToggleButton AND NOT(setStateImg1Up and setStateImg1Dn)) &lt;br&gt;
		/// If set then _Up, _Dn, _Replace, _Disabled image sets can be set. image must end in .bmp
		/// </summary>
		public string StrImgUp
		{
			get { return strImgUp; }
			set { strImgUp = value.Replace(".bmp", ".png"); doneImageLoad = false; }
		}

		/// <summary>
		/// State DISABLED image file name, only set if NOT isToggleButton OR(isToggleButton AND NOT(setStateImg1Up and setStateImg1Dn)) &lt;br&gt;
		/// If set then _Up, _Dn, _Replace, _Disabled image sets can be set. image must end in .bmp &lt;br&gt;
		/// If we go to disable the control and don't set this image we will have a white box. &lt;br&gt;
		/// If we go to disabled and this isn't set and we are using images we have set, we will use the STATE 1 DOWN IMG. &lt;br&gt;
		/// If we go to disabled and this isn't set and we have NOT set images we will represent the STATE 1 DOWN IMG which will be the default which is a white box.
		/// </summary>
		public string StrImgDisabled
		{
			get { return strImgDisabled; }
			set { strImgDisabled = value.Replace(".bmp", ".png"); doneImageLoad = false; }
		}

		/// <summary>
		/// State 1 DOWN image file name, only set if isToggleButton &lt;br&gt;
		/// If set then _Up, _Dn, _Replace, _Disabled image sets can be set. image must end in .bmp
		/// </summary>
		public string StrImg1Dn
		{
			get { return strImg1Dn; }
			set { strImg1Dn = value.Replace(".bmp", ".png"); doneImageLoad = false; }
		}

		/// <summary>
		/// State 1 UP image file name, only set if isToggleButton &lt;br&gt;
		/// If set then _Up, _Dn, _Replace, _Disabled image sets can be set. image must end in .bmp
		/// </summary>
		public string StrImg1Up
		{
			get { return strImg1Up; }
			set { strImg1Up = value.Replace(".bmp", ".png"); doneImageLoad = false; }
		}

		/// <summary>
		/// State 1 DISABLED image file name, only set if isToggleButton &lt;br&gt;
		/// If set then _Up, _Dn, _Replace, _Disabled image sets can be set. image must end in .bmp &lt;br&gt;
		/// If we go to disable the control and don't set this image we will have a white box. &lt;br&gt;
		/// If we go to disabled and this isn't set and we are using images we have set, we will use the STATE 2 Down_UP (NOT Toggled) IMG. &lt;br&gt;
		/// If we go to disabled and this isn't set and we have NOT set images we will represent the STATE 1 DOWN IMG which will be the default which is a white box.
		/// </summary>
		public string StrImg1Disabled
		{
			get { return strImg1Disabled; }
			set { strImg1Disabled = value.Replace(".bmp", ".png"); doneImageLoad = false; }
		}

		/// <summary>
		/// State 2 DOWN image file name, only set if isToggleButton and toggledStates == 3 &lt;br&gt;
		/// If set then _Up, _Dn, _Replace, _Disabled image sets can be set. image must end in .bmp
		/// </summary>
		public string StrImg2Dn
		{
			get { return strImg2Dn; }
			set { strImg2Dn = value.Replace(".bmp", ".png"); doneImageLoad = false; }
		}

		/// <summary>
		/// State 2 UP image file name, only set if isToggleButton and toggledStates == 3 &lt;br&gt;
		/// If set then _Up, _Dn, _Replace, _Disabled image sets can be set. image must end in .bmp
		/// </summary>
		public string StrImg2Up
		{
			get { return strImg2Up; }
			set { strImg2Up = value.Replace(".bmp", ".png"); doneImageLoad = false; }
		}

		/// <summary>
		/// State 2 DISABLED image file name, only set if isToggleButton &lt;br&gt;
		/// If set then _Up, _Dn, _Replace, _Disabled image sets can be set. image must end in .bmp &lt;br&gt;
		/// If we go to disable the control and don't set this image we will have a white box. &lt;br&gt;
		/// If we go to disabled and this isn't set and we are using images we have set, we will use the STATE 3 Down_UP (NOT Toggled) IMG. &lt;br&gt;
		/// If we go to disabled and this isn't set and we have NOT set images we will represent the STATE 1 DOWN IMG which will be the default which is a white box.
		/// </summary>
		public string StrImg2Disabled
		{
			get { return strImg2Disabled; }
			set { strImg2Disabled = value.Replace(".bmp", ".png"); doneImageLoad = false; }
		}

		public string noteCaption = null;

		public string noteText = null;

		public string NoteCaption
		{
			get { return noteCaption != null ? noteCaption : ""; }
			set { noteCaption = value; }
		}

		public string NoteText
		{
			get { return noteText != null ? noteText : ""; }
			set { noteText = value; }
		}

		#endregion


		protected override void OnEnabledChanged(EventArgs e)
		{
			Invalidate();
			base.OnEnabledChanged(e);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		#region java

        public bool imgReplaced = false;

		private String strImgReplaceWith = null;

		private Bitmap bmpDn = null,
					   bmpUp = null,
					   bmpDis = null,
					   bmp1Dn = null,
					   bmp1Up = null,
					   bmp1Dis = null,
					   bmp2Dn = null,
					   bmp2Up = null,
					   bmp2Dis = null,
					   bmpReplace = null;

		private bool doneImageLoad = false;

		public bool iDisposed = false;

		#endregion

		protected override void OnPaint(PaintEventArgs pe)
		{
			if (iDisposed)
				return;

			if (!doneImageLoad)
			{
				System.Reflection.Assembly currAssembly = System.Reflection.Assembly.GetExecutingAssembly();

				if ((strImgUp != null) && (strImgUp != ""))
					bmpUp = new Bitmap(currAssembly.GetManifestResourceStream(strPath + strImgUp));

				if ((strImgDn != null) && (strImgDn != ""))
					bmpDn = new Bitmap(new Bitmap(currAssembly.GetManifestResourceStream(strPath + strImgDn)));

				if ((strImgDisabled != null) && (strImgDisabled != ""))
					bmpDis = new Bitmap(currAssembly.GetManifestResourceStream(strPath + strImgDisabled));

				if ((strImg1Up != null) && (strImg1Up != ""))
					bmp1Up = new Bitmap(currAssembly.GetManifestResourceStream(strPath + strImg1Up));

				if ((strImg1Dn != null) && (strImg1Dn != ""))
					bmp1Dn = new Bitmap(new Bitmap(currAssembly.GetManifestResourceStream(strPath + strImg1Dn)));

				if ((strImg1Disabled != null) && (strImg1Disabled != ""))
					bmp1Dis = new Bitmap(currAssembly.GetManifestResourceStream(strPath + strImg1Disabled));

				if ((strImg2Up != null) && (strImg2Up != ""))
					bmp2Up = new Bitmap(currAssembly.GetManifestResourceStream(strPath + strImg2Up));

				if ((strImg2Dn != null) && (strImg2Dn != ""))
					bmp2Dn = new Bitmap(new Bitmap(currAssembly.GetManifestResourceStream(strPath + strImg2Dn)));

				if ((strImg2Disabled != null) && (strImg2Disabled != ""))
					bmp2Dis = new Bitmap(currAssembly.GetManifestResourceStream(strPath + strImg2Disabled));

				doneImageLoad = true;
			}

			if ((strImgReplaceWith != null) && (bmpReplace == null))
				bmpReplace = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(strPath + strImgReplaceWith));

			if (Enabled)
			{
                if (imgReplaced)
                {
                    pe.Graphics.DrawImage(bmpReplace, new Rectangle(0, 0, Width, Height),
                        new Rectangle(0, 0, bmpReplace.Width, bmpReplace.Height), GraphicsUnit.Pixel);
                        return;
                }
				if (!isToggleButton)
				{
					if (isDown)
						pe.Graphics.DrawImage(bmpDn, new Rectangle(0, 0, Width, Height),
							new Rectangle(0, 0, bmpDn.Width, bmpDn.Height), GraphicsUnit.Pixel);
					else
						pe.Graphics.DrawImage(bmpUp, new Rectangle(0, 0, Width, Height),
							new Rectangle(0, 0, bmpUp.Width, bmpUp.Height), GraphicsUnit.Pixel);
				}
				else
				{
					if (!toggled)
					{
						if (toggleState == 1)
						{
							pe.Graphics.DrawImage(bmpUp, new Rectangle(0, 0, Width, Height),
								new Rectangle(0, 0, bmpUp.Width, bmpUp.Height), GraphicsUnit.Pixel);
						}
						if (toggleState == 2)
						{
							pe.Graphics.DrawImage(bmp1Up, new Rectangle(0, 0, Width, Height),
								new Rectangle(0, 0, bmp1Up.Width, bmp1Up.Height), GraphicsUnit.Pixel);
						}
						if (toggleState == 0)
						{
							pe.Graphics.DrawImage(bmp2Up, new Rectangle(0, 0, Width, Height),
								new Rectangle(0, 0, bmp2Up.Width, bmp2Up.Height), GraphicsUnit.Pixel);
						}
					}
					else
					{
						if (toggleState == 1)
						{
							pe.Graphics.DrawImage(bmpDn, new Rectangle(0, 0, Width, Height),
								new Rectangle(0, 0, bmpDn.Width, bmpDn.Height), GraphicsUnit.Pixel);
						}
						if (toggleState == 2)
						{
							pe.Graphics.DrawImage(bmp1Dn, new Rectangle(0, 0, Width, Height),
								new Rectangle(0, 0, bmp1Dn.Width, bmp1Dn.Height), GraphicsUnit.Pixel);
						}
						if (toggleState == 0)
						{
							pe.Graphics.DrawImage(bmp2Dn, new Rectangle(0, 0, Width, Height),
								new Rectangle(0, 0, bmp2Dn.Width, bmp2Dn.Height), GraphicsUnit.Pixel);
						}
					}
				}
			}
			else
			{
				if (toggleState == 1)
				{
					Bitmap dis = bmpDis != null ? bmpDis : bmpDn;
					if (dis != null)
						pe.Graphics.DrawImage(dis, new Rectangle(0, 0, Width, Height),
							new Rectangle(0, 0, dis.Width, dis.Height), GraphicsUnit.Pixel);
				}
				if (toggleState == 2)
				{
					pe.Graphics.DrawImage(bmp1Dis, new Rectangle(0, 0, Width, Height),
						new Rectangle(0, 0, bmp1Dis.Width, bmp1Dis.Height), GraphicsUnit.Pixel);
				}
				if (toggleState == 0)
				{
					pe.Graphics.DrawImage(bmp2Dis, new Rectangle(0, 0, Width, Height),
						new Rectangle(0, 0, bmp2Dis.Width, bmp2Dis.Height), GraphicsUnit.Pixel);
				}
			}
		}

		protected override void OnClick(EventArgs e)
		{
			if (isToggleButton && StrImg1Dn != "" && StrImg2Dn != "")
			{
				toggleState = (toggleState + 1) % toggleStates;
			}

			base.OnClick(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			isDown = true;
			Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			isDown = false;
			Invalidate();
			base.OnMouseUp(e);
		}

		public void replaceImg(String strNewImg)
		{
			imgReplaced = true;
			if (bmpReplace != null)
				bmpReplace.Dispose();
			bmpReplace = null;
			strImgReplaceWith = strNewImg.Replace(".bmp", ".png");
			Invalidate();
		}

        public void doDispose()
        {
            iDisposed = true;
            if (bmpDn != null)
                bmpDn.Dispose();
            bmpDn = null;
            if (bmpUp != null)
                bmpUp.Dispose();
            bmpUp = null;
            if (bmpDis != null)
                bmpDis.Dispose();
            bmpDis = null;
            if (bmp1Dn != null)
                bmp1Dn.Dispose();
            bmp1Dn = null;
            if (bmp1Up != null)
                bmp1Up.Dispose();
            bmp1Up = null;
            if (bmp1Dis != null)
                bmp1Dis.Dispose();
            bmp1Dis = null;
            if (bmp2Dn != null)
                bmp2Dn.Dispose();
            bmp2Dn = null;
            if (bmp2Up != null)
                bmp2Up.Dispose();
            bmp2Up = null;
            if (bmp2Dis != null)
                bmp2Dis.Dispose();
            bmp2Dis = null;
            if (bmpReplace != null)
                bmpReplace.Dispose();
            bmpReplace = null;
        }
	}
}
