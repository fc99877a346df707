/*
 * Moves alert display onto the main thread for every overload. Each public override looks up
 * MvvmCross's IMvxMainThreadDispatcher and queues a lambda that calls the matching protected
 * abstract OnMainThread method with the same arguments. Platform subclasses implement only those
 * four protected methods and can count on running on the main thread. The async wrappers inherited
 * from the base class work unchanged because they only wait for the callbacks.
 */
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using System;


namespace QuasaDex.Misc.Core.Alerts
{
    public abstract class NMMainThreadDispatchingAlertService : QuasaDex.Misc.Core.NMAbstractAlertService
    {
        public NMMainThreadDispatchingAlertService()
        {
        }


        public override void ShowInfoAlert(string title, string message, string buttonText = "OK",
                                           Action onConfirm = null, Action onDismissedWithConfirm = null)
        {
            // The dispatcher is resolved on every call rather than stored, so it must be
            // registered with Mvx before any alert is shown.
            IMvxMainThreadDispatcher Dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
            // RequestMainThreadAction may run the lambda later, so this method can return before
            // the alert appears. Results arrive only through the callbacks.
            Dispatcher.RequestMainThreadAction(() =>
            {
                this.ShowInfoAlertOnMainThread(title, message, buttonText, onConfirm, onDismissedWithConfirm);
            });
        }


        public override void ShowConfirmationAlert(string title, string message, string buttonTextConfirm, string buttonTextDecline,
                                                   Action onConfirm, Action onDecline,
                                                   Action onDismissedWithConfirm = null, Action onDismissedWithDecline = null)
        {
            IMvxMainThreadDispatcher Dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
            Dispatcher.RequestMainThreadAction(() =>
            {
                // Callbacks are forwarded untouched, including the null dismissal actions that the
                // async wrapper in the base class passes.
                this.ShowConfirmationAlertOnMainThread(title, message, buttonTextConfirm, buttonTextDecline, onConfirm, onDecline,
                                                       onDismissedWithConfirm, onDismissedWithDecline);
            });
        }


        public override void ShowMultiOptionAlert(string title, string[] buttonTexts, string buttonTextDecline,
                                                  Action<int> onConfirm, Action onDecline,
                                                  Action<int> onDismissedWithConfirm = null, Action onDismissedWithDecline = null)
        {
            IMvxMainThreadDispatcher Dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
            Dispatcher.RequestMainThreadAction(() =>
            {
                this.ShowMultiOptionAlertOnMainThread(title, buttonTexts, buttonTextDecline, onConfirm, onDecline,
                                                              onDismissedWithConfirm, onDismissedWithDecline);
            });
        }


        public override void ShowMultiOptionAlert(string title, string message, string[] buttonTexts, string buttonTextDecline,
                                                  Action<int> onConfirm, Action onDecline,
                                                  Action<int> onDismissedWithConfirm = null, Action onDismissedWithDecline = null,
                                                  string continueButtonText = "OK", string choiceDialogTitle = null)
        {
            IMvxMainThreadDispatcher Dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
            Dispatcher.RequestMainThreadAction(() =>
            {
                this.ShowMultiOptionAlertOnMainThread(title, message, buttonTexts, buttonTextDecline, onConfirm, onDecline,
                                                              onDismissedWithConfirm, onDismissedWithDecline, continueButtonText, choiceDialogTitle);
            });
        }


        /// <summary>
        /// Subclasses show the alert here and must call onConfirm or onDismissedWithConfirm,
        /// because the inherited ShowInfoAlertAsync polls until one of them runs.
        /// </summary>
        protected abstract void ShowInfoAlertOnMainThread(string title, string message, string buttonText,
                                                          Action onConfirm, Action onDismissedWithConfirm);

        /// <summary>
        /// Invoking onConfirm or onDecline is what ends the wait in ShowConfirmationAlertAsync. The
        /// dismissal actions passed from that path are null.
        /// </summary>
        protected abstract void ShowConfirmationAlertOnMainThread(string title, string message, string buttonTextConfirm, string buttonTextDecline,
                                                                  Action onConfirm, Action onDecline,
                                                                  Action onDismissedWithConfirm, Action onDismissedWithDecline);

        /// <summary>
        /// onConfirm receives the index of the chosen button. The inherited async variant waits
        /// until onConfirm or onDecline runs.
        /// </summary>
        protected abstract void ShowMultiOptionAlertOnMainThread(string title, string[] buttonTexts, string buttonTextDecline,
                                                                 Action<int> onConfirm, Action onDecline,
                                                                 Action<int> onDismissedWithConfirm = null, Action onDismissedWithDecline = null);

        /// <summary>
        /// These defaults apply only to calls made through this type that omit them. The public
        /// override always passes explicit values.
        /// </summary>
        protected abstract void ShowMultiOptionAlertOnMainThread(string title, string message, string[] buttonTexts, string buttonTextDecline,
                                                                 Action<int> onConfirm, Action onDecline,
                                                                 Action<int> onDismissedWithConfirm = null, Action onDismissedWithDecline = null,
                                                                 string continueButtonText = "OK", string choiceDialogTitle = null);
    }
}
