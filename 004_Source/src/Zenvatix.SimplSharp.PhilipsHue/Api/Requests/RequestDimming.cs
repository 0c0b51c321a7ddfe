namespace Zenvatix.SimplSharp.PhilipsHue.Api.Requests
{
	using Newtonsoft.Json;

	/// <summary>
	/// Gets or sets The Dimming Request.
	/// </summary>
	public class RequestDimming
	{
		/// <summary>
		/// Gets or sets The Brightness.
		/// </summary>
		[JsonProperty("brightness")]
		public double Brightness { get; set; } = 50.0;
	}
}
