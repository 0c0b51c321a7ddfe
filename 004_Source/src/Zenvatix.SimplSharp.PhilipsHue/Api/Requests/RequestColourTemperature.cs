namespace Zenvatix.SimplSharp.PhilipsHue.Api.Requests
{
	using Newtonsoft.Json;

	/// <summary>
	/// Gets or sets The Colour Temperature request.
	/// </summary>
	public class RequestColourTemperature
	{
		/// <summary>
		/// Gets or sets The Mirek.
		/// </summary>
		[JsonProperty("mirek")]
		public int Mirek { get; set; }
	}
}
