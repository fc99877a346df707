/*
 * Shows an order's logged time without editing, reusing the parent's Init-populated properties and
 * only adding formatted display strings. Every property picks work or absence content from the
 * order's logged time type rather than from the editable tab selection. The absence side of each
 * paired value returns an empty string where there is nothing to show.
 */
using System;
using Solrevel.Core;
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.MvvmCross.Core;
using QuasaDex.Resources.Core;

namespace Solrevel.Core
{
    public class TimeTrackingReadonlyViewModel : TimeTrackingEditViewModel
    {
        public TimeTrackingReadonlyViewModel(ICompanyDataService companyDataService, IOutboxService outboxService, INMAlertService alertService) : base(companyDataService, outboxService, alertService) { }

        /// <summary>
        /// With no time logged, the view shows the work layout; only logged absence time selects
        /// the absence layout.
        /// </summary>
        public TimeTrackingType TimeTrackingMode
        {
            get
            {
                if (Order.LoggedTimeType == LoggedTimeType.NoTime || Order.LoggedTimeType == LoggedTimeType.WorkTime)
                    return TimeTrackingType.WorkTime;
                else
                    return TimeTrackingType.AbsenceTime;
            }
        }

        /// <summary>
        /// Returns the order's explanation, with a null explanation turned into an empty string.
        /// </summary>
        public string Reason
        {
            get
            {
                if (!String.IsNullOrEmpty(Order.CannotEditExplanation))
                {
                    return Order.CannotEditExplanation;
                }
                return "";
            }
        }

        /// <summary>
        /// Arguments are reordered by the format: hours, hours abbreviation, minutes padded to two
        /// digits, minutes abbreviation. For example, a 65-minute break shows 1, the abbreviation,
        /// 05, the abbreviation.
        /// </summary>
        public string PauseString
        {
            get
            {
                if (TimeTrackingMode == TimeTrackingType.WorkTime)
                {
                    return string.Format("{0} {2} {1} {3}",
                    BreakDuration.Hours, BreakDuration.Minutes.ToString().PadLeft(2, '0'),
                    NMResources.GetString("time_tracking_edit_view_hours_abbreviation"), NMResources.GetString("time_tracking_edit_view_minutes_abbreviation"));
                }

                return "";
            }
        }

        /// <summary>
        /// Picks the comment for the current mode, returning an empty string instead of null.
        /// </summary>
        public string Comment
        {
            get
            {
                if (TimeTrackingMode == TimeTrackingType.WorkTime)
                {
                    if (!IsWorkingTimeCommentSet)
                    {
                        return "";
                    }
                    return WorkingTimeComment;
                }
                 
                if (!IsAbsenceCommentSet)
                {
                    return "";
                }
                return AbsenceComment;
            }
        }

        public string Description
        {
            get
            {
                if (TimeTrackingMode == TimeTrackingType.WorkTime)
                {
                    return WorkIntervalsDescription;
                }
                return "";
            }
        }

        /// <summary>
        /// A new item is built on every read. Work mode pairs the total duration with the
        /// start-to-end interval; absence mode pairs the reason label with the absence type
        /// description.
        /// </summary>
        public TimeTrackingReadonlyTwoLabeledViewItem FirstItem
        {
			get
			{
				if (TimeTrackingMode == TimeTrackingType.WorkTime)
				{
					return new TimeTrackingReadonlyTwoLabeledViewItem() { LeftProperty = TotalWorkTimeDurationString, RightProperty = TotalWorkTimeIntervalString };
				}
				else
				{
					return new TimeTrackingReadonlyTwoLabeledViewItem() { LeftProperty = NMResources.GetString("missing_time_view_reason_label_text"), RightProperty = CurrentAbsenceTypeDescription };
				}
			}
        }

        /// <summary>
        /// Absence mode shows the duration in hours rounded to one decimal, followed by the unit
        /// label.
        /// </summary>
        public TimeTrackingReadonlyTwoLabeledViewItem SecondItem
        {
            get
            {
				if (TimeTrackingMode == TimeTrackingType.WorkTime)
				{
					return new TimeTrackingReadonlyTwoLabeledViewItem() { LeftProperty = NMResources.GetString("time_tracking_edit_view_break_label_text"), RightProperty = PauseString };
				}
				else
				{
					return new TimeTrackingReadonlyTwoLabeledViewItem() { LeftProperty = NMResources.GetString("missing_time_view_duration_title_label_text"), RightProperty = String.Format("{0} {1}", AbsenceTimeInHours, NMResources.GetString("missing_time_view_duration_unit_label_text")) };
				}
            }
        }

        public string TopMessageString
        {
            get
            {
                if (TimeTrackingMode == TimeTrackingType.WorkTime)
                {
                    return string.Format("{0} {1}", NMResources.GetString("time_tracking_edit_view_total_worktime_label_text"), TotalWorkTimeDurationString);
                }
                return "";
            }
        }

        public string FirstLeftItemHeaderString
        {
            get
            {
                if (TimeTrackingMode == TimeTrackingType.WorkTime)
                {
                    return NMResources.GetString("time_tracking_edit_view_from_label_text");
                }

                return NMResources.GetString("missing_time_view_reason_label_text");
            }
        }

        /// <summary>
        /// Work mode shows the start as two-digit hours and minutes in the invariant culture, e.g.
        /// 08:05.
        /// </summary>
        public string FirstLeftItemContentString
        {
            get
            {
                if (TimeTrackingMode == TimeTrackingType.WorkTime)
                {
                    return StartedTimeStamp.ToString(@"hh\:mm", System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    return CurrentAbsenceTypeDescription;
                }
            }
        }

        public string FirstRightItemHeaderString
        {
            get
            {
                if (TimeTrackingMode == TimeTrackingType.WorkTime)
                {
                    return NMResources.GetString("time_tracking_edit_view_till_label_text");
                }
                return "";
            }
        }

        public string FirstRightItemContentString
        {
            get
            {
                if (TimeTrackingMode == TimeTrackingType.WorkTime)
                {
                    return EndedTimeStamp.ToString(@"hh\:mm", System.Globalization.CultureInfo.InvariantCulture);
                }
                return "";
            }
        }

        public string SecondItemHeaderString
        {
            get
            {
                if (TimeTrackingMode == TimeTrackingType.WorkTime)
                {
                    return NMResources.GetString("time_tracking_edit_view_break_label_text");
                }
                return NMResources.GetString("missing_time_view_duration_title_label_text");
            }
        }

        /// <summary>
        /// Absence mode uses the same one-decimal hours text as the absence side of SecondItem.
        /// </summary>
        public string SecondItemContentString
        {
            get
            {
                if (TimeTrackingMode == TimeTrackingType.WorkTime)
                {
                    return PauseString;
                }
                return String.Format("{0} {1}", AbsenceTimeInHours, NMResources.GetString("missing_time_view_duration_unit_label_text"));
            }
        }
    }
}
