/*
 * Registers the Android and shared security services with MvvmCross when the plugin loads:
 * fingerprint, secure preferences, hashing and certificate handling.
 */
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;
using QuasaDex.Security.Core.Certificates;
using QuasaDex.Security.Core.Fingerprint;
using QuasaDex.Security.Core.Hashes;
using QuasaDex.Security.Core.SecureStorage;
using QuasaDex.Security.Droid.Fingerprint;
using QuasaDex.Security.Droid.SecureStorage;
using QuasaDex.Security.Shared.Certificates;
using QuasaDex.Security.Shared.Hashes;

namespace QuasaDex.Security.Droid
{
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            // Each service is built lazily on its first resolve as a single shared instance. The
            // order of these lines therefore does not matter, as long as every dependency is
            // registered before that first resolve.
            Mvx.LazyConstructAndRegisterSingleton<INMFingerprintUiServiceAndroid, NMFingerprintUiServiceAndroid>();
            Mvx.LazyConstructAndRegisterSingleton<INMFingerprintService, NMFingerprintService>();
            Mvx.LazyConstructAndRegisterSingleton<INMSecureUserPreferencesService, NMSecureUserPreferencesService>();
            Mvx.LazyConstructAndRegisterSingleton<INMCryptoHashService, NMCryptoHashService>();
            Mvx.LazyConstructAndRegisterSingleton<INMHostnameVerifier, NMHostnameVerifier>();
            Mvx.LazyConstructAndRegisterSingleton<INMCertificateLoaderService, NMCertificateLoaderService>();
            Mvx.LazyConstructAndRegisterSingleton<INMSelfSignedCertificateValidationService, NMSelfSignedCertificateValidationService>();
        }
    }
}
