/*
 * Wraps an ApiClient to look up library documents by name, create agreements, push prefill merge
 * data, set agreement state and read status, signing and document URLs. Each agreement or library
 * call first checks HasTokenExpired and refreshes when needed, then takes a fresh
 * LibraryDocumentsApi or AgreementsApi from the client and stores it in a field the next calls
 * share. Credentials come from static fields read from app settings, which the constructor hands
 * to SetAccessToken only when the new client reports an expired token. Updates that pass
 * ApiClient.LastETag follow a read of the same agreement, and merge updates are retried on
 * precondition failures.
 */
using Fennorio.AdobeSign.Factories;
using Fennorio.AdobeSign.Interfaces;
using AgreementStates = Fennorio.AdobeSign.Lib.Constants.AgreementStates;
using Fennorio.AdobeSign.Model.Agreement;
using Fennorio.AdobeSign.Model.LibraryDocument;
using Fennorio.Logger;
using System;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Threading;

namespace Fennorio.AdobeSign
{
    public class AdobeSignProvider : IAdobeSignProvider
    {
        #region Properties
        /// <summary>
        /// Static, so the settings are read once when the type is first used and shared by all
        /// instances; a missing key gives null, and the ToString call then makes type
        /// initialization fail.
        /// </summary>
        private static string ClientId = ConfigurationManager.AppSettings["ClientId"].ToString();
        private static string ClientSecret = ConfigurationManager.AppSettings["ClientSecret"].ToString();
        private static string WebAccessPoint = ConfigurationManager.AppSettings["WebAccessPoint"].ToString();
        private static string ApiAccessPoint = ConfigurationManager.AppSettings["ApiAccessPoint"].ToString();
        private static string RefreshToken = ConfigurationManager.AppSettings["RefreshToken"].ToString();

        private ApiClient ApiClient { get; set; }

        private LibraryDocumentsApi LibraryDocumentsApi { get; set; }
        /// <summary>
        /// Reassigned from ApiClient on each call rather than built once; UpdateAgreementMergeInfo
        /// relies on GetAgreementMergeInfo having just set it.
        /// </summary>
        private AgreementsApi AgreementsApi { get; set; }
        #endregion

        public AdobeSignProvider()
        {
            ApiClient = new ApiClient();
            // Credentials are passed only when the fresh client reports an expired token, and the
            // refresh follows straight after, so SetAccessToken must come before
            // RefreshAccessToken.
            if (ApiClient.HasTokenExpired())
            {
                ApiClient.SetAccessToken(ClientId, ClientSecret,
                        WebAccessPoint, ApiAccessPoint, RefreshToken);
                RefreshAccessToken();
            }
        }

        #region Public methods
        /// <summary>
        /// Public so callers can force a refresh; unlike the other methods it does not check
        /// HasTokenExpired first.
        /// </summary>
        public void RefreshAccessToken()
        {
            ApiClient.RefreshAccessToken();
        }

        /// <summary>
        ///     Returns LibraryDocuments.
        /// </summary>
        ///<returns></returns>
        private LibraryDocuments GetLibraryDocuments()
        {
            if (ApiClient.HasTokenExpired())
                RefreshAccessToken();

            LibraryDocumentsApi = ApiClient.GetLibraryDocumentsApi();

            return LibraryDocumentsApi.GetLibraryDocuments();
        }

