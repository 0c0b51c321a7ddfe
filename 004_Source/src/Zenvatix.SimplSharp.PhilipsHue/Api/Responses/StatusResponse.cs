/*
 * Carries a resource id and its status, read from the JSON id and status keys.
 */
using Newtonsoft.Json;

namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
    public class StatusResponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("status")]
        public ResponseStatus Status { get; set; }
    }
}
