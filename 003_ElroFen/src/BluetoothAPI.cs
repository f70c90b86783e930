/*
 * Defines the shared types of the Bluetooth layer: enums for radio mode, transmit power, device
 * class and type, connection outcome, native return codes, offered services, PAN node type and
 * signal level, and field-only structs for security options, pending connections, session rows,
 * service-list entries and incoming files. None of it has behavior. eBTRC, eBTSVC, ePAN_NODETYPE
 * and eBTRSSI_LEVEL appear in the P/Invoke signatures of BtDevicePPC and BtDeviceWM5, so their
 * numeric values have to match the numbers the native library uses.
 */
using System;
using System.Collections.Generic;					// for list

using System.Runtime.InteropServices;				// For DLL import

using System.Windows.Forms;							// For Message box

namespace ElroFen
{
    /// <summary>
    /// Values are set explicitly, so PowerOff, Connectable and Discoverable stay 0, 1 and 2 even if
    /// the members are reordered.
    /// </summary>
    public enum btRadioMode {
	    PowerOff=0,
	    Connectable=1,
	    Discoverable=2
    }

    public enum eBTPOWER_LEVEL				// Obsolete
    {
	    BTXMIT_POWER_LOW = 0,
	    BTXMIT_POWER_MED,
	    BTXMIT_POWER_HIGH
    }

    public enum eBTDEVCLASS			// Obsolete
    {
	    BTDEVCLASS_UNSPECIFIED = 0,	
	    BTDEVCLASS_COMPUTER,		
	    BTDEVCLASS_PHONE,			
	    BTDEVCLASS_LAN_ACCESS,		
	    BTDEVCLASS_AUDIO,			
	    BTDEVCLASS_PERIPHERAL,		
	    BTDEVCLASS_IMAGING			
    }

     public enum eBTDEVTYPE {    // Obsolete
	    BTDEVTYPE_UNCLASSIFIED = 0,
	    BTDEVTYPE_COMP_WORKSTATION,
	    BTDEVTYPE_COMP_SERVER,
	    BTDEVTYPE_COMP_LAPTOP,
	    BTDEVTYPE_COMP_HANDHELD,
	    BTDEVTYPE_COMP_PALM,
	    BTDEVTYPE_PHONE_CELLULAR,
	    BTDEVTYPE_PHONE_CORDLESS,
	    BTDEVTYPE_PHONE_SMART,
	    BTDEVTYPE_PHONE_MODEM,
	    BTDEVTYPE_LAN_ACCESS,
	    BTDEVTYPE_AUDIO_HEADSET,
	    BTDEVTYPE_IMAGING_DISPLAY,
	    BTDEVTYPE_IMAGING_CAMERA,
	    BTDEVTYPE_IMAGING_SCANNER,
	    BTDEVTYPE_IMAGING_PRINTER
    }; 


    public struct GenSecOptions
    {
	    public string		LocalDeviceName;
	    public string		FTPRootDir;
	    public Boolean		IsDiscoverable;
	    public Boolean		IsConnectable;
    };

    public struct SvcSecOptions
    {
	    public Boolean IsEnabled;
	    public Boolean IsAuthRequired;
	    public Boolean IsPINRequired;
	    public Boolean IsEncryptRequired;
    };

    public enum eBTCONN_STATUS
    {
	    BT_CONNECTION_COMPLETE = 0,
	    BT_CONNECTION_FAILED,
	    BT_CONNECTION_LOST
    };

    /// <summary>
    /// BT_OK is 0 and the rest count on in declared order, from BT_FAIL = 1 to BT_UNSUPPORTED = 8.
    /// The imports return this type directly, so inserting or reordering members changes which
    /// native code each name stands for.
    /// </summary>
    public enum eBTRC // BTACCESS return codes
    {
        BT_OK = 0,
        BT_FAIL	,
        BT_DEVICE_NOTAVAIL,
        BT_SVC_NOT_SUPPORTED,
        BT_SVC_NOT_UNIQUE,
        BT_FTP_OPEN_FAILED,
        BT_FTP_CLOSE_FAILED,
        BT_FTP_SEND_ERROR,
        BT_UNSUPPORTED
    };

    // Bluetooth services offered by a device
    public enum eBTSVC
    {
        /// <summary>
        /// Numbered from BTSVC_UNKNOWN = 0 to BTSVC_ALL_SERVICES = 12. A value of this type goes to
        /// BT_GetServiceList as eSvc, so the order here is tied to the native numbering.
        /// </summary>
        BTSVC_UNKNOWN = 0,
        BTSVC_SENDFILE,
        BTSVC_SENDBUSINESSCARD,
        BTSVC_EXCHANGECARDS,
        BTSVC_GETBUSINESSCARD,
        BTSVC_SERIAL,
        BTSVC_DIALUP,
        BTSVC_LAP,
        BTSVC_PANHOST,
        BTSVC_PANUSER,
        BTSVC_SENDPIM_OBJECT,
        BTSVC_CONNECTION_SERVICES,
        BTSVC_ALL_SERVICES
    };
    
	// Used to close still-open pending connections
    public struct ConnStatus
    {
        public string DeviceAddr;
        public string DeviceName;
        public string COMPort;
        public eBTSVC SvcType;
        public eBTCONN_STATUS Status;
    }

    // Used to handle display of sessions - open or closed
    public struct SessionListItem
    {
        public string DeviceAddr;
        public string DeviceName;
        public string SvcName;
        public eBTSVC SvcType;
        public Boolean InitiatedLocally;
    }

    // Used to handle details of services offered by the device
    public struct SvcListItem
    {
        public eBTSVC eSvc;
        public string SvcName;
    };

    public enum ePAN_NODETYPE		// Obsolete
    {
	    BT_PAN_NODETYPE_HOST = 0,
	    BT_PAN_NODETYPE_USER
    };

    /// <summary>
    /// Returned by BT_GetSignalStrength, so BTRSSI_LOW, BTRSSI_GOOD and BTRSSI_HIGH stand for the
    /// native values 0, 1 and 2.
    /// </summary>
    public enum eBTRSSI_LEVEL {
        BTRSSI_LOW = 0,
        BTRSSI_GOOD,
        BTRSSI_HIGH
    }

    // Used to handle information about incoming files being received
    public struct RecvFileInfo
    {
        public string DeviceAddr;
        public string DeviceName;
        public string FileName;
    }

}
