/*
 * Plain data classes that Newtonsoft.Json fills from JSON by matching each JsonProperty name, so
 * C# names can differ from the keys, as ColourMode does from "colormode". GroupResponse,
 * LightResponse, MotionResponse and LightLevelResponse hold their values in small shared nested
 * types, such as ResponseOwner, ResponseOn, ResponseDimming and the colour types, rather than in
 * flat fields. None of the classes holds logic or shared state. A missing key leaves a value type
 * at its default (false or 0) and a reference type null, so callers must null-check nested objects
 * before reading them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
    /// <summary>
    /// Unlike GroupResponse, this keeps every value flat on one object, with brightness as an int
    /// and colour as a bare list.
    /// </summary>
    public class GroupActionResponse
    {
        [JsonProperty("on")]
        public bool On { get; set; }

        [JsonProperty("bri")]
        public int Bri { get; set; }

        [JsonProperty("hue")]
        public int Hue { get; set; }

        [JsonProperty("sat")]
        public int Sat { get; set; }

        /// <summary>
        /// Filled from a JSON array, and nothing here checks how many entries it has, so the count
        /// cannot be assumed.
        /// </summary>
        [JsonProperty("xy")]
        public IList<double> Xy { get; set;  }

        [JsonProperty("ct")]
        public int Ct { get; set; }

        [JsonProperty("alert")]
        public string Alert { get; set; }

        [JsonProperty("effect")]
        public string Effect { get; set; }

        [JsonProperty("colormode")]
        public string ColourMode { get; set; }
    }
    

    public class GroupResponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Holds the rid and rtype strings of another resource, so callers can look that resource
        /// up separately.
        /// </summary>
        [JsonProperty("owner")]
        public ResponseOwner Owner { get; set; }

        [JsonProperty("on")]
        public ResponseOn On { get; set; }

        [JsonProperty("dimming")]
        public ResponseDimming Dimming { get; set; }

        [JsonProperty("color_temperature")]
        public ResponseColourTemp ColourTemperature { get; set; }

        [JsonProperty("color")]
        public ResponseColour Colour { get; set; }
    }

    public class LightLevelResponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// The level sits one object deeper, so {"light":{"light_level":250}} gives
        /// Light.LightLevel = 250.
        /// </summary>
        [JsonProperty("light")]
        public LightLevelResponseLevel Light { get; set; }

        [JsonProperty("owner")]
        public ResponseOwner Owner { get; set; }
    }

    public class LightLevelResponseLevel
    {
        [JsonProperty("light_level")]
        public int LightLevel { get; set; }
    }

    public class LightResponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("owner")]
        public ResponseOwner Owner { get; set; }

        [JsonProperty("metadata")]
        public ResponseMetadata Metadata { get; set; }

        [JsonProperty("on")]
        public ResponseOn On { get; set; }

        [JsonProperty("dimming")]
        public ResponseDimming Dimming { get; set; }

        [JsonProperty("color_temperature")]
        public ResponseColourTemp ColourTemperature { get; set; }

        [JsonProperty("color")]
        public ResponseColour Colour { get; set; }

        /// <summary>
        /// Mapped from "product_data", even though the property is named Data.
        /// </summary>
        [JsonProperty("product_data")]
        public ProductData Data { get; set; }
    }

    public class MotionResponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("owner")]
        public ResponseOwner Owner { get; set; }

        [JsonProperty("enabled")]
        public bool Enabled { get; set; }

        /// <summary>
        /// The key "motion" appears twice in the same shape, as the outer object and as its inner
        /// bool: {"motion":{"motion":true}}.
        /// </summary>
        [JsonProperty("motion")]
        public ResponseMotion Motion { get; set; }
    }

    public class NameByRidResponse
    {
        [JsonProperty("metadata")]
        public ResponseMetadata Metadata { get; set; }
    }

    public class ProductData
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class ResponseColour
    {
        [JsonProperty("xy")]
        public ResponseColourXy Xy { get; set; }
    }

    public class ResponseColourTemp
    {
        /// <summary>
        /// An int, so a fractional JSON value is not kept exactly, and MirekValid stays false when
        /// its key is absent.
        /// </summary>
        [JsonProperty("mirek")]
        public int Mirek { get; set; }

        [JsonProperty("mirek_valid")]
        public bool MirekValid { get; set; }
    }

    /// <summary>
    /// A named x/y pair, unlike GroupActionResponse.Xy, which reads the same data as an unnamed
    /// list.
    /// </summary>
    public class ResponseColourXy
    {
        [JsonProperty("x")]
        public double X { get; set; }

        [JsonProperty("y")]
        public double Y { get; set; }
    }

    public class ResponseDimming
    {
        /// <summary>
        /// A double, where GroupActionResponse.Bri is an int.
        /// </summary>
        [JsonProperty("brightness")]
        public double Brightness { get; set; }
    }

    public class ResponseError
    {
        /// <summary>
        /// An int, so a non-numeric JSON value here makes deserialization throw.
        /// </summary>
        [JsonProperty("type")]
        public int Type { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }

    public class ResponseMetadata
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }
    
    public class ResponseMotion
    {
        [JsonProperty("motion")]
        public bool Motion { get; set; }

        [JsonProperty("motion_valid")]
        public bool MotionValid { get; set; }
    }

    public class ResponseOn
    {
        [JsonProperty("on")]
        public bool On { get; set; }
    }

    public class ResponseOwner
    {
        [JsonProperty("rid")]
        public string Rid { get; set; }

        [JsonProperty("rtype")]
        public string RType { get; set; }
    }

    public class ResponsePowerState
    {
        [JsonProperty("battery_state")]
        public string BatteryState { get; set; }

        [JsonProperty("battery_level")]
        public int BatteryLevel { get; set; }
    }

    public class ResponseRid
    {
        [JsonProperty("rid")]
        public string Rid { get; set; }
    }

    public class ResponseStatus
    {
        /// <summary>
        /// Kept as a string rather than a bool, so callers compare it as text.
        /// </summary>
        [JsonProperty("active")]
        public string Active { get; set; }
    }

    public class ResponseTemp
    {
        [JsonProperty("temperature")]
        public double Temperature { get; set; }
    }
}
