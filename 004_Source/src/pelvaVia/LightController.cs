/*
 * Binds one SIMPL+ device to a named light on a Hue bridge, building on HueDeviceBase for the
 * bridge lookup. Refresh resolves the light's description and id by name and then calls
 * EnsureInitialised. OnInitialise chains four light event handlers onto the bridge. Commands do
 * nothing until a light id is known. Each incoming event is checked against that id, then scaled
 * and passed to the SIMPL+ device.
 */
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

		public override bool Refresh(string bridgeId)
		{
			if (base.Refresh(bridgeId))
			{
				// TryGetLight fills Description and lightId through out parameters, and the
				// handler setup runs only when it succeeds.
				if (this.GetBridge().TryGetLight(this.GetDeviceName(), out this.Description, out this.lightId))
				{
					this.EnsureInitialised();
					return true;
				}
				DiagnosticLog.Error(this.GetLogSource(), "Refresh", "Unable to refresh light [{0}] info - it isn't defined on the bridge", new object[] { this.GetDeviceName() });
			}
			return false;
		}

		/// <summary>
		/// Delegate.Combine adds these callbacks to the bridge's existing chains rather than
		/// replacing them, so controllers for other lights keep their handlers.
		/// </summary>
		protected override void OnInitialise()
		{
			this.GetBridge().SetLightSwitchedHandler((HueBridgeClient.LightEventHandler)Delegate.Combine(this.GetBridge().GetLightSwitchedHandler(), new HueBridgeClient.LightEventHandler(this.OnLightOnOffChanged)));
			this.GetBridge().SetLightBrightnessHandler((HueBridgeClient.LightEventHandler)Delegate.Combine(this.GetBridge().GetLightBrightnessHandler(), new HueBridgeClient.LightEventHandler(this.OnLightBrightnessChanged)));
			this.GetBridge().SetLightColourHandler((HueBridgeClient.LightEventHandler)Delegate.Combine(this.GetBridge().GetLightColourHandler(), new HueBridgeClient.LightEventHandler(this.OnLightColourChanged)));
			this.GetBridge().SetLightTemperatureHandler((HueBridgeClient.LightEventHandler)Delegate.Combine(this.GetBridge().GetLightTemperatureHandler(), new HueBridgeClient.LightEventHandler(this.OnLightTempChanged)));
		}

		public override void RequestState()
		{
			if (this.lightId != null)
			{
				// The reply arrives in OnLightState; without an id only an error is logged.
				this.GetBridge().RequestLightState(this.lightId, new SceneEventHandler(this.OnLightState));
				return;
			}
			DiagnosticLog.Error(this.GetLogSource(), "GetState", "This device has no ID yet - Check the bridge has been initialised", new object[0]);
		}

		/// <summary>
		/// Order matters: brightness is handled before colour because OnLightColourChanged reads
		/// the brightness field that OnLightBrightnessChanged sets.
		/// </summary>
		private void OnLightState(SceneEventArgs state)
		{
			this.OnLightOnOffChanged(null, state);
			this.OnLightBrightnessChanged(null, state);
			this.OnLightColourChanged(null, state);
			this.OnLightTempChanged(null, state);
		}

		public void SetTransitionTime(ushort value)
		{
			// Stored multiplied by 100, so 5 becomes 500, and used by every later command.
			this.transitionTime = value * 100;
		}

		public void SetBrightness(ushort value)
		{
			if (this.lightId != null)
			{
				this.GetBridge().SetLightBrightness(this.lightId, value, this.transitionTime);
			}
		}

		public void SetColour(ushort brightness, ushort hue, ushort saturation)
		{
			if (this.lightId != null)
			{
				this.GetBridge().SetLightColour(this.lightId, brightness, hue, saturation, this.transitionTime);
			}
		}

		public void SetColourTemp(ushort brightness, ushort kelvin)
		{
			if (this.lightId != null)
			{
				this.GetBridge().SetLightColourTemp(this.lightId, brightness, kelvin, this.transitionTime);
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
				// Kept as a 0 to 1 fraction because OnLightColourChanged reuses it as the value
				// input of XyToHsv; for example, a reading of 100 stores 1 and sends 65535.
				this.brightness = e.Brightness / 100;
				this.GetSplusDevice().LightBrightnessChanged((ushort)(this.brightness * ushort.MaxValue));
			}
		}

		public void OnLightColourChanged(object sender, SceneEventArgs e)
		{
			if (e.Id.Equals(this.lightId))
			{
				DiagnosticLog.Debug(this.GetBridge().debugEnabled, this.GetLogSource(), "OnLightColourChanged", "Light Colour Changed event raised for light [{0}] with values X={1}, Y={2}", new object[] { this.GetDeviceName(), e.ColourX, e.ColourY });
				// Uses the last stored brightness, which comes from an earlier brightness event
				// and not from this colour event.
				double[] hsv = ColourConverter.XyToHsv(e.ColourX, e.ColourY, this.brightness);
				// Converts mirek to kelvin as 1,000,000 / mirek, clamped to the range 2000 to
				// 6500: 250 mirek gives 4000 K, and 153 gives about 6535, which clamps to 6500.
				ushort tempK = (ushort)Math.Max(2000, Math.Min(1000000 / e.Mirek, 6500));
				// Hue in degrees 0 to 360 is scaled to the ushort range, so 180 gives 32767.
				// Saturation, as a 0 to 1 fraction, scales the same way, so 0.5 also gives 32767.
				ushort hue = (ushort)((hsv[0] / 360) * ushort.MaxValue);
				ushort saturation = (ushort)(hsv[1] * ushort.MaxValue);
				this.GetSplusDevice().LightColourChanged(tempK, hue, saturation);
			}
		}

		public void OnLightTempChanged(object sender, SceneEventArgs e)
		{
			if (e.Id.Equals(this.lightId))
			{
				DiagnosticLog.Debug(this.GetBridge().debugEnabled, this.GetLogSource(), "OnLightTempChanged", "Light Colour Changed event raised for light [{0}] with value {1}", new object[] { this.GetDeviceName(), e.Mirek });
				// Same mirek-to-kelvin conversion and clamp as the colour handler; for example,
				// 370 mirek gives 2702 K after the cast.
				this.GetSplusDevice().LightTempChanged((ushort)Math.Max(2000, Math.Min(1000000 / e.Mirek, 6500)));
			}
		}
	}
}
