/*
 * Represents one bridge sensor in the SIMPL+ program, tying up to four bridge sensor ids (motion,
 * light level, temperature, contact) to a single device name and forwarding the bridge's events to
 * the SIMPL+ device. Refresh must succeed first: it fills the ids from the bridge, and until then
 * every handler and request has empty ids to match against. Battery reporting comes from
 * BatteryDevice through the inherited deviceId. Refresh also fills that id.
 */
using System;

namespace pelvaVia
{
    sealed class MultiSensor : BatteryDevice, IBridgeListener
    {
        /// <summary>
        /// All four ids start empty and are filled only by Refresh. A sensor without one of these
        /// parts keeps an empty id, so events for that part never match.
        /// </summary>
        string motionId = string.Empty;
        string lightLevelId = string.Empty;
        string temperatureId = string.Empty;
        string contactId = string.Empty;
        //Constructor
        public MultiSensor()
        {
            SetLogSource("PhilipsHue/Sensor");
        }
        /// <SUMMARY>
        /// Initialiser, called by Initialisers of Inheriting Classes above this Level
        /// </SUMMARY>
        /// <PARAM NAME="SIMPLSHARPDEVICE">The SimplSharp Device Object that is associated with this Module</PARAM>
        /// <PARAM NAME="DEVICEID">The Device Id in the XML Device List file, for reference purposes</PARAM>
        public override void Initialise(Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusDevice SIMPLSHARPDEVICE, string DEVICEID)
        {
            //Mandatory Step 1: 
            //Call the Base Object's (common functions for all devices) Initialiser
            base.Initialise(SIMPLSHARPDEVICE, DEVICEID);
        }
        public override bool Refresh(string bridgeId)
        {
            if (base.Refresh(bridgeId))
            {
                // The out arguments overwrite Description, the four sensor ids and the inherited
                // battery deviceId in a single call.
                if (GetBridge().TryGetSensor(GetDeviceName(), out Description, out motionId, out lightLevelId, out temperatureId, out deviceId, out contactId))
                {
                    // Runs only after the ids are known, so the handlers added in OnInitialise
                    // have ids to filter on.
                    EnsureInitialised();
                    return true;
                }
                else
                {
                    DiagnosticLog.Error(GetLogSource(), "Refresh", "Unable to refresh sensor [{0}] info - it isn't defined on the bridge", GetDeviceName());
                }
            }
            // False covers both a failed base refresh and a sensor name the bridge does not know.
            return false;
        }
        //CONNECTS THE APPROPRIATE EVENT HANDLER HERE
        protected override void OnInitialise()
        {
            // Adds the battery handler from BatteryDevice before the sensor handlers.
            base.OnInitialise();
            // Each handler is added to the bridge's shared delegate, so every sensor instance on
            // that bridge receives every event and each one keeps only events whose id is its own.
            GetBridge().SetMotionHandler(GetBridge().GetMotionHandler() + new HueBridgeClient.SensorEventHandler(OnMotionDetected));
            GetBridge().SetSensorEnabledHandler(GetBridge().GetSensorEnabledHandler() + new HueBridgeClient.SensorEventHandler(OnSensorEnabled));
            GetBridge().SetLightLevelHandler(GetBridge().GetLightLevelHandler() + new HueBridgeClient.SensorEventHandler(OnLightLevelChanged));
            GetBridge().SetSensorTemperatureHandler(GetBridge().GetSensorTemperatureHandler() + new HueBridgeClient.SensorEventHandler(OnTemperatureChanged));
            GetBridge().SetContactHandler(GetBridge().GetContactHandler() + new HueBridgeClient.SensorEventHandler(OnContactChanged));
        }

