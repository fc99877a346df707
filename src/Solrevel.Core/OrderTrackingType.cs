/*
 * Order stamping modes: no stamp, a single stamp, or multiple stamps.
 */
namespace Solrevel.Core
{
    public enum OrderTrackingType
    {
        NoStamp,
        SingleStamp,
        MultiStamp
    }
}
