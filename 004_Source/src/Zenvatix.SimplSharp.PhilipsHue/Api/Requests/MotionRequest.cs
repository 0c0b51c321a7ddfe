namespace Zenvatix.SimplSharp.PhilipsHue.Api.Requests
{
	using Newtonsoft.Json;

	/// <summary>
	/// The Motion Sensor request.
	/// </summary>
	public class MotionRequest
	{
		/// <summary>
		/// Gets or sets a value indicating whether the Motion Sensor is enabled.
		/// </summary>
		[JsonProperty("enabled")]
		public bool Enabled { get; set; }
	}
}
