/*
 * Single plugin loader instance that asks the MvvmCross plugin manager to load this plugin's
 * platform-specific part.
 */
using MvvmCross.Platform.Plugins;

namespace QuasaDex.Network
{
    public class PluginLoader : IMvxPluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        public void EnsureLoaded()
        {
            global::MvvmCross.Platform.Mvx.Resolve<IMvxPluginManager>().EnsurePlatformAdaptionLoaded<PluginLoader>();
        }
    }
}
