using Newtonsoft.Json;

namespace Fennorio.AdobeSign.Model.Agreement
{
    /// <summary>
    /// Email settings of an agreement.
    /// </summary>
    public class EmailOption
    {
        [JsonProperty(PropertyName = "sendOptions")]
        public SendOptions SendOptions { get; set; }
    }
}
