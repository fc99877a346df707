/*
 * Supplies today's date, the local time and the UTC time through one interface.
 */
using System;

namespace Solrevel.Core
{
    public interface ICurrentTimeService
    {
        DateTime Today
        {
            get;
        }

        DateTime Now
        {
            get;
        }

        DateTime UtcNow
        {
            get;
        }
    }
}
