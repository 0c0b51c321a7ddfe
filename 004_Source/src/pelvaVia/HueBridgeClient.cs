/*
 * Keeps one Hue bridge connection and sits between the modules and the bridge. Connect checks the
 * licence, builds an HTTPS client and gets a user name through UserCache. It then loads lights,
 * sensors, grouped lights, scenes and smart scenes into a LookupCache, registers the instance in
 * BridgeRegistry and starts an event-stream listener on another thread, and both the client and
 * the listener get this instance as their Controller. Name lookups read that cache, and commands
 * pick the grouped-light or single-light call by whether the id is in the grouped-light list.
 * State requests pass an answer to their callback only when one comes back, and each Raise method
 * passes a change to the one handler stored for its kind, if one is set.
 */
namespace pelvaVia
{
	using System;
	using System.Collections.Generic;
	using Crestron.SimplSharp;
	using Crestron.SimplSharp.CrestronIO;

	/// <summary>
	/// One Hue bridge: pairs with it, holds what it has under which names, hands commands to it and raises its events
	/// to the lights, sensors and groups that registered for them.
	/// </summary>
	internal sealed class HueBridgeClient
	{
		public delegate void GroupEventHandler(object sender, ReadingEventArgs args);

		public delegate void LightEventHandler(object sender, SceneEventArgs args);

		public delegate void SensorEventHandler(object sender, StateEventArgs args);

		public delegate void BatteryEventHandler(object sender, CodeEventArgs args);

		// Placeholder app key, product id and salt of the licence; set to the product's own.
		private const string LicenceAppKey = "ZenvatixPhilipsHueAppKey";
		private const string LicenceProductId = "ZenvatixPhilipsHue";
		private const string LicenceSalt = "ZenvatixPhilipsHueSalt";

		private static string logSource = "PhilipsHue/Bridge";

		/// <summary>
		/// Set by SetDebug, where only 1 turns it on; any other value, such as 2, turns it off.
		/// </summary>
		public bool debugEnabled;
		/// <summary>
		/// False from the start of each Connect until its last step, so a Connect that returns
		/// early on the licence or on pairing is reported as 0 by GetConnectedState.
		/// </summary>
		private bool connected;
		private string address;
		private string licenceKey;
		private LicenceMonitor licence;
		private HueHttpsClient http;
		/// <summary>
		/// Connect replaces it as a whole once all five lists have loaded; it is never filled in
		/// place.
		/// </summary>
		private LookupCache cache = new LookupCache();
		private EventstreamListener listener;

		/// <summary>
		/// Each kind of event has one delegate, read and replaced through the Get and Set pairs
		/// below; Set overwrites, so a caller that needs several receivers must combine its
		/// delegate with the one from Get.
		/// </summary>
		private LightEventHandler lightSwitchedHandler;
		private LightEventHandler lightBrightnessHandler;
		private LightEventHandler lightColourHandler;
		private LightEventHandler lightTemperatureHandler;
		private GroupEventHandler groupSwitchedHandler;
		private GroupEventHandler groupBrightnessHandler;
		private GroupEventHandler groupSceneHandler;
		private SensorEventHandler motionHandler;
		private SensorEventHandler sensorEnabledHandler;
		private SensorEventHandler lightLevelHandler;
		private SensorEventHandler sensorTemperatureHandler;
		private SensorEventHandler contactHandler;
		private BatteryEventHandler batteryHandler;

