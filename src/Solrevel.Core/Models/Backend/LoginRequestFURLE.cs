/*
 * Builds a password-grant login body from the form-urlencoded fields grant_type, username and
 * password, with grant_type fixed to password.
 */
using System.Net.Http;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Solrevel.Core
{
	public class LoginRequestFURLE : IHTTPByteContent
	{
		#region Fields
        private string _grant_type = "password";
        private string _username = "";
        private string _password = "";
		#endregion

		public LoginRequestFURLE (string username, string password)
		{	
			this._username = username;
			this._password = password;
		}
		
		public FormUrlEncodedContent CreateFormUrlEncodedContent ()
		{	
			var httpParameters = new Dictionary<string, string>{
                { "grant_type", _grant_type },
                { "username", _username },
                { "password", _password }
            };
			
			// FormUrlEncodedContent percent-encodes every key and value, so credentials containing
			// & or = stay intact.
			return new FormUrlEncodedContent (httpParameters);
		}
	}
}
