namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses
{
	using Newtonsoft.Json;
	using System.Collections.Generic;

	/// <summary>
	/// Gets or sets The EventstreamResponse.
	/// </summary>
	/// <typeparam name="T">The type of item contained on the Eventstream.</typeparam>
	public class EventstreamResponse<T>
	{
		/// <summary>
		/// Gets or sets the CreationTime.
		/// </summary>
		[JsonProperty("creationtime")]
		public string CreationTime { get; set; }

		/// <summary>
		/// Gets or sets the Data.
		/// </summary>
		[JsonProperty("data")]
		public IList<T> Data { get; set; }
	}
}
