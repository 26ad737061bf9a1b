using Newtonsoft.Json;
using System.Collections.Generic;

namespace Fennorio.AdobeSign.Model.Agreement
{
    /// <summary>
    /// The merge data of an agreement's form fields.
    /// </summary>
    public class FormFieldMergeInfo
    {
        [JsonProperty(PropertyName = "fieldMergeInfos")]
        public List<MergefieldInfo> FieldMergeInfos { get; set; }
    }
}
