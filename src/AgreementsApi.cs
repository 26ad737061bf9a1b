/*
 * Wraps the agreements endpoints of a remote REST API. Each public method builds its URL from
 * ApiClient.ApiAccessPoint, the API version and path segments, fills a header dictionary from
 * ApiClient and sends its request through ApiClient. GET calls pass through a polling helper that
 * repeats the request every 250 ms while the reason phrase is not OK. The agreement-info read also
 * keeps polling while the agreement's documents are still unprocessed. Writes send a serialized
 * body, and the state and form-field updates require an If-Match value. Several calls pass their
 * final response to ApiClient.UpdateLastETag.
 */
using Fennorio.AdobeSign.Lib;
using Fennorio.AdobeSign.Model.Agreement;
using Fennorio.Logger;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;

namespace Fennorio.AdobeSign
{
    public partial class AgreementsApi
    {

        /// <summary>
        /// Every method here builds, sends and decodes its requests through this client.
        /// </summary>
        internal ApiClient ApiClient { get; set; }

        public static string UnexpectedError = "unexpected error";

        /// <summary>
        /// The parameter defaults to null, but a null client is rejected with
        /// ArgumentNullException, so callers must always pass one.
        /// </summary>
        public AgreementsApi(ApiClient apiClient = null)
        {
            if (apiClient == null)
            {
                throw new ArgumentNullException(nameof(apiClient));
            }
            else
            {
                this.ApiClient = apiClient;
            }

        }


        /// <summary>
        /// Posts the serialized creation info as JSON to the agreements collection with no polling.
        /// The response is decoded before its ETag is handed to UpdateLastETag.
        /// </summary>
        public AgreementCreationResponse CreateAgreement(AgreementCreationInfo agreementInfo, string xApiUser = null, string xOnBehalfOfUser = null)
        {
            string requestPath = ApiClient.ApiAccessPoint + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.ApiVersion + Constants.UrlDelimiterCharacter +
                Constants.AdobeSignApiEndPoints.Agreements;
            Dictionary<string, string> headerParams = ApiClient.InitializeRequestHeader();
            String postBody = null;

            if (xApiUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XApiUser, ApiClient.ParameterToString(xApiUser));
            if (xOnBehalfOfUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XOnBehalfOfUser, ApiClient.ParameterToString(xOnBehalfOfUser));

            postBody = ApiClient.Serialize(agreementInfo);

            HttpResponseMessage response = ApiClient.DoHttpPost(requestPath, postBody, headerParams, Constants.ApiRequestHeaders.ContentTypeValueJson);

            AgreementCreationResponse finalResponse = ApiClient.ProcessResponse<AgreementCreationResponse>(response);
            // This runs after decoding, so if ProcessResponse throws on the reply, UpdateLastETag
            // is never reached for it.
            ApiClient.UpdateLastETag(response);
            return finalResponse;
        }

        /// <summary>
        /// An ifNoneMatch value is sent as a conditional header. The result comes from
        /// RetryLogicForGetAgreementInfo, which may issue several GETs, so the returned info
        /// belongs to the last attempt.
        /// </summary>
        public AgreementInfo GetAgreementInfo(string agreementId, string xApiUser = null, string xOnBehalfOfUser = null, string ifNoneMatch = null)
        {
            String requestPath = ApiClient.ApiAccessPoint + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.ApiVersion + Constants.UrlDelimiterCharacter +
                    Constants.AdobeSignApiEndPoints.Agreements + Constants.UrlDelimiterCharacter + agreementId;
            Dictionary<string, string> headerParams = ApiClient.InitializeRequestHeader();

            if (xApiUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XApiUser, ApiClient.ParameterToString(xApiUser));
            if (xOnBehalfOfUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XOnBehalfOfUser, ApiClient.ParameterToString(xOnBehalfOfUser));
            if (ifNoneMatch != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.IfNoneMatch, ApiClient.ParameterToString(ifNoneMatch));

            HttpResponseMessage response = ApiClient.DoHttpGet(requestPath, headerParams);
            return RetryLogicForGetAgreementInfo(response, requestPath, headerParams);
        }

