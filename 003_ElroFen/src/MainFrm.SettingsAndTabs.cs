/*
 * Handles the main form's settings, maintenance and tab buttons for a connected unit and keeps the
 * visible panels in line with the link state. Most handlers show a modal dialog after setting
 * Fullscreen.openingNewForm, then act on its DialogResult. A Retry result from the settings or
 * sensor dialogs leads into reconnect, which tears down and re-establishes the Bluetooth link
 * through HomeFrm.instance.connMgr. The load and save handlers move unit properties between
 * m_unitProps and .tsxml files. The tab handlers share the firstPTClick flag, which controls how
 * the PT tab restores its real-time view mode.
 */
using System; 
using System.Collections.Generic; 
using System.Windows.Forms; 
using System.Threading; 
using System.IO;  

using BelmeLor.Coms.Command;
using TSProxy = BelmeLor.Coms.MessageDefs.TSProxy; 
using CommonPPC.Localization; 
using InTheHand.Net.Sockets;

using BelmeLor.Controls;
using ElroFen.Controls; 
using ElroFen.Dialogs;
using BelmeLor.Util;
using BelmeLor; 
using ValteFen;


namespace ElroFen
{
    public partial class MainFrm : TSForm
    {
        #region Settings Button Events

        /// <summary>
        /// Opens the settings dialog straight away when the screen is unlocked or locking is off;
        /// otherwise the stored screen password must be entered first.
        /// </summary>
        private void buttons_settingsClick(object sender, EventArgs e)
        {
            SettingsFrm sf = new SettingsFrm();

            if (!isLocked || !isLockEnabled)
            {
                // The minute clock and wheel timers are stopped while the dialog is open. Only the
                // OK branch below turns them back on, so after Cancel or Retry they stay off.
                clockUpdateOnMinutes.Enabled = false;
                wheelTimer.Enabled = false;

                Fullscreen.openingNewForm = true;
                switch (sf.ShowDialog(this))
                {
                    case DialogResult.OK:
                        // After OK, the wheel control is restored and the fields are reloaded with
                        // returning set before the timers restart.
                        WHCtlRestore();
                        returning = true;
                        populateFields();
                        clockUpdateOnMinutes.Enabled = true;
                        wheelTimer.Enabled = true;
                        break;                
                    // Retry means the dialog lost or dropped the link, so the name label is marked
                    // and a full reconnect runs.
                    case DialogResult.Retry:
                        lblName.Text = "Disconnected";
                        reconnect();
                        break;                    
                }
            }
            else
            {

                // Asks for up to 6 characters in the range 0 to 999999, and is given the stored
                // password.
                TextInputDialog input = new TextInputDialog("Password", 6,
                                    Restriction_mode.PASSWORD_SHOW_DISABLE_CHK, false, 0, 999999, TSSettings.Instance.ScreenPassword);
                Fullscreen.openingNewForm = true;
                input.ShowDialog(this);
                if (input.DialogResult == DialogResult.Yes)
                {
                    // The dialog must return Yes and its text must equal the stored password. Once
                    // it matches, isLocked is cleared, so later clicks skip the prompt.
                    if (TSSettings.Instance.ScreenPassword == input.returnText)
                    {
                        input.Close();
                        isLocked = false;
                        Fullscreen.openingNewForm = true;
                        // Unlike the unlocked branch, the timers were not stopped before this
                        // dialog, but OK still sets both to enabled.
                        DialogResult result = sf.ShowDialog(this);
                        switch (result)
                        {
                            case DialogResult.OK:
                                returning = true;
                                populateFields();
                                clockUpdateOnMinutes.Enabled = true;
                                wheelTimer.Enabled = true;
                                break;
                            case DialogResult.Retry:
                                lblName.Text = "Disconnected";
                                reconnect();
                                break;                            
                        }
                    }
                }
                else
                {
                    input.Close();
                }
            }
        }

