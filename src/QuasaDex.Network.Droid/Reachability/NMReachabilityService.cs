/*
 * Android reachability service that answers connection and network-type queries from state kept in
 * the base class, rather than probing on each call. Construction starts monitoring. On
 * pre-Lollipop devices it reads the current state once and then relies on the broadcast receiver.
 * On Lollipop and later it registers a network callback object that rewrites IsConnected and
 * ConnectedNetworkType as networks come and go. Main-thread work is posted to Android's main
 * looper.
 */
using System;
using System.Threading.Tasks;
using QuasaDex.Network.Core;
using QuasaDex.Network.Core.Reachability;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using MvvmCross.Platform;

namespace QuasaDex.Network.Droid.Reachability
{
    public class NMReachabilityService : AbstractNMReachabilityService
    {
        /// <summary>
        /// Holds the registered callback object for the life of the service; it is null below
        /// Lollipop.
        /// </summary>
        private NMReachabilityServiceNetworkCallbacks _networkCallbacks;

        //---------------------------------------------------------------------------------------------

        public NMReachabilityService(Context applicationContext)
        {
            StartMonitoringReachabilityChanges(applicationContext);
        }

        //---------------------------------------------------------------------------------------------

        public override Task<bool> IsInternetConnectionAvailableAsync()
        {
            // Returns the last value stored by the receiver or the callbacks; no network request
            // is made.
            return Task.FromResult(IsConnected);
        }

        //---------------------------------------------------------------------------------------------

        public override Task<NMConnectedNetworkType> GetConnectedNetworkTypeAsync()
        {
            return Task.FromResult(ConnectedNetworkType);
        }

        //---------------------------------------------------------------------------------------------

        protected override void RunOnMainThread(Action callback)
        {
            // Posts rather than runs inline, so the callback runs later on the UI thread even when
            // called from it. Exceptions are logged as warnings and swallowed, so they do not
            // escape into the looper.
            new Handler(Looper.MainLooper).Post(() =>
                {
                    try
                    {
                        callback();
                    }
                    catch (Exception ex)
                    {
                        Mvx.Warning("Uncaught exception masked in NMReachabilityService: {0}", ex);
                    }
                }
            );
        }

        //---------------------------------------------------------------------------------------------

        private void StartMonitoringReachabilityChanges(Context applicationContext)
        {

            InitializeConnectivityState(applicationContext);
            RegisterForNetworkCallbacks(applicationContext);

            // Set only after state is seeded or callbacks are registered.
            IsStarted = true;
        }

        //---------------------------------------------------------------------------------------------

        private void InitializeConnectivityState(Context context)
        {
            // On Lollipop and later no synchronous read happens; state stays at its base defaults
            // until the first callback arrives.
            if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                IsConnected = NMConnectivityChangedBroadcastReceiver.IsConnected(context);
                ConnectedNetworkType = NMConnectivityChangedBroadcastReceiver.GetConnectedNetworkType(context);
            }
        }

        //---------------------------------------------------------------------------------------------

        void RegisterForNetworkCallbacks(Context context)
        {
            if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return;
            }

            _networkCallbacks = new NMReachabilityServiceNetworkCallbacks(this);
            var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            // Requests networks with internet capability on Wi-Fi or cellular transport; each
            // matching network is then reported to the callbacks.
            var builder = new NetworkRequest.Builder()
                                .AddCapability(NetCapability.Internet)
                                .AddTransportType(TransportType.Wifi)
                                .AddTransportType(TransportType.Cellular);
            connectivityManager.RegisterNetworkCallback(builder.Build(), _networkCallbacks);
        }
    }
}