        public override void RequestState()
        {
            // Requests battery state first, through deviceId. That call logs its own error if
            // deviceId is null, so both errors can appear for an unrefreshed sensor.
            base.RequestState();
            // Only stops when all four ids are empty. A sensor with just some parts still sends
            // its request with the empty ids.
            if (String.IsNullOrEmpty(motionId) && String.IsNullOrEmpty(lightLevelId) && String.IsNullOrEmpty(temperatureId) && String.IsNullOrEmpty(contactId))
            {
                DiagnosticLog.Error(GetLogSource(), "GetState", "This device has no ID yet - Check the bridge has been initialised");
                return;
            }
            GetBridge().RequestSensorState(motionId, lightLevelId, temperatureId, contactId, delegate(StateEventArgs sensorState)
                {
                    //Update the state of all 4
                    ApplyState(sensorState);
                });
        }
        //Called to update NON BATTERY states
        void ApplyState(StateEventArgs cached)
        {
            // Motion is not replayed here, so a state refresh never raises MotionSensorTriggered.
            // Only enabled, light level, temperature and contact are pushed.
            OnSensorEnabled(null, cached);
            OnLightLevelChanged(null, cached);
            OnTemperatureChanged(null, cached);
            OnContactChanged(null, cached);
        }
        //Switches the sensor on
        public void SwitchOn()
        {
            // Enabling and disabling go through the motion id only. When it is empty, nothing is
            // sent.
            if (!String.IsNullOrEmpty(motionId))
            {
                GetBridge().SwitchSensorOn(motionId);
            }
        }
        //Switches the sensor off
        public void SwitchOff()
        {
            if (!String.IsNullOrEmpty(motionId))
            {
                GetBridge().SwitchSensorOff(motionId);
            }
        }
        //Event handlers - Update the SIMPL+ Variables too
        public void OnMotionDetected(object sender, StateEventArgs e)
        {
            if (e.Id.Equals(motionId))
            {//It's my id
                GetSplusDevice().MotionSensorTriggered();
                DiagnosticLog.Debug(GetBridge().debugEnabled, GetLogSource(), "OnMotionDetected", "Motion Detected event raised for sensor [{0}]", GetDeviceName());
            }
        }
        public void OnSensorEnabled(object sender, StateEventArgs e)
        {
            // The enabled flag is matched against motionId, not against a separate id.
            if (e.Id.Equals(motionId))
            {//It's my id
                GetSplusDevice().SensorIsEnabled(e.IsEnabled);
                DiagnosticLog.Debug(GetBridge().debugEnabled, GetLogSource(), "OnSensorIsEnabled", "Sensor Is Enabled event raised for sensor [{0}]", GetDeviceName());
            }
        }
        public void OnLightLevelChanged(object sender, StateEventArgs e)
        {
            if (e.Id.Equals(lightLevelId))
            {//It's my id
                // Clamps the reading to the ushort range before casting, so out-of-range values
                // saturate instead of wrapping. For example, -5 becomes 0 and 70000 becomes 65535.
                GetSplusDevice().LightLevelChanged((ushort)Math.Min(ushort.MaxValue, Math.Max(ushort.MinValue, e.LightLevel)));
                DiagnosticLog.Debug(GetBridge().debugEnabled, GetLogSource(), "OnLightLevelChanged", "On Light Level Changed event raised for sensor [{0}]", GetDeviceName());
            }
        }
        public void OnTemperatureChanged(object sender, StateEventArgs e)
        {
            if (e.Id.Equals(temperatureId))
            {//It's my id
                // Uses the same clamp as light level, so a negative temperature is sent as 0.
                GetSplusDevice().SensorTempUpdated((ushort)Math.Min(ushort.MaxValue, Math.Max(ushort.MinValue, e.Temperature)));
                DiagnosticLog.Debug(GetBridge().debugEnabled, GetLogSource(), "OnSensorTempUpdate", "On Sensor Temp Update event raised for sensor [{0}]", GetDeviceName());
            }
        }
        public void OnContactChanged(object sender, StateEventArgs e)
        {
            if (e.Id.Equals(contactId))
            {//It's my id
                // Passes the contact flag straight through, with no conversion.
                GetSplusDevice().SensorContactUpdated(e.HasContact);
                DiagnosticLog.Debug(GetBridge().debugEnabled, GetLogSource(), "OnContactUpdate", "On Contact Update event raised for sensor [{0}]", GetDeviceName());
            }
        }
    }
}
