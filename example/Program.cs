// Usage: dotnet run --project example -- <yyyy-MM-dd> <HH:mm> <TZ hours> <DS 0|1> <longitude> <latitude>
using System;
using System.Globalization;
using VelleRio;

// Reads a date, a clock time, a time-zone offset in hours, a daylight-saving flag of 0 or 1, a
// longitude and a latitude from the command line, all parsed with the invariant culture. It then
// asks one Sun instance for the day's four pairs of rise and set times, and for the Sun's position
// and distance at the given local time.
CultureInfo inv = CultureInfo.InvariantCulture;
// Any format other than the exact pattern throws a FormatException, and fewer than six arguments
// throw before anything is printed.
DateTime date = DateTime.ParseExact(args[0] + " " + args[1], "yyyy-MM-dd HH:mm", inv);
double tz = double.Parse(args[2], inv);
int ds = int.Parse(args[3], inv);
double longitude = double.Parse(args[4], inv);
double latitude = double.Parse(args[5], inv);

Sun sun = new Sun();
// Only the calendar day goes in here, because Date drops the clock time; the hour and minute are
// used only by SunRADec below.
sun.SunRiseSet(date.Date, ds, tz, longitude, latitude);
Console.WriteLine("Horizon rise:      " + sun.HorizonSunRise.eventTimeStr);
Console.WriteLine("Horizon set:       " + sun.HorizonSunSet.eventTimeStr);
Console.WriteLine("Civil rise:        " + sun.CivilSunRise.eventTimeStr);
Console.WriteLine("Civil set:         " + sun.CivilSunSet.eventTimeStr);
Console.WriteLine("Nautical rise:     " + sun.NauticalSunRise.eventTimeStr);
Console.WriteLine("Nautical set:      " + sun.NauticalSunSet.eventTimeStr);
Console.WriteLine("Astronomical rise: " + sun.AstroSunRise.eventTimeStr);
Console.WriteLine("Astronomical set:  " + sun.AstroSunSet.eventTimeStr);

double ra = 0, dec = 0, distanceAU = 0;
// The three results come back through the ref variables, so each starts at zero.
sun.SunRADec(date.Day, date.Month, date.Year, date.Hour, date.Minute, tz, ds, ref ra, ref dec, ref distanceAU);
Console.WriteLine(string.Format(inv, "RA {0:0.000} h, Dec {1:0.000} deg, distance {2:0.0000} AU", ra, dec, distanceAU));
