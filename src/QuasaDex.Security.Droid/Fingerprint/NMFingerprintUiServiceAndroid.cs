/*
 * Keeps the UI choice for fingerprint prompts and builds NMFingerprintUiHelper instances to match
 * it. InitializeDefaultDialogUi clears the stored views, so the next helper is built with only the
 * application context. InitializeCustomUi stores caller views and optional icon resource ids, so
 * helpers draw into those views. The stored settings apply to every later
 * CreateFingerprintUiHelper call until an initialize method changes them.
 */
using Android.Content;
using Android.Widget;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid;
using QuasaDex.Security.Core.Fingerprint;

namespace QuasaDex.Security.Droid.Fingerprint
{
    public class NMFingerprintUiServiceAndroid : INMFingerprintUiServiceAndroid
    {
        public NMFingerprintUiServiceAndroid()
        {
        }

        private Android.Content.Context ApplicationContext
        {
            get
            {
                var globals = Mvx.Resolve<IMvxAndroidGlobals>();
                return globals.ApplicationContext;
            }
        }

        private ImageView _fingerprintIconImageView;
        private TextView _statusTextView;
        private int _neutralFingerprintIconResourceId;
        private int _successFingerprintIconResourceId;
        private int _errorFingerprintIconResourceId;

        public void InitializeDefaultDialogUi()
        {
            // Icon ids are left unchanged here; they matter only once both views are set again,
            // and InitializeCustomUi overwrites them then.
            _fingerprintIconImageView = null;
            _statusTextView = null;
        }

        /// <summary>
        /// A resource id of zero means none was given for that state.
        /// </summary>
        public void InitializeCustomUi(ImageView fingerprintIconImageView, TextView statusTextView, int neutralFingerprintIconResourceId = 0, int successFingerprintIconResourceId = 0, int errorFingerprintIconResourceId = 0)
        {
            _fingerprintIconImageView = fingerprintIconImageView;
            _statusTextView = statusTextView;

            _neutralFingerprintIconResourceId = neutralFingerprintIconResourceId;
            _successFingerprintIconResourceId = successFingerprintIconResourceId;
            _errorFingerprintIconResourceId = errorFingerprintIconResourceId;
        }

        public NMFingerprintUiHelper CreateFingerprintUiHelper()
        {
            // The custom path needs both views; if either is null, the helper gets no views at
            // all.
            if (_fingerprintIconImageView == null || _statusTextView == null)
            {
                return new NMFingerprintUiHelper(ApplicationContext);
            }
            else
            {
                var fingerprintUiHelper = new NMFingerprintUiHelper(ApplicationContext, _fingerprintIconImageView, _statusTextView);

                // A zero id leaves the helper's property untouched, so a caller can override just
                // one or two of the three icons.
                if (_neutralFingerprintIconResourceId != 0)
                {
                    fingerprintUiHelper.NeutralFingerprintIconResourceId = _neutralFingerprintIconResourceId;
                }

                if (_successFingerprintIconResourceId != 0)
                {
                    fingerprintUiHelper.SuccessFingerprintIconResourceId = _successFingerprintIconResourceId;
                }

                if (_errorFingerprintIconResourceId != 0)
                {
                    fingerprintUiHelper.ErrorFingerprintIconResourceId = _errorFingerprintIconResourceId;
                }

                return fingerprintUiHelper;
            }
        }
    }
}
