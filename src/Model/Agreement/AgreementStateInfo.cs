using Newtonsoft.Json;

namespace Fennorio.AdobeSign.Model.Agreement
{
    /// <summary>
    /// Body of an agreement state update.
    /// </summary>
    public class AgreementStateInfo
    {
        [JsonProperty(PropertyName = "state")]
        public string State { get; set; }
    }
}
