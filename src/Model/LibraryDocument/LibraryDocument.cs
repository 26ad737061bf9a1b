/*
 * One library document as the service lists it; GetLibraryDocumentID looks up its Id by Name,
 * ignoring case.
 */
using Newtonsoft.Json;

namespace Fennorio.AdobeSign.Model.LibraryDocument
{
    /// <summary>
    /// A library document (template).
    /// </summary>
    public class LibraryDocument
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
