/*
 * Binds a TimeSpan to a string of decimal hours and converts edited text back into a TimeSpan.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace Solrevel.Core
{
	public class TimeSpanToHoursConverter : MvxValueConverter<TimeSpan, string>
	{
		protected override string Convert(TimeSpan value, Type targetType, Object parameter, CultureInfo culture)
		{
			// The "0.#" format shows at most one decimal, so 1 h 45 min (1.75 hours) is displayed
			// as "1.8".
			return value.TotalHours.ToString("0.#", culture);
		}

		protected override TimeSpan ConvertBack(string value, Type targetType, Object parameter, CultureInfo culture)
		{
			double hours;
			if (double.TryParse(value, NumberStyles.Float, culture, out hours))
			{
				// The result is rounded to whole minutes: "1.3" gives 78 minutes, which is 1 h 18
				// min. Text that does not parse gives a zero TimeSpan.
				var timeSpanTotalMinutes = (int)Math.Round(hours * 60);
				return new TimeSpan(timeSpanTotalMinutes / 60, timeSpanTotalMinutes % 60, 0);
			}
			else
			{
                return new TimeSpan();
            }
		}

	} // EndOf class

} // EndOf namespace
