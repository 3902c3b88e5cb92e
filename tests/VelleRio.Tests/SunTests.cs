/*
 * Uses xUnit to check Sun against almanac values for New York, within a two-minute tolerance. It
 * also checks polar night and midnight sun at Tromsø, the shift that time zone and daylight saving
 * make in local rise times, and that one UTC instant gives one position whichever zone it is
 * written in.
 */
using System;
using Xunit;

namespace VelleRio.Tests
{
    public class SunTests
    {
        /// <summary>
        /// The tolerance is in hours, the unit of eventTimeDbl: 2/60 is about 0.0333.
        /// </summary>
        private const double TwoMinutes = 2.0 / 60.0;

        // New York, 2026-12-14, EST (TZ -5, no daylight saving); almanac times in local hours.
        private const double NewYorkLongitude = -74.006;
        private const double NewYorkLatitude = 40.7128;

        /// <summary>
        /// Checks eventOccurred first, so a missing event fails with a clear message rather than on
        /// its time. For example, 7 + 12/60 = 7.2 h accepts any time from about 7.1667 to 7.2333.
        /// </summary>
        private static void AssertNear(double expectedHours, Sun.RiseOrSetEvent e)
        {
            Assert.True(e.eventOccurred);
            Assert.InRange(e.eventTimeDbl, expectedHours - TwoMinutes, expectedHours + TwoMinutes);
        }

        [Fact]
        public void SunRiseSet_NewYork_MatchesAlmanac()
        {
            Sun sun = new Sun();
            sun.SunRiseSet(new DateTime(2026, 12, 14), 0, -5, NewYorkLongitude, NewYorkLatitude);

            AssertNear(7 + 12 / 60.0, sun.HorizonSunRise);
            AssertNear(16 + 29 / 60.0, sun.HorizonSunSet);
            AssertNear(6 + 41 / 60.0, sun.CivilSunRise);
            AssertNear(17 + 0 / 60.0, sun.CivilSunSet);
            AssertNear(6 + 6 / 60.0, sun.NauticalSunRise);
            AssertNear(17 + 35 / 60.0, sun.NauticalSunSet);
            AssertNear(5 + 34 / 60.0, sun.AstroSunRise);
            AssertNear(18 + 7 / 60.0, sun.AstroSunSet);
            // This also checks the string form, a zero-padded HH:mm.
            Assert.Equal("07:12", sun.HorizonSunRise.eventTimeStr);
        }

        [Fact]
        public void SunRADec_NewYork_MatchesAlmanac()
        {
            double ra = 0, dec = 0, au = 0;
            // The arguments go in this order: day, month, year, hour, minute, zone offset and
            // daylight-saving flag, so this is 07:00 EST.
            new Sun().SunRADec(14, 12, 2026, 7, 0, -5, 0, ref ra, ref dec, ref au);

            // RA is in hours, declination in degrees and distance in AU.
            Assert.InRange(ra, 17.43, 17.49);
            Assert.InRange(dec, -23.26, -23.18);
            Assert.InRange(au, 0.982, 0.986);
        }

        // Tromsø: polar night at the December solstice, midnight sun at the June solstice.
        [Theory]
        [InlineData(12, Sun.gNeverRises)]
        [InlineData(6, Sun.gNeverSets)]
        public void SunRiseSet_PolarDay_ReportsNoEvent(int month, string expected)
        {
            Sun sun = new Sun();
            // The 21st of the month is near each solstice; the zone is UTC+1 with no daylight
            // saving.
            sun.SunRiseSet(new DateTime(2026, month, 21), 0, 1, 18.95, 69.65);

            // Both events of the pair must report no occurrence and carry the same constant.
            Assert.False(sun.HorizonSunRise.eventOccurred);
            Assert.Equal(expected, sun.HorizonSunRise.eventTimeStr);
            Assert.False(sun.HorizonSunSet.eventOccurred);
            Assert.Equal(expected, sun.HorizonSunSet.eventTimeStr);
        }

        [Fact]
        public void SunRiseSet_ShiftsByTimeZoneAndDaylightSaving()
        {
            Sun est = new Sun();
            est.SunRiseSet(new DateTime(2026, 12, 14), 0, -5, NewYorkLongitude, NewYorkLatitude);
            Sun summerUtc = new Sun();
            summerUtc.SunRiseSet(new DateTime(2026, 12, 14), 1, 0, NewYorkLongitude, NewYorkLatitude);

            // The same sunrise instant reads 6 hours later on the second clock: 5 from the zone
            // difference plus 1 from daylight saving. It is compared to 9 decimal places.
            Assert.Equal(6.0, summerUtc.HorizonSunRise.eventTimeDbl - est.HorizonSunRise.eventTimeDbl, 9);
        }

        [Fact]
        public void SunRADec_SameInstantInTwoZones_GivesSamePosition()
        {
            double ra1 = 0, dec1 = 0, au1 = 0, ra2 = 0, dec2 = 0, au2 = 0;
            Sun sun = new Sun();
            sun.SunRADec(14, 12, 2026, 12, 0, 0, 0, ref ra1, ref dec1, ref au1);
            // 01:00 on the next day at UTC+12 with daylight saving is 12:00 UTC.
            sun.SunRADec(15, 12, 2026, 1, 0, 12, 1, ref ra2, ref dec2, ref au2);

            // Exact equality, with no tolerance, expects both calls to produce identical doubles
            // for the same instant.
            Assert.Equal(ra1, ra2);
            Assert.Equal(dec1, dec2);
            Assert.Equal(au1, au2);
        }
    }
}
