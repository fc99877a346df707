/*
 * Keeps the reachability service's connection flag and network type current on Android versions
 * older than Lollipop, where network callbacks are not used. The system delivers connectivity and
 * Wi-Fi broadcasts to OnReceive. OnReceive looks up the registered reachability service in
 * MvvmCross and writes into it the results of two static probes. The same probes seed the
 * service's initial state at startup, so both paths map Wi-Fi and mobile networks to a type the
 * same way.
 */
using Android.App;
using Android.Content;
using Android.Net;
using QuasaDex.Network.Core.Reachability;
using MvvmCross.Platform;

namespace QuasaDex.Network.Droid.Reachability
{
    [BroadcastReceiver]
    [IntentFilter(new[]
    {
        "android.net.conn.CONNECTIVITY_CHANGE",
        "android.net.wifi.WIFI_STATE_CHANGED",
        "android.net.wifi.STATE_CHANGE",
        "android.net.wifi.supplicant.CONNECTION_CHANGE"
    }, Priority = 996)]
    public class NMConnectivityChangedBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // From Lollipop on, network callbacks update the service, so broadcasts are dropped
            // here.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                return;
            }

            var monitoring = GetReachabilityMonitoringService();
            // Null when nothing is registered or when the registration is a different
            // implementation; in that case only an error is logged.
            if (monitoring != null)
            {
                monitoring.IsConnected = IsConnected(context);
                monitoring.ConnectedNetworkType = GetConnectedNetworkType(context);
            }
            else
            {
                Mvx.Error("Could not resolve ReachabilityMonitoringService for updating connectivity information");
            }
        }

        //---------------------------------------------------------------------------------------------

        public static bool IsConnected(Context context)
        {
            var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            var wifiInfo = connectivityManager.GetNetworkInfo(ConnectivityType.Wifi);
            var mobileInfo = connectivityManager.GetNetworkInfo(ConnectivityType.Mobile);

            // Connected when either the Wi-Fi or the mobile network info exists, is available and
            // is connected; if both are null the result is false.
            return (wifiInfo != null && wifiInfo.IsAvailable && wifiInfo.IsConnected) ||
                   (mobileInfo != null && mobileInfo.IsAvailable && mobileInfo.IsConnected);
        }

        //---------------------------------------------------------------------------------------------

        public static NMConnectedNetworkType GetConnectedNetworkType(Context context)
        {
            NMConnectedNetworkType connectedNetworkType = NMConnectedNetworkType.Unknown;

            var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            var wifiInfo = connectivityManager.GetNetworkInfo(ConnectivityType.Wifi);
            var mobileInfo = connectivityManager.GetNetworkInfo(ConnectivityType.Mobile);

            // Wi-Fi is checked first, so a device on both reports WiFi. Mobile maps to LTE
            // whatever its actual generation, and if neither is connected the type stays Unknown.
            if ((wifiInfo != null && wifiInfo.IsAvailable && wifiInfo.IsConnected))
            {
                connectedNetworkType = NMConnectedNetworkType.WiFi;
            }
            else if((mobileInfo != null && mobileInfo.IsAvailable && mobileInfo.IsConnected))
            {
                connectedNetworkType = NMConnectedNetworkType.LTE;
            }

            return connectedNetworkType;
        }

        //---------------------------------------------------------------------------------------------

        private NMReachabilityService GetReachabilityMonitoringService()
        {
            if (!Mvx.TryResolve(out INMReachabilityService reachabilityService))
                return null;

            return reachabilityService as NMReachabilityService;
        }
    }
}
