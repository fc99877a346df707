/*
 * Holds one order day as exchanged with the backend as JSON, plus the derived state that
 * data-bound views read to decide whether the order can be stamped, edited or viewed. Date fields
 * travel as strings whose setters parse into the ignored DateTime properties, and the getters
 * format them back. Work time comes either from the list of work intervals or, once the status
 * marks the order as manually edited, from the started and ended times. Setting WorkDuration
 * refreshes WorkDurationTimeSpan, which raises change notifications for TrackingStatus and every
 * flag that depends on it. Stamping goes through the command properties to the time tracking
 * service, which is expected to call StartTracking and StopTracking on this order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.UI;
using Newtonsoft.Json;
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.Resources.Core;

namespace Solrevel.Core
{
    public class Order : MvxNotifyPropertyChanged
    {
        private const string JsonDateFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss%K";
        private const string ReadableDayLongDateFormat = "dd.MM.yyyy";

        /// <summary>
        /// Starts with an empty interval list, so a new order can take intervals and sum its work
        /// time without a null check.
        /// </summary>
        public Order()
        {
            WorkIntervals = new List<WorkInterval>();
        }

        [JsonProperty(PropertyName = "dayId")]
        public string DayId { get; set; }

        [JsonProperty(PropertyName = "clientName")]
        public string ClientName { get; set; }

        [JsonProperty(PropertyName = "clientId")]
        public string ClientId { get; set; }

        [JsonProperty(PropertyName = "projectName")]
        public string ProjectName { get; set; }

        /// <summary>
        /// Date-only value; a JSON read stores the parsed date in ProjectStartDateTime, and a write
        /// formats that DateTime back, so both members always show the same date.
        /// </summary>
        [JsonProperty(PropertyName = "projectStartDate")]
        public string ProjectStartDate
        {
            get
            {
                return SaveAssign.CreateDateOnlyStringFromDateTime(ProjectStartDateTime);
            }

            set
            {
                ProjectStartDateTime = SaveAssign.CreateDateTimeWithDateOnlyFromDateString(value);
            }
        }

        [JsonProperty(PropertyName = "projectEndDate")]
        public string ProjectEndDate
        {
            get
            {
                return SaveAssign.CreateDateOnlyStringFromDateTime(ProjectEndDateTime);
            }

            set
            {
                ProjectEndDateTime = SaveAssign.CreateDateTimeWithDateOnlyFromDateString(value);
            }
        }

        [JsonProperty(PropertyName = "orderId")]
        public string OrderId { get; set; }

        /// <summary>
        /// Threshold for HasBeenManuallyEdited: any status of this value or above counts as edited,
        /// and its work time then comes from the started and ended times instead of the intervals.
        /// </summary>
        public const int OrderStatusFirstManuallyEdited = 10;
        [JsonProperty(PropertyName = "status")]
        public int Status { get; set; }

        [JsonProperty(PropertyName = "statusDescription")]
        public string StatusDescription { get; set; }

        [JsonProperty(PropertyName = "trackingType")]
        public OrderTrackingType TrackingType { get; set; }

        [JsonProperty(PropertyName = "canEditBreakDuration")]
        public bool CanEditBreakDuration { get; set; }

        /// <summary>
        /// Parsed as UTC using JsonDateFormat, whose K part carries the time zone designator; the
        /// value lives in StartedDateTime.
        /// </summary>
        [JsonProperty(PropertyName = "startedTimestamp")]
        public string StartedTimestamp
        {
            get
            {
                return SaveAssign.CreateDateTimeStringInUTCFromDateTime(StartedDateTime, JsonDateFormat);
            }

            set
            {
                StartedDateTime = SaveAssign.CreateDateTimeInUTCFromDateString(value, JsonDateFormat);
            }
        }

        [JsonProperty(PropertyName = "endedTimestamp")]
        public string EndedTimestamp
        {
            get
            {
                return SaveAssign.CreateDateTimeStringInUTCFromDateTime(EndedDateTime, JsonDateFormat);
            }

            set
            {
                EndedDateTime = SaveAssign.CreateDateTimeInUTCFromDateString(value, JsonDateFormat);
            }
        }

        [JsonProperty(PropertyName = "breakDuration")]
        public double? BreakDuration { get; set; }

        private double? _workDuration = null;
        /// <summary>
        /// The setter also rebuilds WorkDurationTimeSpan, so a JSON read alone is enough to fill
        /// the display value and raise its notifications.
        /// </summary>
        [JsonProperty(PropertyName = "workDuration")]
        public double? WorkDuration
        {
            get
            {
                return _workDuration;
            }

            set
            {
                _workDuration = value;
                UpdateWorkDurationTimeSpan();
            }
        }

        [JsonProperty(PropertyName = "absenceID")]
        public int? AbsenceId { get; set; }

        [JsonProperty(PropertyName = "absenceType")]
        public string AbsenceType { get; set; }

        [JsonProperty(PropertyName = "absenceDuration")]
        public double? AbsenceDuration { get; set; }

        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }

        [JsonProperty(PropertyName = "workplace")]
        public string Workplace { get; set; }

        [JsonProperty(PropertyName = "aid")]
        public string AID { get; set; }

        [JsonProperty(PropertyName = "costCenter")]
        public string CostCenter { get; set; }

        [JsonProperty(PropertyName = "allowWorkUnlimited")]
        public bool AllowWorkUnlimited { get; set; }

        [JsonProperty(PropertyName = "editExpired")]
        public bool EditExpired { get; set; }

        /// <summary>
        /// Replaced after deserialization by the sorted and joined result of
        /// OrderUtils.SortAndJoinWorkIntervals.
        /// </summary>
        [JsonProperty(PropertyName = "dayDetails")]
        public List<WorkInterval> WorkIntervals { get; set; }

        // Client-only property, will be serialized and stored locally
        [JsonProperty("app-only:orderDayDate")]
        public DateTime OrderDayDate { get; set; }

        /// <summary>
        /// Holds the parsed projectStartDate; a default value means the order has no start bound in
        /// IsValidOrderForDate.
        /// </summary>
        [JsonIgnore]
        public DateTime ProjectStartDateTime { get; set; }

        [JsonIgnore]
        public DateTime ProjectEndDateTime { get; set; }

        [JsonIgnore]
        public DateTime StartedDateTime { get; set; }

        [JsonIgnore]
        public DateTime EndedDateTime { get; set; }

        /// <summary>
        /// Status value compared against Status, although the name mentions a day id.
        /// </summary>
        private const int RecommendationDayId = -1;
        private const int MultipleTimesDayId = -2;
        private const int MaxValidUnlimitedWorkTimeHours = 14; // order h + 2 extra hours
        private const int MaxValidLimitedWorkTimeHours = 10;

        private bool IsStampingAllowedByStatus
        {
            get
            {
                // Stamping is allowed only for statuses 0 to 3 and RecommendationDayId; every
                // other status, including the manually edited ones, blocks the stamp button.
                return (Status == 0) || (Status == 1) || (Status == 2) || (Status == 3) || (Status == RecommendationDayId);
            }
        }

        private bool IsManualEditingAllowedByStatus
        {
            get
            {
                // Manual editing accepts the stamping statuses plus 10, 11, 30 and 35, so some
                // edited orders can be edited again but not stamped.
                return (Status == 0) || (Status == 1) || (Status == 2) || (Status == 3) ||
                           (Status == RecommendationDayId) || (Status == 10) || (Status == 11) || (Status == 30) || (Status == 35);
            }
        }

        private bool IsStampingAllowedByTrackingType
        {
            get
            {
                // A single-stamp order allows stamping while it has no interval, or exactly one
                // that is still open so it can be stopped; a second start after closing that
                // interval is refused.
                if (TrackingType == OrderTrackingType.SingleStamp)
                {
                    return (WorkIntervals.Count == 0 || (WorkIntervals.Count == 1 && WorkIntervals[0].EndedDateTime == default(DateTime))) && !HasBeenManuallyEdited;
                }
                else if (TrackingType == OrderTrackingType.MultiStamp)
                {
                    return !HasBeenManuallyEdited;
                }
                // Any tracking type other than these two never allows stamping.
                return false;
            }
        }

        private bool IsStampingAllowedByEditExpired
        {
            get
            {
                return !EditExpired;
            }
        }

        private bool IsManualEditingAllowedByEditExpired
        {
            get
            {
                return IsStampingAllowedByEditExpired;
            }
        }

        private bool IsStampingAllowedByAllowWorkUnlimited
        {
            get
            {
                // Blocks stamping once an order without unlimited work reaches 10 hours: 9.9 hours
                // still passes, 10.0 does not; an order with no duration yet always passes.
                return AllowWorkUnlimited || !WorkDurationTimeSpan.HasValue || (WorkDurationTimeSpan.Value.TotalHours < MaxValidLimitedWorkTimeHours);
            }
        }

        private bool IsManualEditingAllowedByAllowWorkUnlimited
        {
            get
            {
                return IsStampingAllowedByAllowWorkUnlimited;
            }
        }

        [JsonIgnore]
        public string StatusIconImageName
        {
            get
            {
                // Only statuses -1, -4, 10, 11, 35, 55, 85 and 105 give an icon name; every other
                // value, listed or not, yields null so no icon is shown.
                switch (Status)
                {
                    case RecommendationDayId:
                        return "ic_status_checkmark_grey";
                    case MultipleTimesDayId:
                        return null;
                    case -3:
                        return null;
                    case -4:
                        return "ic_status_cross_red";

                    case 0:
                        return null;
                    case 1:
                        return null;
                    case 2:
                        return null;
                    case 3:
                        return null;

                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        return null;

                    case 10:
                        return "ic_status_checkmark_blue";
                    case 11:
                        return "ic_status_checkmark_yellow";

                    case 30:
                        return null;
                    case 35:
                        return "ic_status_cross_orange";

                    case 50:
                        return null;
                    case 55:
                        return "ic_status_checkmark_orange";
                    
                    case 71:
                        return null;

                    case 75:
                        return null;

                    case 80:
                        return null;
                    case 81:
                        return null;

                    case 85:
                        return "ic_status_checkmark_red";

                    case 100:
                        return null;
                    case 105:
                        return "ic_status_checkmark_green_dark";
                    default:
                        return null;
                }
            }
        }

        [JsonIgnore]
        public string AIDDisplayString
        {
            get
            {
                // Prefix text from resources, a space, then the AID; a null AID leaves just the
                // prefix and the space.
                return NMResources.GetString("order_aid_prefix") + " " + AID;
            }
        }

        [JsonIgnore]
        public TrackingStatus TrackingStatus
        {
            get
            {
                // TooMuchTimeTracked needs all three: status 0, an open interval and at least 14
                // hours of recorded work; a null duration compares as false, so an order with no
                // duration is Ok.
                WorkInterval workIntervalWhichIsCurrentlyTracked = GetCurrentlyTrackingWorkInterval();
                double? workDurationHours = WorkDurationTimeSpan?.TotalHours;
                if (Status == 0 /* Order is open */ && workIntervalWhichIsCurrentlyTracked != null /* Order is tracking */ && workDurationHours >= MaxValidUnlimitedWorkTimeHours)
                {
                    // The only case where this TS can be returned is when stamping an order with AllowWorkUnlimited=false (without time entry restriction), but where
                    // the current WorkDuration is already above the valid (time entry) limit. In this case no order can ever be considered finishable and will be shown to
                    // the user with a red x which tells him that he cannot submit anything in this state.
                    // Since this is only checked after each new time stamp, a user where a few or all orders are in this state should not be able to enter a new time stamp
                    // at all, so this state should be lifted with the next order load/refresh.
                    return TrackingStatus.TooMuchTimeTracked;
                }

                // Still everything in order? Returning Ok wil result in a green check mark being shown.
                return TrackingStatus.Ok;
            }
        }

        [JsonIgnore]
        public bool IsOrderLockedOverlayVisible
        {
            get
            {
                // Shown when any lock reason applies; CanStartTracking is set from outside, and
                // its setter raises this property so the overlay follows it.
                return !CanStartTracking || !IsManualEditingAllowedByStatus || !IsManualEditingAllowedByEditExpired || !IsManualEditingAllowedByAllowWorkUnlimited;
            }
        }

        [JsonIgnore]
        public bool IsFutureOrder
        {
            get
            {
                // Strictly later than the service's today; an order dated today is not a future
                // order.
                return Mvx.Resolve<ICurrentTimeService>().Today < OrderDayDate;
            }
        }

        [JsonIgnore]
        public bool CanStamp
        {
            get
            {
                var currentTimeService = Mvx.Resolve<ICurrentTimeService>();
                // On the order's own day the tracking type rule decides; on any other day stamping
                // is only possible while an interval is still open, so the press stops it.
                return OrderDayDate == currentTimeService.Today ? IsStampingAllowedByTrackingType : IsTracking;
            }
        }

        [JsonIgnore]
        public bool CanEdit
        {
            get
            {
                // Editing also needs no open interval, no pending outbox item for this order and
                // an Ok tracking status, on top of the three editing rules.
                return IsManualEditingAllowedByStatus && IsManualEditingAllowedByEditExpired && IsManualEditingAllowedByAllowWorkUnlimited && !IsTracking && !HasRelatedItemInOutbox
                    && (TrackingStatus == TrackingStatus.Ok) /* only allow editing of orders without any errors */;
            }
        }

        [JsonIgnore]
        public bool CanView
        {
            get
            {
                return !IsTracking && !HasRelatedItemInOutbox
                       && (TrackingStatus == TrackingStatus.Ok) /* only allow viewing of orders without any errors */;
            }
        }

        [JsonIgnore]
        public string CannotEditExplanation
        {
            get
            {
                // Checks the rules in a fixed order, status first, then expiry, then the work
                // limit, and returns the message for the first one that fails; when all three pass
                // the result is an empty string.
                if (!IsManualEditingAllowedByStatus)
                {
                    return NMResources.GetString("order_locked_by_status_explanation");
                }
                if (!IsManualEditingAllowedByEditExpired)
                {
                    return NMResources.GetString("order_locked_by_edit_expired_explanation");
                }
                if (!IsStampingAllowedByAllowWorkUnlimited)
                {
                    return NMResources.GetString("order_locked_by_allow_work_unlimited_explanation");
                }

                return string.Empty;
            }
        }

        [JsonIgnore]
        public bool HasBeenManuallyEdited
        {
            get
            {
                // Negative statuses such as RecommendationDayId fall below the threshold and count
                // as not edited.
                return (Status >= OrderStatusFirstManuallyEdited);
            }
        }

        [JsonIgnore]
        public Tuple<OrderColor, bool> ButtonState
        {
            get
            {
                // Pairs color and tracking state for a single binding; the OrderColor setter and
                // the commands raise this property when either part changes.
                return new Tuple<OrderColor, bool>(OrderColor, IsTracking);
            }
        }

        [JsonIgnore]
        public bool IsStampButtonVisible
        {
            get
            {
                // The stamp button needs every stamping rule to pass, then either a permitted
                // start (CanStamp and CanStartTracking) or a running interval to stop.
                return IsStampingAllowedByStatus
                    && IsStampingAllowedByTrackingType
                    && IsStampingAllowedByEditExpired
                    && IsStampingAllowedByAllowWorkUnlimited
                    && (TrackingStatus == TrackingStatus.Ok)
                    && ((CanStamp && CanStartTracking) || IsTracking);
            }
        }

        [JsonIgnore]
        public bool IsTracking
        {
            get
            {
                WorkInterval workIntervalWhichIsCurrentlyTracked = GetCurrentlyTrackingWorkInterval();
                // An open interval alone is not enough: when TrackingStatus is TooMuchTimeTracked,
                // IsTracking is false even though an interval is still open.
                return (TrackingStatus == TrackingStatus.Ok) && (workIntervalWhichIsCurrentlyTracked != null);
            }
        }

        [JsonIgnore]
        public string ProjectPeriodReadableString
        {
            get
            {
                // Both dates are formatted as local day strings in dd.MM.yyyy before the missing
                // end date is checked.
                string projectStartDate = SaveAssign.CreateDateTimeStringInLocalTimeFromDateTime(ProjectStartDateTime, ReadableDayLongDateFormat);
                string projectEndDate = SaveAssign.CreateDateTimeStringInLocalTimeFromDateTime(ProjectEndDateTime, ReadableDayLongDateFormat);

                if (ProjectEndDateTime != default(DateTime))
                {
                    return projectStartDate + " - " + projectEndDate;
                }
                else
                {
                    // Project has no end date, display appropriate end date replacement term
                    return projectStartDate + " - " + NMResources.GetString("time_tracking_view_no_project_end_date");
                }
            }
        }

        [JsonIgnore]
        public LoggedTimeType LoggedTimeType
        {
            get
            {
                // A null duration counts as zero; when both work and absence are positive, work
                // time wins, and zero or negative values give NoTime.
                double workTimeHours = WorkDuration ?? 0d;
                double absenceHours = AbsenceDuration ?? 0d;

                if (workTimeHours > 0 || absenceHours > 0)
                {
                    if (workTimeHours > 0)
                    {
                        return LoggedTimeType.WorkTime;
                    }
                    else
                    {
                        return LoggedTimeType.AbsenceTime;
                    }
                }
                else
                {
                    return LoggedTimeType.NoTime;
                }
            }
        }

        private bool _canStartTracking = true;
        [JsonIgnore]
        public bool CanStartTracking
        {
            get
            {
                return _canStartTracking;
            }

            set
            {
                _canStartTracking = value;
                RaisePropertyChanged("CanStartTracking");
                // The overlay depends on this flag, so its binding is refreshed too.
                RaisePropertyChanged(() => IsOrderLockedOverlayVisible);
            }
        }

        private OrderColor _orderColor;
        [JsonIgnore]
        public OrderColor OrderColor
        {
            get
            {
                return _orderColor;
            }

            set
            {
                _orderColor = value;
                RaisePropertyChanged(() => OrderColor);
                RaisePropertyChanged(() => ButtonState);
            }
        }

        [JsonIgnore]
        public MvxColor AbsenceColor
        {
            get
            {
                // Same RGB as the order color with alpha 125 of 255, about half opacity.
                return new MvxColor(_orderColor.R, _orderColor.G, _orderColor.B, 125);
            }
        }

        private TimeSpan? _workDurationTimeSpan = null;
        [JsonIgnore]
        public TimeSpan? WorkDurationTimeSpan
        {
            get
            {
                return _workDurationTimeSpan;
            }

            set
            {
                _workDurationTimeSpan = value;
                RaisePropertyChanged("WorkDurationTimeSpan");
                // Most permission flags read WorkDurationTimeSpan or TrackingStatus, so a new
                // duration refreshes all of them.
                RaisePropertyChangedForTrackingStatusAndDependentProperties();
            }
        }

        [JsonIgnore]
        public string WorkDurationReadableString
        {
            get
            {
                // Hidden (null) while the tracking status is not Ok, so an order with too much
                // time shows no duration; 7.5 hours shows as 07:30.
                if (WorkDurationTimeSpan.HasValue && (TrackingStatus == TrackingStatus.Ok))
                {
                    return WorkDurationTimeSpan.Value.ToString(@"hh\:mm", CultureInfo.InvariantCulture);
                }
                else
                {
                    return null;
                }
            }
        }

        private TimeSpan _currentTrackingTimeSpan;
        [JsonIgnore]
        private TimeSpan CurrentTrackingTimeSpan
        {
            get
            {
                return _currentTrackingTimeSpan;
            }

            set
            {
                _currentTrackingTimeSpan = value;
                // The private span is only shown through the readable string, so both are raised.
                RaisePropertyChanged("CurrentTrackingTimeSpan");
                RaisePropertyChanged(() => CurrentTrackingTimeReadableString);
            }
        }

        [JsonIgnore]
        public string CurrentTrackingTimeReadableString
        {
            get
            {
                // Runs of under a day show as hours, minutes and seconds; a 90 second run shows
                // 00:01:30, and no open interval shows 00:00:00.
                return CurrentTrackingTimeSpan.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture);
            }
        }

        private bool _hasRelatedItemInOutbox = false;
        [JsonIgnore]
        public bool HasRelatedItemInOutbox
        {
            get
            {
                return _hasRelatedItemInOutbox;
            }

            set
            {
                _hasRelatedItemInOutbox = value;
                RaisePropertyChanged("HasRelatedItemInOutbox");
            }
        }

        public IMvxCommand StartOrStopTimerCommand
        {
            get
            {
                // A new command object is built on every read; it chooses stop or start by
                // IsTracking at the moment it runs.
                return new MvxCommand(() =>
                {
                    try
                    {
                        if (IsTracking)
                        {
                            Mvx.Resolve<ITimeTrackingService>().StopTimeTracking(this);
                        }
                        else
                        {
                            Mvx.Resolve<ITimeTrackingService>().StartTimeTrackingForOrder(this);
                        }
                    }
                    catch (InvalidTimeTrackingStateException invalidTimeTrackingStateException)
                    {
                        // Known tracking and app state errors are shown as alerts, and the
                        // property notifications below still run.
                        Mvx.Resolve<IExceptionReportingService>().ShowInvalidTimeTrackingStateExceptionAlert(invalidTimeTrackingStateException);
                    }
                    catch (InvalidAppStateException invalidAppStateException)
                    {
                        Mvx.Resolve<IExceptionReportingService>().ShowInvalidAppStateExceptionAlert(invalidAppStateException);
                    }

                    // Raised whether the service call succeeded or failed, so the bound views
                    // always redraw against the current state.
                    RaisePropertyChanged(() => IsTracking);
                    RaisePropertyChanged(() => ButtonState);
                    RaisePropertyChanged(() => CanStamp);
                    RaisePropertyChanged(() => CanEdit);
                    RaisePropertyChanged(() => IsStampButtonVisible);
                });
            }
        }

        public IMvxCommand StartTimerCommand
        {
            get
            {
                // Always asks the service to start, with no IsTracking check; repeated presses are
                // left to the service and to StartTracking.
                return new MvxCommand(() =>
                {
                    try
                    {
                        Mvx.Resolve<ITimeTrackingService>().StartTimeTrackingForOrder(this);
                    }
                    catch (InvalidTimeTrackingStateException invalidTimeTrackingStateException)
                    {
                        Mvx.Resolve<IExceptionReportingService>().ShowInvalidTimeTrackingStateExceptionAlert(invalidTimeTrackingStateException);
                    }
                    catch (InvalidAppStateException invalidAppStateException)
                    {
                        Mvx.Resolve<IExceptionReportingService>().ShowInvalidAppStateExceptionAlert(invalidAppStateException);
                    }

                    RaisePropertyChanged(() => IsTracking);
                    RaisePropertyChanged(() => ButtonState);
                    RaisePropertyChanged(() => CanStamp);
                    RaisePropertyChanged(() => CanEdit);
                    RaisePropertyChanged(() => IsStampButtonVisible);
                });
            }
        }

        public IMvxCommand StopTimerCommand
        {
            get
            {
                // Always asks the service to stop; when nothing is open, StopTracking returns the
                // latest end time or throws InvalidAppStateException, which is caught below.
                return new MvxCommand(() =>
                {
                    try
                    {
                        Mvx.Resolve<ITimeTrackingService>().StopTimeTracking(this);
                    }
                    catch (InvalidTimeTrackingStateException invalidTimeTrackingStateException)
                    {
                        Mvx.Resolve<IExceptionReportingService>().ShowInvalidTimeTrackingStateExceptionAlert(invalidTimeTrackingStateException);
                    }
                    catch (InvalidAppStateException invalidAppStateException)
                    {
                        Mvx.Resolve<IExceptionReportingService>().ShowInvalidAppStateExceptionAlert(invalidAppStateException);
                    }

                    RaisePropertyChanged(() => IsTracking);
                    RaisePropertyChanged(() => ButtonState);
                    RaisePropertyChanged(() => CanStamp);
                    RaisePropertyChanged(() => CanEdit);
                    RaisePropertyChanged(() => IsStampButtonVisible);
                });
            }
        }

        public IMvxCommand ExplainStatusCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // StatusDescription from the backend fills the resource format string before
                    // the info alert is shown.
                    string message = string.Format(NMResources.GetString("order_status_explanation_message_format"), StatusDescription);

                    Mvx.Resolve<INMAlertService>().ShowInfoAlert(NMResources.GetString("order_status_explanation_title"), message, "OK", null, null);
                });
            }
        }

        public bool IsValidOrderForDate(DateTime date)
        {
            // A default start or end date means no bound on that side, and both ends are
            // inclusive: with no end date, any date on or after the start matches.
            return ((ProjectStartDateTime == default(DateTime)) || (ProjectStartDateTime <= date)) && ((ProjectEndDateTime == default(DateTime)) || (date <= ProjectEndDateTime));
        }

        public DateTime StartTracking()
        {
            var currentTimeService = Mvx.Resolve<ICurrentTimeService>();

            WorkInterval workInterval;
            // When an interval is open its start time is reset to now instead of adding a second
            // open interval.
            if (IsTracking)
            {
                // Update currently tracked work interval
                workInterval = GetCurrentlyTrackingWorkInterval();
            }
            else
            {
                // Start new work interval
                workInterval = new WorkInterval();
                WorkIntervals.Add(workInterval);
            }

            // The new start is written before the notifications go out, so bindings see the open
            // interval. WorkDuration is not recalculated here.
            workInterval.StartedDateTime = currentTimeService.UtcNow;
            RaisePropertyChangedForTrackingStatusAndDependentProperties();

            return workInterval.StartedDateTime;
        }

        public DateTime StopTracking()
        {
            var currentTimeService = Mvx.Resolve<ICurrentTimeService>();

            // Closing the interval and then calling UpdateWorkDuration is the order that lets the
            // sum include the interval just closed.
            if (IsTracking)
            {
                // Stop tracking
                WorkInterval workInterval = GetCurrentlyTrackingWorkInterval();

                workInterval.EndedDateTime = currentTimeService.UtcNow;
                UpdateWorkDuration();
                RaisePropertyChangedForTrackingStatusAndDependentProperties();

                return workInterval.EndedDateTime;
            }
            else
            {
                // When nothing is open the call does not change the order and reports the end time
                // of the latest interval.
                WorkInterval latestWorkInterval = GetLatestWorkInterval();
                if (latestWorkInterval != null)
                {
                    return latestWorkInterval.EndedDateTime;
                }
                else
                {
                    // Reached only when the list is empty or null; the command properties catch
                    // this exception and show an alert.
                    throw new InvalidAppStateException("StopTracking() cannot be invoked if order is not tracking and has no complete work interval");
                }
            }
        }

        public void AddWorkIntervals(IEnumerable<WorkInterval> workIntervals)
        {
            // Intervals are appended as given, with no sorting or joining, and WorkDuration is not
            // recalculated.
            WorkIntervals.AddRange(workIntervals);
            RaisePropertyChangedForTrackingStatusAndDependentProperties();
        }

        public WorkInterval GetCurrentlyTrackingWorkInterval()
        {
            if (WorkIntervals != null)
            {
                // First interval that has a start time but no end time; the list order set on
                // deserialization decides which one wins if several are open.
                return WorkIntervals.Where((workInterval, _) => workInterval.StartedDateTime != default(DateTime) && workInterval.EndedDateTime == default(DateTime)).ToList().FirstOrDefault();
            }
            else
            {
                return null;
            }
        }

        public WorkInterval GetLatestWorkInterval()
        {
            if ((WorkIntervals != null) && (WorkIntervals.Count > 0))
            {
                // Keeps the interval with the greatest end time, and on ties the earlier one in
                // the list; open intervals end at the default value, so they lose to any closed
                // one.
                return WorkIntervals.Aggregate((firstWorkInterval, secondWorkInterval) =>
                {
                    return firstWorkInterval.EndedDateTime >= secondWorkInterval.EndedDateTime ? firstWorkInterval : secondWorkInterval;
                });
            }
            else
            {
                return null;
            }
        }

        public void UpdateWorkDuration()
        {
            // Manually edited orders take the span between the order's started and ended times:
            // 08:00 to 16:30 gives 8.5 hours, whatever the intervals hold.
            if (HasBeenManuallyEdited)
            {
                WorkDuration = (EndedDateTime - StartedDateTime).TotalHours;
            }
            else
            {
                WorkDuration = CalculateWorkDurationFromWorkIntervals();
            }
        }

        private void UpdateWorkDurationTimeSpan()
        {
            // Recomputes the display span from WorkDuration and so raises all dependent change
            // notifications.
            WorkDurationTimeSpan = CreateTimespanWithDurationInHours(WorkDuration);
        }

        public void UpdateCurrentTrackingTimeSpan()
        {
            // Expected to be called again and again while tracking, since the span only changes
            // through this method.
            WorkInterval workIntervalWhichIsCurrentlyTracked = GetCurrentlyTrackingWorkInterval();
            if (workIntervalWhichIsCurrentlyTracked != null)
            {
                CurrentTrackingTimeSpan = workIntervalWhichIsCurrentlyTracked.Duration;
            }
            else
            {
                CurrentTrackingTimeSpan = default(TimeSpan);
            }
        }

        public void DeleteTimeInformation()
        {
            // Clears all time data; AbsenceType becomes an empty string, not null.
            AbsenceDuration = null;
            AbsenceType = "";
            StartedDateTime = default(DateTime);
            EndedDateTime = default(DateTime);
            // Setting WorkDuration already refreshes the span; the call at the end repeats it
            // after the interval list has been replaced.
            WorkDuration = null;
            BreakDuration = null;
            WorkIntervals = new List<WorkInterval>();
            UpdateWorkDurationTimeSpan();
        }

        /// <summary>
        /// Json.NET calls this after filling the order, so every order read from JSON has its
        /// intervals sorted and joined before use.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserialized(StreamingContext context)
        {
            WorkIntervals = OrderUtils.SortAndJoinWorkIntervals(WorkIntervals);
        }

        private TimeSpan? CreateTimespanWithDurationInHours(double? duration)
        {
            if (duration.HasValue)
            {
                // Rounds to whole minutes before splitting: 1.9999 hours is 119.994 minutes,
                // rounded to 120, giving 2 hours and 0 minutes; 7.5 hours gives 450 minutes, so 7
                // hours and 30 minutes.
                double durationInMinutes = Math.Round(duration.Value * 60);
                int hours = (int)Math.Floor(durationInMinutes / 60);
                int minutes = (int)Math.Floor(durationInMinutes - (hours * 60));
                return new TimeSpan(hours, minutes, 0);
            }
            else
            {
                return null;
            }              
        }

        private double CalculateWorkDurationFromWorkIntervals()
        {
            // Sums the Duration of every interval, including any still-open one, and returns total
            // hours; an empty list gives 0.
            if (WorkIntervals.Count > 0)
            {
                TimeSpan durationTimeSpan = default(TimeSpan);
                foreach (var workInterval in WorkIntervals)
                {
                    durationTimeSpan += workInterval.Duration;
                }

                return durationTimeSpan.TotalHours;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// These are the properties that follow from the interval list, the duration or
        /// TrackingStatus; every change to those goes through here so no bound view is left with
        /// stale state.
        /// </summary>
        private void RaisePropertyChangedForTrackingStatusAndDependentProperties()
        {
            RaisePropertyChanged(() => TrackingStatus);
            RaisePropertyChanged(() => IsTracking);
            RaisePropertyChanged(() => IsStampButtonVisible);
            RaisePropertyChanged(() => CanEdit);
            RaisePropertyChanged(() => WorkDurationReadableString);
            RaisePropertyChanged(() => IsOrderLockedOverlayVisible);
        }
    }
}
