/*
 * Holds an error body read from JSON, where the service may fill either error or code and either
 * message or error_description, and picks whichever is present.
 */
using Newtonsoft.Json;

namespace AdobeSign.Model
{
    public class ApiError
    {
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "error")]
        public string Error { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "error_description")]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Error wins when both are set and Code is the fallback; null comes back when neither is
        /// set, and GetDescription works the same way.
        /// </summary>
        public string GetError() {
            return Error ?? Code;
        }
        
        public string GetDescription() {
            return Message ?? ErrorDescription;
        }
    }
}
