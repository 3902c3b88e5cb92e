using System;
using System.Globalization;
using Microsoft.VisualBasic;

namespace VelleRio
{
    /// <summary>
    /// The Sun object provides the neccesary calculations to derive the
    /// information about the sun, with respect to the Earth.
    /// </summary>
    public class Sun
    {
        public enum RiseOrSetEventType
        {
            rise,
            sets
        }

        /// <summary>
        /// The properties return this struct by value, so changing a returned copy does not touch
        /// the stored result.
        /// </summary>
        public struct RiseOrSetEvent
        {
            public RiseOrSetEventType eventType;
            public DateTime eventDate;
            public bool eventOccurred;
            public int eventTimeHrs;
            public int eventTimeMins;
            public string eventTimeStr;
            public double eventTimeDbl;
        }

        private RiseOrSetEvent mHorizonSunRise;
        private RiseOrSetEvent mHorizonSunSet;
        private RiseOrSetEvent mAstroSunRise;
        private RiseOrSetEvent mAstroSunSet;
        private RiseOrSetEvent mCivilsunRise;
        private RiseOrSetEvent mCivilsunSet;
        private RiseOrSetEvent mNauticalSunRise;
        private RiseOrSetEvent mNauticalSunSet;

        /// <summary>
        /// RADS holds degrees per radian, about 57.2958, so multiplying radians by it gives
        /// degrees. DEGS is its inverse.
        /// </summary>
        public const double RADS = 180 / Math.PI;
        public const double DEGS = 1 / RADS;
        public RiseOrSetEvent HorizonSunRise
        {
            get
            {
                return mHorizonSunRise;
            }
        }

        public RiseOrSetEvent HorizonSunSet
        {
            get
            {
                return mHorizonSunSet;
            }
        }

        public RiseOrSetEvent AstroSunRise
        {
            get
            {
                return mAstroSunRise;
            }
        }

        public RiseOrSetEvent AstroSunSet
        {
            get
            {
                return mAstroSunSet;
            }
        }

        public RiseOrSetEvent CivilSunRise
        {
            get
            {
                return mCivilsunRise;
            }
        }

        public RiseOrSetEvent CivilSunSet
        {
            get
            {
                return mCivilsunSet;
            }
        }

        public RiseOrSetEvent NauticalSunRise
        {
            get
            {
                return mNauticalSunRise;
            }
        }

        public RiseOrSetEvent NauticalSunSet
        {
            get
            {
                return mNauticalSunSet;
            }
        }

        private const double gSunZenithStandard = 90.8333; // sunrise/set is considered to occur when the Sun's center is 90 degrees 50’, which accounts for refraction at standard condition
        private const double gSunZenithCivil = 96.0; // civil twilight begins/ends when Sun is 6° below the horizon.
        private const double gSunZenithNautical = 102.0; // nautical twilight begins/ends when the Sun is 12° below the horizon.
        private const double gSunZenithAstronomical = 108.0; // astronomical twilight
        public const string gNeverSets = "Never Sets"; // 24hrs of daylight
        public const string gNeverRises = "Never Rises"; // 24hrs of darkness

