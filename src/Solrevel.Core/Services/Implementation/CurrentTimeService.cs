/*
 * Gives the current date and time shifted by _simulatedDifference, which starts at zero. Today,
 * Now and UtcNow move together, and Today takes the date after the shift is applied.
 */
using System;

namespace Solrevel.Core
{
    public class CurrentTimeService : ICurrentTimeService
    {
        #region private
        private TimeSpan _simulatedDifference = new TimeSpan(0, 0, 0);
        #endregion

        public DateTime Today
        {
            get
            {
                return (System.DateTime.Now + _simulatedDifference).Date;
            }
        }

        public DateTime Now
        {
            get
            {
                return System.DateTime.Now + _simulatedDifference;
            }
        }

        public DateTime UtcNow
        {
            get
            {
                return System.DateTime.UtcNow + _simulatedDifference;
            }
        }
    }
}
