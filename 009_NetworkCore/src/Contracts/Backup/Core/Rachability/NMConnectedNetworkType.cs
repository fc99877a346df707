namespace QuasaDex.Network.Core.Reachability
{
    public enum NMConnectedNetworkType
    {
        None,
        Wifi,
        Mobile
    }
}
