using Newtonsoft.Json;

namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
	/// <summary>
	/// The Eventstream Response Item.
	/// </summary>
	public class EventstreamResponseItem
	{
		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		[JsonProperty("type")]
		public string Type { get; set; }
	}
}
