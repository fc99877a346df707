/*
 * Reads and edits a Uri's query string and path. Adding a parameter first checks its inputs for
 * null, then edits the absolute URI text through a private string overload and parses the outcome
 * into a new Uri. Reading splits the query into a dictionary and the path into segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuasaDex.Misc.Core.ExtensionMethods
{
    /// <summary>
    /// Extension methods for System.Uri
    /// </summary>
    public static class UriExtensionMethods
    {
        /// <summary>
        /// Appends url query and returns new Uri based on url
        /// </summary>
        /// <param name="url">Url.</param>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        public static System.Uri AddOrReplaceQueryParameter(this System.Uri url, string key, string value)
        {
            // A null url gives null rather than an exception; a null key or value returns the same
            // instance unchanged.
            if (url != null)
            {
                if (key != null && value != null)
                {
                    var newUrl = AddOrReplaceQueryParameter(url.AbsoluteUri, key, value);

                    return new Uri(newUrl);
                }
                else
                {
                    return url;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the query parameters as a key value collection.
        /// </summary>
        /// <returns>The query parameters.</returns>
        /// <param name="url">Url.</param>
        public static Dictionary<string, string> GetParameters(this System.Uri url)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            // Query keeps its leading '?', so "?a=1&b=2" splits into "" and "a=1&b=2". An empty
            // query yields one part and an extra '?' yields three; both end in null, not an empty
            // dictionary.
            string[] urlParts = url.Query.Split(new[] { '?' });

            if (urlParts.Length == 2)
            {
                string query = urlParts[1];
                string[] keyValuePairs = query.Split(new[] { '&' });

                foreach (string keyValuePair in keyValuePairs)
                {
                    string[] keyValue = keyValuePair.Split(new[] { '=' });

                    // Pairs without exactly one '=', such as "flag" or "a=b=c", are skipped; a
                    // repeated key keeps its last value.
                    if (keyValue.Length == 2)
                    {
                        string key = Uri.UnescapeDataString(keyValue[0]);
                        string value = Uri.UnescapeDataString(keyValue[1]);

                        parameters[key] = value;
                    }
                }
            }
            else
            {
                parameters = null;
            }

            return parameters;
        }

        /// <summary>
        /// Gets the full path.
        /// </summary>
        /// <returns>The path.</returns>
        /// <param name="url">Url.</param>
        public static IList<string> GetPaths(this System.Uri url)
        {
            // AbsolutePath "/a/b/" splits into "", "a", "b", "" and ends up as ["a", "b"]; "/"
            // gives an empty list.
            var fullPath = url.AbsolutePath;

            // These are paths seperated by '/'
            var pathSegments = fullPath.Split(new[] { '/' });

            // Filter out empty strings
            var path = pathSegments.Where((arg) => arg != string.Empty).ToList();

            return path;
        }

        static string AddOrReplaceQueryParameter(string url, string key, string value)
        {
            if (url.Contains("?" + key + "=") || url.Contains("&" + key + "="))
            {
                return System.Text.RegularExpressions.Regex.Replace(url, "([?&]" + key + ")=[^?&]*", "$1=" + value);
            }
            else
            {
                return url + (url.Contains("?") ? "&" : "?") + key + "=" + value;
            }
        }
    }
}
