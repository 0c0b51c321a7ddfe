namespace Zenvatix.SimplSharp.PhilipsHue.Api.Requests
{
	using Newtonsoft.Json;

	/// <summary>
	/// The PUT object for the /resource/light path.
	/// </summary>
	public class LightRequest
	{
		/// <summary>
		/// Gets or sets The On request.
		/// </summary>
		[JsonProperty("on")]
		public RequestOn On { get; set; }

		/// <summary>
		/// Gets or sets The Dimming request.
		/// </summary>
		[JsonProperty("dimming")]
		public RequestDimming Dimming { get; set; }

		/// <summary>
		/// Gets or sets The Dynamics request.
		/// </summary>
		[JsonProperty("dynamics")]
		public RequestDynamics Dynamics { get; set; }

		/// <summary>
		/// Gets or sets The Colour request.
		/// </summary>
		[JsonProperty("color")]
		public RequestColour Colour { get; set; }

		/// <summary>
		/// Gets or sets The ColourTemperature request.
		/// </summary>
		[JsonProperty("color_temperature")] 
		public RequestColourTemperature ColourTemperature { get; set; }
	}
}
