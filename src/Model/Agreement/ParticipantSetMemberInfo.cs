using Newtonsoft.Json;

namespace Fennorio.AdobeSign.Model.Agreement
{
    /// <summary>
    /// One member of a participant set.
    /// </summary>
    public class ParticipantSetMemberInfo
    {
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }
    }
}
