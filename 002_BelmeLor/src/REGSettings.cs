/*
 * Settings store that keeps string values in the registry under HKLM and picks one of two keys by
 * the value name. Every read and write reopens the key, so nothing is cached and update has
 * nothing to do.
 */
using System;
using Microsoft.Win32;
using System.Security.Cryptography;

namespace BelmeLor
{
    public class REGSettings : AppSettings
    {
        public static string getTS2RegKey(string keyName)
        {
            RegistryKey rk = null;
            // LicenseKey and saveBT live under HKLM\Software\BelmeLor. All other names go under
            // the vendor key directly below HKLM, in its "BelmeLor CF 2.0" subkey. Missing
            // subkeys are created first so the writable opens that follow find them.
            if (keyName == "LicenseKey" || keyName == "saveBT")
            {
                // Opened writable because a missing subkey may need to be created beneath it.
                rk = Registry.LocalMachine.OpenSubKey("Software", true);

                if (rk.OpenSubKey("BelmeLor") == null)
                { rk.CreateSubKey("BelmeLor"); }
                rk = rk.OpenSubKey("BelmeLor", true);
            }
            else
            {
                if (Registry.LocalMachine.OpenSubKey("Lanlerex Supply Ltd.") == null)
                { Registry.LocalMachine.CreateSubKey("Lanlerex Supply Ltd."); }
                rk = Registry.LocalMachine.OpenSubKey("Lanlerex Supply Ltd.", true);

                if (rk.OpenSubKey("BelmeLor CF 2.0") == null)
                { rk.CreateSubKey("BelmeLor CF 2.0"); }
                rk = rk.OpenSubKey("BelmeLor CF 2.0", true);
            }
            // A missing value gives null, and a non-string value fails the cast. Both end as an
            // empty string, so callers cannot tell a missing value from an empty one.
            try
            {
                string returnValue = (string)rk.GetValue(keyName);
                rk.Close();
                if (returnValue == null) return "";
                return returnValue;
            }
            catch (System.Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Uses the same routing as getTS2RegKey, so a name written here is read back from the same
        /// key. Unlike the read, failures from opening or writing are not caught here.
        /// </summary>
        public static void setTS2RegKey(string keyName, string keyValue)
        {
            RegistryKey rk = null;
            if (keyName == "LicenseKey" || keyName == "saveBT")
            {
                rk = Registry.LocalMachine.OpenSubKey("Software", true);
                if (rk.OpenSubKey("BelmeLor") == null)
                { rk.CreateSubKey("BelmeLor"); }
                rk = rk.OpenSubKey("BelmeLor", true);
            }
            else
            {
                if (Registry.LocalMachine.OpenSubKey("Lanlerex Supply Ltd.") == null)
                { Registry.LocalMachine.CreateSubKey("Lanlerex Supply Ltd."); }
                rk = Registry.LocalMachine.OpenSubKey("Lanlerex Supply Ltd.", true);
                if (rk.OpenSubKey("BelmeLor CF 2.0") == null)
                { rk.CreateSubKey("BelmeLor CF 2.0"); }
                rk = rk.OpenSubKey("BelmeLor CF 2.0", true);
            }
            // SetValue with a string stores a string value, so the cast in getTS2RegKey succeeds
            // for it.
            rk.SetValue(keyName, keyValue);
            rk.Close();
        }


        public override string getValue(string aKey)
        {
            return getTS2RegKey(aKey);
        }

        public override void setValue(string aKey, string aValue)
        {
            setTS2RegKey(aKey, aValue);
        }

        /// <summary>
        /// Nothing to flush, because setValue has already written to the registry.
        /// </summary>
        public override void update()
        {
        }
    }
}
