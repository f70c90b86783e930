namespace BelmeLor
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "belmelor.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "belmelor.com", IsNullable = false)]
    public partial class WheelSettings
    {
        
        private int highPressureLevel1Field;
        
        private int highPressureLevel2Field;
        
        private int lowPressureLevel1Field;
        
        private int lowPressureLevel2Field;
        
        private int highTemperatureLevel1Field;
        
        private int highTemperatureLevel2Field;
        
        private bool highPressureEnabledField;
        
        private bool lowPressureEnabledField;
        
        private bool highTemperatureEnabledField;
        
        private bool rFAlertEnabledField;

        public int HighPressureLevel1
        {
            get
            {
                return this.highPressureLevel1Field;
            }
            set
            {
                this.highPressureLevel1Field = value;
            }
        }
        
        public int HighPressureLevel2
        {
            get
            {
                return this.highPressureLevel2Field;
            }
            set
            {
                this.highPressureLevel2Field = value;
            }
        }
        
        public int LowPressureLevel1
        {
            get
            {
                return this.lowPressureLevel1Field;
            }
            set
            {
                this.lowPressureLevel1Field = value;
            }
        }
        
        public int LowPressureLevel2
        {
            get
            {
                return this.lowPressureLevel2Field;
            }
            set
            {
                this.lowPressureLevel2Field = value;
            }
        }
        
        public int HighTemperatureLevel1
        {
            get
            {
                return this.highTemperatureLevel1Field;
            }
            set
            {
                this.highTemperatureLevel1Field = value;
            }
        }
        
        public int HighTemperatureLevel2
        {
            get
            {
                return this.highTemperatureLevel2Field;
            }
            set
            {
                this.highTemperatureLevel2Field = value;
            }
        }
        
        public bool HighPressureEnabled
        {
            get
            {
                return this.highPressureEnabledField;
            }
            set
            {
                this.highPressureEnabledField = value;
            }
        }
        
        public bool LowPressureEnabled
        {
            get
            {
                return this.lowPressureEnabledField;
            }
            set
            {
                this.lowPressureEnabledField = value;
            }
        }
        
        public bool HighTemperatureEnabled
        {
            get
            {
                return this.highTemperatureEnabledField;
            }
            set
            {
                this.highTemperatureEnabledField = value;
            }
        }
        
        public bool RFAlertEnabled
        {
            get
            {
                return this.rFAlertEnabledField;
            }
            set
            {
                this.rFAlertEnabledField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "belmelor.com")]
    public partial class UnitConfigActive2UnitSettingsActive
    {
        
        private GeneralSettingsActive2 genSettingsActiveField;
        
        private NetworkSettingsActive2 netSettingsActiveField;
        
        private CellularSettingsActive2 cellSettingsActiveField;
        
        private DisplaySettingsActive2 dispSettingsActiveField;

        public GeneralSettingsActive2 GenSettingsActive
        {
            get
            {
                return this.genSettingsActiveField;
            }
            set
            {
                this.genSettingsActiveField = value;
            }
        }
        
        public NetworkSettingsActive2 NetSettingsActive
        {
            get
            {
                return this.netSettingsActiveField;
            }
            set
            {
                this.netSettingsActiveField = value;
            }
        }
        
        public CellularSettingsActive2 CellSettingsActive
        {
            get
            {
                return this.cellSettingsActiveField;
            }
            set
            {
                this.cellSettingsActiveField = value;
            }
        }
        
        public DisplaySettingsActive2 DispSettingsActive
        {
            get
            {
                return this.dispSettingsActiveField;
            }
            set
            {
                this.dispSettingsActiveField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
    public partial class GeneralSettingsActive2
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
        
        private bool pinCodeField;
        
        private bool bluetoothModeField;
        
        private bool auxillaryModuleModeField;
        
        private bool auxillaryFMTCPField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool ColdPressureEnabled
        {
            get
            {
                return this.coldPressureEnabledField;
            }
            set
            {
                this.coldPressureEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool RelayMode
        {
            get
            {
                return this.relayModeField;
            }
            set
            {
                this.relayModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool SensorAlertEnabled
        {
            get
            {
                return this.sensorAlertEnabledField;
            }
            set
            {
                this.sensorAlertEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool RfAlertTimeout
        {
            get
            {
                return this.rfAlertTimeoutField;
            }
            set
            {
                this.rfAlertTimeoutField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool DatalogInterval
        {
            get
            {
                return this.datalogIntervalField;
            }
            set
            {
                this.datalogIntervalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool AtmosphereComp
        {
            get
            {
                return this.atmosphereCompField;
            }
            set
            {
                this.atmosphereCompField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool GlobalPressureAlert
        {
            get
            {
                return this.globalPressureAlertField;
            }
            set
            {
                this.globalPressureAlertField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool GlobalTempAlert
        {
            get
            {
                return this.globalTempAlertField;
            }
            set
            {
                this.globalTempAlertField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public bool SupportedVehicles
        {
            get
            {
                return this.supportedVehiclesField;
            }
            set
            {
                this.supportedVehiclesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public bool AtmosphereCompSupport
        {
            get
            {
                return this.atmosphereCompSupportField;
            }
            set
            {
                this.atmosphereCompSupportField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public bool AtmosphereCompAuto
        {
            get
            {
                return this.atmosphereCompAutoField;
            }
            set
            {
                this.atmosphereCompAutoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public bool UnitName
        {
            get
            {
                return this.unitNameField;
            }
            set
            {
                this.unitNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public bool PressureAlertsEnabled
        {
            get
            {
                return this.pressureAlertsEnabledField;
            }
            set
            {
                this.pressureAlertsEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public bool TemperatureAlertsEnabled
        {
            get
            {
                return this.temperatureAlertsEnabledField;
            }
            set
            {
                this.temperatureAlertsEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ColdPressureEnabled", Order=14)]
        public bool ColdPressureEnabled1
        {
            get
            {
                return this.coldPressureEnabled1Field;
            }
            set
            {
                this.coldPressureEnabled1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public bool PinCode
        {
            get
            {
                return this.pinCodeField;
            }
            set
            {
                this.pinCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public bool BluetoothMode
        {
            get
            {
                return this.bluetoothModeField;
            }
            set
            {
                this.bluetoothModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public bool AuxillaryModuleMode
        {
            get
            {
                return this.auxillaryModuleModeField;
            }
            set
            {
                this.auxillaryModuleModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public bool AuxillaryFMTCP
        {
            get
            {
                return this.auxillaryFMTCPField;
            }
            set
            {
                this.auxillaryFMTCPField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "belmelor.com")]
    public partial class WheelSettingsActive2
    {
        
        private bool alertLevelChangedField;
        
        private bool wIDChangedField;
        
        private bool rFAlertChangedField;

        public bool AlertLevelChanged
        {
            get
            {
                return this.alertLevelChangedField;
            }
            set
            {
                this.alertLevelChangedField = value;
            }
        }
        
        public bool WIDChanged
        {
            get
            {
                return this.wIDChangedField;
            }
            set
            {
                this.wIDChangedField = value;
            }
        }
        
        public bool RFAlertChanged
        {
            get
            {
                return this.rFAlertChangedField;
            }
            set
            {
                this.rFAlertChangedField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "belmelor.com")]
    public partial class UnitConfigActive2VehicleSettingsActive
    {
        
        private WheelSettingsActive2[] wheelSettingsActiveField;
        
        private bool templateField;

        [System.Xml.Serialization.XmlElementAttribute("WheelSettingsActive")]
        public WheelSettingsActive2[] WheelSettingsActive
        {
            get
            {
                return this.wheelSettingsActiveField;
            }
            set
            {
                this.wheelSettingsActiveField = value;
            }
        }
        
        public bool Template
        {
            get
            {
                return this.templateField;
            }
            set
            {
                this.templateField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
    public partial class DisplaySettingsActive2
    {
        
        private bool displayContrastField;
        
        private bool displayAlertEnabledField;

        public bool DisplayContrast
        {
            get
            {
                return this.displayContrastField;
            }
            set
            {
                this.displayContrastField = value;
            }
        }
        
        public bool DisplayAlertEnabled
        {
            get
            {
                return this.displayAlertEnabledField;
            }
            set
            {
                this.displayAlertEnabledField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
    public partial class CellularSettingsActive2
    {
        
        private bool aPNField;
        
        private bool aPNUsernameField;
        
        private bool aPNPasswordField;
        
        private bool roamEnabledField;
        
        private bool iMSIField;
        
        private bool iMEIField;
        
        private bool cellDataLimitField;
        
        private bool cellLimitResetEnabledField;
        
        private bool cellLimitResetDayField;

        public bool APN
        {
            get
            {
                return this.aPNField;
            }
            set
            {
                this.aPNField = value;
            }
        }
        
        public bool APNUsername
        {
            get
            {
                return this.aPNUsernameField;
            }
            set
            {
                this.aPNUsernameField = value;
            }
        }
        
        public bool APNPassword
        {
            get
            {
                return this.aPNPasswordField;
            }
            set
            {
                this.aPNPasswordField = value;
            }
        }
        
        public bool RoamEnabled
        {
            get
            {
                return this.roamEnabledField;
            }
            set
            {
                this.roamEnabledField = value;
            }
        }
        
        public bool IMSI
        {
            get
            {
                return this.iMSIField;
            }
            set
            {
                this.iMSIField = value;
            }
        }
        
        public bool IMEI
        {
            get
            {
                return this.iMEIField;
            }
            set
            {
                this.iMEIField = value;
            }
        }
        
        public bool CellDataLimit
        {
            get
            {
                return this.cellDataLimitField;
            }
            set
            {
                this.cellDataLimitField = value;
            }
        }
        
        public bool CellLimitResetEnabled
        {
            get
            {
                return this.cellLimitResetEnabledField;
            }
            set
            {
                this.cellLimitResetEnabledField = value;
            }
        }
        
        public bool CellLimitResetDay
        {
            get
            {
                return this.cellLimitResetDayField;
            }
            set
            {
                this.cellLimitResetDayField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
    public partial class NetworkSettingsActive2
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

        public bool HostName
        {
            get
            {
                return this.hostNameField;
            }
            set
            {
                this.hostNameField = value;
            }
        }
        
        public bool HostPort
        {
            get
            {
                return this.hostPortField;
            }
            set
            {
                this.hostPortField = value;
            }
        }
        
        public bool Control
        {
            get
            {
                return this.controlField;
            }
            set
            {
                this.controlField = value;
            }
        }
        
        public bool Interval
        {
            get
            {
                return this.intervalField;
            }
            set
            {
                this.intervalField = value;
            }
        }
        
        public bool DNSSupported
        {
            get
            {
                return this.dNSSupportedField;
            }
            set
            {
                this.dNSSupportedField = value;
            }
        }
        
        public bool PrimaryDNS
        {
            get
            {
                return this.primaryDNSField;
            }
            set
            {
                this.primaryDNSField = value;
            }
        }
        
        public bool SecondaryDNS
        {
            get
            {
                return this.secondaryDNSField;
            }
            set
            {
                this.secondaryDNSField = value;
            }
        }
        
        public bool Gateway
        {
            get
            {
                return this.gatewayField;
            }
            set
            {
                this.gatewayField = value;
            }
        }
        
        public bool Subnet
        {
            get
            {
                return this.subnetField;
            }
            set
            {
                this.subnetField = value;
            }
        }
        
        public bool DHCPEnabled
        {
            get
            {
                return this.dHCPEnabledField;
            }
            set
            {
                this.dHCPEnabledField = value;
            }
        }
        
        public bool NetIP
        {
            get
            {
                return this.netIPField;
            }
            set
            {
                this.netIPField = value;
            }
        }
        
        public bool DHCPSupported
        {
            get
            {
                return this.dHCPSupportedField;
            }
            set
            {
                this.dHCPSupportedField = value;
            }
        }
        
        public bool ListenPort
        {
            get
            {
                return this.listenPortField;
            }
            set
            {
                this.listenPortField = value;
            }
        }
        
        public bool RegHostType
        {
            get
            {
                return this.regHostTypeField;
            }
            set
            {
                this.regHostTypeField = value;
            }
        }
        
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
