namespace Solrevel.Core
{
    /// <summary>
    /// Lock and reset form a pair. Once locked, only ResetAppVersionCompatibilityLockIfPossible
    /// clears the state, and only after the stored version stops being incompatible.
    /// </summary>
    public interface IAppVersionCompatibilityService
    {
        /// <summary>
        /// A flag indicating whether the current app version is compatible
        /// with the backend or not.
        /// </summary>
        bool IsAppVersionCompatibleWithBackend
        {
            get;
        }

        /// <summary>
        /// The current app version.
        /// </summary>
        string CurrentVersion
        {
            get;
        }

        /// <summary>
        /// The incompatible app version. This value will be non-null
        /// only when <see cref="IsAppVersionCompatibleWithBackend"/>
        /// is <c>false</c> and will be null otherwise.
        /// </summary>
        string IncompatibleAppVersion
        {
            get;
        }

        /// <summary>
        /// Locks the app when the incompatible app version is detected
        /// and shows the <see cref="IncompatibleAppVersionViewModel"/>.
        /// </summary>
        void LockIncompatibleAppVersionAndShowIncompatibleAppVersionViewModel(
            string currentVersion,
            string incompatibleAppVersion);

        /// <summary>
        /// Unlocks the app when it is locked and the locking 
        /// incompatible app version is no longer incompatible.
        /// </summary>
        void ResetAppVersionCompatibilityLockIfPossible();
    }
}
