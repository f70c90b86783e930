/*
 * Pins the date encodings that DataConv uses: the unit clock word, the packed binary date and the
 * count of seconds since 2000.
 */
using System;
using BelmeLor;
using Xunit;

namespace Tests.Library
{
    public class DateEncodingTests
    {
        [Fact]
        public void UnitClockIsBinaryCodedDecimalToTheMinute()
        {
            var t = new DateTime(2019, 11, 28, 23, 47, 35);
            uint rtc = DataConv.RTCH2D(t);
            Assert.Equal(0x198D11C7u, rtc);
            // The clock keeps only minutes, so the 35 seconds come back as 0.
            Assert.Equal(new DateTime(2019, 11, 28, 23, 47, 0), DataConv.RTCD2H(rtc));
            // A date before 2000 encodes as 0.
            Assert.Equal(0u, DataConv.RTCH2D(new DateTime(1999, 12, 31)));
        }

        [Fact]
        public void PackedDateKeepsSecondsAndZeroMeansNoDate()
        {
            var t = new DateTime(2031, 2, 3, 4, 5, 6);
            Assert.Equal(t, DataConv.BinaryToDate(DataConv.DateToBinary(t)));
            // Both 0 and all bits set read back as NULL_TIME instead of a date.
            Assert.Equal(DataConv.NULL_TIME, DataConv.BinaryToDate(0));
            Assert.Equal(DataConv.NULL_TIME, DataConv.BinaryToDate(0xFFFFFFFF));
        }

        [Fact]
        public void SecondsSince2000()
        {
            // 86401 is one day of 86400 seconds plus one second.
            Assert.Equal(new DateTime(2000, 1, 2, 0, 0, 1), DataConv.Y2KOToDate(86401));
            Assert.Equal(86401u, DataConv.DateToY2KO(new DateTime(2000, 1, 2, 0, 0, 1)));
        }
    }
}
