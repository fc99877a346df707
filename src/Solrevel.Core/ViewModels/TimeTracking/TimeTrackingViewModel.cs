/*
 * Backs the main time-tracking screen: a horizontal list of days with month headers, and the
 * orders of the selected day. Each time the view appears it redraws from the company data
 * service's cached days, subscribes to its OrdersChanged event and starts an asynchronous refresh;
 * on every orders change the day list is rebuilt, the previous selection is restored by date, and
 * the optional-update check runs. The loading and empty-state flags are derived from whether any
 * days exist and whether a refresh is running. Commands open settings, route a tapped order to an
 * editor, a read-only view or an explanatory alert, and change the selected day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Core.ViewModels;
using QuasaDex.MvvmCross.Core;
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.Resources.Core;

namespace Solrevel.Core
{
    public class TimeTrackingViewModel : NMViewModel
    {

        private readonly ICompanyDataService _companyDataService;
        private readonly ICurrentTimeService _currentTimeService;
        private readonly IOptionalUpdateVersionCheckService _optionalUpdateVersionCheckService;
        private readonly INMAlertService _alertService;
        private readonly ILoginDataService _loginDataService;
        private readonly IBackgroundDataRefreshService _backgroundDataRefreshService;

        /// <summary>
        /// Orders of the selected day; holds the same list reference as that day's item, not a
        /// copy.
        /// </summary>
        private IList<Order> _orders;
        private IList<HorizontalDateListViewItem> _days;
        private string _lastUpdate;
        private bool _isUpdateInProgress;

        /// <summary>
        /// Backing fields of the loading and empty-state flags; the label flag is recomputed every
        /// time the loading flag is set.
        /// </summary>
        private bool _OrdersAreLoading;
        private bool _ShowNoOrdersAvailableLabel;

        /// <summary>
        /// Index of today's item in the day list, or -1 when today is not among the days.
        /// </summary>
        private int _positionOfTodayInList;
        /// <summary>
        /// Maps an item index to the month-year header shown where a new month starts.
        /// </summary>
        private SortedDictionary<int, string> _monthPositionsToTitles;

        public TimeTrackingViewModel(
            ICompanyDataService companyDataService,
            ICurrentTimeService currentTimeService,
            IOptionalUpdateVersionCheckService optionalUpdateVersionCheckService,
            INMAlertService alertService,
            ILoginDataService loginDataService,
            IBackgroundDataRefreshService backgroundDataRefreshService
        )
        {
            _companyDataService = companyDataService;
            _currentTimeService = currentTimeService;
            _optionalUpdateVersionCheckService = optionalUpdateVersionCheckService;
            _alertService = alertService;
            _loginDataService = loginDataService;
            _backgroundDataRefreshService = backgroundDataRefreshService;

            // Starts with an empty list so SelectedDayItem and OrdersAreEmpty can be read before
            // the first build; SelectedDayItem would throw on null.
            _days = new List<HorizontalDateListViewItem>();
            _monthPositionsToTitles = new SortedDictionary<int, string>();
        }

        public override void OnViewModelWillAppear()
        {
            base.OnViewModelWillAppear();
            // Cached data is shown first, so the screen is filled before the refresh below
            // finishes.
            ShowCurrentOrderInformation();

            _backgroundDataRefreshService.ShowBackgroundDataRefreshUnavailableAlertIfNecessary();

            // Removing before adding keeps exactly one subscription even if the view appears
            // repeatedly without disappearing in between; removing a handler that was never added
            // does nothing.
            _companyDataService.OrdersChanged -= OnOrdersChanged;
            _companyDataService.OrdersChanged += OnOrdersChanged;
            // The refresh is async void, so this call returns at its first await; new data reaches
            // the screen only through OnOrdersChanged.
            UpdateOrders();
        }

        public override void OnViewModelWillDisappear()
        {
            base.OnViewModelWillDisappear();
            // Unsubscribes so a hidden screen stops rebuilding on data changes.
            _companyDataService.OrdersChanged -= OnOrdersChanged;
        }

        #region Helper Methods

        /// <summary>
        /// Rebuilds the day list from the cached days and refreshes the last-update text. Setting
        /// DayItems already reselects the previously selected date, so today is selected only on
        /// the first build or when the old date is no longer in the list.
        /// </summary>
        private void ShowCurrentOrderInformation()
        {
            IList<Day> currentDays = _companyDataService.GetDays();
            GetItemsForCalender(currentDays);

            if (SelectedDayItem == null)
            {
                SelectItemForToday();
            }

            DateTime lastSuccessfulOrdersUpdate = _companyDataService.GetLastUpdate();

            // DateTime.MinValue is treated as never updated.
            if (lastSuccessfulOrdersUpdate == DateTime.MinValue)
            {
                LastUpdate = NMResources.GetString("time_tracking_view_not_updated");
            }
            else
            {
                // ToLocalTime treats an unspecified Kind as UTC; "g" formats as the current
                // culture's short date and short time.
                DateTime lastSuccessfulUpdateInLocalTime = lastSuccessfulOrdersUpdate.ToLocalTime();
                string localFormattedLastSuccessfulOrdersUpdate = lastSuccessfulUpdateInLocalTime.ToString("g");
                LastUpdate = string.Format(NMResources.GetString("time_tracking_view_updated_at"),
                                           localFormattedLastSuccessfulOrdersUpdate);
            }
        }

        /// <summary>
        /// The loading indicator shows only while a refresh runs and no days exist yet. Traced: no
        /// days and refreshing gives loading true and label false; no days and idle gives loading
        /// false and label true; any days gives both false, so cached days stay visible during a
        /// refresh.
        /// </summary>
        void orderIndicatorLoading()
        {
            OrdersAreLoading = OrdersAreEmpty && IsUpdateInProgress;
        }

        /// <summary>
        /// The finally clears the in-progress flag and recomputes the indicator even when the
        /// refresh throws.
        /// </summary>
        private async void UpdateOrders()
        {
            // The flag is set before recomputing because the indicator reads it.
            IsUpdateInProgress = true;
            orderIndicatorLoading();
            try
            {
                await _companyDataService.UpdateOrders();
            }
            finally
            {
                IsUpdateInProgress = false;
                orderIndicatorLoading();
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs after every orders change while visible; the update-check service decides itself
        /// whether to show an alert.
        /// </summary>
        private void OnOrdersChanged(object sender, EventArgs e)
        {
            ShowCurrentOrderInformation();
            _optionalUpdateVersionCheckService.DisplayOptionalUpdateAvailableAlertIfNecessary();
        }

        #endregion

        #region DateListView

        /// <summary>
        /// Builds one item per day in the given order, records where each month begins and where
        /// today sits, then publishes all three, with DayItems first so its setter reselects the
        /// old date before the positions change. Days are expected in date order: a step back to an
        /// earlier month that is not out of December adds no header.
        /// </summary>
        private void GetItemsForCalender(IList<Day> days)
        {
            List<HorizontalDateListViewItem> items = new List<HorizontalDateListViewItem>();
            int postionOfTodayInList = -1;

            //Get Position of Month Change
            SortedDictionary<int, string> monthPositionsToTitles = new SortedDictionary<int, string>();
            //set month of first item to an invalid value
            int currentMonth = -1;

            for (int index = 0; index < days.Count; ++index)
            {
                Day currentDay = days[index];

                HorizontalDateListViewItem item = new HorizontalDateListViewItem(currentDay);

                const int december = 12;

                // A header starts when the month number rises or when December is left. Example:
                // days in November, December, January give months 11, 12, 1; -1 < 11 adds a header
                // at index 0, 11 < 12 one at index 1, and the December rule one at index 2. The
                // first day always gets a header because currentMonth starts at -1.
                if (currentMonth < currentDay.Date.Month || (currentMonth == december && currentDay.Date.Month != december))
                {
                    string header = SaveAssign.CreateDateTimeStringInLocalTimeAndCurrentCultureFromDateTime(currentDay.Date,
                        DateTimeFormats.LongMonthYear);

                    // The key is the loop index, unique per pass, so Add never meets a duplicate
                    // key.
                    monthPositionsToTitles.Add(index, header);
                }

                //Remember current month. Needed for month change detection
                currentMonth = currentDay.Date.Month;

                // Exact equality, so a day whose Date carries a different time part than Today
                // never counts as today.
                if (currentDay.Date == _currentTimeService.Today)
                {
                    item.IsToday = true;
                    // items.Count before the Add equals the new item's index.
                    postionOfTodayInList = items.Count;
                }

                items.Add(item);
            }

            DayItems = items;
            MonthPositionsToTitles = monthPositionsToTitles;
            PositionOfTodayInList = postionOfTodayInList;
        }

        private void RemoveOutboxChangedHandlerInHorizontalDateListViewItem(List<HorizontalDateListViewItem> horizontalDateListViewItems)
        {
            foreach (HorizontalDateListViewItem item in horizontalDateListViewItems)
            {
                item.RemoveOnOutboxChangedHandler();
            }
        }

        #endregion

        #region SelectedItem functionality

        /// <summary>
        /// Marks every item matching the date as selected and clears all others. If two items share
        /// the date, both are marked, the later one's orders are shown, and SelectedDayItem returns
        /// the first.
        /// </summary>
        private void SelectItemForDate(DateTime date)
        {
            OrdersForSelectedDay = new List<Order>(); // no orders shown unless the date is in the list
            foreach (HorizontalDateListViewItem item in DayItems)
            {
                if (item.Day.Date == date)
                {
                    item.IsSelected = true;
                    // Uses the day's own list, so the shown orders are the cached Day's objects.
                    OrdersForSelectedDay = item.Day.Orders;
                }
                else
                {
                    item.IsSelected = false;
                }
            }

            // SelectedDayItem is computed from the IsSelected flags and has no setter, so it needs
            // an explicit notification once they change.
            RaisePropertyChanged(() => SelectedDayItem);
            RaisePropertyChanged(() => OrdersForSelectedDayAreEmpty);
        }

        private void SelectItemForToday()
        {
            SelectItemForDate(_currentTimeService.Today);
        }

        #endregion

        #region Properties

        public string LastUpdate
        {
            get
            {
                return _lastUpdate;
            }
            set
            {
                _lastUpdate = value;
                RaisePropertyChanged(() => LastUpdate);
            }
        }

        public bool IsUpdateInProgress
        {
            get
            {
                return _isUpdateInProgress;
            }
            set
            {
                _isUpdateInProgress = value;
                RaisePropertyChanged(() => IsUpdateInProgress);
            }
        }

        public bool ShowNoOrdersAvailableLabel
        {
            get
            {
                return _ShowNoOrdersAvailableLabel;
            }
            set
            {
                _ShowNoOrdersAvailableLabel = value;
                RaisePropertyChanged(() => ShowNoOrdersAvailableLabel);
            }
        }

         /// <summary>
         /// Setting this also derives the empty-state label: shown only when not loading and there
         /// are no days.
         /// </summary>
         public bool OrdersAreLoading
        {
            get
            {
                return _OrdersAreLoading;
            }
            set
            {
                _OrdersAreLoading = value;
                ShowNoOrdersAvailableLabel = !_OrdersAreLoading && OrdersAreEmpty;

                RaisePropertyChanged(() => OrdersAreLoading);
            }
        }

        /// <summary>
        /// Counts days, not orders: a list of days that all have no orders is not empty here.
        /// </summary>
        public bool OrdersAreEmpty
        {
            get
            {
                return DayItems == null || DayItems.Count == 0;
            }
        }

        /// <summary>
        /// False while nothing is selected, so the per-day empty message stays hidden until a day
        /// is chosen; the short-circuit also keeps the still-null orders list from being read.
        /// </summary>
        public bool OrdersForSelectedDayAreEmpty
        {
            get
            {
                return SelectedDayItem != null && OrdersForSelectedDay.Count == 0;
            }
        }

        public IList<Order> OrdersForSelectedDay
        {
            get
            {
                return _orders;
            }
            set
            {
                _orders = value;
                RaisePropertyChanged(() => OrdersForSelectedDay);
                RaisePropertyChanged(() => OrdersForSelectedDayAreEmpty);
            }
        }

        public IList<HorizontalDateListViewItem> DayItems
        {
            get
            {
                return _days;
            }
            set
            {
                // The selection is read before the list is replaced, because SelectedDayItem
                // searches the current items; afterwards that date is selected again by value in
                // the new list, and nothing is selected if the date is gone.
                HorizontalDateListViewItem selectedDayItem = SelectedDayItem;

                _days = value;
                RaisePropertyChanged(() => DayItems);
                RaisePropertyChanged(() => OrdersAreEmpty);

                if (selectedDayItem != null)
                {
                    SelectItemForDate(selectedDayItem.Day.Date);
                }
            }
        }

        public int PositionOfTodayInList
        {
            get
            {
                return _positionOfTodayInList;
            }
            set
            {
                _positionOfTodayInList = value;
                RaisePropertyChanged(() => PositionOfTodayInList);
            }
        }

        public SortedDictionary<int, string> MonthPositionsToTitles
        {
            get
            {
                return _monthPositionsToTitles;
            }
            set
            {
                _monthPositionsToTitles = value;
                RaisePropertyChanged(() => MonthPositionsToTitles);
            }
        }

        /// <summary>
        /// Derived, not stored: the first item whose IsSelected flag is set, or null.
        /// </summary>
        public HorizontalDateListViewItem SelectedDayItem
        {
            get
            {
                return DayItems.FirstOrDefault(item => item.IsSelected);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read of this property creates a new command instance.
        /// </summary>
        public IMvxCommand OpenSettingsCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ShowViewModel<SettingsViewModel>();
                });
            }
        }

        /// <summary>
        /// Routes a tapped order. A future order opens the editor with allowAbsenceTimesOnly when
        /// absence editing is allowed; a non-future order opens the editor when editable, otherwise
        /// the read-only view when viewable; every other case gets an alert.
        /// </summary>
        public IMvxCommand OpenTimeTrackingEditViewCommand
        {
            get
            {
                return new MvxCommand<Order>((order) =>
                {
                    if (order.IsFutureOrder && _companyDataService.IsAbsenceTimeEditingAllowed)
                    {
                        // The anonymous object becomes the navigation parameters; the
                        // allowAbsenceTimesOnly flag is passed only on this path.
                        ShowViewModel<TimeTrackingEditViewModel>(
                            new { orderId = order.OrderId, date = order.OrderDayDate, allowAbsenceTimesOnly = true });
                    }
                    else if (!order.IsFutureOrder && order.CanEdit)
                    {
                        ShowViewModel<TimeTrackingEditViewModel>(
                            new { orderId = order.OrderId, date = order.OrderDayDate });
                    }
                    else if (!order.IsFutureOrder && order.CanView)
                    {
                        ShowViewModel<TimeTrackingReadonlyViewModel>(
                            new { orderId = order.OrderId, date = order.OrderDayDate });
                    }
                    else
                    {
                        // Alert precedence: a pending outbox item first, then too much time
                        // tracked, then a generic message. A future order while absence editing is
                        // disallowed always ends up here.
                        if (order.HasRelatedItemInOutbox)
                        {
                            _alertService.ShowInfoAlert(
                                NMResources.GetString("time_tracking_view_outbox_alert_title"),
                                NMResources.GetString("time_tracking_view_outbox_alert_message"),
                                "OK",
                                null,
                                null);
                        }
                        else if (order.TrackingStatus == TrackingStatus.TooMuchTimeTracked)
                        {
                            _alertService.ShowInfoAlert(
                                NMResources.GetString("time_tracking_view_tracking_status_too_much_time_tracked_alert_title"),
                                NMResources.GetString("time_tracking_view_tracking_status_too_much_time_tracked_alert_message"),
                                "OK",
                                null,
                                null);
                        }
                        else
                        {
                            _alertService.ShowInfoAlert(
                                NMResources.GetString("time_tracking_view_generic_alert_title"),
                                NMResources.GetString("time_tracking_view_generic_alert_message"),
                                "OK",
                                null,
                                null);
                        }
                    }
                });
            }
        }

        public IMvxCommand ItemSelectedCommand
        {
            get
            {
                return new MvxCommand<HorizontalDateListViewItem>(
                    (HorizontalDateListViewItem item) =>
                    {
                        // Selection is by date, so the tapped item instance itself is not kept.
                        SelectItemForDate(item.Day.Date);
                    });
            }
        }

        public IMvxCommand SelectTodayCommand
        {
            get
            {
                return new MvxCommand(
                    () =>
                    {
                        // If today is not in the list, this clears the selection and shows no
                        // orders.
                        SelectItemForToday();
                    });
            }
        }

        #endregion

    }
}
