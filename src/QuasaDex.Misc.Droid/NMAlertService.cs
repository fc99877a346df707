/*
 * Builds the platform's alert dialogs: a one-button info alert, a confirm/decline alert, and a
 * list of options with a decline button. The list can also come after a message dialog. Each
 * dialog is built on the activity that is on top at call time, and SetCancelable(false) keeps back
 * presses and outside touches from closing it, so its buttons are what run the callbacks. For
 * every button the action callback runs first and its matching dismissed callback second. The
 * message-first variant reuses the list variant from its continue button.
 */
using System;
using Android.App;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using QuasaDex.Misc.Core.Alerts;

namespace QuasaDex.Misc.Droid
{
    /// <summary>
    /// Shows the alerts as dialogs on the top activity. The "dismissed" callbacks follow the button's own callback.
    /// </summary>
    public class NMAlertService : NMMainThreadDispatchingAlertService
    {
        /// <summary>
        /// Resolved anew for every dialog, so each dialog attaches to whichever activity is on top
        /// when it is built.
        /// </summary>
        private static Activity TopActivity => Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        protected override void ShowInfoAlertOnMainThread(string title, string message, string buttonText,
                                                          Action onConfirm, Action onDismissedWithConfirm)
        {
            new AlertDialog.Builder(TopActivity)
                .SetTitle(title)
                .SetMessage(message)
                .SetCancelable(false)
                .SetPositiveButton(buttonText, (sender, e) =>
                {
                    // Null callbacks are skipped, so a caller may pass either one or neither.
                    onConfirm?.Invoke();
                    onDismissedWithConfirm?.Invoke();
                })
                .Show();
        }

        protected override void ShowConfirmationAlertOnMainThread(string title, string message, string buttonTextConfirm, string buttonTextDecline,
                                                                  Action onConfirm, Action onDecline,
                                                                  Action onDismissedWithConfirm, Action onDismissedWithDecline)
        {
            new AlertDialog.Builder(TopActivity)
                .SetTitle(title)
                .SetMessage(message)
                .SetCancelable(false)
                .SetPositiveButton(buttonTextConfirm, (sender, e) =>
                {
                    onConfirm?.Invoke();
                    onDismissedWithConfirm?.Invoke();
                })
                .SetNegativeButton(buttonTextDecline, (sender, e) =>
                {
                    onDecline?.Invoke();
                    onDismissedWithDecline?.Invoke();
                })
                .Show();
        }

        protected override void ShowMultiOptionAlertOnMainThread(string title, string[] buttonTexts, string buttonTextDecline,
                                                                 Action<int> onConfirm, Action onDecline,
                                                                 Action<int> onDismissedWithConfirm = null, Action onDismissedWithDecline = null)
        {
            new AlertDialog.Builder(TopActivity)
                .SetTitle(title)
                .SetCancelable(false)
                .SetItems(buttonTexts, (sender, e) =>
                {
                    // e.Which is the tapped item's index in buttonTexts, e.g. 1 for the second
                    // item. Tapping an item also closes the list dialog.
                    onConfirm?.Invoke(e.Which);
                    onDismissedWithConfirm?.Invoke(e.Which);
                })
                .SetNegativeButton(buttonTextDecline, (sender, e) =>
                {
                    onDecline?.Invoke();
                    onDismissedWithDecline?.Invoke();
                })
                .Show();
        }

        /// <summary>
        /// A dialog cannot show a message and a list at once: the message comes first, then the choice.
        /// </summary>
        protected override void ShowMultiOptionAlertOnMainThread(string title, string message, string[] buttonTexts, string buttonTextDecline,
                                                                 Action<int> onConfirm, Action onDecline,
                                                                 Action<int> onDismissedWithConfirm = null, Action onDismissedWithDecline = null,
                                                                 string continueButtonText = "OK", string choiceDialogTitle = null)
        {
            // Continue opens the list dialog, titled choiceDialogTitle or, when that is null, this
            // dialog's title. Declining here runs the decline callbacks at once and the list is
            // never shown. The confirm callbacks therefore run only from the second dialog.
            new AlertDialog.Builder(TopActivity)
                .SetTitle(title)
                .SetMessage(message)
                .SetCancelable(false)
                .SetPositiveButton(continueButtonText, (sender, e) =>
                    ShowMultiOptionAlertOnMainThread(choiceDialogTitle ?? title, buttonTexts, buttonTextDecline, onConfirm, onDecline,
                                                     onDismissedWithConfirm, onDismissedWithDecline))
                .SetNegativeButton(buttonTextDecline, (sender, e) =>
                {
                    // Uses the same decline callbacks as the list dialog's own decline button, so
                    // both declines report the same way.
                    onDecline?.Invoke();
                    onDismissedWithDecline?.Invoke();
                })
                .Show();
        }
    }
}
