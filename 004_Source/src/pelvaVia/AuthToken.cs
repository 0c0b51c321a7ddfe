/*
 * Holds one OAuth token record. Newtonsoft.Json fills it from snake_case keys such as access_token
 * and expires_at, and each property simply reads and writes its private field.
 */
using Crestron.SimplSharp;

namespace pelvaVia
{
    sealed class AuthToken
    {
        [Newtonsoft.Json.JsonProperty("o_auth_id")] public string OAuthId { get { return oAuthId; } set { oAuthId = value; } }
        private string oAuthId;
        [Newtonsoft.Json.JsonProperty("access_token")] public string AccessToken { get { return accessToken; } set { accessToken = value; } }
        private string accessToken;
        /// <summary>
        /// This is nullable, so a record without expires_at deserialises to null rather than zero.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("expires_at")] public long? ExpiresAt { get { return expiresAt; } set { expiresAt = value; } }
        private long? expiresAt;
        [Newtonsoft.Json.JsonProperty("region")] public string Region { get { return region; } set { region = value; } }
        private string region;
    }
}
