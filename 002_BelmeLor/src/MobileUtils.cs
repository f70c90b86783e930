/*
 * Windows CE device helpers for the forms layer. holdScreenRotation forces screen orientation: it
 * stores the target form and tilt in static fields and starts a thread whose only job is to
 * marshal fixScreenThread back onto that form's UI thread. Other members derive hex strings from
 * Bluetooth address bytes, probe registry keys under HKEY_LOCAL_MACHINE, and read the platform
 * name and device identifiers through coredll P/Invoke calls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using BelmeLor.OpenNETCF;
using Microsoft.WindowsCE.Forms;
using System.Threading;
using System.Drawing;
using System.Xml.Serialization;

namespace BelmeLor
{
    public static class MobileUtils
    {
        private const int SPI_GETPLATFORMTYPE = 0x0101;
        private const int SPI_GETOEMINFO = 0x0102;
        private const int SPI_GETPROJECTNAME = 0x0103;
        private const int SPI_GETPLATFORMNAME = 0x0104;
        private const int SPI_GETBOOTMENAME = 0x0105;
        private const int SPI_GETPLATFORMMANUFACTURER = 0x0106;
        private const int SPI_GETUUID = 0x0107;
        private const int SPI_GETGUIDPATTERN = 0x0108;

        public delegate void FixScreenRotateHdlr();
        private static Form rotateFrm;
        public static MobileUtils.FixScreenRotateHdlr m_FixScreenRotateHdlr = new FixScreenRotateHdlr(fixScreenThread);

        public enum ScreenTilt { LANDSCAPE, PORTRAIT };
        public static ScreenTilt desiredTilt;

        [DllImport("coredll.dll")]
        private static extern bool KernelIoControl(int IoControlCode, IntPtr InputBuffer,
        int InputBufferSize, byte[] OutputBuffer, int OutputBufferSize,
        ref int BytesReturned);

        [DllImport("coredll.dll", EntryPoint = "SystemParametersInfo", SetLastError = true)]

        private static extern int SystemParametersInfoString(
        int uiAction,
        int uiParam,
        StringBuilder pvParam,
        int fWinIni);

        /// <summary>
        /// Scaling factor for layouts: 1 on screens up to 479 pixels high, such as 320, and 2 on
        /// taller ones, such as 640.
        /// </summary>
        public static int factor
        {
            get
            {
                if (Screen.PrimaryScreen.Bounds.Height <= 479)
                {
                    return 1;
                }
                return 2;
            }
        }

        /// <summary>
        /// Rotates only visible top-level forms whose class derives from TSForm, and only when the
        /// current orientation differs from the wanted one: Angle0 for portrait, Angle90 for
        /// landscape. Layout stays suspended until fixScreenThread resumes it. desiredTilt is
        /// stored even when nothing rotates.
        /// </summary>
        public static void holdScreenRotation(Form ifrm, ScreenTilt iDesireTilt)
        {
            desiredTilt = iDesireTilt;
            if (ifrm.Visible && ifrm.GetType().IsSubclassOf(typeof(TSForm)) && ((TSForm)ifrm).TopLevelForm)
            {
                if ((iDesireTilt == ScreenTilt.PORTRAIT && SystemSettings.ScreenOrientation != Microsoft.WindowsCE.Forms.ScreenOrientation.Angle0) || (iDesireTilt == ScreenTilt.LANDSCAPE && SystemSettings.ScreenOrientation != Microsoft.WindowsCE.Forms.ScreenOrientation.Angle90))
                {
                    rotateFrm = ifrm;
                    rotateFrm.SuspendLayout();
                    Thread thrdRdr;
                    // The worker thread only calls Invoke, so the rotation itself runs on the
                    // form's UI thread. rotateFrm and desiredTilt are static, so a second call
                    // before the thread runs changes both.
                    thrdRdr = new Thread(new ThreadStart(fixScreenRotate));
                    thrdRdr.Start();
                }
            }
        }

        public static void fixScreenRotate()
        {
            rotateFrm.Invoke(m_FixScreenRotateHdlr);
        }

        /// <summary>
        /// Runs on the UI thread through Invoke, so the 40 ms sleep briefly blocks that thread
        /// before the orientation changes.
        /// </summary>
        public static void fixScreenThread()
        {
            Thread.Sleep(40);
            try
            {
                if (desiredTilt == ScreenTilt.PORTRAIT)
                    SystemSettings.ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation.Angle0;
                else
                    SystemSettings.ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation.Angle90;
                rotateFrm.ResumeLayout();
            }
            catch (Exception ex)
            {
                // ResumeLayout is still called after a failed rotation to balance the earlier
                // SuspendLayout; a failure there is ignored too.
                try
                {
                    rotateFrm.ResumeLayout();
                }
                catch (Exception ex2)
                {
                }
            }
        }

        public static bool enforceSecurity
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Adds bytes 0, 2 and 4, and bytes 1, 3 and 5, writes each sum as three hex digits, which
        /// suffice since a sum is at most 765, and reorders the six digits. Six bytes of 0x10 give
        /// "030030", returned as "000330". The array needs at least six bytes.
        /// </summary>
        public static String getUnSecuredBTAddress(byte[] bArr)
        {
            string szTemp;
            szTemp = (bArr[0] + bArr[2] + bArr[4]).ToString("X3");
            szTemp += (bArr[1] + bArr[3] + bArr[5]).ToString("X3");
            return "" + szTemp[2] + szTemp[0] + szTemp[5] + szTemp[4] + szTemp[1] + szTemp[3];
        }

        /// <summary>
        /// Parses the first six characters as three hex bytes, sorts them into descending order,
        /// XORs each position with a fixed constant, and returns them as six hex digits. Shorter or
        /// non-hex input throws.
        /// </summary>
        public static String getSecuredBTAddress(string strArr)
        {
            Byte temp;
            Byte[] bArr = new Byte[] { Byte.Parse(strArr.Substring(0, 2), System.Globalization.NumberStyles.HexNumber), Byte.Parse(strArr.Substring(2, 2), System.Globalization.NumberStyles.HexNumber), Byte.Parse(strArr.Substring(4, 2), System.Globalization.NumberStyles.HexNumber) };
            // Each byte is compared with every later one and swapped when smaller, leaving the
            // largest first.
            for (int i = 0; i < 3; i++)
            {
                for (int j = i + 1; j < 3; j++)
                {
                    if (bArr[j] > bArr[i])
                    {
                        temp = bArr[i];
                        bArr[i] = bArr[j];
                        bArr[j] = temp;
                    }
                }
            }
            bArr[0] ^= 0xC4;
            bArr[1] ^= 0xCD;
            bArr[2] ^= 0x35;
            return bArr[0].ToString("X2") + bArr[1].ToString("X2") + bArr[2].ToString("X2");
        }

        /// <summary>
        /// Returns true only when Security, CHome, DefaultSettings and CWelcomeCenter exist as
        /// nested keys under HKEY_LOCAL_MACHINE.
        /// </summary>
        public static bool isMenuSwappedIn()
        {
            RegistryKey RegistryKey = Registry.LocalMachine.OpenSubKey("Security");
            RegistryKey = RegistryKey.OpenSubKey("CHome");
            if (RegistryKey != null)
            {
                RegistryKey = RegistryKey.OpenSubKey("DefaultSettings");
                if (RegistryKey != null)
                {
                    RegistryKey = RegistryKey.OpenSubKey("CWelcomeCenter");
                    if (RegistryKey != null)
                        return true;
                }
            }
            return false;
        }

        public static void swapInMenu()
        {
            RegistryKey RegistryKey = Registry.LocalMachine.OpenSubKey("Security");
            RegistryKey = RegistryKey.OpenSubKey("CHome");
            if (RegistryKey != null)
            {
                RegistryKey = RegistryKey.OpenSubKey("DefaultSettings");
                if (RegistryKey != null)
                {
                    RegistryKey = RegistryKey.OpenSubKey("CWelcomeCenter");
                    if (RegistryKey != null)
                        RegistryKey = RegistryKey.OpenSubKey("CBelmeLor");
                }
            }
        }

        public static bool copyRegistryBranch(RegistryKey parent, String child, String cloneChild)
        {
            return false;
        }

        private const int FILE_DEVICE_HAL = 0x00000101;
        private const int FILE_ANY_ACCESS = 0;
        private const int METHOD_BUFFERED = 0;
        /// <summary>
        /// Follows the Windows CTL_CODE layout: device type in bits 16 and up, access in bits
        /// 14–15, function 21 in bits 2–13, and transfer method in bits 0–1.
        /// </summary>
        private static int IOCTL_HAL_GET_DEVICEID =
           (FILE_DEVICE_HAL << 16) | (FILE_ANY_ACCESS << 14) | (21 << 2) | (METHOD_BUFFERED);



        /// <summary>
        /// Joins the OEM info and platform name strings with " - ". When both come back empty, the
        /// joined text is just the separator, so the unknown marker is returned instead, as it is
        /// on any exception.
        /// </summary>
        public static string GetPlatformName()
        {
            try
            {
                string platform = "";
                StringBuilder tmp = new StringBuilder(256);

                // Each query gets a fresh 256-character buffer, whose capacity is passed as its
                // size.
                SystemParametersInfoString(SPI_GETOEMINFO, tmp.Capacity, tmp, 0);
                platform += tmp.ToString() + " - ";

                tmp = new StringBuilder(256);
                SystemParametersInfoString(SPI_GETPLATFORMNAME, tmp.Capacity, tmp, 0);
                platform += tmp.ToString();

                if (platform != " - ")
                    return platform;
                else
                    return "<Unknown platform>";
            }

            catch (Exception ex)
            {
                return "<Unknown platform>";
            }


        }

        [DllImport("coredll.dll")]
        private static extern int GetDeviceUniqueID([In, Out] byte[] appdata, int cbApplictionData,
        int dwDeviceIDVersion, [In, Out] byte[] deviceIDOuput, out uint pcbDeviceIDOutput);

        /// <summary>
        /// Asks the system for a device identifier derived from the application data below, using
        /// version 1 of the call, and returns all 20 output bytes as 40 uppercase hex characters.
        /// </summary>
        public static string GetDeviceID()
        {
            string Device = "BelmeLor";
            // The application data is the low byte of each character of "BelmeLor", 8 bytes in
            // all.
            byte[] bDevice = new byte[Device.Length];
            for (int i = 0; i < Device.Length; i++)
            {
                bDevice[i] = (byte)Device[i];
            }

            int iApplicationDataSize = bDevice.Length;
            byte[] OutputBuffer = new byte[20];
            uint iBytesReturned = 20;
            GetDeviceUniqueID(bDevice, iApplicationDataSize, 1, OutputBuffer, out
            iBytesReturned);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 20; i++)
                sb.Append(string.Format("{0:X2}", OutputBuffer[i]));

            return sb.ToString();
        }

        /// <summary>
        /// Fetches the device ID structure through a HAL I/O control, enlarging the buffer until it
        /// fits. It returns the preset ID part as hex digits followed by a dash, or null on any
        /// other error.
        /// </summary>
        public static string GetDevicePresetID()
        {
            byte[] buffer = new byte[256];
            int bytesReturned;
            bool result = false;
            int sizeOfBuffer = buffer.Length;

            // Sets the buffer size in the first 4 bytes of the buffer
            BitConverter.GetBytes(sizeOfBuffer).CopyTo(buffer, 0);

            bytesReturned = 0;

            // The first time this is called, it will fail but give you the required buffer size
            // Keep calling it until the buffer big enough
            while (result == false)
            {
                if (KernelIoControl(IOCTL_HAL_GET_DEVICEID, IntPtr.Zero, 0,
                    buffer, sizeOfBuffer, ref bytesReturned) == true)
                {
                    result = true;
                }
                else
                {
                    int error = Marshal.GetLastWin32Error();
                    switch (error)
                    {
                        case 50:
                            // ERROR
                            return null;
                        case 122:
                            // Need bigger buffer
                            sizeOfBuffer = BitConverter.ToInt32(buffer, 0);
                            buffer = new byte[sizeOfBuffer];
                            BitConverter.GetBytes(sizeOfBuffer).CopyTo(buffer, 0);
                            break;
                        default:
                            // ERROR
                            return null;
                    }
                }
            }

            // Example of converting the Preset ID to a string
            int Offset = BitConverter.ToInt32(buffer, 4);
            // Bytes 4–7 give the preset ID's offset within the buffer and bytes 8–11 its length.
            // With offset 40 and length 16, the result is 32 hex digits plus a dash.
            int Size = BitConverter.ToInt32(buffer, 8);
            int BusType = BitConverter.ToInt32(buffer, 12);
            int DevId = BitConverter.ToInt32(buffer, 16);
            StringBuilder st = new StringBuilder();
            for (int i = Offset; i < Offset + Size; i++)
                st.Append(String.Format("{0:X2}", buffer[i]));
            st.Append("-");
            return st.ToString();

        }
    }
}
