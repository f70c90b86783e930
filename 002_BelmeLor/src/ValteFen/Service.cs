using BelmeLor.Coms;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace ValteFen
{
    /// <remarks/>
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UnitConfiguration))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Vehicle))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VehicleType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WheelType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AreaSettings))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://belmelor.com/")]
    public class Equipment {
        private uint idField;
        private string nameField;

        /// <remarks/>
        public uint ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }

    /// <remarks/>
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://belmelor.com/")]
    public class UnitConfiguration : Equipment {
        private int configIDField;
        private int userIDField;
        private System.DateTime propagationTimeField;
        private string settingsField;

        /// <remarks/>
        public int configID {
            get {
                return this.configIDField;
            }
            set {
                this.configIDField = value;
            }
        }

        /// <remarks/>
        public int UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }

        /// <remarks/>
        public System.DateTime PropagationTime {
            get {
                return this.propagationTimeField;
            }
            set {
                this.propagationTimeField = value;
            }
        }

        /// <remarks/>
        public string Settings {
            get {
                return this.settingsField;
            }
            set {
                this.settingsField = value;
            }
        }
    }

    /// <remarks/>
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://belmelor.com/")]
    public class Vehicle : Equipment {
        private int vehicleTypeIDField;
        private int positionField;
        private int customTemplateIDField;
        private int templateTypeField;
        private Wheel[] wheelsField;
        private int motionIDField;
        private bool motionEnabledField;

        /// <remarks/>
        public int VehicleTypeID {
            get {
                return this.vehicleTypeIDField;
            }
            set {
                this.vehicleTypeIDField = value;
            }
        }

        /// <remarks/>
        public int Position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }

        /// <remarks/>
        public int CustomTemplateID {
            get {
                return this.customTemplateIDField;
            }
            set {
                this.customTemplateIDField = value;
            }
        }

        /// <remarks/>
        public int TemplateType {
            get {
                return this.templateTypeField;
            }
            set {
                this.templateTypeField = value;
            }
        }

        /// <remarks/>
        public Wheel[] Wheels {
            get {
                return this.wheelsField;
            }
            set {
                this.wheelsField = value;
            }
        }

        /// <remarks/>
        public int MotionID {
            get {
                return this.motionIDField;
            }
            set {
                this.motionIDField = value;
            }
        }

        /// <remarks/>
        public bool MotionEnabled {
            get {
                return this.motionEnabledField;
            }
            set {
                this.motionEnabledField = value;
            }
        }
    }

    /// <remarks/>
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://belmelor.com/")]
    public class Wheel {
        private int positionField;
        private bool enabledField;
        private string serialField;
        private int sensorIDField;
        private string wheelSettingsField;
        private int pressureTrimField;
        private int wheelTypeIDField;

        /// <remarks/>
        public int Position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }

        /// <remarks/>
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }

        /// <remarks/>
        public string Serial {
            get {
                return this.serialField;
            }
            set {
                this.serialField = value;
            }
        }

        /// <remarks/>
        public int SensorID {
            get {
                return this.sensorIDField;
            }
            set {
                this.sensorIDField = value;
            }
        }

        /// <remarks/>
        public string WheelSettings {
            get {
                return this.wheelSettingsField;
            }
            set {
                this.wheelSettingsField = value;
            }
        }

        /// <remarks/>
        public int PressureTrim {
            get {
                return this.pressureTrimField;
            }
            set {
                this.pressureTrimField = value;
            }
        }

        /// <remarks/>
        public int WheelTypeID {
            get {
                return this.wheelTypeIDField;
            }
            set {
                this.wheelTypeIDField = value;
            }
        }
    }

    /// <remarks/>
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://belmelor.com/")]
    public class WheelType : Equipment {
        private string wheelSettingsField;

        /// <remarks/>
        public string WheelSettings {
            get {
                return this.wheelSettingsField;
            }
            set {
                this.wheelSettingsField = value;
            }
        }
    }

    /// <remarks/>
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://belmelor.com/")]
    public class VehicleType : Equipment {
        private int displayModeField;
        private int wheelCountField;
        private uint[] wheelsField;

        /// <remarks/>
        public int DisplayMode {
            get {
                return this.displayModeField;
            }
            set {
                this.displayModeField = value;
            }
        }

        /// <remarks/>
        public int WheelCount {
            get {
                return this.wheelCountField;
            }
            set {
                this.wheelCountField = value;
            }
        }

        /// <remarks/>
        public uint[] Wheels {
            get {
                return this.wheelsField;
            }
            set {
                this.wheelsField = value;
            }
        }
    }

    /// <remarks/>
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://belmelor.com/")]
    public class AreaSettings : Equipment {
        private int atmosphereField;
        private bool realTimeCalibrationField;
        private int rtcRegionCodeField;
        private string defaultUnitSettingsField;
        private PressureUnits pressureUnitsField;
        private TemperatureUnits temperatureUnitsField;

        /// <remarks/>
        public int Atmosphere {
            get {
                return this.atmosphereField;
            }
            set {
                this.atmosphereField = value;
            }
        }

        /// <remarks/>
        public bool RealTimeCalibration {
            get {
                return this.realTimeCalibrationField;
            }
            set {
                this.realTimeCalibrationField = value;
            }
        }

        /// <remarks/>
        public int RtcRegionCode {
            get {
                return this.rtcRegionCodeField;
            }
            set {
                this.rtcRegionCodeField = value;
            }
        }

        /// <remarks/>
        public string DefaultUnitSettings {
            get {
                return this.defaultUnitSettingsField;
            }
            set {
                this.defaultUnitSettingsField = value;
            }
        }

        /// <remarks/>
        public PressureUnits PressureUnits {
            get {
                return this.pressureUnitsField;
            }
            set {
                this.pressureUnitsField = value;
            }
        }

        /// <remarks/>
        public TemperatureUnits TemperatureUnits {
            get {
                return this.temperatureUnitsField;
            }
            set {
                this.temperatureUnitsField = value;
            }
        }
    }
}
