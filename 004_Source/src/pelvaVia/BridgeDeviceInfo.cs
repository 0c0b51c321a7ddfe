/*
 * Holds one event record: a creation time string, an event kind, a resource id and an array of
 * numeric values, each read and written through paired Get and Set methods that do no checks.
 */
namespace pelvaVia
{
	internal sealed class BridgeDeviceInfo
	{
		private string creationTime;

		private HueEventKind eventKind;

		private string resourceId;

		private double[] values;

		public string GetCreationTime()
		{
			return this.creationTime;
		}

		public void SetCreationTime(string value)
		{
			this.creationTime = value;
		}

		public HueEventKind GetEventKind()
		{
			return this.eventKind;
		}

		public void SetEventKind(HueEventKind value)
		{
			this.eventKind = value;
		}

		public string GetResourceId()
		{
			return this.resourceId;
		}

		public void SetResourceId(string value)
		{
			this.resourceId = value;
		}

		public double[] GetValues()
		{
			return this.values;
		}

		/// <summary>
		/// Keeps the array reference as given, so later changes the caller makes to that array show
		/// through GetValues.
		/// </summary>
		public void SetValues(double[] value)
		{
			this.values = value;
		}
	}
}
