namespace ValteFen {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Xml.Schema;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://belmelor.com/")]
    [System.Serializable()]
    public class UnitParams {
        
        private UnitConfiguration configField;
        
        private Vehicle[] vehiclesField;

        public UnitConfiguration config {
            get {
                return this.configField;
            }
            set {
                this.configField = value;
            }
        }

        public Vehicle[] vehicles {
            get {
                return this.vehiclesField;
            }
            set {
                this.vehiclesField = value;
            }
        }

        public void FromUnitProperties(BelmeLor.UnitProperties uprops, UnitParams.UParamVersion upv) {
			config = new UnitConfiguration();
			config.ID = uprops.UnitID.Value;
			config.Name = uprops.Name.Value;
			config.PropagationTime = DateTime.Now;
			config.UserID = 0;

			if ( upv == UParamVersion.VERSION1 )
			{
				BelmeLor.UnitSettings set = new BelmeLor.UnitSettings();
						
				set.General = new BelmeLor.GeneralSettings();
				set.General.Protocol = uprops.Protocol.Value;
				set.General.AtmosphereCompSupport = uprops.AtmoCompSupport.Value;
				set.General.AtmosphereCompAuto = uprops.AtmoCompAuto.Value;
				set.General.AtmosphereComp = uprops.Atmosphere.Value;
				set.General.SensorAlertEnabled = uprops.SensorAlertEnabled.Value;
				set.General.ColdPressureEnabled = uprops.ColdPressureEnabled.Value;
				set.General.DatalogInterval = uprops.LogInterval.Value;
				set.General.GlobalPressureAlert = uprops.PressureAlertsEnabled.Value;
				set.General.GlobalTempAlert = uprops.TemperatureAlertsEnabled.Value;
				set.General.RelayMode = uprops.RelayMode.Value;
				set.General.RfAlertTimeout = uprops.RFAlertTimeout.Value;
				set.General.SupportedVehicles = uprops.SupportedVehicles.Value;
				set.General.UserMode = uprops.UserModeVal.Value;
				set.General.NetInterface = uprops.NetInterface.Value;
				set.General.AuxillaryModuleMode = uprops.AuxModuleMode.Value;
				set.General.BluetoothMode = uprops.BluetoothMode.Value;

				set.Network = new BelmeLor.NetworkSettings();
				set.Network.Control = uprops.RegMode.Value;
				set.Network.DHCPEnabled = uprops.DHCPEnabled.Value;
				set.Network.DHCPSupported = uprops.DHCPSupport.Value;
				set.Network.DNSSupported = uprops.DNSSupported.Value;
				set.Network.Gateway = uprops.NetGateway.DottedString();
				set.Network.HostName = uprops.RegHost.Value;
				set.Network.HostPort = uprops.RegPort.Value;
				set.Network.Interval = uprops.RegInterval.Value;
				set.Network.ListenPort = uprops.NetPort.Value;
				set.Network.NetIP = uprops.NetIP.DottedString();
				set.Network.PrimaryDNS = uprops.DNSPrimary.DottedString();
				set.Network.SecondaryDNS = uprops.DNSSecondary.DottedString();
				set.Network.Subnet = uprops.NetMask.DottedString();

				set.Cellular = new BelmeLor.CellularSettings();
				set.Cellular.APN = uprops.ApnName.Value;
				set.Cellular.APNUsername = uprops.ApnUsername.Value;
				set.Cellular.APNPassword = uprops.ApnPassword.Value;
				set.Cellular.RoamEnabled = uprops.ApnRoam.Value;
				set.Cellular.IMSI = uprops.NetDeviceID.Value;

				set.Display = new BelmeLor.DisplaySettings();
				set.Display.DisplayAlertEnabled = uprops.DisplayAlertNotifications.Value;
				set.Display.DisplayPresent = uprops.DisplayPresent.Value;
				set.Display.DisplayID = uprops.DisplayID.Value;
				set.Display.DisplayHardware = uprops.DisplayHardware.Value.Short;
				set.Display.DisplayFirmware = uprops.DisplayFirmware.Value.Short;

				set.Limits = new BelmeLor.UnitLimits();
				set.Limits.WheelMaxHPA = uprops.wheelMaxHPA.Value;
				set.Limits.WheelMinHPA = uprops.wheelMinHPA.Value;
				set.Limits.WheelMaxLPA = uprops.wheelMaxLPA.Value;
				set.Limits.WheelMinLPA = uprops.wheelMinLPA.Value;
				set.Limits.WheelMaxHTA = uprops.wheelMaxHTA.Value;
				set.Limits.WheelMinHTA = uprops.wheelMinHTA.Value;
				set.Limits.WheelMaxHPA2 = uprops.wheelMaxHPA2.Value;
				set.Limits.WheelMinHPA2 = uprops.wheelMinHPA2.Value;
				set.Limits.WheelMaxLPA2 = uprops.wheelMaxLPA2.Value;
				set.Limits.WheelMinLPA2 = uprops.wheelMinLPA2.Value;
				set.Limits.WheelMaxHTA2 = uprops.wheelMaxHTA2.Value;
				set.Limits.WheelMinHTA2 = uprops.wheelMinHTA2.Value;
				set.Limits.WheelDefHiPress = uprops.wheelDefHiPress.Value;
				set.Limits.WheelDefHiPress2 = uprops.wheelDefHiPress2.Value;
				set.Limits.WheelDefLoPress = uprops.wheelDefLoPress.Value;
				set.Limits.WheelDefLoPress2 = uprops.wheelDefLoPress2.Value;
				set.Limits.WheelDefHiTemp = uprops.wheelDefHiTemp.Value;
				set.Limits.WheelDefHiTemp2 = uprops.wheelDefHiTemp2.Value;
				set.Limits.WheelMaxCount = uprops.MaxWheelPos.Value;

				XmlSerializer s = new XmlSerializer(typeof(BelmeLor.UnitSettings));
				System.IO.StringWriter writer = new System.IO.StringWriter();
				s.Serialize(writer, set);
				config.Settings = writer.ToString();
			}
			else if ( upv == UParamVersion.VERSION2 )
			{
				BelmeLor.UnitSettings2 set = new BelmeLor.UnitSettings2();

				//General Settings
				set.General = new BelmeLor.GeneralSettings2();
				set.General.Protocol = uprops.Protocol.Value;
				set.General.AtmosphereCompSupport = uprops.AtmoCompSupport.Value;
				set.General.AtmosphereCompAuto = uprops.AtmoCompAuto.Value;
				set.General.AtmosphereComp = uprops.Atmosphere.Value;
				set.General.SensorAlertEnabled = uprops.SensorAlertEnabled.Value;
				set.General.ColdPressureEnabled = uprops.ColdPressureEnabled.Value;

				set.General.PinCode = uprops.Pin.Value;

				if (uprops.PinMode.Value == BelmeLor.UnitProperties.PinModes.BT_USB)
				{
					set.General.PinCode |= 0x8000;
				}

				set.General.DatalogInterval = uprops.LogInterval.Value;
				set.General.GlobalPressureAlert = uprops.PressureAlertsEnabled.Value;
				set.General.GlobalTempAlert = uprops.TemperatureAlertsEnabled.Value;
				set.General.RelayMode = uprops.RelayMode.Value;
				set.General.RfAlertTimeout = uprops.RFAlertTimeout.Value;
				set.General.SupportedVehicles = uprops.SupportedVehicles.Value;
				set.General.UserMode = uprops.UserModeVal.Valid ? uprops.UserModeVal.Value : 0;
				set.General.NetInterface = uprops.NetInterface.Value;
				set.General.AuxillaryModuleMode = uprops.AuxModuleMode.Value;
				set.General.BluetoothMode = uprops.BluetoothMode.Value;


				//Network Settings
				set.Network = new BelmeLor.NetworkSettings2();

				set.Network.Control = uprops.RegMode.Value;
				set.Network.DHCPEnabled = uprops.DHCPEnabled.Value;
				set.Network.DHCPSupported = uprops.DHCPSupport.Value;
				set.Network.DNSSupported = uprops.DNSSupported.Value;
				set.Network.Gateway = uprops.NetGateway.DottedString();
				set.Network.HostName = uprops.RegHost.Value;
				set.Network.HostPort = uprops.RegPort.Value;
				set.Network.Interval = uprops.RegInterval.Value;
				set.Network.ListenPort = uprops.NetPort.Value;
				set.Network.NetIP = uprops.NetIP.DottedString();
				set.Network.PrimaryDNS = uprops.DNSPrimary.DottedString();
				set.Network.SecondaryDNS = uprops.DNSSecondary.DottedString();
				set.Network.Subnet = uprops.NetMask.DottedString();

				//Cell Settings
				set.Cellular = new BelmeLor.CellularSettings2();

				set.Cellular.APN = uprops.ApnName.Value;
				set.Cellular.APNUsername = uprops.ApnUsername.Value;
				set.Cellular.APNPassword = uprops.ApnPassword.Value;
				set.Cellular.RoamEnabled = uprops.ApnRoam.Value;
				set.Cellular.IMEI = uprops.NetUserID.Value;
				set.Cellular.IMSI = uprops.NetDeviceID.Value;
				set.Cellular.CellDataLimit = uprops.CellDataLimit.Value;
				set.Cellular.CellLimitResetDay = uprops.CellLimitResetDay.Value;
				set.Cellular.CellLimitResetEnabled = uprops.CellLimitResetEnabled.Value;

				//Display Settings
				set.Display = new BelmeLor.DisplaySettings2();

				set.Display.DisplayAlertEnabled = uprops.DisplayAlertNotifications.Value;
				set.Display.DisplayContrast = uprops.ColdConfig.Value;
				set.Display.DisplayPresent = uprops.DisplayPresent.Value;
				set.Display.DisplayID = uprops.DisplayID.Value;
				set.Display.DisplayHardware = uprops.DisplayHardware.Value.Short;
				set.Display.DisplayFirmware = uprops.DisplayFirmware.Value.Short;

				//Limits Settings
				set.Limits = new BelmeLor.UnitLimits2();

				set.Limits.WheelMaxHPA = uprops.wheelMaxHPA.Value;
				set.Limits.WheelMinHPA = uprops.wheelMinHPA.Value;
				set.Limits.WheelMaxLPA = uprops.wheelMaxLPA.Value;
				set.Limits.WheelMinLPA = uprops.wheelMinLPA.Value;
				set.Limits.WheelMaxHTA = uprops.wheelMaxHTA.Value;
				set.Limits.WheelMinHTA = uprops.wheelMinHTA.Value;
				set.Limits.WheelMaxHPA2 = uprops.wheelMaxHPA2.Value;
				set.Limits.WheelMinHPA2 = uprops.wheelMinHPA2.Value;
				set.Limits.WheelMaxLPA2 = uprops.wheelMaxLPA2.Value;
				set.Limits.WheelMinLPA2 = uprops.wheelMinLPA2.Value;
				set.Limits.WheelMaxHTA2 = uprops.wheelMaxHTA2.Value;
				set.Limits.WheelMinHTA2 = uprops.wheelMinHTA2.Value;
				set.Limits.WheelDefHiPress = uprops.wheelDefHiPress.Value;
				set.Limits.WheelDefHiPress2 = uprops.wheelDefHiPress2.Value;
				set.Limits.WheelDefLoPress = uprops.wheelDefLoPress.Value;
				set.Limits.WheelDefLoPress2 = uprops.wheelDefLoPress2.Value;
				set.Limits.WheelDefHiTemp = uprops.wheelDefHiTemp.Value;
				set.Limits.WheelDefHiTemp2 = uprops.wheelDefHiTemp2.Value;
				set.Limits.WheelMaxCount = uprops.MaxWheelPos.Value;

				XmlSerializer s = new XmlSerializer(typeof(BelmeLor.UnitSettings2));
				System.IO.StringWriter writer = new System.IO.StringWriter();
				s.Serialize(writer, set);
				config.Settings = writer.ToString();
			}

			System.Collections.ArrayList vehicleList = new System.Collections.ArrayList();

			if (uprops.TemplateSize != null)
			{
				int wheelBase = 0;

				for (int i = 0; i < uprops.TemplateSize.Length; i++)
				{
					if (uprops.TemplateSize[i] != null && uprops.TemplateSize[i].Value > 0)
					{
						Vehicle vehicle = new Vehicle();

						vehicle.Position = i;
						vehicle.Name = uprops.Name.Value;
						vehicle.TemplateType = uprops.TemplateType[i].Value;
						vehicle.VehicleTypeID = -1;
						
						//Setup Wheels

						if (uprops.WheelInfo != null)
						{
							vehicle.Wheels = new Wheel[uprops.TemplateSize[i].Value];
				
							for (int j = wheelBase; j < wheelBase + vehicle.Wheels.Length && j < uprops.WheelInfo.Length; j++)
							{
								vehicle.Wheels[j - wheelBase] = new Wheel();

								vehicle.Wheels[j - wheelBase].Position = uprops.TemplateIndex[j].Value;
								vehicle.Wheels[j - wheelBase].SensorID = (uprops.WheelInfo[j].sid == "" ? 0 : int.Parse(uprops.WheelInfo[j].sid, System.Globalization.NumberStyles.HexNumber));
								vehicle.Wheels[j - wheelBase].Enabled = (uprops.WheelInfo[j].en == 0 ? false : true);
								vehicle.Wheels[j - wheelBase].WheelTypeID = 0;
								vehicle.Wheels[j - wheelBase].Serial = "";
								vehicle.Wheels[j - wheelBase].PressureTrim = uprops.WheelInfo[j].ptrim;

								BelmeLor.WheelSettings wheelSettings = new BelmeLor.WheelSettings();
								wheelSettings.HighPressureEnabled = (uprops.WheelInfo[j].paen == 0 ? false : true);
								wheelSettings.LowPressureEnabled = wheelSettings.HighPressureEnabled;
								wheelSettings.HighTemperatureEnabled = (uprops.WheelInfo[j].htaen == 0 ? false : true);
								wheelSettings.RFAlertEnabled = (uprops.WheelInfo[j].rfaen == 0 ? false : true);
								wheelSettings.HighPressureLevel1 = uprops.WheelInfo[j].hpa1;
								wheelSettings.LowPressureLevel2 = uprops.WheelInfo[j].lpa2;
								wheelSettings.LowPressureLevel1 = uprops.WheelInfo[j].lpa1;
								wheelSettings.HighPressureLevel2 = uprops.WheelInfo[j].hpa2;
								wheelSettings.HighTemperatureLevel1 = uprops.WheelInfo[j].hta1;
								wheelSettings.HighTemperatureLevel2 = uprops.WheelInfo[j].hta2;

								XmlSerializer s = new XmlSerializer(typeof(BelmeLor.WheelSettings));
								System.IO.StringWriter writer = new System.IO.StringWriter();
								s.Serialize(writer, wheelSettings);
								vehicle.Wheels[j - wheelBase].WheelSettings = writer.ToString();
							}
							wheelBase += vehicle.Wheels.Length;
						}
						vehicleList.Add(vehicle);
					}
				}
			}

			vehicles = (Vehicle[])vehicleList.ToArray(typeof(Vehicle));
		}

