using System;
using Android.Content;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid;
using MvvmCross.Platform.Droid.Platform;
using QuasaDex.Misc.Core.Url;

namespace QuasaDex.Misc.Droid
{
    /// <summary>
    /// Opens web and store addresses in the app that handles them (browser, store).
    /// </summary>
    public class NMUrlHelperService : INMUrlHelperService
    {
        public bool CanOpenUrl(string url)
        {
            // Only absolute http, https or market addresses give true; a relative path or another
            // scheme gives false.
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == "market");
        }

        public void OpenUrl(string url)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            intent.AddFlags(ActivityFlags.NewTask); // the application context starts activities in a new task only
            // With no activity on top, the application context starts the intent, which is why the
            // NewTask flag is set.
            Context context = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity ?? Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext;
            context.StartActivity(intent);
        }
    }
}
