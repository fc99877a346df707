/*
 * Shows the terms of use from a URI supplied by the login data service and, when asked, lets the
 * logged-in user accept or reject them. Init decides whether the buttons appear. A user who has
 * not accepted always gets them, and one who has accepted gets whatever the caller requested.
 * Accepting records the acceptance and continues the post-login route: forced password change,
 * then time tracking or PIN creation. Rejecting asks for confirmation, then logs out and leaves
 * this screen, by closing it on iOS or by opening the login screen on other platforms.
 */
using QuasaDex.MvvmCross.Core;
using QuasaDex.Misc.Core;
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.Resources.Core;
using MvvmCross.Core.ViewModels;
using QuasaDex.Misc.Core.Device;

namespace Solrevel.Core
{
    public class TermsOfServiceViewModel : NMViewModel
    {
        #region Member
        private readonly INMAlertService _alertService;
        private readonly INMDeviceInfoService _deviceInfoService;
        private readonly ILoginDataService _loginDataService;
        /// <summary>
        /// Copied from DetailParameter in Init and read only by AcceptCommand.
        /// </summary>
        private bool _forcePasswordChange;
        /// <summary>
        /// Defaults to true and is overwritten by Init.
        /// </summary>
        private bool _showAcceptAndRejectOptions = true;
        #endregion

        #region Constructor
        public TermsOfServiceViewModel(INMAlertService alertHelper, 
                                       INMDeviceInfoService deviceInfoService, 
                                       ILoginDataService loginDataService)
        {
            _alertService = alertHelper;
            _deviceInfoService = deviceInfoService;
            _loginDataService = loginDataService;
        }
        #endregion

        #region Init
        /// <summary>
        /// parameters must not be null. For example, settings passes ShowAcceptAndRejectOptions
        /// false, yet the buttons still appear if the user has not accepted the terms.
        /// </summary>
        public void Init(DetailParameter parameters)
        {
            _forcePasswordChange = parameters.ForcePasswordChange;

            // Do not force showing the buttons again if the user comes back
            // because he already accepted the terms in the past
            if (!_loginDataService.HasLoggedInUserAcceptedTermsOfUse)
            {
                // Writes the field rather than the property, so no change notification is raised
                // here.
                _showAcceptAndRejectOptions = true;
                return;
            }

            _showAcceptAndRejectOptions = parameters.ShowAcceptAndRejectOptions;
        }
        #endregion

        #region Commands
        public IMvxCommand RejectCommand
        {
            get 
            {
                return new MvxCommand(() =>
                {
                    _alertService.ShowConfirmationAlert(NMResources.GetString("term_of_use_view_alert_message_title"), 
                                                        NMResources.GetString("term_of_use_view_alert_message"), 
                                                        NMResources.GetString("term_of_use_view_alert_message_cancel_button_text"), 
                                                        NMResources.GetString("term_of_use_view_alert_message_dismiss_button_text"), 
                                                       null,
                                                       () => 
                                                       {
                                                            // DoLogout is called without awaiting its result
                                                            // before the navigation that follows.
                                                            _loginDataService.DoLogout();
                                                            // iOS closes this view model, while other platforms
                                                            // navigate to a new LoginViewModel instead.
                                                            if (_deviceInfoService.Platform == NMPlatform.iOS)
                                                            {
                                                                Close(this);
                                                            }
                                                            else
                                                            {
                                                                ShowViewModel<LoginViewModel>();
                                                            }
                                                       },
                                                       null,
                                                       null);
                });
            }
        }

        public IMvxCommand AcceptCommand
        {
            get 
            {
                return new MvxCommand(() =>
                {
                    // Stores the acceptance first, then routes the same way LoginViewModel.Login
                    // does after a successful login with the terms already accepted.
                    _loginDataService.AcceptTermsOfUseForLoggedInUser(true);
                    if (_forcePasswordChange)
                    {
                        ShowViewModel<ChangePasswordViewModel>(new { initialPasswordChange = true });
                    }
                    else
                    {
                        if (_loginDataService.HasLoggedInUserSetAnUnlockCode)
                        {
                            ShowViewModel<TimeTrackingViewModel>();
                        }
                        else
                        {
                            ShowViewModel<AppUnlockViewModel>(new { unlockMode = AppUnlockViewModel.AppUnlockMode.CreatePinMode }, null, MvxRequestedBy.UserAction);
                        }
                    }
                });
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Read from the login data service on each get.
        /// </summary>
        public System.Uri TermsOfUse
        {
            get 
            {
                return _loginDataService.TermsOfUseUri;
            }
        }

        /// <summary>
        /// The setter raises a change notification, but Init bypasses it by writing the field
        /// directly.
        /// </summary>
        public bool ShowAcceptAndRejectOptions
        {
            get { return _showAcceptAndRejectOptions; }
            set 
            {
                _showAcceptAndRejectOptions = value;
                RaisePropertyChanged(() => ShowAcceptAndRejectOptions);
            }
        }
        #endregion
    }
}
