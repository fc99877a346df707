/*
 * Declares a certificate validation service that can be installed and removed as the server
 * certificate validation callback. Flags and a host list configure it. Trusted root or pinned
 * certificates can be registered from a file name or from PEM text. It also returns, per host, the
 * information of the last certificate it validated successfully.
 */
using System.Collections.Generic;

namespace QuasaDex.Security.Core.Certificates
{
    public interface INMSelfSignedCertificateValidationService
    {
        bool AcceptDeviceTrustedCertificates { get; set; }
        bool UseCertificateRevocationListChecks { get; set; }
        IList<string> HostsWhichUseDeviceTrustedCertificates { get; set; }
        bool UseHostnameVerification { get; set; }

        void InstallAsServerCertificateValidationCallback();
        void UninstallAsServerCertificateValidationCallback();

        void RegisterTrustedRootCertificate(string fileName);

        void RegisterTrustedRootCertificateFromPemContents(string pemContent);

        void RegisterPinnedCertificate(string fileName);

        void RegisterPinnedCertificateFromPemContents(string pemContent);

        CertificateInfo GetLastSuccessfullyValidatedCertificateForHost(string host);
    }
}
