using Newtonsoft.Json;

namespace Fennorio.AdobeSign.Model.Agreement
{
    /// <summary>
    /// Where a document of an agreement can be downloaded.
    /// </summary>
    public class DocumentUrl
    {
        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }
    }
}
