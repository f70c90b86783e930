namespace BelmeLor
{
    /// <summary>
    /// The XML-serialisable base of the unit-info records.
    /// </summary>
    public class UnitInfo
    {
    }
}
