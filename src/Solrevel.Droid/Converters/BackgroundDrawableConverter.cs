/*
 * Binding converter that turns a boolean into one of two drawables, loaded from the application
 * context's resources.
 */
using System;
using System.Globalization;
using Android.Graphics.Drawables;
using MvvmCross.Platform.Converters;

namespace Solrevel.Droid
{
	public class BackgroundDrawableConverter : MvxValueConverter<bool, Drawable>
	{
		protected override Drawable Convert(bool value, Type targetType, object parameter, CultureInfo culture)
		{

			// True gives the unselected date drawable and false the selected drawable, the reverse
			// of what the value's name might suggest.
			if (value)
			{
				return Android.App.Application.Context.Resources.GetDrawable(Resource.Drawable.unselected_date_item);
			}
			else
			{
				return Android.App.Application.Context.Resources.GetDrawable(Resource.Drawable.selected_item);
			}
		}
	}
}
