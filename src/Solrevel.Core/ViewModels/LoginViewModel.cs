/*
 * Drives the username and password login screen, which is also opened from the unlock-method list
 * to confirm a switch to login-based unlocking. LoginCommand first rejects a username that differs
 * from the one already stored as logged in. It then checks connectivity, calls the login service
 * and, on success, routes onward: terms of service if they are not accepted, otherwise a forced
 * password change, otherwise time tracking or PIN creation. IsConnecting is true while the request
 * runs. ResetCommand asks for an e-mail address in a text input alert and passes it to the
 * service's e-mail reset. Both input fields are cleared whenever the view is about to appear.
 */
using QuasaDex.MvvmCross.Core;
using QuasaDex.Network.Core.Reachability;
using MvvmCross.Core.ViewModels;
using QuasaDex.Resources.Core;
using QuasaDex.Misc.Core.Alerts;
using System.Threading.Tasks;
using System;
using QuasaDex.Misc.Core.Device;

namespace Solrevel.Core
{
    public class LoginViewModel : NMViewModel
    {
        #region Member
        private readonly INMReachabilityService _reachabilityService;
        private readonly INMAlertService _alertService;
        private readonly INMDeviceInfoService _deviceInfoService;
        private readonly ILoginDataService _loginDataService;
        private readonly ITextInputAlertService _textInputAlertService;
        private bool _isConfirmingLoginToSwitchUnlockMethod;
        private bool _isConnecting;
        /// <summary>
        /// Initialized to empty strings, matching what OnViewModelWillAppear resets them to.
        /// </summary>
        private string _userName = "";
        private string _password = "";
        #endregion

        #region Constructor
        public LoginViewModel(INMReachabilityService reachabilityService, 
                              INMAlertService alertService,
                              INMDeviceInfoService deviceInfoService, 
                              ILoginDataService loginDataService,
                              ITextInputAlertService textInputAlertService)
        {
            _reachabilityService = reachabilityService;
            _alertService = alertService;
            _deviceInfoService = deviceInfoService;
            _loginDataService = loginDataService;
            _textInputAlertService = textInputAlertService;
        }
        #endregion

        /// <summary>
        /// Receives the flag from the navigation parameters by name. When the screen is opened
        /// without it, as after logout from settings, the flag stays false.
        /// </summary>
        public void Init(bool isConfirmingLoginToSwitchUnlockMethod = false)
        {
            IsConfirmingLoginToSwitchUnlockMethod = isConfirmingLoginToSwitchUnlockMethod;
        }

        /// <summary>
        /// Clears both fields each time the screen is about to appear, so credentials from an
        /// earlier attempt are not shown again when the user navigates back.
        /// </summary>
        public override void OnViewModelWillAppear()
        {
            base.OnViewModelWillAppear();

            UserName = "";
            Password = "";
        }

        #region Commands
        /// <summary>
        /// Checks the username rule synchronously, then starts GetLoginResponse without awaiting
        /// it, so the command returns before the request finishes.
        /// </summary>
        public IMvxCommand LoginCommand
        {
            get
            {
                return new MvxCommand(() => 
                {
                    if (IsUserLoggingInAnewOrWithUsernameThatIsAlreadyLoggedIn())
                    {
                        GetLoginResponse();
                    }
                    else
                    {
                        // Shown when another user is stored as logged in, for example stored
                        // "user1" and typed "user2". In that case no login request is sent.
                        _alertService.ShowInfoAlert(NMResources.GetString("login_view_login_failure_massage_header"),
                                                    NMResources.GetString("login_view_login_failure_massage_must_use_same_username"),
                                                    "OK",
                                                    null,
                                                    null);
                    }
                });
            }
        }

