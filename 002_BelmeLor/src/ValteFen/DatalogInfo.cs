namespace ValteFen
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://belmelor.com/")]
    public class DatalogInfo
    {
        private uint unitIDField;
        private string unitNameField;
        private string fileNameField;
        private byte[] templateTypeField;
        private byte[] templatePosSizeField;
        private byte[] templatePosIndexField;
        private System.DateTime genStampField;
        private System.DateTime startTimeField;
        private System.DateTime endTimeField;

        public uint UnitID
        {
            get { return this.unitIDField; }
            set { this.unitIDField = value; }
        }

        public string UnitName
        {
            get { return this.unitNameField; }
            set { this.unitNameField = value; }
        }

        public string FileName
        {
            get { return this.fileNameField; }
            set { this.fileNameField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
        public byte[] TemplateType
        {
            get { return this.templateTypeField; }
            set { this.templateTypeField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
        public byte[] TemplatePosSize
        {
            get { return this.templatePosSizeField; }
            set { this.templatePosSizeField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
        public byte[] TemplatePosIndex
        {
            get { return this.templatePosIndexField; }
            set { this.templatePosIndexField = value; }
        }

        public System.DateTime genStamp
        {
            get { return this.genStampField; }
            set { this.genStampField = value; }
        }

        public System.DateTime startTime
        {
            get { return this.startTimeField; }
            set { this.startTimeField = value; }
        }

        public System.DateTime endTime
        {
            get { return this.endTimeField; }
            set { this.endTimeField = value; }
        }

        public DatalogInfo()
        {
        }
    }
}
