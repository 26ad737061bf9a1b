using Newtonsoft.Json;
using System.Text;

namespace Fennorio.AdobeSign.Model.LibraryDocument
{
    /// <summary>
    /// Paging state of a library document listing. Pass NextCursor as the cursor argument of
    /// GetLibraryDocuments to fetch the following page.
    /// </summary>
    public class PageInfo
    {
        /// <summary>
        /// The JSON name, not the property name, must match the service field.
        /// </summary>
        [JsonProperty(PropertyName = "nextCursor")]
        public string NextCursor { get; set; }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class PageInfo {\n");
            sb.Append("  NextCursor: ").Append(NextCursor).Append("\n");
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
