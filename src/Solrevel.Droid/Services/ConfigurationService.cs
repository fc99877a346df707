/*
 * Fixes the build configuration to the release production value.
 */
using Solrevel.Core;

namespace Solrevel.Droid
{
    public class ConfigurationService : AbstractConfigurationService
    {
        public override AppBuildConfig BuildConfig => AppBuildConfig.ReleaseProd;
    }
}
