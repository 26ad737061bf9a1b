using Newtonsoft.Json;
using System.Collections.Generic;

namespace Fennorio.AdobeSign.Model.Agreement
{
    /// <summary>
    /// The signing URLs of one signer set.
    /// </summary>
    public class SigningUrlSetInfo
    {
        [JsonProperty(PropertyName = "signingUrls")]
        public List<SigningUrl> SigningUrls { get; set; }
    }
}
