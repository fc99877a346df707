/*
 * Params object of a logout call, sending the session id as sessionId.
 */
using Newtonsoft.Json;

namespace Solrevel.Core
{
	public class LogoutParams
	{
		[JsonProperty (PropertyName = "sessionId")]
		public string SessionId { get; set; }

		public LogoutParams () : base () {
			SessionId = "";
		}
	}
}
