/*
 * Maps whether tracking is running to an image source string naming either the blue stop icon or
 * the blue start icon.
 */
using System;

using MvvmCross.Platform.Converters;
using MvvmCross.Platform.UI;
using MvvmCross.Binding.Bindings.Target.Construction;
using System.Globalization;

namespace Solrevel.Droid
{
	public class TrackingIsRunningConverter : MvxValueConverter<bool, string>
	{
		protected override String Convert(bool isRunning, Type targetType, object parameter, CultureInfo culture)
		{
			// While tracking runs, the stop icon is shown, and the start icon otherwise.
			if (isRunning)
			{
				return "res:ic_stopblue";
			}
			return "res:ic_startblue";
		}
	}
}
