/*
 * Adds no members to INMHttpClientFactory; only its type sets it apart.
 */
namespace QuasaDex.Network.Core.Http
{
    public interface INMDefaultHttpClientFactory : INMHttpClientFactory
    {
    }
}
