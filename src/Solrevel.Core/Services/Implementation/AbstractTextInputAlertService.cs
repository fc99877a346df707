/*
 * Moves text input alert requests onto the UI thread: the public method passes all of its
 * arguments unchanged to the platform-specific ShowTextInputAlert through the MvvmCross
 * main-thread dispatcher.
 */
using System;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Platform;

namespace Solrevel.Core
{
    public abstract class AbstractTextInputAlertService: ITextInputAlertService
    {
        protected abstract void ShowTextInputAlert(string title, string message, string placeholder, string textFieldContent, string buttonTextConfirm, string buttonTextDecline, Action<string> onConfirm, Action onDecline, int textFieldMaxLength, TextInputType textInputType);

        public void ShowTextInputAlertOnMainThread(string title, string message, string placeholder, string textFieldContent, string buttonTextConfirm, string buttonTextDecline, Action<string> onConfirm, Action onDecline, int textFieldMaxLength, TextInputType textInputType = TextInputType.Default)
        {
            // The dispatcher is resolved on every call, so it must be registered with Mvx before
            // the first alert; this method may return before the alert is shown.
            var dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
            dispatcher.RequestMainThreadAction(() =>
            {
                ShowTextInputAlert(title, message, placeholder, textFieldContent, buttonTextConfirm, buttonTextDecline, onConfirm, onDecline, textFieldMaxLength, textInputType);
            });
        }
    }
}
