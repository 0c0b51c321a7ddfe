/*
 * Carries a temperature reading from JSON: the resource id, the owner it belongs to and the
 * temperature value object.
 */
using Newtonsoft.Json;

namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
    public class TemperatureResponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("owner")]
        public ResponseOwner Owner { get; set; }

        [JsonProperty("temperature")]
        public ResponseTemp Temperature { get; set; }
    }
}
