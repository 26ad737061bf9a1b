using Newtonsoft.Json;

namespace Fennorio.AdobeSign.Model
{
    /// <summary>
    /// The Access and Refresh token obtained by the API to use for authorization (see API Methods Get Access Token and Refresh Access Token)
    /// </summary>
    public class ApiToken 
    {
        /// <summary>
        /// The Access token type being returned.
        /// </summary>
        [JsonProperty(PropertyName = "token_type")]
        public string TokenType { get; set; }
        /// <summary>
        /// The Access token.
        /// </summary>
        [JsonProperty(PropertyName = "access_token")]
        public string AccessToken { get; set; }
        /// <summary>
        /// The refresh token to use to get a new access token. (Occurs when access token expires)::
        /// </summary>
        [JsonProperty(PropertyName = "refresh_token")]
        public string RefreshToken { get; set; }
        /// <summary>
        /// The number of seconds from the time retrieved the Access Token is valid for.  Default is 3600 (1 hour).  The expire date will be set according to UTC time.  
        /// </summary>
        [JsonProperty(PropertyName = "expires_in")]
        public int ExpiresIn { get; set; }
    }
}
