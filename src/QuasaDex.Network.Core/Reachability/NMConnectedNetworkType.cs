/*
 * Network types; Unknown, WiFi and LTE share values with None, Wifi and Mobile, so each pair
 * compares equal.
 */
namespace QuasaDex.Network.Core.Reachability
{
    public enum NMConnectedNetworkType
    {
        None,
        Wifi,
        Mobile,
        Unknown = None,
        WiFi = Wifi,
        LTE = Mobile
    }
}
