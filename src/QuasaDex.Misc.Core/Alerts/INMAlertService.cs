/*
 * Declares the alert contract: callback-based methods that show info, two-button confirmation and
 * multi-option alerts, plus Task-returning variants that hand back the user's choice. Callers
 * either pass actions to run on confirm, decline or dismissal, or await a result enum or object.
 * The one overload with a body forwards to the main confirmation method.
 */
using System;
using System.Threading.Tasks;


namespace QuasaDex.Misc.Core.Alerts
{
    public interface INMAlertService
    {
        void ShowInfoAlert(string title, string message, string buttonText = "OK",
                           Action onConfirm = null, Action onDismissedWithConfirm = null);
		void ShowConfirmationAlert(string title, string message, string buttonTextConfirm, string buttonTextDecline,
		                   	       Action onConfirm, Action onDecline = null,
                                   Action onDismissedWithConfirm = null, Action onDismissedWithDecline = null);
        /// <summary>
        /// The default body reorders the arguments so each button title sits next to its action. It
        /// then calls the main overload with positive as confirm and negative as decline, leaving
        /// both dismissal callbacks null.
        /// </summary>
        void ShowConfirmationAlert(string title, string message, string positiveButtonTitle, Action positiveAction,
                                   string negativeButtonTitle, Action negativeAction = null)
            => ShowConfirmationAlert(title, message, positiveButtonTitle, negativeButtonTitle, positiveAction, negativeAction);
		void ShowMultiOptionAlert(string title, string[] buttonTexts, string buttonTextDecline,
		                          Action<int> onConfirm, Action onDecline,
                                  Action<int> onDismissedWithConfirm = null, Action onDismissedWithDecline = null);
        void ShowMultiOptionAlert(string title, string message, string[] buttonTexts, string buttonTextDecline,
                                  Action<int> onConfirm, Action onDecline,
                                  Action<int> onDismissedWithConfirm = null, Action onDismissedWithDecline = null,
                                  string continueButtonText = "OK", string choiceDialogTitle = null);

        /// <summary>
        /// The async variants take no callbacks; the choice comes back only through the returned
        /// result.
        /// </summary>
        Task<NMInfoAlertResult> ShowInfoAlertAsync(string title, string message, string buttonText = "OK");
        Task<NMConfirmationAlertResult> ShowConfirmationAlertAsync(string title, string message, string buttonTextConfirm, string buttonTextDecline);
        Task<NMMultiOptionAlertResult> ShowMultiOptionAlertAsync(string title, string[] buttonTexts, string buttonTextDecline);
        Task<NMMultiOptionAlertResult> ShowMultiOptionAlertAsync(string title, string message, string[] buttonTexts, string buttonTextDecline,
                                                                 string continueButtonText, string choiceDialogTitle);
    }
}
