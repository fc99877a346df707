/*
 * Converts TimeTrackingType to its underlying integer for bindings and casts the integer back.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace Solrevel.Core
{
	public class TimeTrackingTypeToIntConverter : MvxValueConverter<TimeTrackingType, int>
	{
		protected override int Convert(TimeTrackingType value, Type targetType, Object parameter, CultureInfo culture)
		{
			return (int)value;
		}

		protected override TimeTrackingType ConvertBack(int value, Type targetType, Object parameter, CultureInfo culture)
		{
			// The cast does not check the value, so an integer with no matching member still comes
			// through as a TimeTrackingType.
			return (TimeTrackingType)value;
		}

	} // EndOf class

} // EndOf namespace