        public BelmeLor.UnitProperties ToUnitProperties() {
			BelmeLor.UnitProperties uprops = new BelmeLor.UnitProperties();
			XmlSerializer s;
			System.Xml.XmlTextReader reader;
			BelmeLor.UnitSettings us = null;
			BelmeLor.UnitSettings2 us2 = null;

			try
			{
				s = new XmlSerializer(typeof(BelmeLor.UnitSettings2));
				reader = new System.Xml.XmlTextReader(new System.IO.StringReader(config.Settings));
				reader.XmlResolver = null;
				us2 = (BelmeLor.UnitSettings2 )s.Deserialize(reader);

				uprops.UnitID.Value = config.ID;
				uprops.Name.Value = config.Name;
				uprops.Protocol.Value = (ushort) us2.General.Protocol;

				uprops.Atmosphere.Value = us2.General.AtmosphereComp;
				uprops.AtmoCompSupport.Value = us2.General.AtmosphereCompSupport;
				uprops.AtmoCompAuto.Value = us2.General.AtmosphereCompAuto;
				uprops.SensorAlertEnabled.Value = us2.General.SensorAlertEnabled;
				uprops.ColdPressureEnabled.Value = us2.General.ColdPressureEnabled;
				uprops.LogInterval.Value = us2.General.DatalogInterval;
				uprops.PressureAlertsEnabled.Value = us2.General.GlobalPressureAlert;
				uprops.TemperatureAlertsEnabled.Value = us2.General.GlobalTempAlert;
				uprops.RelayMode.Value = us2.General.RelayMode;
				uprops.RFAlertTimeout.Value = us2.General.RfAlertTimeout;
				uprops.SupportedVehicles.Value = us2.General.SupportedVehicles;
				uprops.UserModeVal.Value = us2.General.UserMode;
				uprops.NetInterface.Value = us2.General.NetInterface;
				uprops.BluetoothMode.Value = us2.General.BluetoothMode;
				uprops.AuxModuleMode.Value = us2.General.AuxillaryModuleMode;

				uprops.Pin.Value = (ushort)(us2.General.PinCode & 0x3FFF);
				uprops.PinMode.Value = (BelmeLor.UnitProperties.PinModes)(((us2.General.PinCode & 0x8000) == 0x8000) ? 1 : 0);

				uprops.RegMode.Value = us2.Network.Control;
				uprops.DHCPEnabled.Value = us2.Network.DHCPEnabled;
				uprops.DHCPSupport.Value = us2.Network.DHCPSupported;
				uprops.DNSSupported.Value = us2.Network.DNSSupported;
				uprops.NetGateway.Value = System.Net.IPAddress.Parse(us2.Network.Gateway).GetAddressBytes();
				//Find out the Host Type dynamically
				try {
					System.Net.IPAddress.Parse(us2.Network.HostName);
					uprops.RegHostType.Value = (int)BelmeLor.UnitProperties.RegistrationHostType.RegHostIP;
				} catch (Exception) {
					uprops.RegHostType.Value = (int)BelmeLor.UnitProperties.RegistrationHostType.RegHostName;
				}
				uprops.RegHost.Value = us2.Network.HostName;
				uprops.RegPort.Value = us2.Network.HostPort;
				uprops.RegInterval.Value = us2.Network.Interval;
				uprops.NetPort.Value = (ushort)us2.Network.ListenPort;
				uprops.NetIP.Value = System.Net.IPAddress.Parse(us2.Network.NetIP).GetAddressBytes();
				uprops.DNSPrimary.Value = System.Net.IPAddress.Parse(us2.Network.PrimaryDNS).GetAddressBytes();
				uprops.DNSSecondary.Value = System.Net.IPAddress.Parse(us2.Network.SecondaryDNS).GetAddressBytes();
				uprops.NetMask.Value = System.Net.IPAddress.Parse(us2.Network.Subnet).GetAddressBytes();

				uprops.ApnName.Value = us2.Cellular.APN;
				uprops.ApnUsername.Value = us2.Cellular.APNUsername;
				uprops.ApnPassword.Value = us2.Cellular.APNPassword;
				uprops.ApnRoam.Value = us2.Cellular.RoamEnabled;
				uprops.CellDataLimit.Value = us2.Cellular.CellDataLimit;
				uprops.CellLimitResetDay.Value = us2.Cellular.CellLimitResetDay;
				uprops.CellLimitResetEnabled.Value = us2.Cellular.CellLimitResetEnabled;

				uprops.DisplayAlertNotifications.Value = us2.Display.DisplayAlertEnabled;
				uprops.ColdConfig.Value = (us2.Display.DisplayContrast == 0xFF ? 9 : us2.Display.DisplayContrast);
				uprops.DisplayPresent.Value = us2.Display.DisplayPresent;
				uprops.DisplayID.Value = us2.Display.DisplayID;
				uprops.DisplayFirmware.Value = new BelmeLor.TMSVersion((ushort)us2.Display.DisplayFirmware);
				uprops.DisplayHardware.Value = new BelmeLor.TMSVersion((ushort)us2.Display.DisplayHardware);

				uprops.wheelMaxHPA.Value = us2.Limits.WheelMaxHPA;
				uprops.wheelMinHPA.Value = us2.Limits.WheelMinHPA;
				uprops.wheelMaxLPA.Value = us2.Limits.WheelMaxLPA;
				uprops.wheelMinLPA.Value = us2.Limits.WheelMinLPA;
				uprops.wheelMaxHTA.Value = us2.Limits.WheelMaxHTA;
				uprops.wheelMinHTA.Value = us2.Limits.WheelMinHTA;

				uprops.wheelMaxHPA2.Value = us2.Limits.WheelMaxHPA2;
				uprops.wheelMinHPA2.Value = us2.Limits.WheelMinHPA2;
				uprops.wheelMaxLPA2.Value = us2.Limits.WheelMaxLPA2;
				uprops.wheelMinLPA2.Value = us2.Limits.WheelMinLPA2;
				uprops.wheelMaxHTA2.Value = us2.Limits.WheelMaxHTA2;
				uprops.wheelMinHTA2.Value = us2.Limits.WheelMinHTA2;

				uprops.wheelDefHiPress.Value = us2.Limits.WheelDefHiPress;
				uprops.wheelDefHiPress2.Value = us2.Limits.WheelDefHiPress2;
				uprops.wheelDefLoPress.Value = us2.Limits.WheelDefLoPress;
				uprops.wheelDefLoPress2.Value = us2.Limits.WheelDefLoPress2;
				uprops.wheelDefHiTemp.Value = us2.Limits.WheelDefHiTemp;
				uprops.wheelDefHiTemp2.Value = us2.Limits.WheelDefHiTemp2;
				uprops.MaxWheelPos.Value = us2.Limits.WheelMaxCount;

				uprops.TemplateSize = new BelmeLor.INT[vehicles.Length];
				uprops.TemplateType = new BelmeLor.INT[vehicles.Length];

				int count = 0;

				for (int i=0; i<vehicles.Length; i++)
				{
					uprops.TemplateSize[i] = new BelmeLor.INT();
					uprops.TemplateType[i] = new BelmeLor.INT();
				
					uprops.TemplateSize[i].Value = vehicles[i].Wheels.Length;
					uprops.TemplateType[i].Value = vehicles[i].TemplateType;
					
					count += vehicles[i].Wheels.Length;
				}

				if ( vehicles.Length > 0 )
					uprops.DisplayModeVal.Value = (uprops.TemplateType[0].Value == 0 ? 1 : 0);

				uprops.WheelInfo = new BelmeLor.Coms.Command.GetWPMegaRsp.WPData[count];
				uprops.TemplateIndex = new BelmeLor.INT[count];

				count = 0;

				for (int i=0; i<vehicles.Length; i++)
				{
					for (int j=0; j<vehicles[i].Wheels.Length; j++)
					{
						uprops.WheelInfo[count] = new BelmeLor.Coms.Command.GetWPMegaRsp.WPData();
						uprops.TemplateIndex[count] = new BelmeLor.INT();

						uprops.TemplateIndex[count].Value = vehicles[i].Wheels[j].Position;
						uprops.WheelInfo[count].en = (vehicles[i].Wheels[j].Enabled ? (byte)1 : (byte)0);
						uprops.WheelInfo[count].ptrim = (sbyte)vehicles[i].Wheels[j].PressureTrim;
						uprops.WheelInfo[count].sid = BelmeLor.DataConv.ID2Str((uint) vehicles[i].Wheels[j].SensorID);

						XmlSerializer s2 = new XmlSerializer(typeof(BelmeLor.WheelSettings));
						System.IO.StringReader settingsReader = new System.IO.StringReader(vehicles[i].Wheels[j].WheelSettings);
						BelmeLor.WheelSettings wheelSettings = (BelmeLor.WheelSettings)s2.Deserialize(settingsReader);

						uprops.WheelInfo[count].htaen = (wheelSettings.HighTemperatureEnabled ? (byte)1 : (byte)0);
						uprops.WheelInfo[count].paen = (wheelSettings.HighPressureEnabled ? (byte)1 : (byte)0);
						uprops.WheelInfo[count].rfaen = (wheelSettings.RFAlertEnabled ? (byte)1 : (byte)0);
						uprops.WheelInfo[count].hpa1 = (byte)wheelSettings.HighPressureLevel1;
						uprops.WheelInfo[count].hpa2 = (byte)wheelSettings.HighPressureLevel2;
						uprops.WheelInfo[count].lpa1 = (byte)wheelSettings.LowPressureLevel1;
						uprops.WheelInfo[count].lpa2 = (byte)wheelSettings.LowPressureLevel2;
						uprops.WheelInfo[count].hta1 = (byte)wheelSettings.HighTemperatureLevel1;
						uprops.WheelInfo[count].hta2 = (byte)wheelSettings.HighTemperatureLevel2;

						count++;
					}
				}

			}
			catch ( Exception )
			{
				s = new XmlSerializer(typeof(BelmeLor.UnitSettings));
				reader = new System.Xml.XmlTextReader(new System.IO.StringReader(config.Settings));
				reader.XmlResolver = null;
				us = (BelmeLor.UnitSettings )s.Deserialize(reader);

				uprops.UnitID.Value = config.ID;
				uprops.Name.Value = config.Name;
				uprops.Protocol.Value = (ushort) us.General.Protocol;

				uprops.Atmosphere.Value = us.General.AtmosphereComp;
				uprops.AtmoCompSupport.Value = us.General.AtmosphereCompSupport;
				uprops.AtmoCompAuto.Value = us.General.AtmosphereCompAuto;
				uprops.SensorAlertEnabled.Value = us.General.SensorAlertEnabled;
				uprops.ColdPressureEnabled.Value = us.General.ColdPressureEnabled;
				uprops.LogInterval.Value = us.General.DatalogInterval;
				uprops.PressureAlertsEnabled.Value = us.General.GlobalPressureAlert;
				uprops.TemperatureAlertsEnabled.Value = us.General.GlobalTempAlert;
				uprops.RelayMode.Value = us.General.RelayMode;
				uprops.RFAlertTimeout.Value = us.General.RfAlertTimeout;
				uprops.SupportedVehicles.Value = us.General.SupportedVehicles;
				uprops.UserModeVal.Value = us.General.UserMode;
				uprops.NetInterface.Value = us.General.NetInterface;
				uprops.BluetoothMode.Value = us.General.BluetoothMode;
				uprops.AuxModuleMode.Value = us.General.AuxillaryModuleMode;

				uprops.RegMode.Value = us.Network.Control;
				uprops.DHCPEnabled.Value = us.Network.DHCPEnabled;
				uprops.DHCPSupport.Value = us.Network.DHCPSupported;
				uprops.DNSSupported.Value = us.Network.DNSSupported;
				uprops.NetGateway.Value = System.Net.IPAddress.Parse(us.Network.Gateway).GetAddressBytes();
				//Find out the Host Type dynamically
				try {
					System.Net.IPAddress.Parse(us.Network.HostName);
					uprops.RegHostType.Value = (int)BelmeLor.UnitProperties.RegistrationHostType.RegHostIP;
				} catch (Exception) {
					uprops.RegHostType.Value = (int)BelmeLor.UnitProperties.RegistrationHostType.RegHostName;
				}
				uprops.RegHost.Value = us.Network.HostName;
				uprops.RegPort.Value = us.Network.HostPort;
				uprops.RegInterval.Value = us.Network.Interval;
				uprops.NetPort.Value = (ushort)us.Network.ListenPort;
				uprops.NetIP.Value = System.Net.IPAddress.Parse(us.Network.NetIP).GetAddressBytes();
				uprops.DNSPrimary.Value = System.Net.IPAddress.Parse(us.Network.PrimaryDNS).GetAddressBytes();
				uprops.DNSSecondary.Value = System.Net.IPAddress.Parse(us.Network.SecondaryDNS).GetAddressBytes();
				uprops.NetMask.Value = System.Net.IPAddress.Parse(us.Network.Subnet).GetAddressBytes();

				uprops.ApnName.Value = us.Cellular.APN;
				uprops.ApnUsername.Value = us.Cellular.APNUsername;
				uprops.ApnPassword.Value = us.Cellular.APNPassword;
				uprops.ApnRoam.Value = us.Cellular.RoamEnabled;

				uprops.DisplayAlertNotifications.Value = us.Display.DisplayAlertEnabled;
				uprops.DisplayPresent.Value = us.Display.DisplayPresent;
				uprops.DisplayID.Value = us.Display.DisplayID;
				uprops.DisplayFirmware.Value.SetVersion ((ushort) us.Display.DisplayFirmware);
				uprops.DisplayHardware.Value.SetVersion((ushort)us.Display.DisplayHardware);

				uprops.wheelMaxHPA.Value = us.Limits.WheelMaxHPA;
				uprops.wheelMinHPA.Value = us.Limits.WheelMinHPA;
				uprops.wheelMaxLPA.Value = us.Limits.WheelMaxLPA;
				uprops.wheelMinLPA.Value = us.Limits.WheelMinLPA;
				uprops.wheelMaxHTA.Value = us.Limits.WheelMaxHTA;
				uprops.wheelMinHTA.Value = us.Limits.WheelMinHTA;

				uprops.wheelMaxHPA2.Value = us.Limits.WheelMaxHPA2;
				uprops.wheelMinHPA2.Value = us.Limits.WheelMinHPA2;
				uprops.wheelMaxLPA2.Value = us.Limits.WheelMaxLPA2;
				uprops.wheelMinLPA2.Value = us.Limits.WheelMinLPA2;
				uprops.wheelMaxHTA2.Value = us.Limits.WheelMaxHTA2;
				uprops.wheelMinHTA2.Value = us.Limits.WheelMinHTA2;

				uprops.wheelDefHiPress.Value = us.Limits.WheelDefHiPress;
				uprops.wheelDefHiPress2.Value = us.Limits.WheelDefHiPress2;
				uprops.wheelDefLoPress.Value = us.Limits.WheelDefLoPress;
				uprops.wheelDefLoPress2.Value = us.Limits.WheelDefLoPress2;
				uprops.wheelDefHiTemp.Value = us.Limits.WheelDefHiTemp;
				uprops.wheelDefHiTemp2.Value = us.Limits.WheelDefHiTemp2;
				uprops.MaxWheelPos.Value = us.Limits.WheelMaxCount;

				uprops.TemplateSize = new BelmeLor.INT[vehicles.Length];
				uprops.TemplateType = new BelmeLor.INT[vehicles.Length];

				int count = 0;

				for (int i=0; i<vehicles.Length; i++)
				{
					uprops.TemplateSize[i] = new BelmeLor.INT();
					uprops.TemplateType[i] = new BelmeLor.INT();
				
					uprops.TemplateSize[i].Value = vehicles[i].Wheels.Length;
					uprops.TemplateType[i].Value = vehicles[i].TemplateType;
					
					count += vehicles[i].Wheels.Length;
				}

				if ( vehicles.Length > 0 )
					uprops.DisplayModeVal.Value = (uprops.TemplateType[0].Value == 0 ? 1 : 0);


				uprops.WheelInfo = new BelmeLor.Coms.Command.GetWPMegaRsp.WPData[count];
				uprops.TemplateIndex = new BelmeLor.INT[count];

				count = 0;

				for (int i=0; i<vehicles.Length; i++)
				{
					for (int j=0; j<vehicles[i].Wheels.Length; j++)
					{
						uprops.WheelInfo[count] = new BelmeLor.Coms.Command.GetWPMegaRsp.WPData();
						uprops.TemplateIndex[count] = new BelmeLor.INT();

						uprops.TemplateIndex[count].Value = vehicles[i].Wheels[j].Position;
						uprops.WheelInfo[count].en = (vehicles[i].Wheels[j].Enabled ? (byte)1 : (byte)0);
						uprops.WheelInfo[count].ptrim = (sbyte)vehicles[i].Wheels[j].PressureTrim;
						uprops.WheelInfo[count].sid = BelmeLor.DataConv.ID2Str((uint) vehicles[i].Wheels[j].SensorID);

						XmlSerializer s2 = new XmlSerializer(typeof(BelmeLor.WheelSettings));
						System.IO.StringReader settingsReader = new System.IO.StringReader(vehicles[i].Wheels[j].WheelSettings);
						BelmeLor.WheelSettings wheelSettings = (BelmeLor.WheelSettings)s2.Deserialize(settingsReader);

						uprops.WheelInfo[count].htaen = (wheelSettings.HighTemperatureEnabled ? (byte)1 : (byte)0);
						uprops.WheelInfo[count].paen = (wheelSettings.HighPressureEnabled ? (byte)1 : (byte)0);
						uprops.WheelInfo[count].rfaen = (wheelSettings.RFAlertEnabled ? (byte)1 : (byte)0);
						uprops.WheelInfo[count].hpa1 = (byte)wheelSettings.HighPressureLevel1;
						uprops.WheelInfo[count].hpa2 = (byte)wheelSettings.HighPressureLevel2;
						uprops.WheelInfo[count].lpa1 = (byte)wheelSettings.LowPressureLevel1;
						uprops.WheelInfo[count].lpa2 = (byte)wheelSettings.LowPressureLevel2;
						uprops.WheelInfo[count].hta1 = (byte)wheelSettings.HighTemperatureLevel1;
						uprops.WheelInfo[count].hta2 = (byte)wheelSettings.HighTemperatureLevel2;

						count++;
					}
				}

			}
			return uprops;
		}

