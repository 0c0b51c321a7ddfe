namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
	using Newtonsoft.Json;

	/// <summary>
	/// Gets or sets the Create User Response error.
	/// </summary>
	public class CreateUserResponseErrorWrapper
	{
		/// <summary>
		/// Gets or sets the error.
		/// </summary>
		[JsonProperty("error")]
		public CreateUserResponseError Error { get; set; }
	}
}
