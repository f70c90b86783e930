using System.Windows.Forms;

namespace ElroFen.Dialogs
{
    /// <summary>
    /// The explicit values 0 to 10 stay fixed if members are reordered. HEX_CAPS_ONLY is hex
    /// input in capital letters only, beside the plain HEX_NUMBER.
    /// </summary>
    public enum Restriction_mode
    {
        SENSORID=0,
        PRESSURE_1BIT1KPA=1,
        PRESSURE_1BIT6KPA=2,
        UNSIGNED_INT=3,
        SIGNED_INT=4,
        PASSWORD_SHOW_DISABLE_CHK=5,
        PASSWORD_DONT_SHOW_DISABLE_CHK=6,
        TEMPERATURE=7,
        FOUR_OCTET=8,
        HEX_NUMBER=9,
        HEX_CAPS_ONLY=10
    };
}