		public LightEventHandler GetLightSwitchedHandler() { return this.lightSwitchedHandler; }
		public void SetLightSwitchedHandler(LightEventHandler value) { this.lightSwitchedHandler = value; }
		public LightEventHandler GetLightBrightnessHandler() { return this.lightBrightnessHandler; }
		public void SetLightBrightnessHandler(LightEventHandler value) { this.lightBrightnessHandler = value; }
		public LightEventHandler GetLightColourHandler() { return this.lightColourHandler; }
		public void SetLightColourHandler(LightEventHandler value) { this.lightColourHandler = value; }
		public LightEventHandler GetLightTemperatureHandler() { return this.lightTemperatureHandler; }
		public void SetLightTemperatureHandler(LightEventHandler value) { this.lightTemperatureHandler = value; }
		public GroupEventHandler GetGroupSwitchedHandler() { return this.groupSwitchedHandler; }
		public void SetGroupSwitchedHandler(GroupEventHandler value) { this.groupSwitchedHandler = value; }
		public GroupEventHandler GetGroupBrightnessHandler() { return this.groupBrightnessHandler; }
		public void SetGroupBrightnessHandler(GroupEventHandler value) { this.groupBrightnessHandler = value; }
		public GroupEventHandler GetGroupSceneHandler() { return this.groupSceneHandler; }
		public void SetGroupSceneHandler(GroupEventHandler value) { this.groupSceneHandler = value; }
		public SensorEventHandler GetMotionHandler() { return this.motionHandler; }
		public void SetMotionHandler(SensorEventHandler value) { this.motionHandler = value; }
		public SensorEventHandler GetSensorEnabledHandler() { return this.sensorEnabledHandler; }
		public void SetSensorEnabledHandler(SensorEventHandler value) { this.sensorEnabledHandler = value; }
		public SensorEventHandler GetLightLevelHandler() { return this.lightLevelHandler; }
		public void SetLightLevelHandler(SensorEventHandler value) { this.lightLevelHandler = value; }
		public SensorEventHandler GetSensorTemperatureHandler() { return this.sensorTemperatureHandler; }
		public void SetSensorTemperatureHandler(SensorEventHandler value) { this.sensorTemperatureHandler = value; }
		public SensorEventHandler GetContactHandler() { return this.contactHandler; }
		public void SetContactHandler(SensorEventHandler value) { this.contactHandler = value; }
		public BatteryEventHandler GetBatteryHandler() { return this.batteryHandler; }
		public void SetBatteryHandler(BatteryEventHandler value) { this.batteryHandler = value; }

		/// <summary>
		/// Checks the licence, pairs with the bridge at the address, loads what it has and listens to its event stream.
		/// </summary>
		public void Connect(string address, string licence)
		{
			this.connected = false;
			this.address = address;
			this.licenceKey = licence;
			// The monitor is built once and kept across reconnects; only the key is applied again
			// on each call.
			if (this.licence == null)
			{
				this.licence = new LicenceMonitor(LicenceAppKey, LicenceProductId, LicenceSalt, false, true);
			}
			this.licence.ApplyOfflineKey(licence);
			// On an inactive licence, any earlier client and listener are left as they are, and
			// only the connected flag has changed.
			if (!this.licence.IsActive())
			{
				DiagnosticLog.Error(logSource, "Connect", "Licence is not active (state {0}, trial {1}) - not connecting to bridge [{2}]", new object[] { this.licence.GetLicenceState(), this.licence.IsInTrial(), address });
				return;
			}
			// The old client is disposed before it is replaced, so a reconnect holds one client at
			// a time.
			if (this.http != null)
			{
				this.http.Dispose();
			}
			this.http = new HueHttpsClient();
			this.http.BridgeAddress = address;
			this.http.Controller = this;
			// The cache file is in the program directory and is set again on each connect, before
			// the user name is read through the new client.
			UserCache.SetCacheFile(Path.Combine(InitialParametersClass.ProgramDirectory, "hue.cache"));
			string userName = UserCache.GetUserName(this.http);
			// Null or empty means no user name came back, so nothing is loaded and connected stays
			// false.
			if (string.IsNullOrEmpty(userName))
			{
				DiagnosticLog.Error(logSource, "Connect", "Unable to pair with bridge [{0}]", new object[] { address });
				return;
			}
			// The lists load into a local cache that replaces the field only after all five calls
			// have returned, so an exception part-way through keeps the previous lookups.
			LookupCache lookups = new LookupCache();
			lookups.Lights = this.http.GetLights();
			lookups.Sensors = this.http.GetDeviceSensors();
			lookups.GroupedLights = this.http.GetGroupOwnerships();
			lookups.Scenes = this.http.GetScenes();
			lookups.SmartScenes = this.http.GetSmartScenes();
			this.cache = lookups;
			// The registry entry for the address is written only when it doesn't already point to
			// this instance.
			if (BridgeRegistry.GetBridge(address) != this)
			{
				BridgeRegistry.RegisterBridge(address, this);
			}
			// Only one listener runs per instance: the previous one is disposed before the new one
			// starts, and the new one uses the same user name as the client.
			if (this.listener != null)
			{
				this.listener.Dispose();
			}
			this.listener = new EventstreamListener(address, userName);
			this.listener.Controller = this;
			// Listen runs on a thread from CrestronInvoke so that Connect can return; connected is
			// set right after, before the stream has delivered anything.
			CrestronInvoke.BeginInvoke(new CrestronSharpHelperDelegate(this.listener.Listen), null);
			this.connected = true;
			DiagnosticLog.Info(logSource, "Connect", "Connected to bridge [{0}]: {1} lights, {2} sensors, {3} groups, {4} scenes, {5} smart scenes", new object[] { address, lookups.Lights.Count, lookups.Sensors.Count, lookups.GroupedLights.Count, lookups.Scenes.Count, lookups.SmartScenes.Count });
		}

