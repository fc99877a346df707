/*
 * Maps a bound string to a view visibility: any non-empty text, even " ", shows the view, and null
 * or empty text hides it.
 */
using System;
using Android.Views;
using MvvmCross.Platform.Converters;

namespace Solrevel.Droid
{
    public class NullOrEmptyToVisibilityConverter: MvxValueConverter<string, ViewStates>
    {
         protected override ViewStates Convert(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
         {
            if (string.IsNullOrEmpty(value))
            {
                // Only a parameter equal to the exact string "invisible" keeps the hidden view's
                // layout space; "Invisible" or no parameter gives Gone.
                if ((parameter != null) && parameter.Equals("invisible"))
                {
                    return ViewStates.Invisible;
                }

                return ViewStates.Gone;
            }

            return ViewStates.Visible;
         }
    }
}
