/*
 * Contract for creating an HttpClient, optionally routed through a proxy.
 */
using System.Net.Http;

namespace QuasaDex.Network.Core.Http
{
    public interface INMHttpClientFactory
    {
        HttpClient CreateHttpClient(NMWebProxy webProxy = null);
    }
}
