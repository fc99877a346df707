/*
 * Chooses the backend base URL from the build configuration a subclass reports, and lets an
 * environment variable override that choice.
 */
using System;
using QuasaDex.Misc.Core;

namespace Solrevel.Core
{
    public abstract class AbstractConfigurationService : IConfigurationService
    {
        // Points the app at another backend, e.g. one on this machine.
        public const string BackendUrlVariable = "TIMENET_BACKEND_URL";

        public abstract AppBuildConfig BuildConfig { get; }

        public string BaseUrl
        {
            get
            {
                // Any nonempty value of this variable wins over every build configuration.
                string backendUrl = Environment.GetEnvironmentVariable(BackendUrlVariable);
                if (!string.IsNullOrEmpty(backendUrl))
                {
                    return backendUrl;
                }

                // Distribution and ReleaseProd use the production host and ReleaseStage uses the
                // uat host; every other configuration falls through to the sat host.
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

        /// <summary>
        /// Returns false for every build configuration, including Develop and ReleaseDev.
        /// </summary>
        public bool UseMockableForAppVersionCompatibilitySimulation
        {
            get
            {
                switch (BuildConfig)
                {
                    case AppBuildConfig.Develop:
                    case AppBuildConfig.ReleaseDev:
                        return false;
                    default:
                        return false;
                }
            }
        }
    }
}
