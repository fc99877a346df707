/*
 * Queues items keyed by order id and order day in an outbox until ProcessOutbox handles them;
 * OutboxChanged signals changes to the queue.
 */
using System;
using System.Threading.Tasks;

namespace Solrevel.Core
{
    public interface IOutboxItem
    {
        string OrderId
        {
            get;
        }

        DateTime OrderDayDateTime
        {
            get;
        }
    }

    public interface IOutboxService
    {
        Task AddOutboxItem(IOutboxItem item);

        bool HasItemsInOutbox();

        int NumberOfItemsInOutbox();

        bool ContainsItemForOrder(Order order);

        Task ProcessOutbox();

        event EventHandler OutboxChanged;

        void ResetData();
    }
}
