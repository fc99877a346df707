using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MvvmCross.Platform;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Security.Core.Certificates;
using QuasaDex.Security.Core.Hashes;
using QuasaDex.Security.Core.SecureStorage;
using QuasaDex.Security.Shared;
using QuasaDex.Security.Shared.Certificates;
using Xunit;

namespace Solrevel.Tests;

/// <summary>QuasaDex.Security: secure preferences, hashes, hostnames, certificate pinning and self-signed certificate validation.</summary>
public class SecurityLibraryTests
{
    const string Host = "api.timenet.test";

    static X509Certificate2 Certificate(string subject, X509Certificate2 issuer = null)
    {
        using var key = ECDsa.Create();
        var request = new CertificateRequest(subject, key, HashAlgorithmName.SHA256);
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(issuer == null, false, 0, true));
        var from = DateTimeOffset.UtcNow.AddDays(-1);
        return issuer == null
            ? request.CreateSelfSigned(from, from.AddYears(1))
            : request.Create(issuer, from, from.AddDays(30), RandomNumberGenerator.GetBytes(8));
    }

    static (TestPhone, INMSelfSignedCertificateValidationService, RemoteCertificateValidationCallback) PhoneWithValidation()
    {
        var phone = new TestPhone();
        phone.Start();
        var service = Mvx.Resolve<INMSelfSignedCertificateValidationService>();
        return (phone, service, ((INMSelfSignedCertificateValidationServiceEx)service).RemoteCertificateValidationCallback);
    }

    static bool Accepts(RemoteCertificateValidationCallback callback, string host, X509Certificate2 certificate)
        => callback(host, certificate, null, SslPolicyErrors.RemoteCertificateChainErrors);

    [Fact]
    public void SecurePreferencesWithoutKeystoreStoreInPlainPreferences()
    {
        using var phone = new TestPhone();
        phone.Start();
        var secure = Mvx.Resolve<INMSecureUserPreferencesService>();
        secure.PutString("token", "abc");
        secure.PutInt("attempts", 3);
        secure.PutBool("fingerprint", true);

        Assert.Equal("abc", secure.GetString("token"));
        Assert.Equal(3, secure.GetInt("attempts", 0));
        Assert.True(secure.GetBool("fingerprint", false));
        Assert.Equal("abc", Mvx.Resolve<INMUserPreferencesService>().GetString("token"));
        secure.Remove("token");
        Assert.Null(secure.GetString("token"));
        Assert.Equal(7, secure.GetInt("token", 7));
    }

    [Fact]
    public void CryptoHashServiceMakesLowerCaseSha1()
    {
        Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", new QuasaDex.Security.Shared.Hashes.NMCryptoHashService().GenerateSHA1Hash("abc"));
    }

    [Fact]
    public void HostnameVerifierMatchesNamesAndSingleLevelWildcards()
    {
        INMHostnameVerifier verifier = new NMHostnameVerifier();
        Assert.True(verifier.IsHostnameValidForPattern("API.timenet.test", Host));
        Assert.False(verifier.IsHostnameValidForPattern("api.timenet.tests", Host));
        Assert.True(verifier.IsHostnameValidForPattern(Host, "*.timenet.test"));
        Assert.False(verifier.IsHostnameValidForPattern("v1.api.timenet.test", "*.timenet.test"));
        Assert.False(verifier.IsHostnameValidForPattern("timenet.test", "*.timenet.test"));
        Assert.True(verifier.IsHostnameValidForPattern("api.timenet.test", "api.*"));
        Assert.False(verifier.IsHostnameValidForPattern("web.timenet.test", "api.*"));
        Assert.True(verifier.IsHostnameValidForPattern(Host, "a*.timenet.test"));
        Assert.False(verifier.IsHostnameValidForPattern(Host, "*pi.timenet.test"));
        Assert.False(verifier.IsHostnameValidForPattern(Host, "*.*.test"));
    }

    [Fact]
    public void CertificateInfoReadsTheCommonName()
    {
        Assert.Equal(Host, new CertificateInfo("CN=" + Host + ", O=TimeNet").CommonName);
        Assert.Null(new CertificateInfo("O=TimeNet").CommonName);
        Assert.Null(new CertificateInfo(null).CommonName);
    }

    [Fact]
    public void CertificatePinnerAcceptsOnlyChainsWithAPinnedCertificate()
    {
        using var root = Certificate("CN=TimeNet Root");
        using var leaf = Certificate("CN=" + Host, root);
        using var chain = new X509Chain();
        chain.ChainPolicy.ExtraStore.Add(root);
        chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
        chain.Build(leaf);

        var pinner = new NMCertificatePinner();
        Assert.True(pinner.CanValidate(chain));
        pinner.AddPinnedCertificate(Certificate("CN=Other"));
        Assert.False(pinner.CanValidate(chain));
        pinner.AddPinnedCertificate(root);
        Assert.True(pinner.CanValidate(chain));
    }

    [Fact]
    public void SelfSignedValidationTrustsRegisteredRootsForTheirHostsOnly()
    {
        var (phone, service, callback) = PhoneWithValidation();
        using var _ = phone;
        using var root = Certificate("CN=TimeNet Root");
        using var leaf = Certificate("CN=" + Host, root);
        using var stranger = Certificate("CN=" + Host, Certificate("CN=Other Root"));

        Assert.False(Accepts(callback, Host, leaf));
        service.RegisterTrustedRootCertificateFromPemContents(root.ExportCertificatePem());
        Assert.True(Accepts(callback, Host, leaf));
        Assert.False(Accepts(callback, "web.timenet.test", leaf));
        Assert.False(Accepts(callback, Host, stranger));
        Assert.True(callback(Host, stranger, null, SslPolicyErrors.None));
        Assert.Equal(Host, service.GetLastSuccessfullyValidatedCertificateForHost(Host).CommonName);
        Assert.Null(service.GetLastSuccessfullyValidatedCertificateForHost("web.timenet.test"));
    }

    [Fact]
    public void SelfSignedValidationLoadsRootsAndPinsFromPemFiles()
    {
        var (phone, service, callback) = PhoneWithValidation();
        using var _ = phone;
        using var root = Certificate("CN=TimeNet Root");
        using var leaf = Certificate("CN=" + Host, root);
        using var sibling = Certificate("CN=" + Host, root);
        string folder = Directory.CreateTempSubdirectory("pem-").FullName;
        File.WriteAllText(Path.Combine(folder, "root.pem"), root.ExportCertificatePem());
        File.WriteAllText(Path.Combine(folder, "leaf.pem"), leaf.ExportCertificatePem());

        service.RegisterTrustedRootCertificate(Path.Combine(folder, "root.pem"));
        Assert.True(Accepts(callback, Host, sibling));
        service.RegisterPinnedCertificate(Path.Combine(folder, "leaf.pem"));
        Assert.True(Accepts(callback, Host, leaf));
        Assert.False(Accepts(callback, Host, sibling));
        service.RegisterPinnedCertificateFromPemContents(sibling.ExportCertificatePem());
        Assert.True(Accepts(callback, Host, sibling));
        Directory.Delete(folder, true);
    }
}
