/*
 * Classifies an entry as work time, absence time, or no logged time.
 */
namespace Solrevel.Core
{
    public enum LoggedTimeType
    {
        WorkTime,
        AbsenceTime,
        NoTime
    }
}
