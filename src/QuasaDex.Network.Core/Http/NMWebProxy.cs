/*
 * Host and port of a proxy, fixed at construction, used when creating HTTP clients.
 */
namespace QuasaDex.Network.Core.Http
{
    public class NMWebProxy
    {
        public NMWebProxy(string host, int port)
        {
            Host = host;
            Port = port;
        }

        public string Host { get; private set; }
        public int Port { get; private set; }
    }
}
