/*
 * Holds a numeric code and message describing a logout error.
 */
using Newtonsoft.Json;

namespace Solrevel.Core
{
	public class LogoutError
	{
		public int Code { get; set; }
		public string Message { get; set; }
	}
}
