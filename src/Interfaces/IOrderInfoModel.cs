/*
 * Describes one order: its identifiers, payment-plan amount and count, order totals, line items,
 * and customer and co-borrower details.
 */
using Fennorio.AdobeSign.Model;
using System.Collections.Generic;

namespace Fennorio.AdobeSign.Interfaces
{
    public interface IOrderInfoModel
    {
        string AgreementTemplateName { get; set; }
        int OrderNumber { get; set; }   
        int UaUserId { get; set; }
        /// <summary>
        /// The factory multiplies this by Duration to fill its loan-amount, total-payments and
        /// unpaid-balance fields.
        /// </summary>
        decimal InstallmentAmount { get; set; }
        int Duration { get; set; } //Number of Monthly Payments
        decimal InitialPaymentAmount { get; set; }
        decimal Total { get; set; }
        decimal ShippingTotal { get; set; }
        decimal SubTotalDisplay { get; set; }
        decimal DiscountTotal { get; set; }
        decimal Tax { get; set; }
        /// <summary>
        /// May be null, in which case the factory adds no per-product fields.
        /// </summary>
        List<ProductInfoModel> Details { get; set; }
        UserInfo CustomerInfo { get; set; }
        UserInfo CoBorrowerInfo { get; set; }
       

    }
}
