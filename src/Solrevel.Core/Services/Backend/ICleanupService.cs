/*
 * Provides one asynchronous operation that resets all app data.
 */
using System.Threading.Tasks;

namespace Solrevel.Core
{
    public interface ICleanupService
    {
        Task ResetAllData();
    }
}
