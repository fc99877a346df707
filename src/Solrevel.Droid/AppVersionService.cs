/*
 * Reports the installed app's version name and version code by asking the package manager through
 * the application context that MvvmCross resolves on every read. Nothing is cached, so each access
 * repeats the lookup.
 */
using QuasaDex.Network.Core;
using Android.Preferences;
using Android.Content;
using Android.App;
using Android.Runtime;
using Android.OS;
using MvvmCross.Platform.Droid;
using MvvmCross.Platform.Droid.Platform;
using MvvmCross.Platform;
using Solrevel.Core;
using MvvmCross.Core.Navigation;
using Android.Content.PM;

namespace Solrevel.Droid
{
    public class AppVersionService : AbstractAppVersionService
    {
        private Context Context => Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext;

        public override string CurrentVersionName
        {
            get
            {
                var context = Context;
                return context.PackageManager.GetPackageInfo(context.PackageName, PackageInfoFlags.Signatures).VersionName;
            }
        }

        public override string CurrentVersionCode
        {
            get
            {
                var context = Context;
                // The integer version code is turned into a string by interpolation, so code 42
                // yields "42".
                return $"{context.PackageManager.GetPackageInfo(context.PackageName, PackageInfoFlags.Signatures).VersionCode}";
            }
        }
    }
}
