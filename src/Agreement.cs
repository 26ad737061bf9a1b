/*
 * Runs an order through the provider's signing steps in a fixed order: find the library document
 * for the order's template name, create an agreement from it, write the order's merge data, set
 * its status, then return a signing URL. Each step after the first needs the ID that an earlier
 * step returned.
 */
using Fennorio.AdobeSign.Interfaces;
using Fennorio.Logger;

namespace Fennorio.AdobeSign
{
    public class Agreement
    {
        private IAdobeSignProvider _adobeSignProvider = new AdobeSignProvider();

        public string GenerateAgreement(IOrderInfoModel orderInfoModel)
        {
            var libraryId = _adobeSignProvider.GetLibraryDocumentID(orderInfoModel.AgreementTemplateName);

            var agreementId = _adobeSignProvider.CreateAgreement(orderInfoModel, libraryId);
            LogHelper.InfoMessage(typeof(Agreement), "TwelveInstallmentPlan, Generating new Agreement", agreementId);

            _adobeSignProvider.UpdateAgreementMergeInfo(orderInfoModel, agreementId);
            LogHelper.InfoMessage(typeof(Agreement), "TwelveInstallmentPlan, Update agreement Merge Infos", agreementId);

            //status InProcess is required to get CombinedDocumentUrl.
            _adobeSignProvider.UpdateAgreementStatus(agreementId);
            LogHelper.InfoMessage(typeof(Agreement), "TwelveInstallmentPlan, Update agreement to IN_PROCESS status", agreementId);

            return _adobeSignProvider.GetSigningUrl(agreementId);
        }

        /// <summary>
        /// Takes an agreement ID, such as the one GenerateAgreement logs, and asks the provider for
        /// its combined document URL.
        /// </summary>
        public string GetSignedUrl(string agreementId)
        {
            return _adobeSignProvider.GetCombinedDocumentUrl(agreementId);
        }
    }
}
