/*
 * Models a JSON-RPC logout reply: Result starts as an OK LogoutResult, and Error stays null unless
 * the reply contains an error object.
 */
using Newtonsoft.Json;

namespace Solrevel.Core
{
	public class LogoutResponse
	{
		private const string _kLogoutResponseJsonRpcValue = "2.0";

		[JsonProperty (PropertyName = "jsonrpc")]
		public string JsonRpc { get; set; }
		[JsonProperty (PropertyName = "id")]
		public string Id { get; set; }
		[JsonProperty (PropertyName = "result")]
		public LogoutResult Result { get; set; }
		[JsonProperty (PropertyName = "error")]
		public JSONRPCError Error { get; set; }

		public LogoutResponse () : base (){
			JsonRpc = _kLogoutResponseJsonRpcValue;
			Id = "";
			Result = new LogoutResult ();
		}
	}
}
