/*
 * Exposes an initialization step and a flag for showing the app lock.
 */
namespace Solrevel.Core
{
    public interface IAppLockService
    {
        void Initialize();
        bool ShouldShowLock { get; }
    }
}
