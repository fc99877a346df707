/*
 * Keeps the login session and the settings tied to the logged-in user, wrapping the backend's
 * account calls and exposing login state, the session ID and the username app-wide.
 */
using System;
using System.Threading.Tasks;

namespace Solrevel.Core
{
    /// <summary>
    /// A service taking care of User Login state 
    /// and making data availability app-wide.
    /// </summary>
    public interface ILoginDataService
    {
        Task<LoginResultJSON> DoLogin(string username, string password);
        Task DoLogout();

        /// <summary>
        /// Unlike the backend call, this returns the policy as a string rather than a JSON result
        /// object.
        /// </summary>
        Task<string> GetPasswordPolicy();
        Task<ChangePwResultJSON> ChangePassword(string password);

        bool IsUserLoggedIn
        {
            get;
        }

        string SessionID
        {
            get;
        }

        string LoggedInUsername
        {
            get;
        }

        /// <summary>
        /// Settable, and chooses between the two UnlockMethod values, Login and PIN.
        /// </summary>
        UnlockMethod UnlockMethod
        {
            get;
            set;
        }

        string UnlockCode
        {
            get;
            set;
        }

        bool HasLoggedInUserSetAnUnlockCode
        {
            get;
        }

        Uri TermsOfUseUri
        {
            get;
        }

        void AcceptTermsOfUseForLoggedInUser(bool accept);

        bool HasLoggedInUserAcceptedTermsOfUse
        {
            get;
        }

        Task<ResetPasswordResultJSON> ResetPasswordViaEmail(string email);

        void ResetData();
    }
}
