/*
 * Validates TLS server certificates so that servers with self-signed or privately rooted
 * certificates can be accepted alongside those the device already trusts. The callback first
 * accepts anything the platform reported without policy errors when device trust applies to the
 * host. Otherwise it checks the host name against the certificate's common name. It then rebuilds
 * the chain with the registered roots added, forgives a fixed set of status flags, and finally
 * enforces any pinned hashes. Each accepted certificate's subject is recorded per host under a
 * lock for later lookup. The callback can be installed process-wide or taken as a delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using QuasaDex.Security.Core.Certificates;

namespace QuasaDex.Security.Shared.Certificates
{
    public class NMSelfSignedCertificateValidationService : INMSelfSignedCertificateValidationService, INMSelfSignedCertificateValidationServiceEx
    {
        /// <summary>
        /// Guards only _hostCertificates, which the callback writes and
        /// GetLastSuccessfullyValidatedCertificateForHost reads.
        /// </summary>
        private readonly object _hostCertificatesLock = new object();
        /// <summary>
        /// Host name to CertificateInfo of the last certificate accepted for it; entries are
        /// overwritten but never removed.
        /// </summary>
        private readonly IDictionary<string, CertificateInfo> _hostCertificates = new Dictionary<string, CertificateInfo>();
        /// <summary>
        /// Extra roots whose hashes let a chain ending in them pass despite UntrustedRoot; this
        /// list is not locked.
        /// </summary>
        private readonly IList<X509Certificate2> _trustedRootCertificates = new List<X509Certificate2>();
        /// <summary>
        /// Created here rather than injected; while no pins are registered it accepts every chain.
        /// </summary>
        private readonly INMCertificatePinner _certificatePinner = new NMCertificatePinner();

        private readonly INMCertificateLoaderService _certificateLoaderService;
        private readonly INMHostnameVerifier _hostnameVerifier;

        /// <summary>
        /// When true, any certificate the platform passed with no SSL policy errors is accepted for
        /// every host, so HostsWhichUseDeviceTrustedCertificates only matters when this is false.
        /// </summary>
        public bool AcceptDeviceTrustedCertificates { get; set; } = true;

        /// <summary>
        /// When false, revocation is not checked at all; when true, revocation status that is
        /// unknown or offline is still tolerated.
        /// </summary>
        public bool UseCertificateRevocationListChecks { get; set; } = true;

        /// <summary>
        /// When false, ShouldAcceptCertificateForHostname returns true and the decision rests on
        /// the rebuilt chain and the pins alone.
        /// </summary>
        public bool UseHostnameVerification { get; set; } = true;

        public NMSelfSignedCertificateValidationService(INMCertificateLoaderService certificateLoaderService, INMHostnameVerifier hostnameVerifier)
        {
            _certificateLoaderService = certificateLoaderService;
            _hostnameVerifier = hostnameVerifier;
        }

        public RemoteCertificateValidationCallback RemoteCertificateValidationCallback => SelfSignedCertificateSupportingRemoteCertificateVerificationCallback;

        /// <summary>
        /// Consulted only when AcceptDeviceTrustedCertificates is false; null means no host
        /// qualifies, and matching is exact via Contains.
        /// </summary>
        public IList<string> HostsWhichUseDeviceTrustedCertificates { get; set; }

        /// <summary>
        /// Sets the process-wide callback, so every ServicePointManager-based request is validated
        /// here.
        /// </summary>
        public void InstallAsServerCertificateValidationCallback()
        {
            ServicePointManager.ServerCertificateValidationCallback = SelfSignedCertificateSupportingRemoteCertificateVerificationCallback;
        }

        public void UninstallAsServerCertificateValidationCallback()
        {
            // Clears the process-wide callback even if other code installed it after this service.
            ServicePointManager.ServerCertificateValidationCallback = null;
        }

        public void RegisterTrustedRootCertificate(string fileName)
        {
            // The loaded certificate is wrapped in X509Certificate2 so that hashing and chain
            // building can use it.
            var certificate = _certificateLoaderService.LoadCertificateFromFile(fileName);
            _trustedRootCertificates.Add(new X509Certificate2(certificate));
        }

        public void RegisterTrustedRootCertificateFromPemContents(string pemContent)
        {
            // The PEM text is passed as ASCII bytes for X509Certificate2 to parse.
            var data = System.Text.Encoding.ASCII.GetBytes(pemContent);
            _trustedRootCertificates.Add(new X509Certificate2(data));
        }

        public void RegisterPinnedCertificate(string fileName)
        {
            var certificate = _certificateLoaderService.LoadCertificateFromFile(fileName);
            _certificatePinner.AddPinnedCertificate(new X509Certificate2(certificate));
        }

        public void RegisterPinnedCertificateFromPemContents(string pemContent)
        {
            var data = System.Text.Encoding.ASCII.GetBytes(pemContent);
            _certificatePinner.AddPinnedCertificate(new X509Certificate2(data));
        }

        /// <summary>
        /// Returns null for a host that has never had a certificate accepted.
        /// </summary>
        public CertificateInfo GetLastSuccessfullyValidatedCertificateForHost(string host)
        {
            lock (_hostCertificatesLock)
            {
                try
                {
                    return _hostCertificates[host];
                }
                catch (KeyNotFoundException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Sender may be a host name string or a WebRequest, whose URI host is used; any other
        /// sender yields null.
        /// </summary>
        private string GetHostFromSender(object sender)
        {
            var host = sender as string;

            var request = sender as WebRequest;
            if (request != null)
            {
                host = request.RequestUri.Host;
            }

            return host;
        }

        internal bool ShouldAcceptCertificateBasedOnDeviceTrustStoreForSender(object sender)
        {
            var host = GetHostFromSender(sender);
            // && binds tighter than ||, so this reads A || (list != null && list contains host).
            return AcceptDeviceTrustedCertificates || HostsWhichUseDeviceTrustedCertificates != null && HostsWhichUseDeviceTrustedCertificates.Contains(host);
        }

        /// <summary>
        /// With verification on, a null certificate, a null host name or a subject without a common
        /// name is rejected.
        /// </summary>
        internal bool ShouldAcceptCertificateForHostname(string hostname, X509Certificate cert)
        {
            if (UseHostnameVerification)
            {
                if (cert != null)
                {
                    var ci = new CertificateInfo(cert.Subject);
                    if (hostname != null && ci != null && ci.CommonName != null)
                    {
                        return _hostnameVerifier.IsHostnameValidForPattern(hostname, ci.CommonName);
                    }
                    return false;
                }
                return false;
            }
            return true;
        }

        internal bool CanValidateCertificate(X509Certificate cert, X509Chain originalChain)
        {
            if (cert == null)
            {
                return false;
            }

            // A missing chain is replaced by an empty one, so the loop below simply copies
            // nothing.
            originalChain = originalChain ?? new X509Chain();
            var trustedRootCertificateStrings = GetTrustedRootCertificatesHashStrings();

            // A fresh policy means only the certificates chosen below reach the build; revocation
            // covers the whole chain unless disabled.
            var policy = new X509ChainPolicy();
            policy.RevocationFlag = X509RevocationFlag.EntireChain;

            // Copies certificates from the platform chain's extra store, skipping registered roots
            // (added below) and any self-issued certificate, so the only extra roots offered to
            // the build are the registered ones.
            foreach (var extraCert in originalChain.ChainPolicy.ExtraStore)
            {
                if (!trustedRootCertificateStrings.Contains(extraCert.GetCertHashString()))
                {
                    if (!IsRootCACertificate(extraCert))
                    {
                        policy.ExtraStore.Add(extraCert);
                    }
                }
            }

            // Registered roots are not trust anchors, so a chain ending in one can report
            // UntrustedRoot, which IsChainStatusAcceptable then forgives.
            policy.ExtraStore.AddRange(_trustedRootCertificates.ToArray());

            // no revocation list check on webservice certificates
            if (!UseCertificateRevocationListChecks)
            {
                policy.RevocationMode = X509RevocationMode.NoCheck;
            }

            var chain = new X509Chain { ChainPolicy = policy };
            // A false build result is not final; the status flags are checked next.
            var chainBuildResult = chain.Build(new X509Certificate2(cert));

            if (chainBuildResult || IsChainStatusAcceptable(chain))
            {
                //check pinned certificates
                if (_certificatePinner.CanValidate(chain))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Self-issued test by exact subject and issuer name comparison only; no signature is
        /// checked.
        /// </summary>
        internal bool IsRootCACertificate(X509Certificate2 certificate)
        {
            return string.Equals(certificate.SubjectName.Name, certificate.IssuerName.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Only the flags removed below can be forgiven; any other status, such as an expired time,
        /// fails. Example: {UntrustedRoot, RevocationStatusUnknown} with revocation checks on and a
        /// registered root yields an empty set and returns true.
        /// </summary>
        internal bool IsChainStatusAcceptable(X509Chain chain)
        {
            var chainStatusSet = GetChainStatusSetFromChain(chain);
            if (UseCertificateRevocationListChecks)
            {
                chainStatusSet.Remove(X509ChainStatusFlags.RevocationStatusUnknown);
                chainStatusSet.Remove(X509ChainStatusFlags.OfflineRevocation);
            }

            // The last element is where the build stopped, normally the root.
            var rootCertificateFromChain = GetRootCertificateFromChain(chain);
            if (rootCertificateFromChain != null)
            {
                var trustedRootCertificateStrings = GetTrustedRootCertificatesHashStrings();
                // UntrustedRoot is forgiven only when that element's hash equals a registered
                // root's hash.
                if (trustedRootCertificateStrings.Contains(rootCertificateFromChain.GetCertHashString()))
                {
                    chainStatusSet.Remove(X509ChainStatusFlags.UntrustedRoot);
                }
            }

            return chainStatusSet.Count == 0;
        }

        private IList<string> GetTrustedRootCertificatesHashStrings()
        {
            // Rebuilt from the current list on every call, so newly registered roots apply
            // immediately.
            return _trustedRootCertificates.Select(cert => cert.GetCertHashString()).ToList();
        }

        private static X509Certificate2 GetRootCertificateFromChain(X509Chain chain)
        {
            if (chain.ChainElements.Count > 0)
            {
                return chain.ChainElements[chain.ChainElements.Count - 1].Certificate;
            }
            return null;
        }

        private static ISet<X509ChainStatusFlags> GetChainStatusSetFromChain(X509Chain chain)
        {
            // A set collapses repeated statuses, so the count checked later is of distinct flags.
            var chainStatusSet = new HashSet<X509ChainStatusFlags>();
            foreach (var chainStatus in chain.ChainStatus)
            {
                chainStatusSet.Add(chainStatus.Status);
            }
            return chainStatusSet;
        }

        /// <summary>
        /// Device-trust acceptance requires zero policy errors; the hostname branch ignores
        /// sslPolicyErrors and relies on this service's own name and chain checks instead.
        /// </summary>
        private bool SelfSignedCertificateSupportingRemoteCertificateVerificationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            bool validCertificate;
            if (ShouldAcceptCertificateBasedOnDeviceTrustStoreForSender(sender) && sslPolicyErrors == SslPolicyErrors.None)
            {
                validCertificate = true;
            }
            else if (ShouldAcceptCertificateForHostname(GetHostFromSender(sender), certificate))
            {
                validCertificate = CanValidateCertificate(certificate, chain);
            }
            else
            {
                validCertificate = false;
            }

            // Rejections leave any earlier entry for the host untouched.
            if (validCertificate)
            {
                var host = GetHostFromSender(sender);
                if (host != null)
                {
                    lock (_hostCertificatesLock)
                    {
                        _hostCertificates[host] = new CertificateInfo(certificate.Subject);
                    }
                }
            }

            return validCertificate;
        }
    }
}
