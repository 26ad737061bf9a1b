using Newtonsoft.Json;

namespace Fennorio.AdobeSign.Model.Agreement
{
    /// <summary>
    /// The caller's own id for an agreement.
    /// </summary>
    public class ExternalId
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
    }
}
