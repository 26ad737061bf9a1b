using Newtonsoft.Json;

namespace Fennorio.AdobeSign.Model.Agreement
{
    /// <summary>
    /// An agreement as the service reports it.
    /// </summary>
    public class AgreementInfo
    {
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
    }
}
