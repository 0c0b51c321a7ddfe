/*
 * Models a JSON reply whose message, error_code and data fields map onto these properties through
 * Newtonsoft.Json attributes, with the data object read into a CacheMetadata.
 */
namespace pelvaVia
{
	using Newtonsoft.Json;

	internal sealed class ApiResponse3
	{
		private string message;

		private string errorCode;

		private CacheMetadata data;

		[JsonProperty("message")]
		public string Message
		{
			get
			{
				return this.message;
			}
			set
			{
				this.message = value;
			}
		}

		[JsonProperty("error_code")]
		public string ErrorCode
		{
			get
			{
				return this.errorCode;
			}
			set
			{
				this.errorCode = value;
			}
		}

		[JsonProperty("data")]
		public CacheMetadata Data
		{
			get
			{
				return this.data;
			}
			set
			{
				this.data = value;
			}
		}

		public ApiResponse3()
		{
		}
	}
}
