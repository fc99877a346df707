/*
 * Backs a screen telling the user that the installed app version can no longer be used, with a
 * button that leads to the store page. The message and the button title are chosen by platform:
 * Android gets the Google Play strings and every other platform gets the App Store strings. The
 * message is a format string filled with two values from the version-compatibility service. The
 * command only forwards to the download service. Every property is computed on each read, so it
 * reflects the services' values at that moment.
 */
using QuasaDex.MvvmCross.Core;
using QuasaDex.Misc.Core;
using QuasaDex.Misc.Core.Version;
using QuasaDex.Network.Core.Reachability;
using MvvmCross.Core.ViewModels;
using QuasaDex.Resources.Core;
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.Misc.Core.Device;
using QuasaDex.Misc.Core.Url;

namespace Solrevel.Core
{
    public class IncompatibleAppVersionViewModel : NMViewModel
    {
        #region Member
        private readonly IAppVersionCompatibilityService _appVersionCompatibilityService;
        private readonly INMDeviceInfoService _deviceInfoService;
        private readonly INMUrlHelperService _urlHelperService;
        private readonly IAppDownloadService _appDownloadService;
        private readonly INMAlertService _alertService;
        #endregion

        #region Constructor
        public IncompatibleAppVersionViewModel(IAppVersionCompatibilityService appVersionCompatibilityService, 
                                               INMDeviceInfoService deviceInfoService,
                                               INMUrlHelperService urlHelperService,
                                               IAppDownloadService appDownloadService,
                                               INMAlertService alertService)
        {
            _appVersionCompatibilityService = appVersionCompatibilityService;
            _deviceInfoService = deviceInfoService;
            _urlHelperService = urlHelperService;
            _appDownloadService = appDownloadService;
            _alertService = alertService;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Built on each read. Placeholder {0} receives IncompatibleAppVersion and {1} receives
        /// CurrentVersion. A resource string that uses an index above 1 makes string.Format throw a
        /// FormatException.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                string textRawString;
                if (_deviceInfoService.Platform == NMPlatform.Android)
                {
                    textRawString = NMResources.GetString("incompatible_app_version_view_error_message_googleplay_format");
                }
                else
                {
                    textRawString = NMResources.GetString("incompatible_app_version_view_error_message_appstore_format");
                }
                return string.Format(textRawString, _appVersionCompatibilityService.IncompatibleAppVersion, _appVersionCompatibilityService.CurrentVersion);
            }
        }

        /// <summary>
        /// Any platform other than Android, not only iOS, falls through to the App Store title.
        /// </summary>
        public string OpenAppDownloadPageTitle
        {
            get 
            {
                if (_deviceInfoService.Platform == NMPlatform.Android)
                {
                    return NMResources.GetString("incompatible_app_version_view_open_googleplay_title");
                }
                return NMResources.GetString("incompatible_app_version_view_open_appstore_title");
            }
        }
        #endregion

        #region Command
        /// <summary>
        /// A new command object is created on every get. It only calls
        /// IAppDownloadService.OpenAppDownloadPage.
        /// </summary>
        public IMvxCommand OpenAppDownloadPageCommand
        { 
            get 
            {
                return new MvxCommand(() =>
                {
                    _appDownloadService.OpenAppDownloadPage();
                });
            }
        }
        #endregion
    }
}
