using QuasaDex.Misc.Core;

namespace Solrevel.Core
{
    public abstract class AbstractConfigurationService : IConfigurationService
    {
        public abstract AppBuildConfig BuildConfig { get; }

        public string BaseUrl
        {
            get
            {
                if (BuildConfig == AppBuildConfig.Distribution||
                    BuildConfig == AppBuildConfig.ReleaseProd)
                {
                    return "https://services.timetracking.example";
                }
                if (BuildConfig == AppBuildConfig.ReleaseStage)
                {
                    return "https://uat-services.timetracking.example";
                }

                return "https://sat-services.timetracking.example";
            }
        }

        public bool UseMockableForAppVersionCompatibilitySimulation
        {
            get
            {
                switch (BuildConfig)
                {
                    case AppBuildConfig.Debug:
                    case AppBuildConfig.ReleaseDev:
                        return false;
                    default:
                        return false;
                }
            }
        }
    }
}