		/// <summary>
		/// Forgets the cached app key and connects again, once Connect has run.
		/// </summary>
		public void RePair()
		{
			// The address is stored at the start of Connect, even when that call then fails, so
			// this refuses only when Connect never ran.
			if (this.address == null)
			{
				DiagnosticLog.Error(logSource, "RePair", "The bridge has not been initialised yet", new object[0]);
				return;
			}
			if (this.listener != null)
			{
				this.listener.Dispose();
				this.listener = null;
			}
			// The entry for this address is removed and the cache saved before Connect, so
			// Connect's user-name lookup no longer finds the old key.
			UserCache.RemoveEntry(this.address);
			UserCache.SaveCache();
			this.Connect(this.address, this.licenceKey);
		}

		public ushort GetConnectedState()
		{
			// The state as a ushort for SIMPL: 1 after a full Connect, 0 otherwise.
			return (ushort)(this.connected ? 1 : 0);
		}

		public string GetBridgeId()
		{
			return this.address;
		}

		public void SetDebug(ushort isOn)
		{
			this.debugEnabled = isOn == 1;
		}

		#region LOOKUPS
		public bool TryGetLight(string name, out string description, out string lightId)
		{
			// Names match without regard to case or outer spaces, so " Desk Lamp" finds "desk
			// lamp". If no light matches, the name goes through FindIdByName, the same lookup
			// GetGroupIdByName uses, and the description is the name as given.
			Record record = this.cache.Lights.Find(x => x.Name.ToLower().Trim() == name.ToLower().Trim());
			if (record != null)
			{
				description = record.Name;
				lightId = record.LightId;
				return true;
			}
			description = name;
			lightId = this.cache.FindIdByName(name);
			return lightId != null;
		}

		public bool TryGetSensor(string name, out string description, out string motionId, out string lightLevelId, out string temperatureId, out string devicePowerId, out string contactId)
		{
			// Matched as in TryGetLight but with no fallback; on a miss every out value is null.
			LightInfo sensor = this.cache.Sensors.Find(x => x.Name.ToLower().Trim() == name.ToLower().Trim());
			if (sensor == null)
			{
				description = motionId = lightLevelId = temperatureId = devicePowerId = contactId = null;
				return false;
			}
			description = sensor.Name;
			motionId = sensor.MotionId;
			lightLevelId = sensor.LightLevelId;
			temperatureId = sensor.TemperatureId;
			devicePowerId = sensor.DevicePowerId;
			contactId = sensor.ContactId;
			return true;
		}

		public string GetGroupIdByName(string name)
		{
			return this.cache.FindIdByName(name);
		}

		public string GetGroupRidByName(string name)
		{
			return this.cache.FindGroupRidByName(name);
		}

		public List<Link> GetScenesByGroupRid(string groupRid)
		{
			// An exact match on the group's rid; FindAll gives a new list, which is empty when the
			// group has no scenes.
			return this.cache.Scenes.FindAll(x => x.GroupRid == groupRid);
		}

		public List<Link> GetSmartScenesByGroupRid(string groupRid)
		{
			return this.cache.SmartScenes.FindAll(x => x.GroupRid == groupRid);
		}

		private bool IsGroupedLight(string id)
		{
			// Decides the route of the light commands and of RequestLightState: an id found here
			// is treated as a grouped light.
			return this.cache.GroupedLights.Exists(x => x.Id == id);
		}
		#endregion

		#region COMMANDS
		/// <summary>
		/// Every command goes through the HTTPS client, which is null until a Connect has got past
		/// the licence check, so a call made before then throws.
		/// </summary>
		public void SwitchLightOn(string id, int transitionTime)
		{
			// Ids in the grouped-light list go to the grouped-light call and any other id to the
			// single-light call; brightness, colour and colour temperature use the same split.
			if (this.IsGroupedLight(id))
			{
				this.http.SetGroupedLightOn(id, true, transitionTime);
				return;
			}
			this.http.SetLightOn(id, true, transitionTime);
		}

