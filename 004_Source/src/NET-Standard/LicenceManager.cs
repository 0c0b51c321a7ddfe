/*
 * Keeps one licence state shared by every module on the processor. Static settings can be set by
 * any caller, and one instance holds the status, trial flag, offline key, allowed count and an
 * attempt counter. ApplyStatus and RecordOfflineKey change the status through SetStatus, and
 * StartTrial and StopTrial change the trial flag. Each real change calls the licence-state handler
 * with both values. Attempts are counted under a lock and cleared by ResetCount, which then calls
 * the count-reset handler.
 */
using System;
using Crestron.SimplSharp;

namespace pelvaVia
{
    /// <summary>
    /// Holds the product's licence state for every module instance on the processor.
    /// The module contacts no licence server: the status is NoContact unless a good offline key was recorded.
    /// </summary>
    internal sealed class LicenceManager
    {
        static LicenceManager instance = new LicenceManager();
        static string appKey = string.Empty;
        static string productId = string.Empty;
        static string salt = string.Empty;
        static bool limitEnabled;
        public static bool TrialEnabled;

        CCriticalSection stateLock = new CCriticalSection();
        LicenceStatus status = LicenceStatus.NoContact;
        bool trialActive;
        /// <summary>
        /// Null means no key is recorded. ApplyStatus reads only whether it is null, and only
        /// RecordOfflineKey(null) sets it back to null.
        /// </summary>
        string offlineKey;
        int attempts;
        int count;
        EventHandler<SensorStateArgs> licenceStateChanged;
        EventHandler countReset;

        public static LicenceManager GetInstance() { return instance; }

        public static string GetAppKey() { return appKey; }
        public static void SetAppKey(string value) { appKey = value; }
        public static string GetProductId() { return productId; }
        public static void SetProductId(string value) { productId = value; }
        public static string GetSalt() { return salt; }
        public static void SetSalt(string value) { salt = value; }
        public static bool IsLimitEnabled() { return limitEnabled; }
        public static void SetLimitEnabled(bool value) { limitEnabled = value; }

        public EventHandler<SensorStateArgs> GetLicenceStateChanged() { return licenceStateChanged; }
        /// <summary>
        /// These setters replace any handler set before instead of adding to it, and null turns the
        /// event off.
        /// </summary>
        public void SetLicenceStateChanged(EventHandler<SensorStateArgs> value) { licenceStateChanged = value; }
        public EventHandler GetCountReset() { return countReset; }
        public void SetCountReset(EventHandler value) { countReset = value; }

        public LicenceStatus GetStatus() { return status; }

        /// <summary>The count the licence allows; 0 without an answer from a licence server.</summary>
        public int GetCount() { return count; }

        public bool IsTrialActive() { return trialActive; }

        /// <summary>Takes the licence server's answer (null: none) and sets the status from it and the recorded offline key.</summary>
        public void ApplyStatus(ApiResponse3 response)
        {
            // Example: Data.Count 5 gives count 5, and a null response or null Data gives 0. The
            // response never changes the status, which follows offlineKey alone.
            count = (response != null && response.Data != null) ? response.Data.Count : 0;
            SetStatus(offlineKey != null ? LicenceStatus.Valid : LicenceStatus.NoContact);
        }

        public void RecordOfflineKey(string key)
        {
            offlineKey = key;
            // The key is not checked or normalized here, so any string gives Valid.
            // RecordOfflineKey(null) also gives Valid now, but the next ApplyStatus turns it to
            // NoContact.
            SetStatus(LicenceStatus.Valid);
        }

        public void StartTrial()
        {
            if (TrialEnabled && !trialActive)
            {
                trialActive = true;
                RaiseStateChanged();
            }
        }

        public void StopTrial()
        {
            if (trialActive)
            {
                trialActive = false;
                RaiseStateChanged();
            }
        }

        /// <summary>Counts one more module instance and returns the count.</summary>
        public int RecordAttempt()
        {
            stateLock.Enter();
            try
            {
                // The first call after start or ResetCount returns 1. Doing the increment and the
                // read under the lock gives concurrent callers distinct numbers.
                attempts++;
                return attempts;
            }
            finally
            {
                stateLock.Leave();
            }
        }

        public void ResetCount()
        {
            stateLock.Enter();
            try
            {
                attempts = 0;
            }
            finally
            {
                stateLock.Leave();
            }
            // The handler runs after the lock is left, so other threads calling RecordAttempt are
            // not held while it runs.
            if (countReset != null)
            {
                countReset(this, EventArgs.Empty);
            }
        }

        public string GetMacAddress()
        {
            return CrestronEthernetHelper.GetEthernetParameter(CrestronEthernetHelper.ETHERNET_PARAMETER_TO_GET.GET_MAC_ADDRESS, 0);
        }

        public static string NormalizeKey(string key)
        {
            // Example: " ab-cd 12 " gives "ABCD12", because dashes and spaces inside the key are
            // removed too. A null key throws NullReferenceException.
            return key.Trim().Replace("-", string.Empty).Replace(" ", string.Empty).ToUpper();
        }

        void SetStatus(LicenceStatus value)
        {
            if (status != value)
            {
                status = value;
                RaiseStateChanged();
            }
        }

        void RaiseStateChanged()
        {
            // With no handler set, changes are kept but nobody is told, and a handler set later
            // gets no earlier change.
            if (licenceStateChanged != null)
            {
                // SetStatus and both trial methods come here, so each event carries the current
                // trial flag and status together, not only the part that changed.
                SensorStateArgs args = new SensorStateArgs();
                args.IsEnabled(trialActive);
                args.Reading(status);
                licenceStateChanged(this, args);
            }
        }
    }
}
