namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
	using Newtonsoft.Json;

	/// <summary>
	/// Gets or sets The ButtonResponse.
	/// </summary>
	public class ButtonResponse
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
		/// Gets or sets The Metadata.
		/// </summary>
		[JsonProperty("metadata")]
		public ButtonMetadata Metadata { get; set; }

		/// <summary>
		/// Gets or sets The Button.
		/// </summary>
		[JsonProperty("button")]
		public ButtonLastEvent Button { get; set; }
	}
}
