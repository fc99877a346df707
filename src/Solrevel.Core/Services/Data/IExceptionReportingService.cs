/*
 * Presents exceptions to the user, with one method per exception category so each kind can be
 * reported in its own way. Every method takes a showAsAlert flag that defaults to true, plus three
 * caller-info parameters filled in automatically from the call site with the calling member, file
 * path and line number, so callers normally pass only the exception.
 */
using System;
using System.Runtime.CompilerServices;

namespace Solrevel.Core
{
    public interface IExceptionReportingService
    {
        /// <summary>
        /// The general entry point; the methods below take more specific exception types.
        /// </summary>
        void ShowExceptionAlert(
            Exception exception,
            bool showAsAlert = true,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0);

        void ShowInvalidTimeTrackingStateExceptionAlert(
            InvalidTimeTrackingStateException exception,
            bool showAsAlert = true,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0);

        void ShowInvalidAppStateExceptionAlert(
            InvalidAppStateException exception,
            bool showAsAlert = true,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0);

        void ShowBackendExceptionAlert(
            BackendException exception,
            bool showAsAlert = true,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0);

        /// <summary>
        /// Two methods take GetOrdersUnsuccessfulException: this one for a plain orders fetch, the
        /// next one for a failed orders result during time editing.
        /// </summary>
        void ShowGetOrdersResultUnsuccessfulExceptionAlert(
            GetOrdersUnsuccessfulException exception,
            bool showAsAlert = true,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0);

        void ShowGetOrdersResultOnTimeEditingUnsuccessfulExceptionAlert(
            GetOrdersUnsuccessfulException exception,
            bool showAsAlert = true,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0);
    }
}
