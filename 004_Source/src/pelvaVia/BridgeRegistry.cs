using System;
using Crestron.SimplSharp;
/// <summary>
/// SimplSharp Library with for all Devices/Types/Integrations
/// Philips Hue
/// </summary>
namespace pelvaVia
{

    /// <summary>
    /// Process-wide map from a trimmed IP or Id to its bridge client. Every read and write goes
    /// through bridgeLock.
    /// </summary>
    static class BridgeRegistry
    {
        static System.Collections.Generic.Dictionary<string, HueBridgeClient> bridges = new System.Collections.Generic.Dictionary<string, HueBridgeClient>();
        static CCriticalSection bridgeLock = new CCriticalSection();
        /// <summary>
        /// Adds a bridge to our map
        /// </summary>
        /// <param name="IpOrId"></param>
        /// <param name="bridge"></param>
        internal static void RegisterBridge(string IpOrId, HueBridgeClient bridge)
        {
            try
            {
                // Keys are stored trimmed, so a name with surrounding spaces maps to the same
                // entry as the bare one.
                IpOrId = IpOrId.Trim();
                bridgeLock.Enter();
                // A duplicate key replaces the earlier client, so the last registration wins. It
                // logs a warning rather than throwing.
                if (bridges.ContainsKey(IpOrId))
                {
                    DiagnosticLog.Warning("PhilipsHue/HueBridges", "RegisterBridge", "Redefinition of a bridge at ({0}).  This isn't normal", new Object[1] { IpOrId });
                    bridges[IpOrId] = bridge;
                }
                else
                {
                    bridges.Add(IpOrId, bridge);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so the caller gets no sign that registration
                // failed.
                DiagnosticLog.Error("PhilipsHue/HueBridges", "RegisterBridge", "Error Registering Bridge: {0}", new Object[1] { e.Message });
            }
            finally
            {
                bridgeLock.Leave();
            }
        }
        /// <summary>
        /// Gets a bridge if available or null if it doesn't exist.
        /// This may happen if the state of the bridge has changed and this integration is still in use...in that case users should restart.
        /// Edits to the data file will have moved the units.
        /// </summary>
        /// <param name="IpOrId">IP address or Id of the bridge</param>
        /// <returns>The Bridge object or null if it doesn't exist</returns>
        internal static HueBridgeClient GetBridge(string IpOrId)
        {
            try
            {
                // Trimmed the same way as in RegisterBridge so lookups match the stored keys.
                IpOrId = IpOrId.Trim();
                bridgeLock.Enter();
                if (bridges.ContainsKey(IpOrId))
                {
                    return bridges[IpOrId];
                }
            }
            catch (Exception e)
            {
                DiagnosticLog.Error("PhilipsHue/HueBridges", "GetBridge", "Error Getting Bridge: {0}", new Object[1] { e.Message });
            }
            finally
            {
                bridgeLock.Leave();
            }
            // Reached for an unknown key or after a logged error, so callers must handle null.
            return null;
        }

        /// <summary>
        /// Disposes the shared lock and clears the field. A second call sees null and does nothing.
        /// </summary>
        internal static void Reset()
        {
            if (bridgeLock != null)
            {
                bridgeLock.Dispose();
                bridgeLock = null;
            }
        }
    }
}
