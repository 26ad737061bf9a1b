/*
 * Declares the operations for working with an agreement: finding a library document by template
 * name, creating an agreement from order data, checking its active and signed state, fetching its
 * URLs and refreshing its merge fields.
 */
using Fennorio.AdobeSign.Interfaces;

namespace Fennorio.AdobeSign
{
    public interface IAdobeSignProvider
    {
        string GetLibraryDocumentID(string agreementTemplateName);
        bool IsAgreementActive(string agreementId);
        string CreateAgreement(IOrderInfoModel orderInfoModel, string libraryDocumentId);
        void UpdateAgreementStatus(string agreementId);
        string GetSigningUrl(string agreementId);
        string GetCombinedDocumentUrl(string agreementId);
        bool IsAgreementSigned(string agreementId);
        void UpdateAgreementMergeInfo(IOrderInfoModel orderInfoModel, string agreementId);
    }
}