		public void SwitchLightOff(string id, int transitionTime)
		{
			if (this.IsGroupedLight(id))
			{
				this.http.SetGroupedLightOn(id, false, transitionTime);
				return;
			}
			this.http.SetLightOn(id, false, transitionTime);
		}

		public void SetLightBrightness(string id, int brightness, int transitionTime)
		{
			if (this.IsGroupedLight(id))
			{
				this.http.SetGroupedLightBrightness(id, brightness, transitionTime);
				return;
			}
			this.http.SetLightBrightness(id, brightness, transitionTime);
		}

		public void SetLightColour(string id, int brightness, int hue, int saturation, int transitionTime)
		{
			if (this.IsGroupedLight(id))
			{
				this.http.SetGroupedLightColour(id, brightness, hue, saturation, transitionTime);
				return;
			}
			this.http.SetLightColour(id, brightness, hue, saturation, transitionTime);
		}

		public void SetLightColourTemp(string id, int brightness, int kelvin, int transitionTime)
		{
			if (this.IsGroupedLight(id))
			{
				this.http.SetGroupedLightColourTemperature(id, brightness, kelvin, transitionTime);
				return;
			}
			this.http.SetLightColourTemperature(id, brightness, kelvin, transitionTime);
		}

		/// <summary>
		/// Group commands skip that check and always use the grouped-light call.
		/// </summary>
		public void SwitchGroupOn(string id, int transitionTime)
		{
			this.http.SetGroupedLightOn(id, true, transitionTime);
		}

		public void SwitchGroupOff(string id, int transitionTime)
		{
			this.http.SetGroupedLightOn(id, false, transitionTime);
		}

		public void SetGroupBrightness(string id, int brightness, int transitionTime)
		{
			this.http.SetGroupedLightBrightness(id, brightness, transitionTime);
		}

		public void SetGroupColour(string id, int brightness, int hue, int saturation, int transitionTime)
		{
			this.http.SetGroupedLightColour(id, brightness, hue, saturation, transitionTime);
		}

		public void SetGroupColourTemp(string id, int brightness, int kelvin, int transitionTime)
		{
			this.http.SetGroupedLightColourTemperature(id, brightness, kelvin, transitionTime);
		}

		public void RecallScene(string id, bool dynamic, int transitionTime)
		{
			// The client takes the transition time before the dynamic flag, the reverse of this
			// method's order.
			this.http.RecallScene(id, transitionTime, dynamic);
		}

		public void RecallSmartScene(string id)
		{
			this.http.ActivateSmartScene(id);
		}

		public void SwitchSensorOn(string id)
		{
			this.http.SetMotionEnabled(id, true);
		}

		public void SwitchSensorOff(string id)
		{
			this.http.SetMotionEnabled(id, false);
		}
		#endregion

		#region STATE REQUESTS
		public void RequestLightState(string id, SceneEventHandler callback)
		{
			// A grouped light answers with group state, and only its id, on state and brightness
			// are copied into the light's event arguments. The callback runs on this thread and is
			// not called at all when the request gives null.
			if (this.IsGroupedLight(id))
			{
				ReadingEventArgs group = this.http.GetGroupedLightState(id);
				if (group != null)
				{
					callback(new SceneEventArgs { Id = group.Id, IsOn = group.IsOn, Brightness = group.Brightness });
				}
				return;
			}
			SceneEventArgs state = this.http.GetLightState(id);
			if (state != null)
			{
				callback(state);
			}
		}

		public void RequestGroupState(string id, ReadingEventHandler callback)
		{
			ReadingEventArgs state = this.http.GetGroupedLightState(id);
			if (state != null)
			{
				callback(state);
			}
		}

		public void RequestBatteryState(string id, CodeEventHandler callback)
		{
			CodeEventArgs state = this.http.GetDevicePower(id);
			if (state != null)
			{
				callback(state);
			}
		}

