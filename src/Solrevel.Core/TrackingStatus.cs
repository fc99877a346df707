/*
 * An order's tracking state: OK, or too much time tracked.
 */
namespace Solrevel.Core
{
    public enum TrackingStatus
    {
        Ok,
        TooMuchTimeTracked
    }
}
