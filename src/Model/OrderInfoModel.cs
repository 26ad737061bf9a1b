/*
 * Plain data holder behind IOrderInfoModel. Agreement reads its AgreementTemplateName to pick the
 * library document, then passes the whole object to the provider, which creates the agreement from
 * it and fills the merge fields with its values.
 */
using Fennorio.AdobeSign.Interfaces;
using System.Collections.Generic;

namespace Fennorio.AdobeSign.Model
{
    public class OrderInfoModel : IOrderInfoModel
    {
        public string AgreementTemplateName { get; set; }
        public int OrderNumber { get; set; }
        public int UaUserId { get; set; }
        public decimal InstallmentAmount { get; set; }
        public int Duration { get; set; }
        public decimal InitialPaymentAmount { get; set; }
        public decimal Total { get; set; }
        public decimal ShippingTotal { get; set; }
        public decimal SubTotalDisplay { get; set; }
        public decimal DiscountTotal { get; set; }
        public decimal Tax { get; set; }
        public List<ProductInfoModel> Details { get; set; }
        public UserInfo CustomerInfo { get; set; }
        public UserInfo CoBorrowerInfo { get; set; }
    }
}
