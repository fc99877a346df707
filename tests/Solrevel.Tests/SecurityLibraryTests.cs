/*
 * Tests parts of QuasaDex.Security. Some parts are created directly, others are resolved from the
 * container after a TestPhone has started. Certificates are built in memory with ECDsa keys, as a
 * root that signs or as a leaf issued by such a root. PhoneWithValidation returns the phone, the
 * self-signed validation service and a function that runs the service's validation callback for a
 * host and a certificate. Tests then register roots and pins and watch which host and certificate
 * pairs are accepted.
 */
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MvvmCross.Platform;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Security.Core.Certificates;
using QuasaDex.Security.Core.SecureStorage;
using QuasaDex.Security.Shared;
using QuasaDex.Security.Shared.Certificates;
using QuasaDex.Security.Shared.Hashes;
using Xunit;

namespace Solrevel.Tests;

/// <summary>QuasaDex.Security: secure preferences, hashes, hostnames, certificate pinning and self-signed certificate validation.</summary>
public class SecurityLibraryTests
{
    const string Host = "api.timenet.test";

    /// <summary>
    /// With no issuer, makes a self-signed CA valid for one year; with an issuer, makes a non-CA
    /// certificate it signs, valid for nine days, with serial bytes {1, 2}. Validity starts a day
    /// back, so the certificate is already valid when checked.
    /// </summary>
    static X509Certificate2 Certificate(string subject, X509Certificate2 issuer = null)
    {
        var request = new CertificateRequest("CN=" + subject, ECDsa.Create(), HashAlgorithmName.SHA256);
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(issuer == null, false, 0, true));
        var from = DateTimeOffset.UtcNow.AddDays(-1);
        return issuer == null ? request.CreateSelfSigned(from, from.AddYears(1)) : request.Create(issuer, from, from.AddDays(9), new byte[] { 1, 2 });
    }

    static (TestPhone, INMSelfSignedCertificateValidationService, Func<string, X509Certificate2, bool>) PhoneWithValidation()
    {
        var phone = new TestPhone();
        phone.Start();
        var service = Mvx.Resolve<INMSelfSignedCertificateValidationService>();
        var callback = ((INMSelfSignedCertificateValidationServiceEx)service).RemoteCertificateValidationCallback;
        // Passes no chain and RemoteCertificateChainErrors, so acceptance must come from the
        // service's own registered roots and pins.
        return (phone, service, (host, certificate) => callback(host, certificate, null, SslPolicyErrors.RemoteCertificateChainErrors));
    }

    [Fact]
    public void SecurePreferencesWithoutKeystoreStoreInPlainPreferences()
    {
        using var phone = new TestPhone();
        phone.Start();
        var secure = Mvx.Resolve<INMSecureUserPreferencesService>();
        secure.PutString("token", "abc");
        secure.PutInt("attempts", 3);
        Assert.Equal("abc", secure.GetString("token"));
        Assert.Equal(3, secure.GetInt("attempts", 0));
        // Without a keystore, the secure value can be read through plain preferences under the
        // same key.
        Assert.Equal("abc", Mvx.Resolve<INMUserPreferencesService>().GetString("token"));
        secure.Remove("token");
        // After Remove, the key reads as the default false.
        Assert.False(secure.GetBool("token", false));
    }

    [Fact]
    public void CryptoHashServiceMakesLowerCaseSha1()
    {
        Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", new NMCryptoHashService().GenerateSHA1Hash("abc"));
    }

    [Fact]
    public void HostnameVerifierMatchesNamesAndSingleLevelWildcards()
    {
        var verifier = new NMHostnameVerifier();
        // The host name comparison ignores case.
        Assert.True(verifier.IsHostnameValidForPattern("API.timenet.test", Host));
        Assert.True(verifier.IsHostnameValidForPattern(Host, "*.timenet.test"));
        // A leading * stands for one label only, so v1.api.timenet.test has a label too many.
        Assert.False(verifier.IsHostnameValidForPattern("v1." + Host, "*.timenet.test"));
        // api.* matches api.test, but not api.timenet.test, where two labels follow.
        Assert.True(verifier.IsHostnameValidForPattern("api.test", "api.*"));
        Assert.False(verifier.IsHostnameValidForPattern(Host, "api.*"));
        // a* matches api within one label but not across the extra v1 label. A * at the start of a
        // partial label, or in a second label, is rejected.
        Assert.True(verifier.IsHostnameValidForPattern(Host, "a*.timenet.test"));
        Assert.False(verifier.IsHostnameValidForPattern("api.v1.timenet.test", "a*.timenet.test"));
        Assert.False(verifier.IsHostnameValidForPattern(Host, "*pi.timenet.test"));
        Assert.False(verifier.IsHostnameValidForPattern(Host, "*.*.test"));
    }

    [Fact]
    public void CertificateInfoReadsTheCommonName()
    {
        // The CN is taken from the subject string; a subject without CN gives null.
        Assert.Equal(Host, new CertificateInfo("CN=" + Host + ", O=TimeNet").CommonName);
        Assert.Null(new CertificateInfo("O=TimeNet").CommonName);
    }

    [Fact]
    public void CertificatePinnerAcceptsOnlyChainsWithAPinnedCertificate()
    {
        var root = Certificate("Root");
        using var chain = new X509Chain();
        chain.ChainPolicy.ExtraStore.Add(root);
        chain.Build(Certificate(Host, root));
        var pinner = new NMCertificatePinner();
        // With no pins any chain passes; once one is pinned, the chain must contain a pinned
        // certificate, as the root does.
        Assert.True(pinner.CanValidate(chain));
        pinner.AddPinnedCertificate(Certificate("Other"));
        Assert.False(pinner.CanValidate(chain));
        pinner.AddPinnedCertificate(root);
        Assert.True(pinner.CanValidate(chain));
    }

    [Fact]
    public void SelfSignedValidationTrustsRegisteredRootsForTheirHostsOnly()
    {
        var (phone, service, accepts) = PhoneWithValidation();
        using var _ = phone;
        var root = Certificate("Root");
        var leaf = Certificate(Host, root);
        // The root is not yet registered, so its leaf is rejected.
        Assert.False(accepts(Host, leaf));

        service.RegisterTrustedRootCertificateFromPemContents(root.ExportCertificatePem());
        Assert.True(accepts(Host, leaf));
        // The leaf's CN is Host, so the same leaf is refused for another host name.
        Assert.False(accepts("web.timenet.test", leaf));
        // A leaf for Host issued by an unregistered root stays rejected.
        Assert.False(accepts(Host, Certificate(Host, Certificate("Other"))));
        // The last accepted certificate is remembered per host; a host never accepted has none.
        Assert.Equal(Host, service.GetLastSuccessfullyValidatedCertificateForHost(Host).CommonName);
        Assert.Null(service.GetLastSuccessfullyValidatedCertificateForHost("web.timenet.test"));
    }

    [Fact]
    public void SelfSignedValidationLoadsRootsAndPinsFromPemFiles()
    {
        var (phone, service, accepts) = PhoneWithValidation();
        using var _ = phone;
        var root = Certificate("Root");
        var leaf = Certificate(Host, root);
        // A second leaf for the same host from the same root.
        var sibling = Certificate(Host, root);
        string folder = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(folder + "/root.pem", root.ExportCertificatePem());
        File.WriteAllText(folder + "/leaf.pem", leaf.ExportCertificatePem());

        service.RegisterTrustedRootCertificate(folder + "/root.pem");
        Assert.True(accepts(Host, sibling));
        // Pinning the leaf narrows the trust the root gave, so the sibling is refused until it is
        // pinned too.
        service.RegisterPinnedCertificate(folder + "/leaf.pem");
        Assert.True(accepts(Host, leaf));
        Assert.False(accepts(Host, sibling));
        service.RegisterPinnedCertificateFromPemContents(sibling.ExportCertificatePem());
        Assert.True(accepts(Host, sibling));
        Directory.Delete(folder, true);
    }
}
