/*
 * Turns the callback-based alert methods into awaitable ones and leaves the actual display to
 * subclasses. Each async method builds small lambdas that write to captured locals and hands them
 * to the matching abstract Show method. It then polls those locals every 200 ms with Task.Delay
 * until a callback has run, and maps what it saw into the result. Each call has its own locals, so
 * nothing is shared between calls.
 */
using System;
using System.Threading.Tasks;


namespace QuasaDex.Misc.Core.Alerts
{
    public abstract class NMAbstractAlertService : INMAlertService
    {
        #region INMAlertService implementation

        public abstract void ShowInfoAlert(string title, string message, string buttonText = "OK",
                                           Action onConfirm = null, Action onDismissedWithConfirm = null);

        public abstract void ShowConfirmationAlert(string title, string message, string buttonTextConfirm, string buttonTextDecline,
                                                   Action onConfirm, Action onDecline,
                                                   Action onDismissedWithConfirm = null, Action onDismissedWithDecline = null);

        public abstract void ShowMultiOptionAlert(string title, string[] buttonTexts, string buttonTextDecline,
                                                  Action<int> onConfirm, Action onDecline,
                                                  Action<int> onDismissedWithConfirm = null, Action onDismissedWithDecline = null);

        public abstract void ShowMultiOptionAlert(string title, string message, string[] buttonTexts, string buttonTextDecline,
                                                  Action<int> onConfirm, Action onDecline,
                                                  Action<int> onDismissedWithConfirm = null, Action onDismissedWithDecline = null,
                                                  string continueButtonText = "OK", string choiceDialogTitle = null);


        public async Task<NMInfoAlertResult> ShowInfoAlertAsync(string title, string message, string buttonText = "OK")
        {
            // Starts at Confirmed, which also means "no dismissal seen yet" in the loop test. Only
            // the dismissal callback changes it.
            NMInfoAlertResult result = NMInfoAlertResult.Confirmed;
            bool confirmed = false;

            Action onConfirmedAction = () =>
            {
                confirmed = true;
            };

            Action onDismissedWithConfirmAction = () =>
            {
                result = NMInfoAlertResult.DismissedWithConfirm;
            };

            this.ShowInfoAlert(title, message, buttonText, onConfirmedAction, onDismissedWithConfirmAction);

            // Ends once either callback has run. If only onConfirm ran, the result stays
            // Confirmed. If the dismissal callback ran, the result is DismissedWithConfirm even
            // when onConfirm also ran. The answer is noticed up to about 200 ms late.
            while ((!confirmed) && (result == NMInfoAlertResult.Confirmed))
            {
                await Task.Delay(200);
            }

            return (result);
        }


        public async Task<NMConfirmationAlertResult> ShowConfirmationAlertAsync(string title, string message, string buttonTextConfirm, string buttonTextDecline)
        {
            NMConfirmationAlertResult result = NMConfirmationAlertResult.Declined;
            bool confirmed = false;
            bool declined = false;

            Action onConfirmedAction = () =>
            {
                confirmed = true;
            };

            Action onDeclinedAction = () =>
            {
                declined = true;
            };

            // Only onConfirm and onDecline are passed and the dismissal callbacks stay null, so
            // the loop below ends only when one of these two actions runs.
            this.ShowConfirmationAlert(title, message, buttonTextConfirm, buttonTextDecline, onConfirmedAction, onDeclinedAction);

            while ((!confirmed) && (!declined))
            {
                await Task.Delay(200);
            }

            // If both flags are set by the time the loop checks, confirmed wins: confirmed=true
            // and declined=true gives Confirmed.
            result = confirmed ? NMConfirmationAlertResult.Confirmed : NMConfirmationAlertResult.Declined;

            return (result);
        }


        public async Task<NMMultiOptionAlertResult> ShowMultiOptionAlertAsync(string title, string[] buttonTexts, string buttonTextDecline)
        {
            // null means no answer yet. Either callback replaces it with a new object, which ends
            // the loop below.
            NMMultiOptionAlertResult result = null;

            Action<int> confirmedAction = (i) =>
            {
                result = new NMMultiOptionAlertResult();
                result.SelectedIndex = i;
            };

            Action declinedAction = () =>
            {
                // Declining gives a result whose SelectedIndex is never assigned here, unlike the
                // confirm path, which stores the chosen button index.
                result = new NMMultiOptionAlertResult();
            };

            this.ShowMultiOptionAlert(title, buttonTexts, buttonTextDecline, confirmedAction, declinedAction);

            while (result == null)
            {
                await Task.Delay(200);
            }

            return (result);
        }


        public async Task<NMMultiOptionAlertResult> ShowMultiOptionAlertAsync(string title, string message, string[] buttonTexts, string buttonTextDecline,
                                                                              string continueButtonText, string choiceDialogTitle)
        {
            NMMultiOptionAlertResult result = null;

            Action<int> confirmedAction = (i) =>
            {
                result = new NMMultiOptionAlertResult();
                result.SelectedIndex = i;
            };

            Action declinedAction = () =>
            {
                result = new NMMultiOptionAlertResult();
            };

            // The named arguments skip the two dismissal callbacks, which stay null, and fill the
            // last two optional parameters.
            this.ShowMultiOptionAlert(title, message, buttonTexts, buttonTextDecline, confirmedAction, declinedAction,
                                      continueButtonText:continueButtonText, choiceDialogTitle:choiceDialogTitle);

            while (result == null)
            {
                await Task.Delay(200);
            }

            return (result);
        }

        #endregion
    }
}