        /// <param name="pDate">Date to check.</param>
        /// <param name="pDS">Daylight Saving 0 or +1 hour</param>
        /// <param name="pTZ">Time Zone, hour offset from UTC.</param>
        /// <param name="pLongitude">Longitude in Decimal Degrees</param>
        /// <param name="pLatitude">Latitude in Decimal Degrees</param>
        /// <remarks>
        /// Calculates the rise and set times of the sun using the dates longitude and latitude.
        /// Results are as Time string in the selected Time Zone and Daylight Save status.
        /// </remarks>
        public void SunRiseSet(DateTime pDate, int pDS, double pTZ, double pLongitude, double pLatitude)
        {
            // based on http://www.srrb.noaa.gov/highlights/sunrise/calcdetails.html

            double iTimeZoneOffset = pDS + pTZ;

            // 90.8333 Horizon events
            CalcRiseAndSet(pDate, RiseOrSetEventType.rise, pLatitude, pLongitude, gSunZenithStandard, iTimeZoneOffset, ref mHorizonSunRise);
            CalcRiseAndSet(pDate, RiseOrSetEventType.sets, pLatitude, pLongitude, gSunZenithStandard, iTimeZoneOffset, ref mHorizonSunSet);

            // 108 Astronomical
            CalcRiseAndSet(pDate, RiseOrSetEventType.rise, pLatitude, pLongitude, gSunZenithAstronomical, iTimeZoneOffset, ref mAstroSunRise);
            CalcRiseAndSet(pDate, RiseOrSetEventType.sets, pLatitude, pLongitude, gSunZenithAstronomical, iTimeZoneOffset, ref mAstroSunSet);

            // 96 Civil
            CalcRiseAndSet(pDate, RiseOrSetEventType.rise, pLatitude, pLongitude, gSunZenithCivil, iTimeZoneOffset, ref mCivilsunRise);
            CalcRiseAndSet(pDate, RiseOrSetEventType.sets, pLatitude, pLongitude, gSunZenithCivil, iTimeZoneOffset, ref mCivilsunSet);

            // 102 Nautical
            CalcRiseAndSet(pDate, RiseOrSetEventType.rise, pLatitude, pLongitude, gSunZenithNautical, iTimeZoneOffset, ref mNauticalSunRise);
            CalcRiseAndSet(pDate, RiseOrSetEventType.sets, pLatitude, pLongitude, gSunZenithNautical, iTimeZoneOffset, ref mNauticalSunSet);
        }

