/*
 * Wraps the shared LicenceManager instance and reports this module's licence state to one
 * subscriber. The constructor writes the static settings before its first GetInstance call,
 * subscribes to the manager's state-changed and count-reset events, and stores the value returned
 * by RecordAttempt. Manager events and ApplyOfflineKey both end in NotifyChanged, which packs
 * activity, trial, count and status into a SensorStateArgs for the handler set through
 * SetChangedHandler. ApplyOfflineKey checks a key against an MD5 digest of the app key, MAC
 * address and salt. Dispose detaches both handlers and then resets the count.
 */
using System;
using System.Text;
using Crestron.SimplSharp.Cryptography;

namespace pelvaVia
{
    /// <summary>
    /// Tracks the licence state of the module and raises a notification when it changes.
    /// </summary>
    internal sealed class LicenceMonitor : IDisposable
    {
        /// <summary>
        /// Result of the last offline-key check; only SetLicensed writes it, and only
        /// ApplyOfflineKey calls SetLicensed.
        /// </summary>
        bool _isLicensed;
        /// <summary>
        /// Holds a single subscriber: SetChangedHandler replaces it rather than combining, and
        /// while it is null NotifyChanged does nothing.
        /// </summary>
        EventHandler<SensorStateArgs> _changedHandler;
        /// <summary>
        /// The value RecordAttempt returned at construction or at the latest count reset; IsActive
        /// compares it with the manager's count when the limit is enabled.
        /// </summary>
        int _remainingDays;

        public LicenceMonitor(string appKey, string productId, string salt, bool limitEnabled, bool trialEnabled)
        {
            LicenceManager.SetAppKey(appKey);
            LicenceManager.SetProductId(productId);
            LicenceManager.SetSalt(salt);
            LicenceManager.SetLimitEnabled(limitEnabled);
            LicenceManager.TrialEnabled = trialEnabled;

            LicenceManager manager = LicenceManager.GetInstance();
            // The event is combined through its getter and setter; Dispose removes an equal
            // delegate built over the same method and instance, which delegate subtraction
            // matches.
            manager.SetLicenceStateChanged(manager.GetLicenceStateChanged() + new EventHandler<SensorStateArgs>(OnLicenceStateChanged));

            LicenceManager countManager = LicenceManager.GetInstance();
            countManager.SetCountReset(countManager.GetCountReset() + new EventHandler(OnCountReset));

            SetRemainingDays(LicenceManager.GetInstance().RecordAttempt());
        }

        public EventHandler<SensorStateArgs> GetChangedHandler()
        {
            return _changedHandler;
        }

        public void SetChangedHandler(EventHandler<SensorStateArgs> handler)
        {
            _changedHandler = handler;
        }

        public bool IsLicensed()
        {
            return _isLicensed;
        }

        void SetLicensed(bool licensed)
        {
            // Notifies only on a real transition, so a second successful key entry raises no
            // event.
            if (_isLicensed != licensed)
            {
                _isLicensed = licensed;
                NotifyChanged();
            }
        }

        public bool IsActive()
        {
            // Offline licensing counts only while the manager reports neither revoked nor expired;
            // for example, expired status with _isLicensed true gives false.
            bool licensed = IsLicensed()
                && LicenceManager.GetInstance().GetStatus() != LicenceStatus.LicenceRevoked
                && LicenceManager.GetInstance().GetStatus() != LicenceStatus.LicenceExpired;
            // The conditional binds looser than ||, so this reads (status Valid or trial running)
            // ? true : licensed, and offline licensing decides only the remaining cases.
            bool active = LicenceManager.GetInstance().GetStatus() == LicenceStatus.Valid || IsInTrial() ? true : licensed;

            if (LicenceManager.IsLimitEnabled())
            {
                // With the limit on, the stored value must not exceed the current count: stored 3
                // with count 5 stays active, stored 6 with count 5 does not.
                return active && GetRemainingDays() <= LicenceManager.GetInstance().GetCount();
            }

            return active;
        }

        public void NotifyChanged()
        {
            if (GetChangedHandler() != null)
            {
                EventHandler<SensorStateArgs> handler = GetChangedHandler();
                SensorStateArgs args = new SensorStateArgs();
                // The sensor-style fields carry licence values: HasMotion gets the active flag,
                // IsEnabled the trial flag, LightLevel the count and Reading the status.
                args.HasMotion(IsActive());
                args.IsEnabled(LicenceManager.GetInstance().IsTrialActive());
                args.LightLevel(GetDaysRemaining());
                args.Reading(GetLicenceState());
                handler(this, args);
            }
        }

