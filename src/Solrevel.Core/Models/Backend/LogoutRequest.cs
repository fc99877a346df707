/*
 * Models a JSON-RPC 2.0 logout call with an empty id, the method logout and a params object
 * holding the session id.
 */
using Newtonsoft.Json;

namespace Solrevel.Core
{
	public class LogoutRequest
	{
		#region Constants
		private const string _kLogoutRequestJsonRpcValue = "2.0";
        private const string _kLogoutRequestMethodName = "logout";
		#endregion

		[JsonProperty (PropertyName = "jsonrpc")]
		public string JsonRpc { get; set; }
		[JsonProperty (PropertyName = "id")]
		public string Id { get; set; }
		[JsonProperty (PropertyName = "method")]
		public string Method { get; set; }
		[JsonProperty (PropertyName = "params")]
		public LogoutParams Params { get; set; }

		public LogoutRequest (string sessionId) : base () {
			JsonRpc = _kLogoutRequestJsonRpcValue;
			Id = "";
			Method = _kLogoutRequestMethodName;
            Params = new LogoutParams {SessionId = sessionId};
		}

		/// <summary>
		/// Without an argument, the session id is the empty string set by LogoutParams; the other
		/// constructor passes its argument through, including null.
		/// </summary>
		public LogoutRequest () : base () {
			JsonRpc = _kLogoutRequestJsonRpcValue;
			Id = "";
			Method = _kLogoutRequestMethodName;
			Params = new LogoutParams ();
		}
	}
}