        /// <summary>
        ///     Returns LibraryDocumentId by matching template name.
        /// </summary>
        /// <param name="agreementTemplateName">Template name to search with</param>
        ///<returns></returns>
        public string GetLibraryDocumentID(string agreementTemplateName)
        {
            if (string.IsNullOrEmpty(agreementTemplateName))
                return string.Empty;

            // Matching is ordinal and ignores case, so "Plan" and "PLAN" both match a template
            // named "plan"; with several matches the first in list order wins, and with none the
            // null-conditional yields null rather than string.Empty.
            return GetLibraryDocuments().LibraryDocumentList
                .Where(d => d.Name.Equals(agreementTemplateName, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault()?.Id;
        }

        private AgreementInfo GetAgreementInfo(string agreementId)
        {
            if (ApiClient.HasTokenExpired())
                RefreshAccessToken();

            AgreementsApi = ApiClient.GetAgreementsApi();

            return AgreementsApi.GetAgreementInfo(agreementId);
        }

        /// <summary>
        ///     Returns true if the agreement is not expired. False otherwise
        /// </summary>
        /// <param name="agreementId"></param>
        /// <returns></returns>
        public bool IsAgreementActive(string agreementId)
        {
            // GetAgreementInfo repeats this check, so the token can be tested twice per call.
            if (ApiClient.HasTokenExpired())
                RefreshAccessToken();

            // Any status other than EXPIRED counts as active, SIGNED and IN_PROCESS included.
            return GetAgreementInfo(agreementId).Status != AgreementStates.EXPIRED;
        }

        /// <summary>
        ///     Creates agreement and returns agreementId.
        /// </summary>
        /// <param name="orderInfoModel"></param>
        /// <param name="libraryDocumentId"></param>
        /// <returns></returns>
        public string CreateAgreement(IOrderInfoModel orderInfoModel, string libraryDocumentId)
        {
            if (ApiClient.HasTokenExpired())
                RefreshAccessToken();

            var agreementCreationInfo = AgreementCreationInfoFactory.Create(orderInfoModel, libraryDocumentId);
            AgreementsApi = ApiClient.GetAgreementsApi();
            AgreementCreationResponse response = AgreementsApi.CreateAgreement(agreementCreationInfo);

            // The whole response object is logged before its Id is returned.
            LogHelper.InfoMessage(typeof(AdobeSignProvider), "TwelveInstallmentPlan, Agreement creation response", response);

            return response.Id;
        }

        public void UpdateAgreementStatus(string agreementId)
        {
            if (ApiClient.HasTokenExpired())
                RefreshAccessToken();

            var agreementStateInfo = new AgreementStateInfo()
            {
                State = AgreementStates.IN_PROCESS
            };
            AgreementsApi = ApiClient.GetAgreementsApi();

            // The agreement is read and logged just before the update, which passes
            // ApiClient.LastETag rather than any value taken from this read.
            var agreementInfo = AgreementsApi.GetAgreementInfo(agreementId);
            LogHelper.InfoMessage(typeof(AdobeSignProvider), "TwelveInstallmentPlan, Get Agreement info", agreementInfo);

            // The state is always set to IN_PROCESS; UpdateAgreementState throws when the service
            // rejects the update.
            HttpResponseMessage response = AgreementsApi.UpdateAgreementState(agreementId, ApiClient.LastETag, agreementStateInfo);
            LogHelper.InfoMessage(typeof(AdobeSignProvider), "TwelveInstallmentPlan, Update Agreement Status response", response);
        }

        private AgreementFormFields GetAgreementFormFields(string agreementId)
        {
            if (ApiClient.HasTokenExpired())
                RefreshAccessToken();

            AgreementsApi = ApiClient.GetAgreementsApi();

            return AgreementsApi.GetFormFields(agreementId);
        }

        private FormFieldMergeInfo GetAgreementMergeInfo(string agreementId)
        {
            if (ApiClient.HasTokenExpired())
                RefreshAccessToken();

            AgreementsApi = ApiClient.GetAgreementsApi();

            return AgreementsApi.GetMergeInfo(agreementId);
        }

        /// <summary>
        ///     Updates agreement form fields from agreementcreationinfomodel prefill info. This happens immediately after agreement creation.
        /// </summary>
        /// <param name="orderInfoModel">Prefill information.</param>
        /// <param name="agreementId">AgreementId (PA-..)</param>
        public void UpdateAgreementMergeInfo(IOrderInfoModel orderInfoModel, string agreementId)
        {
            // At most 13 attempts are made, 250 ms apart, so a persistent precondition failure
            // is thrown to the caller after about three seconds.
            var numberOfRetries = 0;
            // Set true only by a retryable failure and cleared after a successful update; it alone
            // keeps the loop going, so the loop ends on success or by the throw in the catch.
            var hasPreconditionFailed = false;

            if (ApiClient.HasTokenExpired())
                RefreshAccessToken();

            do
            {
                try
                {
                    // This fetch also resets the AgreementsApi field used two lines below; the
                    // fetched value is only logged, while the update sends data built from the
                    // order.
                    var formFieldMergeInfo = GetAgreementMergeInfo(agreementId);
                    LogHelper.InfoMessage(typeof(AdobeSignProvider), "TwelveInstallmentPlan, Get Agreement Merge info", formFieldMergeInfo);

                    var formFieldMergeInfoFromOrder = FormFieldMergeInfoFactory.Create(orderInfoModel);
                    // Each retry fetches the merge info again before this call, so the LastETag
                    // sent is the one the client holds after that fresh fetch.
                    AgreementsApi.UpdateAgreementMergeInfo(agreementId, ApiClient.LastETag, formFieldMergeInfoFromOrder);

                   LogHelper.InfoMessage(typeof(AdobeSignProvider), "TwelveInstallmentPlan, Update Agreement form fields");

                    hasPreconditionFailed = false;
                }
                catch (Exception ex)
                {
                    // Retry is chosen by the exception message prefix, so the message text of the
                    // API client must keep starting with "PreconditionFailed". The last attempt's
                    // failure is thrown.
                    if (ex.Message.StartsWith("PreconditionFailed") && numberOfRetries < 12)
                    {
                        LogHelper.InfoMessage(typeof(AdobeSignProvider), "TwelveInstallmentPlan, Update Agreement form fields Precondition failed");
                        hasPreconditionFailed = true;
                    }
                    else
                    {
                        LogHelper.InfoMessage(typeof(AdobeSignProvider), "TwelveInstallmentPlan, Update Agreement merge info failed", ex);
                        throw ex;
                    }
                }

                if (hasPreconditionFailed)
                {
                    // Trace: failures on attempts 1 to 12 raise the count to 12, each followed by
                    // a 250 ms pause; attempt 13 finds the count at 12, fails the < 12 test and
                    // throws.
                    ++numberOfRetries;
                    Thread.Sleep(250);
                }

            } while (hasPreconditionFailed && numberOfRetries < 13);
        }

        /// <summary>
        ///     Gets signing url to show the Adobe iframe.
        /// </summary>
        /// <param name="agreementId">AgreementId (PA-...)</param>
        /// <returns></returns>
        public string GetSigningUrl(string agreementId)
        {
            if (ApiClient.HasTokenExpired())
                RefreshAccessToken();

            AgreementsApi = ApiClient.GetAgreementsApi();

            // Only the first URL of the first set is returned; with no sets or no URLs
            // FirstOrDefault yields null, and the member access then throws NullReferenceException
            // instead of returning an empty value.
            return AgreementsApi.GetSigningUrl(agreementId).SigningUrlSetInfos
                .FirstOrDefault().SigningUrls
                .FirstOrDefault().EsignUrl;
        }

        /// <summary>
        ///     Gets signed agreement document
        /// </summary>
        /// <param name="agreementId">AgreementId (PA-...)</param>
        /// <returns>Combined set of all signed agreements</returns>
        public string GetCombinedDocumentUrl(string agreementId)
        {
            if (ApiClient.HasTokenExpired())
                RefreshAccessToken();

            AgreementsApi = ApiClient.GetAgreementsApi();

            // Returns only the Url of the combined document, not its content.
            return AgreementsApi.GetCombinedDocumentUrl(agreementId).Url;
        }

        public bool IsAgreementSigned(string agreementId)
        {
            if (ApiClient.HasTokenExpired())
                RefreshAccessToken();

            AgreementsApi = ApiClient.GetAgreementsApi();

            // Only an exact SIGNED status returns true; states such as IN_PROCESS or EXPIRED give
            // false.
            return AgreementsApi.GetAgreementInfo(agreementId).Status == AgreementStates.SIGNED;
        }
        #endregion
    }
}
