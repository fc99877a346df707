/*
 * Binding converter that hides a view when the value is true and shows it when false.
 */
using System;
using System.Globalization;

using Android.Views;

using MvvmCross.Platform.Converters;

namespace Solrevel.Droid
{
	public class TrueToGoneConverter : MvxValueConverter<bool, ViewStates>
	{
		protected override Android.Views.ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == true)
			{
				// The parameter check is case-sensitive, so only the exact string "invisible"
				// keeps the view's space. Any other parameter removes the view from the layout.
				if (parameter != null && parameter.Equals("invisible"))
				{
					return ViewStates.Invisible;
				}
				return ViewStates.Gone;
			}
			return ViewStates.Visible;
		}
	}
}
