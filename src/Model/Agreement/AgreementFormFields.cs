using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text;

namespace Fennorio.AdobeSign.Model.Agreement
{
    /// <summary>
    /// Wraps the form field list of an agreement under the JSON key "fields".
    /// </summary>
    public class AgreementFormFields
    {
        [JsonProperty(PropertyName = "fields")]
        public List<FormField> Fields { get; set; }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class AgreementFormFields {\n");
            // A List prints as its type name, not its items. Use ToJson to see the individual
            // fields.
            sb.Append("  Fields: ").Append(Fields).Append("\n");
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
