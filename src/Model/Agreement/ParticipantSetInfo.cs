using Newtonsoft.Json;
using System.Collections.Generic;

namespace Fennorio.AdobeSign.Model.Agreement
{
    /// <summary>
    /// One set of participants of an agreement, with its role and signing order.
    /// </summary>
    public class ParticipantSetInfo
    {
        [JsonProperty(PropertyName = "memberInfos")]
        public List<ParticipantSetMemberInfo> MemberInfos { get; set; }

        [JsonProperty(PropertyName = "order")]
        public int Order { get; set; }

        [JsonProperty(PropertyName = "role")]
        public string Role { get; set; }
    }
}
