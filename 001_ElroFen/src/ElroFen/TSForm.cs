using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BelmeLor.Controls;
using ElroFen.Controls;

namespace ElroFen
{
    // The problem: You have forms A, B, and C; B is launched from A, and B launches C. If C is
    // closed, you do not want B to be prominent - you would only need to press OK to return
    // to C, and find it close again. All the C knowledge needed to cascade the closing, is only
    // known by C; it does not make sense to have C know about B to close it as well; consideration
    // about all the messages handled to close B in the interim (form B cannot be launched twice in the
    // example with the same parent, and so B needs a procedure-holding function pointer) are another
    // consideration. With the given approach, every form knows its owner (this is automatic with ShowDialog),
    // so a static list (stack) of currently open forms can be maintained, and all a form ever needs to know is
    // whether it is the top-level shown form: Since it might have launched a dialog (thus losing top-level) it
    // knows whether it has opened a RIGHT NOW form, and so should behave as so.
    //   Now, being the top-level form, the C form could do the closing itself. However,
    // a normal person would request the form B to close, not the form C, so B could do whatever it needs
    // in the interim (probably save the information entered in the form). Thus, you have a static function
    // cascadeCloseForms designed to be called by any form that is not itself a top-level one; it closes the
    // top-level form and all underneath it.
    public class TSForm : Form
    {
        /// <summary>
        /// Invoke runs the top form's cascadeClose through it, on the thread that owns that form's handle.
        /// </summary>
        private delegate void CascadeClose();
        public static List<TSForm> formStack = new List<TSForm>(); //each form as its opened, adds its reference to this list, and removes it once its dialog has closed.
        public void cascadeClose()
        {
            // Setting DialogResult on a modal form closes it. Ignore also marks the close as
            // cascaded, so ShowDialog(owner) passes it on to the owner.
            DialogResult = DialogResult.Ignore; 
        }
        public static void cascadeCloseForms()
        {
            // Does nothing when no TSForm is open.
            if (formStack.Count > 0)
            {
                TSForm top = formStack[formStack.Count - 1];
                top.Invoke(new CascadeClose(top.cascadeClose)); //requires something on form stack - that something should always be BelmeLor
            }
        }
        /// <summary>
        /// Hides Form.ShowDialog rather than overriding it. Only calls through a TSForm reference
        /// reach this throw; a call through a Form reference still opens the dialog, without the
        /// stack bookkeeping.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            throw new Exception("Use showDialog(owner) instead");
        }
        public DialogResult ShowDialog(Form owner)
        {
            formStack.Add(this);//must be first, because the form will have process its load and other messages at this point
            Owner = owner;
            DialogResult dr = base.ShowDialog();
            formStack.Remove(this);
            // Each returning ShowDialog(owner) repeats this step, so an Ignore climbs one owner
            // per level. owner must not be null once Ignore is set.
            if (DialogResult == DialogResult.Ignore) //ultimate owner caused the closing, also close parent owner
                owner.DialogResult = DialogResult.Ignore;
            return dr;
        }
        public bool TopLevelForm
        {
            get
            {
                // An empty stack counts as top-level.
                return  (formStack.Count == 0) || (this == formStack[formStack.Count - 1]);  
            }
        }
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel)
                doDispose(Controls);
        }
        void doDispose(Control.ControlCollection iControls)
        {
            // Types are matched exactly, so subclasses of these buttons are skipped. Only plain
            // Panel containers are searched; controls inside any other container are never
            // reached.
            for (int i = 0; i < iControls.Count; i++)
            {
                if (iControls[i].GetType() == typeof(PPCToolTipButton))
                    ((PPCToolTipButton)iControls[i]).doDispose();
                if (iControls[i].GetType() == typeof(ButtonWImgBg))
                    ((ButtonWImgBg)iControls[i]).doDispose();
                else if (iControls[i].GetType() == typeof(Panel))
                    doDispose(iControls[i].Controls);
                
            }
        }

    }

}
