/*
 * Keeps one HttpClient per identifier and creates each on first request through a factory. Calls
 * without an identifier share the client stored under a fixed default key.
 */
using System.Collections.Generic;
using System.Net.Http;
using MvvmCross.Platform;

namespace QuasaDex.Network.Core.Http
{
    public class NMHttpClientPool : INMHttpClientPool
    {
        const string DefaultIdentifier = "DefaultHttpClientInstance";

        readonly INMHttpClientFactory _httpClientFactory;
        readonly IDictionary<string, HttpClient> _pool = new Dictionary<string, HttpClient>();

        public NMHttpClientPool()
        {
            // A registered custom factory is preferred; otherwise the default factory is resolved.
            if (!Mvx.TryResolve(out _httpClientFactory))
            {
                _httpClientFactory = Mvx.Resolve<INMDefaultHttpClientFactory>();
            }
        }

        public HttpClient GetOrCreateHttpClient(string identifier = null, NMWebProxy webProxy = null)
        {
            if (identifier == null) identifier = DefaultIdentifier;

            // The proxy is used only when the client is first created. Later calls with the same
            // identifier return the existing client, whatever proxy they pass.
            if (!_pool.ContainsKey(identifier))
            {
                _pool[identifier] = _httpClientFactory.CreateHttpClient(webProxy);
            }

            return _pool[identifier];
        }

        public ISet<string> GetIdentifiersForPooledHttpClients()
        {
            // Returns a new set, so callers cannot change the pool's keys through it.
            return new HashSet<string>(_pool.Keys);
        }
    }
}
