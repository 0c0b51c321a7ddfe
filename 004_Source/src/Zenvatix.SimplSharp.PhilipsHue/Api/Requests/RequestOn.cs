namespace Zenvatix.SimplSharp.PhilipsHue.Api.Requests
{
	using Newtonsoft.Json;

	/// <summary>
	/// Represents the On request.
	/// </summary>
	public class RequestOn
	{
		/// <summary>
		/// Gets or sets a value indicating whether the On property.
		/// </summary>
		[JsonProperty("on")]
		public bool On { get; set; }
	}
}
