/*
 * Registers the Android network services with the MvvmCross container when the plugin loads. The
 * client factory is registered per resolve, while the client pool, data-transfer monitor and
 * basic-auth service are lazy singletons, and reachability is an eager singleton.
 */
using System.Net.Http;
using QuasaDex.Network.Core.BasicAuth;
using QuasaDex.Network.Core.DataTransferMonitor;
using QuasaDex.Network.Core.Http;
using QuasaDex.Network.Core.Reachability;
using QuasaDex.Network.Droid.Reachability;
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;

namespace QuasaDex.Network.Droid
{
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            var androidGlobals = Mvx.Resolve<global::MvvmCross.Platform.Droid.IMvxAndroidGlobals>();

            Mvx.RegisterType<INMDefaultHttpClientFactory, NMDefaultHttpClientFactory>();
            Mvx.LazyConstructAndRegisterSingleton<INMHttpClientPool, NMHttpClientPool>();

            Mvx.LazyConstructAndRegisterSingleton<INMDataTransferMonitorService, NMDataTransferMonitorService>();
            // Built right away, so reachability monitoring begins during Load; it needs the
            // application context resolved above.
            Mvx.RegisterSingleton<INMReachabilityService>(new NMReachabilityService(androidGlobals.ApplicationContext));

            Mvx.LazyConstructAndRegisterSingleton<INMBasicAuthService, NMBasicAuthService>();
        }
    }
}
