/*
 * JSON reply holding an AuthToken array under "data" with "message" and "error_code" strings;
 * Newtonsoft.Json maps the fields by the JsonProperty names.
 */
using Newtonsoft.Json;

namespace pelvaVia
{
    /// <summary>
    /// Object holding the json data returned from a rest operation.
    /// </summary>
    internal sealed class ApiResponse2
	{
		AuthToken[] _data;
		string _message;
		string _errorCode;

		[JsonProperty("data")]
		public AuthToken[] Data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
			}
		}

		[JsonProperty("message")]
		public string Message
		{
			get
			{
				return _message;
			}
			set
			{
				_message = value;
			}
		}

		[JsonProperty("error_code")]
		public string ErrorCode
		{
			get
			{
				return _errorCode;
			}
			set
			{
				_errorCode = value;
			}
		}
	}
}
