/*
 * PIN unlock screen. A pager with swiping turned off holds the unlock pages, and a binding makes
 * its current page follow the view model's PagerSite. The adapter gets two callbacks that forward
 * each entered character to the view model's enter-PIN and confirm-PIN methods. NoHistory keeps
 * the screen out of the back stack once the user leaves it.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using QuasaDex.MvvmCross.Droid;
using Solrevel.Core;

namespace Solrevel.Droid
{
    [Activity(Theme = "@style/Solrevel.Theme.NoTitleBar", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class AppUnlockView : NMAppCompatActivity<AppUnlockViewModel>, INMConditionalPreventResumeView
    {
        public bool ShouldPreventResume => false;

        public bool ContainsSensitiveContent => SolrevelApplication.ContainsSensitiveContent;

        private NMViewPager _viewPager;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.AppUnlockView);

            _viewPager = FindViewById<NMViewPager>(Resource.Id.viewPager);

            _viewPager.SwipeEnabled = false;
            // The adapter is set before the bindings apply, because ViewPager ignores a
            // current-item change while it has no adapter.
            _viewPager.Adapter = new AppUnlockPagerAdapter(SupportFragmentManager, s => ViewModel.EnterPinAppendCharToString(s), s => ViewModel.ConfirmPinAppendCharToString(s));

            CreateBindings();
        }

        private void CreateBindings()
        {
            MvxFluentBindingDescriptionSet<AppUnlockView, AppUnlockViewModel> bindingSet = this.CreateBindingSet<AppUnlockView, AppUnlockViewModel>();

            bindingSet.Bind(_viewPager)
                .For(p => p.CurrentItem)
                .To(vm => vm.PagerSite);

            bindingSet.Apply();
        }
    }
}