        /// <summary>
        /// Each optional query value is added only when supplied, and the nullable flags are turned
        /// into text through ParameterToString.
        /// </summary>
        public DocumentUrl GetCombinedDocumentUrl(string agreementId, bool? attachSupportingDocuments = default(bool?), bool? attachAuditReport = default(bool?), string versionId = default(string), string participantId = default(string),
                                                    string xApiUser = null, string xOnBehalfOfUser = null)
        {
            String requestPath = ApiClient.ApiAccessPoint + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.ApiVersion + Constants.UrlDelimiterCharacter +
                    Constants.AdobeSignApiEndPoints.Agreements + Constants.UrlDelimiterCharacter + agreementId + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.CombinedDocumentUrl;

            var queryParams = new Dictionary<string, string>();
            Dictionary<string, string> headerParams = ApiClient.InitializeRequestHeader();

            if (versionId != null)
                queryParams.Add(Constants.CombinedDocumentQueryParams.VersionId, ApiClient.ParameterToString(versionId));
            if (participantId != null)
                queryParams.Add(Constants.CombinedDocumentQueryParams.ParticipantId, ApiClient.ParameterToString(participantId));
            if (attachSupportingDocuments != null)
                queryParams.Add(Constants.CombinedDocumentQueryParams.AttachSupportingDocuments, ApiClient.ParameterToString(attachSupportingDocuments));
            if (attachAuditReport != null)
                queryParams.Add(Constants.CombinedDocumentQueryParams.AttachAuditReport, ApiClient.ParameterToString(attachAuditReport));
            if (xApiUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XApiUser, ApiClient.ParameterToString(xApiUser));
            if (xOnBehalfOfUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XOnBehalfOfUser, ApiClient.ParameterToString(xOnBehalfOfUser));

            // The polling helper reuses this complete URL, query included, so every attempt asks
            // for the same document options.
            var completeQueryString = requestPath + Constants.QueryStringUrlSeperator + ApiClient.BuildQueryString(queryParams);

            HttpResponseMessage response = ApiClient.DoHttpGet(completeQueryString, headerParams);
            response = RetryLogicForAdobeSignGet(response, completeQueryString, headerParams);
            return ApiClient.ProcessResponse<DocumentUrl>(response);
        }



        /// <summary>
        /// participantEmail is sent as a query parameter. As with the other reads, the result is
        /// decoded from the last polled response.
        /// </summary>
        public AgreementFormFields GetFormFields(string agreementId, string participantEmail = null, string xApiUser = null, string xOnBehalfOfUser = null, string ifNoneMatch = null)
        {
            String requestPath = ApiClient.ApiAccessPoint + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.ApiVersion + Constants.UrlDelimiterCharacter +
                    Constants.AdobeSignApiEndPoints.Agreements + Constants.UrlDelimiterCharacter + agreementId + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.FormFields;

            var queryParams = new Dictionary<string, string>();
            Dictionary<string, string> headerParams = ApiClient.InitializeRequestHeader();

            if (participantEmail != null)
                queryParams.Add(Constants.FormFieldsQueryParams.ParticipantEmail, ApiClient.ParameterToString(participantEmail));
            if (xApiUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XApiUser, ApiClient.ParameterToString(xApiUser));
            if (xOnBehalfOfUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XOnBehalfOfUser, ApiClient.ParameterToString(xOnBehalfOfUser));
            if (ifNoneMatch != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.IfNoneMatch, ApiClient.ParameterToString(ifNoneMatch));

            var completeQueryString = requestPath + Constants.QueryStringUrlSeperator + ApiClient.BuildQueryString(queryParams);
            HttpResponseMessage response = ApiClient.DoHttpGet(completeQueryString, headerParams);
            // This logs the first raw response before any polling, so the log keeps the initial
            // reply even when retries follow.
            LogHelper.DebugMessage(typeof(AdobeSignProvider), "TwelveInstallmentPlan, Get form field response", response);
            response = RetryLogicForAdobeSignGet(response, completeQueryString, headerParams);
            return ApiClient.ProcessResponse<AgreementFormFields>(response);
        }

