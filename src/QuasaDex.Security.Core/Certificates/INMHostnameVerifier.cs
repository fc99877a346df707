/*
 * Declares one check of whether a hostname fits a given pattern.
 */
namespace QuasaDex.Security.Core.Certificates
{
    public interface INMHostnameVerifier
    {
        bool IsHostnameValidForPattern(string hostname, string pattern);
    }
}
