/*
 * Reads and replaces the merge information of an agreement's form fields. Both methods use the
 * same URL, built from the API access point, the version, the agreement id and the form-field and
 * merge-info segments. The read sends a GET, passes the reply through the shared GET polling
 * helper and decodes it with ApiClient. The write checks its required arguments, serializes the
 * body and sends a PUT. Both add the optional user headers only when those arguments are given.
 */
using Fennorio.AdobeSign;
using Fennorio.AdobeSign.Model.Agreement;
#pragma warning disable 1591

namespace Fennorio.AdobeSign
{
    using Lib;
    using System;
    using System.Collections.Generic;
    using System.Net.Http;

    public partial class AgreementsApi
    {
        /// <summary>
        /// The merge info is decoded from the last response the polling helper received. A reply
        /// whose reason phrase stays other than OK can keep the caller waiting for about three
        /// seconds of sleeps before that final response is decoded.
        /// </summary>
        public FormFieldMergeInfo GetMergeInfo(string agreementId, string xApiUser = null, string xOnBehalfOfUser = null)
        {
            String requestPath = ApiClient.ApiAccessPoint + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.ApiVersion + Constants.UrlDelimiterCharacter +
                    Constants.AdobeSignApiEndPoints.Agreements + Constants.UrlDelimiterCharacter + agreementId + Constants.UrlDelimiterCharacter +
                    Constants.AdobeSignApiEndPoints.FormFields + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.MergeInfo;

            // Each call gets a fresh header dictionary from ApiClient, and optional headers are
            // added only for non-null arguments, so an absent argument produces no header at all.
            Dictionary<string, string> headerParams = ApiClient.InitializeRequestHeader();

            if (xApiUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XApiUser, ApiClient.ParameterToString(xApiUser));
            if (xOnBehalfOfUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XOnBehalfOfUser, ApiClient.ParameterToString(xOnBehalfOfUser));

            HttpResponseMessage response = ApiClient.DoHttpGet(requestPath, headerParams);
            response = RetryLogicForAdobeSignGet(response, requestPath, headerParams);
            return ApiClient.ProcessResponse<FormFieldMergeInfo>(response);
        }

        /// <summary>
        /// ifMatch and the body are both required and are checked before any header is built, so a
        /// missing one fails with ApiException 400 and no request is sent. The reply body is never
        /// read: a non-success status becomes an ApplicationException carrying the status and
        /// reason phrase, and success returns nothing.
        /// </summary>
        public void UpdateAgreementMergeInfo(string agreementId, string ifMatch, FormFieldMergeInfo formFieldMergeInfo, string xApiUser = null, string xOnBehalfOfUser = null)
        {
            string requestPath = ApiClient.ApiAccessPoint + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.ApiVersion + Constants.UrlDelimiterCharacter +
               Constants.AdobeSignApiEndPoints.Agreements + Constants.UrlDelimiterCharacter + agreementId + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.FormFields
               + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.MergeInfo;

            if (ifMatch == null)
                throw new ApiException(400, "Missing required parameter 'ifMatch' when calling UpdateAgreementMergeInfo");
            if (formFieldMergeInfo == null)
                throw new ApiException(400, "Missing required parameter 'formFieldMergeInfo' when calling UpdateAgreementMergeInfo");

            Dictionary<string, string> headerParams = ApiClient.InitializeRequestHeader();
            String postBody = null;

            if (xApiUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XApiUser, ApiClient.ParameterToString(xApiUser));
            if (xOnBehalfOfUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XOnBehalfOfUser, ApiClient.ParameterToString(xOnBehalfOfUser));
            if (ifMatch != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.IfMatch, ApiClient.ParameterToString(ifMatch));

            postBody = ApiClient.Serialize(formFieldMergeInfo);
            HttpResponseMessage response = ApiClient.DoHttpPut(requestPath, postBody, headerParams);

            if (!response.IsSuccessStatusCode)
                throw new ApplicationException(response.StatusCode + " " + response.ReasonPhrase);
        }
    }
}
