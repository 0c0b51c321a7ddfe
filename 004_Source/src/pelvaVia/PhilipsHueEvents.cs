/*
 * Defines the data carriers used with the bridge: a holder for sensor readings, and the JSON
 * shapes of a message list.
 */
using System;
using Crestron.SimplSharp;
using Newtonsoft.Json;
using System.Collections.Generic;
namespace pelvaVia
{
    /// <summary>
    /// Each value has a method pair, a parameterless getter and an overload that takes the new
    /// value.
    /// </summary>
    sealed class SensorStateArgs : EventArgs
    {
        private bool hasMotion, isEnabled;
        private int lightLevel;
        private LicenceStatus reading;
        public bool HasMotion()
        {
            return hasMotion;
        }
        public void HasMotion(bool IsIt)
        {
            this.hasMotion = IsIt;
        }
        public bool IsEnabled()
        {
            return isEnabled;
        }
        public void IsEnabled(bool IsIt)
        {
            this.isEnabled = IsIt;
        }
        public int LightLevel()
        {
            return this.lightLevel;
        }
        public void LightLevel(int gesture)
        {
            this.lightLevel = gesture;
        }
        public LicenceStatus Reading()
        {
            return reading;
        }
        public void Reading(LicenceStatus gestureState)
        {
            this.reading = gestureState;
        }
    }
    sealed class BridgeMessage
    {
        string messageType, message;
        /// <summary>
        /// Maps the JSON key message_type to MessageType for Newtonsoft serialisation.
        /// </summary>
        [JsonProperty("message_type")]
        public string MessageType { get { return messageType; } set { this.messageType = value; } }
        [JsonProperty("message")]
        public string Message { get { return this.message; } set { this.message = value; } }
    }
    sealed class MessageEnvelope
    {
        List<BridgeMessage> messages;
        public MessageEnvelope()
        {
            // Newtonsoft.Json calls this constructor and sets only the keys it finds. An envelope
            // built from JSON without a messages key therefore holds an empty list, not null.
            this.Messages = new List<BridgeMessage>();
        }
        [JsonProperty("messages")]
        public List<BridgeMessage> Messages { get { return messages; } set { this.messages = value; } }
    }
}
