using System.Windows.Forms;

namespace BelmeLor
{
    /// <summary>
    /// Keeps the program's forms full screen, without caption or border. The two flags mark the
    /// focus hand-over to a dialog that opens or closes, which is not the program losing the screen;
    /// the next activation clears them. On a desktop no shell is hidden, so a real deactivation has
    /// nothing to restore, and the display needs no opening around a message box.
    /// </summary>
    public static class Fullscreen
    {
        public static bool DontDeactivate;
        public static bool openingNewForm;

        public static void StartFSOnForm(Form form)
        {
            form.FormBorderStyle = FormBorderStyle.None;
        }

        public static void StopFSOnForm(Form form)
        {
            form.FormBorderStyle = FormBorderStyle.FixedSingle;
        }

        public static void doActivateForm(Form form)
        {
            DontDeactivate = false;
            openingNewForm = false;
        }

        public static void doDeactivateForm(Form form)
        {
        }

        public static void doMinimizeForm(Form form)
        {
            form.WindowState = FormWindowState.Minimized;
        }

        public static void gXOpenDisplay(Form form)
        {
        }

        public static void gXCloseDisplay()
        {
        }
    }
}
