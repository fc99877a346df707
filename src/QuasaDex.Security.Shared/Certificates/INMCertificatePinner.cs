/*
 * Declares a pinning contract: register certificates, then ask whether a built chain satisfies the
 * pins.
 */
using System.Security.Cryptography.X509Certificates;

namespace QuasaDex.Security.Shared.Certificates
{
    public interface INMCertificatePinner
    {
        void AddPinnedCertificate(X509Certificate2 certificate);

        bool CanValidate(X509Chain chain);
    }
}
