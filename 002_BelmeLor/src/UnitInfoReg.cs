using System;
using BelmeLor;

namespace BelmeLor
{
	/// <summary>
	/// Lets XmlSerializer recognise these types where a member is declared more generally.
	/// </summary>
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(System.DateTime))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TMSVersion))]
	public class UnitInfoReg : UnitInfo
	{
		public const byte NETSTAT_OFFLINE 	= 0;
		public const byte NETSTAT_ONLINE 	= 1;
		public const byte NETSTAT_BUSY 		= 2;
		public const byte NETIF_GPRS_ROAM	= 0;
		public const byte NETIF_GPRS_HOME	= 1;
		public const byte NETIF_ETHERNET	= 2;
		public const byte CONTYPE_UDP		= 0;
		public const byte CONTYPE_TCP		= 1;

		/// <summary>
		/// Each value is a single bit, so scopes combine with |, and UPDATE_NONE means no bit is
		/// set.
		/// </summary>
		[Flags]
		public enum UpdateScope
		{
			UPDATE_NONE		= 0,
			UPDATE_PARAMS 	= 0x0001,		
			UPDATE_EVENT 	= 0x0002,	
			UPDATE_SNAPSHOT	= 0x0004,
			UPDATE_FIRMWARE	= 0x0008,
			UPDATE_DATALOG	= 0x0010,
			UPDATE_GPDATA	= 0x0020,
			UPDATE_CMDQ		= 0x0040,
			/// <summary>
			/// Equals all seven flags above OR'd together (0x01 through 0x40 gives 0x7F), so any
			/// new flag must be added here too.
			/// </summary>
			UPDATE_MASK		= 0x007F 
		}

		public int	Status;					// Online State
		public string	Address;				// IP address we talk to
		public string	LocalAddress;			// Local IP address we talk to
		public DateTime	LastContact;			// Time last received from unit
		public DateTime	LastRegister;			// Last registration time connected
		public bool		Alert;					// Units alert flag
		public bool		Dirty;					// Unit is in the middle of an update
		public int		SignalStrength;			// GSM signal stength (0 - 50)
		public int		HWInterface;			// Whether unit is on phone or ethernet..	
		public int		Protocol;				// Data protocol version
		public int		Connection;				// Established connection mode
		public int		EventGenerationCnt;		// If the unit changes its event we 
		public int		EventGenerationID;		// Can automatically regenerate
		public uint		ChannelState;			// Ethernet channel state
		public uint		ChannelSession;			// Ethernet channel session
		public DateTime	LastUpdate;				// Time we last requested/received a data update from the unit
		public int		ParameterUpdate;		// Specific paramety updates required (from UpdateScope)	

		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to create this type.
		/// </summary>
		public UnitInfoReg()
		{
		}

	}
}
