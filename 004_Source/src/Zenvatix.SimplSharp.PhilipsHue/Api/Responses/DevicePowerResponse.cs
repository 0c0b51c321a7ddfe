namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
	using Newtonsoft.Json;

	/// <summary>
	/// Gets or sets The DevicePowerResponse.
	/// </summary>
	public class DevicePowerResponse
	{
		/// <summary>
		/// Gets or sets The Id.
		/// </summary>
		[JsonProperty("id")]
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets The Owner.
		/// </summary>
		[JsonProperty("owner")]
		public ResponseOwner Owner { get; set; }

		/// <summary>
		/// Gets or sets The PowerState.
		/// </summary>
		[JsonProperty("power_state")]
		public ResponsePowerState PowerState { get; set; }
	}
}
