/*
 * Plain holder for one GPS reading, with the coordinates also formatted as fixed six-decimal text.
 */
namespace BelmeLor.Coms.Command
{
    public class GPSData
    {
        public int gpsfix;
        public int gpserror;
        public int gpsheading;
        public int gpsspeed;
        public double gpslong;
        public double gpslat;

        public byte[] rawdata;

        /// <summary>
        /// A fixed culture makes the decimal separator a point whatever the current culture is.
        /// </summary>
        System.Globalization.CultureInfo stdculture = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");


        public string gpsLongString
        {
            get
            {
                return gpslong.ToString("0.000000", stdculture);
            }
        }

        public string gpsLatString
        {
            get
            {
                return gpslat.ToString("0.000000", stdculture);
            }
        }
    }
}
