namespace BelmeLor {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="belmelor.com", IsNullable=false)]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="belmelor.com")]
    public class WHTemplate {
        private WHPosition[] wheelsField;
        
        private AXPosition[] axlesField;
        
        private PLYPosition[] shapesField;
        
        private LBLPosition[] labelsField;
        
        private bool isGraphicalModeField;
        
        private int templateWidthField;
        
        private int templateHeightField;
        
        private int templateIDField;
        
        private string templateNameField;
        
        private float wheelWidthField;
        
        private float wheelHeightField;
        
        private bgImage[] imagesField;
        
        private int minSizeForBGImagesField;
        
        private int minSizeForLabelsField;
        
        private bool individuallySizedWheelsField;

        private bool individuallyNamedWheelsField;

        [System.Xml.Serialization.XmlElementAttribute("Wheels")]
        public WHPosition[] Wheels {
            get {
                return this.wheelsField;
            }
            set {
                this.wheelsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Axles")]
        public AXPosition[] Axles {
            get {
                return this.axlesField;
            }
            set {
                this.axlesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("shapes")]
        public PLYPosition[] shapes {
            get {
                return this.shapesField;
            }
            set {
                this.shapesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("labels")]
        public LBLPosition[] labels {
            get {
                return this.labelsField;
            }
            set {
                this.labelsField = value;
            }
        }
        
        public bool isGraphicalMode {
            get {
                return this.isGraphicalModeField;
            }
            set {
                this.isGraphicalModeField = value;
            }
        }
        
        public int templateWidth {
            get {
                return this.templateWidthField;
            }
            set {
                this.templateWidthField = value;
            }
        }
        
        public int templateHeight {
            get {
                return this.templateHeightField;
            }
            set {
                this.templateHeightField = value;
            }
        }
        
        public int templateID {
            get {
                return this.templateIDField;
            }
            set {
                this.templateIDField = value;
            }
        }
        
        public string templateName {
            get {
                return this.templateNameField;
            }
            set {
                this.templateNameField = value;
            }
        }
        
        public float wheelWidth {
            get {
                return this.wheelWidthField;
            }
            set {
                this.wheelWidthField = value;
            }
        }
        
        public float wheelHeight {
            get {
                return this.wheelHeightField;
            }
            set {
                this.wheelHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Images")]
        public bgImage[] Images {
            get {
                return this.imagesField;
            }
            set {
                this.imagesField = value;
            }
        }
        
        public int minSizeForBGImages {
            get {
                return this.minSizeForBGImagesField;
            }
            set {
                this.minSizeForBGImagesField = value;
            }
        }
        
        public int minSizeForLabels {
            get {
                return this.minSizeForLabelsField;
            }
            set {
                this.minSizeForLabelsField = value;
            }
        }
        
        public bool IndividuallySizedWheels {
            get {
                return this.individuallySizedWheelsField;
            }
            set {
                this.individuallySizedWheelsField = value;
            }
        }
        
        public bool IndividuallyNamedWheels {
            get {
                return this.individuallyNamedWheelsField;
            }
            set {
                this.individuallyNamedWheelsField = value;
            }
        }

        /// <summary>
        /// Get name of this Vehicle template
        /// </summary>
        public string Name
        {
            get { return this.templateName; }
        }

        public string GetPositionName(int pos)
        {
            return this.Wheels[pos].name;
        }

    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
    public class WHPosition {
        
        private float xCenField;
        
        private float yCenField;
        
        private int typeField;
        
        private float widthField;
        
        private float heightField;
        
        private int positionField;
        
        private string nameField;
        
        public float xCen {
            get {
                return this.xCenField;
            }
            set {
                this.xCenField = value;
            }
        }
        
        public float yCen {
            get {
                return this.yCenField;
            }
            set {
                this.yCenField = value;
            }
        }
        
        public int type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        public float Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        public float Height {
            get {
                return this.heightField;
            }
            set {
                this.heightField = value;
            }
        }
        
        public int position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
    public class bgImage {
        
        private float xCenField;
        
        private float yCenField;
        
        private float widthRatioField;
        
        private string filenameField;
        
        public float xCen {
            get {
                return this.xCenField;
            }
            set {
                this.xCenField = value;
            }
        }
        
        public float yCen {
            get {
                return this.yCenField;
            }
            set {
                this.yCenField = value;
            }
        }
        
        public float widthRatio {
            get {
                return this.widthRatioField;
            }
            set {
                this.widthRatioField = value;
            }
        }
        
        public string filename {
            get {
                return this.filenameField;
            }
            set {
                this.filenameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
    public class LBLPosition {
        
        private float xLocField;
        
        private float yLocField;
        
        private int colorField;
        
        private float sizeField;
        
        private string textField;
        
        public float xLoc {
            get {
                return this.xLocField;
            }
            set {
                this.xLocField = value;
            }
        }
        
        public float yLoc {
            get {
                return this.yLocField;
            }
            set {
                this.yLocField = value;
            }
        }
        
        public int color {
            get {
                return this.colorField;
            }
            set {
                this.colorField = value;
            }
        }
        
        public float size {
            get {
                return this.sizeField;
            }
            set {
                this.sizeField = value;
            }
        }
        
        public string text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
    public class PLYPosition {
        
        private int clrBorderField;
        
        private int clrFillField;
        
        private Pt[] ptsField;
        
        public int clrBorder {
            get {
                return this.clrBorderField;
            }
            set {
                this.clrBorderField = value;
            }
        }
        
        public int clrFill {
            get {
                return this.clrFillField;
            }
            set {
                this.clrFillField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Pts")]
        public Pt[] Pts {
            get {
                return this.ptsField;
            }
            set {
                this.ptsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="belmelor.com")]
    public class AXPosition {
        
        private float xField;
        
        private float yField;
        
        private float widthField;
        
        private float heightField;
        
        public float X {
            get {
                return this.xField;
            }
            set {
                this.xField = value;
            }
        }
        
        public float Y {
            get {
                return this.yField;
            }
            set {
                this.yField = value;
            }
        }
        
        public float Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }

        public float Height
        {
            get
            {
                return this.heightField;
            }
            set
            {
                this.heightField = value;
            }
        }
    }
}
