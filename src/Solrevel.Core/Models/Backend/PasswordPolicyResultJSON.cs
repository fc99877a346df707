using System;
using Newtonsoft.Json;

namespace Solrevel.Core
{
	/// <summary>
	/// Used as JSON model for password policy result
	/// </summary>
	public class PasswordPolicyResultJSON
	{
        const string StatusOk = "ok";
		const string StatusUnknown = "";

		public PasswordPolicyResultJSON ()
		{
            // Starts as Unknown with an empty message until JSON fills them.
            this.Status = PasswordPolicyResultStatus.Unknown;
            this.Message = StatusUnknown;
		}
		
        /// Raw status string. 
        [JsonProperty (PropertyName = "status")]
		public string StatusString {
			get {
                // Writing back yields only ok or an empty string, so other incoming status values
                // are not preserved.
                return StringWithPasswordPolicyResultStatus (Status);
			}
			// Only ok, in any letter case, maps to Ok. Null and every other string map to Unknown.
			set {
                Status = PasswordPolicyResultStatusWithString (value);
			}
		}

        /// A message (could be an error message, if the password is not valid)
		[JsonProperty (PropertyName = "message")]
		public string Message { get; set; }
		
		/// The password policy result
        [JsonIgnore]
		public PasswordPolicyResultStatus Status { get; set; }

        #region Helper Methods		
        string StringWithPasswordPolicyResultStatus(PasswordPolicyResultStatus status) {
			switch (status){
			case PasswordPolicyResultStatus.Ok:
                return StatusOk;
			default:
                return StatusUnknown;
			}
		}
		
        PasswordPolicyResultStatus PasswordPolicyResultStatusWithString(string statusString) {
            if (String.Equals (statusString, StatusOk, StringComparison.OrdinalIgnoreCase))
				return PasswordPolicyResultStatus.Ok;

			return PasswordPolicyResultStatus.Unknown;
		}
		#endregion
	}
}
