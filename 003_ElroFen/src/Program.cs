/*
 * Runs the app as a single instance: before showing the home form, it looks for a window titled
 * "BelmeLor Mobile" and, if one exists, brings it to the front and exits instead of starting a
 * second copy.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Runtime.InteropServices;

namespace ElroFen
{
    static class Program
    {
        /// <summary>
        /// These native imports come from coredll.dll, the Windows CE core library.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern int SetForegroundWindow(IntPtr hWnd);

        [DllImport("coredll.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            if (ConfirmOnlyProcess())
            {
                // The executing assembly is passed to these control classes before HomeFrm is
                // constructed.
                BelmeLor.Controls.PPCToolTipButton.setTSPPCAssemblyReference(System.Reflection.Assembly.GetExecutingAssembly());
                BelmeLor.Controls.PPCToolTipButton.setTSPPCAssemblyReference(System.Reflection.Assembly.GetExecutingAssembly());
                ElroFen.Controls.tsMessage.setTSPPCAssemblyReference(System.Reflection.Assembly.GetExecutingAssembly());
                Application.Run(new HomeFrm());
            }
            else
                Application.Exit();
        }

        public static bool ConfirmOnlyProcess()
        {
            IntPtr ptrHwndApp;
            // A null class name matches windows of any class, so only the title is compared.
            ptrHwndApp = FindWindow(null, "BelmeLor Mobile");

            // FindWindow returns IntPtr.Zero when no window matches.
            if (ptrHwndApp != IntPtr.Zero)
            {
                SetForegroundWindow(ptrHwndApp);
                return false;
            }

            return true;
        }

    }
}
