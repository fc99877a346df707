/*
 * Has MvvmCross setup load the Color plugin through its PluginLoader.
 */
using MvvmCross.Platform.Plugins;

namespace Solrevel.Droid.Bootstrap
{
    public class ColorPluginBootstrap 
        : MvxPluginBootstrapAction<MvvmCross.Plugins.Color.PluginLoader>
    {
    }
}
