/*
 * Reads the app's version name and code from its installed package each time they are asked for.
 */
using Android.Content.PM;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid;
using QuasaDex.Misc.Core.Version;

namespace QuasaDex.Misc.Droid
{
    /// <summary>
    /// The app's version from its package (the manifest's versionName and versionCode).
    /// </summary>
    public class NMVersionService : AbstractNMVersionService
    {
        private static PackageInfo PackageInfo
        {
            get
            {
                var context = Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext;
                // Queries the package manager on every read, with no flags, so nothing is cached.
                // The integer version code is returned as text, e.g. 42 becomes "42".
                return context.PackageManager.GetPackageInfo(context.PackageName, 0);
            }
        }

        public override string CurrentVersionName => PackageInfo.VersionName;

        public override string CurrentVersionCode => PackageInfo.VersionCode.ToString();
    }
}