        private void CalcRiseAndSet(DateTime pDate, RiseOrSetEventType pSetOrRise, double pLatitude, double plongitude, double pZenith, double pOffset, ref RiseOrSetEvent pEvent)
        {
            // modified from http://www.srrb.noaa.gov/highlights/sunrise/sunrise.html

            // first calculate the day of the year
            // as year contains leap years we need to include the month calcs
            // http://games.groups.yahoo.com/group/deft/message/325

            pEvent.eventType = pSetOrRise; // remember which one we calculated
            pEvent.eventDate = pDate;

            // Reset every field so nothing from a previous call survives into either early-return
            // branch.
            pEvent.eventOccurred = true;
            pEvent.eventTimeHrs = 0;
            pEvent.eventTimeMins = 0;
            pEvent.eventTimeStr = "";
            pEvent.eventTimeDbl = 0.0;

            double N1 = Math.Floor(275 * pDate.Month / 9.0); // first calc
            double N2 = Math.Floor((pDate.Month + 9) / 12.0); // second calc
            // N3 is 1 when the year is divisible by 4 and 2 otherwise. For 1 March in a year not
            // divisible by 4: N1 = 91, N2 = 1, N3 = 2, so N = 91 - 2 + 1 - 30 = 60.
            double N3 = (1 + Math.Floor((pDate.Year - 4 * Math.Floor(pDate.Year / 4.0) + 2) / 3.0)); // third calc
            double N = N1 - (N2 * N3) + pDate.Day - 30; // day of the year

            // The Earth turns 15 degrees of longitude per hour.
            double lngHour = plongitude / 15.0; // convert longitude to hour

            // calculate approximate time
            double t = 0;
            if (pSetOrRise == RiseOrSetEventType.rise)
            {
                // Rise is first guessed at 06:00 and set at 18:00 local mean time, shifted by
                // longitude. This gives the day-of-year time used by the anomaly formula.
                t = N + ((6 - lngHour) / 24); // if rise time is desired
            }
            else
            {
                t = N + ((18 - lngHour) / 24); // if set time is desired
            }

            // calculate Sun’s mean anomaly
            double M = (0.9856 * t) - 3.289; // degs

            // calculate Sun’s true longitude
            double L = M + (1.916 * Math.Sin(DegreesToRads(M))) + (0.02 * Math.Sin(DegreesToRads(2 * M))) + 282.634;
            L = Normalise0to360(L);

            //calculate Sun’s right ascension
            double RA = RADS * Math.Atan((0.91764 * Math.Tan(DegreesToRads(L))));
            RA = Normalise0to360(RA);

            // right ascension value needs to be in the same quadrant as L
            double Lquadrant = (Math.Floor((L / 90.0))) * 90;
            double RAquadrant = (Math.Floor((RA / 90.0))) * 90;
            // Atan only returns -90..90 degrees, so RA is moved into L's 90-degree quadrant. For L
            // = 200, RA is about 18.45 and lands in quadrant 0 while L is in 180, so RA becomes
            // about 198.45.
            RA = RA + (Lquadrant - RAquadrant);

            // right ascension value needs to be converted into hours
            RA = RA / 15.0;

            // 0.39782 is the sine of the ecliptic obliquity, about 23.44 degrees.
            double sinDec = 0.39782 * Math.Sin(DegreesToRads(L));
            double cosDec = Math.Cos(Math.Asin(sinDec));

            // calculate the Sun’s local hour angle
            double cosH = (Math.Cos(DegreesToRads(pZenith)) - (sinDec * Math.Sin(DegreesToRads(pLatitude)))) / (cosDec * Math.Cos(DegreesToRads(pLatitude)));

            // |cosH| > 1 means the Sun never crosses pZenith on this date. The event then keeps
            // eventOccurred false, zero times and one of the two marker strings, and returns
            // before any time is derived.
            if (cosH > 1)
            {
                // the sun never rises on this location (on the specified date)
                pEvent.eventOccurred = false;
                pEvent.eventTimeStr = gNeverRises;
                pEvent.eventTimeHrs = 0;
                pEvent.eventTimeMins = 0;
                pEvent.eventTimeDbl = 0;
                return;
            }
            else if (cosH < (-1))
            {
                // the sun never sets on this location (on the specified date)
                pEvent.eventOccurred = false;
                pEvent.eventTimeStr = gNeverSets;
                pEvent.eventTimeHrs = 0;
                pEvent.eventTimeMins = 0;
                pEvent.eventTimeDbl = 0;
                return;
            }

            //finish calculating H and convert into hours
            double H = 0;
            if (pSetOrRise == RiseOrSetEventType.rise)
            {
                // For rise the hour angle is taken on the eastern side, which is 360 minus the set
                // angle.
                H = 360 - (RADS * Math.Acos(cosH)); // if rise time is desired
            }
            else
            {
                H = RADS * Math.Acos(cosH); // if set time is desired
            }

            H = H / 15.0;

            // calculate local mean time
            double T = H + RA - (0.06571 * t) - 6.622;

            //adjust back to UTC
            double UT = T - lngHour;
            // Normalise before and after adding the zone offset, since either step can leave
            // 0..24. For example 23.5 + 2 = 25.5 becomes 1.5. A value of exactly 24 is left
            // unchanged.
            UT = Normalise0to24(UT);
            UT = UT + pOffset;
            UT = Normalise0to24(UT);

            // The value returned occurs during the UTC date
            // get the decimal that we can use to create an accurate time,
            pEvent.eventTimeDbl = UT; // eg 13.56
            double iSecs = 0;
            // Seconds round to 2 places and carry into minutes and hours. A value within 0.005 s
            // of 24 gives hour 24, minute 0.
            DecimalToHMS(UT, ref pEvent.eventTimeHrs, ref pEvent.eventTimeMins, ref iSecs); // eg 13, 34, 4.4
            // Seconds are dropped, not rounded, in the HH:mm string.
            pEvent.eventTimeStr = Strings.Format(pEvent.eventTimeHrs, "00") + ":" + Strings.Format(pEvent.eventTimeMins, "00");
        }

