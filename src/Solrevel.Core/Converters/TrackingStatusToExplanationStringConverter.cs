/*
 * Turns a TrackingStatus into explanation text for display, taken from the app's string resources.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using QuasaDex.Resources.Core;

namespace Solrevel.Core
{
	public class TrackingStatusToExplanationStringConverter : MvxValueConverter<TrackingStatus, string>
	{
		protected override string Convert(TrackingStatus value, Type targetType, Object parameter, CultureInfo culture)
		{
			switch (value)
			{
				// Ok gives an empty string, so nothing is shown. Any status not listed here gives
				// a diagnostic text that names the value.
				case TrackingStatus.Ok: return string.Empty;
				case TrackingStatus.TooMuchTimeTracked: return NMResources.GetString("time_tracking_view_tracking_status_too_much_time_tracked_explanation");
				default: return string.Format("Unknown TrackingStatus: {0}", value);
			}
		}
	} // EndOf class

} // EndOf namespace
