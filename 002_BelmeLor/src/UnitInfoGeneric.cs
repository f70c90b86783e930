/*
 * Adds firmware, hardware and boot versions and a name to unit info; the constructor creates each
 * version object, so none of them starts null.
 */
using BelmeLor.Coms.Command;

namespace BelmeLor
{
    [System.Xml.Serialization.XmlInclude(typeof(TMSVersion))]
    public class UnitInfoGeneric : UnitInfo
    {
        public TMSVersion Firmware;
        public TMSVersion Hardware;
        public TMSVersion Boot;
        public string Name;

        public UnitInfoGeneric() : base()
        {
            Firmware = new TMSVersion();
            Hardware = new TMSVersion();
            Boot = new TMSVersion();
        }
    }
}