        public void SunRADec(int pDay, int pMonth, int pYear, int p24Hr, int pMins, double pTZ, int pDS, ref double pRA, ref double pDec, ref double pEarthSunDistanceAU)
        {
            // get this in UTC
            DateTime iDateTime = DateTime.ParseExact(pDay.ToString("00", CultureInfo.InvariantCulture) + pMonth.ToString("00", CultureInfo.InvariantCulture) + pYear.ToString("0000", CultureInfo.InvariantCulture) + p24Hr.ToString("00", CultureInfo.InvariantCulture) + pMins.ToString("00", CultureInfo.InvariantCulture), "ddMMyyyyHHmm", CultureInfo.InvariantCulture);
            DateTime iDateTimeUTC = LocalToUTC(iDateTime, pTZ, pDS);
            double iUTCHrDec = iDateTimeUTC.Hour + (iDateTimeUTC.Minute / 60.0);

            // Every term before 730531.5 is int arithmetic, so each division truncates. The
            // fractional UTC hour is added last.
            double iDaysSinceEpoch = 367 * iDateTimeUTC.Year - 7 * (iDateTimeUTC.Year + (iDateTimeUTC.Month + 9) / 12) / 4 + 275 * iDateTimeUTC.Month / 9 + iDateTimeUTC.Day - 730531.5 + (iUTCHrDec / 24);
            double iSunMeanLongitudeDeg = 280.461 + 0.9856474 * iDaysSinceEpoch;
            double iSunMeanAnomalyDeg = 357.528 + 0.9856003 * iDaysSinceEpoch;
            iSunMeanLongitudeDeg = Normalise0to360(iSunMeanLongitudeDeg);
            iSunMeanAnomalyDeg = Normalise0to360(iSunMeanAnomalyDeg);

            double iSunEclipticLongitudeDeg = iSunMeanLongitudeDeg + 1.915 * Math.Sin(DegreesToRads(iSunMeanAnomalyDeg)) + 0.02 * Math.Sin(DegreesToRads(2 * iSunMeanAnomalyDeg));
            pEarthSunDistanceAU = 1.00014 - 0.01671 * Math.Cos(DegreesToRads(iSunMeanAnomalyDeg)) - 0.00014 * Math.Cos(DegreesToRads(2 * iSunMeanAnomalyDeg));

            double iObliquityOfEclipticDeg = 23.439 - 0.0000004 * iDaysSinceEpoch;

            // Atan2 keeps the quadrant here, so no correction like the one in CalcRiseAndSet is
            // needed.
            pRA = RADS * Math.Atan2(Math.Cos(DegreesToRads(iObliquityOfEclipticDeg)) * Math.Sin(DegreesToRads(iSunEclipticLongitudeDeg)), Math.Cos(DegreesToRads(iSunEclipticLongitudeDeg)));
            pRA = Normalise0to360(pRA);
            // pRA is returned in hours, 0..24. pDec stays in degrees, -90..90 from Asin.
            pRA = pRA / 15.0;
            pDec = RADS * Math.Asin(Math.Sin(DegreesToRads(iObliquityOfEclipticDeg)) * Math.Sin(DegreesToRads(iSunEclipticLongitudeDeg)));
        }

        private double Normalise0to360(double pVal)
        {
            // Exactly 360 is left as 360. The loops run once per 360 degrees of excess, so large
            // inputs take many passes.
            while (pVal > 360)
                pVal += -360;
            while (pVal < 0)
                pVal += 360;
            return pVal;
        }

        private double DegreesToRads(double pDegrees)
        {
            return DEGS * pDegrees;
        }

        private void DecimalToHMS(double pDec, ref int pHr, ref int pMin, ref double pSec)
        {
            // produces time in hr, min and secs

            double dec = Math.Abs(pDec);
            int decSign = Math.Sign(pDec);
            double hr = Math.Floor(dec);
            double min = Math.Floor((dec - hr) * 60.0);
            double sec = (dec - hr - (min / 60.0)) * 3600.0;

            // round to 2 decimal places
            sec = Math.Round(sec * 100.0) / 100.0;
            if (sec >= 60)
            {
                sec = 0;
                min = min + 1;
            }

            if (min == 60)
            {
                min = 0;
                hr = hr + 1;
            }

            pHr = (int)Math.Round(hr * decSign);
            pMin = (int)Math.Round(min);
            pSec = sec;
        }

        private double Normalise0to24(double pVal)
        {
            while (pVal > 24)
                pVal -= 24;

            while (pVal < 0)
                pVal += 24;

            return pVal;
        }

        private DateTime LocalToUTC(DateTime pLocalDateTime, double pTZ, int pDS)
        {
            double iOffset = pTZ + pDS;
            // Local time is UTC plus zone and daylight saving, so going back subtracts them. For
            // example pTZ = 10, pDS = 1 moves 12:00 local to 01:00 UTC.
            iOffset *= -1; // sign changes to reflect direction
            return pLocalDateTime.AddHours(iOffset);
        }
    }
}
