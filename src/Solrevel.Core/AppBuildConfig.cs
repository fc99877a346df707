/*
 * Enumerates the build configurations, from local development through release stages to
 * distribution.
 */
namespace Solrevel.Core
{
    public enum AppBuildConfig
    {
        Develop,
        ReleaseDev,
        ReleaseStage,
        ReleaseProd,
        Distribution,
    }
}
