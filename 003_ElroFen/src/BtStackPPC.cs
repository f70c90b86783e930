/*
 * Binds the BtStack platform hooks to exports of BTAccessPPC.dll. Each protected override forwards
 * its arguments unchanged to the P/Invoke declaration with the same name minus the _dll suffix,
 * and returns that result. BtStack code therefore calls only the hooks and never the DLL directly.
 * Native functions are resolved on their first call, so a missing DLL or export appears only then,
 * as a DllNotFoundException or EntryPointNotFoundException.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace ElroFen
{
	public class BtStackPPC: BtStack
	{
		/// <summary>
		/// Declared const because DllImport attribute arguments must be compile-time constants.
		/// </summary>
		const string strBTAccessDLL = "BTAccessPPC.dll";

        [DllImport(strBTAccessDLL)]
		protected static extern eBTRC BT_ConnectToStack(IntPtr hWnd);
		[DllImport(strBTAccessDLL)]
		protected static extern void BT_DisconnectFromStack();
		[DllImport(strBTAccessDLL)]
		protected static extern eBTRC BT_RadioOn();
		[DllImport(strBTAccessDLL)]
		protected static extern eBTRC BT_RadioOff();

		/// <summary>
		/// The bool is marshalled as a 4-byte Win32 BOOL, and [Out] copies what the native side
		/// wrote into the array back to the caller's buffer.
		/// </summary>
		[DllImport(strBTAccessDLL)]
		protected static extern bool BT_GetBtAddress([Out] byte[] DeviceAddr);
		/// <summary>
		/// The native side writes into the StringBuilder's buffer, so the caller must set its
		/// capacity beforehand.
		/// </summary>
		[DllImport(strBTAccessDLL)]
		protected static extern void BT_GetVersion([Out] StringBuilder sVersion);
		[DllImport(strBTAccessDLL)]
		protected static extern eBTRC BT_StartDeviceSearch();
		[DllImport(strBTAccessDLL)]
		protected static extern void BT_StopDeviceSearch();
		/// <summary>
		/// Returns a native pointer and sets Cnt through ref; this class passes the pointer on
		/// without reading the memory it points to.
		/// </summary>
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

		public BtStackPPC() : base() {}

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
