/*
 * Shows a text-entry dialog over the current top activity, built from the TextInputAlertView
 * layout and the app's dialog theme. Title, message, hint, input type and length limit are set on
 * the inflated views. The two buttons then forward to the caller's callbacks, and the confirm
 * callback receives the field's text as it is at the moment of the click. If there is no top
 * activity, nothing is shown and neither callback runs.
 */
using System;
using Solrevel.Core;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using Android.Support.V4.Content;
using Android.Runtime;
using Android.Text;
using Android.Content.PM;

namespace Solrevel.Droid
{
    public class TextInputAlertService: AbstractTextInputAlertService
    {
        public TextInputAlertService() : base()
        { 
        }

        protected override void ShowTextInputAlert(string title, string message, string placeholder, string textFieldContent, string buttonTextConfirm, string buttonTextDecline, Action<string> onConfirm, Action onDecline, int textFieldMaxLength, TextInputType textInputType)
        {
            var context = GetContext();
            if(context != null)
            {
                var builder = new AlertDialog.Builder(context, Resource.Style.Solrevel_Theme_Dialog);
                var alertDialog = LayoutInflater.FromContext(context).Inflate(Resource.Layout.TextInputAlertView, null);

                var titleLabel = alertDialog.FindViewById<TextView>(Resource.Id.TxtTitle);
                titleLabel.Text = title;

                var messageLabel = alertDialog.FindViewById<TextView>(Resource.Id.TxtMessage);
                messageLabel.Text = message;

                var input = alertDialog.FindViewById<EditText>(Resource.Id.edittext);

                // On API 19 and lower, the TextView's private cursor drawable field is looked up
                // by name with an int signature and written through JNI.
                if (Build.VERSION.SdkInt <= BuildVersionCodes.Kitkat)
                {
                    IntPtr cursorDrawable = JNIEnv.GetFieldID(JNIEnv.FindClass(typeof(TextView)), "mCursorDrawableRes", "I");
                    JNIEnv.SetField(input.Handle, cursorDrawable, 0);  //pass int 0 to clear cursor color
                    input.SetCursorVisible(true); //updates cursor, because clearing cursorDrawable didn’t work
                }

                if(textInputType == TextInputType.Digit)
                {
                    // Digit input gets a numeric keyboard that also allows a sign; other input
                    // types keep the layout's default.
                    input.SetRawInputType(global::Android.Text.InputTypes.NumberFlagSigned | global::Android.Text.InputTypes.ClassNumber);
                }

                // A max length of zero or less leaves the field unlimited; 20 caps it at 20
                // characters.
                if(textFieldMaxLength > 0)
                {
                    input.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(textFieldMaxLength) });
                }

                input.Hint = placeholder;
                input.SetTextColor(ContextCompat.GetColorStateList(context, Resource.Color.black));

        
                builder.SetView(alertDialog);
                // The decline text and callback sit on the dialog's positive button, and the
                // confirm ones on the negative button. Either callback may be null, and then the
                // click only dismisses the dialog.
                builder.SetPositiveButton(buttonTextDecline, delegate (object s, DialogClickEventArgs ev)
                {
                    if(onDecline != null)
                    {
                        onDecline();
                    }
                });

                builder.SetNegativeButton(buttonTextConfirm, delegate (object s, DialogClickEventArgs ev)
                {
                    if(onConfirm != null)
                    {
                        onConfirm(input.Text);
                    }
                });

                builder.Create().Show();   
            }
        }

        /// <summary>
        /// Uses the top activity rather than the application context because a dialog needs an
        /// activity window. If no activity is tracked, it logs an error and returns null.
        /// </summary>
        private Context GetContext()
        {
            var activity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            if(activity != null)
            {
                return activity;
            }

            Mvx.Error("Cannot get current top activity");
            return null;
        }
    }
}
