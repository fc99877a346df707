/*
 * Exposes build-dependent settings: the build configuration, the base URL, and a
 * version-compatibility simulation switch.
 */
namespace Solrevel.Core
{
    public interface IConfigurationService
    {
        AppBuildConfig BuildConfig
        {
            get;
        }

        string BaseUrl
        {
            get;
        }

        bool UseMockableForAppVersionCompatibilitySimulation
        {
            get;
        }
    }
}
