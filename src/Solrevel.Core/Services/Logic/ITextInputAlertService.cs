/*
 * Shows an alert with one text field on the main thread; the entered text reaches onConfirm, while
 * declining calls onDecline instead.
 */
using System;

namespace Solrevel.Core
{
    public interface ITextInputAlertService
    {
        /// <summary>
        /// textFieldMaxLength caps the input length; textInputType defaults to Default and can ask
        /// for email address or digit input.
        /// </summary>
        void ShowTextInputAlertOnMainThread(string title,
                                            string message,
                                            string placeholder,
                                            string textFieldContent,
                                            string buttonTextConfirm,
                                            string buttonTextDecline,
                                            Action<string> onConfirm,
                                            Action onDecline,
                                            int textFieldMaxLength,
                                            TextInputType textInputType = TextInputType.Default);
    }
}
