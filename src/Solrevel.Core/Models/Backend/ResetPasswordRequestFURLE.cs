/*
 * Builds a reset-password body holding the single form-urlencoded field email, taken unchanged
 * from the constructor argument.
 */
using System.Net.Http;
using System.Collections.Generic;

namespace Solrevel.Core
{
	public class ResetPasswordRequestFURLE : IHTTPByteContent
	{		
		private string _email = "";
		
		public ResetPasswordRequestFURLE (string email) : base ()
		{
			this._email = email;
		}
		
		public FormUrlEncodedContent CreateFormUrlEncodedContent ()
		{	
			var formUrlEncodedPairs = new Dictionary<string, string>{
				{
					"email",
					_email
				}
			};
			
			return new FormUrlEncodedContent (formUrlEncodedPairs);
		}
	}
}
