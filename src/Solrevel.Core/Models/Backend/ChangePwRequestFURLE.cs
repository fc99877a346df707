/*
 * Builds the form-urlencoded body for a password change from the new password, which is sent as a
 * single newPassword field.
 */
using System.Collections.Generic;
using System.Net.Http;

namespace Solrevel.Core
{
    public class ChangePwRequestFURLE : IHTTPByteContent
    {
        private string _newPassword = "";

        public ChangePwRequestFURLE(string newPassword)
        {
            _newPassword = newPassword;
        }

        public FormUrlEncodedContent CreateFormUrlEncodedContent()
        {
            var formUrlEncodedPairs = new Dictionary<string, string>
            {
                { "newPassword", _newPassword }
            };
            return new FormUrlEncodedContent(formUrlEncodedPairs);

        }
    }
}
