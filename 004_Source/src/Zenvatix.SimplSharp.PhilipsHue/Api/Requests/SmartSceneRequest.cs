namespace Zenvatix.SimplSharp.PhilipsHue.Api.Requests
{
	using Newtonsoft.Json;

	/// <summary>
	/// The PUT object for the “/smart_scene/{id}” path.
	/// </summary>
	public class SmartSceneRequest
	{
		/// <summary>
		/// Gets or sets the Recall request.
		/// </summary>
		[JsonProperty("recall")]
		public RequestRecall<SmartSceneRequestAction> Recall { get; set; }
	}
}
