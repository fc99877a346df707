/*
 * Holds the numeric code and message of a JSON-RPC error object.
 */
using Newtonsoft.Json;

namespace Solrevel.Core
{
	public class JSONRPCError
	{
		public int Code { get; set; }
		public string Message { get; set; }
	}
}
