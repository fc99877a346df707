/*
 * Outcome of fetching orders: success, failure, or an unrecognized status.
 */
namespace Solrevel.Core
{
    public enum GetOrdersResultStatus
    {
        OK,
        Failed,
        Unknown
    }
}
