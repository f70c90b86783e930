using System;

using System.Windows.Forms;



namespace BelmeLor
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="belmelor.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="belmelor.com", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    public class UnitSettings {
        
        private GeneralSettings generalField;
        
        private NetworkSettings networkField;
        
        private CellularSettings cellularField;
        
        private DisplaySettings displayField;
        
        private UnitLimits limitsField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public GeneralSettings General {
            get {
                return this.generalField;
            }
            set {
                this.generalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public NetworkSettings Network {
            get {
                return this.networkField;
            }
            set {
                this.networkField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public CellularSettings Cellular {
            get {
                return this.cellularField;
            }
            set {
                this.cellularField = value;
            }
        }
        
        public DisplaySettings Display {
            get {
                return this.displayField;
            }
            set {
                this.displayField = value;
            }
        }
        
        public UnitLimits Limits {
            get {
                return this.limitsField;
            }
            set {
                this.limitsField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    public class GeneralSettings {
        
        private int protocolField;
        
        private bool coldPressureEnabledField;
        
        private int relayModeField;
        
        private bool sensorAlertEnabledField;
        
        private int rfAlertTimeoutField;
        
        private int datalogIntervalField;
        
        private int atmosphereCompField;
        
        private bool globalPressureAlertField;
        
        private bool globalTempAlertField;
        
        private int userModeField;
        
        private int supportedVehiclesField;
        
        private int atmosphereCompSupportField;
        
        private bool atmosphereCompAutoField;
        
        private int netInterfaceField;
        
        private bool coldPressureEnabled1Field;
        
        private int bluetoothModeField;
        
        private int auxillaryModuleModeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int Protocol {
            get {
                return this.protocolField;
            }
            set {
                this.protocolField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool ColdPressureEnabled {
            get {
                return this.coldPressureEnabledField;
            }
            set {
                this.coldPressureEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int RelayMode {
            get {
                return this.relayModeField;
            }
            set {
                this.relayModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool SensorAlertEnabled {
            get {
                return this.sensorAlertEnabledField;
            }
            set {
                this.sensorAlertEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int RfAlertTimeout {
            get {
                return this.rfAlertTimeoutField;
            }
            set {
                this.rfAlertTimeoutField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int DatalogInterval {
            get {
                return this.datalogIntervalField;
            }
            set {
                this.datalogIntervalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int AtmosphereComp {
            get {
                return this.atmosphereCompField;
            }
            set {
                this.atmosphereCompField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool GlobalPressureAlert {
            get {
                return this.globalPressureAlertField;
            }
            set {
                this.globalPressureAlertField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public bool GlobalTempAlert {
            get {
                return this.globalTempAlertField;
            }
            set {
                this.globalTempAlertField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int UserMode {
            get {
                return this.userModeField;
            }
            set {
                this.userModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int SupportedVehicles {
            get {
                return this.supportedVehiclesField;
            }
            set {
                this.supportedVehiclesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public int AtmosphereCompSupport {
            get {
                return this.atmosphereCompSupportField;
            }
            set {
                this.atmosphereCompSupportField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public bool AtmosphereCompAuto {
            get {
                return this.atmosphereCompAutoField;
            }
            set {
                this.atmosphereCompAutoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public int NetInterface {
            get {
                return this.netInterfaceField;
            }
            set {
                this.netInterfaceField = value;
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
        public int BluetoothMode {
            get {
                return this.bluetoothModeField;
            }
            set {
                this.bluetoothModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public int AuxillaryModuleMode {
            get {
                return this.auxillaryModuleModeField;
            }
            set {
                this.auxillaryModuleModeField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    public class UnitLimits {
        
        private int wheelMaxHPAField;
        
        private int wheelMinHPAField;
        
        private int wheelMaxLPAField;
        
        private int wheelMinLPAField;
        
        private int wheelMaxHTAField;
        
        private int wheelMinHTAField;
        
        private int wheelMaxHPA2Field;
        
        private int wheelMinHPA2Field;
        
        private int wheelMaxLPA2Field;
        
        private int wheelMinLPA2Field;
        
        private int wheelMaxHTA2Field;
        
        private int wheelMinHTA2Field;
        
        private int wheelDefHiPressField;
        
        private int wheelDefHiPress2Field;
        
        private int wheelDefLoPressField;
        
        private int wheelDefLoPress2Field;
        
        private int wheelDefHiTempField;
        
        private int wheelDefHiTemp2Field;
        
        private int wheelMaxCountField;
        
        public int WheelMaxHPA {
            get {
                return this.wheelMaxHPAField;
            }
            set {
                this.wheelMaxHPAField = value;
            }
        }
        
        public int WheelMinHPA {
            get {
                return this.wheelMinHPAField;
            }
            set {
                this.wheelMinHPAField = value;
            }
        }
        
        public int WheelMaxLPA {
            get {
                return this.wheelMaxLPAField;
            }
            set {
                this.wheelMaxLPAField = value;
            }
        }
        
        public int WheelMinLPA {
            get {
                return this.wheelMinLPAField;
            }
            set {
                this.wheelMinLPAField = value;
            }
        }
        
        public int WheelMaxHTA {
            get {
                return this.wheelMaxHTAField;
            }
            set {
                this.wheelMaxHTAField = value;
            }
        }
        
        public int WheelMinHTA {
            get {
                return this.wheelMinHTAField;
            }
            set {
                this.wheelMinHTAField = value;
            }
        }
        
        public int WheelMaxHPA2 {
            get {
                return this.wheelMaxHPA2Field;
            }
            set {
                this.wheelMaxHPA2Field = value;
            }
        }
        
        public int WheelMinHPA2 {
            get {
                return this.wheelMinHPA2Field;
            }
            set {
                this.wheelMinHPA2Field = value;
            }
        }
        
        public int WheelMaxLPA2 {
            get {
                return this.wheelMaxLPA2Field;
            }
            set {
                this.wheelMaxLPA2Field = value;
            }
        }
        
        public int WheelMinLPA2 {
            get {
                return this.wheelMinLPA2Field;
            }
            set {
                this.wheelMinLPA2Field = value;
            }
        }
        
        public int WheelMaxHTA2 {
            get {
                return this.wheelMaxHTA2Field;
            }
            set {
                this.wheelMaxHTA2Field = value;
            }
        }
        
        public int WheelMinHTA2 {
            get {
                return this.wheelMinHTA2Field;
            }
            set {
                this.wheelMinHTA2Field = value;
            }
        }
        
        public int WheelDefHiPress {
            get {
                return this.wheelDefHiPressField;
            }
            set {
                this.wheelDefHiPressField = value;
            }
        }
        
        public int WheelDefHiPress2 {
            get {
                return this.wheelDefHiPress2Field;
            }
            set {
                this.wheelDefHiPress2Field = value;
            }
        }
        
        public int WheelDefLoPress {
            get {
                return this.wheelDefLoPressField;
            }
            set {
                this.wheelDefLoPressField = value;
            }
        }
        
        public int WheelDefLoPress2 {
            get {
                return this.wheelDefLoPress2Field;
            }
            set {
                this.wheelDefLoPress2Field = value;
            }
        }
        
        public int WheelDefHiTemp {
            get {
                return this.wheelDefHiTempField;
            }
            set {
                this.wheelDefHiTempField = value;
            }
        }
        
        public int WheelDefHiTemp2 {
            get {
                return this.wheelDefHiTemp2Field;
            }
            set {
                this.wheelDefHiTemp2Field = value;
            }
        }
        
        public int WheelMaxCount {
            get {
                return this.wheelMaxCountField;
            }
            set {
                this.wheelMaxCountField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    public class DisplaySettings {
        
        private int displayContrastField;
        
        private bool displayAlertEnabledField;
        
        private bool displayPresentField;
        
        private uint displayIDField;
        
        private int displayFirmwareField;
        
        private int displayHardwareField;
        
        private int displayBootField;
        
        public int DisplayContrast {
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
        
        public bool DisplayPresent {
            get {
                return this.displayPresentField;
            }
            set {
                this.displayPresentField = value;
            }
        }
        
        public uint DisplayID {
            get {
                return this.displayIDField;
            }
            set {
                this.displayIDField = value;
            }
        }
        
        public int DisplayFirmware {
            get {
                return this.displayFirmwareField;
            }
            set {
                this.displayFirmwareField = value;
            }
        }
        
        public int DisplayHardware {
            get {
                return this.displayHardwareField;
            }
            set {
                this.displayHardwareField = value;
            }
        }
        
        public int DisplayBoot {
            get {
                return this.displayBootField;
            }
            set {
                this.displayBootField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    public class CellularSettings {
        
        private string aPNField;

        private string aPNUsernameField;

        private string aPNPasswordField;

        private bool roamEnabledField;

        private string iMSIField;

        public string APN {
            get {
                return this.aPNField;
            }
            set {
                this.aPNField = value;
            }
        }

        public string APNUsername {
            get {
                return this.aPNUsernameField;
            }
            set {
                this.aPNUsernameField = value;
            }
        }

        public string APNPassword {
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

        public string IMSI {
            get {
                return this.iMSIField;
            }
            set {
                this.iMSIField = value;
            }
        }

    }



    [System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    public class NetworkSettings {
        
        private string hostNameField;

        private int hostPortField;

        private int controlField;

        private int intervalField;

        private bool dNSSupportedField;

        private string primaryDNSField;

        private string secondaryDNSField;

        private string gatewayField;

        private string subnetField;

        private bool dHCPEnabledField;

        private string netIPField;

        private int dHCPSupportedField;

        private int listenPortField;

        public string HostName {
            get {
                return this.hostNameField;
            }
            set {
                this.hostNameField = value;
            }
        }

        public int HostPort {
            get {
                return this.hostPortField;
            }
            set {
                this.hostPortField = value;
            }
        }

        public int Control {
            get {
                return this.controlField;
            }
            set {
                this.controlField = value;
            }
        }

        public int Interval {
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

        public string PrimaryDNS {
            get {
                return this.primaryDNSField;
            }
            set {
                this.primaryDNSField = value;
            }
        }

        public string SecondaryDNS {
            get {
                return this.secondaryDNSField;
            }
            set {
                this.secondaryDNSField = value;
            }
        }

        public string Gateway {
            get {
                return this.gatewayField;
            }
            set {
                this.gatewayField = value;
            }
        }

        public string Subnet {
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

        public string NetIP {
            get {
                return this.netIPField;
            }
            set {
                this.netIPField = value;
            }
        }

        public int DHCPSupported {
            get {
                return this.dHCPSupportedField;
            }
            set {
                this.dHCPSupportedField = value;
            }
        }

        public int ListenPort {
            get {
                return this.listenPortField;
            }
            set {
                this.listenPortField = value;
            }
        }
    }


 }
