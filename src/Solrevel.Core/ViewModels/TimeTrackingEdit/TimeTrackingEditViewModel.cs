/*
 * Edits one order's tracked time for a day, either as a work interval (start, end, break, comment)
 * or as an absence (type, hours, comment), and queues the change as an outbox request instead of
 * sending it directly. Init copies the order's values into bindable properties and snapshots the
 * work and absence requests those values would produce. HasUnsavedChanges compares fresh requests
 * built from the current properties against that snapshot. Save queues only the request for the
 * active tab, and Delete clears every field before queuing a delete request. All request building
 * goes through GetWorkTimeRequestForCurrentState and GetAbsenceTimeRequestForCurrentState, which
 * return null when the current input would produce nothing to send.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using MvvmCross.Core.ViewModels;
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.MvvmCross.Core;
using QuasaDex.Resources.Core;
namespace Solrevel.Core
{
    public class TimeTrackingEditViewModel : NMViewModel
    {
        readonly ICompanyDataService	_companyDataService;
        readonly IOutboxService			_outboxService;
        readonly INMAlertService		_alertService;

        /// <summary>
        /// Requests built at the end of Init from the loaded order. HasUnsavedChanges compares
        /// against them and nothing reassigns them afterwards, so they stay the baseline for the
        /// whole edit session.
        /// </summary>
        SetWorkTimeRequestFURLE			_setWorkTimeRequestBeforeEditing;
        SetAbsenceTimeRequestFURLE		_setAbsenceTimeRequestBeforeEditing;

        TimeSpan _startedTimeStamp;
        TimeSpan _endedTimeStamp;
        TimeSpan _breakDuration;
        string _workingTimeComment;

        TimeSpan _absenceTime;
        IList<AbsenceType> _absenceTypes;
        string _currentAbscenceTypeDescription;
        string _absenceComment;

        TimeTrackingType _currentPagerTab;

        public TimeTrackingEditViewModel(ICompanyDataService companyDataService, IOutboxService outboxService, INMAlertService alertService)
        {
            _companyDataService = companyDataService;
            _outboxService = outboxService;
            _alertService = alertService;
        }

        /// <summary>
        /// Absence types are loaded first because the snapshot at the end of Init resolves the
        /// absence description against AbsenceTypes. AllowAbsenceTimesOnly is assigned before
        /// CurrentPagerTab so that the tab setter can force the absence tab.
        /// </summary>
        public void Init(string orderId, DateTime date, bool allowAbsenceTimesOnly = false)
        {
            ConfigureAbscenceTypes();

            Order = _companyDataService.GetOrderById(orderId, date);
            AllowAbsenceTimeEditing = _companyDataService.IsAbsenceTimeEditingAllowed;
            AllowAbsenceTimesOnly = allowAbsenceTimesOnly;

            CompanyName = Order.ClientName;
            Date = Order.OrderDayDate;

            // Order times are converted to local time and cut to hour and minute, so seconds never
            // reach the editable time stamps.
            DateTime orderStart = Order.StartedDateTime.ToLocalTime();
            DateTime orderEnd = Order.EndedDateTime.ToLocalTime();

            StartedTimeStamp = new TimeSpan(orderStart.Hour, orderStart.Minute, 0);
            EndedTimeStamp = new TimeSpan(orderEnd.Hour, orderEnd.Minute, 0);

            // The order stores the break in minutes, which are split into hours and minutes, e.g.
            // 75 becomes 1:15; a missing value gives zero.
            int breakMinutes = (int)Order.BreakDuration.GetValueOrDefault();
            BreakDuration = new TimeSpan(breakMinutes / 60, breakMinutes % 60, 0);
            WorkingTimeComment = Order.Comment;

            // Unlike the break, the order stores the absence duration in hours. It is scaled to
            // whole minutes with truncation, e.g. 1.5 becomes 90 minutes and then 1:30.
            int absenceTimeInMinutes = (int)(Order.AbsenceDuration.GetValueOrDefault() * 60);
            AbsenceTime = new TimeSpan(absenceTimeInMinutes / 60, absenceTimeInMinutes % 60, 0);

            CurrentAbsenceTypeDescription = Order.AbsenceType;
            // Both tabs start with the same order comment, since the order has only one comment
            // field.
            AbsenceComment = Order.Comment;

            // An order with no logged time opens on the work tab; only an order with logged
            // absence time opens on the absence tab.
            if (Order.LoggedTimeType == LoggedTimeType.NoTime || Order.LoggedTimeType == LoggedTimeType.WorkTime)
            {
                CurrentPagerTab = TimeTrackingType.WorkTime;
            }
            else
            {
                CurrentPagerTab = TimeTrackingType.AbsenceTime;
            }

            // Both snapshots are built regardless of which tab is active, so switching tabs later
            // still has a baseline to compare against.
            _setWorkTimeRequestBeforeEditing = GetWorkTimeRequestForCurrentState();
            _setAbsenceTimeRequestBeforeEditing = GetAbsenceTimeRequestForCurrentState();
        }

		/// <summary>
		/// A new command is created on each get. Its can-execute check lets the cancel confirmation
		/// run only while HasUnsavedChanges reports a difference; the dialog closes the view only
		/// on the positive answer.
		/// </summary>
		public IMvxCommand CancelCommand {
		    get {
			    return new MvxCommand(() => {
					_alertService.ShowConfirmationAlert(
						title: NMResources.GetString("time_tracking_edit_view_confirm_cancel_title"),
						message: NMResources.GetString("time_tracking_edit_view_confirm_cancel_message"),

						positiveButtonTitle: NMResources.GetString("common_yes"),
						positiveAction: () => Close(this),

						negativeButtonTitle: NMResources.GetString("common_no")
					);
				},
			    () => {
					return HasUnsavedChanges();
				});
		    }
		}

        public IMvxCommand Set30MinCommand {
            get {
                return new MvxCommand(() => {
                    BreakDuration = new TimeSpan(0, 30, 0);
                });
            }
        }

        public IMvxCommand Set45MinCommand {
            get {
                return new MvxCommand(() => {
                    BreakDuration = new TimeSpan(0, 45, 0);
                });
            }
        }

        public IMvxCommand Set60MinCommand {
            get {
                return new MvxCommand(() => {
                    BreakDuration = new TimeSpan(0, 60, 0);
                });
            }
        }

		/// <summary>
		/// Saving closes the view even when WriteTimeToBackend queues nothing because the current
		/// input builds no request.
		/// </summary>
		public IMvxCommand SaveCommand {
		    get {
			    return new MvxCommand(() => {
				    WriteTimeToBackend();
				    Close(this);
			    });
		    }
		}

		public IMvxCommand DeleteCommand {
		    get {
			    return new MvxCommand(() => {
					_alertService.ShowConfirmationAlert(
						title: NMResources.GetString("time_tracking_edit_view_confirm_delete_title"),
						message: NMResources.GetString("time_tracking_edit_view_confirm_delete_message"),

						positiveButtonTitle: NMResources.GetString("common_yes"),
						positiveAction: () => {
							// Fields are cleared before the order's time information is removed
							// and the delete request is queued, so any bound view shows empty
							// values for both tabs.
							DeleteEnteredWorkingTimeText();
							DeleteEnteredAbsenceTimeText();

							Order.DeleteTimeInformation();
							SetDeleteTime();
							Close(this);
						},

						negativeButtonTitle: NMResources.GetString("common_no")
					);
			    });
		    }
		}

        /// <summary>
        /// Each interval becomes one line of start and end texts, each followed by the stamped
        /// suffix. The final Trim removes the trailing newline; with no intervals or a null list
        /// the result is empty.
        /// </summary>
        public string WorkIntervalsDescription {
            get {
                string intervalsDescription = "";
                if (WorkIntervals != null)
                {
                    foreach (WorkInterval interval in WorkIntervals)
                    {
                        intervalsDescription += string.Format("{0} {1} - {2} {3}{4}",
                            interval.StartedDateTimeReadableString, NMResources.GetString("time_tracking_edit_view_stamped_suffix_text"),
                            interval.EndedDateTimeReadableString, NMResources.GetString("time_tracking_edit_view_stamped_suffix_text"),
                            Environment.NewLine
                        );
                    }
                }
                return intervalsDescription.Trim();
            }
        }

        /// <summary>
        /// Each field is reset only when it holds a value, so no change notification is raised for
        /// a field that is already empty. Both time stamps end up equal at zero, and with equal
        /// start and end GetWorkTimeRequestForCurrentState returns null.
        /// </summary>
        void DeleteEnteredWorkingTimeText()
        {
            if (!StartedTimeStamp.Equals(default(TimeSpan)))
            {
                StartedTimeStamp = default(TimeSpan);
            }

            if (!EndedTimeStamp.Equals(default(TimeSpan)))
            {
                EndedTimeStamp = default(TimeSpan);
            }

            if (!String.IsNullOrEmpty(WorkingTimeComment))
            {
                WorkingTimeComment = "";
            }

            if (!BreakDuration.Equals(default(TimeSpan)))
            {
                BreakDuration = default(TimeSpan);
            }
        }

        void DeleteEnteredAbsenceTimeText()
        {
            if (!AbsenceTime.Equals(default(TimeSpan)))
            {
                AbsenceTime = default(TimeSpan);
            }

            if(!String.IsNullOrEmpty(AbsenceComment))
            {
                AbsenceComment = "";
            }

            if(!String.IsNullOrEmpty(CurrentAbsenceTypeDescription))
            {
                CurrentAbsenceTypeDescription = "";
            }
        }

        /// <summary>
        /// Only the active tab's data is written; whatever was entered on the other tab is
        /// discarded.
        /// </summary>
        void WriteTimeToBackend()
        {
            if(CurrentPagerTab == TimeTrackingType.WorkTime)
            {
                SetWorkTime();
            }
            else
            {
                SetAbsenceTime();
            }
        }

        /// <summary>
        /// A null request, caused by absence-only mode or equal start and end, queues nothing.
        /// </summary>
        void SetWorkTime()
        {
            SetWorkTimeRequestFURLE setWorkTimeRequest = GetWorkTimeRequestForCurrentState();
            if (setWorkTimeRequest != null)
            {
                _outboxService.AddOutboxItem(setWorkTimeRequest);
            }
        }

        void SetAbsenceTime()
        {
            SetAbsenceTimeRequestFURLE setAbsenceTimeRequest = GetAbsenceTimeRequestForCurrentState();
            if (setAbsenceTimeRequest != null)
            {
                _outboxService.AddOutboxItem(setAbsenceTimeRequest);
            }
        }

        /// <summary>
        /// Unlike the set requests, a delete request is always queued.
        /// </summary>
        void SetDeleteTime()
        {
            DeleteTimeRequestFURLE deleteTimeRequest = new DeleteTimeRequestFURLE(Order);
            _outboxService.AddOutboxItem(deleteTimeRequest);
        }

        /// <summary>
        /// Returns null in absence-only mode or when start equals end. An end earlier than the
        /// start is taken as the next day, e.g. 22:00 to 06:00 on the order date gives an end at
        /// 06:00 the following day. The break is passed in minutes.
        /// </summary>
        SetWorkTimeRequestFURLE GetWorkTimeRequestForCurrentState()
        {
            if(!AllowAbsenceTimesOnly)
            {
                if (!StartedTimeStamp.Equals(EndedTimeStamp))
                {
                    DateTime startedTimeStamp = GetDateOfTodayWithTimeSpan(StartedTimeStamp);
                    DateTime endedTimeStamp = GetDateOfTodayWithTimeSpan(EndedTimeStamp);
                    endedTimeStamp = AdjustDateTimeToNextDayIfBefore(endedTimeStamp, startedTimeStamp);
                    return new SetWorkTimeRequestFURLE(Order, startedTimeStamp, endedTimeStamp, BreakDuration.TotalMinutes, WorkingTimeComment);
                }
            }
            return null;
        }

        /// <summary>
        /// Combines the view model's Date with the clock time and marks the result as local,
        /// matching the local conversion done in Init.
        /// </summary>
        DateTime GetDateOfTodayWithTimeSpan(TimeSpan timeSpan)
        {
            return new DateTime(Date.Year, Date.Month, Date.Day, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds, DateTimeKind.Local);
        }

        /// <summary>
        /// Equal times are left unchanged; only a strictly earlier time moves forward by one day.
        /// </summary>
        DateTime AdjustDateTimeToNextDayIfBefore(DateTime timeToAdjust, DateTime referenceTime)
        {
            if(timeToAdjust < referenceTime)
            {
                return timeToAdjust.AddDays(1);
            }
            return timeToAdjust;
        }

        /// <summary>
        /// Returns null when the description is empty or matches no loaded absence type. The
        /// duration is passed in hours, e.g. 1:30 becomes 1.5.
        /// </summary>
        SetAbsenceTimeRequestFURLE GetAbsenceTimeRequestForCurrentState()
        {
            if(!String.IsNullOrEmpty(CurrentAbsenceTypeDescription) && GetAbsenceTypeForDescription(CurrentAbsenceTypeDescription) != null)
            {
                int absenceId = GetAbsenceTypeForDescription(CurrentAbsenceTypeDescription).AbsenceId;
                return new SetAbsenceTimeRequestFURLE(Order, absenceId, AbsenceTime.TotalHours, AbsenceComment);
            }
            return null;
        }

        /// <summary>
        /// When the service returns an empty list, AbsenceTypes keeps its previous value instead of
        /// being set to the empty list.
        /// </summary>
        void ConfigureAbscenceTypes()
        {
            if (_companyDataService.GetAbscenceTypes().Count != 0)
            {
                AbsenceTypes = _companyDataService.GetAbscenceTypes();
            }
        }

        /// <summary>
        /// With no time logged yet, any buildable request for the active tab counts as a change.
        /// When the active tab differs from the logged kind, any buildable request for that tab
        /// also counts. On the logged kind's own tab, the fresh request is compared with the Init
        /// snapshot.
        /// </summary>
        bool HasUnsavedChanges()
        {
            if (Order.LoggedTimeType == LoggedTimeType.NoTime)
            {
                return (CurrentPagerTab == TimeTrackingType.WorkTime && GetWorkTimeRequestForCurrentState() != null) ||
                       (CurrentPagerTab == TimeTrackingType.AbsenceTime && GetAbsenceTimeRequestForCurrentState() != null);
            }
            else if (Order.LoggedTimeType == LoggedTimeType.WorkTime)
            {
                if (CurrentPagerTab == TimeTrackingType.AbsenceTime)
                {
                    return GetAbsenceTimeRequestForCurrentState() != null;
                }
                else
                {
                    SetWorkTimeRequestFURLE workTimeRequest = GetWorkTimeRequestForCurrentState();
                    // Identical references, including both being null, fall through to the final
                    // false. Otherwise a change is reported when exactly one side is null or when
                    // Equals says the two requests differ.
                    if (_setWorkTimeRequestBeforeEditing != workTimeRequest) {
                        return _setWorkTimeRequestBeforeEditing == null || workTimeRequest == null || !_setWorkTimeRequestBeforeEditing.Equals(workTimeRequest);
                    }
                }
            }
            else if (Order.LoggedTimeType == LoggedTimeType.AbsenceTime)
            {
                if (CurrentPagerTab == TimeTrackingType.WorkTime)
                {
                    return GetWorkTimeRequestForCurrentState() != null;
                }
                else
                {
                    SetAbsenceTimeRequestFURLE absenceTimeRequest = GetAbsenceTimeRequestForCurrentState();
                    // Same comparison as for work time, applied to the absence snapshot.
                    if (_setAbsenceTimeRequestBeforeEditing != absenceTimeRequest) {
                        return _setAbsenceTimeRequestBeforeEditing == null || absenceTimeRequest == null || !_setAbsenceTimeRequestBeforeEditing.Equals(absenceTimeRequest);
                    }
                }
            }
            return false;
        }

        public Order Order { get; set; }
        public DateTime Date { get; set; }
        public bool AllowAbsenceTimeEditing { get; set; }
        public bool AllowAbsenceTimesOnly { get; set; }

        public IList<WorkInterval> WorkIntervals { get { return Order.WorkIntervals; } }


        public string LongTitle { 
            get {
                return string.Format("{0:d} {1}", Date, Order.ClientName); 
            }
        }

        public string CompanyName { get; set; }

        /// <summary>
        /// Setting either time stamp also raises notifications for the two derived work-time
        /// strings so their displays stay current.
        /// </summary>
        public TimeSpan StartedTimeStamp {
            get {
                return _startedTimeStamp;
            }
            set {
                _startedTimeStamp = value;
				RaisePropertyChanged(() => StartedTimeStamp);
                RaisePropertyChanged(() => TotalWorkTimeIntervalString);
                RaisePropertyChanged(() => TotalWorkTimeDurationString);
            }
        }

        public TimeSpan EndedTimeStamp {
            get {
                return _endedTimeStamp;
            }
            set {
                _endedTimeStamp = value;
				RaisePropertyChanged(() => EndedTimeStamp);
                RaisePropertyChanged(() => TotalWorkTimeIntervalString);
                RaisePropertyChanged(() => TotalWorkTimeDurationString);
            }
        }

        public TimeSpan BreakDuration {
            get {
                return _breakDuration;
            }
            set {
                _breakDuration = value;
                RaisePropertyChanged(() => BreakDuration);
            }
        }

        public string TotalWorkTimeIntervalString {
            get {
                return string.Format("{0} - {1}",
                    StartedTimeStamp.ToString(@"hh\:mm", CultureInfo.InvariantCulture),
                    EndedTimeStamp.ToString(@"hh\:mm", CultureInfo.InvariantCulture));
            }
        }

		/// <summary>
		/// When the start is later than the end, the start is placed on the previous day, e.g.
		/// 22:30 to 06:15 gives 7 hours 45 minutes. Equal times give 0 hours 0 minutes. Only the
		/// Hours and Minutes components of the difference are shown.
		/// </summary>
		public string TotalWorkTimeDurationString
		{
			get
			{
				DateTime start;
				DateTime end;
				TimeSpan diff;

				if (StartedTimeStamp.Hours > EndedTimeStamp.Hours || (StartedTimeStamp.Hours == EndedTimeStamp.Hours && StartedTimeStamp.Minutes > EndedTimeStamp.Minutes))
				{
					start = new DateTime(Date.Year, Date.Month, Date.Day).AddDays(-1);
					start = new DateTime(start.Year, start.Month, start.Day, StartedTimeStamp.Hours, StartedTimeStamp.Minutes, StartedTimeStamp.Seconds);
					end = new DateTime(Date.Year, Date.Month, Date.Day, EndedTimeStamp.Hours, EndedTimeStamp.Minutes, EndedTimeStamp.Seconds);
				}
				else
				{
					start = new DateTime(Date.Year, Date.Month, Date.Day, StartedTimeStamp.Hours, StartedTimeStamp.Minutes, StartedTimeStamp.Seconds);
					end = new DateTime(Date.Year, Date.Month, Date.Day, EndedTimeStamp.Hours, EndedTimeStamp.Minutes, EndedTimeStamp.Seconds);
				}

				diff = end - start;

				return string.Format("{0} {1} {2} {3}",
					diff.Hours, NMResources.GetString("time_tracking_edit_view_hours_abbreviation"),
					diff.Minutes, NMResources.GetString("time_tracking_edit_view_minutes_abbreviation")
				);
			}
		}

        public string WorkingTimeComment {
            get {
                return _workingTimeComment;
            }
            set {
                _workingTimeComment = value;
                RaisePropertyChanged(() => WorkingTimeComment);
                RaisePropertyChanged(() => IsWorkingTimeCommentSet);
            }
        }

        public bool IsWorkingTimeCommentSet {
            get {
                return !string.IsNullOrEmpty(WorkingTimeComment);
            }
        }

        public TimeSpan AbsenceTime {
            get {
                return _absenceTime;
            }
            set {
                _absenceTime = value;
                RaisePropertyChanged(() => AbsenceTime);
            }
        }

        /// <summary>
        /// The getter rounds to one decimal, e.g. 1:20 reads as 1.3. The setter truncates to whole
        /// minutes, e.g. 1.26 hours gives 75 minutes, which reads back as 1.3.
        /// </summary>
        public double AbsenceTimeInHours {
            get {
                return Math.Round(AbsenceTime.Hours + AbsenceTime.Minutes / 60.0, 1);
            }
            set {
                int absenceTimeInMinutes = (int)(value * 60);
                AbsenceTime = new TimeSpan(absenceTimeInMinutes / 60, absenceTimeInMinutes % 60, 0);
            }
        }

        /// <summary>
        /// Setting the list also notifies AbsenceTypesDescriptions, which is rebuilt from the
        /// backing field on every read.
        /// </summary>
        public IList<AbsenceType> AbsenceTypes {
            get {
                return _absenceTypes;
            }
            set {
                _absenceTypes = value;
                RaisePropertyChanged(() => AbsenceTypes);
                RaisePropertyChanged(() => AbsenceTypesDescriptions);
            }
        }

        public IList<string> AbsenceTypesDescriptions {
            get {
                return _absenceTypes.Select((AbsenceType absenceType) => absenceType.AbsenceDescription).ToList();
            }
        }

        public string CurrentAbsenceTypeDescription {
            get {
                return _currentAbscenceTypeDescription;
            }
            set {
                _currentAbscenceTypeDescription = value;
                RaisePropertyChanged(() => CurrentAbsenceTypeDescription);
            }
        }

        /// <summary>
        /// Maps a picker position to a description; the position must be a valid index into
        /// AbsenceTypes.
        /// </summary>
        public string GetAbsenceTypeDescriptionForPosition(int position)
        {
            return AbsenceTypes[position].AbsenceDescription;
        }

        /// <summary>
        /// Returns the index of the first type whose description matches exactly, or -1 when none
        /// matches.
        /// </summary>
        public int GetPositionForAbsenceTypeDescription(string absenceTypeDescription)
        {
            for (int i = 0; i < AbsenceTypes.Count; i++)
            {
                if (AbsenceTypes[i].AbsenceDescription.Equals(absenceTypeDescription))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the first matching type, or null when none matches;
        /// GetAbsenceTimeRequestForCurrentState relies on this null.
        /// </summary>
        AbsenceType GetAbsenceTypeForDescription(string absenceTypeDescription)
        {
            return AbsenceTypes.Where((AbsenceType absenceType) => absenceType.AbsenceDescription == absenceTypeDescription).FirstOrDefault();
        }

        public string AbsenceComment {
            get {
                return _absenceComment;
            }
            set {
                _absenceComment = value;
                RaisePropertyChanged(() => AbsenceComment);
                RaisePropertyChanged(() => IsAbsenceCommentSet);
            }
        }

        public bool IsAbsenceCommentSet {
            get {
                return !string.IsNullOrEmpty(AbsenceComment);
            }
        }

        /// <summary>
        /// In absence-only mode every assignment is replaced with the absence tab, and a
        /// notification is raised either way.
        /// </summary>
        public TimeTrackingType CurrentPagerTab
        {
            get {
                return _currentPagerTab;
            }
            set {
                if(!AllowAbsenceTimesOnly) {
                    _currentPagerTab = value;
                    RaisePropertyChanged(() => CurrentPagerTab);
                } else {
                    _currentPagerTab = TimeTrackingType.AbsenceTime;
                    RaisePropertyChanged(() => CurrentPagerTab);
                }
            }
        }

        public bool HasStampedTime {
            get {
                return Order.WorkIntervals.Count > 0;
            }
        }
    }
}
