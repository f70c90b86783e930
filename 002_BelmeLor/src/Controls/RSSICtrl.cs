/*
 * Five-bar signal indicator. SetAsGSM converts a raw GSM signal number to dBm as 2*signal − 113,
 * lights bars against fixed thresholds and stores the reading as text in SigVal.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BelmeLor.Controls
{
    public partial class RSSICtrl : UserControl
    {
        /// <summary>
        /// Null until SetAsGSM is first called.
        /// </summary>
        public string SigVal { get; private set; }

        public RSSICtrl()
        {
            InitializeComponent();
        }

        public void SetAsGSM(int signal)
        {
            // Examples: signal 20 gives −73 dBm and all five bars lit; 8 gives −97 and three bars
            // (iPanel2–4); 0 gives −113, which hides the bars.
            int sig = (2 * signal) - 113;

            iPanel0.BackColor = sig >= -77 ? Color.GreenYellow : Color.Transparent;
            iPanel1.BackColor = sig >= -87 ? Color.GreenYellow : Color.Transparent;
            iPanel2.BackColor = sig >= -97 ? Color.GreenYellow : Color.Transparent;
            iPanel3.BackColor = sig >= -103 ? Color.GreenYellow : Color.Transparent;
            iPanel4.BackColor = sig > -113 ? Color.GreenYellow : Color.Transparent;

            // Bars are hidden only at exactly −113. Lower readings, from negative input, keep the
            // bars visible but unlit and show the dBm text.
            iPanel0.Visible = (sig == -113) ? false : true;
            iPanel1.Visible = (sig == -113) ? false : true;
            iPanel2.Visible = (sig == -113) ? false : true;
            iPanel3.Visible = (sig == -113) ? false : true;
            iPanel4.Visible = (sig == -113) ? false : true;

            SigVal = (sig == -113) ? "N/A" : sig.ToString() + "dBm";
        }
    }
}
