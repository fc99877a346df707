/*
 * Turns a user name and password into a Basic Authorization header, and rewrites a request whose
 * URI carries inline "user:password@" credentials. The rewrite matches the credentials in the
 * absolute URI, removes them together with the "@" from the address, and puts them into the
 * request's Authorization header instead.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;

namespace QuasaDex.Network.Core.BasicAuth
{
    public class NMBasicAuthService : INMBasicAuthService
    {
        static string BasicAuthenticationRegex { get; } = @"(?<=[(http)(https)]://)([^/]*):([^/]*)(?=@)";

        public AuthenticationHeaderValue GetBasicAuthHeader(string username, string password)
        {
            // The header parameter is the Base64 form of the UTF-8 bytes of "username:password";
            // for example "a" and "b" give "a:b", which encodes to "YTpi".
            return new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes($"{username}:{password}")));
        }

        public void PrepareHttpRequestMessageWithInlineBasicAuth(HttpRequestMessage httpRequestMessage)
        {
            Uri requestUri = httpRequestMessage.RequestUri;

            Match match = new Regex(BasicAuthenticationRegex).Match(requestUri.AbsoluteUri);
            if (match.Groups.Count == 3)
            {
                // Group 0 is the whole match, "user:password" without the surrounding "://" and
                // "@", because those sit in the look-behind and look-ahead.
                string usernameAndPasswordPart = match.Groups[0].Value;
                string username = match.Groups[1].Value;
                string password = match.Groups[2].Value;

                // The "@" is appended so that the removed text is exactly the credentials segment
                // and the remaining URI stays well formed.
                httpRequestMessage.RequestUri = new Uri(requestUri.AbsoluteUri.Replace(usernameAndPasswordPart + "@", ""));
                httpRequestMessage.Headers.Authorization = GetBasicAuthHeader(username, password);
            }
        }
    }
}
