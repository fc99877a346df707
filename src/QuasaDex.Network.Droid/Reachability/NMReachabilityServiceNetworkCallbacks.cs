/*
 * Turns Android network callbacks into a single reachability state on the owning service. Each
 * available, changed or lost event updates a list that pairs each live network with the type read
 * from its transports. The best type is then recomputed over the whole list, and both the
 * connection flag and that type are written to the service. Because the list is kept per network,
 * losing one network while another stays up leaves the surviving entry to decide the state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Net;
using QuasaDex.Network.Core.Reachability;

namespace QuasaDex.Network.Droid.Reachability
{
    using Network = Android.Net.Network;

    public class NMReachabilityServiceNetworkCallbacks : ConnectivityManager.NetworkCallback
    {
        private readonly NMReachabilityService _reachabilityService;

        /// <summary>
        /// One entry per network, matched with Equals; the order of entries does not change which
        /// type is chosen.
        /// </summary>
        private readonly IList<Tuple<Network, NMConnectedNetworkType>> _connectedNetworkTypes = new List<Tuple<Network, NMConnectedNetworkType>>();

        //---------------------------------------------------------------------------------------------

        public NMReachabilityServiceNetworkCallbacks(NMReachabilityService reachabilityService)
        {
            _reachabilityService = reachabilityService;
        }

        //---------------------------------------------------------------------------------------------

        public override void OnAvailable(Network network)
        {
            base.OnAvailable(network);

            // Capabilities are fetched here because OnAvailable does not supply them; if they come
            // back null, the network is dropped from the list instead of added.
            var networkCapabilities = GetCapabilitiesForNetwork(network);
            UpdateReachabilityForNetworkCapabilities(network, networkCapabilities);
        }

        //---------------------------------------------------------------------------------------------

        public override void OnCapabilitiesChanged(Network network, NetworkCapabilities networkCapabilities)
        {
            base.OnCapabilitiesChanged(network, networkCapabilities);

            UpdateReachabilityForNetworkCapabilities(network, networkCapabilities);
        }

        //---------------------------------------------------------------------------------------------

        public override void OnLost(Network network)
        {
            base.OnLost(network);

            // Null capabilities mean removal, so the lost network no longer counts toward the best
            // type.
            UpdateReachabilityForNetworkCapabilities(network, null);
        }

        //---------------------------------------------------------------------------------------------

        private NetworkCapabilities GetCapabilitiesForNetwork(Network network)
        {
            var connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Application.ConnectivityService);
            return connectivityManager.GetNetworkCapabilities(network);
        }

        //---------------------------------------------------------------------------------------------

        private void UpdateReachabilityForNetworkCapabilities(Network network, NetworkCapabilities networkCapabilities, [CallerMemberName] string callerMemberName = "")
        {
            // Example: with Wi-Fi and cellular both listed, losing Wi-Fi removes only its entry,
            // so the best type is recomputed from the cellular entry alone.
            if (networkCapabilities != null)
            {
                AddOrUpdateConnectedNetworkTypeForNetwork(network, GetConnectedNetworkTypeFromNetworkCapabilities(networkCapabilities));
            }
            else
            {
                RemoveConnectedNetworkTypeForNetwork(network);
            }

            var connectedNetworkType = GetBestConnectedNetworkType();

            // Connected exactly when the best type is not Unknown, so an empty list means
            // disconnected.
            _reachabilityService.IsConnected = connectedNetworkType != NMConnectedNetworkType.Unknown;
            _reachabilityService.ConnectedNetworkType = connectedNetworkType;
        }

        //---------------------------------------------------------------------------------------------

        private NMConnectedNetworkType GetConnectedNetworkTypeFromNetworkCapabilities(NetworkCapabilities networkCapabilities)
        {
            var connectedNetworkType = NMConnectedNetworkType.Unknown;

            if (networkCapabilities != null)
            {
                // Wi-Fi transport wins over cellular on a network reporting both; any other
                // transport maps to Unknown, which counts as not connected.
                if (networkCapabilities.HasTransport(TransportType.Wifi))
                {
                    connectedNetworkType = NMConnectedNetworkType.WiFi;
                }
                else if (networkCapabilities.HasTransport(TransportType.Cellular))
                {
                    connectedNetworkType = NMConnectedNetworkType.LTE;
                }
            }

            return connectedNetworkType;
        }

        private void AddOrUpdateConnectedNetworkTypeForNetwork(Network network, NMConnectedNetworkType connectedNetworkType)
        {
            var connectedNetworkItem = Tuple.Create(network, connectedNetworkType);

            // Linear search by network; an existing entry is replaced in place, so a network never
            // appears twice.
            int index = -1;
            for (int i = 0; i < _connectedNetworkTypes.Count; i++)
            {
                if (_connectedNetworkTypes[i].Item1.Equals(network))
                {
                    index = i;
                    break;
                }
            }

            if (index == -1)
            {
                _connectedNetworkTypes.Add(connectedNetworkItem);
            }
            else
            {
                _connectedNetworkTypes[index] = connectedNetworkItem;
            }
        }

        //---------------------------------------------------------------------------------------------

        private NMConnectedNetworkType GetBestConnectedNetworkType()
        {
            var connectedNetworkType = NMConnectedNetworkType.Unknown;

            foreach (var connectedType in _connectedNetworkTypes)
            {
                // Keeps the entry with the largest enum value, so the ranking of types follows the
                // declared order of NMConnectedNetworkType; any entry not above Unknown is
                // ignored.
                if (connectedNetworkType < connectedType.Item2)
                {
                    connectedNetworkType = connectedType.Item2;
                }
            }

            return connectedNetworkType;
        }

        //---------------------------------------------------------------------------------------------

        private void RemoveConnectedNetworkTypeForNetwork(Network network)
        {
            int index = -1;
            for (int i = 0; i < _connectedNetworkTypes.Count; i++)
            {
                if (_connectedNetworkTypes[i].Item1.Equals(network))
                {
                    index = i;
                    break;
                }
            }

            // Removing a network that was never added changes nothing.
            if (index != -1)
            {
                _connectedNetworkTypes.RemoveAt(index);
            }
        }
    }
}
