/*
 * Holds the mutable state for one bridge connection as getter and setter pairs, with no
 * validation, defaults or locking, so callers must keep the flags, timestamps, retry count and
 * token list consistent with one another.
 */
using System;
using System.Collections.Generic;
using Crestron.SimplSharp;
using Newtonsoft.Json;

namespace pelvaVia
{
    sealed class BridgeSession
    {
        private LicenceStatus client;
        public LicenceStatus GetClient() {return client;}        
        public void SetClient(LicenceStatus value) {client = value;}
        private int retryCount;
        public int GetRetryCount() {return retryCount;}        
        public void SetRetryCount(int value) {retryCount = value;}
        private bool connected;
        public bool GetConnected() {return connected;}        
        public void SetConnected(bool value) {connected = value;}
        private System.DateTime lastRefreshed;
        public System.DateTime GetLastRefreshed() {return lastRefreshed;}        
        public void SetLastRefreshed(System.DateTime value) {lastRefreshed = value;}
        private System.DateTime expiryTime;
        public System.DateTime GetExpiryTime() {return expiryTime;}        
        public void SetExpiryTime(System.DateTime value) {expiryTime = value;}
        /// <summary>
        /// The list is stored by reference: SetTokens keeps the caller's list and GetTokens returns
        /// that same list, so changes made through either are shared. It is null until it is set.
        /// </summary>
        private System.Collections.Generic.List<AuthToken> tokens;
        public System.Collections.Generic.List<AuthToken> GetTokens() {return tokens;}        
        public void SetTokens(System.Collections.Generic.List<AuthToken> value) {tokens = value;}
    }
}
