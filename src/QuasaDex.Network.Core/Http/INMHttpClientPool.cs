/*
 * Contract for a keyed store that reuses HttpClient instances by identifier.
 */
using System.Collections.Generic;
using System.Net.Http;

namespace QuasaDex.Network.Core.Http
{
    public interface INMHttpClientPool
    {
        HttpClient GetOrCreateHttpClient(string identifier = null, NMWebProxy webProxy = null);
        ISet<string> GetIdentifiersForPooledHttpClients();
    }
}
