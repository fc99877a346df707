/*
 * Reports exceptions by logging them and, when showAsAlert is true, showing an info alert with an
 * OK button. Each method logs an error line with the calling member, source file and line, which
 * the caller-info attributes fill in. It then builds the alert from a localized "generic_error"
 * title and a message chosen for that exception type. Callers pass showAsAlert false to get
 * logging only.
 */
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.Resources.Core;
using System;
using System.Runtime.CompilerServices;
using MvvmCross.Platform;

namespace Solrevel.Core
{
    public class ExceptionReportingService : IExceptionReportingService
    {
        private readonly INMAlertService _alertService;

        public ExceptionReportingService(INMAlertService alertService)
        {
            _alertService = alertService;
        }

        /// <summary>
        /// The exception is appended to the log text, so its full string form is logged. The
        /// placeholders {0} to {2} take the member, file and line. The alert shows only
        /// exception.Message inside the localized generic format.
        /// </summary>
        public void ShowExceptionAlert(Exception exception, bool showAsAlert = true, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            Mvx.Error(
                "ERROR: {0} ({1}:{2}) failed with an unexpected exception: " + exception,
                memberName,
                sourceFilePath,
                sourceLineNumber);

            if (showAsAlert)
            {
                string title = NMResources.GetString("generic_error");
                string message = string.Format(NMResources.GetString("generic_exception"), exception.Message);

                _alertService.ShowInfoAlert(title, message, "OK", null, null);
            }
        }

        /// <summary>
        /// The alert message is picked by exception.InvalidState. There are six localized messages:
        /// start-start and stop-stop stamped too early, and start-stop and stop-start stamped too
        /// early, each with break-duration editing disabled or enabled. Any other state gets a
        /// fixed English text.
        /// </summary>
        public void ShowInvalidTimeTrackingStateExceptionAlert(InvalidTimeTrackingStateException exception, bool showAsAlert = true,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Mvx.Error(
                "ERROR: {0} ({1}:{2}) failed with an invalid time tracking state exception: " + exception,
                memberName,
                sourceFilePath,
                sourceLineNumber);

            if (showAsAlert)
            {
                string title = NMResources.GetString("generic_error");
                string message;

                switch (exception.InvalidState)
                {
                    case InvalidTimeTrackingStateException.State.StartStartStampedTooEarly:
                        message = NMResources.GetString("invalid_time_tracking_state_start_start_too_early_exception");
                        break;
                    case InvalidTimeTrackingStateException.State.StopStopStampedTooEarly:
                        message = NMResources.GetString("invalid_time_tracking_state_stop_stop_too_early_exception");
                        break;
                    case InvalidTimeTrackingStateException.State.StartStopBreakDurationEditDisabledStampedTooEarly:
                        message = NMResources.GetString("invalid_time_tracking_state_start_stop_edit_break_duration_disabled_too_early_exception");
                        break;
                    case InvalidTimeTrackingStateException.State.StopStartBreakDurationEditDisabledStampedTooEarly:
                        message = NMResources.GetString("invalid_time_tracking_state_stop_start_edit_break_duration_disabled_too_early_exception");
                        break;
                    case InvalidTimeTrackingStateException.State.StartStopBreakDurationEditEnabledStampedTooEarly:
                        message = NMResources.GetString("invalid_time_tracking_state_start_stop_edit_break_duration_enabled_too_early_exception");
                        break;
                    case InvalidTimeTrackingStateException.State.StopStartBreakDurationEditEnabledStampedTooEarly:
                        message = NMResources.GetString("invalid_time_tracking_state_stop_start_edit_break_duration_enabled_too_early_exception");
                        break;
                    default:
                        message = "Unknown InvalidTimeTrackingStateException reason.";
                        break;
                }

                _alertService.ShowInfoAlert(title, message, "OK", null, null);
            }
        }

