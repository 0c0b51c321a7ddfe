/*
 * Holds a smart scene read from JSON: its id, metadata and group, each internal but bound through
 * its JsonProperty attribute.
 */
using Newtonsoft.Json;

namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
    public class SmartSceneResponse
    {
        [JsonProperty("id")]
        internal string Id { get; set; }

        [JsonProperty("metadata")]
        internal ResponseMetadata Metadata { get; set; }

        [JsonProperty("group")]
        internal ResponseRid Group { get; set; }
    }
}
