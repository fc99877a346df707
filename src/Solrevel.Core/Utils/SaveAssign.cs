/*
 * Static helpers that convert between DateTime values and strings using fixed formats. Parsing
 * returns default DateTime for a null string and DateTime.MinValue when the string does not match,
 * logging an Mvx warning in the second case. Formatting converts to UTC or local time first, and
 * uses the invariant culture except where a method name says current culture.
 */
using System;
using System.Globalization;
using MvvmCross.Platform;

namespace Solrevel.Core
{
    public static class SaveAssign
    {
        public static DateTime CreateDateTimeInUTCFromDateString(string dateString, string format)
        {
            // Stays default DateTime when dateString is null; a failed TryParseExact also leaves
            // it at DateTime.MinValue.
            var dateTime = new DateTime();

            if (dateString != null)
            {
                if (!DateTime.TryParseExact(dateString, format, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out dateTime))
                {
                    Mvx.Warning("Timestamp string did not match required format. Timestamp string: {0}, Format: {1}, Parsed DateTime: {2}", dateString, format, dateTime);
                }
                else if (dateTime.Kind == DateTimeKind.Unspecified)
                {
                    Mvx.Warning("Timestamp string did not contain timezone information; assuming UTC. Timestamp: {0}, Format: {1}", dateString, format);
                    // This pair treats the Unspecified value as UTC: ToLocalTime shifts it to
                    // local time and ToUniversalTime shifts it back, ending with Kind set to Utc.
                    dateTime = dateTime.ToLocalTime();
                    dateTime = dateTime.ToUniversalTime();
                }
            }

            return dateTime;
        }

        public static DateTime CreateDateTimeWithDateOnlyFromDateString(string dateString)
        {
            var dateTime = new DateTime();

            if (dateString != null)
            {
                // Anything from the first "T" onward is cut off, so "2020-03-05T08:00:00Z" is
                // parsed as "2020-03-05" with no time or zone.
                var del = dateString.IndexOf("T", StringComparison.Ordinal);
                if (del != -1)
                {
                    dateString = dateString.Substring(0, del);
                }

                if (!DateTime.TryParseExact(dateString, "yyyy'-'MM'-'dd", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out dateTime))
                {
                    Mvx.Warning("Timestamp string did not match required date only format. Timestamp: {0}", dateString);
                }
            }

            return dateTime;
        }

        public static string CreateDateTimeStringInUTCFromDateTime(DateTime dateTime, string format)
        {
            return dateTime.ToUniversalTime().ToString(format, CultureInfo.InvariantCulture);
        }

        public static string CreateDateTimeStringInLocalTimeFromDateTime(DateTime dateTime, string format)
        {
            return dateTime.ToLocalTime().ToString(format, CultureInfo.InvariantCulture);
        }

        public static string CreateDateTimeStringInLocalTimeAndCurrentCultureFromDateTime(DateTime dateTime, string format)
        {
            // Unlike the method above, this one formats with the current culture, so names of
            // months and days follow the device language.
            return dateTime.ToLocalTime().ToString(format);
        }

        public static string CreateDateOnlyStringFromDateTime(DateTime dateTime)
        {
            return dateTime.ToString("yyyy'-'MM'-'dd");
        }
    }
}
