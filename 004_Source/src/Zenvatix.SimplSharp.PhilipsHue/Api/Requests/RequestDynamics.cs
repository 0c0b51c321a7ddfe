namespace Zenvatix.SimplSharp.PhilipsHue.Api.Requests
{
	using Newtonsoft.Json;

	/// <summary>
	/// Gets or sets The Dynamic request.
	/// </summary>
	public class RequestDynamics
	{
		/// <summary>
		/// Gets or sets The Duration.
		/// </summary>
		[JsonProperty("duration")]
		public int Duration { get; set; }
	}
}
