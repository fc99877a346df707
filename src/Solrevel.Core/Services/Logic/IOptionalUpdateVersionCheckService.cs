namespace Solrevel.Core
{
    /// <summary>
    /// Set AvailableVersion from the response first, then call
    /// DisplayOptionalUpdateAvailableAlertIfNecessary; in the reverse order the check compares
    /// against a stale version.
    /// </summary>
    public interface IOptionalUpdateVersionCheckService
    {
        /// <summary>
        /// The available update version as returned from a successful
        /// <see cref="GetOrders"/> request. Set to an empty string by
        /// default and whenever if the last request was unsuccessful.
        /// </summary>
        string AvailableVersion
        {
            get;
            // Publicly settable, so the caller keeps it in step with each request.
            set;
        }

        /// <summary>
        /// Displays an alert indicating an optional available app update
        /// if the current app version is lower than the available version.
        /// May only do that once per available version for each app session.
        /// Won't do anything if the alert was already shown for the current
        /// available version during the current app session.
        /// Won't do anything either if the available version is empty.
        /// Normally you'd call this after a successful <see cref="GetOrders"/>
        /// request.
        /// </summary>
        void DisplayOptionalUpdateAvailableAlertIfNecessary();
    }
}
