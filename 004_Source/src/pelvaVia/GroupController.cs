/*
 * Links one SIMPL+ group object to a named group on a Hue bridge. It forwards control commands to
 * the bridge and passes bridge events back to SIMPL+. Initialise stores the SIMPL+ group and name.
 * Refresh must run next: it looks up the bridge, resolves the group id and rid by name, hooks the
 * bridge's group event handlers once, and pushes sorted scene and smart scene titles to SIMPL+.
 * Most commands do nothing until a group id is known. The event handlers filter by id because the
 * bridge's handler chains are shared by every controller added to them.
 */
namespace pelvaVia
{
	using global::Zenvatix.SimplSharp.PhilipsHue.SPlus;
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;

	internal sealed class GroupController
	{
		public delegate void ReadyHandler();

		private static string logSource;

		private string bridgeId;

		private string groupName;

		private HueBridgeClient bridge;

		private string groupId;

		private string groupRid;

		private int transitionTime;

		private SPlusGroup splusGroup;

		private bool handlersRegistered;

		private List<Link> scenes;

		private List<Link> smartScenes;

		/// <summary>
		/// Static, so one lock serialises handler registration across all group controllers; the
		/// handlersRegistered flag it guards is still per instance.
		/// </summary>
		private static Crestron.SimplSharp.CCriticalSection registrationLock;

		private double brightness;

		private GroupController.ReadyHandler readyCallback;

		private ushort level;

		private ushort hue;

		private ushort saturation;

		private ushort colourTemperature;

		private ushort colourX;

		private ushort colourY;

		public GroupController()
		{
			this.scenes = new List<Link>();
			this.smartScenes = new List<Link>();
		}

		static GroupController()
		{
			logSource = "PhilipsHue/Group";
			registrationLock = new Crestron.SimplSharp.CCriticalSection();
		}

		public GroupController.ReadyHandler GetReadyCallback()
		{
			return this.readyCallback;
		}

		public void SetReadyCallback(GroupController.ReadyHandler value)
		{
			this.readyCallback = value;
		}

		public ushort GetLevel()
		{
			return this.level;
		}

		public void SetLevel(ushort value)
		{
			this.level = value;
		}

		public ushort GetHue()
		{
			return this.hue;
		}

		public void SetHue(ushort value)
		{
			this.hue = value;
		}

		public ushort GetSaturation()
		{
			return this.saturation;
		}

		public void SetSaturation(ushort value)
		{
			this.saturation = value;
		}

		public ushort GetColourTemperature()
		{
			return this.colourTemperature;
		}

		public void SetColourTemperature(ushort value)
		{
			this.colourTemperature = value;
		}

		public ushort GetColourX()
		{
			return this.colourX;
		}

		public void SetColourX(ushort value)
		{
			this.colourX = value;
		}

		public ushort GetColourY()
		{
			return this.colourY;
		}

		public void SetColourY(ushort value)
		{
			this.colourY = value;
		}

		public void Initialise(SPlusGroup group, string name)
		{
			this.splusGroup = group;
			this.groupName = name;
		}

		/// <summary>
		/// Returns false when the bridge id is not in the registry or the group name is not found
		/// on that bridge, and in both cases skips handler registration and scene loading. Repeat
		/// calls reload both scene lists, and RegisterHandlersOnce keeps handlers from being
		/// chained again.
		/// </summary>
		public bool Refresh(string bridgeId)
		{
			this.bridgeId = bridgeId;
			this.bridge = BridgeRegistry.GetBridge(this.bridgeId);
			if (this.bridge == null)
			{
				DiagnosticLog.Error(logSource, "Refresh", "Failure to find bridge id [{0}] for [{1}]. Cannot continue", new object[] { bridgeId, this.groupName });
				return false;
			}
			this.groupId = this.bridge.GetGroupIdByName(this.groupName);
			if (this.groupId == null)
			{
				DiagnosticLog.Error(logSource, "Refresh", "Unable to refresh group [{0}] info - it isn't defined on the bridge", new object[] { this.groupName });
				return false;
			}
			this.groupRid = this.bridge.GetGroupRidByName(this.groupName);
			this.RegisterHandlersOnce();
			List<Link> list = this.bridge.GetScenesByGroupRid(this.groupRid);
			// Sorts by title so the SIMPL+ slot order is alphabetical; for example, titles Relax,
			// Bright and Read fill slot 1 with Bright, slot 2 with Read and slot 3 with Relax.
			list.Sort((Link first, Link second) => first.Title.CompareTo(second.Title));
			this.scenes = list;
			// SIMPL+ slots are 1-based, so slot i shows scenes[i - 1].
			for (int i = 1; i <= this.scenes.Count; i++)
			{
				this.splusGroup.SetSceneName(i, this.scenes[i - 1].Title);
			}
			List<Link> list2 = this.bridge.GetSmartScenesByGroupRid(this.groupRid);
			list2.Sort((Link first, Link second) => first.Title.CompareTo(second.Title));
			this.smartScenes = list2;
			for (int j = 1; j <= this.smartScenes.Count; j++)
			{
				this.splusGroup.SetSmartSceneName(j, this.smartScenes[j - 1].Title);
			}
			return true;
		}

