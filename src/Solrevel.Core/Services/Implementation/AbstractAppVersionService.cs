/*
 * Builds a display version string from the version name and code that a platform subclass
 * supplies.
 */
using System;

namespace Solrevel.Core
{
    public abstract class AbstractAppVersionService : IAppVersionService
    {
        public abstract string CurrentVersionName { get; }

        public abstract string CurrentVersionCode { get; }

        public string CurrentVersionString
        {
            get
            {
                int currentVersionCodeAsInt;
                // The code is appended in parentheses only when it parses as a nonzero integer,
                // e.g. name 2.1 and code 47 give "2.1 (47)"; an empty, non-numeric or "0" code
                // yields the name alone.
                if (!String.IsNullOrEmpty(CurrentVersionCode) && Int32.TryParse(CurrentVersionCode, out currentVersionCodeAsInt) && currentVersionCodeAsInt != 0)
                {
                    return String.Format("{0} ({1})", CurrentVersionName, currentVersionCodeAsInt);
                }

                return CurrentVersionName;
            }
        }
    }
}
