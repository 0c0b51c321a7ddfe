namespace Zenvatix.SimplSharp.PhilipsHue.Api.Requests
{
	using Newtonsoft.Json;

	/// <summary>
	/// The PUT object for the “/scene/{id}” path, recalled with a transition duration.
	/// </summary>
	public class SceneTransitionedRequest
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SceneTransitionedRequest"/> class.
		/// </summary>
		public SceneTransitionedRequest()
		{
			// Created up front so Action and Duration can be set directly. Until set, Action is
			// null and Duration is 0, and Newtonsoft's default settings still write both into the
			// serialised recall.
			this.Recall = new RequestTransitionedRecall();
		}

		/// <summary>
		/// Gets or sets the Recall.
		/// </summary>
		[JsonProperty("recall")]
		public RequestTransitionedRecall Recall { get; set; }

		/// <summary>
		/// Represents the Recall for the SceneTransitioned request.
		/// </summary>
		public class RequestTransitionedRecall
		{
			/// <summary>
			/// Gets or sets The Action.
			/// </summary>
			[JsonProperty("action")]
			public SceneRequestAction Action { get; set; }

			/// <summary>
			/// Gets or sets The Duration.
			/// </summary>
			[JsonProperty("duration")]
			public int Duration { get; set; }
		}
	}
}
