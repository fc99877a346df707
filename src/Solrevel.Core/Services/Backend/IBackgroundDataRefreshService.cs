namespace Solrevel.Core
{
    /// <summary>
    /// Read IsBackgroundDataRefreshAvailable before relying on refreshes; the alert method decides
    /// by itself whether to show anything.
    /// </summary>
    public interface IBackgroundDataRefreshService
    {
        /// <summary>
        /// A flag indicating whether background app data refresh is available.
        /// </summary>
        bool IsBackgroundDataRefreshAvailable
        {
            get;
        }

        /// <summary>
        /// Invokes an alert displaying that background app data refresh is
        /// disabled if background app data refresh is available on the
        /// device and the user did not disable it in the app settings.
        /// </summary>
        void ShowBackgroundDataRefreshUnavailableAlertIfNecessary();
    }
}
