using Newtonsoft.Json;

namespace Fennorio.AdobeSign.Model.Agreement
{
    /// <summary>
    /// The URL at which one signer signs.
    /// </summary>
    public class SigningUrl
    {
        [JsonProperty(PropertyName = "esignUrl")]
        public string EsignUrl { get; set; }
    }
}
