/*
 * Builds a settings dialog for server registration: the mode, port, interval and server address.
 * It picks one of two layouts by screen height, then fills the buttons from the shared
 * MainFrm.m_unitProps. The edit buttons open child dialogs, or step the interval, and change only
 * the button text. btnOK_click checks the address and port text, copies the values back into
 * m_unitProps and commits them over HomeFrm's connection link. Cancel, and a failed commit, close
 * the dialog without the OK result.
 */
namespace ElroFen
{
    using System;
    using System.Windows.Forms;
    using BelmeLor;
    using ElroFen.Controls;
    using ElroFen.Dialogs;

    public partial class SettingsNetworkRegistrationDialog : BelmeLor.TSForm
    {
        /// <summary>
        /// populateFields must run after the layout method, because both InitializeComponent
        /// variants create the buttons it writes to.
        /// </summary>
        public SettingsNetworkRegistrationDialog()
        {
            // A primary screen under 641 pixels tall gets the 240x320 layout; anything taller gets
            // the 800 layout. For example, a height of 640 picks InitializeComponent320 and 800
            // picks InitializeComponent800.
            if (Screen.PrimaryScreen.Bounds.Height < 641)
            {
                InitializeComponent320();
            }
            else
            {
                InitializeComponent800();
            }
            populateFields();
        }

        /// <summary>
        /// When m_unitProps is null, nothing is set and the buttons keep the "Registration" text
        /// from the layout. An unrecognised RegMode value keeps the layout's text and enabled
        /// state, but port, interval and address are still filled from the properties.
        /// </summary>
        void populateFields()
        {
            if (MainFrm.m_unitProps != null)
            {
                switch (MainFrm.m_unitProps.RegMode.Value)
                {
                    // A disabled mode greys out the port, address and interval buttons so they
                    // cannot be edited.
                    case (int)UnitProperties.RegistrationMode.RegModeDisabled:
                        btnRegMode.BtnText = "Disabled";
                        btnPort.Enabled = false;
                        btnServerAddress.Enabled = false;
                        btnInterval.Enabled = false;
                        break;
                    case (int)UnitProperties.RegistrationMode.RegModeIntervalOnly:
                        btnRegMode.BtnText = "Registration";
                        btnPort.Enabled = true;
                        btnServerAddress.Enabled = true;
                        btnInterval.Enabled = true;
                        break;
                    case (int)UnitProperties.RegistrationMode.RegModeIntervalAlerts:
                        btnRegMode.BtnText = "Registration & Alerts";
                        btnPort.Enabled = true;
                        btnServerAddress.Enabled = true;
                        btnInterval.Enabled = true;
                        // The longer "Registration & Alerts" label gets a smaller font size of 10
                        // than the layout's 12.
                        btnRegMode.BtnTextSize = 10;
                        break;
                    default:
                        break;
                }

                // Any interface other than Wired shrinks the address text to size 10 on either
                // layout.
                if (MainFrm.m_unitProps.NetInterface.Value != NetworkConfiguration.NetworkInterfaceType.Wired)
                {
                    this.btnServerAddress.BtnTextSize = 10;
                }
                btnPort.BtnText = MainFrm.m_unitProps.RegPort.Value.ToString();
                // RegInterval is shown in minutes, so 15 becomes "15 Minutes"; btnInterval_Click
                // and btnOK_click later parse this text back.
                btnInterval.BtnText = MainFrm.m_unitProps.RegInterval.Value + " Minutes";
                btnServerAddress.BtnText = MainFrm.m_unitProps.RegHost.Value;
            }
        }

        /// <summary>
        /// Opens the mode chooser as a modal child. Only a Yes result refreshes the buttons here,
        /// and the refresh is read from m_unitProps rather than from the child form.
        /// </summary>
        private void btnRegMode_click(object sender, EventArgs e)
        {
            Dialogs.SettingsNetworkRegistrationFrm_RegMode formTemp = new Dialogs.SettingsNetworkRegistrationFrm_RegMode();
            // The same flag is set before showing the child dialogs in btnServerAddress_Click.
            Fullscreen.openingNewForm = true;
            formTemp.ShowDialog(this);
            if (formTemp.DialogResult == DialogResult.Yes)
            {
                // The mode is read back from m_unitProps after Yes, so the mode dialog's result is
                // whatever it stored there. The font size goes back to 12 because mode 3 shrinks
                // it to 10.
                switch (MainFrm.m_unitProps.RegMode.Value)
                {
                    case (int)UnitProperties.RegistrationMode.RegModeDisabled:
                        btnRegMode.BtnText = "Disabled";
                        btnPort.Enabled = false;
                        btnServerAddress.Enabled = false;
                        btnInterval.Enabled = false;
                        btnRegMode.BtnTextSize = 12;
                        break;
                    case (int)UnitProperties.RegistrationMode.RegModeIntervalOnly:
                        btnRegMode.BtnText = "Registration";
                        btnPort.Enabled = true;
                        btnServerAddress.Enabled = true;
                        btnInterval.Enabled = true;
                        btnRegMode.BtnTextSize = 12;
                        break;
                    case (int)UnitProperties.RegistrationMode.RegModeIntervalAlerts:
                        btnRegMode.BtnText = "Registration & Alerts";
                        btnPort.Enabled = true;
                        btnServerAddress.Enabled = true;
                        btnInterval.Enabled = true;
                        btnRegMode.BtnTextSize = 10;
                        break;
                    default:
                        break;
                }
            }
            else if (formTemp.DialogResult == DialogResult.Abort)
            {
                // Setting DialogResult on this modal form closes it, so an Abort from the mode
                // dialog also ends this dialog with Abort.
                DialogResult = DialogResult.Abort;
            }
        }
        /// <summary>
        /// The keypad opens with the current RegPort value, and the 0 and 15000 passed to it match
        /// the range that btnOK_click checks. Only the button text changes; m_unitProps is written
        /// only on OK.
        /// </summary>
        private void btnPort_Click(object sender, EventArgs e)
        { // launch keypad
            Dialogs.TextInputDialog frmTemp2 = new ElroFen.Dialogs.TextInputDialog("Server Port", 5, Dialogs.Restriction_mode.UNSIGNED_INT, false, 0, 15000, MainFrm.m_unitProps.RegPort.Value.ToString());
            if (DialogResult.Yes == frmTemp2.ShowDialog(this))
            {
                btnPort.BtnText = frmTemp2.returnText;
            }
        }