		/// <summary>
		/// Enter and Leave sit in try/finally so the lock is released even if registration throws.
		/// The flag is set only after RegisterHandlers returns, so a failed attempt is tried again
		/// on the next Refresh.
		/// </summary>
		private void RegisterHandlersOnce()
		{
			try
			{
				GroupController.registrationLock.Enter();
				if (!this.handlersRegistered)
				{
					this.RegisterHandlers();
					this.handlersRegistered = true;
				}
			}
			finally
			{
				GroupController.registrationLock.Leave();
			}
		}

		/// <summary>
		/// Delegate.Combine appends these callbacks to the bridge's existing chains instead of
		/// replacing them, so other controllers on the same bridge keep receiving events.
		/// </summary>
		private void RegisterHandlers()
		{
			this.bridge.SetGroupSwitchedHandler((HueBridgeClient.GroupEventHandler)Delegate.Combine(this.bridge.GetGroupSwitchedHandler(), new HueBridgeClient.GroupEventHandler(this.OnGroupOnOffChanged)));
			this.bridge.SetGroupBrightnessHandler((HueBridgeClient.GroupEventHandler)Delegate.Combine(this.bridge.GetGroupBrightnessHandler(), new HueBridgeClient.GroupEventHandler(this.OnGroupBrightnessChanged)));
			this.bridge.SetGroupSceneHandler((HueBridgeClient.GroupEventHandler)Delegate.Combine(this.bridge.GetGroupSceneHandler(), new HueBridgeClient.GroupEventHandler(this.OnGroupSceneChanged)));
		}

		/// <summary>
		/// The reply arrives in OnGroupState; before a successful Refresh there is no id, so only
		/// an error is logged.
		/// </summary>
		public void RequestState()
		{
			if (this.groupId != null)
			{
				this.bridge.RequestGroupState(this.groupId, new ReadingEventHandler(this.OnGroupState));
				return;
			}
			DiagnosticLog.Error(logSource, "GetState", "This device has no ID yet - Check the bridge has been initialised", new object[0]);
		}

		/// <summary>
		/// Replays one state reading through all three event handlers with a null sender, so polled
		/// state reaches SIMPL+ the same way live events do.
		/// </summary>
		private void OnGroupState(ReadingEventArgs state)
		{
			this.OnGroupOnOffChanged(null, state);
			this.OnGroupBrightnessChanged(null, state);
			this.OnGroupSceneChanged(null, state);
		}

		/// <summary>
		/// Stored multiplied by 100, so 5 becomes 500; every later command uses this value until it
		/// is set again.
		/// </summary>
		public void SetTransitionTime(ushort value)
		{
			this.transitionTime = value * 100;
		}

		public void SetBrightness(ushort value)
		{
			if (this.groupId != null)
			{
				this.bridge.SetGroupBrightness(this.groupId, value, this.transitionTime);
			}
		}

		public void SetColour(ushort brightness, ushort hue, ushort saturation)
		{
			if (this.groupId != null)
			{
				this.bridge.SetGroupColour(this.groupId, brightness, hue, saturation, this.transitionTime);
			}
		}

		public void SetColourTemp(ushort brightness, ushort kelvin)
		{
			if (this.groupId != null)
			{
				this.bridge.SetGroupColourTemp(this.groupId, brightness, kelvin, this.transitionTime);
			}
		}

		public void SwitchOn()
		{
			if (this.groupId != null)
			{
				this.bridge.SwitchGroupOn(this.groupId, this.transitionTime);
			}
		}

