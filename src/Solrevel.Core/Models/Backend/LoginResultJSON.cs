/*
 * Maps a login reply in token-response form onto a typed LoginResultStatus and string fields. The
 * status and error fields both write the same Status through LoginResultStatusWithString, and both
 * read it back through StringWithLoginResultStatus. error_description is another name for Message.
 * So during deserialization, the later field of each pair in the JSON decides the result.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

	
namespace Solrevel.Core
{
	/// <summary>
	/// Used as JSON model for login result
	/// </summary>
    /// Following https://tools.ietf.org/html/rfc6749#section-4.1.3 (Access Token Request//HTTP/1.1 200 OK//      "access_token":"2YiicECQFdj7gKfxqXQpFS",//      "token_type":"example",//      "expires_in":3600,//      "refresh_token":"tGqg5ISeT1JR1Lv3BrHRML",//      "example_parameter":"example_value")

    public class LoginResultJSON
    {
        #region Constants
        /// <summary>
        /// Lower case on purpose: incoming strings are lower-cased before they are compared with
        /// these constants.
        /// </summary>
        const string _kStatusOKString = "ok";
        const string _kStatusFailureString = "failed";
        const string _kStatusChangePwString = "changepw";
        const string _kStatusUnknownString = "";
        #endregion

        /// <summary>
        /// Fields missing from the JSON keep these defaults: Unknown status and an empty message,
        /// session id and terms-of-use. SessionIdType stays null and SessionTTL stays 0.
        /// </summary>
        public LoginResultJSON()
        {
            this.Status = LoginResultStatus.Unknown;
            this.Message = "";
            this.SessionId = "";
            this.TermsOfUse = "";
        }

        /// Raw status string. 
        [JsonProperty(PropertyName = "status")]
        public string StatusString
        {
            get
            {
                return StringWithLoginResultStatus(Status);
            }
            set
            {
                Status = LoginResultStatusWithString(value);
            }
        }

        /// A message (could be an error message, if login failed)
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        /// The login SESSION_ID
        [JsonProperty(PropertyName = "access_token")]
        public string SessionId { get; set; }

        /// The login SESSION_ID_TYPE
        [JsonProperty(PropertyName = "token_type")]
        public string SessionIdType { get; set; }

        /// The URL to the terms-of-use documents if the user has to accept them
        [JsonProperty(PropertyName = "termsOfUseURL")]
        public string TermsOfUse { get; set; }

        /// <summary>
        /// Shares Status with StatusString, so the reply {"status":"ok","error":"failed"} ends as
        /// Failure, and serializing writes the same string under both names.
        /// </summary>
        [JsonProperty(PropertyName = "error")]
        public string Error
        {
            get
            {
                return StringWithLoginResultStatus(Status);
            }
            set
            {
                Status = LoginResultStatusWithString(value);
            }
        }

   	 	/// <summary>
   	 	/// Alias of Message, so a reply that carries both message and error_description keeps
   	 	/// whichever comes later.
   	 	/// </summary>
   	 	[JsonProperty(PropertyName = "error_description")]
	    public string ErrorDescription
        {
            get { return Message; }
            set { Message = value; }
        }

        [JsonProperty(PropertyName = "expires_in")]
        public long SessionTTL { get; set; }

        /// The login result
        [JsonIgnore]
        public LoginResultStatus Status { get; set; }

        #region Helper Methods
        string StringWithLoginResultStatus(LoginResultStatus status)
        {
            switch (status)
            {
                case LoginResultStatus.OK: return _kStatusOKString;
                case LoginResultStatus.Failure: return _kStatusFailureString;
                case LoginResultStatus.ChangePW: return _kStatusChangePwString;
                default: return _kStatusUnknownString;
            }
        }

        /// <summary>
        /// Matching ignores case: "OK" gives OK and "ChangePW" gives ChangePW, while any other
        /// text, such as "" or "invalid_grant", gives Unknown.
        /// </summary>
        LoginResultStatus LoginResultStatusWithString(string statusString)
        {
            if (statusString == null) // an explicit null leaves the status as read so far
                return Status;
            if (statusString.ToLower() == _kStatusOKString)
                return LoginResultStatus.OK;
            else if (statusString.ToLower() == _kStatusChangePwString)
                return LoginResultStatus.ChangePW;
            else if (statusString.ToLower() == _kStatusFailureString)
                return LoginResultStatus.Failure;

            return LoginResultStatus.Unknown;
        }
        #endregion
    }
}
