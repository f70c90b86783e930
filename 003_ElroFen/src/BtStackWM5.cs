/*
 * Binds the BtStack platform hooks to exports of BTAccessWM5.dll. Each protected override forwards
 * its arguments unchanged to the P/Invoke declaration of the same name without the _dll suffix,
 * and returns that result. Apart from the DLL name, the hook set matches BtStackPPC, so the choice
 * of BtStack subclass decides which native library is loaded. The class also exposes BthSetMode
 * and BthGetMode from BthUtil.dll as public static methods, which callers can use to read or
 * change the radio mode separately from the hooks.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace ElroFen
{
	public class BtStackWM5: BtStack
	{
		/// <summary>
		/// Must stay a constant for the DllImport attributes. The library is loaded on the first
		/// call into it, not when the class is created.
		/// </summary>
		const string strBTAccessDLL = "BTAccessWM5.dll";

        /// <summary>
        /// SetLastError = true lets a caller read the Win32 error with Marshal.GetLastWin32Error
        /// after a failing call, while the int result is returned as is.
        /// </summary>
        [DllImport("BthUtil.dll", SetLastError = true)]
        public static extern int BthSetMode(btRadioMode dwMode);
        [DllImport("BthUtil.dll", SetLastError = true)]
        public static extern int BthGetMode(out btRadioMode dwMode);

        [DllImport(strBTAccessDLL)]
		protected static extern eBTRC BT_ConnectToStack(IntPtr hWnd);
		[DllImport(strBTAccessDLL)]
		protected static extern void BT_DisconnectFromStack();
		[DllImport(strBTAccessDLL)]
		protected static extern eBTRC BT_RadioOn();
		[DllImport(strBTAccessDLL)]
		protected static extern eBTRC BT_RadioOff();

		/// <summary>
		/// [Out] copies the bytes the native side writes back into the caller's array, which the
		/// caller must size.
		/// </summary>
		[DllImport(strBTAccessDLL)]
		protected static extern bool BT_GetBtAddress([Out] byte[] DeviceAddr);
		[DllImport(strBTAccessDLL)]
		protected static extern void BT_GetVersion([Out] StringBuilder sVersion);
		[DllImport(strBTAccessDLL)]
		protected static extern eBTRC BT_StartDeviceSearch();
		[DllImport(strBTAccessDLL)]
		protected static extern void BT_StopDeviceSearch();
		[DllImport(strBTAccessDLL)]
		protected static extern IntPtr BT_GetActiveConnections(ref int Cnt);
		[DllImport(strBTAccessDLL)]
		protected static extern void BT_DeleteActiveConnections(IntPtr pList);
		[DllImport(strBTAccessDLL)]
		protected static extern void BT_DeletePointer(IntPtr LParam);
		[DllImport(strBTAccessDLL)]
		protected static extern eBTRC BT_RegisterForRecvFileEvent();
		[DllImport(strBTAccessDLL)]
		protected static extern void BT_UnregisterForRecvFileEvent();

		public BtStackWM5() : base() {}

		protected override eBTRC BT_ConnectToStack_dll(IntPtr hWnd)
		{
			return BT_ConnectToStack(hWnd);
		}

		protected override void BT_DisconnectFromStack_dll()
		{
			BT_DisconnectFromStack();
		}

		protected override eBTRC BT_RadioOn_dll()
		{
			return BT_RadioOn();
		}

		protected override eBTRC BT_RadioOff_dll()
		{
			return BT_RadioOff();
		}

		protected override bool BT_GetBtAddress_dll([Out] byte[] DeviceAddr)
		{
			return BT_GetBtAddress(DeviceAddr);
		}

		protected override void BT_GetVersion_dll([Out] StringBuilder sVersion)
		{
			BT_GetVersion(sVersion);
		}

		protected override eBTRC BT_StartDeviceSearch_dll()
		{
			return BT_StartDeviceSearch();
		}

		protected override void BT_StopDeviceSearch_dll()
		{
			BT_StopDeviceSearch();
		}

		protected override IntPtr BT_GetActiveConnections_dll(ref int Cnt)
		{
            return BT_GetActiveConnections(ref Cnt);
		}

		protected override void BT_DeleteActiveConnections_dll(IntPtr pList)
		{
            BT_DeleteActiveConnections(pList);
		}

		protected override void BT_DeletePointer_dll(IntPtr LParam)
		{
            BT_DeletePointer(LParam);
		}

		protected override eBTRC BT_RegisterForRecvFileEvent_dll()
		{
			return BT_RegisterForRecvFileEvent();
		}

		protected override void BT_UnregisterForRecvFileEvent_dll()
		{
			BT_UnregisterForRecvFileEvent();
		}
	}
}
