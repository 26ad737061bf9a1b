using Newtonsoft.Json;

namespace Fennorio.AdobeSign.Model.Agreement
{
    /// <summary>
    /// Which emails the service sends to the participants.
    /// </summary>
    public class SendOptions
    {
        [JsonProperty(PropertyName = "completionEmails")]
        public string CompletionEmails { get; set; }

        [JsonProperty(PropertyName = "inFlightEmails")]
        public string InFlightEmails { get; set; }

        [JsonProperty(PropertyName = "initEmails")]
        public string InitEmails { get; set; }
    }
}