        /// <summary>
        /// Steps the interval with no dialog, through 10 → 15 → 20 → 10 minutes. Any other value
        /// starts the cycle again at 15.
        /// </summary>
        void btnInterval_Click(object sender, EventArgs e)
        {
            int currInterval;
            // Minute text is read from its first two characters, so "20 Minutes" gives 20, which
            // then becomes "10 Minutes". Other text is read as one leading digit times 60, so "1
            // Hours" gives 60, which is not in the cycle and becomes 15.
            if (btnInterval.BtnText.ToLower().Contains("min"))
            {
                currInterval = int.Parse(btnInterval.BtnText.Substring(0, 2));
            }
            else
            {
                currInterval = int.Parse(btnInterval.BtnText.Substring(0, 1)) * 60;
            }
            if (currInterval == 10)
            {
                currInterval = 15;
            }
            else if (currInterval == 15)
            {
                currInterval = 20;
            }
            else if (currInterval == 20)
            {
                currInterval = 10;
            }
            else
            {
                currInterval = 15;
            }
            if (currInterval < 60)
            {
                this.btnInterval.BtnText = currInterval + " Minutes";
            }
            else
                this.btnInterval.BtnText = (currInterval / 60) + " Hours";
        }

        /// <summary>
        /// The dialog used depends on RegHostType. The IP type gets a dialog restricted to four
        /// octets of 0 to 255, and the name type gets a free-text dialog with 40 passed alongside.
        /// A host type that matches neither does nothing.
        /// </summary>
        private void btnServerAddress_Click(object sender, EventArgs e)
        {
            if (MainFrm.m_unitProps.RegHostType.Value == (int)UnitProperties.RegistrationHostType.RegHostIP)
            { 
                Dialogs.TextInputDialog frmTemp2 = new ElroFen.Dialogs.TextInputDialog("Server Address", 3, Dialogs.Restriction_mode.FOUR_OCTET, false, 0, 255, MainFrm.m_unitProps.RegHost.Value);
                Fullscreen.openingNewForm = true;
                if (DialogResult.Yes == frmTemp2.ShowDialog(this))
                {
                    btnServerAddress.BtnText = frmTemp2.returnText;
                }
            }
            else if (MainFrm.m_unitProps.RegHostType.Value == (int)UnitProperties.RegistrationHostType.RegHostName)
            {      
                Dialogs.TextAZInputDialog formTemp2 = new ElroFen.Dialogs.TextAZInputDialog(
                    "Server Address", 40, MainFrm.m_unitProps.RegHost.Value);
                Fullscreen.openingNewForm = true;
                // Rotation is held in landscape before the text dialog opens; the Resize handler
                // below holds portrait.
                MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.LANDSCAPE);
                if (DialogResult.Yes == formTemp2.ShowDialog(this))
                {
                    btnServerAddress.BtnText = formTemp2.returnText;
                }
            }
        }