        /// <summary>
        /// Tries to restore the Bluetooth link and counts each attempt in failedReconnects. A
        /// firmware restart flagged on btChooser skips all of it: the status becomes DISCONNECTED
        /// and this form's result becomes Cancel.
        /// </summary>
        private void reconnect()
        {
            if (!btChooser.firmwareRestart)
            {
                ShowLoadingMessage("Attempting Reconnect...");
                wheelTimer.Enabled = false;
                // The chooser is flagged as reconnecting and the current link is dropped before
                // any new connect attempt.
                btChooser.reconnecting = true;
                if (btChooser != null)
                    HomeFrm.instance.connMgr.BT_Disconnect();
                // A power-cycle restart of the stack always runs for Widcomm. For the BBStack type
                // it runs only after more than one failure; for example, with failedReconnects at
                // 2 it runs, at 0 or 1 it does not.
                if ((HomeFrm.instance.connMgr.BTType == BTConnMgr.StackType.BBStack && failedReconnects > 1) ||
                    HomeFrm.instance.connMgr.BTType == BTConnMgr.StackType.Widcomm)
                    HomeFrm.instance.connMgr.restart4PwrCycle();
                returning = true;
                // Automatic retry happens while attempts are under failedReconnLimit, the unit
                // properties are loaded and no protocol command error was recorded. It also
                // happens whenever the chooser was not cancelled. Otherwise the user is asked
                // whether to keep trying.
                if ((failedReconnects < failedReconnLimit && m_unitProps != null && !m_unitProps.errOnProtocolCMD) || btChooser.DialogResult != DialogResult.Cancel)
                {
                    // A 100 ms pause comes before the connection state is polled.
                    System.Threading.Thread.Sleep(100);
                    if (HomeFrm.instance.connMgr.BT_IsConnected())
                    {
                        // If the link is up, the status handler runs first. A name label still
                        // reading "Disconnected" afterwards means the session was not restored, so
                        // another btConnect is counted. Otherwise the failure counter is cleared.
                        doOnStatusEvent(eBTCONN_STATUS.BT_CONNECTION_COMPLETE);
                        if (lblName.Text == "Disconnected")
                        {
                            conn_Status = CONNECTION_STATUS.RECONNECTING;
                            failedReconnects++;
                            btConnect(conn_Status);
                        }
                        else
                            failedReconnects = 0;
                    }
                    else
                    {
                        // With no link, every tab and unit button is disabled and no tab is shown,
                        // while the control, datalog and info panels are made visible. btConnect
                        // then runs in RECONNECTING mode and the attempt is counted.
                        lblName.Text = "Disconnected";
                        buttons.setEnabled = tabInfo.Enabled = tabPT.Enabled = tabDL.Enabled = tabTools.Enabled = false;
                        btnDLSync.Enabled = btnLoadSettings.Enabled = btnSaveSettings.Enabled = btnSensorTracker.Enabled = btnMaintMode.Enabled = false;
                        tabSwitch(showTab.NONE);
                        clockUpdateOnMinutes.Enabled = false;
                        whControlPanel.Visible = true;
                        dlPanel.Visible = true;
                        btnDLSync.Visible = btnDLViewer.Visible = true;
                        infoPanel.Visible = true;
                        conn_Status = CONNECTION_STATUS.RECONNECTING;
                        failedReconnects++;
                        btConnect(conn_Status);
                    }
                }
                else if (tsMessage.Show(this, "Several connection attempts have been made.  The unit is likely out of range.  Attempt to reconnect?", "Reconnect?",
                            MessageBoxButtons.YesNo, tsMessage.WarningLevel.BLUE) == DialogResult.Yes)
                {
                    // After the user agrees, the counter is reset and then counted once, so it
                    // restarts at 1 before btConnect.
                    failedReconnects = 0;
                    conn_Status = CONNECTION_STATUS.RECONNECTING;
                    failedReconnects++;
                    btConnect(conn_Status);
                }
                else
                {
                    // Declining sets this form's result to No.
                    DialogResult = DialogResult.No;
                }
            }
            else
            {
                conn_Status = CONNECTION_STATUS.DISCONNECTED;
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Shows the program settings dialog. A Retry there is passed on as this form's
        /// DialogResult.
        /// </summary>
        private void btnSysSettings_Click(object sender, EventArgs e)
        {
            ElroFen.Dialogs.HomeSettingsFrm_ProgramSettings sf = new ElroFen.Dialogs.HomeSettingsFrm_ProgramSettings();
            Fullscreen.openingNewForm = true;
            sf.ShowDialog(this);
            if (sf.DialogResult == DialogResult.Retry)
            {
                DialogResult = DialogResult.Retry;
            }
            // The datalog tab is shown when the unit's protocol value is above 8192. This check
            // runs whatever the dialog returned.
            if (m_unitProps.Protocol.Value > 8192)
            {
                tabDL.Visible = true;
            }

            // The settings button's lock text is refreshed from the current lock flags, which the
            // dialog may have changed.
            buttons.setSettingsLockFileString(isLockEnabled, isLocked);
        }

        private void btnCorrCalc_Click(object sender, EventArgs e)
        {
            CorrelationCalculator cc = new CorrelationCalculator();
            Fullscreen.openingNewForm = true;
            // A Retry from the calculator sets this form's result to Cancel.
            if (cc.ShowDialog(this) == DialogResult.Retry)
            {
                DialogResult = DialogResult.Cancel;
            }

        }

        /// <summary>
        /// Flips the unit's maintenance mode. It reads the current general parameters from the
        /// unit, inverts the flag, shows the new state on the button, injects a maintenance event
        /// from the mobile client, then writes the parameters back.
        /// </summary>
        private void btnMaintMode_Click(object sender, EventArgs e)
        {
            gpData.GetFromTarget(HomeFrm.instance.connMgr.link);
            gpData.MaintenanceMode = !gpData.MaintenanceMode;
            btnMaintMode.Toggled = gpData.MaintenanceMode;
            btnMaintMode.Update();
            btnMaintMode.Refresh();
            // Short pauses separate the consecutive link operations: the event injection, the
            // send, and the image change.
            System.Threading.Thread.Sleep(50);

            EventInjector.InjectMaintModeEvent(HomeFrm.instance.connMgr.link, gpData.MaintenanceMode, EventInjector.EventSource.MobileClient);
            System.Threading.Thread.Sleep(70);
            // The tools tab images switch between the normal and MAINT file names only when the
            // send succeeds. Replace leaves a path unchanged if it does not hold the expected
            // name.
            if (gpData.SendToTarget(HomeFrm.instance.connMgr.link))
            {
                System.Threading.Thread.Sleep(70);
                if (gpData.MaintenanceMode)
                {
                    tabTools.StrImgDn = tabTools.StrImgDn.Replace("tools_dn.png", "toolsMAINT_dn.png");
                    tabTools.StrImgUp = tabTools.StrImgUp.Replace("tools_up.png", "toolsMAINT_up.png");
                }
                else
                {
                    tabTools.StrImgDn = tabTools.StrImgDn.Replace("toolsMAINT_dn.png", "tools_dn.png");
                    tabTools.StrImgUp = tabTools.StrImgUp.Replace("toolsMAINT_up.png", "tools_up.png");
                }
                tabTools.Refresh();
            }
        }

        /// <summary>
        /// Stops both timers and pauses 300 ms before opening the sensor tracker. The timers are
        /// re-enabled after the dialog in every case, including after a reconnect.
        /// </summary>
        private void btnSensorTracker_Click(object sender, EventArgs e)
        {
            clockUpdateOnMinutes.Enabled = false;
            wheelTimer.Enabled = false;
            System.Threading.Thread.Sleep(300);
            SensorTracker sns = new SensorTracker();
            Fullscreen.openingNewForm = true;
            if (sns.ShowDialog(this) == DialogResult.Retry)
            {
                // Retry from the tracker marks the link as lost and runs reconnect.
                lblName.Text = "Disconnected";
                conn_Status = CONNECTION_STATUS.RECONNECTING;

                reconnect();
            }   
            clockUpdateOnMinutes.Enabled = true;
            wheelTimer.Enabled = true;
        }

        /// <summary>
        /// Imports unit settings from a chosen file into m_unitProps and commits them to the unit.
        /// The import is read from nuProps, so nothing happens unless the dialog returns Yes and
        /// nuProps is set.
        /// </summary>
        private void btnLoadSettings_Click(object sender, EventArgs e)
        {            
            SettingsInExp_SelectFileDialog import_form = new SettingsInExp_SelectFileDialog();
            Fullscreen.openingNewForm = true;
            bool nameChanged = false;
            bool unitIdChanged;
            int[] oldTemplate;
            int z;
            String errMsg = null;
            if (import_form.ShowDialog(this) == DialogResult.Yes && nuProps != null)
            {
                // Template types other than 0 and 1 are rejected when the protocol value is below
                // CUSTOMTEMPLATESUPPORT.
                if (nuProps.TemplateType[0].Value != (int)UnitProperties.TemplateMode.Template4x3 && nuProps.TemplateType[0].Value != (int)UnitProperties.TemplateMode.TemplateNumeric
                    && m_unitProps.Protocol.Value < (int)UnitProperties.ProtoDefs.CUSTOMTEMPLATESUPPORT)
                {
                    // Returning here leaves the unit and m_unitProps untouched.
                    tsMessage.Show(this, "This version of firmware does not support custom templates.  To load a custom template you need to update to version 8.3.133 or later.",
                        "Information", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE); 
                    return;
                }
                // A changed template is refused when it has more positions than the unit's
                // MaxWheelPos. For example, a template of 16 positions on a unit allowing 12 stops
                // the load.
                if (nuProps.TemplateChanged.Value && nuProps.TemplateSize[0].Value > m_unitProps.MaxWheelPos.Value)
                {
                    tsMessage.Show(this, "This unit supports a maximum of " + 
                        m_unitProps.MaxWheelPos.Value + " wheel positions and does not support the template in this file.",
                        "Cannot load settings", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
                    return;
                }

                // The file's aux module value is replaced by the unit's own, so an import never
                // changes it. This also makes both aux values equal in the IP test below.
                nuProps.AuxModule.Value = m_unitProps.AuxModule.Value;

                // The name counts as changed only when it differs and the imported property is
                // flagged as changed.
                nameChanged = nuProps.Name.Value != m_unitProps.Name.Value && nuProps.Name.Changed;
                if (nuProps.UnitID != m_unitProps.UnitID)
                {
                    unitIdChanged = nuProps.WheelInfo[0].WIDChanged;
                    // An IP change counts only for aux module 3, when the current unit's NetIP is
                    // flagged as changed.
                    Boolean ipChanged = m_unitProps.NetIP.Changed && m_unitProps.AuxModule.Value == 3 && nuProps.AuxModule.Value == 3;


                    if (m_unitProps.UnitID.Value != nuProps.UnitID.Value)
                    {
                        // Confirmation is asked only when the unit IDs differ and the name, a
                        // wheel ID or the IP would change; answering No abandons the load before
                        // anything is applied.
                        if (nameChanged || unitIdChanged || ipChanged)
                        {
                            if (tsMessage.Show(this, "Are you sure you want to load settings from unit #" + nuProps.Name.Value + " to the current unit, #" + m_unitProps.Name.Value + "?  Doing so is only recommended for swapping out an existing BelmeLor box. (Unit Name, Wheel Id's, and IP Address are not recommended)?",
                                "Warning", MessageBoxButtons.YesNo, tsMessage.WarningLevel.ORANGE)
                                 == DialogResult.No)
                            {
                                return;
                            }
                        }
                    }

                }
                // The imported values are merged into m_unitProps, then every settings group is
                // committed over the link. A failed commit shows an error and falls into
                // reconnect.
                xmlImportExportSettings.ApplyPropertyChanges(m_unitProps, nuProps); 

                oldTemplate = new int[m_unitProps.TemplateIndex.Length];
                for (int i = 0; i < oldTemplate.Length; i++)
                {
                    oldTemplate[i] = m_unitProps.TemplateIndex[i].Value;
                }
                if (!m_unitProps.CommitProps(this, true, HomeFrm.instance.connMgr.link, UnitProperties.PropertyMask.ALL_SETTINGS, out errMsg)) 
                {
                    tsMessage.Show(this, "Error loading settings.", "Error",
                        MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE); 

                    reconnect();
                    return;
                }
                if (nameChanged)
                {
                    // The device list gets the name with each ampersand doubled so the label shows
                    // it, while lblName receives the raw name.
                    setName(m_unitProps.Name.Value.Replace("&", "&&")); //ampersands need to be replaced, or it will not show
                    lblName.Text = m_unitProps.Name.Value;
                }
                // When the template changed, the template indices are copied again after the
                // commit, and alertLevels is resized to the new template size. Each wheel's enable
                // flag is copied from the import, and the wheel control is rebuilt from the
                // matched template and the enable array.
                if (nuProps.TemplateChanged.Value)
                {
                    oldTemplate = new int[m_unitProps.TemplateIndex.Length];
                    bool[] newEn = new bool[m_unitProps.WheelInfo.Length];

                    alertLevels = new int[m_unitProps.TemplateSize[0].Value];
                    for (z = 0; z < oldTemplate.Length; z++)
                    {
                        oldTemplate[z] = m_unitProps.TemplateIndex[z].Value;
                        m_unitProps.WheelInfo[z].en = nuProps.WheelInfo[z].en;
                        newEn[z] = m_unitProps.WheelInfo[z].en == 1;
                    }
                    wht = WheelTemplates.MatchTemplateFromArray(oldTemplate, m_unitProps.TemplateSize[0].Value, m_unitProps.TemplateType[0].Value);
                    wheelControl1.changeWheelTemplate(wht, newEn);
                }
            }
        }

        /// <summary>
        /// Exports the unit's settings to a new .tsxml file in the settings folder, only after the
        /// export dialog returns Yes.
        /// </summary>
        private void btnSaveSettings_Click(object sender, EventArgs e)
        {
            
            SettingsImportExportDialog export_form = new SettingsImportExportDialog(wht, m_unitProps);
            export_form.saving = true;
            if (export_form.ShowDialog(this) == DialogResult.Yes)
            {
                // An empty folder setting is replaced with "defaultPath" before the user is asked.
                // Cancelling the folder browser abandons the save; OK stores the chosen folder
                // with a trailing backslash, because file names are appended to it directly.
                if (TSSettings.Instance.XMLSettingsPath == "")
                {
                    TSSettings.Instance.XMLSettingsPath = "defaultPath";
                    if (tsMessage.Show(this, "The setting files folder was not set.  A default folder has been set.  Would you like to change the location?",
                        "Settings files folder", MessageBoxButtons.YesNo,
                        tsMessage.WarningLevel.BLUE) == DialogResult.Yes)
                        {
                            FolderBrowserForm folderSel = new FolderBrowserForm(FolderBrowserForm.FolderType.SETTING_FILES, TSSettings.Instance.XMLSettingsPath);
                            Fullscreen.openingNewForm = true;
                            if (folderSel.ShowDialog(this) == DialogResult.Cancel)
                            {
                                return;
                            }
                            if (folderSel.DialogResult == DialogResult.OK)
                            {
                                TSSettings.Instance.XMLSettingsPath = folderSel.returnPath + "\\";
                            }
                        }
                }

                // The file body is the UnitParams XML and the active unit configuration XML,
                // joined by a fixed marker string.
                UnitParams paramsXML = new UnitParams();
                paramsXML.FromUnitProperties(m_unitProps, UnitParams.UParamVersion.VERSION1);

                string f1 = paramsXML.ToXML();
                string f2 = UnitConfigActive.FromUnitProperties(m_unitProps, true).ToXML();
                string writtenfile = f1 + "123PELROLIA123" + f2;
                // The text is written as one byte per character, taken from the low eight bits of
                // each char.
                byte[] output = new byte[writtenfile.Length];
                for (int i = 0; i < writtenfile.Length; i++)
                {
                    output[i] = (byte)writtenfile[i];
                }
                FileStream fs;
                // Base name is folder + unit name + "__" + the short date with slashes turned into
                // dots, so the date adds no folder levels.
                string uniqueFileName = TSSettings.Instance.XMLSettingsPath + m_unitProps.Name.Value + "__" + DateTime.Now.ToShortDateString().Replace("/", ".");
                string[] allSettingsFiles = Directory.GetFiles(TSSettings.Instance.XMLSettingsPath, "*.tsxml");
                for (int i = 0; i < allSettingsFiles.Length; i++)
                {
                    // If any existing file's name (without its folder, whatever the separator) starts
                    // with the base name, the last of those files in sorted order is extended instead
                    // of being overwritten.
                    if (Path.GetFileName(allSettingsFiles[i]).StartsWith(Path.GetFileName(uniqueFileName)))
                    {
                        List<string> allFilesWithUniqueName = new List<string>();
                        for (int j = 0; j < allSettingsFiles.Length; j++)
                        {
                            if (Path.GetFileName(allSettingsFiles[j]).StartsWith(Path.GetFileName(uniqueFileName)))
                                allFilesWithUniqueName.Add(allSettingsFiles[j]);
                        }
                        allFilesWithUniqueName.Sort();
                        // The character just before ".tsxml" in the last sorted match decides the
                        // suffix. If it is 'I', another 'I' is added; otherwise "_I" is added. For
                        // example, if only "Unit__d.tsxml" exists, the new file is
                        // "Unit__d_I.tsxml". If "Unit__d_I.tsxml" sorts last, the new file is
                        // "Unit__d_II.tsxml". The new name takes the full path returned by
                        // GetFiles.
                        if (allFilesWithUniqueName[allFilesWithUniqueName.Count - 1][allFilesWithUniqueName[allFilesWithUniqueName.Count - 1].IndexOf(".tsxml") - 1] == 'I')
                        {
                            uniqueFileName = allFilesWithUniqueName[allFilesWithUniqueName.Count - 1].Replace(".tsxml", "") + "I";
                            break;
                        }
                        else
                        {
                            uniqueFileName = allFilesWithUniqueName[allFilesWithUniqueName.Count - 1].Replace(".tsxml", "") + "_I";
                            break;
                        }
                    }
                }
                uniqueFileName = uniqueFileName + ".tsxml";
                try
                {
                    // FileMode.Create replaces a file of the same name. The handle is opened with
                    // read sharing and through the helper's timeout argument.
                    fs = DataLogFile.OpenStreamWithTimeout(uniqueFileName, FileMode.Create, FileAccess.Write, FileShare.Read, 100);
                    fs.Write(output, 0, output.Length);
                    fs.Close();
                }
                catch (UnauthorizedAccessException)
                {
                    tsMessage.Show(this, "The settings file could not be saved.  To save these settings you will need to exit the program and restart it, then save the settings again.", "File access",
                        MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
                    return;
                }

                tsMessage.Show(this, "Settings for unit " + m_unitProps.Name.Value + 
                    " have been saved to " + uniqueFileName, "Settings Saved", MessageBoxButtons.OK,
                    tsMessage.WarningLevel.BLUE);
                                
            }
        }
        /// <summary>
        /// Renames the connected device in the saved device list. DeviceAddresses and DeviceNames
        /// are parallel comma-separated lists. The entry whose address matches the connected device
        /// gets the new name, and the names list is rejoined up to the address count. For example,
        /// addresses "A,B", names "n1,n2", connected to B, name "x" gives "n1,x". The connection's
        /// device name is set even when no address matches.
        /// </summary>
        public static void setName(string name)
        {
            string[] addr = TSSettings.Instance.DeviceAddresses.Split(',');
            string[] names = TSSettings.Instance.DeviceNames.Split(',');
            for (int i = 0; i < addr.Length; i++)
            {
                if (addr[i] == HomeFrm.instance.connMgr.ConnectedDev.DeviceAddr)
                {
                    names[i] = name;
                    string newNameSetting = names[0];
                    for (int j = 1; j < addr.Length; j++)
                        newNameSetting = newNameSetting + "," + names[j];
                    TSSettings.Instance.DeviceNames = newNameSetting;
                }
            }
            HomeFrm.instance.connMgr.ConnectedDev.DeviceName = name;


        }
        #endregion

        #region TabControls
        /// <summary>
        /// Leaving for the info tab sets firstPTClick, so the next PT tab click restores the saved
        /// view mode. The datalog viewer button is hidden.
        /// </summary>
        private void tabInfo_Click(object sender, EventArgs e)
        {
            firstPTClick = true;
            btnDLViewer.Visible = false;

            tabSwitch(showTab.INFO_PANEL);
        }

        /// <summary>
        /// Returns true when the label was filled or the feature does not apply. Returns false on a
        /// failed query or when the link is not open; in the latter case the label keeps its old
        /// text.
        /// </summary>
        private bool UpdateNetworkStatus()
        {
            // For protocol values below 8272, or units with no network interface, the status is
            // "N/A" and counts as success.
            if (m_unitProps.Protocol.Value < 8272 || m_unitProps.NetInterface.Value == (int)UnitProperties.NetworkInterface.NetInterfaceNone)
            {
                iNetStatusLabel.Text = "N/A";
                return true;
            }

            if (HomeFrm.instance.connMgr.link != null && HomeFrm.instance.connMgr.link.State == BelmeLor.Connection.ComState.OPEN)
            {
                // DisconnectOnError is false, so a failed status query does not drop the link. The
                // reply is null if none arrives or it has another type.
                GetNetStatusCmd cmd = new GetNetStatusCmd() { DisconnectOnError = false };
                GetNetStatusRsp rsp = HomeFrm.instance.connMgr.link.sendBlocking(cmd) as GetNetStatusRsp;

                if (rsp == null)
                {
                    iNetStatusLabel.Text = "Error";
                    iGSMRSSI.Visible = false;
                    return false;
                }

                // The label is rebuilt from empty text. Registration codes outside 0 to 10 add no
                // text, but the line break is still added. Codes 8 and 10 show the same text.
                iNetStatusLabel.Text = "";

                switch (rsp.RegStatus)
                {
                    case 0:
                        iNetStatusLabel.Text += Strings.Common_Initializing;
                        break;

                    case 1:
                        iNetStatusLabel.Text += Strings.Common_Disabled;
                        break;

                    case 2:
                        iNetStatusLabel.Text += Strings.UnitConfig_RegStat_Registering;
                        break;

                    case 3:
                        iNetStatusLabel.Text += Strings.UnitConfig_RegStat_Opening_Socket;
                        break;

                    case 4:
                        iNetStatusLabel.Text += Strings.UnitConfig_RegStat_Closing_Socket;
                        break;

                    case 5:
                        iNetStatusLabel.Text += Strings.UnitConfig_RegStat_Disconnected;
                        break;

                    case 6:
                        iNetStatusLabel.Text += Strings.UnitConfig_RegStat_Registration_Failure;
                        break;

                    case 7:
                        iNetStatusLabel.Text += Strings.UnitConfig_RegStat_Connected;
                        break;

                    case 8:
                        iNetStatusLabel.Text += Strings.UnitConfig_RegStat_Registered_Legacy;
                        break;

                    case 9:
                        iNetStatusLabel.Text += Strings.UnitConfig_RegStat_Registration_Pending;
                        break;
                    case 10:
                        iNetStatusLabel.Text += Strings.UnitConfig_RegStat_Registered_Legacy;
                        break;
                }
                iNetStatusLabel.Text += "\r\n";

                // The server line is shown for any registration state above Disabled, that is from
                // Registering upward.
                if (rsp.RegStatus > 1)
                {
                    iNetStatusLabel.Text += "Server " + m_unitProps.RegHost.Value;
                    iNetStatusLabel.Text += "\r\n";
                }

                // Only mobile interfaces add a GSM line: a carrier state, the network name with an
                // attach suffix when a name is present, and the signal indicator. For any other
                // interface the indicator is hidden.
                if (m_unitProps.NetInterface.Value == NetworkConfiguration.NetworkInterfaceType.Mobile)
                {
                    switch (rsp.GSMStatus)
                    {
                        case 0:
                            iNetStatusLabel.Text += Strings.Common_Not_Available;
                            break;

                        case 1:
                            iNetStatusLabel.Text += Strings.UnitConfig_Registered_Home;
                            break;

                        case 2:
                            iNetStatusLabel.Text += Strings.Common_Searching;
                            break;

                        case 3:
                            iNetStatusLabel.Text += Strings.UnitConfig_Denied;
                            break;

                        case 4:
                            iNetStatusLabel.Text += Strings.Common_Initializing;
                            break;

                        case 5:
                            iNetStatusLabel.Text += Strings.UnitConfig_Registered_Roaming;
                            break;
                    }
                    if (!string.IsNullOrEmpty(rsp.GMSNetwork))
                    {
                        iNetStatusLabel.Text += " [" + rsp.GMSNetwork + "]";
                        switch (rsp.GSMAttach)
                        {
                            case 1:
                                iNetStatusLabel.Text += "->A";

                                break;

                            case 2:
                                iNetStatusLabel.Text += "->ARD";
                                break;
                            case 3:
                                iNetStatusLabel.Text += "->AHD";
                                break;

                            case 4:
                                iNetStatusLabel.Text += "->ADL";
                                break;
                        }
                    }
                    iNetStatusLabel.Text += "\r\n";
                    iGSMRSSI.Visible = true;
                    iGSMRSSI.SetAsGSM(rsp.GSMSignal);
                }
                else iGSMRSSI.Visible = false;


                // Any free-text network message from the unit is appended last, with no line break
                // after it.
                if (!string.IsNullOrEmpty(rsp.NetMsg))
                {
                    iNetStatusLabel.Text += rsp.NetMsg;
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Like the info tab, leaving for the tools tab arms firstPTClick and hides the viewer
        /// button.
        /// </summary>
        private void tabTools_Click(object sender, EventArgs e)
        {
            firstPTClick = true;
            btnDLViewer.Visible = false;

            tabSwitch(showTab.TOOLS_PANEL);
        }

        /// <summary>
        /// If the PT tab image was replaced, a click only restores the tab image and the wheel
        /// control. Otherwise the PT panel is shown and the real-time view mode is chosen.
        /// </summary>
        private void tabPTSwitch_Click(object sender, EventArgs e)
        {
            if (tabPT.imgReplaced)
            {
                tabPT.imgReplaced = false;
                tabPT.Invalidate();
                WHCtlRestore();
            }
            else
            {
                tabSwitch(showTab.PT_PANEL);
                // On the first click after another tab, the saved RTDViewingState is applied to
                // the wheel control and the tab's toggle. On later clicks, the tab's own toggle
                // state drives the control, and that state is saved again.
                if (firstPTClick)
                {
                    wheelControl1.RTDViewing = RTDViewingState;
                    tabPT.toggleState = (int)wheelControl1.RTDViewing;
                    RTDViewingState = wheelControl1.RTDViewing;
                }
                else
                {
                    wheelControl1.RTDViewing = (wheelControl.RTDViewingState)tabPT.toggleState;
                    RTDViewingState = wheelControl1.RTDViewing;
                }

                firstPTClick = false;
                wheelControl1.Invalidate();
            }
        }

        /// <summary>
        /// Shows the datalog tab with the start, end and time since last sync of the stored log for
        /// this unit.
        /// </summary>
        private void tabDLdl_Click(object sender, EventArgs e)
        {
            firstPTClick = true;
            try{
                // Unlike the save handler, the user is asked before "defaultPath" is stored.
                // Cancelling the browser returns without switching tabs.
                if (TSSettings.Instance.LogFolderPath == "")
                {
                    bool newLogFolder = tsMessage.Show(this, "The datalog download folder was not set.  A default folder has been set.  Would you like to change the location?", "Datalog download folder", MessageBoxButtons.YesNo,
                                    tsMessage.WarningLevel.BLUE) == DialogResult.Yes; 
                    TSSettings.Instance.LogFolderPath = "defaultPath";
                    if (newLogFolder)
                    {
                        FolderBrowserForm folderSel = new FolderBrowserForm(FolderBrowserForm.FolderType.DATALOG_DOWNLOAD, TSSettings.Instance.LogFolderPath);
                        Fullscreen.openingNewForm = true;
                        if (folderSel.ShowDialog(this) == DialogResult.Cancel)
                        {
                            return;
                        }
                        if (folderSel.DialogResult == DialogResult.OK)
                        {
                            TSSettings.Instance.LogFolderPath = folderSel.returnPath + "\\";
                        }
                    }
                }
                // The log manager is built only on first use, with the folder path that is current
                // then.
                if (dlMgr == null)
                {
                    dlMgr = new DataLogManager(TSSettings.Instance.LogFolderPath);
                }
                DataLogFile dlCurrent = dlMgr.GetMatch(m_unitProps);
                if (dlCurrent == null)
                {
                    // With no matching log, all three labels read "N\A".
                    lblDLEnd.Text = lblDLStart.Text = lblDLLastSync.Text = "N\\A";
                }
                else
                {
                    
                    lblDLEnd.Text = dlCurrent.iDataLog.LogInfo.endTime.ToLocalTime().ToShortTimeString() + "  " + dlCurrent.iDataLog.LogInfo.endTime.ToLocalTime().ToShortDateString();
                    lblDLStart.Text = dlCurrent.iDataLog.LogInfo.startTime.ToLocalTime().ToShortTimeString() + "  " + dlCurrent.iDataLog.LogInfo.startTime.ToLocalTime().ToShortDateString();
                    {
                        DateTime codeClockCurr;
                        
                        codeClockCurr = DateTime.Now;
                        codeClockNow = codeClockCurr.ToUniversalTime();

                        // The unit clock is estimated as its last RTC reading plus the time
                        // elapsed since that reading. Time since sync is that estimate minus the
                        // log's end time.
                        TimeSpan timeToCodeClock = codeClockNow - m_unitProps.RTCstamp.Value.ToUniversalTime();
                        timeSinceSync = (m_unitProps.RTC.Value.ToLocalTime() + timeToCodeClock) - dlCurrent.iDataLog.LogInfo.endTime.ToLocalTime();
                        // The log counts as current when it ended within one log interval of now.
                        // For example, with a 15 minute interval, a log ending 10 minutes ago
                        // shows "Current".
                        if (dlCurrent.iDataLog.LogInfo.endTime.ToLocalTime() > (DateTime.Now.ToLocalTime() - new TimeSpan(0, m_unitProps.LogInterval.Value, 0)))
                        {
                            lblDLLastSync.Text = "Current";
                        }
                        else
                        {
                            // Zero parts are left out and counts of 1 use the singular. For
                            // example, 1 day, 3 hours and 5 minutes gives "1 day, 3 hours, 5
                            // minutes", and 2 hours exactly gives "2 hours, ".
                            lblDLLastSync.Text = (timeSinceSync.Days == 0 ? "" : (timeSinceSync.Days == 1 ? "1 day, " : timeSinceSync.Days + " days, ")) +
                                (timeSinceSync.Hours == 0 ? "" : (timeSinceSync.Hours == 1 ? "1 hour, " : timeSinceSync.Hours + " hours, ")) +
                                (timeSinceSync.Minutes == 0 ? "" : (timeSinceSync.Minutes == 1 ? "1 minute" : timeSinceSync.Minutes + " minutes"));
                        } 
                    }
                }
            }
            catch (DirectoryNotFoundException)
            {
                // A missing log folder ends the click here, so the datalog tab is not shown.
                tsMessage.Show(this, "The folder \"" + 
                    TSSettings.Instance.LogFolderPath + "\" does not exist for download.  Reset the download location",
                    "Folder error", MessageBoxButtons.OK, tsMessage.WarningLevel.BLUE);
                // A missing folder releases the unit session.
                UnitProperties.SetSession(HomeFrm.instance.connMgr.link, TSProxy.SESSION_STATE.NONE, TSProxy.SESSION_REASON.NONE);
                return;
            }
            tabSwitch(showTab.DL_PANEL);
            // The viewer is enabled unless all three labels hold the same text, as they do when no
            // log matched and each reads "N\A".
            btnDLViewer.Enabled = ((lblDLStart.Text != lblDLEnd.Text || lblDLEnd.Text != lblDLLastSync.Text) ? true : false);
            btnDLViewer.Visible = true;
        }
        #endregion
    }
}
