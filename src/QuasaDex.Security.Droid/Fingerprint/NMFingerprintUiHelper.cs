/*
 * Runs one fingerprint authentication at a time and shows its progress in an icon and a status
 * text. StartListening shows the default dialog when no views were given, writes the hint and
 * starts the sensor. Each outcome callback writes its status, calls StopListening and then raises
 * one event, so trying again needs a new StartListening. The cancellation signal doubles as the
 * listening flag: StopListening clears it before canceling, so the error raised by that cancel and
 * the dialog's own dismissal are ignored rather than reported.
 */
using System;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V4.Hardware.Fingerprint;
using Android.Support.V4.OS;
using Android.Widget;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;

namespace QuasaDex.Security.Droid.Fingerprint
{
    /// <summary>
    /// Listens to the fingerprint sensor and shows its state: in the given icon and status views, or, without
    /// them, in the default fingerprint dialog on the top activity. Raises one event per authentication.
    /// </summary>
    public class NMFingerprintUiHelper : FingerprintManagerCompat.AuthenticationCallback
    {
        private readonly Context _context;
        private ImageView _icon;
        private TextView _status;
        /// <summary>
        /// Set only while the default dialog is shown. When the helper has no views of its own,
        /// ShowStatus writes into this dialog's views.
        /// </summary>
        private NMFingerprintAuthenticationDialogFragment _dialogFragment;
        /// <summary>
        /// Non-null exactly between StartListening and StopListening.
        /// </summary>
        private CancellationSignal _cancellationSignal;
        private string _hintText;

        public NMFingerprintUiHelper(Context context)
        {
            _context = context;
        }

        public NMFingerprintUiHelper(Context context, ImageView icon, TextView status)
        {
            _context = context;
            _icon = icon;
            _status = status;
        }

        public event EventHandler AuthenticationSucceeded;
        public event EventHandler AuthenticationFailed;
        public event EventHandler AuthenticationCanceled;

        /// <summary>
        /// A resource id of 0, the default, leaves the icon unchanged.
        /// </summary>
        public int NeutralFingerprintIconResourceId { get; set; }
        public int SuccessFingerprintIconResourceId { get; set; }
        public int ErrorFingerprintIconResourceId { get; set; }

        public string HintText
        {
            set
            {
                // Stored for the next StartListening and also shown at once.
                _hintText = value;
                ShowStatus(value, NeutralFingerprintIconResourceId);
            }
        }

        public void StartListening(FingerprintManagerCompat.CryptoObject cryptoObject)
        {
            if (_icon == null && _status == null)
            {
                ShowDefaultDialog();
            }

            // A hint set through HintText takes precedence over the built-in one.
            ShowStatus(_hintText ?? _context.GetString(Resource.String.FingerprintDialogHint), NeutralFingerprintIconResourceId);
            _cancellationSignal = new CancellationSignal();
            FingerprintManagerCompat.From(_context).Authenticate(cryptoObject, 0, _cancellationSignal, this, null);
        }

        public void StopListening()
        {
            // Cleared before Cancel, so the error callback that the cancel triggers finds no
            // signal and returns.
            var cancellationSignal = _cancellationSignal;
            _cancellationSignal = null;
            cancellationSignal?.Cancel();

            // By now the signal is already null, so the dismissal caused here raises no cancel
            // event.
            var dialogFragment = _dialogFragment;
            _dialogFragment = null;
            dialogFragment?.Dismiss();
        }

        public override void OnAuthenticationSucceeded(FingerprintManagerCompat.AuthenticationResult result)
        {
            // The status is written before StopListening, while the dialog's views are still
            // reachable.
            ShowStatus(_context.GetString(Resource.String.FingerprintDetectionSuccess), SuccessFingerprintIconResourceId);
            StopListening();
            AuthenticationSucceeded?.Invoke(this, EventArgs.Empty);
        }

        public override void OnAuthenticationFailed()
        {
            ShowStatus(_context.GetString(Resource.String.FingerprintDetectionError), ErrorFingerprintIconResourceId);
            // A single unrecognized finger ends this attempt.
            StopListening();
            AuthenticationFailed?.Invoke(this, EventArgs.Empty);
        }

        public override void OnAuthenticationError(int errMsgId, Java.Lang.ICharSequence errString)
        {
            // Canceled by StopListening: the caller already knows.
            if (_cancellationSignal == null)
            {
                return;
            }

            // Any other error is shown with the system's text and reported as a cancel.
            ShowStatus(errString?.ToString(), ErrorFingerprintIconResourceId);
            StopListening();
            AuthenticationCanceled?.Invoke(this, EventArgs.Empty);
        }

        private void ShowDefaultDialog()
        {
            var activity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity as FragmentActivity;
            // Without a FragmentActivity on top, no dialog is shown and status updates have no
            // view to go to.
            if (activity == null)
            {
                return;
            }

            _dialogFragment = new NMFingerprintAuthenticationDialogFragment();
            _dialogFragment.Dismissed += (sender, e) =>
            {
                // A dismissal while still listening counts as a cancel. The field is cleared first
                // so that StopListening does not dismiss the dialog a second time.
                if (_cancellationSignal != null)
                {
                    _dialogFragment = null;
                    StopListening();
                    AuthenticationCanceled?.Invoke(this, EventArgs.Empty);
                }
            };
            _dialogFragment.Show(activity.SupportFragmentManager, nameof(NMFingerprintAuthenticationDialogFragment));
        }

        private void ShowStatus(string text, int iconResourceId)
        {
            var status = _status ?? _dialogFragment?.StatusTextView;
            // Null text or missing views are skipped, so calls made before any view exists do
            // nothing.
            if (status != null && text != null)
            {
                status.Text = text;
            }

            var icon = _icon ?? _dialogFragment?.FingerprintIconImageView;
            if (icon != null && iconResourceId != 0)
            {
                icon.SetImageResource(iconResourceId);
            }
        }
    }
}
