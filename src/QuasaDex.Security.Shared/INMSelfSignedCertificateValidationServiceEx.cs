/*
 * Exposes the certificate validation callback as a delegate that callers attach themselves.
 */
using System.Net.Security;

namespace QuasaDex.Security.Shared
{
    public interface INMSelfSignedCertificateValidationServiceEx
    {
        RemoteCertificateValidationCallback RemoteCertificateValidationCallback { get; }
    }
}
