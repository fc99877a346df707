/*
 * Has MvvmCross setup load the Messenger plugin through its PluginLoader.
 */
using MvvmCross.Platform.Plugins;

namespace Solrevel.Droid.Bootstrap
{
    public class MessengerPluginBootstrap 
        : MvxPluginBootstrapAction<MvvmCross.Plugins.Messenger.PluginLoader>
    {
    }
}
