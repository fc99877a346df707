/*
 * Portrait, read-only time-tracking screen with a custom toolbar. The toolbar's own TextView shows
 * the view model's LongTitle in white, and the action bar's built-in title is hidden so that only
 * this label appears. The toolbar's back icon and the hardware back button follow one rule: run
 * CancelCommand when it can execute, otherwise leave the screen.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using QuasaDex.MvvmCross.Droid;
using Solrevel.Core;
using Android.Graphics;
using Android.Views;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace Solrevel.Droid
{
    [Activity(Theme = "@style/Solrevel.Theme.Tab", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TimeTrackingReadonlyView : NMAppCompatActivity<TimeTrackingReadonlyViewModel>, INMConditionalPreventResumeView
    {
        public bool ShouldPreventResume => false;

        public bool ContainsSensitiveContent => SolrevelApplication.ContainsSensitiveContent;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.TimeTrackingReadonlyView);

            // Must run after SetContentView, since the toolbar is looked up in the inflated
            // layout. It also reads ViewModel, which must be attached by the time base.OnCreate
            // returns.
            IntializeSupportActionBar();
        }

        private void IntializeSupportActionBar()
        {
            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            var toolbarTitle = toolbar.FindViewById<TextView>(Resource.Id.TxtToolbar_Title);
            toolbarTitle.SetTextColor(Color.White);
            toolbarTitle.Text = ViewModel.LongTitle;

            var backIcon = toolbar.FindViewById<ImageView>(Resource.Id.ImgToolbar_Back);
            backIcon.Click += delegate {
                if(ViewModel.CancelCommand.CanExecute()) {
                    ViewModel.CancelCommand.Execute();
                }
                else {
                    // Finish here matches the default back behaviour that OnBackPressed uses when
                    // the command cannot run.
                    Finish();
                }
            };

            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayShowTitleEnabled(false);
        }

        public override void OnBackPressed()
        {
            if(ViewModel.CancelCommand.CanExecute())
            {
                ViewModel.CancelCommand.Execute();
            }
            else
            {
                base.OnBackPressed();    
            }
        }
    }
}