        public IMvxCommand ResetCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // Opens a text input alert limited to 50 characters with an e-mail keyboard.
                    // The send callback passes the typed text on, and cancel has no callback.
                    _textInputAlertService.ShowTextInputAlertOnMainThread(NMResources.GetString("login_view_reset_button_text"),
                                                                          NMResources.GetString("login_view_reset_email_message"),
                                                                          NMResources.GetString("login_view_reset_email_hint"),
                                                                          "",
                                                                          NMResources.GetString("login_view_reset_send"),
                                                                          NMResources.GetString("login_view_reset_cancel"),
                                                                          (string obj) => { if (obj is string email) {ResetPassword(email); } },
                                                                          null,
                                                                          50,
                                                                          TextInputType.EmailAddress);
                    
                });
            }
        }
        #endregion

        #region Properites
        public bool IsConfirmingLoginToSwitchUnlockMethod
        {
            get { return _isConfirmingLoginToSwitchUnlockMethod; }
            set
            {
                _isConfirmingLoginToSwitchUnlockMethod = value;
                RaisePropertyChanged(() => IsConfirmingLoginToSwitchUnlockMethod);
            }
        }

        public bool IsConnecting
        {
            get { return _isConnecting; }
            set 
            {
                _isConnecting = value;
                RaisePropertyChanged(() => IsConnecting);
            }
        }
        public string UserName 
        {
            get { return _userName; }
            set 
            {
                _userName = value;
                RaisePropertyChanged(() => UserName);
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        /// <summary>
        /// Hint and button texts are read from resources on each get and never raise change
        /// notifications.
        /// </summary>
        public string UsernameHintText
        {
            get
            {
                return NMResources.GetString("login_view_username_hint_text");
            }
        }

        public string PasswordHintText
        {
            get
            {
                return NMResources.GetString("login_view_password_hint_text");
            }
        }

        public string LoginButtonText
        {
            get
            {
                return NMResources.GetString("login_view_login_button_text");
            }
        }

        public string ResetButtonText
        {
            get
            {
                return NMResources.GetString("login_view_reset_button_text");
            }
        }
        #endregion

        #region Login Logic
        /// <summary>
        /// The comparison ignores case, so a stored "User1" matches a typed "user1". Surrounding
        /// spaces are not trimmed and cause a mismatch.
        /// </summary>
        private bool IsUserLoggingInAnewOrWithUsernameThatIsAlreadyLoggedIn()
        {
            // Return true when no user is logged in currently or when the same user is loggin back in.
            return string.IsNullOrEmpty(_loginDataService.LoggedInUsername) ||
                   _loginDataService.LoggedInUsername.Equals(UserName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Checks connectivity before any request. When offline it clears IsConnecting and shows
        /// the offline alert instead of calling Login.
        /// </summary>
        private async void GetLoginResponse() 
        {
            if (await _reachabilityService.IsInternetConnectionAvailableAsync())
            {
                await Login();
            }
            else
            {
                IsConnecting = false;
                _alertService.ShowInfoAlert(NMResources.GetString("login_view_login_failure_offline_massage_title"),
                                            NMResources.GetString("login_view_login_failure_offline_massage"),
                                            "OK",
                                            null,
                                            null);
            }
        }

        /// <summary>
        /// Sets IsConnecting before awaiting the request and resets it in finally. This returns it
        /// to false even if DoLogin throws, and the exception still propagates to GetLoginResponse.
        /// </summary>
        private async Task Login()
        {
            IsConnecting = true;
            try
            {
                var loginResult = await _loginDataService.DoLogin(UserName, Password);
                // OK and ChangePW both count as a successful login, and ChangePW additionally
                // forces a new password. Any other status goes to ShowLoginFailureAlert.
                if (loginResult.Status == LoginResultStatus.OK || loginResult.Status == LoginResultStatus.ChangePW)
                {
                    // successful user login
                    _loginDataService.UnlockMethod = UnlockMethod.Login;
                    var forcePasswordChange = (loginResult.Status == LoginResultStatus.ChangePW);

                    // Terms acceptance is checked before the password-change flag. A ChangePW user
                    // with unaccepted terms therefore sees the terms first, with the flag carried
                    // in DetailParameter so TermsOfServiceViewModel.AcceptCommand can repeat this
                    // routing.
                    if (_loginDataService.HasLoggedInUserAcceptedTermsOfUse)
                    {
                        // ToS already accepted
                        if (forcePasswordChange)
                        {
                            ShowViewModel<ChangePasswordViewModel>(new { initialPasswordChange = true });
                        }
                        else
                        {
                            // With the terms accepted and no forced password change, an existing
                            // unlock code leads to time tracking. Otherwise the user must first
                            // create a PIN.
                            if (_loginDataService.HasLoggedInUserSetAnUnlockCode)
                            {
                                ShowViewModel<TimeTrackingViewModel>();
                            }
                            else
                            {
                                ShowViewModel<AppUnlockViewModel>(new { unlockMode = AppUnlockViewModel.AppUnlockMode.CreatePinMode }, null, MvxRequestedBy.UserAction);
                            }
                        }
                    }
                    else
                    {
                        // terms have either not been accepted yet or changed since last agreement
                        ShowViewModel<TermsOfServiceViewModel>(new DetailParameter()
                                                               {
                                                                    ForcePasswordChange = forcePasswordChange,
                                                                    ShowAcceptAndRejectOptions = true
                                                               });
                    }
                }
                else
                {
                    // error
                    ShowLoginFailureAlert(loginResult);
                }
            }
            finally 
            {
                IsConnecting = false;
            }
        }

        /// <summary>
        /// Shows nothing for status Unknown. For other failure statuses it shows the server's
        /// message, or a generic connection-failed text when that message is null or empty.
        /// </summary>
        private void ShowLoginFailureAlert(LoginResultJSON loginResult)
        {
            if (loginResult.Status != LoginResultStatus.Unknown)
            {
                if (!string.IsNullOrEmpty(loginResult.Message))
                {
                    _alertService.ShowInfoAlert(NMResources.GetString("login_view_login_failure_massage_header"),
                                                loginResult.Message,
                                                "OK",
                                                null,
                                                null);
                }
                else
                {
                    _alertService.ShowInfoAlert(NMResources.GetString("login_view_login_failure_massage_header"),
                                                NMResources.GetString("login_view_login_failure_massage_server_connection_failed"),
                                                "OK",
                                                null,
                                                null);
                }
            }
        }

        /// <summary>
        /// Started from the alert callback without being awaited. An alert appears only when the
        /// service result carries a non-empty message.
        /// </summary>
        private async void ResetPassword(string email) 
        {
            var result = await _loginDataService.ResetPasswordViaEmail(email);

            if (!string.IsNullOrEmpty(result.Message))
            {
                _alertService.ShowInfoAlert(NMResources.GetString("common_info"),
                                            result.Message,
                                            "OK",
                                            null,
                                            null);
            }
        }
        #endregion
    }
}
