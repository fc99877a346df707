using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace QuasaDex.Security.Shared.Certificates
{
    /// <summary>
    /// Loads a certificate from a PEM file.
    /// </summary>
    public class NMCertificateLoaderService : INMCertificateLoaderService
    {
        public X509Certificate LoadCertificateFromFile(string file)
        {
            // Reads the whole file as text, which must hold PEM. A missing file or malformed PEM
            // throws.
            return X509Certificate2.CreateFromPem(File.ReadAllText(file));
        }
    }
}
