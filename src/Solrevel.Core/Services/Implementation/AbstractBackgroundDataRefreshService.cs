/*
 * Alerts the user when background data refresh availability changes between calls, remembering the
 * last seen availability in user preferences. Subclasses report the current state through
 * IsBackgroundDataRefreshAvailable. ShowBackgroundDataRefreshUnavailableAlertIfNecessary compares
 * that state with the stored one and shows either an unavailable alert, whose text depends on the
 * platform, or an available-again alert. It then stores the current state.
 */
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.Misc.Core.Device;
using QuasaDex.Misc.Core;
using QuasaDex.Resources.Core;

namespace Solrevel.Core
{
    public abstract class AbstractBackgroundDataRefreshService: IBackgroundDataRefreshService
    {
        private const string LastIsBackgroundDataRefreshAvailableSettingKey = "LastIsBackgroundDataRefreshAvailableSettingKey";

        private readonly INMUserPreferencesService _userPreferencesService;
        private readonly INMAlertService _alertService;
        private readonly INMDeviceInfoService _deviceInfoService;

        public AbstractBackgroundDataRefreshService(INMUserPreferencesService userPreferencesService, INMAlertService alertService, INMDeviceInfoService deviceInfoService)
        {
            _userPreferencesService = userPreferencesService;
            _alertService = alertService;
            _deviceInfoService = deviceInfoService;
        }

        public abstract bool IsBackgroundDataRefreshAvailable { get; }

        public void ShowBackgroundDataRefreshUnavailableAlertIfNecessary()
        {
            // Defaults to true, so a first run with refresh unavailable still shows the alert,
            // while a first run with refresh available shows nothing.
            var lastIsBackgroundDataRefreshAvailable = _userPreferencesService.GetBool(LastIsBackgroundDataRefreshAvailableSettingKey, true);

            if (!IsBackgroundDataRefreshAvailable
                && lastIsBackgroundDataRefreshAvailable)
            {
                var message = NMResources.GetString("background_data_refresh_unavailable_alert_message_ios");
                // The iOS text is the default and the Android text replaces it, so every
                // non-Android platform gets the iOS wording.
                if (_deviceInfoService.Platform == NMPlatform.Android)
                {
                    message = NMResources.GetString("background_data_refresh_unavailable_alert_message_droid");
                }
                _alertService.ShowInfoAlert(NMResources.GetString("background_data_refresh_unavailable_alert_title"), message, "OK", null, null);
            }
            else if (IsBackgroundDataRefreshAvailable
                && !lastIsBackgroundDataRefreshAvailable)
            {
                _alertService.ShowInfoAlert(NMResources.GetString("background_data_refresh_available_again_alert_title"), NMResources.GetString("background_data_refresh_available_again_alert_message"), "OK", null, null);
            }
            // Stored after every call, so each transition alerts exactly once and repeated calls
            // in an unchanged state stay silent.
            _userPreferencesService.PutBool(LastIsBackgroundDataRefreshAvailableSettingKey, IsBackgroundDataRefreshAvailable);
        }
    }
}
