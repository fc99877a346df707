/*
 * Exposes the running app version in three string forms: name, code and string.
 */
namespace Solrevel.Core
{
    public interface IAppVersionService
    {
        string CurrentVersionName
        {
            get;
        }

        string CurrentVersionCode
        {
            get;
        }

        string CurrentVersionString
        {
            get;
        }
    }
}
