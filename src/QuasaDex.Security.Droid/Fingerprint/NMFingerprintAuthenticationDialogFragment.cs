/*
 * Shows a fingerprint prompt as a support-library dialog fragment whose layout holds an icon, a
 * status text and a cancel button. The icon and status views are looked up in the current view on
 * each access, so they are null before the view is created. Whenever the dialog is dismissed,
 * whether by its button or otherwise, Dismissed is raised after the base dismissal has run.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using QuasaDex.Misc.Core.Logging;

namespace QuasaDex.Security.Droid.Fingerprint
{
    public class NMFingerprintAuthenticationDialogFragment : DialogFragment
    {
        public NMFingerprintAuthenticationDialogFragment()
        {
        }

        private Button _cancelButton;

        public event EventHandler Dismissed;

        public ImageView FingerprintIconImageView
        {
            get
            {
                return View?.FindViewById<ImageView>(Resource.Id.fingerprint_icon);
            }
        }

        public TextView StatusTextView
        {
            get
            {
                return View?.FindViewById<TextView>(Resource.Id.fingerprint_status);
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Keeps this fragment instance across configuration changes such as rotation, so its
            // fields and event subscribers outlive activity recreation.
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.NMFingerprintAuthenticationDialogFragment, container, false);
            _cancelButton = (Button)view.FindViewById(Resource.Id.cancel_button);
            // The label comes from string resources, whatever text the layout sets.
            _cancelButton.Text = _cancelButton.Resources.GetString(Resource.String.FingerprintDialogCancelButton);

            _cancelButton.Click += (sender, e) =>
            {
                // Goes through Dismiss, so OnDismiss below runs and raises Dismissed.
                Dismiss();
            };

            return view;
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);

            if (Dismissed != null)
            {
                Dismissed(this, EventArgs.Empty);
            }
        }
    }
}
