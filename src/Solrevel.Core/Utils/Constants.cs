/*
 * Shared format strings for dates and durations.
 */
using System;

namespace Solrevel.Core
{
    public static class DateTimeFormats
    {
        /// <summary>
        /// Quoted literals keep separators culture-independent; FFF omits trailing zero fractions
        /// and K appends Z or the offset.
        /// </summary>
        public const string FullFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'FFF%K";
        public const string NoMilliseconds = "yyyy'-'MM'-'dd'T'HH':'mm':'ss%K";
        public const string NoSeconds = "yyyy'-'MM'-'dd'T'HH':'mm%K";
        public const string DateOnly = "yyyy'-'MM'-'dd";
        public const string YearMonthDay = "yyyy-MM-dd";
        public const string LongMonthYear = "MMMM yyyy";
        public const string ReadableGermanDay = "dd.MM.yyyy";
        public const string ReadableGermanTimeNoSeconds = "HH\\:mm";
    }

    public static class TimeSpanFormats
    {
        /// <summary>
        /// TimeSpan hh shows only the Hours component, so whole days are dropped.
        /// </summary>
        public const string ReadableGermanTime = "hh\\:mm\\:ss";
        public const string ReadableGermanTimeNoSeconds = "hh\\:mm";
    }
}
