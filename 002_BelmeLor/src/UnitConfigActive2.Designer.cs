namespace BelmeLor
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="belmelor.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="belmelor.com", IsNullable=false)]
    public class UnitConfigActive2 {
        
        private UnitConfigActive2UnitSettingsActive unitSettingsActiveField;
        
        private UnitConfigActive2VehicleSettingsActive[] vehicleSettingsActiveField;
        
        public static UnitConfigActive2 Initialize(UnitProperties uProps, bool initValue)
        {
            UnitConfigActive2 uConfig = new UnitConfigActive2();

            uConfig.UnitSettingsActive = new UnitConfigActive2UnitSettingsActive();
            uConfig.UnitSettingsActive.GenSettingsActive = new GeneralSettingsActive2();
            uConfig.UnitSettingsActive.GenSettingsActive.UnitName = initValue;
            uConfig.UnitSettingsActive.GenSettingsActive.AtmosphereCompSupport = initValue;
            uConfig.UnitSettingsActive.GenSettingsActive.AtmosphereCompAuto = initValue;
            uConfig.UnitSettingsActive.GenSettingsActive.AtmosphereComp = initValue;
            uConfig.UnitSettingsActive.GenSettingsActive.SensorAlertEnabled = initValue;
            uConfig.UnitSettingsActive.GenSettingsActive.ColdPressureEnabled = initValue;
            uConfig.UnitSettingsActive.GenSettingsActive.DatalogInterval = initValue;
            uConfig.UnitSettingsActive.GenSettingsActive.GlobalPressureAlert = initValue;
            uConfig.UnitSettingsActive.GenSettingsActive.GlobalTempAlert = initValue;
            uConfig.UnitSettingsActive.GenSettingsActive.RelayMode = initValue;
            uConfig.UnitSettingsActive.GenSettingsActive.RfAlertTimeout = initValue;
            uConfig.UnitSettingsActive.GenSettingsActive.SupportedVehicles = initValue;
            uConfig.UnitSettingsActive.GenSettingsActive.BluetoothMode = initValue;
            uConfig.UnitSettingsActive.GenSettingsActive.PinCode = initValue;
            uConfig.UnitSettingsActive.GenSettingsActive.AuxillaryModuleMode = initValue;
            uConfig.UnitSettingsActive.GenSettingsActive.AuxillaryFMTCP = initValue;

            uConfig.UnitSettingsActive.NetSettingsActive = new NetworkSettingsActive2();
            uConfig.UnitSettingsActive.NetSettingsActive.Control = initValue;
            uConfig.UnitSettingsActive.NetSettingsActive.DHCPEnabled = initValue;
            uConfig.UnitSettingsActive.NetSettingsActive.DHCPSupported = initValue;
            uConfig.UnitSettingsActive.NetSettingsActive.DNSSupported = initValue;
            uConfig.UnitSettingsActive.NetSettingsActive.Gateway = initValue;
            uConfig.UnitSettingsActive.NetSettingsActive.HostName = initValue;
            uConfig.UnitSettingsActive.NetSettingsActive.HostPort = initValue;
            uConfig.UnitSettingsActive.NetSettingsActive.Interval = initValue;
            uConfig.UnitSettingsActive.NetSettingsActive.ListenPort = initValue;
            uConfig.UnitSettingsActive.NetSettingsActive.NetIP = initValue;
            uConfig.UnitSettingsActive.NetSettingsActive.PrimaryDNS = initValue;
            uConfig.UnitSettingsActive.NetSettingsActive.SecondaryDNS = initValue;
            uConfig.UnitSettingsActive.NetSettingsActive.Subnet = initValue;
            uConfig.UnitSettingsActive.NetSettingsActive.RegMode = initValue;

            uConfig.UnitSettingsActive.CellSettingsActive = new CellularSettingsActive2();
            uConfig.UnitSettingsActive.CellSettingsActive.APN = initValue;
            uConfig.UnitSettingsActive.CellSettingsActive.APNUsername = initValue;
            uConfig.UnitSettingsActive.CellSettingsActive.APNPassword = initValue;
            uConfig.UnitSettingsActive.CellSettingsActive.RoamEnabled = initValue;
            uConfig.UnitSettingsActive.CellSettingsActive.CellDataLimit = initValue;
            uConfig.UnitSettingsActive.CellSettingsActive.CellLimitResetDay = initValue;
            uConfig.UnitSettingsActive.CellSettingsActive.CellLimitResetEnabled = initValue;

            uConfig.UnitSettingsActive.DispSettingsActive = new DisplaySettingsActive2();
            uConfig.UnitSettingsActive.DispSettingsActive.DisplayAlertEnabled = initValue;
            uConfig.UnitSettingsActive.DispSettingsActive.DisplayContrast = initValue;

            uConfig.VehicleSettingsActive = uProps.TemplateSize == null ? null : new UnitConfigActive2VehicleSettingsActive[uProps.TemplateSize.Length];
            if (uProps.TemplateSize != null)
            {
                for (int i = 0; i < uProps.TemplateSize.Length; i++)
                {
                    if (uProps.TemplateSize[i] != null && uProps.TemplateSize[i].Value > 0)
                    {
                        uConfig.VehicleSettingsActive[i] = new UnitConfigActive2VehicleSettingsActive();

                        uConfig.VehicleSettingsActive[i].WheelSettingsActive = new WheelSettingsActive2[uProps.TemplateSize[i].Value];
                        uConfig.VehicleSettingsActive[i].Template = initValue;

                        for (int j = 0; j < uProps.TemplateSize[i].Value; j++)
                        {
                            uConfig.VehicleSettingsActive[i].WheelSettingsActive[j] = new WheelSettingsActive2();

                            uConfig.VehicleSettingsActive[i].WheelSettingsActive[j].AlertLevelChanged = initValue;
                            uConfig.VehicleSettingsActive[i].WheelSettingsActive[j].WIDChanged = initValue;
                            uConfig.VehicleSettingsActive[i].WheelSettingsActive[j].RFAlertChanged = initValue;
                        }
                    }
                }
            }

            return uConfig;
        }


        public static UnitConfigActive2 FromUnitProperties(UnitProperties uProps, bool overrideChanged)
        {
            UnitConfigActive2 uConfig = new UnitConfigActive2();

            uConfig.UnitSettingsActive = new UnitConfigActive2UnitSettingsActive();
            uConfig.UnitSettingsActive.GenSettingsActive = new GeneralSettingsActive2();
            uConfig.UnitSettingsActive.GenSettingsActive.UnitName = uProps.Name.Changed | overrideChanged;
            uConfig.UnitSettingsActive.GenSettingsActive.AtmosphereCompSupport = uProps.AtmoCompSupport.Changed | overrideChanged;
            uConfig.UnitSettingsActive.GenSettingsActive.AtmosphereCompAuto = uProps.AtmoCompAuto.Changed | overrideChanged;
            uConfig.UnitSettingsActive.GenSettingsActive.AtmosphereComp = uProps.Atmosphere.Changed | overrideChanged;
            uConfig.UnitSettingsActive.GenSettingsActive.SensorAlertEnabled = uProps.SensorAlertEnabled.Changed | overrideChanged;
            uConfig.UnitSettingsActive.GenSettingsActive.ColdPressureEnabled = uProps.ColdPressureEnabled.Changed | overrideChanged;
            uConfig.UnitSettingsActive.GenSettingsActive.DatalogInterval = uProps.LogInterval.Changed | overrideChanged;
            uConfig.UnitSettingsActive.GenSettingsActive.GlobalPressureAlert = uProps.PressureAlertsEnabled.Changed | overrideChanged;
            uConfig.UnitSettingsActive.GenSettingsActive.GlobalTempAlert = uProps.TemperatureAlertsEnabled.Changed | overrideChanged;
            uConfig.UnitSettingsActive.GenSettingsActive.RelayMode = uProps.RelayMode.Changed | overrideChanged;
            uConfig.UnitSettingsActive.GenSettingsActive.RfAlertTimeout = uProps.RFAlertTimeout.Changed | overrideChanged;
            uConfig.UnitSettingsActive.GenSettingsActive.SupportedVehicles = uProps.SupportedVehicles.Changed | overrideChanged;
            uConfig.UnitSettingsActive.GenSettingsActive.BluetoothMode = uProps.BluetoothMode.Changed | overrideChanged;
            uConfig.UnitSettingsActive.GenSettingsActive.PinCode = uProps.Pin.Changed | uProps.PinMode.Changed | overrideChanged;
            uConfig.UnitSettingsActive.GenSettingsActive.AuxillaryModuleMode = uProps.AuxModuleMode.Changed | overrideChanged;
            uConfig.UnitSettingsActive.GenSettingsActive.AuxillaryFMTCP = uProps.AuxFMTCP.Changed | overrideChanged;

            uConfig.UnitSettingsActive.NetSettingsActive = new NetworkSettingsActive2();
            uConfig.UnitSettingsActive.NetSettingsActive.Control = true;
            uConfig.UnitSettingsActive.NetSettingsActive.DHCPEnabled = uProps.DHCPEnabled.Changed | overrideChanged;
            uConfig.UnitSettingsActive.NetSettingsActive.DHCPSupported = uProps.DHCPSupport.Changed | overrideChanged;
            uConfig.UnitSettingsActive.NetSettingsActive.DNSSupported = uProps.DNSSupported.Changed | overrideChanged;
            uConfig.UnitSettingsActive.NetSettingsActive.Gateway = uProps.NetGateway.Changed | overrideChanged;
            uConfig.UnitSettingsActive.NetSettingsActive.HostName = uProps.RegHost.Changed | overrideChanged;
            uConfig.UnitSettingsActive.NetSettingsActive.HostPort = uProps.RegPort.Changed | overrideChanged;
            uConfig.UnitSettingsActive.NetSettingsActive.Interval = uProps.RegInterval.Changed | overrideChanged;
            uConfig.UnitSettingsActive.NetSettingsActive.ListenPort = uProps.NetPort.Changed | overrideChanged;
            uConfig.UnitSettingsActive.NetSettingsActive.NetIP = uProps.NetIP.Changed | overrideChanged;
            uConfig.UnitSettingsActive.NetSettingsActive.PrimaryDNS = uProps.DNSPrimary.Changed | overrideChanged;
            uConfig.UnitSettingsActive.NetSettingsActive.SecondaryDNS = uProps.DNSSecondary.Changed | overrideChanged;
            uConfig.UnitSettingsActive.NetSettingsActive.Subnet = uProps.NetMask.Changed | overrideChanged;
            uConfig.UnitSettingsActive.NetSettingsActive.RegMode = uProps.RegMode.Changed | overrideChanged;

            uConfig.UnitSettingsActive.CellSettingsActive = new CellularSettingsActive2();
            uConfig.UnitSettingsActive.CellSettingsActive.APN = uProps.ApnName.Changed | overrideChanged;
            uConfig.UnitSettingsActive.CellSettingsActive.APNUsername = uProps.ApnUsername.Changed | overrideChanged;
            uConfig.UnitSettingsActive.CellSettingsActive.APNPassword = uProps.ApnPassword.Changed | overrideChanged;
            uConfig.UnitSettingsActive.CellSettingsActive.IMEI = uProps.NetUserID.Changed | overrideChanged;
            uConfig.UnitSettingsActive.CellSettingsActive.IMSI = uProps.NetDeviceID.Changed | overrideChanged;
            uConfig.UnitSettingsActive.CellSettingsActive.CellDataLimit = uProps.CellDataLimit.Changed | overrideChanged;
            uConfig.UnitSettingsActive.CellSettingsActive.CellLimitResetDay = uProps.CellLimitResetDay.Changed | overrideChanged;
            uConfig.UnitSettingsActive.CellSettingsActive.CellLimitResetEnabled = uProps.CellLimitResetEnabled.Changed | overrideChanged;
            uConfig.UnitSettingsActive.CellSettingsActive.RoamEnabled = uProps.ApnRoam.Changed | overrideChanged;

            uConfig.UnitSettingsActive.DispSettingsActive = new DisplaySettingsActive2();
            uConfig.UnitSettingsActive.DispSettingsActive.DisplayAlertEnabled = uProps.DisplayAlertNotifications.Changed | overrideChanged;
            uConfig.UnitSettingsActive.DispSettingsActive.DisplayContrast = uProps.ColdConfig.Changed | overrideChanged;

            uConfig.VehicleSettingsActive = uProps.TemplateSize == null ? null : new UnitConfigActive2VehicleSettingsActive[uProps.TemplateSize.Length];
            if (uProps.TemplateSize != null)
            {
                int w = 0;
                for (int i = 0; i < uProps.TemplateSize.Length; i++)
                {
                    if (uProps.TemplateSize[i] != null && uProps.TemplateSize[i].Value > 0)
                    {
                        uConfig.VehicleSettingsActive[i] = new UnitConfigActive2VehicleSettingsActive();
                        uConfig.VehicleSettingsActive[i].WheelSettingsActive = new WheelSettingsActive2[uProps.TemplateSize[i].Value];
                        bool wheelChanged = false;

                        for (int j = 0; j < uProps.TemplateSize[i].Value; j++)
                        {
                            uConfig.VehicleSettingsActive[i].WheelSettingsActive[j] = new WheelSettingsActive2();
                            uConfig.VehicleSettingsActive[i].WheelSettingsActive[j].AlertLevelChanged = uProps.WheelInfo[w + j].AlertChanged | overrideChanged;
                            uConfig.VehicleSettingsActive[i].WheelSettingsActive[j].WIDChanged = uProps.WheelInfo[w + j].WIDChanged | overrideChanged;
                            uConfig.VehicleSettingsActive[i].WheelSettingsActive[j].RFAlertChanged = uProps.WheelInfo[w + j].RFAChanged | overrideChanged;

                            wheelChanged = wheelChanged || uProps.WheelInfo[w + j].AlertChanged || uProps.WheelInfo[w + j].WIDChanged || uProps.WheelInfo[w + j].RFAChanged;
                        }
                        w += uProps.TemplateSize[i].Value;

                        uConfig.VehicleSettingsActive[i].Template = uProps.TemplateChanged.Value | overrideChanged | wheelChanged;
                    }
                }
            }

            return uConfig;
        }

        public string ToXML()
        {
            XmlSerializer ser = new XmlSerializer(typeof(UnitConfigActive2));
            System.IO.StringWriter writer = new System.IO.StringWriter();
            ser.Serialize(writer, this);
            return writer.ToString();
        }

        public static UnitConfigActive2 FromXML(string xml)
        {
            XmlSerializer ser = new XmlSerializer(typeof(UnitConfigActive2));
            System.IO.StringReader reader = new System.IO.StringReader(xml);
            return (UnitConfigActive2)ser.Deserialize(reader);
        }

        public UnitConfigActive2UnitSettingsActive UnitSettingsActive {
            get {
                return this.unitSettingsActiveField;
            }
            set {
                this.unitSettingsActiveField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("VehicleSettingsActive")]
        public UnitConfigActive2VehicleSettingsActive[] VehicleSettingsActive {
            get {
                return this.vehicleSettingsActiveField;
            }
            set {
                this.vehicleSettingsActiveField = value;
            }
        }
    }
}
