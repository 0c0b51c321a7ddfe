namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
	using Newtonsoft.Json;

	/// <summary>
	/// Gets or sets The DeviceResponse.
	/// </summary>
	public class DeviceResponse
	{
		/// <summary>
		/// Gets or sets The Id.
		/// </summary>
		[JsonProperty("id")]
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets The Metadata.
		/// </summary>
		[JsonProperty("metadata")]
		public ResponseMetadata Metadata { get; set; }

		/// <summary>
		/// Gets or sets The Services.
		/// </summary>
		[JsonProperty("services")]
		public DeviceResponseService[] Services { get; set; }
	}
}
