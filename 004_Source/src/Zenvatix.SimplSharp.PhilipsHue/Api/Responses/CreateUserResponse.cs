namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
	using Newtonsoft.Json;

	/// <summary>
	/// Gets or sets the Create User Response.
	/// </summary>
	public class CreateUserResponse
	{
		/// <summary>
		/// Gets or sets the Error.
		/// </summary>
		[JsonProperty("error")]
		public CreateUserResponseError Error { get; set; }

		/// <summary>
		/// Gets or sets the Success.
		/// </summary>
		[JsonProperty("success")]
		public System.Collections.Generic.Dictionary<string, string> Success { get; set; }
	}
}