        public string ToXML() {
			XmlSerializer s = new XmlSerializer(typeof(UnitParams));
			System.IO.StringWriter writer = new System.IO.StringWriter();
			s.Serialize(writer, this);
			return writer.ToString();
		}

        public static UnitParams FromXML(string xml) {
			XmlSerializer s = new XmlSerializer(typeof(UnitParams));
			System.IO.StringReader reader = new System.IO.StringReader(xml);
			UnitParams p = (UnitParams)s.Deserialize(reader);
			return p;
		}

        public override bool Equals(object obj) {
			UnitParams rhs = obj as UnitParams;

			if (rhs == null)
				return false;

			if ( rhs.config.ID != config.ID )
				return false;

			if ( String.Compare(rhs.config.Name, config.Name) != 0 )
				return false;

			if ( !xmlEquals(rhs.config.Settings, config.Settings) )
				return false;

			if ( rhs.vehicles.Length != vehicles.Length )
				return false;

			for ( int i=0; i<rhs.vehicles.Length; i++)
			{
				if ( String.Compare(rhs.vehicles[i].Name, vehicles[i].Name) != 0 )
					return false;

				if ( rhs.vehicles[i].Position != vehicles[i].Position )
					return false;

				if ( rhs.vehicles[i].TemplateType != vehicles[i].TemplateType )
					return false;

				if ( rhs.vehicles[i].CustomTemplateID != vehicles[i].CustomTemplateID )
					return false;

				if ( rhs.vehicles[i].MotionEnabled != vehicles[i].MotionEnabled )
					return false;

				if ( rhs.vehicles[i].MotionID != vehicles[i].MotionID )
					return false;

				if ( rhs.vehicles[i].Wheels.Length != vehicles[i].Wheels.Length )
					return false;

				for ( int j=0; j<rhs.vehicles[i].Wheels.Length; j++)
				{
					if ( rhs.vehicles[i].Wheels[j].Enabled != vehicles[i].Wheels[j].Enabled )
						return false;

					if ( rhs.vehicles[i].Wheels[j].Position != vehicles[i].Wheels[j].Position )
						return false;

					if ( rhs.vehicles[i].Wheels[j].PressureTrim != vehicles[i].Wheels[j].PressureTrim )
						return false;

					if ( rhs.vehicles[i].Wheels[j].SensorID != vehicles[i].Wheels[j].SensorID )
						return false;

					if ( !xmlEquals(rhs.vehicles[i].Wheels[j].WheelSettings, vehicles[i].Wheels[j].WheelSettings) )
						return false;
				}
			}
			return true;
		}

        public static bool xmlEquals(string a, string b) {
			System.Xml.XmlDocument docA = new System.Xml.XmlDocument();
			System.Xml.XmlDocument docB = new System.Xml.XmlDocument();
			docA.XmlResolver = null;
			docB.XmlResolver = null;

			docA.LoadXml(a);
			docB.LoadXml(b);

			System.Xml.XmlElement rootA = docA.DocumentElement;
			System.Xml.XmlElement rootB = docB.DocumentElement;

			System.Xml.XmlNodeList nodesA = rootA.SelectNodes("descendant::*");
			System.Xml.XmlNodeList nodesB = rootB.SelectNodes("descendant::*");

			if ( nodesA.Count != nodesB.Count )
				return false;

			foreach (System.Xml.XmlNode nodeA in nodesA) {
				bool found = false;

				for (int i = 0; i < nodesB.Count; i++) {
					if (String.Compare(nodeA.Name, nodesB.Item(i).Name) == 0 && String.Compare(nodeA.InnerText, nodesB.Item(i).InnerText) == 0) {
						found = true;
						break;
					}
				}
				if (found == false)
					return false;
			}
			return true;
		}
        
        public enum UParamVersion {
            
            VERSION1,
            
            VERSION2,
        }
    }
}
