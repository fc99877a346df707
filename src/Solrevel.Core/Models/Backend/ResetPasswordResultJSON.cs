/*
 * Maps a reset-password reply onto a ResetPasswordResultStatus and a message. As in the login
 * result, the status and error fields write one shared Status, and error_description is another
 * name for Message. So the later field of each pair in the JSON wins.
 */
using System;
using Newtonsoft.Json;

namespace Solrevel.Core
{
	/// <summary>
	/// Used as JSON model for reset passoword
	/// </summary>
	public class ResetPasswordResultJSON
	{
		const string _kStatusOKString = "ok";
		const string _kStatusFailureString = "failed";
		const string _kStatusUnknownString = "";

		/// <summary>
		/// Missing fields leave an Unknown status and an empty message.
		/// </summary>
		public ResetPasswordResultJSON ()
		{
			this.Status = ResetPasswordResultStatus.Unknown;
			this.Message = "";
		}
		
        /// Raw status string. 
		[JsonProperty (PropertyName = "status")]
		public string StatusString {
			get {
				return this.StringWithResetPasswordResultStatus (Status);
			}
			set {
				this.Status = this.ResetPasswordResultStatusWithString (value);
			}
		}          

        /// A message (could be an error message, if login failed)
		[JsonProperty (PropertyName = "message")]
		public string Message { get; set; }

		/// <summary>
		/// Reads back the same string as StatusString, so serializing emits identical status and
		/// error values.
		/// </summary>
		[JsonProperty(PropertyName = "error")]
		public string Error {
   		     get {
				return this.StringWithResetPasswordResultStatus (Status);
			}
			set {
				this.Status = this.ResetPasswordResultStatusWithString (value);
			}
		}

		[JsonProperty(PropertyName = "error_description")]
		public string ErrorDescription
		{
		    get { return this.Message; }
		    set { this.Message = value; }
		}

		/// The login result
		[JsonIgnore]
		public ResetPasswordResultStatus Status { get; set; }

		#region Helper Methods		
		string StringWithResetPasswordResultStatus(ResetPasswordResultStatus status) {
			switch(status) {
			case ResetPasswordResultStatus.OK: 	 	return _kStatusOKString;
			case ResetPasswordResultStatus.Failure:	return _kStatusFailureString;
			default: 								return _kStatusUnknownString;
			}
		}
		
		/// <summary>
		/// Case is ignored and only ok and failed are known: "OK" gives OK, while "changepw" or ""
		/// map to Unknown here.
		/// </summary>
		ResetPasswordResultStatus ResetPasswordResultStatusWithString(string statusString) {
			if(statusString == null) 									return Status; // an explicit null leaves the status as read so far
			if(statusString.ToLower () == _kStatusOKString) 			return ResetPasswordResultStatus.OK;
			else if(statusString.ToLower () == _kStatusFailureString) 	return ResetPasswordResultStatus.Failure;

			return ResetPasswordResultStatus.Unknown;
		}
		#endregion
	}
}
