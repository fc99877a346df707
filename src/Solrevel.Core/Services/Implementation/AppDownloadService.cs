/*
 * Opens the store page for the app. It takes the Google Play link on Android and the App Store
 * link on every other platform, both read from resource strings. When the URL helper reports that
 * the link cannot be opened, it shows an info alert instead.
 */
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.Misc.Core.Device;
using QuasaDex.Misc.Core.Url;
using QuasaDex.Resources.Core;

namespace Solrevel.Core
{
    public class AppDownloadService : IAppDownloadService
    {
        private readonly INMDeviceInfoService _deviceInfoService;
        private readonly INMUrlHelperService _urlHelperService;
        private readonly INMAlertService _alertService;

        public AppDownloadService(INMDeviceInfoService deviceInfoService, INMUrlHelperService urlHelperService, INMAlertService alertService)
        {
            _deviceInfoService = deviceInfoService;
            _urlHelperService = urlHelperService;
            _alertService = alertService;
        }

        public void OpenAppDownloadPage()
        {
            string urlString;
            if (_deviceInfoService.Platform == QuasaDex.Misc.Core.NMPlatform.Android)
            {
                urlString = NMResources.GetString("googleplay_url");
            }
            else
            {
                urlString = NMResources.GetString("appstore_url");
            }

            // Checking CanOpenUrl first means the user gets an explanatory alert rather than a
            // silent failure.
            if (_urlHelperService.CanOpenUrl(urlString))
            {
                _urlHelperService.OpenUrl(urlString);
            }
            else
            {
                _alertService.ShowInfoAlert(NMResources.GetString("cannot_open_app_download_link_alert_title"), NMResources.GetString("cannot_open_app_download_link_alert_message"), "OK", null, null);
            }
        }
    }
}
