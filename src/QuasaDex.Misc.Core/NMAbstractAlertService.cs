/*
 * Base class for alert services: subclasses draw the dialogs through the abstract callback-based
 * methods, and this class wraps them as awaitable calls. Each async method creates a
 * TaskCompletionSource, passes lambdas that complete it, and returns its task at once. The task
 * stays pending until the subclass invokes one of those lambdas. Each lambda clears the shared
 * local after completing it, so only the first callback sets a result and any later one is
 * ignored.
 */
using System;
using System.Threading.Tasks;
using QuasaDex.Misc.Core.Alerts;

namespace QuasaDex.Misc.Core
{
    /// <summary>
    /// Implements INMAlertService; the four abstract Show methods are left to the platform
    /// subclass.
    /// </summary>
    public abstract class NMAbstractAlertService : INMAlertService
    {
        /// <summary>
        /// The async wrappers below rely on these callback parameters: an implementation that never
        /// invokes them leaves the returned task pending forever.
        /// </summary>
        public abstract void ShowInfoAlert(string title, string message, string buttonText = "OK", Action onConfirm = default(Action), Action onDismissedWithConfirm = default(Action));
        public abstract void ShowConfirmationAlert(string title, string message, string buttonTextConfirm, string buttonTextDecline, Action onConfirm, Action onDecline, Action onDismissedWithConfirm = default(Action), Action onDismissedWithDecline = default(Action));
        public abstract void ShowMultiOptionAlert(string title, string[] buttonTexts, string buttonTextDecline, Action<int> onConfirm, Action onDecline, Action<int> onDismissedWithConfirm = default(Action<int>), Action onDismissedWithDecline = default(Action));
        public abstract void ShowMultiOptionAlert(string title, string message, string[] buttonTexts, string buttonTextDecline, Action<int> onConfirm, Action onDecline, Action<int> onDismissedWithConfirm = default(Action<int>), Action onDismissedWithDecline = default(Action), string continueButtonText = "OK", string choiceDialogTitle = default(string));

        public Task<NMInfoAlertResult> ShowInfoAlertAsync(string title, string message, string buttonText = "OK")
        {
            TaskCompletionSource<NMInfoAlertResult> taskCompletion = new TaskCompletionSource<NMInfoAlertResult>();
            // The task is read out before the call because the callbacks set taskCompletion to
            // null, and a subclass that calls back synchronously would clear it before the method
            // returns.
            var task = taskCompletion.Task;
            // The info alert completes with Confirmed or DismissedWithConfirm, whichever of the
            // two callbacks fires first.
            ShowInfoAlert(title, message, buttonText,
                          onConfirm: () =>
                          {
                              // Without this check a second callback would call SetResult again,
                              // which throws InvalidOperationException on an already completed
                              // TaskCompletionSource.
                              if (taskCompletion != null)
                              {
                                  taskCompletion.SetResult(NMInfoAlertResult.Confirmed);
                                  taskCompletion = null;
                              }
                          },
                          onDismissedWithConfirm: () =>
                          {
                              if (taskCompletion != null)
                              {
                                  taskCompletion.SetResult(NMInfoAlertResult.DismissedWithConfirm);
                                  taskCompletion = null;
                              }
                          });
            return task;
        }

        public Task<NMConfirmationAlertResult> ShowConfirmationAlertAsync(string title, string message, string buttonTextConfirm, string buttonTextDecline)
        {
            TaskCompletionSource<NMConfirmationAlertResult> taskCompletion = new TaskCompletionSource<NMConfirmationAlertResult>();
            var task = taskCompletion.Task;
            // Only the button callbacks are wired and the dismissal callbacks keep their defaults,
            // so the result comes from onConfirm (Confirmed) or onDecline (Declined).
            ShowConfirmationAlert(title, message, buttonTextConfirm, buttonTextDecline,
                                  onConfirm: () =>
                                  {
                                      if (taskCompletion != null)
                                      {
                                          taskCompletion.SetResult(NMConfirmationAlertResult.Confirmed);
                                          taskCompletion = null;
                                      }
                                  },
                                  onDecline: () =>
                                  {
                                      if (taskCompletion != null)
                                      {
                                          taskCompletion.SetResult(NMConfirmationAlertResult.Declined);
                                          taskCompletion = null;
                                      }
                                  });
            return task;
        }

        public Task<NMMultiOptionAlertResult> ShowMultiOptionAlertAsync(string title, string message, string[] buttonTexts, string buttonTextDecline, string continueButtonText, string choiceDialogTitle)
        {
            TaskCompletionSource<NMMultiOptionAlertResult> taskCompletion = new TaskCompletionSource<NMMultiOptionAlertResult>();
            var task = taskCompletion.Task;

            // Here the opposite holds: onConfirm and onDecline are null and the task completes
            // from the dismissal callbacks. It carries the chosen index, or the parameterless
            // result (SelectedOption -1) on decline.
            ShowMultiOptionAlert(
                title,
                message,
                buttonTexts,
                buttonTextDecline,
                onConfirm: null,
                onDecline: null,
                onDismissedWithConfirm: (optionIndex) =>
                {
                    if (taskCompletion != null)
                    {
                        taskCompletion.SetResult(new NMMultiOptionAlertResult(optionIndex));
                        taskCompletion = null;
                    }
                },
                onDismissedWithDecline: () =>
                {
                    if (taskCompletion != null)
                    {
                        taskCompletion.SetResult(new NMMultiOptionAlertResult());
                        taskCompletion = null;
                    }
                },
                continueButtonText: continueButtonText,
                choiceDialogTitle: choiceDialogTitle
            );

            return task;
        }


        public Task<NMMultiOptionAlertResult> ShowMultiOptionAlertAsync(string title, string[] buttonTexts, string buttonTextDecline)
        {
            TaskCompletionSource<NMMultiOptionAlertResult> taskCompletion = new TaskCompletionSource<NMMultiOptionAlertResult>();
            var task = taskCompletion.Task;

            // Same wiring as the overload above, but without a message, continue button text or
            // choice dialog title, which keep the abstract method's defaults.
            ShowMultiOptionAlert(
                title,
                buttonTexts,
                buttonTextDecline,
                onConfirm: null,
                onDecline: null,
                onDismissedWithConfirm: (optionIndex) =>
                {
                    if (taskCompletion != null)
                    {
                        taskCompletion.SetResult(new NMMultiOptionAlertResult(optionIndex));
                        taskCompletion = null;
                    }
                },
                onDismissedWithDecline: () =>
                {
                    if (taskCompletion != null)
                    {
                        taskCompletion.SetResult(new NMMultiOptionAlertResult());
                        taskCompletion = null;
                    }
                }
            );

            return task;
        }
    }
}
