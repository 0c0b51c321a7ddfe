namespace pelvaVia
{
	using global::Zenvatix.SimplSharp.PhilipsHue.SPlus;
	using System;

	internal sealed class LightController : HueDeviceBase, IDeviceControl
	{
		private int transitionTime;

		private string lightId;

		private double brightness;

		public LightController()
		{
			this.SetLogSource("PhilipsHue/Light");
		}

		public override void Initialise(SPlusDevice device, string deviceName)
		{
			base.Initialise(device, deviceName);
		}

		public override bool ValidateBridgeId(string bridgeId)
		{
			if (base.ValidateBridgeId(bridgeId))
			{
				if (this.GetBridge().TryGetLight(this.GetDeviceName(), out this.Description, out this.lightId))
				{
					this.EnsureInitialised();
					return true;
				}
				DiagnosticLog.Error(this.GetLogSource(), "Refresh", "Unable to refresh light [{0}] info - it isn't defined on the bridge", new object[] { this.GetDeviceName() });
			}
			return false;
		}

		protected override void OnInitialise()
		{
			this.GetBridge().SetLightSwitchedHandler((HueBridgeClient.LightEventHandler)Delegate.Combine(this.GetBridge().GetLightSwitchedHandler(), new HueBridgeClient.LightEventHandler(this.OnLightOnOffChanged)));
			this.GetBridge().SetLightBrightnessHandler((HueBridgeClient.LightEventHandler)Delegate.Combine(this.GetBridge().GetLightBrightnessHandler(), new HueBridgeClient.LightEventHandler(this.OnLightBrightnessChanged)));
			this.GetBridge().SetLightColourHandler((HueBridgeClient.LightEventHandler)Delegate.Combine(this.GetBridge().GetLightColourHandler(), new HueBridgeClient.LightEventHandler(this.OnLightColourChanged)));
			this.GetBridge().SetLightTemperatureHandler((HueBridgeClient.LightEventHandler)Delegate.Combine(this.GetBridge().GetLightTemperatureHandler(), new HueBridgeClient.LightEventHandler(this.OnLightTempChanged)));
		}

		public override void Execute()
		{
			if (this.lightId != null)
			{
				this.GetBridge().SetLightState(this.lightId, new SceneEventHandler(this.OnLightState));
				return;
			}
			DiagnosticLog.Error(this.GetLogSource(), "GetState", "This device has no ID yet - Check the bridge has been initialised", new object[0]);
		}

		private void OnLightState(SceneEventArgs state)
		{
			this.OnLightOnOffChanged(null, state);
			this.OnLightBrightnessChanged(null, state);
			this.OnLightColourChanged(null, state);
			this.OnLightTempChanged(null, state);
		}

		public void SetBrightness(ushort value)
		{
			this.transitionTime = (int)value * 100;
		}

		public void SetColourTemp(ushort value)
		{
			if (this.lightId != null)
			{
				this.GetBridge().SetLightBrightness(this.lightId, (int)value, this.transitionTime);
			}
		}

		public void SetColour(ushort hue, ushort saturation, ushort value)
		{
			if (this.lightId != null)
			{
				this.GetBridge().SetLightColour(this.lightId, (int)hue, (int)saturation, (int)value, this.transitionTime);
			}
		}

		public void SetHueSaturation(ushort hue, ushort saturation)
		{
			if (this.lightId != null)
			{
				this.GetBridge().SetLightColourTemp(this.lightId, (int)hue, (int)saturation, this.transitionTime);
			}
		}

		public void SwitchOn()
		{
			if (this.lightId != null)
			{
				this.GetBridge().SwitchLightOn(this.lightId, this.transitionTime);
			}
		}

		public void SwitchOff()
		{
			if (this.lightId != null)
			{
				this.GetBridge().SwitchLightOff(this.lightId, this.transitionTime);
			}
		}

		public void OnLightOnOffChanged(object sender, SceneEventArgs e)
		{
			if (e.Id.Equals(this.lightId))
			{
				if (e.IsOn)
				{
					DiagnosticLog.Debug(this.GetBridge().debugEnabled, this.GetLogSource(), "OnLightTurnedOn", "Light Turned On event raised for light [{0}]", new object[] { this.GetDeviceName() });
					this.GetSplusDevice().LightSwitched(true);
				}
				else
				{
					DiagnosticLog.Debug(this.GetBridge().debugEnabled, this.GetLogSource(), "OnLightTurnedOff", "Light Turned Off event raised for light [{0}]", new object[] { this.GetDeviceName() });
					this.GetSplusDevice().LightSwitched(false);
				}
			}
		}

		public void OnLightBrightnessChanged(object sender, SceneEventArgs e)
		{
			if (e.Id.Equals(this.lightId))
			{
				DiagnosticLog.Debug(this.GetBridge().debugEnabled, this.GetLogSource(), "OnLightBrightnessChanged", "Light Brightness Changed event raised for light [{0}] with value {1}", new object[] { this.GetDeviceName(), e.Brightness });
				this.brightness = (double)e.Brightness / 100;
				this.GetSplusDevice().LightBrightnessChanged((ushort)(this.brightness * 65535));
			}
		}

		public void OnLightColourChanged(object sender, SceneEventArgs e)
		{
			if (e.Id.Equals(this.lightId))
			{
				DiagnosticLog.Debug(this.GetBridge().debugEnabled, this.GetLogSource(), "OnLightColourChanged", "Light Colour Changed event raised for light [{0}] with values X={1}, Y={2}", new object[] { this.GetDeviceName(), e.ColourX, e.ColourY });
				double[] numArray = ColourConverter.XyToHsv(e.ColourX, e.ColourY, this.brightness);
				ushort num = (ushort)Math.Max(2000, Math.Min((double)1000000 / e.Mirek, 6500));
				ushort num1 = (ushort)((numArray[0] / 360) * 65535);
				ushort num2 = (ushort)(numArray[1] * 65535);
				this.GetSplusDevice().LightColourChanged(num, num1, num2);
			}
		}

		public void OnLightTempChanged(object sender, SceneEventArgs e)
		{
			if (e.Id.Equals(this.lightId))
			{
				DiagnosticLog.Debug(this.GetBridge().debugEnabled, this.GetLogSource(), "OnLightTempChanged", "Light Colour Changed event raised for light [{0}] with value {1}", new object[] { this.GetDeviceName(), e.Mirek });
				this.GetSplusDevice().LightTempChanged((ushort)Math.Max(2000, Math.Min((double)1000000 / e.Mirek, 6500)));
			}
		}
	}
}
