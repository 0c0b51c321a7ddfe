namespace pelvaVia
{
    /// <summary>
    /// Base for devices that report a battery level. A subclass must set deviceId before
    /// RequestState, or RequestState only logs an error.
    /// </summary>
    abstract class BatteryDevice : HueDeviceBase
    {
        protected string deviceId;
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

        //CONNECTS THE APPROPRIATE EVENT HANDLER HERE
        protected override void OnInitialise()
        {
            // Adds to any handler already registered instead of replacing it, so several devices
            // can share the bridge's one battery handler. Each device filters by its own deviceId.
            // Running this twice registers the handler twice.
            GetBridge().SetBatteryHandler(GetBridge().GetBatteryHandler() + new HueBridgeClient.BatteryEventHandler(OnBatteryLevelChanged));
        }
        public override void RequestState()
        {
            if (deviceId != null)
            {
                GetBridge().RequestBatteryState(deviceId, new CodeEventHandler(ApplyBatteryState));
                return;
            }
            DiagnosticLog.Error(GetLogSource(), "GetState", "This device has no ID yet - Check the bridge has been initialised");
        }

        void ApplyBatteryState(CodeEventArgs cached)
        {
            // Sends the cached reply through the live-event path with a null sender, so it passes
            // the same id filter.
            OnBatteryLevelChanged(null, cached);
        }

        public void OnBatteryLevelChanged(object sender, CodeEventArgs e)
        {
            // With deviceId null nothing matches. e.Id itself must not be null, or Equals throws.
            if (e.Id.Equals(deviceId))
            {
                GetSplusDevice().BatteryLevelUpdated((ushort)e.BatteryLevel);
                DiagnosticLog.Debug(GetBridge().debugEnabled, GetLogSource(), "OnBatteryLevelUpdated", "Battery Level Update event raised for device [{0}]", GetDeviceName());
            }
        }
    }
}
