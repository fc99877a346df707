/*
 * Starts and stops time tracking per order and updates for newly received orders.
 */
namespace Solrevel.Core
{
    public interface ITimeTrackingService
    {
        void StartTimeTrackingForOrder(Order order);
        void StopTimeTracking(Order order);
        void UpdateForNewOrders();
        void ResetData();
    }
}
