using System;
using System.Text;
using System.Runtime.InteropServices;

namespace ElroFen
{
	/// <summary>
	/// Shared side of the Widcomm stack bindings. BtStackPPC and BtStackWM5 override the _dll hooks
	/// with the imports of their own BTAccess DLL; every hook throws unless overridden. A missing
	/// DLL shows as a DllNotFoundException from the subclass hook on the first call, Connect, which
	/// BTConnMgr.BT_Init catches before trying the next stack.
	/// </summary>
	public abstract class BtStack
	{
		public delegate void BtConnStatusHandler(ConnStatus status);
		public delegate void BtDevFoundHandler(BtDevice dev);

		/// <summary>
		/// Connection complete, failed or lost.
		/// </summary>
		public static event BtConnStatusHandler BtConnStatus;
		/// <summary>
		/// A device found by a search started with StartDeviceSearch.
		/// </summary>
		public static event BtDevFoundHandler BtDevFound;

		private bool connected;

		/// <summary>
		/// True after a Connect that returned BT_OK, until Disconnect.
		/// </summary>
		public bool Connected
		{
			get
			{
				return connected;
			}
		}

		protected virtual eBTRC BT_ConnectToStack_dll(IntPtr hWnd)
		{
			throw new Exception();
		}

		protected virtual void BT_DisconnectFromStack_dll()
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_RadioOn_dll()
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_RadioOff_dll()
		{
			throw new Exception();
		}

		protected virtual bool BT_GetBtAddress_dll([Out] byte[] DeviceAddr)
		{
			throw new Exception();
		}

		protected virtual void BT_GetVersion_dll([Out] StringBuilder sVersion)
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_StartDeviceSearch_dll()
		{
			throw new Exception();
		}

		protected virtual void BT_StopDeviceSearch_dll()
		{
			throw new Exception();
		}

		protected virtual IntPtr BT_GetActiveConnections_dll(ref int Cnt)
		{
			throw new Exception();
		}

		protected virtual void BT_DeleteActiveConnections_dll(IntPtr pList)
		{
			throw new Exception();
		}

		protected virtual void BT_DeletePointer_dll(IntPtr LParam)
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_RegisterForRecvFileEvent_dll()
		{
			throw new Exception();
		}

		protected virtual void BT_UnregisterForRecvFileEvent_dll()
		{
			throw new Exception();
		}

		protected BtStack()
		{
		}

		/// <summary>
		/// No window is handed to the stack (IntPtr.Zero), so it posts no notifications and
		/// BtConnStatus and BtDevFound are not raised from here.
		/// </summary>
		public eBTRC Connect()
		{
			eBTRC rc = BT_ConnectToStack_dll(IntPtr.Zero);
			connected = (rc == eBTRC.BT_OK);
			return rc;
		}

		public void Disconnect()
		{
			BT_DisconnectFromStack_dll();
			connected = false;
		}

		/// <summary>
		/// The local radio's 6-byte address, as the DLL fills it.
		/// </summary>
		public byte[] GetBtAddress()
		{
			byte[] addr = new byte[6];
			BT_GetBtAddress_dll(addr);
			return addr;
		}

		public eBTRC StartDeviceSearch()
		{
			return BT_StartDeviceSearch_dll();
		}

		public void StopDeviceSearch()
		{
			BT_StopDeviceSearch_dll();
		}

		/// <summary>
		/// Closes every connection the stack still holds open. The list holds ConnStatus records;
		/// the application opens only SPP links, so each is closed with SPPDisconnect. The list
		/// goes back to the DLL once every record has been read.
		/// </summary>
		public void deleteActiveConnections()
		{
			int Cnt = 0;
			IntPtr pList = BT_GetActiveConnections_dll(ref Cnt);
			IntPtr lp = pList;
			for (int i = 0; i < Cnt; i++)
			{
				ConnStatus cs = (ConnStatus)Marshal.PtrToStructure(lp, typeof(ConnStatus));
				lp = new IntPtr(lp.ToInt64() + Marshal.SizeOf(typeof(ConnStatus)));

				BtDevice dev;
				if (Environment.OSVersion.Version.Major < 5.0)
					dev = new BtDevicePPC(cs.DeviceAddr);
				else
					dev = new BtDeviceWM5(cs.DeviceAddr);
				dev.SPPDisconnect();
			}
			BT_DeleteActiveConnections_dll(pList);
		}
	}
}
