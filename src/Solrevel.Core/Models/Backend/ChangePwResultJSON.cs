/*
 * JSON result of a password change. Status starts as Unknown, so a response without a status field
 * keeps that value.
 */
using Newtonsoft.Json;

namespace Solrevel.Core
{
    public class ChangePwResultJSON
    {
        public ChangePwResultJSON()
        {
            Status = ChangePwResultStatus.Unknown;
        }


        [JsonProperty("status")]
        public ChangePwResultStatus Status { get; set; }


        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
