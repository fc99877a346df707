/*
 * Whether tracked time counts as work time or absence time.
 */
namespace Solrevel.Core
{
    public enum TimeTrackingType
    {
        WorkTime,
        AbsenceTime
    }
}
