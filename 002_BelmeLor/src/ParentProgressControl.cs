/*
 * Abstract panel base for progress displays. Subclasses implement item insertion, updating,
 * finishing and the overall Progress value, and call fireOnProgress to notify listeners.
 */
using System;
using System.Windows.Forms;
using BelmeLor.Coms;
using BelmeLor.Coms.Command;

namespace BelmeLor
{
    public abstract class ParentProgressControl : Panel
    {
        #region Constants

        public const int ITEM_HEIGHT = 16;

        #endregion

        #region Delegates / Events

        public delegate void ProgressUpdate();

        public abstract int Progress
        {
            get;
        }

        public abstract bool InsertItem(String name);
        public abstract void FinishItem(String itemname, bool success, string result);
        public abstract void UpdateItem(String itemname, int completed);
        #endregion

        public event ProgressUpdate onProgress;

        /// <summary>
        /// Raises onProgress only when a handler is attached, so with no subscribers the call does
        /// nothing.
        /// </summary>
        public void fireOnProgress()
        {
            if (this.onProgress != null)
                this.onProgress();
        }

    }
}
