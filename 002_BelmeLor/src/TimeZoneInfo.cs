/*
 * Represents a time zone as a whole number of hours and converts UTC times by adding that many
 * hours, with no daylight-saving rules.
 */
using System;

namespace BelmeLor
{
    public class TimeZoneInfo
    {
        public int offset;

        public TimeZoneInfo(int offset)
        {
            this.offset = offset;
        }

        public static TimeZoneInfo Utc
        {
            get { return new TimeZoneInfo(0); }
        }

        public static TimeZoneInfo Local
        {
            get
            {
                // The local offset is rounded to whole hours with Math.Round, which rounds halves
                // to even, so +5:30 becomes 6.
                int hours = (int)Math.Round((DateTime.Now - DateTime.UtcNow).TotalHours);
                return new TimeZoneInfo(hours);
            }
        }

        public static DateTime ConvertTimeFromUtc(DateTime dtBase, TimeZoneInfo tzi)
        {
            return dtBase.AddHours(tzi.offset);
        }
    }
}
