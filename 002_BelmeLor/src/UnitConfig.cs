/*
 * Models a tree of boolean change flags that mirrors a unit's configuration: four groups of
 * unit-wide settings plus, for each vehicle template, a template flag and three flags per wheel.
 * Initialize fills every flag it sets with one value. FromUnitProperties instead copies each
 * setting's Changed state from a UnitProperties, and overrideChanged forces those flags on. Both
 * methods shape the vehicle part from UnitProperties.TemplateSize and leave a null slot for any
 * template whose size is null or not positive. ToXML and FromXML move the whole tree to and from a
 * string through XmlSerializer, so the public properties and their attributes define the XML
 * shape.
 */
using System.Xml.Serialization;
using System.IO;

namespace BelmeLor
{
	/// <summary>
	/// Holds one flag per configuration setting and per wheel, marking which settings count as
	/// changed. It round-trips through XML in the belmelor.com namespace.
	/// </summary>
	[System.Serializable]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="belmelor.com")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="belmelor.com", IsNullable=false)]
	public class UnitConfigActive 
	{
		/// <summary>
		/// Null on a fresh instance. Both factory methods assign it along with all four groups
		/// beneath it, while FromXML leaves it null when the element is absent.
		/// </summary>
		private UnitConfigActiveUnitSettingsActive unitSettingsActiveField;
		/// <summary>
		/// Indexed like UnitProperties.TemplateSize, with one slot per template; a slot is null
		/// when that template has no wheels.
		/// </summary>
		private UnitConfigActiveVehicleSettingsActive[] vehicleSettingsActiveField;
	
		public UnitConfigActiveUnitSettingsActive UnitSettingsActive {
			get {
				return this.unitSettingsActiveField;
			}
			set {
				this.unitSettingsActiveField = value;
			}
		}
		
		/// <summary>
		/// Naming the element on an array makes XmlSerializer write each item as its own
		/// VehicleSettingsActive element directly inside the root, with no wrapping list element.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("VehicleSettingsActive")]
		public UnitConfigActiveVehicleSettingsActive[] VehicleSettingsActive {
			get {
				return this.vehicleSettingsActiveField;
			}
			set {
				this.vehicleSettingsActiveField = value;
			}
		}

		/// <summary>
		/// Builds a full flag tree in which every flag assigned here equals initValue, for example
		/// all false for a clean state or all true to mark everything. Of uProps it reads only
		/// TemplateSize and never any Changed state.
		/// </summary>
		public static UnitConfigActive Initialize(UnitProperties uProps, bool initValue)
		{
			UnitConfigActive actProps = new UnitConfigActive();
			actProps.UnitSettingsActive = new UnitConfigActiveUnitSettingsActive();
			actProps.UnitSettingsActive.GenSettingsActive = new GeneralSettingsActive();
			actProps.UnitSettingsActive.GenSettingsActive.UnitName = initValue;
			actProps.UnitSettingsActive.GenSettingsActive.AtmosphereCompSupport = initValue;
			actProps.UnitSettingsActive.GenSettingsActive.AtmosphereCompAuto = initValue;
			actProps.UnitSettingsActive.GenSettingsActive.AtmosphereComp = initValue;
			actProps.UnitSettingsActive.GenSettingsActive.SensorAlertEnabled = initValue;
			actProps.UnitSettingsActive.GenSettingsActive.ColdPressureEnabled = initValue;
			actProps.UnitSettingsActive.GenSettingsActive.DatalogInterval = initValue;
			actProps.UnitSettingsActive.GenSettingsActive.GlobalPressureAlert = initValue;
			actProps.UnitSettingsActive.GenSettingsActive.GlobalTempAlert = initValue;
			actProps.UnitSettingsActive.GenSettingsActive.RelayMode = initValue;
			actProps.UnitSettingsActive.GenSettingsActive.RfAlertTimeout = initValue;
			actProps.UnitSettingsActive.GenSettingsActive.SupportedVehicles = initValue;
			actProps.UnitSettingsActive.GenSettingsActive.BluetoothMode = initValue;
			actProps.UnitSettingsActive.GenSettingsActive.AuxillaryModuleMode = initValue;
			actProps.UnitSettingsActive.NetSettingsActive = new NetworkSettingsActive();
			actProps.UnitSettingsActive.NetSettingsActive.Control = initValue;
			actProps.UnitSettingsActive.NetSettingsActive.DHCPEnabled = initValue;
			actProps.UnitSettingsActive.NetSettingsActive.DHCPSupported = initValue;
			actProps.UnitSettingsActive.NetSettingsActive.DNSSupported = initValue;
			actProps.UnitSettingsActive.NetSettingsActive.Gateway = initValue;
			actProps.UnitSettingsActive.NetSettingsActive.HostName = initValue;
			actProps.UnitSettingsActive.NetSettingsActive.HostPort = initValue;
			actProps.UnitSettingsActive.NetSettingsActive.Interval = initValue;
			actProps.UnitSettingsActive.NetSettingsActive.ListenPort = initValue;
			actProps.UnitSettingsActive.NetSettingsActive.NetIP = initValue;
			actProps.UnitSettingsActive.NetSettingsActive.PrimaryDNS = initValue;
			actProps.UnitSettingsActive.NetSettingsActive.SecondaryDNS = initValue;
			actProps.UnitSettingsActive.NetSettingsActive.Subnet = initValue;
			actProps.UnitSettingsActive.NetSettingsActive.RegMode = initValue;
			actProps.UnitSettingsActive.CellSettingsActive = new CellularSettingsActive();
			actProps.UnitSettingsActive.CellSettingsActive.APN = initValue;
			actProps.UnitSettingsActive.CellSettingsActive.APNUsername = initValue;
			actProps.UnitSettingsActive.CellSettingsActive.APNPassword = initValue;
			actProps.UnitSettingsActive.CellSettingsActive.RoamEnabled = initValue;
			actProps.UnitSettingsActive.DispSettingsActive = new DisplaySettingsActive();
			actProps.UnitSettingsActive.DispSettingsActive.DisplayAlertEnabled = initValue;
			actProps.UnitSettingsActive.DispSettingsActive.DisplayContrast = initValue;
			// The length follows TemplateSize. A null TemplateSize gives an empty array rather
			// than null, so the array itself can be looped over without a null check, though its
			// slots may still be null.
			actProps.VehicleSettingsActive = new UnitConfigActiveVehicleSettingsActive[uProps.TemplateSize == null ? 0 : uProps.TemplateSize.Length];
			if(uProps.TemplateSize != null)
			{
				for(int i = 0; i < uProps.TemplateSize.Length; i++)
				{
					// Slots with a null or non-positive size stay null. For example, sizes {4,
					// null, 0, 6} give four slots, of which only slots 0 and 3 hold objects, with
					// 4 and 6 wheels.
					if(uProps.TemplateSize[i] != null && uProps.TemplateSize[i].Value > 0)
					{
						actProps.VehicleSettingsActive[i] = new UnitConfigActiveVehicleSettingsActive();
						actProps.VehicleSettingsActive[i].WheelSettingsActive = new WheelSettingsActive[uProps.TemplateSize[i].Value];
						actProps.VehicleSettingsActive[i].Template = initValue;
						// Each wheel gets its own object, so a filled slot never holds null wheel
						// entries.
						for(int j = 0; j < uProps.TemplateSize[i].Value; j++)
						{
							actProps.VehicleSettingsActive[i].WheelSettingsActive[j] = new WheelSettingsActive();
							actProps.VehicleSettingsActive[i].WheelSettingsActive[j].AlertLevelChanged = initValue;
							actProps.VehicleSettingsActive[i].WheelSettingsActive[j].WIDChanged = initValue;
							actProps.VehicleSettingsActive[i].WheelSettingsActive[j].RFAlertChanged = initValue;
						}
					}
				}
			}
			return actProps;
		}
		/// <summary>
		/// Derives each flag from the matching setting's Changed state in uProps, ORed with
		/// overrideChanged, so passing true marks every setting whatever its state. Every setting
		/// member read here must be non-null, because each one is dereferenced for Changed. Several
		/// names differ between the two sides: LogInterval feeds DatalogInterval, RegHost feeds
		/// HostName, NetPort feeds ListenPort, and NetMask feeds Subnet.
		/// </summary>
		public static UnitConfigActive FromUnitProperties(UnitProperties uProps, bool overrideChanged)
		{
			UnitConfigActive actProps = new UnitConfigActive();
			actProps.UnitSettingsActive = new UnitConfigActiveUnitSettingsActive();
			actProps.UnitSettingsActive.GenSettingsActive = new GeneralSettingsActive();
			actProps.UnitSettingsActive.GenSettingsActive.UnitName = (uProps.Name.Changed || overrideChanged);
			actProps.UnitSettingsActive.GenSettingsActive.AtmosphereCompSupport = (uProps.AtmoCompSupport.Changed || overrideChanged);
			actProps.UnitSettingsActive.GenSettingsActive.AtmosphereCompAuto = (uProps.AtmoCompAuto.Changed || overrideChanged);
			actProps.UnitSettingsActive.GenSettingsActive.AtmosphereComp = (uProps.Atmosphere.Changed || overrideChanged);
			actProps.UnitSettingsActive.GenSettingsActive.SensorAlertEnabled = (uProps.SensorAlertEnabled.Changed || overrideChanged);
			actProps.UnitSettingsActive.GenSettingsActive.ColdPressureEnabled = (uProps.ColdPressureEnabled.Changed || overrideChanged);
			actProps.UnitSettingsActive.GenSettingsActive.DatalogInterval = (uProps.LogInterval.Changed || overrideChanged);
			actProps.UnitSettingsActive.GenSettingsActive.GlobalPressureAlert = (uProps.PressureAlertsEnabled.Changed || overrideChanged);
			actProps.UnitSettingsActive.GenSettingsActive.GlobalTempAlert = (uProps.TemperatureAlertsEnabled.Changed || overrideChanged);
			actProps.UnitSettingsActive.GenSettingsActive.RelayMode = (uProps.RelayMode.Changed || overrideChanged);
			actProps.UnitSettingsActive.GenSettingsActive.RfAlertTimeout = (uProps.RFAlertTimeout.Changed || overrideChanged);
			actProps.UnitSettingsActive.GenSettingsActive.SupportedVehicles = (uProps.SupportedVehicles.Changed || overrideChanged);
			actProps.UnitSettingsActive.GenSettingsActive.BluetoothMode = (uProps.BluetoothMode.Changed || overrideChanged);
			actProps.UnitSettingsActive.GenSettingsActive.AuxillaryModuleMode = (uProps.AuxModuleMode.Changed || overrideChanged);
			actProps.UnitSettingsActive.NetSettingsActive = new NetworkSettingsActive();
			// Unlike every other flag in this method, Control is set to true unconditionally, so
			// it is on even when nothing has changed and overrideChanged is false.
			actProps.UnitSettingsActive.NetSettingsActive.Control = true;
			actProps.UnitSettingsActive.NetSettingsActive.DHCPEnabled = (uProps.DHCPEnabled.Changed || overrideChanged);
			actProps.UnitSettingsActive.NetSettingsActive.DHCPSupported = (uProps.DHCPSupport.Changed || overrideChanged);
			actProps.UnitSettingsActive.NetSettingsActive.DNSSupported = (uProps.DNSSupported.Changed || overrideChanged);
			actProps.UnitSettingsActive.NetSettingsActive.Gateway = (uProps.NetGateway.Changed || overrideChanged);
			actProps.UnitSettingsActive.NetSettingsActive.HostName = (uProps.RegHost.Changed || overrideChanged);
			actProps.UnitSettingsActive.NetSettingsActive.HostPort = (uProps.RegPort.Changed || overrideChanged);
			actProps.UnitSettingsActive.NetSettingsActive.Interval = (uProps.RegInterval.Changed || overrideChanged);
			actProps.UnitSettingsActive.NetSettingsActive.ListenPort = (uProps.NetPort.Changed || overrideChanged);
			actProps.UnitSettingsActive.NetSettingsActive.NetIP = (uProps.NetIP.Changed || overrideChanged);
			actProps.UnitSettingsActive.NetSettingsActive.PrimaryDNS = (uProps.DNSPrimary.Changed || overrideChanged);
			actProps.UnitSettingsActive.NetSettingsActive.SecondaryDNS = (uProps.DNSSecondary.Changed || overrideChanged);
			actProps.UnitSettingsActive.NetSettingsActive.Subnet = (uProps.NetMask.Changed || overrideChanged);
			actProps.UnitSettingsActive.NetSettingsActive.RegMode = (uProps.RegMode.Changed || overrideChanged);
			actProps.UnitSettingsActive.CellSettingsActive = new CellularSettingsActive();
			actProps.UnitSettingsActive.CellSettingsActive.APN = (uProps.ApnName.Changed || overrideChanged);
			actProps.UnitSettingsActive.CellSettingsActive.APNUsername = (uProps.ApnUsername.Changed || overrideChanged);
			actProps.UnitSettingsActive.CellSettingsActive.APNPassword = (uProps.ApnPassword.Changed || overrideChanged);
			actProps.UnitSettingsActive.CellSettingsActive.RoamEnabled = (uProps.ApnRoam.Changed || overrideChanged);
			actProps.UnitSettingsActive.DispSettingsActive = new DisplaySettingsActive();
			actProps.UnitSettingsActive.DispSettingsActive.DisplayAlertEnabled = (uProps.DisplayAlertNotifications.Changed || overrideChanged);
			actProps.UnitSettingsActive.DispSettingsActive.DisplayContrast = (uProps.ColdConfig.Changed || overrideChanged);
			// Sized exactly as in Initialize, with the same null slots for null or non-positive
			// template sizes.
			actProps.VehicleSettingsActive = new UnitConfigActiveVehicleSettingsActive[uProps.TemplateSize == null ? 0 : uProps.TemplateSize.Length];
			if(uProps.TemplateSize != null)
			{
				// With sizes {4, null, 6}, template 0 reads WheelInfo[0..3], the null slot reads
				// nothing and leaves w at 4, and template 2 reads WheelInfo[4..9]. WheelInfo
				// therefore needs at least as many entries as the positive sizes add up to, or the
				// index throws.
				int w = 0;
				for(int i = 0; i < uProps.TemplateSize.Length; i++)
				{
					if(uProps.TemplateSize[i] != null)
					{
						if(uProps.TemplateSize[i].Value > 0)
						{
							actProps.VehicleSettingsActive[i] = new UnitConfigActiveVehicleSettingsActive();
							actProps.VehicleSettingsActive[i].WheelSettingsActive = new WheelSettingsActive[uProps.TemplateSize[i].Value];
							// Records whether any wheel of this template changed. It uses the raw
							// wheel flags only, so overrideChanged does not feed into it.
							bool tChanged = false;
							for(int j = 0; j < uProps.TemplateSize[i].Value; j++)
							{
								actProps.VehicleSettingsActive[i].WheelSettingsActive[j] = new WheelSettingsActive();
								// WheelInfo holds the templates' wheels one after another, so
								// template i reads its entries from w, the sum of the sizes before it.
								actProps.VehicleSettingsActive[i].WheelSettingsActive[j].AlertLevelChanged = (uProps.WheelInfo[w + j].AlertChanged || overrideChanged);
								actProps.VehicleSettingsActive[i].WheelSettingsActive[j].WIDChanged = (uProps.WheelInfo[w + j].WIDChanged || overrideChanged);
								actProps.VehicleSettingsActive[i].WheelSettingsActive[j].RFAlertChanged = (uProps.WheelInfo[w + j].RFAChanged || overrideChanged);
								tChanged = (tChanged || uProps.WheelInfo[w + j].AlertChanged || uProps.WheelInfo[w + j].WIDChanged || uProps.WheelInfo[w + j].RFAChanged);
							}
							// w advances only after a template's wheels have been read, and only
							// for slots that were filled.
							w += uProps.TemplateSize[i].Value;
							// The template flag is on when the shared TemplateChanged value is
							// set, when overrideChanged is true, or when any of its wheels
							// changed. TemplateChanged.Value is the same for every template, so
							// setting it marks all of them.
							actProps.VehicleSettingsActive[i].Template = ((uProps.TemplateChanged.Value) || overrideChanged || tChanged);
						}
					}
				}
			}
			return actProps;
		}

		/// <summary>
		/// Serializes the whole tree into a string. Because the output goes to a StringWriter, the
		/// XML declaration names utf-16 as the encoding, which matters if the text is later saved
		/// as bytes in another encoding.
		/// </summary>
		public string ToXML()
		{
			System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typeof(UnitConfigActive));
			System.IO.StringWriter writer = new System.IO.StringWriter();
			s.Serialize(writer, this);
			return writer.ToString();

		}
		/// <summary>
		/// Expects a UnitConfigActive root in the belmelor.com namespace, and XmlSerializer throws
		/// InvalidOperationException on malformed or non-matching input. Elements missing from the
		/// text leave their flags false and their objects null.
		/// </summary>
		public static UnitConfigActive FromXML(string xml)
		{
			System.Xml.Serialization.XmlSerializer s = new XmlSerializer(typeof(UnitConfigActive));
			System.IO.StringReader reader = new StringReader(xml);
			// Returns a new object built from the text; no existing instance is changed.
			return (UnitConfigActive)s.Deserialize(reader);
		}
	}

	/// <summary>
	/// Groups the four unit-wide flag sets. AnonymousType keeps this class from appearing as a
	/// named schema type, so it exists only as the UnitSettingsActive element under the root.
	/// </summary>
	[System.Serializable]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="belmelor.com")]
	public class UnitConfigActiveUnitSettingsActive 
	{
		
		private GeneralSettingsActive genSettingsActiveField;
		
		private NetworkSettingsActive netSettingsActiveField;
		
		private CellularSettingsActive cellSettingsActiveField;
		
		private DisplaySettingsActive dispSettingsActiveField;
		
		/// <summary>
		/// Each property name becomes its child element name, so after a rename, text that still
		/// uses the old name deserializes with that group left null.
		/// </summary>
		public GeneralSettingsActive GenSettingsActive {
			get {
				return this.genSettingsActiveField;
			}
			set {
				this.genSettingsActiveField = value;
			}
		}
		
		public NetworkSettingsActive NetSettingsActive {
			get {
				return this.netSettingsActiveField;
			}
			set {
				this.netSettingsActiveField = value;
			}
		}
		
		public CellularSettingsActive CellSettingsActive {
			get {
				return this.cellSettingsActiveField;
			}
			set {
				this.cellSettingsActiveField = value;
			}
		}
		
		public DisplaySettingsActive DispSettingsActive {
			get {
				return this.dispSettingsActiveField;
			}
			set {
				this.dispSettingsActiveField = value;
			}
		}
	}
	
	/// <summary>
	/// Holds the flags for the unit-wide general settings. Its members carry explicit Order values,
	/// and they are written in ascending Order.
	/// </summary>
	[System.Serializable]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
	public class GeneralSettingsActive 
	{
		
		private bool coldPressureEnabledField;
		
		private bool relayModeField;
		
		private bool sensorAlertEnabledField;
		
		private bool rfAlertTimeoutField;
		
		private bool datalogIntervalField;
		
		private bool atmosphereCompField;
		
		private bool globalPressureAlertField;
		
		private bool globalTempAlertField;
		
		private bool supportedVehiclesField;
		
		private bool atmosphereCompSupportField;
		
		private bool atmosphereCompAutoField;
		
		private bool unitNameField;
		
		private bool pressureAlertsEnabledField;
		
		private bool temperatureAlertsEnabledField;
		
		private bool coldPressureEnabled1Field;
		
		private bool bluetoothModeField;
		
		private bool auxillaryModuleModeField;
		
		/// <summary>
		/// XmlSerializer requires Order on every element member once any member uses it, so a
		/// property added to this class needs its own Order value.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		public bool ColdPressureEnabled {
			get {
				return this.coldPressureEnabledField;
			}
			set {
				this.coldPressureEnabledField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=1)]
		public bool RelayMode {
			get {
				return this.relayModeField;
			}
			set {
				this.relayModeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=2)]
		public bool SensorAlertEnabled {
			get {
				return this.sensorAlertEnabledField;
			}
			set {
				this.sensorAlertEnabledField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=3)]
		public bool RfAlertTimeout {
			get {
				return this.rfAlertTimeoutField;
			}
			set {
				this.rfAlertTimeoutField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=4)]
		public bool DatalogInterval {
			get {
				return this.datalogIntervalField;
			}
			set {
				this.datalogIntervalField = value;
			}
		}
		
		/// <summary>
		/// Filled from uProps.Atmosphere, while AtmosphereCompSupport and AtmosphereCompAuto come
		/// from AtmoCompSupport and AtmoCompAuto.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Order=5)]
		public bool AtmosphereComp {
			get {
				return this.atmosphereCompField;
			}
			set {
				this.atmosphereCompField = value;
			}
		}
		
		/// <summary>
		/// FromUnitProperties fills this from PressureAlertsEnabled.Changed in UnitProperties.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Order=6)]
		public bool GlobalPressureAlert {
			get {
				return this.globalPressureAlertField;
			}
			set {
				this.globalPressureAlertField = value;
			}
		}
		
		/// <summary>
		/// FromUnitProperties fills this from TemperatureAlertsEnabled.Changed in UnitProperties.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Order=7)]
		public bool GlobalTempAlert {
			get {
				return this.globalTempAlertField;
			}
			set {
				this.globalTempAlertField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=8)]
		public bool SupportedVehicles {
			get {
				return this.supportedVehiclesField;
			}
			set {
				this.supportedVehiclesField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Order=9)]
		public bool AtmosphereCompSupport {
			get {
				return this.atmosphereCompSupportField;
			}
			set {
				this.atmosphereCompSupportField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=10)]
		public bool AtmosphereCompAuto {
			get {
				return this.atmosphereCompAutoField;
			}
			set {
				this.atmosphereCompAutoField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=11)]
		public bool UnitName {
			get {
				return this.unitNameField;
			}
			set {
				this.unitNameField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Order=12)]
		public bool PressureAlertsEnabled {
			get {
				return this.pressureAlertsEnabledField;
			}
			set {
				this.pressureAlertsEnabledField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=13)]
		public bool TemperatureAlertsEnabled {
			get {
				return this.temperatureAlertsEnabledField;
			}
			set {
				this.temperatureAlertsEnabledField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("ColdPressureEnabled", Order=14)]
		public bool ColdPressureEnabled1 {
			get {
				return this.coldPressureEnabled1Field;
			}
			set {
				this.coldPressureEnabled1Field = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=15)]
		public bool BluetoothMode {
			get {
				return this.bluetoothModeField;
			}
			set {
				this.bluetoothModeField = value;
			}
		}
		
		/// <summary>
		/// Filled from AuxModuleMode in UnitProperties.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Order=16)]
		public bool AuxillaryModuleMode {
			get {
				return this.auxillaryModuleModeField;
			}
			set {
				this.auxillaryModuleModeField = value;
			}
		}
	}
	
	/// <summary>
	/// Represents one vehicle template: a template-level flag plus one WheelSettingsActive per
	/// wheel, with as many wheels as the template's size in UnitProperties.
	/// </summary>
	[System.Serializable]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="belmelor.com")]
	public class UnitConfigActiveVehicleSettingsActive 
	{
		
		private WheelSettingsActive[] wheelSettingsActiveField;

		private bool templateField;
		
		[System.Xml.Serialization.XmlElementAttribute("WheelSettingsActive")]
		public WheelSettingsActive[] WheelSettingsActive {
			get {
				return this.wheelSettingsActiveField;
			}
			set {
				this.wheelSettingsActiveField = value;
			}
		}

		public bool Template {
			get {
				return this.templateField;
			}
			set {
				this.templateField = value;
			}
		}
	}
	
	/// <summary>
	/// Holds the change flags for one wheel. FromUnitProperties fills them from the AlertChanged,
	/// WIDChanged and RFAChanged entries of UnitProperties.WheelInfo at the wheel's running index.
	/// </summary>
	[System.Serializable]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
	public class WheelSettingsActive 
	{
		
		private bool alertLevelChangedField;
		
		private bool wIDChangedField;
		
		private bool rFAlertChangedField;
		
		public bool AlertLevelChanged {
			get {
				return this.alertLevelChangedField;
			}
			set {
				this.alertLevelChangedField = value;
			}
		}
		
		public bool WIDChanged {
			get {
				return this.wIDChangedField;
			}
			set {
				this.wIDChangedField = value;
			}
		}
		
		public bool RFAlertChanged {
			get {
				return this.rFAlertChangedField;
			}
			set {
				this.rFAlertChangedField = value;
			}
		}
	}

	/// <summary>
	/// Display flags, where DisplayAlertEnabled follows DisplayAlertNotifications in
	/// UnitProperties.
	/// </summary>
	[System.Serializable]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
	public class DisplaySettingsActive 
	{
		
		private bool displayContrastField;
		
		private bool displayAlertEnabledField;
		
		public bool DisplayContrast {
			get {
				return this.displayContrastField;
			}
			set {
				this.displayContrastField = value;
			}
		}
		
		public bool DisplayAlertEnabled {
			get {
				return this.displayAlertEnabledField;
			}
			set {
				this.displayAlertEnabledField = value;
			}
		}
	}
	
	/// <summary>
	/// Cellular flags, filled in FromUnitProperties from ApnName, ApnUsername, ApnPassword and
	/// ApnRoam.
	/// </summary>
	[System.Serializable]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
	public class CellularSettingsActive 
	{
		
		private bool aPNField;
		
		private bool aPNUsernameField;
		
		private bool aPNPasswordField;
		
		private bool roamEnabledField;
		
		public bool APN {
			get {
				return this.aPNField;
			}
			set {
				this.aPNField = value;
			}
		}
		
		public bool APNUsername {
			get {
				return this.aPNUsernameField;
			}
			set {
				this.aPNUsernameField = value;
			}
		}
		
		public bool APNPassword {
			get {
				return this.aPNPasswordField;
			}
			set {
				this.aPNPasswordField = value;
			}
		}
		
		public bool RoamEnabled {
			get {
				return this.roamEnabledField;
			}
			set {
				this.roamEnabledField = value;
			}
		}
	}
	
	/// <summary>
	/// Flags for the network and registration settings, filled in FromUnitProperties from the
	/// NetIP, NetMask, NetGateway, DNS, DHCP and Reg members of UnitProperties.
	/// </summary>
	[System.Serializable]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
	public class NetworkSettingsActive 
	{
		
		private bool hostNameField;
		
		private bool hostPortField;
		
		private bool controlField;
		
		private bool intervalField;
		
		private bool dNSSupportedField;
		
		private bool primaryDNSField;
		
		private bool secondaryDNSField;
		
		private bool gatewayField;
		
		private bool subnetField;
		
		private bool dHCPEnabledField;
		
		private bool netIPField;
		
		private bool dHCPSupportedField;
		
		private bool listenPortField;
		
		private bool regHostTypeField;

		private bool regModeField;

		/// <summary>
		/// Filled from RegHost, and HostPort likewise from RegPort.
		/// </summary>
		public bool HostName {
			get {
				return this.hostNameField;
			}
			set {
				this.hostNameField = value;
			}
		}
		
		public bool HostPort {
			get {
				return this.hostPortField;
			}
			set {
				this.hostPortField = value;
			}
		}
		
		/// <summary>
		/// Initialize sets this to initValue, but FromUnitProperties always sets it to true.
		/// </summary>
		public bool Control {
			get {
				return this.controlField;
			}
			set {
				this.controlField = value;
			}
		}
		
		/// <summary>
		/// Filled from RegInterval.
		/// </summary>
		public bool Interval {
			get {
				return this.intervalField;
			}
			set {
				this.intervalField = value;
			}
		}
		
		public bool DNSSupported {
			get {
				return this.dNSSupportedField;
			}
			set {
				this.dNSSupportedField = value;
			}
		}
		
		/// <summary>
		/// Filled from DNSPrimary, and SecondaryDNS from DNSSecondary.
		/// </summary>
		public bool PrimaryDNS {
			get {
				return this.primaryDNSField;
			}
			set {
				this.primaryDNSField = value;
			}
		}
		
		public bool SecondaryDNS {
			get {
				return this.secondaryDNSField;
			}
			set {
				this.secondaryDNSField = value;
			}
		}
		
		/// <summary>
		/// Filled from NetGateway.
		/// </summary>
		public bool Gateway {
			get {
				return this.gatewayField;
			}
			set {
				this.gatewayField = value;
			}
		}
		
		public bool Subnet {
			get {
				return this.subnetField;
			}
			set {
				this.subnetField = value;
			}
		}
		
		public bool DHCPEnabled {
			get {
				return this.dHCPEnabledField;
			}
			set {
				this.dHCPEnabledField = value;
			}
		}
		
		public bool NetIP {
			get {
				return this.netIPField;
			}
			set {
				this.netIPField = value;
			}
		}
		
		/// <summary>
		/// Filled from DHCPSupport, while DHCPEnabled comes from the setting of the same name.
		/// </summary>
		public bool DHCPSupported {
			get {
				return this.dHCPSupportedField;
			}
			set {
				this.dHCPSupportedField = value;
			}
		}
		
		/// <summary>
		/// Filled from NetPort.
		/// </summary>
		public bool ListenPort {
			get {
				return this.listenPortField;
			}
			set {
				this.listenPortField = value;
			}
		}
		
		public bool RegHostType {
			get {
				return this.regHostTypeField;
			}
			set {
				this.regHostTypeField = value;
			}
		}
		
		/// <summary>
		/// Filled from the RegMode setting of UnitProperties, ORed with overrideChanged like the
		/// other flags.
		/// </summary>
		public bool RegMode 
		{
			get 
			{
				return this.regModeField;
			}
			set 
			{
				this.regModeField = value;
			}
		}
	}
}
