// Stands in for Android.Net and Android.Preferences: a phone with one Wi-Fi network that the device can switch
// off ("offline") and on ("online"); network callbacks hear of it as on Android 5+. Default shared preferences.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.StandIn;

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string _text;

        Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => _text;
    }

    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1
    }

    public enum TransportType
    {
        Cellular = 0,
        Wifi = 1
    }

    public enum NetCapability
    {
        Internet = 12
    }

    public class Network : Java.Lang.Object
    {
        readonly int _netId;

        internal Network(int netId)
        {
            _netId = netId;
        }

        public override bool Equals(object obj) => obj is Network other && other._netId == _netId;

        public override int GetHashCode() => _netId;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsAvailable { get; internal set; }
        public bool IsConnected { get; internal set; }
    }

    public class NetworkCapabilities : Java.Lang.Object
    {
        public bool HasTransport(TransportType transportType) => transportType == TransportType.Wifi;
    }

    public class NetworkRequest : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            /// <summary>
            /// The builder keeps no capability or transport, so every callback hears of the one
            /// Wi-Fi network whatever it asked for, where Android matches networks against the
            /// request.
            /// </summary>
            public Builder AddCapability(NetCapability capability) => this;
            public Builder AddTransportType(TransportType transportType) => this;
            public NetworkRequest Build() => new NetworkRequest();
        }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        static int _nextNetworkId = 100;
        static Network _wifi;

        static Network CurrentWifi
        {
            get
            {
                if (!Phone.IsOnline) return null;
                return _wifi ??= new Network(_nextNetworkId++);
            }
        }

        public class NetworkCallback : Java.Lang.Object
        {
            public virtual void OnAvailable(Network network) { }
            public virtual void OnCapabilitiesChanged(Network network, NetworkCapabilities networkCapabilities) { }
            public virtual void OnLost(Network network) { }
        }

        public NetworkInfo GetNetworkInfo(ConnectivityType networkType)
            => new NetworkInfo { IsAvailable = networkType == ConnectivityType.Wifi, IsConnected = networkType == ConnectivityType.Wifi && Phone.IsOnline };

        public NetworkCapabilities GetNetworkCapabilities(Network network) => network != null && network.Equals(CurrentWifi) ? new NetworkCapabilities() : null;

        /// <summary>The callback hears of the network that is up now, then of each change.</summary>
        public void RegisterNetworkCallback(NetworkRequest request, NetworkCallback networkCallback)
        {
            var available = CurrentWifi;
            // This call runs at once on the registering thread, and later calls run on whichever
            // thread calls SetOnline; Android delivers network callbacks asynchronously on its own
            // thread.
            if (available != null) networkCallback.OnAvailable(available);
            Phone.NetworkChanged += online =>
            {
                if (online) networkCallback.OnAvailable(CurrentWifi);
                else
                {
                    var lost = _wifi;
                    _wifi = null;
                    networkCallback.OnLost(lost);
                }
            };
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
            => context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
    }
}
