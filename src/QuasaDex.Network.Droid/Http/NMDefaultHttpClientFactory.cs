/*
 * Builds HttpClient instances for the network layer: each call makes a fresh handler and sets it
 * to the given proxy host and port when one is passed. It also turns on GZip and Deflate
 * decompression where the handler supports it.
 */
using QuasaDex.Network.Core.Http;
using System.Net;
using System.Net.Http;

namespace QuasaDex.Network.Droid
{
    public class NMDefaultHttpClientFactory : INMDefaultHttpClientFactory
    {
        public HttpClient CreateHttpClient(NMWebProxy webProxy = null)
        {
            HttpClientHandler handler = new HttpClientHandler
            {
            };


            if (webProxy != null)
            {
                handler.Proxy = new WebProxy(webProxy.Host, webProxy.Port);
            }

            if (handler.SupportsAutomaticDecompression)
            {
                handler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            }

            return new HttpClient(handler);
        }
    }
}
