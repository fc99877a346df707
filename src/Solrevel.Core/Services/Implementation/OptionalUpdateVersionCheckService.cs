/*
 * Decides whether to announce an optional app update and shows the announcement at most once per
 * available version. The available version and the last version announced are kept in user
 * preferences. DisplayOptionalUpdateAvailableAlertIfNecessary asks
 * ShouldDisplayOptionalUpdateAvailableAlert first. If that passes, it shows a confirmation alert
 * whose confirm action opens the app download page, then records the announced version. The
 * message text is picked by device platform and formatted with the available version.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Misc.Core;
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.Misc.Core.Device;
using QuasaDex.Misc.Core.Version;
using QuasaDex.Resources.Core;

namespace Solrevel.Core
{
    public class OptionalUpdateVersionCheckService : IOptionalUpdateVersionCheckService
    {
        private const string AvailableVersionUserPrefsKey = "AvailableVersion";
        private const string LastAvailableVersionForWhichUpdateAlertWasDisplayedUserPrefsKey = "LastAvailableVersionForWhichUpdateAlertWasDisplayed";

        private readonly INMUserPreferencesService _userPreferencesService;
        private readonly INMVersionService _versionService;
        private readonly INMDeviceInfoService _deviceInfoService;
        private readonly INMAlertService _alertService;
        private readonly IAppDownloadService _appDownloadService;

        public OptionalUpdateVersionCheckService(
            INMUserPreferencesService userPreferencesService,
            INMVersionService versionService,
            INMDeviceInfoService deviceInfoService,
            INMAlertService alertService,
            IAppDownloadService appDownloadService)
        {
            _userPreferencesService = userPreferencesService;
            _versionService = versionService;
            _deviceInfoService = deviceInfoService;
            _alertService = alertService;
            _appDownloadService = appDownloadService;
        }

        /// <summary>
        /// A null or empty value makes ShouldDisplayOptionalUpdateAvailableAlert return false.
        /// </summary>
        public string AvailableVersion
        {
            get { return _userPreferencesService.GetString(AvailableVersionUserPrefsKey); }
            set { _userPreferencesService.PutString(AvailableVersionUserPrefsKey, value); }
        }

        public string LastAvailableVersionForWhichUpdateAlertWasDisplayed
        {
            get { return _userPreferencesService.GetString(LastAvailableVersionForWhichUpdateAlertWasDisplayedUserPrefsKey); }
            set { _userPreferencesService.PutString(LastAvailableVersionForWhichUpdateAlertWasDisplayedUserPrefsKey, value); }
        }

        public void DisplayOptionalUpdateAvailableAlertIfNecessary()
        {
            if (ShouldDisplayOptionalUpdateAvailableAlert())
            {
                _alertService.ShowConfirmationAlert(
                    NMResources.GetString("optional_app_update_available_title"),
                    GetOptionalUpdateAvailableAlertMessage(),
                    NMResources.GetString("optional_app_update_available_button_confirm"),
                    NMResources.GetString("optional_app_update_available_button_decline"),
                    _appDownloadService.OpenAppDownloadPage);

                // Recorded right after the alert call, whichever button is tapped, so declining
                // also suppresses further alerts for this same version.
                LastAvailableVersionForWhichUpdateAlertWasDisplayed = AvailableVersion;
            }
        }

        public bool ShouldDisplayOptionalUpdateAvailableAlert()
        {
            // All three parts must hold: a known available version, that version being newer than
            // the running app, and either nothing announced before or the VersionUtils comparison
            // of the last announced version with AvailableVersion passing. Example: an empty
            // AvailableVersion returns false at the first check, without calling the version
            // service.
            return
                !string.IsNullOrEmpty(AvailableVersion) &&
                _versionService.IsVersionNewerComparedToCurrentVersion(AvailableVersion) &&
                (string.IsNullOrEmpty(LastAvailableVersionForWhichUpdateAlertWasDisplayed) ||
                VersionUtils.IsVersionNewerComparedToCurrentVersion(LastAvailableVersionForWhichUpdateAlertWasDisplayed, AvailableVersion));
        }

        private string GetOptionalUpdateAvailableAlertMessage()
        {
            string unformattedString;

            // Android gets the Google Play wording, and every other platform value gets the App
            // Store wording.
            if (_deviceInfoService.Platform == NMPlatform.Android)
            {
                unformattedString =
                    NMResources.GetString("optional_app_update_available_message_googleplay_format");
            }
            else
            {
                unformattedString =
                    NMResources.GetString("optional_app_update_available_message_appstore_format");
            }

            // AvailableVersion is the only format argument.
            return string.Format(unformattedString, AvailableVersion);
        }
    }
}
