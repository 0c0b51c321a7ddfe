namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
	using Newtonsoft.Json;

	/// <summary>
	/// Gets or sets the Create User Response error.
	/// </summary>
	public class CreateUserResponseError
	{
		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		[JsonProperty("type")]
		public int Type { get; set; }

		/// <summary>
		/// Gets or sets the address.
		/// </summary>
		[JsonProperty("address")]
		public string Address { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		[JsonProperty("description")]
		public string Description { get; set; }
	}
}
