/*
 * Binding converter that chooses a date cell background from two flags, loaded from the
 * application context's resources.
 */
using System;
using Android.Graphics.Drawables;
using MvvmCross.Platform.Converters;

namespace Solrevel.Droid
{
	public class ItemSelectedConverter : MvxValueConverter<Tuple<bool, bool>, Drawable>
	{
		protected override Drawable Convert (Tuple<bool, bool> value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// When Item1 is false, Item2 is ignored. With Item1 true, Item2 true gives the
			// unselected date drawable and Item2 false gives the selected date drawable.
			if (!value.Item1)
			{
				return Android.App.Application.Context.Resources.GetDrawable(Resource.Drawable.selected_item);
			}
			if (value.Item2)
			{
				return Android.App.Application.Context.Resources.GetDrawable(Resource.Drawable.unselected_date_item);
			}
			return Android.App.Application.Context.Resources.GetDrawable(Resource.Drawable.selected_date_item);
		}
	}
}
