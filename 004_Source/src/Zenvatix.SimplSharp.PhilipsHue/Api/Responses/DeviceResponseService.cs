namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
	using Newtonsoft.Json;

	/// <summary>
	/// Gets or sets The DeviceResponse service.
	/// </summary>
	public class DeviceResponseService
	{
		/// <summary>
		/// Gets or sets The Rid.
		/// </summary>
		[JsonProperty("rid")]
		public string RId { get; set; }

		/// <summary>
		/// Gets or sets The RType.
		/// </summary>
		[JsonProperty("rtype")]
		public string RType { get; set; }
	}
}
