namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
	using Newtonsoft.Json;

	/// <summary>
	/// Gets or sets The ContactResponse.
	/// </summary>
	public class ContactResponse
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
		/// Gets or sets a value indicating whether the Contact Report is enabled.
		/// </summary>
		[JsonProperty("enabled")]
		public bool Enabled { get; set; }

		/// <summary>
		/// Gets or sets the Contact Report.
		/// </summary>
		[JsonProperty("contact_report")]
		public ContactReport ContactReport { get; set; }
	}
}
