/*
 * Hosts the editor for a time-tracking entry: a toolbar whose up, save and delete buttons run the
 * view model's commands, and a tabbed pager whose pages stand for TimeTrackingType values.
 * OnCreate sets the layout, builds the toolbar, then the pager. Page selection writes
 * CurrentPagerTab, and a binding moves the pager when CurrentPagerTab changes. The absence-time
 * flags decide which pages and tabs are reachable. ShouldPreventResume follows the app lock's
 * ShouldShowLock.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platform;
using QuasaDex.MvvmCross.Droid;
using Solrevel.Core;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace Solrevel.Droid
{
	[Activity(Theme = "@style/Solrevel.Theme.Tab", ScreenOrientation = ScreenOrientation.Portrait)]
	public class TimeTrackingEditView : NMAppCompatActivity<TimeTrackingEditViewModel>, INMConditionalPreventResumeView
	{
		private NMViewPager _viewPager;
		private TimeTrackingEditViewPagerAdapter _pagerAdapter;

		public bool ContainsSensitiveContent
		{
			get
			{
				return SolrevelApplication.ContainsSensitiveContent;
			}
		}

		public bool ShouldPreventResume
		{
			get
			{
				return Mvx.Resolve<IAppLockService>().ShouldShowLock;
			}
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.TimeTrackingEditView);

			IntializeSupportActionBar();
			InitializeViewPager();
		}

		private void IntializeSupportActionBar()
		{
			var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
			var toolbarTitle = toolbar.FindViewById<TextView>(Resource.Id.toolbarTitle);
			toolbarTitle.SetTextColor(Resources.GetColor(Resource.Color.solrevelWhite));
			toolbarTitle.Text = ViewModel.LongTitle;

			toolbar.FindViewById<ImageView>(Resource.Id.toolbarUpButton).Click += delegate
			{
				// Up cancels through the view model when the command allows it, otherwise it just
				// closes the activity; OnBackPressed below behaves the same way. Save and delete
				// do nothing while their commands cannot run.
				if (ViewModel.CancelCommand.CanExecute())
				{
					ViewModel.CancelCommand.Execute();
				}
				else
				{
					Finish();
				}
			};

			toolbar.FindViewById<ImageView>(Resource.Id.toolbarSaveButton).Click += delegate
			{
				if (ViewModel.SaveCommand.CanExecute())
				{
					ViewModel.SaveCommand.Execute();
				}
			};

			toolbar.FindViewById<ImageView>(Resource.Id.toolbarDeleteButton).Click += delegate
			{
				if (ViewModel.DeleteCommand.CanExecute())
				{
					ViewModel.DeleteCommand.Execute();
				}
			};

			SetSupportActionBar(toolbar);
			// The default title is hidden because the toolbarTitle view already shows LongTitle.
			SupportActionBar.SetDisplayShowTitleEnabled(false);
		}

		private void InitializeViewPager()
		{
			_pagerAdapter = new TimeTrackingEditViewPagerAdapter(SupportFragmentManager);
			_pagerAdapter.EnableAbsenceTime = ViewModel.AllowAbsenceTimeEditing;

			_viewPager = FindViewById<NMViewPager>(Resource.Id.pager);
			_viewPager.Adapter = _pagerAdapter;
			_viewPager.PageSelected += (sender, e) =>
			{
				// The page position is cast straight to TimeTrackingType, so the adapter's page
				// order must match the enum's values. The binding below converts back with
				// TimeTrackingTypeToInt.
				ViewModel.CurrentPagerTab = (TimeTrackingType)e.Position;
			};

			var tabLayout = FindViewById<TabLayout>(Resource.Id.slidingTabLayout);
			tabLayout.SetupWithViewPager(_viewPager);

			if (ViewModel.AllowAbsenceTimesOnly)
			{
				// the absence page only: no tabs, no swiping to the work time
				_viewPager.SwipeEnabled = false;
				tabLayout.Visibility = ViewStates.Gone;
			}
			else if (!ViewModel.AllowAbsenceTimeEditing)
			{
				// the work time page only
				ViewModel.CurrentPagerTab = TimeTrackingType.WorkTime;
			}

			var set = this.CreateBindingSet<TimeTrackingEditView, TimeTrackingEditViewModel>();
			set.Bind(_viewPager).For(p => p.CurrentItem).To(vm => vm.CurrentPagerTab).WithConversion("TimeTrackingTypeToInt");
			set.Apply();
		}

		public override void OnBackPressed()
		{
			if (ViewModel.CancelCommand.CanExecute())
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
