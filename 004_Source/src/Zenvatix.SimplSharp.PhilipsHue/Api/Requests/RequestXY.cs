namespace Zenvatix.SimplSharp.PhilipsHue.Api.Requests
{
	using Newtonsoft.Json;

	/// <summary>
	/// Gets or sets The RequestXY request.
	/// </summary>
	public class RequestXY
	{
		/// <summary>
		/// Gets or sets The X coord.
		/// </summary>
		[JsonProperty("x")]
		public double X { get; set; }

		/// <summary>
		/// Gets or sets The Y coord.
		/// </summary>
		[JsonProperty("y")]
		public double Y { get; set; }
	}
}
