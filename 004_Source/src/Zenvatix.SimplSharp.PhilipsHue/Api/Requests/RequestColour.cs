namespace Zenvatix.SimplSharp.PhilipsHue.Api.Requests
{
	using Newtonsoft.Json;

	/// <summary>
	/// Gets or sets The Colour request.
	/// </summary>
	public class RequestColour
	{
		/// <summary>
		/// Gets or sets The XY.
		/// </summary>
		[JsonProperty("xy")]
		public RequestXY XY { get; set; }
	}
}