        /// <summary>
        /// This handler does the same as btnCancel_click.
        /// </summary>
        private void btnBack_click(object sender, EventArgs e)
        {
            Fullscreen.DontDeactivate = true;
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Checks run in this order: the address, then the port, then the values are written and
        /// committed. Each failed check shows a message and returns, which leaves the dialog open
        /// for editing.
        /// </summary>
        private void btnOK_click(object sender, EventArgs e)
        {
            string strTemp = null;

            //##### error checking for the IP address
            bool err = false;
            // The split is done up front but used only on the IP path.
            string[] ipOctets = btnServerAddress.BtnText.Split('.');

            if (MainFrm.m_unitProps.RegHostType.Value == (int)UnitProperties.RegistrationHostType.RegHostIP)
            {
                //ip format check
                try
                {
                    if ((ipOctets.Length < 1) || (btnServerAddress.BtnText.IndexOf(" ") > -1)) { throw new Exception(); }
                    //if IP
                    if (ipOctets.Length == 4)
                    {
                        for (int i = 0; i < ipOctets.Length; i++)
                        {
                            if ((int.Parse(ipOctets[i]) < 0) || (int.Parse(ipOctets[i]) > 255)) { throw new Exception(); }
                            char[] oneOctet = ipOctets[i].ToCharArray();
                            for (int j = 0; j < oneOctet.Length; j++)
                            {
                                if ((oneOctet[j] < '/') || (oneOctet[j] > ':')) { throw new Exception(); }
                            }
                        }
                    }
                    else
                    {
                        throw new Exception();
                    }
                }

                catch (Exception)
                {   // incorrect format
                    tsMessage.Show(this, "Server be an IP or domain name.  IP must have 4 octets as follows (0-255).(0-255).(0-255).(0-255).  Domain name must be valid : At least one '.' and no ' '.", "Error"
                    , MessageBoxButtons.OK, tsMessage.WarningLevel.BLUE);
                    return;
                }
            }

            else { 
                //domain name format check
                if ((btnServerAddress.BtnText.IndexOf(" ") == -1) && btnServerAddress.BtnText.IndexOf('-') != 0){
                    if(btnServerAddress.BtnText.IndexOf('.') != -1) {
                        
                    }
                    else{ 
                        tsMessage.Show(this, "Server domain name is invalid.", "Error"
                        , MessageBoxButtons.OK, tsMessage.WarningLevel.BLUE);
                        return;                    
                    }
                }
                else
                {
                    tsMessage.Show(this, "Server domain name is invalid.", "Error"
                    , MessageBoxButtons.OK, tsMessage.WarningLevel.BLUE);
                    return;
                }
            }

                 //##### error checking for the port
            try
            {
                // Text that is not a number, or a value outside 0 to 15000, reaches the catch and
                // shows the port message.
                MainFrm.m_unitProps.RegPort.Value = int.Parse(btnPort.BtnText);
                if ((int.Parse(btnPort.BtnText) < 0) || (int.Parse(btnPort.BtnText) > 15000)) { throw new Exception(); }
            }

            catch (Exception)
            {   // incorrect format
                tsMessage.Show(this, "Registration port has to be a number from 0 to 15000.", "Error"
                , MessageBoxButtons.OK, tsMessage.WarningLevel.BLUE);
                return;
            }
            // end of error checking

            MainFrm.m_unitProps.RegHost.Value = btnServerAddress.BtnText;
            // The interval is parsed from the button text: the whole leading number for minutes,
            // one leading digit times 60 for hours.
            if (btnInterval.BtnText.ToLower().Contains("min"))
            {
                // Minute text keeps its whole leading number, so "15 Minutes" stores 15.
                MainFrm.m_unitProps.RegInterval.Value = int.Parse(btnInterval.BtnText.Split(' ')[0]);
            }
            else
            {
                MainFrm.m_unitProps.RegInterval.Value = int.Parse(btnInterval.BtnText.Substring(0, 1)) * 60;
            }
            // CommitProps is passed the ALL_SETTINGS and CHANGED_ONLY masks together. If it fails,
            // the dialog closes with Abort instead of staying open.
            if (!MainFrm.m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link, 
                BelmeLor.UnitProperties.PropertyMask.ALL_SETTINGS | BelmeLor.UnitProperties.PropertyMask.CHANGED_ONLY, out strTemp))
            {
                tsMessage.Show(this, "Error setting server registration settings.", "Error"
                 , MessageBoxButtons.OK, tsMessage.WarningLevel.BLUE);
                this.DialogResult = DialogResult.Abort;
                return;
            }
            // DontDeactivate is set before the dialog closes, on both the OK and the Cancel path.
            Fullscreen.DontDeactivate = true;
            DialogResult = DialogResult.OK;
        }

        void btnCancel_click(object sender, EventArgs e)
        {
            Fullscreen.DontDeactivate = true;
            DialogResult = DialogResult.Cancel;
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            // Minimising is handed to the shared Fullscreen helper.
            Fullscreen.doMinimizeForm(this);
        }

        private void SettingsNetworkRegistrationFrm_Activated(object sender, EventArgs e)
        {
            // Activation and deactivation are passed to Fullscreen, and these two handlers are
            // wired to the form's Activated and Deactivate events in both layouts.
            Fullscreen.doActivateForm(this);
        }

        private void SettingsNetworkRegistrationFrm_Deactivate(object sender, EventArgs e)
        {
            Fullscreen.doDeactivateForm(this);
        }
        private void SettingsNetworkRegistrationDialog_Resize(object sender, EventArgs e)
        {
            // Each resize holds the screen in portrait, which counters the landscape hold that the
            // host-name entry requests.
            MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
        }
    }
}
