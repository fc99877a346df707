/*
 * Persists a lock against an app version the backend rejected, and lifts it once the app version
 * changes. The lock lives in user preferences under two keys. The lock method writes both keys and
 * navigates to IncompatibleAppVersionViewModel. IsAppVersionCompatibleWithBackend reads whether
 * the incompatible-version key holds a value. The reset method removes both keys when the running
 * version name differs from the stored one.
 */
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Misc.Core.Version;
using MvvmCross.Core.ViewModels;

namespace Solrevel.Core
{
    public class AppVersionCompatibilityService : MvxNavigatingObject, IAppVersionCompatibilityService
    {
        private const string IncompatibleAppVersionKey = "IncompatibleAppVersionKey";
        private const string CurrentVersionKey = "CurrentAppVersionKey";

        private readonly INMVersionService _appVersionService;
        private readonly INMUserPreferencesService _userPreferencesService;

        public AppVersionCompatibilityService(INMVersionService appVersionService, INMUserPreferencesService userPreferencesService)
        {
            _appVersionService = appVersionService;
            _userPreferencesService = userPreferencesService;
        }

        public bool IsAppVersionCompatibleWithBackend
        {
            get
            {
                // Compatible exactly when the stored incompatible version comes back null.
                return IncompatibleAppVersion == null;
            }
        }

        public string CurrentVersion
        {
            get
            {
                return _userPreferencesService.GetString(CurrentVersionKey);
            }
        }
        public string IncompatibleAppVersion
        {
            get
            {
                return _userPreferencesService.GetString(IncompatibleAppVersionKey);
            }
        }

        /// <summary>
        /// Both keys are written before navigating, so the incompatible-version screen and later
        /// launches see the lock.
        /// </summary>
        public void LockIncompatibleAppVersionAndShowIncompatibleAppVersionViewModel(string currentVersion, string incompatibleAppVersion)
        {
            _userPreferencesService.PutString(CurrentVersionKey, currentVersion);
            _userPreferencesService.PutString(IncompatibleAppVersionKey, incompatibleAppVersion);

            ShowViewModel<IncompatibleAppVersionViewModel>();
        }

        public void ResetAppVersionCompatibilityLockIfPossible()
        {
            if (!IsAppVersionCompatibleWithBackend)
            {
                var incompatibleAppVersion = _userPreferencesService.GetString(IncompatibleAppVersionKey);
                // Compares the running version name with the stored one using ordinal equality.
                // For example, a lock stored for 1.4 is cleared once the app reports 1.5, but
                // stays in place while it still reports 1.4.
                if (!string.Equals(_appVersionService.CurrentVersionName, incompatibleAppVersion))
                {
                    _userPreferencesService.Remove(CurrentVersionKey);
                    _userPreferencesService.Remove(IncompatibleAppVersionKey);
                }
            }
        }

    }
}
