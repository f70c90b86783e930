namespace BelmeLor
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;


    /// <summary>
    /// Modal form that records itself in formStack while shown, so a child can close the whole
    /// chain of open dialogs.
    /// </summary>
    public class TSForm : Form
    {
        //The container of all open forms as a stack.
        public static List<TSForm> formStack = new List<TSForm>();

        /// <summary>
        /// Setting Abort ends this form's modal loop. The ShowDialog that opened it then passes
        /// Abort on to the owner.
        /// </summary>
        public void cascadeClose()
        {
            formStack.Remove(this);
            base.DialogResult = DialogResult.Abort;
        }

        // The only caller of this function resides on UI thread but the cascade code must be called on the thread
        // of the form who's button handler we are invoked from, which is the top of the stack; a subform
        // So, invoke a delegate on the current top of stack.
        delegate void CascadeClose();

		public static void cascadeCloseForms()
		{
            if (formStack.Count > 0)
            {
                // This runs on the thread of the form at the top of the stack. It does nothing
                // when no TSForm is open.
                TSForm top = formStack[formStack.Count - 1];
                top.Invoke(new CascadeClose(top.cascadeClose));
            }
		}

		/// <summary>
		/// Hides the parameterless base version so that every dialog gets an owner to pass Abort up
		/// to.
		/// </summary>
		public DialogResult ShowDialog()
		{
			throw new Exception("Use showDialog(owner) instead");
		}

        public DialogResult ShowDialog(Form owner)
        {
            // The form is pushed before the modal loop, so TopLevelForm and cascadeCloseForms can
            // see it. Removing it afterwards covers the normal close; when cascadeClose already
            // removed it, Remove does nothing.
            formStack.Add(this);
            base.Owner = owner;

            // call this directly
            DialogResult dr = base.ShowDialog();
            formStack.Remove(this);

            // This means a child form requested cacsade close
            if (base.DialogResult == DialogResult.Abort)
            {
                // If the owner is itself a modal TSForm, this ends its loop too, and the Abort
                // climbs the chain.
                owner.DialogResult = DialogResult.Abort;
            }

            // properly dispose of all of our per pixel alpha controls
            for (int i = 0; i < base.Controls.Count; i++)
            {
                // Exact type match on direct children only, so subclasses and nested controls are
                // not disposed here.
                if (base.Controls[i].GetType() == typeof(Controls.PPCToolTipButton))
                    ((Controls.PPCToolTipButton)(base.Controls[i])).doDispose();
                else if (base.Controls[i].GetType() == typeof(Controls.ButtonWImgBg))
                    ((Controls.ButtonWImgBg)(base.Controls[i])).doDispose();
            }
            return dr;
        }

        public bool TopLevelForm
        {
            get
            {
                // With an empty stack, any form counts as top level.
                if (formStack.Count == 0) // probably shouldn't be called when there are no forms
                        return true;

                return (this == (formStack[formStack.Count-1]));
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
        }
    }
}
