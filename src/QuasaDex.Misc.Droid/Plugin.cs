/*
 * Registers the Android implementations of the shared services with MvvmCross when the plugin
 * loads.
 */
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.Misc.Core.Backup;
using QuasaDex.Misc.Core.Device;
using QuasaDex.Misc.Core.Logging;
using QuasaDex.Misc.Core.Url;
using QuasaDex.Misc.Core.Version;

namespace QuasaDex.Misc.Droid
{
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            // Lazy registration builds each singleton on its first resolve, so its own
            // dependencies only need to be registered by then. Until that first resolve, nothing
            // here is constructed.
            Mvx.LazyConstructAndRegisterSingleton<INMAlertService, NMAlertService>();
            Mvx.LazyConstructAndRegisterSingleton<INMDeviceInfoService, NMDeviceInfoService>();
            Mvx.LazyConstructAndRegisterSingleton<INMVersionService, NMVersionService>();
            Mvx.LazyConstructAndRegisterSingleton<INMUrlHelperService, NMUrlHelperService>();
            Mvx.LazyConstructAndRegisterSingleton<INMBackupService, NMBackupService>();
            Mvx.LazyConstructAndRegisterSingleton<IQuasaDexLoggingService, QuasaDexLoggingService>();
        }
    }
}
