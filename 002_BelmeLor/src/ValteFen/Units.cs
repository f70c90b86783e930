/*
 * Pressure and temperature unit enums that XmlSerializer writes by member name, so renaming a
 * member changes the serialized XML.
 */
namespace ValteFen
{
    /// <remarks/>
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://belmelor.com/")]
    public enum PressureUnits {
        PSI,
        kPa,
    }

    /// <remarks/>
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://belmelor.com/")]
    public enum TemperatureUnits {
        Fahrenheit,
        Celsius,
    }
}
