/*
 * Binds the BtDevice *_dll hooks to BTAccessWM5.dll in the same way BtDevicePPC binds them to
 * BTAccessPPC.dll, with the same entry points and signatures. Each override passes its arguments
 * straight to the matching extern import and returns whatever the native code gives back, without
 * checking or translating it. Which subclass is created therefore decides which library every
 * BtDevice hook call reaches. The library is loaded when an import is first invoked, so a missing
 * BTAccessWM5.dll only fails at that first call, with a DllNotFoundException.
 */
using System;
using System.Collections.Generic;					// for list

using System.Runtime.InteropServices;				// For DLL import

using System.Windows.Forms;							// For Message box

// Import BTAccess.dll functions
// To prevent a DllNotFoundException
// The assembly BTAccess.dll (not the .cs source file) must be located alongside your .exe file. 
// You do NOT need /reference:BTAccess.dll. 
namespace ElroFen
{
    /// <summary>
    /// Holds no instance fields. The only member that is not a hook is the const library name
    /// shared by all imports.
    /// </summary>
    public class BtDeviceWM5 : BtDevice
    {
        // DLL to be used
        private const string strBTAccessDLL = "BTAccessWM5.dll";

        /// <summary>
        /// Every DllImport here reads the same const, so pointing this class at another library
        /// takes one edit. Because EntryPoint is given, the managed name can change without
        /// changing the bound export.
        /// </summary>
        [DllImport(strBTAccessDLL, EntryPoint = "BT_SPPConnect")]
        protected static extern eBTRC BT_SPPConnect(string DeviceAddr, string SvcName);

        [DllImport(strBTAccessDLL, EntryPoint = "BT_SPPDisconnect")]
        protected static extern eBTRC BT_SPPDisconnect(string DeviceAddr);

        [DllImport(strBTAccessDLL, EntryPoint = "BT_DUNConnect")]
        protected static extern eBTRC BT_DUNConnect(string DeviceAddr, string ConnectionName);

        [DllImport(strBTAccessDLL, EntryPoint = "BT_DUNDisconnect")]
        protected static extern eBTRC BT_DUNDisconnect(string DeviceAddr);

        [DllImport(strBTAccessDLL, EntryPoint = "BT_LAPConnect")]
        protected static extern eBTRC BT_LAPConnect(string DeviceAddr);

        [DllImport(strBTAccessDLL, EntryPoint = "BT_LAPDisconnect")]
        protected static extern eBTRC BT_LAPDisconnect(string DeviceAddr);

        /// <summary>
        /// ePAN_NODETYPE is marshalled as its integer value, 0 for host and 1 for user.
        /// </summary>
        [DllImport(strBTAccessDLL, EntryPoint = "BT_PANConnect")]
        protected static extern eBTRC BT_PANConnect(string DeviceAddr, ePAN_NODETYPE ePanType);

        [DllImport(strBTAccessDLL, EntryPoint = "BT_PANDisconnect")]
        protected static extern eBTRC BT_PANDisconnect(string DeviceAddr, ePAN_NODETYPE ePanType);

        [DllImport(strBTAccessDLL, EntryPoint = "BT_SendFile")]
        protected static extern eBTRC BT_SendFile(string DeviceAddr, string FileName);

        [DllImport(strBTAccessDLL, EntryPoint = "BT_CancelSendFile")]
        protected static extern eBTRC BT_CancelSendFile(string DeviceAddr);

        [DllImport(strBTAccessDLL, EntryPoint = "BT_GetBusinessCard")]
        protected static extern eBTRC BT_GetBusinessCard(string DeviceAddr);

        [DllImport(strBTAccessDLL, EntryPoint = "BT_SendBusinessCard")]
        protected static extern eBTRC BT_SendBusinessCard(string DeviceAddr);

        [DllImport(strBTAccessDLL, EntryPoint = "BT_ExchangeBusinessCards")]
        protected static extern eBTRC BT_ExchangeBusinessCards(string DeviceAddr);

        [DllImport(strBTAccessDLL, EntryPoint = "BT_CreateBond")]
        protected static extern eBTRC BT_CreateBond(string DeviceAddr, string PinCode);

        [DllImport(strBTAccessDLL, EntryPoint = "BT_RemoveBond")]
        protected static extern eBTRC BT_RemoveBond(string DeviceAddr);

        /// <summary>
        /// Returns a raw Int32 rather than eBTRC, and BT_IsBonded_dll leaves its meaning to the
        /// caller.
        /// </summary>
        [DllImport(strBTAccessDLL, EntryPoint = "BT_IsBonded")]
        protected static extern Int32 BT_IsBonded(string DeviceAddr);

