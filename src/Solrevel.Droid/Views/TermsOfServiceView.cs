/*
 * Shows the terms of use in a WebView loaded from the view model's TermsOfUse address. The
 * activity is NoHistory, so Android drops it once another activity covers it. Like the edit
 * screen, it blocks resume while the app lock should show.
 */
using Solrevel.Core;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;
using MvvmCross.Platform;
using QuasaDex.MvvmCross.Droid;

namespace Solrevel.Droid
{
    [Activity(Theme = "@style/Solrevel.Theme.Tab", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class TermsOfServiceView : NMAppCompatActivity<TermsOfServiceViewModel>, INMConditionalPreventResumeView
    {
        public bool ShouldPreventResume => Mvx.Resolve<IAppLockService>().ShouldShowLock;

        public bool ContainsSensitiveContent => SolrevelApplication.ContainsSensitiveContent;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.TermsOfServiceView);

            FindViewById<WebView>(Resource.Id.webView).LoadUrl(ViewModel.TermsOfUse.AbsoluteUri);
        }
    }
}
