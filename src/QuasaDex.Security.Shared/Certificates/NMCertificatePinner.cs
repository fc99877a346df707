using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace QuasaDex.Security.Shared.Certificates
{
    /// <summary>
    /// Pins certificates by hash string. A chain passes when any of its elements matches any pinned
    /// hash.
    /// </summary>
    public class NMCertificatePinner : INMCertificatePinner
    {
        private IList<string> _pinnedCertificateHashes = new List<string>();

        public NMCertificatePinner() { }

        public void AddPinnedCertificate(X509Certificate2 certificate)
        {
            // Adding the same certificate twice only stores a duplicate hash, which does not
            // change matching.
            _pinnedCertificateHashes.Add(certificate.GetCertHashString());
        }

        public bool CanValidate(X509Chain chain)
        {
            // With nothing pinned, every chain is accepted, so pinning is opt-in. After one pin, a
            // chain without a pinned element fails.
            if (_pinnedCertificateHashes.Count > 0)
            {
                foreach (var pinnedCertificateHash in _pinnedCertificateHashes)
                {
                    if (ContainsCertificateWithHash(chain, pinnedCertificateHash))
                    {
                        return true;
                    }
                }
                return false;
            }
            else // no pinned certificates
            {
                return true;
            }
        }

        private bool ContainsCertificateWithHash(X509Chain chain, string certificateHash)
        {
            foreach (var element in chain.ChainElements)
            {
                // Both sides come from GetCertHashString, so an exact comparison is enough.
                if (string.Equals(element.Certificate.GetCertHashString(), certificateHash, System.StringComparison.InvariantCulture))
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class NMHostnameVerifier : QuasaDex.Security.Core.Certificates.INMHostnameVerifier
    {
        public NMHostnameVerifier()
        {
        }

        /// <summary>
        /// Case-insensitive match of a host against a name with at most one '*'. For example,
        /// "*.example.com" matches "a.example.com" but not "example.com" or "a.b.example.com".
        /// </summary>
        public bool IsHostnameValidForPattern(string hostname, string pattern)
        {
            var asteriskIndex = pattern.IndexOf('*');

            //if CommonName is not a wildcard
            if (asteriskIndex == -1)
            {
                return string.Compare(hostname, pattern, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
            }

            //if CommonName has a wildcard, but it is not in the right place
            if (asteriskIndex != pattern.Length - 1 && pattern[asteriskIndex + 1] != '.')
            {
                return false;
            }

            //wildcard match with multiple asterisks is not supported
            var nextAsteriskIndex = pattern.IndexOf('*', asteriskIndex + 1);
            if (nextAsteriskIndex != -1)
            {
                return false;
            }
            var subpattern = pattern.Substring(asteriskIndex + 1);

            //check if hostname ends with pattern
            var hostnameComparisonIndex = hostname.Length - subpattern.Length;
            // At least one host character must precede the suffix. This is why "*.example.com"
            // never matches "example.com".
            if (hostnameComparisonIndex <= 0)
            {
                return false;
            }
            if (string.Compare(hostname, hostnameComparisonIndex, subpattern, 0, subpattern.Length, true, System.Globalization.CultureInfo.InvariantCulture) != 0)
            {
                return false;
            }

            //in case of *.domain.com
            if (asteriskIndex == 0)
            {
                // wildcard should match to a single subdomain level - therefore * can't match '.'
                var firstHostnameDotIndex = hostname.IndexOf('.');

                // The first dot must be the one that starts the suffix. For "a.example.com" it is
                // at 1 = 13 − 12, which passes. For "a.b.example.com" it is at 1 < 3, which fails.
                return firstHostnameDotIndex == -1 || !(firstHostnameDotIndex < hostname.Length - subpattern.Length);
            }

            //in case of sub.* the hostname must also start with the part before the wildcard, and the wildcard can't match '.'
            var patternStart = pattern.Substring(0, asteriskIndex);
            // The '*' may match nothing. With "sub*.example.com", both "sub.example.com" and
            // "subx.example.com" pass, while "subx.y.example.com" fails on the dot.
            return hostnameComparisonIndex >= patternStart.Length && hostname.IndexOf('.', patternStart.Length, hostnameComparisonIndex - patternStart.Length) == -1
                && string.Compare(hostname, 0, patternStart, 0, patternStart.Length, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
        }
    }
}
