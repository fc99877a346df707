// Stands in for the Android adaptions of the MvvmCross 5 File and Color plugins: the file store in the app's
// files folder, and the native colour with its "NativeColor" value converter.
using System;
using System.Globalization;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Droid;
using MvvmCross.Platform.Plugins;
using MvvmCross.Platform.UI;

namespace MvvmCross.Plugins.File.Droid
{
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            var context = Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext;
            Mvx.RegisterSingleton<IMvxFileStore>(new MvxFileStore(context.FilesDir.AbsolutePath));
        }
    }
}

namespace MvvmCross.Plugins.Color.Droid
{
    public class MvxAndroidColor : IMvxNativeColor
    {
        public object ToNative(MvxColor mvxColor) => new Android.Graphics.Color(mvxColor.ARGB);
    }

    public class MvxNativeColorValueConverter : MvxValueConverter<MvxColor, Android.Graphics.Color>
    {
        protected override Android.Graphics.Color Convert(MvxColor value, Type targetType, object parameter, CultureInfo culture)
            => new Android.Graphics.Color(value?.ARGB ?? 0);
    }

    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            Mvx.RegisterSingleton<IMvxNativeColor>(new MvxAndroidColor());
            Mvx.CallbackWhenRegistered<IMvxValueConverterRegistry>(
                () => Mvx.Resolve<IMvxValueConverterRegistry>().AddOrOverwrite("NativeColor", new MvxNativeColorValueConverter()));
        }
    }
}
