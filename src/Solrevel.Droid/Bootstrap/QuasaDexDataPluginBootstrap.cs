/*
 * Has MvvmCross setup load the Data plugin through its PluginLoader.
 */
using MvvmCross.Platform.Plugins;

namespace Solrevel.Droid.Bootstrap
{
    public class QuasaDexDataPluginBootstrap 
        : MvxPluginBootstrapAction<QuasaDex.Data.PluginLoader>
    {
    }
}
