namespace Zenvatix.SimplSharp.PhilipsHue.Api.Requests
{
	using Newtonsoft.Json;

	/// <summary>
	/// The Recall request object for Scene and Smart Scene.
	/// </summary>
	/// <typeparam name="T">The type of Recall action.</typeparam>
	public class RequestRecall<T>
	{
		/// <summary>
		/// Gets or sets The Action.
		/// </summary>
		[JsonProperty("action")]
		public T Action { get; set; }
	}
}
