/*
 * Has MvvmCross setup load the Resources plugin through its PluginLoader.
 */
using MvvmCross.Platform.Plugins;

namespace Solrevel.Droid.Bootstrap
{
    public class QuasaDexResourcesPluginBootstrap 
        : MvxPluginBootstrapAction<QuasaDex.Resources.PluginLoader>
    {
    }
}
