/*
 * Shows a horizontal calendar strip above a list of orders for the selected day, and keeps the
 * toolbar title on the month of the first visible calendar item. Scroll events and changes to
 * MonthPositionsToTitles both go through UpdateTitle, which reads the layout manager's first
 * visible position. A one-shot binding on PositionOfTodayInList scrolls today into view once the
 * view model reports it. Toolbar buttons run view model commands only after CanExecute, and the
 * activity reports the app lock state so that resume can be held back while the lock must show.
 */
using System;
using System.Text;
using Solrevel.Core;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platform;
using QuasaDex.Data.Droid;
using QuasaDex.Resources.Droid;
using QuasaDex.MvvmCross.Droid;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.BindingContext;

namespace Solrevel.Droid
{
	[Activity(Theme = "@style/Solrevel.Theme.Tab", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class TimeTrackingView : NMAppCompatActivity<TimeTrackingViewModel>, INMConditionalPreventResumeView
	{
		private TextView _toolbarTitleView;
		private MvxRecyclerView _calendarListView;
		private LinearLayoutManager _calendarListLayoutManager;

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
				// The lock service is resolved on every read, so the answer reflects the lock
				// state at the moment the property is asked for.
				return Mvx.Resolve<IAppLockService>().ShouldShowLock;
			}
		}

		/// <summary>
		/// Set once today has been scrolled into view, so later changes to PositionOfTodayInList do
		/// not pull the calendar back after the user has scrolled away.
		/// </summary>
		private bool _hasTodayBeenScrolledToVisible;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.time_tracking_view);

			IntializeSupportActionBar();

			_calendarListView = FindViewById<MvxRecyclerView>(Resource.Id.calendar_view);
			_calendarListLayoutManager = new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false);
			_calendarListView.SetLayoutManager(_calendarListLayoutManager);

			var scrollListener = new EventDispatchingOnScrollListener();
			scrollListener.Scrolled += (sender, e) =>
			{
				UpdateTitle();
			};
			_calendarListView.AddOnScrollListener(scrollListener);

			var containerListView = FindViewById<ListView>(Resource.Id.time_detail_list_view);
			// e.Position indexes OrdersForSelectedDay directly, so the list must show those orders
			// in the same order.
			containerListView.ItemClick += (sender, e) =>
			{
				if (ViewModel.OpenTimeTrackingEditViewCommand.CanExecute())
				{
					ViewModel.OpenTimeTrackingEditViewCommand.Execute(ViewModel.OrdersForSelectedDay[e.Position]);
				}
			};

			var fallbackView = FindViewById<TextView>(Resource.Id.fallback_text);
			fallbackView.Text = QuasaDex.Resources.Core.NMResources.GetString("time_tracking_view_fallback_text");

			var set = this.CreateBindingSet<TimeTrackingView, TimeTrackingViewModel>();

			Action<object> onPositionOfTodayInListChanged = (obj) =>
			{
				// A position of 0 leaves the flag unset, so a later positive value still triggers
				// the single scroll. For example, 0 followed by 45 scrolls to 45 once, and a
				// following 46 is ignored.
				if (!_hasTodayBeenScrolledToVisible && ViewModel.PositionOfTodayInList > 0)
				{
					_hasTodayBeenScrolledToVisible = true;
					_calendarListView.ScrollToPosition(ViewModel.PositionOfTodayInList);
				}
			};
			set.Bind(onPositionOfTodayInListChanged).For("Object").To(vm => vm.PositionOfTodayInList);

			Action<object> onMonthPositionsToTitlesChanged = (obj) =>
			{
				UpdateTitle();
			};
			set.Bind(onMonthPositionsToTitlesChanged).For("Object").To(vm => vm.MonthPositionsToTitles);

			set.Apply();
		}

		private void IntializeSupportActionBar()
		{
			var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.testingToolbar);
			_toolbarTitleView = toolbar.FindViewById<TextView>(Resource.Id.title);
			_toolbarTitleView.SetTextColor(Resources.GetColor(Resource.Color.solrevelWhite));

			toolbar.FindViewById<ImageView>(Resource.Id.toolbarSettingsButton).Click += (object sender, EventArgs e) =>
			{
				if (ViewModel.OpenSettingsCommand.CanExecute())
				{
					ViewModel.OpenSettingsCommand.Execute();
				}
			};

			toolbar.FindViewById<ImageView>(Resource.Id.toolbarTodayDateIcon).Click += (object sender, EventArgs e) =>
			{
				if (ViewModel.SelectTodayCommand.CanExecute())
				{
					ViewModel.SelectTodayCommand.Execute();
				}
				// This runs even when SelectTodayCommand cannot execute. Offset 0 places today
				// flush at the start edge, not merely somewhere visible.
				_calendarListLayoutManager.ScrollToPositionWithOffset(ViewModel.PositionOfTodayInList, 0);
			};

			SetSupportActionBar(toolbar);
			SupportActionBar.SetDisplayShowTitleEnabled(false);
		}

		private void UpdateTitle()
		{
			int position = _calendarListLayoutManager.FindFirstVisibleItemPosition();
			// NoPosition occurs when the strip shows no items. The default position of -1 then
			// gives an empty title unless a key is -1 or lower.
			if (position != RecyclerView.NoPosition)
			{
				UpdateTitleForItemAtPosition(position);
			}
			else
			{
				UpdateTitleForItemAtPosition();
			}
		}

		/// <summary>
		/// Keeps the title of the last key, in enumeration order, that is at or before position.
		/// With keys enumerated as 0 for the first month and 31 for the second, position 40 matches
		/// both and ends on the second month's title, while position 10 keeps the first.
		/// </summary>
		private void UpdateTitleForItemAtPosition(int position = -1)
		{
			var title = "";
			if (ViewModel.MonthPositionsToTitles != null)
			{
				foreach (var monthPosition in ViewModel.MonthPositionsToTitles.Keys)
				{
					if (monthPosition <= position)
					{
						title = ViewModel.MonthPositionsToTitles[monthPosition];
					}
				}
			}
			_toolbarTitleView.Text = title;
		}
	}
	/// <summary>
	/// Turns RecyclerView scroll callbacks into C# events. The null check makes an event with no
	/// subscribers a no-op, and OnScrolled passes neither the view nor the deltas.
	/// </summary>
	public class EventDispatchingOnScrollListener : RecyclerView.OnScrollListener
	{
		public event EventHandler Scrolled;
		public event EventHandler<int> ScrollStateChanged;

		public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
		{
			if (Scrolled != null)
			{
				Scrolled(this, EventArgs.Empty);
			}
		}

		public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
		{
			if (ScrollStateChanged != null)
			{
				ScrollStateChanged(this, newState);
			}
		}
	}
}
