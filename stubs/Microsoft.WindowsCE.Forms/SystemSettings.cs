// Stand-in for Microsoft.WindowsCE.Forms (.NET Compact Framework): SystemSettings and
// ScreenOrientation, as far as MobileUtils uses them.
namespace Microsoft.WindowsCE.Forms
{
    /// <summary>
    /// Screen rotation from the natural (portrait) position.
    /// </summary>
    public enum ScreenOrientation
    {
        Angle0,
        Angle90
    }

    /// <summary>
    /// Device-wide settings. A desktop has no rotating screen, so the orientation is only kept:
    /// the value set is the value read back. It starts at Angle0, the natural position.
    /// </summary>
    public static class SystemSettings
    {
        private static ScreenOrientation screenOrientation = ScreenOrientation.Angle0;

        public static ScreenOrientation ScreenOrientation
        {
            get { return screenOrientation; }
            set { screenOrientation = value; }
        }
    }
}
