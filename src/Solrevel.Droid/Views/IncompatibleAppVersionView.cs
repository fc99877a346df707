/*
 * Portrait-only screen that shows the IncompatibleAppVersionView layout for its view model and
 * adds no bindings or handlers of its own. It never blocks resuming, and it reports sensitive
 * content using the application-wide flag.
 */
using Solrevel.Core;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.Views;
using QuasaDex.MvvmCross.Droid;

namespace Solrevel.Droid
{
    [Activity(Theme = "@style/Solrevel.Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class IncompatibleAppVersionView : NMAppCompatActivity<IncompatibleAppVersionViewModel>, INMConditionalPreventResumeView
    {
        public bool ShouldPreventResume => false;

        public bool ContainsSensitiveContent => SolrevelApplication.ContainsSensitiveContent;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.IncompatibleAppVersionView);
        }
    }
}
