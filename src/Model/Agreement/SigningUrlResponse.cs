using Newtonsoft.Json;
using System.Collections.Generic;

namespace Fennorio.AdobeSign.Model.Agreement
{
    /// <summary>
    /// The signing URLs of an agreement, one set per signer set.
    /// </summary>
    public class SigningUrlResponse
    {
        [JsonProperty(PropertyName = "signingUrlSetInfos")]
        public List<SigningUrlSetInfo> SigningUrlSetInfos { get; set; }
    }
}
