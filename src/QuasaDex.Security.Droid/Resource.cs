/*
 * Re-exports the Solrevel.Droid resource ids that the fingerprint dialog needs under this
 * library's own Resource class, so its code can use local names for the layout, views and strings.
 */
namespace QuasaDex.Security.Droid
{
    /// <summary>
    /// The library's resource ids, merged into the app's resources.
    /// </summary>
    public partial class Resource
    {
        public partial class Id
        {
            /// <summary>
            /// These are static fields, not constants, so each one takes its value from
            /// Solrevel.Droid.Resource when this nested class is initialized and can be reassigned
            /// later.
            /// </summary>
            public static int cancel_button = Solrevel.Droid.Resource.Id.cancel_button;
            public static int fingerprint_icon = Solrevel.Droid.Resource.Id.fingerprint_icon;
            public static int fingerprint_status = Solrevel.Droid.Resource.Id.fingerprint_status;
        }

        public partial class Layout
        {
            public static int NMFingerprintAuthenticationDialogFragment = Solrevel.Droid.Resource.Layout.NMFingerprintAuthenticationDialogFragment;
        }

        public partial class String
        {
            /// <summary>
            /// Each field copies a const from Solrevel.Droid.Resource.String, so the number is
            /// fixed when this code is compiled.
            /// </summary>
            public static int FingerprintDetectionError = Solrevel.Droid.Resource.String.FingerprintDetectionError;
            public static int FingerprintDetectionSuccess = Solrevel.Droid.Resource.String.FingerprintDetectionSuccess;
            public static int FingerprintDialogCancelButton = Solrevel.Droid.Resource.String.FingerprintDialogCancelButton;
            public static int FingerprintDialogHint = Solrevel.Droid.Resource.String.FingerprintDialogHint;
        }
    }
}
