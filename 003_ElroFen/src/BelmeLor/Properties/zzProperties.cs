/*
 * Declares an empty internal class with only a do-nothing constructor.
 */
namespace BelmeLor.Properties
{
    class zzProperties
    {

        public zzProperties()
        {
        }

    }
}