        /// <summary>
        /// Same flow as ShowExceptionAlert, with only the log wording changed to name an invalid
        /// app state.
        /// </summary>
        public void ShowInvalidAppStateExceptionAlert(InvalidAppStateException exception, bool showAsAlert = true,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            Mvx.Error(
                "ERROR: {0} ({1}:{2}) failed with an invalid app state exception: " + exception,
                memberName,
                sourceFilePath,
                sourceLineNumber);

            if (showAsAlert)
            {
                string title = NMResources.GetString("generic_error");
                string message = string.Format(NMResources.GetString("generic_exception"), exception.Message);

                _alertService.ShowInfoAlert(title, message, "OK", null, null);
            }
        }

        /// <summary>
        /// The alert fills the localized backend format with the request URI, the HTTP status code
        /// and the session id, all taken from the exception. It therefore reads HttpResponseMessage
        /// and its RequestMessage whenever showAsAlert is true.
        /// </summary>
        public void ShowBackendExceptionAlert(BackendException exception, bool showAsAlert = true, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Mvx.Error(
                "ERROR: {0} ({1}:{2}) failed with a backend exception: " + exception,
                memberName,
                sourceFilePath,
                sourceLineNumber);

            if (showAsAlert)
            {
                string title = NMResources.GetString("generic_error");
                string message = string.Format(NMResources.GetString("generic_backend_exception"),
                    exception.HttpResponseMessage.RequestMessage.RequestUri, exception.HttpResponseMessage.StatusCode, exception.SessionId);

                _alertService.ShowInfoAlert(title, message, "OK", null, null);
            }
        }

        /// <summary>
        /// By default the message shows only StatusMessage. When Status is Unknown, a second format
        /// also shows the raw StatusString, so a status the app could not map is still visible to
        /// the user.
        /// </summary>
        public void ShowGetOrdersResultUnsuccessfulExceptionAlert(GetOrdersUnsuccessfulException exception, bool showAsAlert = true, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Mvx.Error(
                "ERROR: {0} ({1}:{2}) GetOrdersResult contained unsuccessful status: " + exception,
                memberName,
                sourceFilePath,
                sourceLineNumber);

            if (showAsAlert)
            {
                GetOrdersResultJSON ordersResult = exception.GetOrdersResult;

                string title = NMResources.GetString("generic_error");
                string message =
                    string.Format(NMResources.GetString("get_orders_response_status_failed_alert_message_format"),
                        ordersResult.StatusMessage);

                if (ordersResult.Status == GetOrdersResultStatus.Unknown)
                {
                    message =
                        string.Format(NMResources.GetString("get_orders_response_status_unknown_alert_message_format"),
                            ordersResult.StatusString,
                            ordersResult.StatusMessage);
                }

                _alertService.ShowInfoAlert(title, message, "OK", null, null);
            }
        }

        /// <summary>
        /// Same selection as ShowGetOrdersResultUnsuccessfulExceptionAlert, but it uses the
        /// time-editing resource keys and log wording, so errors after editing a time read
        /// differently from plain order fetches.
        /// </summary>
        public void ShowGetOrdersResultOnTimeEditingUnsuccessfulExceptionAlert(GetOrdersUnsuccessfulException exception, bool showAsAlert = true, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Mvx.Error(
                "ERROR: {0} ({1}:{2}) GetOrdersResult after time editing contained unsuccessful status: " + exception,
                memberName,
                sourceFilePath,
                sourceLineNumber);

            if (showAsAlert)
            {
                GetOrdersResultJSON ordersResult = exception.GetOrdersResult;

                string title = NMResources.GetString("generic_error");
                string message =
                    string.Format(NMResources.GetString("time_tracking_edit_response_status_failed_alert_message_format"),
                        ordersResult.StatusMessage);

                if (ordersResult.Status == GetOrdersResultStatus.Unknown)
                {
                    message =
                        string.Format(NMResources.GetString("time_tracking_edit_response_status_unknown_alert_message_format"),
                            ordersResult.StatusString,
                            ordersResult.StatusMessage);
                }

                _alertService.ShowInfoAlert(title, message, "OK", null, null);
            }
        }
    }
}
