using Newtonsoft.Json;
using System.Collections.Generic;

namespace Fennorio.AdobeSign.Model.LibraryDocument
{
    /// <summary>
    /// One page of the library documents (templates) of the account.
    /// </summary>
    public class LibraryDocuments
    {
        [JsonProperty(PropertyName = "libraryDocumentList")]
        public List<LibraryDocument> LibraryDocumentList { get; set; }

        [JsonProperty(PropertyName = "page")]
        public PageInfo Page { get; set; }
    }
}