        void OnLicenceStateChanged(object sender, SensorStateArgs e)
        {
            NotifyChanged();
        }

        public bool IsInTrial()
        {
            return LicenceManager.GetInstance().IsTrialActive();
        }

        public LicenceStatus GetLicenceState()
        {
            return LicenceManager.GetInstance().GetStatus();
        }

        public int GetDaysRemaining()
        {
            return LicenceManager.GetInstance().GetCount();
        }

        public void ApplyOfflineKey(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            // Refreshes the status first; if it then reads Valid the key is not examined and
            // _isLicensed is left unchanged.
            LicenceManager.GetInstance().ApplyStatus(null);

            if (LicenceManager.GetInstance().GetStatus() == LicenceStatus.Valid)
            {
                return;
            }

            if (LicenceManager.GetInstance().GetStatus() == LicenceStatus.LicenceRevoked)
            {
                DiagnosticLog.Error(LicenceManager.GetProductId(), "ApplyOfflineKey", "Offline key verification failed - Licence is revoked");
                return;
            }

            key = LicenceManager.NormalizeKey(key);

            MD5 md5 = MD5.Create();
            // App key and salt are lowercased and trimmed, the MAC only lowercased, and the joined
            // string is hashed as ASCII bytes.
            string source = string.Format("{0}{1}{2}",
                LicenceManager.GetAppKey().ToLower().Trim(),
                LicenceManager.GetInstance().GetMacAddress().ToLower(),
                LicenceManager.GetSalt().ToLower().Trim());
            byte[] hash = md5.ComputeHash(Encoding.ASCII.GetBytes(source));

            // Placeholder alphabet for encoding each nibble of the key; set to the product's own.
            char[] alphabet = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

            string expected = string.Empty;
            // Builds 32 characters from the 16-byte digest, high nibble on even i and low nibble
            // on odd i; a byte 0x3C yields alphabet[3] then alphabet[12].
            for (int i = 0; i < 32; i++)
            {
                expected = string.Concat(expected, alphabet[i % 2 == 0 ? hash[i / 2] >> 4 : hash[i / 2] & 15]);
            }

            // Compared exactly, so any case or character difference after NormalizeKey fails.
            if (expected == key)
            {
                DiagnosticLog.Info(LicenceManager.GetProductId(), "ApplyOfflineKey", "Offline key applied successfully!");

                if (LicenceManager.GetInstance().IsTrialActive())
                {
                    DiagnosticLog.Info(LicenceManager.GetProductId(), "TrialState", "Elevating from trial state to valid offline key.");
                    // The trial is stopped before the licensed flag is raised and the key
                    // recorded.
                    LicenceManager.GetInstance().StopTrial();
                }

                SetLicensed(true);
                LicenceManager.GetInstance().RecordOfflineKey(key);
                return;
            }

            DiagnosticLog.Info(LicenceManager.GetProductId(), "ApplyOfflineKey", "Invalid offline key entered for MAC Address : {0}", LicenceManager.GetInstance().GetMacAddress());
            // A mismatch starts a trial and clears the licensed flag, notifying if it was set.
            LicenceManager.GetInstance().StartTrial();
            SetLicensed(false);
        }

        public int GetRemainingDays()
        {
            return _remainingDays;
        }

        void SetRemainingDays(int days)
        {
            _remainingDays = days;
        }

        void OnCountReset(object sender, EventArgs e)
        {
            // Each count reset records a fresh attempt and replaces the stored value.
            SetRemainingDays(LicenceManager.GetInstance().RecordAttempt());
        }

        public void Dispose()
        {
            LicenceManager manager = LicenceManager.GetInstance();
            manager.SetLicenceStateChanged(manager.GetLicenceStateChanged() - new EventHandler<SensorStateArgs>(OnLicenceStateChanged));

            LicenceManager countManager = LicenceManager.GetInstance();
            countManager.SetCountReset(countManager.GetCountReset() - new EventHandler(OnCountReset));

            // Runs after both handlers are detached.
            LicenceManager.GetInstance().ResetCount();
        }
    }
}