        /// <summary>
        /// Only the API user and ifNoneMatch headers can be added here. There is no on-behalf-of
        /// user argument.
        /// </summary>
        public SigningUrlResponse GetSigningUrl(string agreementId, string xApiUser = null, string ifNoneMatch = null)
        {
            String requestPath = ApiClient.ApiAccessPoint + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.ApiVersion + Constants.UrlDelimiterCharacter +
                    Constants.AdobeSignApiEndPoints.Agreements + Constants.UrlDelimiterCharacter + agreementId + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.SigningUrl;

            Dictionary<string, string> headerParams = ApiClient.InitializeRequestHeader();

            if (xApiUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XApiUser, ApiClient.ParameterToString(xApiUser));
            if (ifNoneMatch != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.IfNoneMatch, ApiClient.ParameterToString(ifNoneMatch));

            HttpResponseMessage response = ApiClient.DoHttpGet(requestPath, headerParams);
            LogHelper.DebugMessage(typeof(AdobeSignProvider), "TwelveInstallmentPlan, Get Sigining Url response", response);
            response = RetryLogicForAdobeSignGet(response, requestPath, headerParams);
            return ApiClient.ProcessResponse<SigningUrlResponse>(response);
        }



        /// <summary>
        /// Returns the raw HTTP response rather than a decoded body. A non-success status throws
        /// ApplicationException before UpdateLastETag runs, so only a successful state change
        /// passes its ETag on.
        /// </summary>
        public HttpResponseMessage UpdateAgreementState(string agreementId, string ifMatch, AgreementStateInfo agreementStateInfo, string xApiUser = null, string xOnBehalfOfUser = null)
        {
            string requestPath = ApiClient.ApiAccessPoint + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.ApiVersion + Constants.UrlDelimiterCharacter +
                Constants.AdobeSignApiEndPoints.Agreements + Constants.UrlDelimiterCharacter + agreementId + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.Status;

            // Required arguments are validated after the URL is built but before any header or
            // body, so a missing value costs no request.
            if (ifMatch == null)
                throw new ApiException(400, "Missing required parameter 'ifMatch' when calling UpdateAgreementState");
            if (agreementStateInfo == null)
                throw new ApiException(400, "Missing required parameter 'agreementStateInfo' when calling UpdateAgreementState");

            Dictionary<string, string> headerParams = ApiClient.InitializeRequestHeader();
            String postBody = null;

            if (xApiUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XApiUser, ApiClient.ParameterToString(xApiUser)); // header parameter
            if (xOnBehalfOfUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XOnBehalfOfUser, ApiClient.ParameterToString(xOnBehalfOfUser)); // header parameter
            // Always true after the check above.
            if (ifMatch != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.IfMatch, ApiClient.ParameterToString(ifMatch)); // header parameter

            postBody = ApiClient.Serialize(agreementStateInfo);
            HttpResponseMessage response = ApiClient.DoHttpPut(requestPath, postBody, headerParams);

            if (!response.IsSuccessStatusCode)
                throw new ApplicationException(response.StatusCode + " " + response.ReasonPhrase);

            ApiClient.UpdateLastETag(response);
            return response;
        }

        /// <summary>
        /// The reply goes straight to ProcessResponse with no explicit status check and no
        /// UpdateLastETag call, and the decoded form fields are returned.
        /// </summary>
        public AgreementFormFields UpdateFormFields(string agreementId, string ifMatch, FormFieldPutInfo formFieldPutInfo, string xApiUser = null, string xOnBehalfOfUser = null)
        {
            string requestPath = ApiClient.ApiAccessPoint + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.ApiVersion + Constants.UrlDelimiterCharacter +
                Constants.AdobeSignApiEndPoints.Agreements + Constants.UrlDelimiterCharacter + agreementId + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.FormFields;

            if (ifMatch == null)
                throw new ApiException(400, "Missing required parameter 'ifMatch' when calling UpdateFormFields");
            if (formFieldPutInfo == null)
                throw new ApiException(400, "Missing required parameter 'formFieldPutInfo' when calling UpdateFormFields");

            Dictionary<string, string> headerParams = ApiClient.InitializeRequestHeader();
            String postBody = null;

            if (xApiUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XApiUser, ApiClient.ParameterToString(xApiUser));
            if (xOnBehalfOfUser != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.XOnBehalfOfUser, ApiClient.ParameterToString(xOnBehalfOfUser));
            if (ifMatch != null)
                headerParams.Add(Constants.AdobeSignApiHeaders.IfMatch, ApiClient.ParameterToString(ifMatch));

            postBody = ApiClient.Serialize(formFieldPutInfo);
            HttpResponseMessage response = ApiClient.DoHttpPut(requestPath, postBody, headerParams);
            return ApiClient.ProcessResponse<AgreementFormFields>(response);
        }


