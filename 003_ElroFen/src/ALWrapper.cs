/*
 * Wraps a native Bluetooth stack library through P/Invoke and drives it: it finds serial port
 * numbers in the registry, brings the stack up over a BCSP transport, makes the local radio
 * connectable and discoverable, runs device inquiries, and opens and closes SPP links. ALStackInit
 * has to run first, since it stores outgoingCOMPort, which spp_connect later turns into the local
 * port name. searchDevices and setSearch share the cancel and isSearching flags, which lets
 * another thread stop an inquiry that is already running. ALStackDeInit and restart4PwrCycle undo
 * the start-up, and wasOnOnStart decides whether the stack is fully deinitialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;

namespace ElroFen
{
    public class ALWrapper
    {
        #region BT Initialization

        [DllImport("albtcore.dll")]
        public static extern bool BT_IsInitialized();

        /// <summary>
        /// Picks the transport used between host and radio; ALStackInit passes TL_BCSP before it
        /// sets the port parameters.
        /// </summary>
        [DllImport("albtcore.dll")]
        public static extern bool BT_SetTransportLayer(
        uint TL
        );
        [DllImport("albtcore.dll")]
        public static extern bool BT_Open();

        [DllImport("albtcore.dll")]
        public static extern bool BT_Close();

        [DllImport("albtcore.dll")]
        public static extern bool BT_DeInit();

        [DllImport("albtcore.dll")]
        public static extern bool BT_Init();

        [DllImport("albtcore.dll")]
        public static extern uint BT_GetErrorCode();

        /// <summary>
        /// The port name is passed as raw bytes, and ALStackInit builds it as a null-terminated
        /// "COMn:" string.
        /// </summary>
        [DllImport("albtcore.dll")]
        public static extern bool BT_SetUARTDefaultPortParams(byte[] portname, uint baud);

        [DllImport("albtcore.dll")]
        public static extern bool BT_SetBCSPDefaultPortParams(byte[] portname, uint baud);

        /// <summary>
        /// Size in bytes of one device record in the inquiry buffer; searchDevices reads record n
        /// at offset n * BT_DEVICE_LEN.
        /// </summary>
        const int BT_DEVICE_LEN = 16;

        /// Possible Transport Layers
        const uint TL_H4 = 4;
        const uint TL_BCSP = 5;

        /// Error Codes
        const uint BT_TRANSPORT_ALREADY_INITIALIZED = 33619969;

        /// GAP, These are the GAP General Inquiry

        const uint BT_GIAC = 0x9E8B33;	/* Genreal/Unlimited Inquiry */

        ////BT_MajorDeviceClasses
        const uint BT_MAJOR_MISC = 0x00;
        const uint BT_MAJOR_COMPUTER = 0x01;
        const uint BT_MAJOR_PHONE = 0x02;
        const uint BT_MAJOR_LAP = 0x03;
        const uint BT_MAJOR_AUDIO = 0x04;
        const uint BT_MAJOR_PERIPHERAL = 0x05;

        /// BT_MinorDeviceClasses
        const uint BT_MINOR_UNCLASSIFIED = 0x00;
        /// BT_MinorDeviceClassPhone
        const uint BT_MINOR_CELLULAR = 0x01;
        const uint BT_MINOR_CORDLESS = 0x02;
        const uint BT_MINOR_SMARTPHONE = 0x03;
        const uint BT_MINOR_WIREDMODEM = 0x04;
        const uint BT_MINOR_PALM = 0x05;

        /// BT_MinorDeviceClassLAP
        //Bits 5-7 are set to indicate the load factor with the
        //following values defined for use:
        const uint BT_MINOR_FULLY_AVAILABLE = 0x00;
        /// <summary>
        /// Each load value 0..7 is shifted left by 3, so BT_MINOR_50 is 3 &lt;&lt; 3 = 24.
        /// </summary>
        const uint BT_MINOR_17 = (0x01 << 3);
        const uint BT_MINOR_33 = (0x02 << 3);
        const uint BT_MINOR_50 = (0x03 << 3);
        const uint BT_MINOR_67 = (0x04 << 3);
        const uint BT_MINOR_83 = (0x05 << 3);
        const uint BT_MINOR_99 = (0x06 << 3);
        const uint BT_MINOR_NO_SERVICE = (0x07 << 3);

        /// BT_MinorDeviceClassAudio
        const uint BT_MINOR_HS_PROFILE = 0x01;	/* The profile, this device supports, is HS */

        /// Protocol Descriptors: OPP, ICMP, BNEP, PPP, RFCOMM, HID, UDP, TCP
        const int RFCOMM = 0x0004;

        /// RFCOMM ProfileDescription: SPP, DUNP
        const int SPP = 0x0006;

        /// Common Baudrates
        const uint HCI_BAUDRATE = 115200;

        /// Hierarchy: HkeyClassesRoot, HkeyCurrentUser
        const uint HKEY_CLASSES_ROOT = 0x80000000;	//	ms-help://MS.WCE.500/wcecomm/htm/_wcesdk_hkey_classes_root.htm, Contains Links to Associated Programs
        /// <summary>
        /// Predefined root key handle values, as used by the Win32 registry API.
        /// </summary>
        const uint HKEY_CURRENT_USER = 0x80000001;	//	ms-help://MS.WCE.500/wcecomm/htm/_wcesdk_hkey_current_user.htm, Contains User Data
        const uint HKEY_LOCAL_MACHINE = 0x80000002;	//	ms-help://MS.WCE.500/wcecomm/htm/_wcesdk_hkey_local_machine.htm, System Registry Keys
        const uint HKEY_USERS = 0x80000003;	//	ms-help://MS.WCE.500/wcecomm/htm/_wcesdk_hkey_users.htm, Registry Information of Current User/Profile
        const uint HKEY_CURRENT_CONFIG = 0x80000005;	//	ms-help://MS.WCE.500/wcecomm/htm/_wcesdk_hkey_current_config.htm, Current Configuration

        #endregion

        #region GAP, LIAC GIAC
        [DllImport("albtcore.dll")]
        public static extern bool GAP_SetConnectableMode(bool connectableMode);

        /// <summary>
        /// ALStackInit passes a null access code list with a count of 0.
        /// </summary>
        [DllImport("albtcore.dll")]
        public static extern bool GAP_SetDiscoverableMode(bool discoverableMode, uint[] iacLap, int count);

        /// <summary>
        /// devices must hold size records of BT_DEVICE_LEN bytes each, and retCount receives how
        /// many records were filled.
        /// </summary>
        [DllImport("albtcore.dll", SetLastError = true)]
        public static unsafe extern bool GAP_InquireAndRetrieveDevices(
        uint accessCode, byte duration, byte* devices, byte size, byte* retCount);

        [DllImport("albtcore.dll")]
        public static unsafe extern bool GAP_GetRemoteDeviceName(byte* btDevice, byte* name);
      
        /// <summary>
        /// The returned int is the connection handle that spp_disconnect later hands to SPP_Close.
        /// </summary>
        [DllImport("albtcore.dll")]
        public static unsafe extern int SPP_Connect(
        byte* btDevice, byte* service, ushort* frameSize, byte* secAttrib, byte* portName);

        /// Service Search Procedures
        [DllImport("albtcore.dll")]
        public static unsafe extern bool SDAP_SearchRemoteServices(
        byte* btDevice, byte* uuids, ushort uuidCount, byte* services, ushort size, byte* retSize);

        #endregion

        #region SPP

        [DllImport("albtcore.dll")]
        public static extern bool SPP_Close(
        int handle);

        [DllImport("albtcore.dll")]
        public static extern bool GAP_CancelInquiry();

        #endregion

        /// <summary>
        /// True when the stack was already initialized before ALStackInit ran; in that case
        /// ALStackDeInit only closes the stack unless a forced deinit is requested.
        /// </summary>
        private bool wasOnOnStart;

        public bool WasOnOnStart
        {
            get { return wasOnOnStart; }
            set { wasOnOnStart = value; }
        }

        /// <summary>
        /// Taken from the registry "Order" value during ALStackInit; if no driver key is found, the
        /// -1 result casts to 255.
        /// </summary>
        public byte outgoingCOMPort;
        /// <summary>
        /// Raised once for each inquiry that the stack reports as failed; it is never reset here.
        /// </summary>
        public int failedSearches;

        /// <summary>
        /// Set by setSearch(false) and checked before, after and during each searchDevices pass.
        /// </summary>
        private bool cancel;

        public delegate void setSearchingDele(bool On);
        private setSearchingDele SetSearching;

        /// <summary>
        /// True only while GAP_InquireAndRetrieveDevices is running, so setSearch only cancels an
        /// inquiry that is actually in progress.
        /// </summary>
        private bool isSearching;

        private bool bCardStatus;


        /// <summary>
        /// setSearch(true) only clears the cancel flag. setSearch(false) sets it and, if an inquiry
        /// is running, asks the stack to cancel it, then waits 100 ms so the blocked inquiry call
        /// has time to return.
        /// </summary>
        public void setSearch(bool on)
        {
            cancel = !on;
            if (on == false)
            {
                if (isSearching == true)
                {
                    GAP_CancelInquiry();
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// One shared buffer for remote names; searchDevices clears it before each name request and
        /// reads it up to the first zero byte.
        /// </summary>
        public byte[] Device_Name = new byte[249];

        public ALWrapper()
        {
            SetSearching = setSearch;
        }

        /// <summary>
        /// Returns false when no matching incoming port is found in the registry, when the
        /// transport cannot be set up, when the stack cannot be opened or initialized, when
        /// connectable or discoverable mode fails, or on any exception inside the try block.
        /// </summary>
        public bool ALStackInit()
        {
            uint ret = 0;
            bool flag = false;
            string inCom = readReg4InCOM();
            byte[] port = null;

            // An empty result means no active driver key matched, so the stack is not started.
            if (inCom != "")
            {
                if (inCom.Length == 1)
                {
                    // Builds "COMn:" plus a terminating zero; for example "5" gives the bytes C,
                    // O, M, '5', ':', 0.
                    port = new byte[] { (byte)'C', (byte)'O', (byte)'M', 0x00, 0x3A, 0x00 };
                    port[3] = (byte)inCom.ToCharArray()[0];
                }
                else
                {
                    // Two-digit ports get one more byte, so "12" gives C, O, M, '1', '2', ':', 0.
                    port = new byte[] { (byte)'C', (byte)'O', (byte)'M', 0x00, 0x00, 0x3A, 0x00 };
                    port[3] = (byte)inCom.ToCharArray()[0];
                    port[4] = (byte)inCom.ToCharArray()[1];
                }
            }
            else
            {
                return false;
            }
            //Normal functions begin here
            try
            {
                outgoingCOMPort = (byte)readReg4OutCOM(1); //Loads Out-COM-Port for sending-data-function         

                flag = BT_SetTransportLayer(TL_BCSP);

                // The error code is read even when this call fails, because an already-initialized
                // transport is also accepted below.
                flag = BT_SetBCSPDefaultPortParams(port, HCI_BAUDRATE);
                ret = BT_GetErrorCode();

                if ((flag == true) || (ret == BT_TRANSPORT_ALREADY_INITIALIZED)) //Stack was initialized = 0x02010001
                {
                    // An already running stack is only opened. Otherwise it is initialized and
                    // wasOnOnStart stays false, so that a later ALStackDeInit also deinitializes
                    // it.
                    if (BT_IsInitialized()) // if no error = 0x00000000
                    {
                        flag = BT_Open(); // Stack turns - On, SYSTEM is now ready for operation
                        ret = BT_GetErrorCode();
                        wasOnOnStart = true;
                    }
                    else
                    {
                        flag = BT_Init();
                        ret = BT_GetErrorCode();
                        wasOnOnStart = false;
                    }
                }
                else
                {
                    flag = false;
                }

                // Connectable mode is tried first and discoverable mode only if that worked; a
                // failure in either step makes the method return false.
                if (flag == true)
                {
                    if (GAP_SetConnectableMode(true) == true) //BT is now visible
                    {
                        if (GAP_SetDiscoverableMode(true, null, 0) == true)
                        {
                            flag = true;
                        }
                        else
                        {
                            flag = false;
                        }
                    }
                    else
                    {
                        flag = false;
                    }
                }

                return flag;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// BT_Close always runs. The result is from BT_DeInit when that also runs, and otherwise
        /// from BT_Close.
        /// </summary>
        public bool ALStackDeInit(bool forceDeInit)
        {
            bool flag = BT_Close();
            if ((wasOnOnStart == false) || (forceDeInit))
                flag = BT_DeInit();
            return flag;
        }

        /// <summary>
        /// Looks for the AveBT1 driver key first and falls back once to AveBT2; if neither key
        /// exists it returns -1.
        /// </summary>
        private int readReg4OutCOM(int aveBT_NUM)
        {//1-->AvBt1, 2-->AveBT2
            RegistryKey BaseKey = null;

            // OpenSubKey returns null for a missing key, so a missing Drivers or BuiltIn key
            // throws here; ALStackInit catches this and returns false.
            BaseKey = Registry.LocalMachine.OpenSubKey("Drivers", false).OpenSubKey("BuiltIn", false).OpenSubKey("AveBT" + aveBT_NUM.ToString(), false);

            if (BaseKey == null)
            {
                if (aveBT_NUM == 1)
                {
                    return readReg4OutCOM(2);
                }
                else
                {
                    return -1; //-1 no stack installed
                }
            }
            return (int)BaseKey.GetValue("Order");                                  //Gets Order Value
        }

        /// <summary>
        /// Scans every active driver entry for one whose "Key" value contains a fixed substring,
        /// ignoring case, and takes the port digits from that entry's "Name" value.
        /// </summary>
        private string readReg4InCOM()
        {
            RegistryKey BaseKey, SubKey;
            BaseKey = Registry.LocalMachine.OpenSubKey("Drivers", false).OpenSubKey("Active", false);
            string[] subkeys = BaseKey.GetSubKeyNames();
            string port = "";
            for (int i = 0; i < subkeys.Length; i++)
            {
                SubKey = BaseKey.OpenSubKey(subkeys[i]);
                string key = (string)SubKey.GetValue("Key");

                if ((key != null) && (key.ToLower().IndexOf("brain_boxes") > -1))
                {
                    port = (string)SubKey.GetValue("Name");
                    // Takes the digits after "COM": with "COM5:" the colon is at index 4, which
                    // gives "5"; with "COM12:" the colon is elsewhere, which gives "12".
                    port = port.Substring(3, (port.IndexOf(':') == 4) ? 1 : 2);
                    break;
                }
            }

            if (port.Length < 3)
            {
                return port;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds an RFCOMM/SPP service record with a fixed null-terminated service name, then
        /// connects the given device on the local port named by outgoingCOMPort.
        /// </summary>
        public unsafe int spp_connect(BT_DEVICE bt2Connect)
        {
            BT_SERVICE sppService = new BT_SERVICE();
            sppService.protocolDescriptor = RFCOMM;	//  UUID_RFCOMM
            sppService.profileDescriptor = SPP;	//  UUID_SPP

            sppService.identifier = 0x0100;
            sppService.serviceName = new byte[] { (byte)'B', (byte)'l', (byte)'u', (byte)'e'
                            , (byte)'w', (byte)'a', (byte)'v', (byte)'e', (byte)'\0' };

            ushort frameSize = 1500;

            byte[] portName = new byte[] { (byte)'C', (byte)'O', (byte)'M', 0x00, 0x3A, 0x00 };
            // Only the first character of the port number in decimal is used, so a port of 7 gives
            // "COM7:".
            portName[3] = (byte)(outgoingCOMPort.ToString())[0];

            byte[] device = bt2Connect.ToArray();
            byte[] service = sppService.ToArray();

            // Waits 200 ms before connecting.
            Thread.Sleep(200);

            // The arrays are pinned so the native call gets stable pointers. frameSize is passed
            // by address, and its value after the call is not read.
            fixed (byte* devptr = device)
            fixed (byte* serptr = service)
            fixed (byte* port = portName)
            {
                int handle = SPP_Connect(devptr, serptr, &frameSize, null, port);
                // The error code is read but not kept; callers only get the handle.
                BT_GetErrorCode();
                return handle;
            }
        }

        public bool spp_disconnect(int handle)
        {
            return SPP_Close(handle);

        }

        /// <summary>
        /// One general inquiry of the given duration, kept in the three index-aligned arrays. A
        /// device already held keeps its slot and its missed count goes back to 0. A new one takes
        /// the first free slot, with its name if the stack can read it (else null). The last slot
        /// stays free for BTConnMgr.BT_Connect. Every held device that did not answer has its missed
        /// count raised by one. A failed inquiry changes nothing and counts in failedSearches.
        /// setSearch(false) ends the pass where it is.
        /// </summary>
        public unsafe void searchDevices(byte duration, ref BT_DEVICE[] devices, ref string[] names, ref int[] timesSinceLastDetected)
        {
            // The stack is given room for as many records as there are slots, BT_DEVICE_LEN bytes
            // each.
            byte[] found = new byte[devices.Length * BT_DEVICE_LEN];
            byte count = 0;
            bool ok;

            // A cancel set before the pass starts skips the inquiry altogether.
            if (cancel)
                return;

            // isSearching is cleared right after the inquiry returns, so setSearch(false) only
            // calls GAP_CancelInquiry while the inquiry call itself is running.
            isSearching = true;
            fixed (byte* foundptr = found)
            {
                ok = GAP_InquireAndRetrieveDevices(BT_GIAC, duration, foundptr, (byte)devices.Length, &count);
            }
            isSearching = false;

            // A pass cancelled during the inquiry returns here without touching the arrays or
            // failedSearches.
            if (cancel)
                return;

            if (!ok)
            {
                failedSearches++;
                return;
            }

            bool[] seen = new bool[devices.Length];
            for (int n = 0; n < count; n++)
            {
                if (cancel)
                    return;

                // Reads record n out of the flat buffer, for example record 2 starting at byte 32.
                BT_DEVICE dev = new BT_DEVICE(ref found, n * BT_DEVICE_LEN);

                int slot = -1;
                int free = -1;
                // Stops once the address matches. Only the first empty slot below the last index
                // counts as free, so with 4 slots a new device can go only into slots 0 to 2.
                for (int i = 0; i < devices.Length && slot < 0; i++)
                {
                    if (devices[i] == null)
                    {
                        if (free < 0 && i < devices.Length - 1)
                            free = i;
                    }
                    else if (devices[i].bdAddress[0] == dev.bdAddress[0] && devices[i].bdAddress[1] == dev.bdAddress[1] &&
                             devices[i].bdAddress[2] == dev.bdAddress[2] && devices[i].bdAddress[3] == dev.bdAddress[3] &&
                             devices[i].bdAddress[4] == dev.bdAddress[4] && devices[i].bdAddress[5] == dev.bdAddress[5])
                    {
                        slot = i;
                    }
                }

                if (slot < 0)
                {
                    // No free slot left: the device is not kept.
                    if (free < 0)
                        continue;

                    slot = free;
                    devices[slot] = dev;
                    names[slot] = null;

                    // The name comes back null-terminated in Device_Name, UTF-8 encoded.
                    Array.Clear(Device_Name, 0, Device_Name.Length);
                    byte[] device = dev.ToArray();
                    bool named;
                    fixed (byte* devptr = device)
                    fixed (byte* nameptr = Device_Name)
                    {
                        named = GAP_GetRemoteDeviceName(devptr, nameptr);
                    }
                    if (named)
                    {
                        // Without a zero byte the whole 249-byte buffer is decoded.
                        int len = Array.IndexOf(Device_Name, (byte)0);
                        names[slot] = System.Text.Encoding.UTF8.GetString(Device_Name, 0, (len < 0) ? Device_Name.Length : len);
                    }
                }

                // Both matched and newly added devices are marked seen and their missed count goes
                // back to 0.
                seen[slot] = true;
                timesSinceLastDetected[slot] = 0;
            }

            // Runs only after the whole result list has been processed, so each held device that
            // did not answer is counted once per pass.
            for (int i = 0; i < devices.Length; i++)
            {
                if (devices[i] != null && !seen[i])
                    timesSinceLastDetected[i]++;
            }
        }

        /// <summary>
        /// Forces a full deinit even if the stack was on at start, waits 500 ms, then initializes
        /// again; the result of ALStackInit is not returned.
        /// </summary>
        public void restart4PwrCycle()
        {
            ALStackDeInit(true);
            Thread.Sleep(500);
            ALStackInit();
        }
    }
}
