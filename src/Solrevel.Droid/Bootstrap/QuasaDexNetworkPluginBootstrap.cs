/*
 * Has MvvmCross setup load the Network plugin through its PluginLoader.
 */
using MvvmCross.Platform.Plugins;

namespace Solrevel.Droid.Bootstrap
{
    public class QuasaDexNetworkPluginBootstrap 
        : MvxPluginBootstrapAction<QuasaDex.Network.PluginLoader>
    {
    }
}
