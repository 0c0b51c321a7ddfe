using Newtonsoft.Json;

namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
	/// <summary>
	/// Gets or sets The Button Last Event.
	/// </summary>
	public class ButtonLastEvent
	{
		/// <summary>
		/// Gets or sets the Last Event.
		/// </summary>
		[JsonProperty("last_event")]
		public string LastEvent { get; set; }
	}
}
