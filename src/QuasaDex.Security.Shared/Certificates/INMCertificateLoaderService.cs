/*
 * Declares loading an X509 certificate from a file path for root and pin registration.
 */
using System.Security.Cryptography.X509Certificates;

namespace QuasaDex.Security.Shared.Certificates
{
    public interface INMCertificateLoaderService
    {
        X509Certificate LoadCertificateFromFile(string file);
    }
}
