/*
 * Turns a DateTime into a TimeOfDay of its hour, minute and second, dropping date and
 * milliseconds.
 */
using System;
using QuasaDex.Misc.Core.TimeOfDay;

namespace QuasaDex.Misc.Core.TimeOfDay
{
    public static class TimeOfDayDateTimeExtensionMethods
    {
        public static TimeOfDay GetTimeOfDay(this DateTime dateTime)
        {
            return new TimeOfDay(dateTime.Hour, dateTime.Minute, dateTime.Second);
        }
    }
}