		public void SwitchOff()
		{
			if (this.groupId != null)
			{
				this.bridge.SwitchGroupOff(this.groupId, this.transitionTime);
			}
		}

		public void RecallScene(string sceneName, bool dynamic)
		{
			if (this.groupId != null)
			{
				try
				{
					// Matches names ignoring case and surrounding spaces. Any exception from the
					// lookup or the bridge call is caught and logged, so a bad scene name is never
					// raised to the caller.
					this.bridge.RecallScene(this.scenes.Find((Link scene) => scene.Title.ToLower().Trim() == sceneName.ToLower().Trim()).Id, dynamic, this.transitionTime);
				}
				catch (Exception)
				{
					DiagnosticLog.Error(GroupController.logSource, "SetScene", "Unable to recall scene [{0}]", new object[] { sceneName });
				}
			}
		}

		/// <summary>
		/// Index is 1-based to match the slots filled by Refresh; 0 or any index above the list
		/// count does nothing.
		/// </summary>
		public void RecallSceneByIndex(int index, bool dynamic)
		{
			if (index >= 1 && index <= this.scenes.Count)
			{
				Link scene = this.scenes[index - 1];
				this.bridge.RecallScene(scene.Id, dynamic, this.transitionTime);
			}
		}

		public void RecallSmartScene(string sceneName)
		{
			if (this.groupId != null)
			{
				try
				{
					// Same case-insensitive, trimmed name match as RecallScene, with any exception
					// logged.
					this.bridge.RecallSmartScene(this.smartScenes.Find((Link scene) => scene.Title.ToLower().Trim() == sceneName.ToLower().Trim()).Id);
				}
				catch (Exception)
				{
					DiagnosticLog.Error(GroupController.logSource, "SetSmartScene", "Unable to recall smart scene [{0}]", new object[] { sceneName });
				}
			}
		}

		/// <summary>
		/// 1-based, matching the smart scene slots filled by Refresh; out-of-range indexes do
		/// nothing.
		/// </summary>
		public void RecallSmartSceneByIndex(int index)
		{
			if (index >= 1 && index <= this.smartScenes.Count)
			{
				Link scene = this.smartScenes[index - 1];
				this.bridge.RecallSmartScene(scene.Id);
			}
		}

		/// <summary>
		/// Every controller on the bridge receives each group event, so the id check drops events
		/// that belong to other groups.
		/// </summary>
		public void OnGroupOnOffChanged(object sender, ReadingEventArgs e)
		{
			if (e.Id.Equals(this.groupId))
			{
				if (e.IsOn)
				{
					DiagnosticLog.Debug(this.bridge.debugEnabled, GroupController.logSource, "OnGroupTurnedOnOff", "Group Turned On event raised for group [{0}]", new object[] { this.groupName });
					this.splusGroup.GroupSwitched(true);
				}
				else
				{
					DiagnosticLog.Debug(this.bridge.debugEnabled, GroupController.logSource, "OnGroupTurnedOnOff", "Group Turned Off event raised for group [{0}]", new object[] { this.groupName });
					this.splusGroup.GroupSwitched(false);
				}
			}
		}

		public void OnGroupBrightnessChanged(object sender, ReadingEventArgs e)
		{
			if (e.Id.Equals(this.groupId))
			{
				DiagnosticLog.Debug(this.bridge.debugEnabled, GroupController.logSource, "OnGroupBrightnessChanged", "Group Brightness Changed event raised for group [{0}] with value {1}", new object[] { this.groupName, e.Brightness });
				this.brightness = e.Brightness;
				// Divides by 100 and multiplies by 65535, mapping a 0 to 100 reading onto the full
				// ushort range; for example, 100 gives 65535.
				this.splusGroup.GroupBrightnessChanged((ushort)((e.Brightness / 100) * ushort.MaxValue));
			}
		}

		public void OnGroupSceneChanged(object sender, ReadingEventArgs e)
		{
			// Logs before the id check, so each group controller logs every scene event on the
			// bridge. The match is against groupRid, not the groupId used by the other handlers.
			DiagnosticLog.Debug(this.bridge.debugEnabled, GroupController.logSource, "OnGroupSceneChanged", "Group Scene Changed event raised for group [{0}] with value {1}", new object[] { this.groupName, e.SceneName });
			if (e.Id.Equals(this.groupRid))
			{
				this.splusGroup.GroupSceneChanged(e.SceneName);
			}
		}
	}
}
