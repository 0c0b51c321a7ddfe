using Newtonsoft.Json;

namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
	/// <summary>
	/// The Contact Report.
	/// </summary>
	public class ContactReport
	{
		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		[JsonProperty("state")]
		public string State { get; set; }
	}
}
