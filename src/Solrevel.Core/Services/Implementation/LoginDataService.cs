/*
 * Wraps the backend calls for login, password policy, password change and password reset, and
 * keeps the session state in user preferences. Each backend call is guarded by the same three
 * catches. An incompatible app version locks the app through the compatibility service, and
 * backend or other exceptions are shown as alerts, so callers get a default or failure result
 * instead of an exception. A login with status OK or ChangePW writes the session id, username and
 * terms-of-use URI. IsUserLoggedIn, SessionID and the other properties read those same keys, and
 * ResetData blanks them.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using MvvmCross.Platform;
using QuasaDex.Data.Core.UserPreferences;

namespace Solrevel.Core
{
    public class LoginDataService : ILoginDataService
    {
        /// <summary>
        /// Public, unlike the keys below. IsUserLoggedIn treats a null or empty value stored under
        /// this key as logged out.
        /// </summary>
        public const string SessionIdKey = "SESSION_ID_KEY";
        public const string UserNameKey = "USER_NAME_KEY";
        /// <summary>
        /// The unlock code and the unlock method are stored under separate keys.
        /// HasLoggedInUserSetAnUnlockCode needs both the PIN method and a non-empty code.
        /// </summary>
        private const string UnlockCodeKey = "UNLOCK_CODE_KEY";
        private const string UnlockMethodKey = "UNLOCK_METHOD_KEY";
        private const string TermsOfUseUriKey = "TERMS_OF_USE_URI_KEY";
        private const string TermsOfUseAcceptedKey = "TERMS_OF_USE_ACCEPTED_KEY";

        private readonly IBackendService _backendService;
        private readonly IAppVersionCompatibilityService _appVersionCompatibilityService;
        private readonly INMUserPreferencesService _userPreferencesService;
        private readonly IExceptionReportingService _alertService;

        public LoginDataService(
            IBackendService backendService,
            IAppVersionCompatibilityService appVersionCompatibilityService,
            INMUserPreferencesService userPreferencesService,
            IExceptionReportingService alertService)
        {
            _backendService = backendService;
            _appVersionCompatibilityService = appVersionCompatibilityService;
            _userPreferencesService = userPreferencesService;
            _alertService = alertService;
        }

        /// <summary>
        /// Returns the backend result unchanged for any status, but only OK and ChangePW store
        /// session data. The version-lock path returns a default-constructed result, whose Status
        /// is whatever the type defaults to, not Failure.
        /// </summary>
        public async Task<LoginResultJSON> DoLogin(string username, string password)
        {
            try
            {
                LoginResultJSON loginResult = await _backendService.Login(username, password);

                // ChangePW also stores the session, so IsUserLoggedIn is already true while the
                // user still has to change the password.
                if (loginResult.Status == LoginResultStatus.OK || loginResult.Status == LoginResultStatus.ChangePW)
                {
                    SessionID = loginResult.SessionId;
                    LoggedInUsername = username;
                    // new Uri throws for a null or relative TermsOfUse string. That lands in the
                    // general catch, so the call reports Failure even though SessionID and
                    // LoggedInUsername were already written.
                    TermsOfUseUri = new Uri(loginResult.TermsOfUse);
                }

                return loginResult;
            }
            catch (IncompatibleAppVersionException exception)
            {
                // No alert is shown on this path. The compatibility service receives both versions
                // and handles the lock and the view.
                _appVersionCompatibilityService.LockIncompatibleAppVersionAndShowIncompatibleAppVersionViewModel(exception.CurrentVersion, exception.AppVersion);
                return new LoginResultJSON();

            }
            catch (BackendException exception)
            {
                _alertService.ShowBackendExceptionAlert(exception);
                return new LoginResultJSON{Status = LoginResultStatus.Failure};
            }
            catch (Exception exception)
            {
                _alertService.ShowExceptionAlert(exception);
                return new LoginResultJSON { Status = LoginResultStatus.Failure };
            }
        }

        public async Task DoLogout()
        {
            // The cleanup service is resolved from the Mvx container at call time rather than
            // injected through the constructor.
            await Mvx.Resolve<ICleanupService>().ResetAllData();
        }

        /// <summary>
        /// Returns the policy message, or null from any of the three catch paths, so callers must
        /// handle null.
        /// </summary>
        public async Task<string> GetPasswordPolicy()
        {
            try
            {
                PasswordPolicyResultJSON result = await _backendService.GetPasswordPolicy();
                return result.Message;
            }
            catch (IncompatibleAppVersionException exception)
            {
                _appVersionCompatibilityService.LockIncompatibleAppVersionAndShowIncompatibleAppVersionViewModel(exception.CurrentVersion, exception.AppVersion);
                return null;

            }
            catch (BackendException exception)
            {
                _alertService.ShowBackendExceptionAlert(exception);
                return null;
            }
            catch (Exception exception)
            {
                _alertService.ShowExceptionAlert(exception);
                return null;
            }
        }

        /// <summary>
        /// The version-lock path returns a default ChangePwResultJSON, while backend and other
        /// failures return Status Failed.
        /// </summary>
        public async Task<ChangePwResultJSON> ChangePassword(string password)
        {
            try
            {
                return await _backendService.ChangePassword(password);
            }
            catch (IncompatibleAppVersionException exception)
            {
                _appVersionCompatibilityService.LockIncompatibleAppVersionAndShowIncompatibleAppVersionViewModel(exception.CurrentVersion, exception.AppVersion);
                return new ChangePwResultJSON();

            }
            catch (BackendException exception)
            {
                _alertService.ShowBackendExceptionAlert(exception);
                return new ChangePwResultJSON { Status = ChangePwResultStatus.Failed };
            }
            catch (Exception exception)
            {
                _alertService.ShowExceptionAlert(exception);
                return new ChangePwResultJSON { Status = ChangePwResultStatus.Failed };
            }
        }

        public bool IsUserLoggedIn
        {
            // Reads the stored session id directly. After ResetData it is the empty string, so
            // this reports false.
            get { return !string.IsNullOrEmpty(_userPreferencesService.GetString(SessionIdKey)); }
        }

        public string SessionID
        {
            get { return _userPreferencesService.GetString(SessionIdKey);  }
            // Private setter: only DoLogin writes through it, while ResetUserPreferences writes
            // the key directly.
            private set { _userPreferencesService.PutString(SessionIdKey, value); }
        }

        public string LoggedInUsername
        {
            get { return _userPreferencesService.GetString(UserNameKey);  }
            private set { _userPreferencesService.PutString(UserNameKey, value); }
        }

        public UnlockMethod UnlockMethod
        {
            // Falls back to UnlockMethod.Login when nothing is stored. ResetUserPreferences stores
            // 0, which maps to whichever member has value 0.
            get { return (UnlockMethod) _userPreferencesService.GetInt(UnlockMethodKey, (int) UnlockMethod.Login); }
            set { _userPreferencesService.PutInt(UnlockMethodKey, (int) value); }
        }

        public string UnlockCode
        {
            get { return _userPreferencesService.GetString(UnlockCodeKey); }
            set { _userPreferencesService.PutString(UnlockCodeKey, value); }
        }

        public bool HasLoggedInUserSetAnUnlockCode
        {
            // Example: with method PIN and a stored code the result is true. PIN with an empty
            // code, or any other method with a code, gives false.
            get { return UnlockMethod == UnlockMethod.PIN && !string.IsNullOrEmpty(_userPreferencesService.GetString(UnlockCodeKey)); }
        }

        public Uri TermsOfUseUri
        {
            // Parses a new Uri on each read. It throws if the stored string is empty, which is
            // what ResetData writes.
            get { return new Uri(_userPreferencesService.GetString(TermsOfUseUriKey)); }
             // Stored as AbsoluteUri text so the getter can parse it back.
             private set { _userPreferencesService.PutString(TermsOfUseUriKey, value.AbsoluteUri); }
        }

        public void AcceptTermsOfUseForLoggedInUser(bool accept)
        {
            // Stored under one key that is not tied to a username. It stays set until ResetData
            // writes false.
            _userPreferencesService.PutBool(TermsOfUseAcceptedKey, accept);
        }

        public bool HasLoggedInUserAcceptedTermsOfUse
        {
            get { return _userPreferencesService.GetBool(TermsOfUseAcceptedKey, false); }
        }

        /// <summary>
        /// All three catches fall through to a default ResetPasswordResultJSON, so the result does
        /// not tell the failure kinds apart.
        /// </summary>
        public async Task<ResetPasswordResultJSON> ResetPasswordViaEmail(string email)
        {
            try
            {
                return await _backendService.ResetPassword(email);
            }
            catch (IncompatibleAppVersionException exception)
            {
                _appVersionCompatibilityService.LockIncompatibleAppVersionAndShowIncompatibleAppVersionViewModel(exception.CurrentVersion, exception.AppVersion);
            }
            catch (BackendException exception)
            {
                _alertService.ShowBackendExceptionAlert(exception);
            }
            catch (Exception exception)
            {
                _alertService.ShowExceptionAlert(exception);
            }

            return new ResetPasswordResultJSON();
        }

        public void ResetData()
        {
            ResetUserPreferences();
        }

        /// <summary>
        /// Overwrites each key this class uses with an empty or zero value instead of removing it.
        /// Afterwards IsUserLoggedIn and HasLoggedInUserAcceptedTermsOfUse both read false.
        /// </summary>
        private void ResetUserPreferences()
        {
            _userPreferencesService.PutString(SessionIdKey, "");
            _userPreferencesService.PutString(UserNameKey, "");
            _userPreferencesService.PutString(UnlockCodeKey, "");
            _userPreferencesService.PutInt(UnlockMethodKey, 0);
            _userPreferencesService.PutString(TermsOfUseUriKey, "");
            _userPreferencesService.PutBool(TermsOfUseAcceptedKey, false);
        }
    }
}
