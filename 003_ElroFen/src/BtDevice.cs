/*
 * Represents one remote Bluetooth device by its address and offers connect, disconnect, file
 * transfer, business-card, bonding, service-list and signal-strength calls on it. Each public
 * method passes DeviceAddr, plus any argument, to a protected virtual hook ending in _dll and
 * returns that hook's result unchanged. The hooks here only throw, so a working object must be a
 * subclass that overrides them. GetServiceList is the one method that reads native memory itself:
 * it walks the buffer its hook returns, then hands that buffer to BT_DeleteServiceList_dll.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace ElroFen
{
	public class BtDevice
	{
        public int numberTimesNotFoundAgain;
		public int BBHandle;
		public string DeviceAddr;
		public string DeviceName;	// Friendly name
		public eBTDEVCLASS DeviceClass;
		public eBTDEVTYPE DeviceType;
		public bool IsConnected;

		/// <summary>
		/// Each hook below throws a plain Exception, so a subclass must override every hook its
		/// callers reach.
		/// </summary>
		protected virtual eBTRC BT_SPPConnect_dll(string DeviceAddr, string SvcName)
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_SPPDisconnect_dll(string DeviceAddr)
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_DUNConnect_dll(string DeviceAddr, string ConnectionName)
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_DUNDisconnect_dll(string DeviceAddr)
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_LAPConnect_dll(string DeviceAddr)
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_LAPDisconnect_dll(string DeviceAddr)
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_PANConnect_dll(string DeviceAddr, ePAN_NODETYPE ePanType)
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_PANDisconnect_dll(string DeviceAddr, ePAN_NODETYPE ePanType)
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_SendFile_dll(string DeviceAddr, string FileName)
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_CancelSendFile_dll(string DeviceAddr)
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_GetBusinessCard_dll(string DeviceAddr)
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_SendBusinessCard_dll(string DeviceAddr)
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_ExchangeBusinessCards_dll(string DeviceAddr)
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_CreateBond_dll(string DeviceAddr, string PinCode)
		{
			throw new Exception();
		}

		protected virtual eBTRC BT_RemoveBond_dll(string DeviceAddr)
		{
			throw new Exception();
		}

		protected virtual int BT_IsBonded_dll(string DeviceAddr)
		{
			throw new Exception();
		}

		protected virtual IntPtr BT_GetServiceList_dll(string DeviceAddr, eBTSVC eSvc, ref int Cnt)
		{
			throw new Exception();
		}

		protected virtual void BT_DeleteServiceList_dll(IntPtr pList)
		{
			throw new Exception();
		}

		protected virtual eBTRSSI_LEVEL BT_GetSignalStrength_dll(string DeviceAddr)
		{
			throw new Exception();
		}

		/// <summary>
		/// Leaves every field at its default, including a null DeviceAddr that every hook call
		/// would receive.
		/// </summary>
		public BtDevice()
		{
		}

		public BtDevice(string addr)
		{
			DeviceAddr = addr;
			IsConnected = false;
		}

		/// <summary>
		/// Returns DeviceName, which neither constructor sets, so the result is null until the
		/// field is assigned.
		/// </summary>
		public override string ToString()
		{
			return DeviceName;
		}

		public eBTRC SPPConnect()
		{
			return BT_SPPConnect_dll(DeviceAddr, "");
		}

		public eBTRC SPPConnect(string SvcName)
		{
            return BT_SPPConnect_dll(DeviceAddr, SvcName);
		}

		public eBTRC SPPDisconnect()
		{
            return BT_SPPDisconnect_dll(DeviceAddr);
		}

		public eBTRC DUNConnect(string ConnectionName)
		{
            return BT_DUNConnect_dll(DeviceAddr, ConnectionName);
		}

		public eBTRC DUNDisconnect()
		{
            return BT_DUNDisconnect_dll(DeviceAddr);
		}

		public eBTRC LAPConnect()
		{
            return BT_LAPConnect_dll(DeviceAddr);
		}

		public eBTRC LAPDisconnect()
		{
            return BT_LAPDisconnect_dll(DeviceAddr);
		}

		public eBTRC PANConnect(ePAN_NODETYPE ePanType)
		{
            return BT_PANConnect_dll(DeviceAddr, ePanType);
		}

		public eBTRC PANDisconnect(ePAN_NODETYPE ePanType)
		{
            return BT_PANDisconnect_dll(DeviceAddr, ePanType);
		}

		public eBTRC SendFile(string FileName)
		{
            return BT_SendFile_dll(DeviceAddr, FileName);
		}

		public eBTRC CancelSendFile()
		{
            return BT_CancelSendFile_dll(DeviceAddr);
		}

		public eBTRC GetBusinessCard()
		{
            return BT_GetBusinessCard_dll(DeviceAddr);
		}

		public eBTRC SendBusinessCard()
		{
            return BT_SendBusinessCard_dll(DeviceAddr);
		}

		public eBTRC ExchangeBusinessCards()
		{
			return BT_ExchangeBusinessCards_dll(DeviceAddr);
		}

		public eBTRC CreateBond(string PinCode)
		{
            return BT_CreateBond_dll(DeviceAddr, PinCode);
		}

		public eBTRC RemoveBond()
		{
            return BT_RemoveBond_dll(DeviceAddr);
		}

		public bool IsBonded()
		{
            // Only a hook result of exactly 1 counts as bonded; 0, negative values and any other
            // number give false.
            if (BT_IsBonded_dll(DeviceAddr) == 1)
                return true;
            else
                return false;
		}

		public ArrayList GetServiceList(eBTSVC eSvc)
		{
			// The hook fills Cnt through ref. If it stays 0, the loop is skipped and an empty list
			// is returned, though pList is still passed to BT_DeleteServiceList_dll.
			int Cnt = 0;
			ArrayList al = new ArrayList();
			IntPtr pList = BT_GetServiceList_dll(DeviceAddr, eSvc, ref Cnt);
			IntPtr lp = pList;
			// Each record is 164 bytes: a 4-byte service code, then a 160-byte area holding a
			// null-terminated UTF-16 name. For example, record 2 (i = 1) starts at offset 164 and
			// its name at offset 168.
			for (int i=0; i<Cnt; i++)
			{
				SvcListItem si = new SvcListItem();
				si.eSvc = (eBTSVC)Marshal.ReadInt32(lp);
				// ToInt64 keeps the full width of the pointer.
				lp = new IntPtr(lp.ToInt64() + 4);
				// PtrToStringUni copies the name into a managed string, so the items stay valid
				// after the native list is deleted below.
				si.SvcName = Marshal.PtrToStringUni(lp);
				// Advances past the whole 160-byte name area, not just the string's length, to
				// reach the next record.
				lp = new IntPtr(lp.ToInt64() + 160);
				al.Add(si);
			}
			// Must come after the loop, because every read above points into pList.
			BT_DeleteServiceList_dll(pList);
			return al;
		}

		public eBTRSSI_LEVEL GetSignalStrength()
		{
			eBTRSSI_LEVEL eStrength = BT_GetSignalStrength_dll(DeviceAddr);
			return eStrength;
		}
	}
}