        #region Helper Methods
        /// <summary>
        /// Polls until the reason phrase text equals OK, comparing the phrase string rather than
        /// the numeric status. retryCount starts at 1 and the loop runs while it is below 13, so at
        /// most 12 extra GETs follow the caller's first one. For example, a reply that never
        /// reaches OK costs 12 sleeps of 250 ms, about 3 seconds, and 13 requests in total. The
        /// final response is returned whatever its status.
        /// </summary>
        private HttpResponseMessage RetryLogicForAdobeSignGet(HttpResponseMessage response, string uriPath, Dictionary<string, string> headerParams)
        {
            string lastResponse = response.ReasonPhrase;
            int retryCount = 1;
            while (lastResponse != "OK" && retryCount < 13)
            {
                // The method is synchronous, so the calling thread is blocked for the whole wait.
                Thread.Sleep(250);
                response = ApiClient.DoHttpGet(uriPath, headerParams);
                lastResponse = response.ReasonPhrase;
                LogHelper.DebugMessage(typeof(AdobeSignProvider), "TwelveInstallmentPlan, Get " + uriPath + " - Retry: " + retryCount, response);
                retryCount++;
            }
            ApiClient.UpdateLastETag(response);
            return response;
        }

        /// <summary>
        /// Keeps polling while the reason phrase is not OK, or while the decoded agreement status
        /// is still DOCUMENTS_NOT_YET_PROCESSED. It uses the same limit of 12 retries as the other
        /// helper.
        /// </summary>
        private AgreementInfo RetryLogicForGetAgreementInfo(HttpResponseMessage response, string uriPath, Dictionary<string, string> headerParams)
        {
            // lastResponse holds the agreement status, not the reason phrase. It stays empty when
            // the first reply is not OK, so in that case only the reason phrase drives the loop.
            string lastResponse = "";
            AgreementInfo info = null;
            int retryCount = 1;
            if (response.ReasonPhrase == "OK")
            {
               info = ApiClient.ProcessResponse<AgreementInfo>(response);
                LogHelper.DebugMessage(typeof(AdobeSignProvider), "TwelveInstallmentPlan, Get Agreement info response from API", info);
                lastResponse = info.Status;
            }

            // For example, if the first reply is OK with DOCUMENTS_NOT_YET_PROCESSED and the
            // status changes on the third retry, the loop stops once retryCount reaches 4, after
            // three more GETs. If the status never changes, the info from the twelfth retry is
            // returned still in that state.
            while (((response.ReasonPhrase != "OK") || (lastResponse == Constants.AgreementStates.DOCUMENTS_NOT_YET_PROCESSED)) && (retryCount < 13))
            {
                Thread.Sleep(250);
                response = ApiClient.DoHttpGet(uriPath, headerParams);
                info = ApiClient.ProcessResponse<AgreementInfo>(response);
                lastResponse = info.Status;
                LogHelper.DebugMessage(typeof(AdobeSignProvider), "TwelveInstallmentPlan, Get Agreement info response from API - ReTry: " + retryCount, info);
                retryCount++;
            }
            // The ETag passed on comes from the last response, the same one the returned info was
            // decoded from.
            ApiClient.UpdateLastETag(response);
            return info;
        }
        #endregion
    }
}
