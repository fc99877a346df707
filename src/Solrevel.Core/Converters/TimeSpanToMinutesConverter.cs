/*
 * Binds a TimeSpan to a string of total minutes and converts edited text back into a TimeSpan.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace Solrevel.Core
{
	public class TimeSpanToMinutesConverter : MvxValueConverter<TimeSpan, string>
	{
		protected override string Convert(TimeSpan value, Type targetType, Object parameter, CultureInfo culture)
		{
            // TotalMinutes is a double, so fractional minutes such as 90.5 can appear in the text.
            return string.Format("{0}", value.TotalMinutes);
        }

		protected override TimeSpan ConvertBack(string value, Type targetType, Object parameter, CultureInfo culture)
		{
            int minutes;
            // Only whole numbers are accepted: "90" becomes 1 h 30 min, while "90.5" or text that
            // is not a number gives zero.
            if (int.TryParse(value, out minutes))
			{
				return new TimeSpan(minutes / 60, minutes % 60, 0);
            }
            else
            {
				return new TimeSpan();
            }
		}
	}
}
