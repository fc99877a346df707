/*
 * Turns a drawable resource name coming from a binding into its Android resource id, looking it up
 * in the app's own package.
 */
using System;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid;
using Android.Widget;
using Android.Content;

namespace Solrevel.Droid
{
    public class DrawableNameToIdConverter: MvxValueConverter<string, int>
    {
        private Context Context => Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext;

        protected override int Convert(String value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(value != null)
            {
                var context = Context;
                return context.Resources.GetIdentifier(value, "drawable", context.PackageName);
            }

            // A null name yields 0, the same value GetIdentifier returns when no drawable has that
            // name, so callers read 0 as "no drawable" in both cases.
            return 0;
        }
    }

}
