/*
 * Holds the logout status, which stays OK when the reply omits the status field.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Solrevel.Core
{
	public class LogoutResult
	{
		[JsonProperty (PropertyName = "status")]
		public LogoutResultStatus Status { get; set; }

		public LogoutResult () : base () {
			Status = LogoutResultStatus.OK;
		}
	}
}
