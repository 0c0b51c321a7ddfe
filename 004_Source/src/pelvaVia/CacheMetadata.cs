/*
 * Maps a JSON object's valid_to and count fields through Newtonsoft.Json; valid_to is nullable, so
 * an absent value stays null rather than becoming zero.
 */
namespace pelvaVia
{
	using Newtonsoft.Json;

	internal sealed class CacheMetadata
	{
		private long? validTo;

		private int count;

		[JsonProperty("valid_to")]
		public long? ValidTo
		{
			get
			{
				return this.validTo;
			}
			set
			{
				this.validTo = value;
			}
		}

		[JsonProperty("count")]
		public int Count
		{
			get
			{
				return this.count;
			}
			set
			{
				this.count = value;
			}
		}

		public CacheMetadata()
		{
		}
	}
}
