namespace pelvaVia
{
	internal sealed class BridgeDeviceInfo
	{
		private string deviceId;

		private HueEventKind deviceType;

		private string deviceName;

		private double[] colourXy;

		public string GetDeviceId()
		{
			return this.deviceId;
		}

		public void SetDeviceId(string value)
		{
			this.deviceId = value;
		}

		public HueEventKind GetDeviceType()
		{
			return this.deviceType;
		}

		public void SetDeviceType(HueEventKind value)
		{
			this.deviceType = value;
		}

		public string GetDeviceName()
		{
			return this.deviceName;
		}

		public void SetDeviceName(string value)
		{
			this.deviceName = value;
		}

		public double[] GetColourXy()
		{
			return this.colourXy;
		}

		public void SetColourXy(double[] value)
		{
			this.colourXy = value;
		}
	}
}
