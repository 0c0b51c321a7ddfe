namespace Zenvatix.SimplSharp.PhilipsHue.Api.Requests
{
	using Newtonsoft.Json;

	/// <summary>
	/// The PUT object for the “/scene/{id}” path.
	/// </summary>
	public class SceneRequest
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SceneRequest"/> class.
		/// </summary>
		public SceneRequest()
		{
			// Created up front so callers can set Recall.Action directly; a null Recall would
			// throw on that assignment.
			this.Recall = new RequestRecall<SceneRequestAction>();
		}

		/// <summary>
		/// Gets or sets the Recall.
		/// </summary>
		[JsonProperty("recall")]
		public RequestRecall<SceneRequestAction> Recall { get; set; }
	}
}
