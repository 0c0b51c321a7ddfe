namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
	using Newtonsoft.Json;

	/// <summary>
	/// The Button Metadata.
	/// </summary>
	public class ButtonMetadata
	{
		/// <summary>
		/// Gets or sets The Control Id.
		/// </summary>
		[JsonProperty("control_id")]
		public int ControlId { get; set; }
	}
}
