/*
 * Produces a lowercase hexadecimal SHA-1 digest of a string's UTF-8 bytes, two characters per
 * byte, giving 40 characters.
 */
using System.Security.Cryptography;
using System.Text;

namespace QuasaDex.Security.Shared.Hashes
{
    public class NMCryptoHashService : QuasaDex.Security.Core.Hashes.INMCryptoHashService
    {
        public NMCryptoHashService()
        {
        }

        public string GenerateSHA1Hash(string data)
        {
            var sha = SHA1.Create();
            var encoder = new UTF8Encoding();
            var shaResult = sha.ComputeHash(encoder.GetBytes(data));
            var stringResult = new StringBuilder();

            foreach (var b in shaResult)
            {
                // X2 pads to two digits, e.g. byte 10 gives 0A, then 0a.
                stringResult.Append(b.ToString("X2").ToLower());
            }

            return stringResult.ToString();
        }
    }
}
