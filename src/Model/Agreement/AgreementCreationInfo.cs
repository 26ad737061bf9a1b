/*
 * Request body for creating an agreement, written by Newtonsoft.Json under the camel-case names in
 * the attributes. The factory tests show that AgreementCreationInfoFactory fills it from an order
 * with one library document, one SIGNER set, state DRAFT, the customer's user id as external id
 * and an expiration time 30 days ahead.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Fennorio.AdobeSign.Model.Agreement
{
    /// <summary>
    /// Body of an agreement creation request.
    /// </summary>
    public class AgreementCreationInfo
    {
        [JsonProperty(PropertyName = "fileInfos")]
        public List<FileInfo> FileInfos { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "participantSetsInfo")]
        public List<ParticipantSetInfo> ParticipantSetsInfo { get; set; }

        [JsonProperty(PropertyName = "signatureType")]
        public string SignatureType { get; set; }

        [JsonProperty(PropertyName = "externalId")]
        public ExternalId ExternalId { get; set; }

        [JsonProperty(PropertyName = "state")]
        public string State { get; set; }

        [JsonProperty(PropertyName = "expirationTime")]
        public string ExpirationTime { get; set; }

        [JsonProperty(PropertyName = "emailOption")]
        public EmailOption EmailOption { get; set; }
    }
}
