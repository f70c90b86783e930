/*
 * Guards chosen screens behind one shared password that stays unlocked for five minutes after it
 * is entered. verifyIfProtected rebuilds the protectedScreens flag set from the '*'-separated
 * names in TSSettings, then lets the call through if passwords are off, the screen is unprotected,
 * or the unlock window is still open. Otherwise it prompts through screenSecurityPasswordCheck,
 * where a correct entry clears passwordTimedOut and starts the timer whose Tick sets it again. All
 * state is static, so one unlock covers every protected screen.
 */
using System;
using System.Windows.Forms;
using BelmeLor;
using ElroFen.Dialogs;

namespace ElroFen
{
    public static class ScreenSecurity
    {
        /// <summary>
        /// Each value is a separate bit, so several screens combine with OR into one
        /// protectedScreens value.
        /// </summary>
        [Flags]
        public enum Screens 
        {
            NONE =                      0,
            HOME_APPLICATION_SETTINGS =	             1,
            HOME_DATALOG_FOLDER =	             2,
            HOME_SETTINGS_FOLDER =		             4,
            HOME_DATALOG_BROWSER =		             8,
            HOME_BT_SEARCH =			            16,
            VEHICLE_SETTINGS_ALL =		            32,
            VEHICLE_SETTINGS_IMPORT =		            64,
            GENERAL_SETTINGS=			           128,
            WHEEL_PT_ALERTS=			           256,
            WHEEL_TEMPLATE=			           512,
            WHEEL_IDS =                               1024,
            NETWORK_SETTINGS =                        2048,
            ADVANCED_SETTINGS =                       4096,
            FIRMWARE_SETTINGS=                        8192
        };

        /// <summary>
        /// Starts true so the first protected access prompts for the password.
        /// </summary>
        private static bool passwordTimedOut = true;
        public static bool PasswordTimedOut
        {
            get { return passwordTimedOut; }
        }

        public static Screens protectedScreens;
        public static Timer tmrPasswordTimeout = new Timer();

        public static void loadProtectedScreenNames()
        {
            // Five minutes, 5 * 60 * 1000 = 300000 milliseconds.
            tmrPasswordTimeout.Interval = 300000;// 5 min 5*60*1000 Miliseconds
            tmrPasswordTimeout.Tick += new EventHandler(tmrPasswordTimeout_Tick);

            // With an empty setting names stays empty and protectedScreens ends as NONE.
            string[] names = { };
            if (TSSettings.Instance.ScreensProtected != "")
                names = TSSettings.Instance.ScreensProtected.Split('*');

            protectedScreens = Screens.NONE;
            // Names must equal the enum member names exactly, case included; unknown names add
            // nothing. For example "WHEEL_IDS*NETWORK_SETTINGS" gives 1024 | 2048 = 3072.
            for (int i = 0; i < names.Length; i++)
            {
                // These checks sit outside the else-if chain, which changes nothing since a name
                // matches at most one member.
                if (names[i] == Screens.HOME_BT_SEARCH.ToString())
                    protectedScreens |= Screens.HOME_BT_SEARCH;

                if (names[i] == Screens.HOME_APPLICATION_SETTINGS.ToString())
                    protectedScreens |= Screens.HOME_APPLICATION_SETTINGS;
                else if (names[i] == Screens.HOME_DATALOG_FOLDER.ToString())
                    protectedScreens |= Screens.HOME_DATALOG_FOLDER;
                else if (names[i] == Screens.HOME_SETTINGS_FOLDER.ToString())
                    protectedScreens |= Screens.HOME_SETTINGS_FOLDER;
                else if (names[i] == Screens.HOME_DATALOG_BROWSER.ToString())
                    protectedScreens |= Screens.HOME_DATALOG_BROWSER;
                else if (names[i] == Screens.VEHICLE_SETTINGS_ALL.ToString())
                    protectedScreens |= Screens.VEHICLE_SETTINGS_ALL;
                else if (names[i] == Screens.VEHICLE_SETTINGS_IMPORT.ToString())
                    protectedScreens |= Screens.VEHICLE_SETTINGS_IMPORT;
                else if (names[i] == Screens.GENERAL_SETTINGS.ToString())
                    protectedScreens |= Screens.GENERAL_SETTINGS;
                else if (names[i] == Screens.WHEEL_PT_ALERTS.ToString())
                    protectedScreens |= Screens.WHEEL_PT_ALERTS;
                else if (names[i] == Screens.WHEEL_IDS.ToString())
                    protectedScreens |= Screens.WHEEL_IDS;
                else if (names[i] == Screens.WHEEL_TEMPLATE.ToString())
                    protectedScreens |= Screens.WHEEL_TEMPLATE;
                else if (names[i] == Screens.NETWORK_SETTINGS.ToString())
                    protectedScreens |= Screens.NETWORK_SETTINGS;

                if (names[i] == Screens.ADVANCED_SETTINGS.ToString())
                    protectedScreens |= Screens.ADVANCED_SETTINGS;

                if (names[i] == Screens.FIRMWARE_SETTINGS.ToString())
                    protectedScreens |= Screens.FIRMWARE_SETTINGS;
            }
        }

        static void tmrPasswordTimeout_Tick(object sender, EventArgs e)
        {
            // Stopping the timer makes each unlock expire once, after a single interval.
            passwordTimedOut = true;
            tmrPasswordTimeout.Enabled = false;
        }

        /// <summary>
        /// Rereads the setting on every call so edits to the protected list apply at the next
        /// check. Returns false only when the password prompt fails.
        /// </summary>
        public static bool verifyIfProtected(TSForm owner, Screens screen)
        {
            loadProtectedScreenNames();

            if (!TSSettings.Instance.screenPassEnabled)     // password is not enabled
                return true;

            if (!isProtected(screen))                       // screen is not protected 
                return true;

            if (!passwordTimedOut)                          // password has not yet timed out, allow user to proceed
                return true;

            if (screenSecurityPasswordCheck(owner))          // prompt for password and check
                return true;

            return false;

        }

        public static bool isProtected(Screens screen)
        {
            // True only when every bit of screen is set, so a combined value needs all its screens
            // protected, and NONE always counts as protected.
            if ((protectedScreens & screen) == screen)
                return true;
            
            return false;
        }

        public static bool screenSecurityPasswordCheck(TSForm owner)
        {
            TextInputDialog dlgPassword = new TextInputDialog("Locked Screen", (int)DialogResult.Yes, Restriction_mode.PASSWORD_DONT_SHOW_DISABLE_CHK, false, 0, 999999,
                TSSettings.Instance.ScreenPassword);

            // Both the Yes result and an exact match with the stored password are needed; on
            // success the unlock window opens.
            if (dlgPassword.ShowDialog(owner) == DialogResult.Yes && dlgPassword.returnText == TSSettings.Instance.ScreenPassword)
            {
                passwordTimedOut = false;
                tmrPasswordTimeout.Enabled = true;
                return true;
            }

            return false;
        }
    }
}
