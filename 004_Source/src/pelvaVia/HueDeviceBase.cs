/*
 * Base for devices bound to a bridge. Initialise records the device object and name, Refresh
 * resolves the bridge by id through BridgeRegistry, and EnsureInitialised runs the subclass's
 * OnInitialise once. Subclasses supply OnInitialise and RequestState and read the stored values
 * through the protected accessors.
 */
using Crestron.SimplSharp;
using Newtonsoft.Json;

namespace pelvaVia
{
    abstract class HueDeviceBase
    {
        protected abstract void OnInitialise();
        protected string GetBridgeId() {return bridgeId;}
        protected void SetBridgeId(string value) {bridgeId = value;}
        protected string GetDeviceName() {return deviceName;}
        protected void SetDeviceName(string value) {deviceName = value;}
        protected HueBridgeClient GetBridge() {return bridge;}
        protected void SetBridge(HueBridgeClient value) {bridge = value;}
        protected string GetLogSource() {return logSource;}
        protected void SetLogSource(string value) {logSource = value;}
        protected Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusDevice GetSplusDevice() {return splusDevice;}
        protected void SetSplusDevice(Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusDevice value) {splusDevice = value;}
        public virtual void Initialise(Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusDevice device, string name)
        {
            SetSplusDevice(device);
            SetDeviceName(name);
        }
        protected string Description;
        public virtual bool Refresh(string id)
        {
            SetBridgeId(id);
            // The lookup result is stored even when it is null, so a failed Refresh replaces any
            // bridge found earlier and GetBridge then returns null.
            SetBridge(BridgeRegistry.GetBridge(GetBridgeId()));
            if (GetBridge() == null)
            {
                DiagnosticLog.Error(GetLogSource(), "Refresh", "Failure to find bridge id [{0}] for [{1}]. Cannot continue", id, GetDeviceName());
                return false;            }
            return true;        }
        private bool initialised;
        private string bridgeId;
        public abstract void RequestState();
        private string deviceName;
        private HueBridgeClient bridge;
        private string logSource;
        private Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusDevice splusDevice;
        /// <summary>
        /// The lock is static, so initialisation of every device instance passes through one shared
        /// lock, while the initialised flag belongs to each instance.
        /// </summary>
        private static CCriticalSection initialiseLock = new CCriticalSection();
        public void EnsureInitialised()
        {
            try
            {
                initialiseLock.Enter();
                if (!initialised)
                {
                    // If OnInitialise throws, the flag stays false and the next call tries again;
                    // the finally block still releases the lock.
                    OnInitialise();
                    initialised = true;
                }
            }
            finally
            {
                initialiseLock.Leave();
            }
        }
    }
}
