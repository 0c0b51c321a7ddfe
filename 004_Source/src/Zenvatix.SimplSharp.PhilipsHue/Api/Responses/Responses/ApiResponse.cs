/*
 * Generic envelope that pairs an errors list with a data list of T, both filled by
 * Newtonsoft.Json.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Zenvatix.SimplSharp.PhilipsHue.Api.Responses;

namespace Zenvatix.SimplSharp.PhilipsHue.Api.Responses.Responses
{
	public class ApiResponse<T>
	{
		[JsonProperty("errors")]
		public IList<ResponseError> Errors { get; set; }

		[JsonProperty("data")]
		public IList<T> Data { get; set; }
	}
}
