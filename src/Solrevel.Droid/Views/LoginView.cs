/*
 * Shows the login layout for LoginViewModel. Its ShouldPreventResume is always false, unlike
 * TimeTrackingEditView and TermsOfServiceView, which follow the app lock.
 */
using Solrevel.Core;
using Android.App;
using Android.Content.PM;
using Android.OS;
using QuasaDex.MvvmCross.Droid;

namespace Solrevel.Droid
{
    [Activity(Theme = "@style/Solrevel.Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LoginView : NMAppCompatActivity<LoginViewModel>, INMConditionalPreventResumeView
    {
        public bool ShouldPreventResume => false;

        public bool ContainsSensitiveContent => SolrevelApplication.ContainsSensitiveContent;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.LoginView);
        }
    }
}
