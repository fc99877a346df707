/*
 * Declares an Android fingerprint UI service that sets up either a default dialog or
 * caller-supplied icon and status views, then creates a UI helper.
 */
using Android.Widget;

namespace QuasaDex.Security.Droid.Fingerprint
{
    public interface INMFingerprintUiServiceAndroid
    {
        void InitializeDefaultDialogUi();

        void InitializeCustomUi(ImageView fingerprintIconImageView, TextView statusTextView, int neutralFingerprintIconResourceId = 0, int successFingerprintIconResourceId = 0, int errorFingerprintIconResourceId = 0);

        NMFingerprintUiHelper CreateFingerprintUiHelper();
    }
}
