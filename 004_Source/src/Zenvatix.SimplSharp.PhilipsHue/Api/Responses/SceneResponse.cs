/*
 * Holds a scene read from JSON: its id, metadata, group and a list of actions that each name a
 * target resource.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
    public class SceneResponse
    {
        /// <summary>
        /// Json.NET still fills these internal properties because each one carries a JsonProperty
        /// attribute.
        /// </summary>
        [JsonProperty("id")]
        internal string Id { get; set; }

        [JsonProperty("metadata")]
        internal ResponseMetadata Metadata { get; set; }

        [JsonProperty("group")]
        internal ResponseRid Group { get; set; }

        [JsonProperty("actions")]
        internal IList<SceneResponseAction> Actions { get; set; }
    }

    public class SceneResponseAction
    {
        [JsonProperty("target")]
        public ResponseRid Target { get; set; }
    }
}