        /// <summary>
        /// The native call reports its entry count through the by-reference Cnt and returns a
        /// pointer of the same type that BT_DeleteServiceList accepts. Neither is examined in this
        /// class.
        /// </summary>
        [DllImport(strBTAccessDLL, EntryPoint = "BT_GetServiceList")]
        protected static extern IntPtr BT_GetServiceList(
            string DeviceAddr,
            eBTSVC eSvc,
            ref Int32 Cnt);

        [DllImport(strBTAccessDLL, EntryPoint = "BT_DeleteServiceList")]
        protected static extern void BT_DeleteServiceList(IntPtr pList);

        [DllImport(strBTAccessDLL, EntryPoint = "BT_GetSignalStrength")]
        protected static extern eBTRSSI_LEVEL BT_GetSignalStrength(string DeviceAddr);

        public BtDeviceWM5()
        {
        }

        /// <summary>
        /// Forwards addr to the BtDevice(string) constructor without checking it.
        /// </summary>
        public BtDeviceWM5(string addr): base(addr)
        {
        }

        // Import the DLL functions
        protected override eBTRC BT_SPPConnect_dll(string DeviceAddr, string SvcName)
        {
            // Whatever eBTRC the library returns is handed back unchanged, so callers must test
            // for BT_OK themselves.
            return BT_SPPConnect(DeviceAddr, SvcName);
        }

        protected override eBTRC BT_SPPDisconnect_dll(string DeviceAddr)
        {
            return BT_SPPDisconnect(DeviceAddr);
        }
        protected override eBTRC BT_DUNConnect_dll(string DeviceAddr, string ConnectionName)
        {
            return BT_DUNConnect(DeviceAddr, ConnectionName);
        }

        protected override eBTRC BT_DUNDisconnect_dll(string DeviceAddr)
        {
            return BT_DUNDisconnect(DeviceAddr);
        }

        protected override eBTRC BT_LAPConnect_dll(string DeviceAddr)
        {
            return BT_LAPConnect(DeviceAddr);
        }

        protected override eBTRC BT_LAPDisconnect_dll(string DeviceAddr)
        {
            return BT_LAPDisconnect(DeviceAddr);
        }

        protected override eBTRC BT_PANConnect_dll(string DeviceAddr, ePAN_NODETYPE ePanType)
        {
            return BT_PANConnect(DeviceAddr, ePanType);
        }

        protected override eBTRC BT_PANDisconnect_dll(string DeviceAddr, ePAN_NODETYPE ePanType)
        {
            return BT_PANDisconnect(DeviceAddr, ePanType);
        }

        protected override eBTRC BT_SendFile_dll(string DeviceAddr, string FileName)
        {
            return BT_SendFile(DeviceAddr, FileName);
        }

        protected override eBTRC BT_CancelSendFile_dll(string DeviceAddr)
        {
            return BT_CancelSendFile(DeviceAddr);
        }

        protected override eBTRC BT_GetBusinessCard_dll(string DeviceAddr)
        {
            return BT_GetBusinessCard(DeviceAddr);
        }

        protected override eBTRC BT_SendBusinessCard_dll(string DeviceAddr)
        {
            return BT_SendBusinessCard(DeviceAddr);
        }

        protected override eBTRC BT_ExchangeBusinessCards_dll(string DeviceAddr)
        {
            return BT_ExchangeBusinessCards(DeviceAddr);
        }

        protected override eBTRC BT_CreateBond_dll(string DeviceAddr, string PinCode)
        {
            
            // The PIN string reaches the library exactly as supplied.
            return BT_CreateBond(DeviceAddr, PinCode);
        }

        protected override eBTRC BT_RemoveBond_dll(string DeviceAddr)
        {
            return BT_RemoveBond(DeviceAddr);
        }

        protected override Int32 BT_IsBonded_dll(string DeviceAddr)
        {
            return BT_IsBonded(DeviceAddr);
        }

        protected override IntPtr BT_GetServiceList_dll(
            string DeviceAddr,
            eBTSVC eSvc,
            ref Int32 Cnt)
        {
            // Cnt is forwarded by reference, so the count the library writes ends up in the
            // variable the original caller passed.
            return BT_GetServiceList(DeviceAddr, eSvc, ref Cnt);
        }

        protected override void BT_DeleteServiceList_dll(IntPtr pList)
        {
            // Has no return value, so the caller cannot tell from this hook whether the call
            // succeeded.
            BT_DeleteServiceList(pList);
        }

        protected override eBTRSSI_LEVEL BT_GetSignalStrength_dll(string DeviceAddr)
        {
            // The signal level passes through as eBTRSSI_LEVEL, values 0 to 2.
            return BT_GetSignalStrength(DeviceAddr);
        }
    }
}
