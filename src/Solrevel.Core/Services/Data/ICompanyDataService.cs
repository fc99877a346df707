using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Solrevel.Core
{
    /// <summary>
    /// A service taking care of CompanyData updates and
    /// making Company data available app-wide.
    /// </summary>
    public interface ICompanyDataService
    {
        /// <summary>
        /// The parameterless overload is asynchronous; the other applies a GetOrdersResultJSON the
        /// caller already holds, and it returns no task.
        /// </summary>
        Task UpdateOrders();
        void UpdateOrders(GetOrdersResultJSON ordersResponse);
        event EventHandler OrdersChanged;
        bool IsAbsenceTimeEditingAllowed
        {
            get;
        }

        /// <summary>
        /// Returns all orders on a specific date. Returns an empty collection
        /// if no orders exist on that date.
        /// </summary>
        /// <returns>All orders on the passed <see cref="DateTime"/> date.</returns>
        IList<Order> GetOrdersForDate(DateTime date);

        /// <summary>
        /// Get all available <see cref="Day"/> in the cached data.
        /// Includes a day with no orders if its within the specified range.
        /// </summary>
        IList<Day> GetDays();

        IList<DateTime> GetDatesOfDays();

        IList<AbsenceType> GetAbscenceTypes();

        Order GetOrderById(string orderId, DateTime date);

        /// <summary>
        /// Disable/Enable pairs: the same-day versions limit the change to the order's day, and the
        /// others act on all orders except the given one.
        /// </summary>
        void DisableTrackingForOrdersOnSameDay(Order order);

        void DisableTrackingForAllOtherOrders(Order order);

        void EnableTrackingForOrdersOnSameDay(Order order);

        void EnableTrackingForAllOtherOrders(Order order);

        void WriteDataToDisk();

        void ResetData();

        DateTime GetLastUpdate();
    }
}
