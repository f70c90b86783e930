using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using BelmeLor.Controls;
using System.Reflection;
using ElroFen.Controls;
using ElroFen.Dialogs;

namespace correlationCalculator
{
    internal static class Program
    {
        ///
        /// <summary>
        /// SetForegroundWindow is a method to bring the application to the foreground.
        /// SetForegroundWindow is a method to bring the application to the foreground.
        /// 
        /// </summary>
        /// <param name="hWnd">The handle of the window to bring to the foreground.</param>
        /// <returns>1 for succesfull, 0 for failed</returns>
        [DllImport("coredll.dll", EntryPoint = "SetForegroundWindow")]
        public static extern int SetForegroundWindow(IntPtr hWnd);

        ///
        /// <summary>
        /// FindWindow is a method to find a window by its class name and window name.
        /// FindWindow is a method to find a window by its class name and window name.
        /// </summary>
        /// <param name="lpClassName">The class name of the window to find. </param>
        /// <param name="lpWindowName">The window name of the window to find.</param>
        /// <returns>The handle of the window if found, IntPtr.Zero if not found</returns>
        [DllImport("coredll.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        ///
        /// <summary>
        /// Main is the entry point for the application.
        /// Main is the entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Only the first instance builds the form. A second instance brings the first window
            // forward and ends.
            if (ConfirmOnlyProcess())
            {
                // Both assembly references are set before the form is built, so the buttons it
                // creates can load their embedded images.
                PPCToolTipButton.setTSPPCAssemblyReference(Assembly.GetExecutingAssembly());
                tsMessage.setTSPPCAssemblyReference(Assembly.GetExecutingAssembly());

                Application.Run(new CorrelationCalculator());
            }
            else
            {
                // No message loop has started here, so Main simply returns after this call.
                Application.Exit();
            }
        }

        ///
        /// <summary>
        /// ConfirmOnlyProcess is a method to confirm that only one instance of the application is running.
        /// ConfirmOnlyProcess is a method to confirm that only one instance of the application is running.
        /// </summary>
        /// <returns>True if only one instance of the application is running, false if more than one instance is running</returns>
        public static bool ConfirmOnlyProcess()
        {
            // The check relies on a top-level window with exactly this title.
            const string strName = "Correlation Calculator";

            {
                IntPtr hWndApp = FindWindow(null, strName);

                if (hWndApp != IntPtr.Zero)
                {
                    // The running instance is brought forward before this one returns false.
                    SetForegroundWindow(hWndApp);
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
    }
}
