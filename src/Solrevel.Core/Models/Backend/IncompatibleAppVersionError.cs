/*
 * Holds an incompatible-version error; its CurrentVersion is read from the JSON field error_uri.
 */
using Newtonsoft.Json;

namespace Solrevel.Core
{
	public class IncompatibleAppVersionError
	{
        [JsonProperty (PropertyName = "error_uri")]
		public string CurrentVersion { get; set; }
		public string Message { get; set; }
		public string Status { get; set; }
	}
}
