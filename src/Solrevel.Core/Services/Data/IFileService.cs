/*
 * Persists the orders response, the outbox items and the time-tracking order to local storage,
 * each with a write and read pair, and deletes local files.
 */
using System.Threading.Tasks;

namespace Solrevel.Core
{
    public interface IFileService
    {
        void WriteOrdersResponse(GetOrdersResultJSON ordersResponse);
        GetOrdersResultJSON ReadOrdersResponse();

        void WriteOutboxItems(OutboxItems outboxItems);
        OutboxItems ReadOutboxItems();

        void WriteTimeTrackingItem(Order timeTrackingItem);
        Order ReadTimeTrackingItem();

        Task DeleteLocalFiles();
    }
}
