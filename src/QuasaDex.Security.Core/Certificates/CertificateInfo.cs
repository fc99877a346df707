/*
 * Holds a certificate subject string and pulls out its common name from the first "CN=" match.
 * CommonName is null when the subject is null or contains no "CN=".
 */
using System.Text.RegularExpressions;

namespace QuasaDex.Security.Core.Certificates
{
    public class CertificateInfo
    {
        public CertificateInfo(string subject)
        {
            Subject = subject;
        }

        public string Subject { get; private set; }

        /// <summary>
        /// Captures everything after "CN=" up to the next comma, so "CN=example.com, O=Org" yields
        /// "example.com".
        /// </summary>
        private static readonly Regex CommonNameRegex = new Regex("CN=([^,]*)");

        public string CommonName
        {
            get
            {
                if (Subject != null)
                {
                    var commonNameMatch = CommonNameRegex.Match(Subject);

                    if (commonNameMatch.Success)
                    {
                        return commonNameMatch.Groups[1].Value;
                    }
                }

                return null;
            }
        }
    }
}
