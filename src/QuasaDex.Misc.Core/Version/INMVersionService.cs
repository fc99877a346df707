/*
 * Reports the current version three ways and checks whether another version string is newer.
 */
namespace QuasaDex.Misc.Core.Version
{
    public interface INMVersionService
    {
        string CurrentVersionName { get; }
        string CurrentVersionCode { get; }
        string CurrentVersionString { get; }
        bool IsVersionNewerComparedToCurrentVersion(string versionToCompare);
    }
}