		/// <summary>
		/// Hands the sensor's state to the callback once for each of its ids, named by that id.
		/// </summary>
		public void RequestSensorState(string motionId, string lightLevelId, string temperatureId, string contactId, StateEventHandler callback)
		{
			// One request covers all four ids.
			StateEventArgs state = this.http.GetSensorState(motionId, lightLevelId, temperatureId, contactId);
			if (state == null)
			{
				return;
			}
			// The callback gets the same object once for each id that is not null or empty, with
			// Id changed each time. For example, motion "m1", light level null, temperature "t1"
			// and an empty contact give two calls, first with Id m1 and then with t1, so a
			// callback must not keep the object.
			foreach (string id in new string[] { motionId, lightLevelId, temperatureId, contactId })
			{
				if (!string.IsNullOrEmpty(id))
				{
					state.Id = id;
					callback(state);
				}
			}
		}
		#endregion

		#region EVENTS
		public void RaiseLightSwitched(string id, bool isOn)
		{
			// Each Raise method fills only the fields that its change carries and leaves the rest
			// at their defaults.
			this.RaiseLight(this.lightSwitchedHandler, new SceneEventArgs { Id = id, IsOn = isOn });
		}

		public void RaiseLightBrightnessChanged(string id, double brightness)
		{
			this.RaiseLight(this.lightBrightnessHandler, new SceneEventArgs { Id = id, Brightness = brightness });
		}

		public void RaiseLightColourChanged(string id, double mirek, double x, double y)
		{
			this.RaiseLight(this.lightColourHandler, new SceneEventArgs { Id = id, Mirek = mirek, ColourX = x, ColourY = y });
		}

		public void RaiseLightTemperatureChanged(string id, double mirek)
		{
			this.RaiseLight(this.lightTemperatureHandler, new SceneEventArgs { Id = id, Mirek = mirek });
		}

		public void RaiseGroupSwitched(string id, bool isOn)
		{
			// A group switch also goes to the light-switched handler under the same id, so
			// receivers keyed by a grouped light's id hear it too.
			this.RaiseGroup(this.groupSwitchedHandler, new ReadingEventArgs { Id = id, IsOn = isOn });
			this.RaiseLight(this.lightSwitchedHandler, new SceneEventArgs { Id = id, IsOn = isOn });
		}

		public void RaiseGroupBrightnessChanged(string id, double brightness)
		{
			this.RaiseGroup(this.groupBrightnessHandler, new ReadingEventArgs { Id = id, Brightness = brightness });
		}

		public void RaiseGroupSceneChanged(string sceneId)
		{
			// The scene is looked up in the cache that Connect loaded, and a scene missing from it
			// raises nothing. The event names the scene's group rid and title, not the scene id.
			Link scene = this.cache.Scenes.Find(x => x.Id == sceneId);
			if (scene != null)
			{
				this.RaiseGroup(this.groupSceneHandler, new ReadingEventArgs { Id = scene.GroupRid, SceneName = scene.Title });
			}
		}

		public void RaiseSensorEnabledChanged(string id, bool isEnabled)
		{
			this.RaiseSensor(this.sensorEnabledHandler, new StateEventArgs { Id = id, IsEnabled = isEnabled });
		}

		public void RaiseMotionDetected(string id)
		{
			this.RaiseSensor(this.motionHandler, new StateEventArgs { Id = id });
		}

		public void RaiseLightLevelChanged(string id, int level)
		{
			this.RaiseSensor(this.lightLevelHandler, new StateEventArgs { Id = id, LightLevel = level });
		}

		public void RaiseSensorTemperatureUpdated(string id, double temperature)
		{
			this.RaiseSensor(this.sensorTemperatureHandler, new StateEventArgs { Id = id, Temperature = temperature });
		}

		public void RaiseContactUpdated(string id, bool hasContact)
		{
			this.RaiseSensor(this.contactHandler, new StateEventArgs { Id = id, HasContact = hasContact });
		}

		public void RaiseBatteryLevelUpdated(string id, int level)
		{
			if (this.batteryHandler != null)
			{
				this.batteryHandler(this, new CodeEventArgs { Id = id, BatteryLevel = level });
			}
		}

		private void RaiseLight(LightEventHandler handler, SceneEventArgs args)
		{
			// An unset handler makes the event a no-op; a set one runs on the thread that called
			// the Raise method.
			if (handler != null)
			{
				handler(this, args);
			}
		}

		private void RaiseGroup(GroupEventHandler handler, ReadingEventArgs args)
		{
			if (handler != null)
			{
				handler(this, args);
			}
		}

		private void RaiseSensor(SensorEventHandler handler, StateEventArgs args)
		{
			if (handler != null)
			{
				handler(this, args);
			}
		}
		#endregion
	}
}
