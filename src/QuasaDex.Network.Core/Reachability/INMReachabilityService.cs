/*
 * Contract for querying internet availability and connected network type, and for being notified
 * when either changes.
 */
using System;
using System.Threading.Tasks;

namespace QuasaDex.Network.Core.Reachability
{
    public interface INMReachabilityService
    {
        event EventHandler<bool> InternetConnectionAvailabilityChanged;
        event EventHandler<NMConnectedNetworkType> ConnectedNetworkTypeChanged;

        Task<bool> IsInternetConnectionAvailableAsync();
        Task<NMConnectedNetworkType> GetConnectedNetworkTypeAsync();
    }
}
