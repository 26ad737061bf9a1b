using Newtonsoft.Json;
using System.Text;

namespace Fennorio.AdobeSign.Model.Agreement
{
    /// <summary>
    /// Response to agreement creation. Only the id is mapped, and other fields in the body are
    /// ignored.
    /// </summary>
    public class AgreementCreationResponse
    {

        /// <summary>
        /// Bound to the JSON "id". This is the agreement id used by the later merge, status and URL
        /// calls.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class AgreementCreationResponse {\n");
            sb.Append("  Id: ").Append(Id).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Get the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

    }
}
