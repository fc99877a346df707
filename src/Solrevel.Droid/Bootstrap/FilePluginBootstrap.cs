/*
 * Has MvvmCross setup load the File plugin through its PluginLoader.
 */
using MvvmCross.Platform.Plugins;

namespace Solrevel.Droid.Bootstrap
{
    public class FilePluginBootstrap 
        : MvxPluginBootstrapAction<MvvmCross.Plugins.File.PluginLoader>
    {
    }
}
