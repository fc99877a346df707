/*
 * Contract for building Basic authentication headers and moving credentials embedded in a request
 * URI into a header.
 */
using System.Net.Http;
using System.Net.Http.Headers;

namespace QuasaDex.Network.Core.BasicAuth
{
    public interface INMBasicAuthService
    {
        AuthenticationHeaderValue GetBasicAuthHeader(string username, string password);
        void PrepareHttpRequestMessageWithInlineBasicAuth(HttpRequestMessage httpRequestMessage);
    }
}
