/*
 * Wraps one HueBridgeClient, created in the constructor, behind methods that take and return
 * SimplSharpString and ushort values, passing each call straight through to the client.
 */
using Crestron.SimplSharp;

namespace Zenvatix.SimplSharp.PhilipsHue.SPlus
{
    public class SPlusBridge
    {
        pelvaVia.HueBridgeClient bridge;

        public SPlusBridge()
        {
            bridge = new pelvaVia.HueBridgeClient();
        }

        /// <summary>
        /// Both SimplSharpString arguments are turned into plain strings before Connect is called.
        /// </summary>
        public void Initialise(SimplSharpString ipAddress, SimplSharpString Licence)
        {
            bridge.Connect(ipAddress.ToString(), Licence.ToString());
        }

        public void Debug(ushort isOn)
        {
            bridge.SetDebug(isOn);
        }

        public void RePair()
        {
            bridge.RePair();
        }

        public ushort IsRegistered()
        {
            return bridge.GetConnectedState();
        }

        public SimplSharpString GetBridgeId()
        {
            return bridge.GetBridgeId();
        }
    }
}
