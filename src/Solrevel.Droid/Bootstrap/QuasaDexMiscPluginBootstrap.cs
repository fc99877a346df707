/*
 * Has MvvmCross setup load the Misc plugin through its PluginLoader.
 */
using MvvmCross.Platform.Plugins;

namespace Solrevel.Droid.Bootstrap
{
    public class QuasaDexMiscPluginBootstrap : MvxPluginBootstrapAction<QuasaDex.Misc.PluginLoader>
    {
    }
}
