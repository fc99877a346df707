/*
 * Has MvvmCross setup load the Security plugin through its PluginLoader.
 */
using MvvmCross.Platform.Plugins;

namespace Solrevel.Droid.Bootstrap
{
    public class QuasaDexSecurityPluginBootstrap : MvxPluginBootstrapAction<QuasaDex.Security.PluginLoader>
    {
    }
}
