/*
 * Turns one order into the flat list of named text values used to prefill an agreement's form
 * fields. The single static Create reads the order's customer, payment-plan and total figures,
 * formats each as a string, and appends one MergefieldInfo per field name in a fixed sequence,
 * then five numbered entries for each line item. Several fields repeat the same figure under
 * different names. Dates come from the current day when Create runs, so calls made on different
 * days give different date values.
 */
using Fennorio.AdobeSign.Helper;
using Fennorio.AdobeSign.Interfaces;
using Fennorio.AdobeSign.Lib;
using AgreementFormFields = Fennorio.AdobeSign.Lib.Constants.AgreementFormFields;
using Fennorio.AdobeSign.Model;
using Fennorio.AdobeSign.Model.Agreement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Fennorio.AdobeSign.Factories
{
    /// <summary>
    /// Holds no state; each call builds a fresh result from its argument and the current date
    /// alone.
    /// </summary>
    public class FormFieldMergeInfoFactory
    {
        /// <summary>
        /// orderInfoModel and its CustomerInfo must be non-null: both are dereferenced with no
        /// check, and a null throws NullReferenceException. Only Details may be null. Numbers
        /// become text through ToString and dates through ToShortDateString, both of which follow
        /// the current thread culture, so the same order can yield different strings under
        /// different cultures.
        /// </summary>
        public static FormFieldMergeInfo Create(IOrderInfoModel orderInfoModel)
        {
            // The list starts empty and is only appended to, never pruned or merged, so its order
            // matches the order of the blocks below.
            var result = new FormFieldMergeInfo
            {
                FieldMergeInfos = new List<MergefieldInfo>()
            };
            
            // String concatenation treats a null part as empty, so a missing FirstName or LastName
            // leaves a stray space instead of failing; FirstName "A" with a null LastName gives "A
            // ".
            var mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.BorrName,
                DefaultValue = orderInfoModel.CustomerInfo.FirstName + " " + orderInfoModel.CustomerInfo.LastName
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // The same Address1 plus Address2 text is written again under AddressLine1 further
            // down, so a change to one should be mirrored in the other.
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.BorrAddress,
                DefaultValue = orderInfoModel.CustomerInfo.Address1 + " " + orderInfoModel.CustomerInfo.Address2
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // City, StateRegion and PostalCode are joined with single spaces and no commas;
            // AddressLine2 below repeats this exact string.
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.BorrCSZC,
                DefaultValue = orderInfoModel.CustomerInfo.City + " " + orderInfoModel.CustomerInfo.StateRegion + " " + orderInfoModel.CustomerInfo.PostalCode
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // OrderNumber is an int, so this is just its decimal digits, with a leading minus sign
            // if it is negative.
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.OrderId,
                DefaultValue = !string.IsNullOrEmpty(orderInfoModel.OrderNumber.ToString()) ? orderInfoModel.OrderNumber.ToString() : string.Empty
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // The current local date with no time part, in the culture's short date form; Date1
            // further down carries the same value.
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.CurrentDate,
                DefaultValue = DateTime.Today.Date.ToShortDateString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // InterestRate, LoanAPR and FinanceCharge are not derived from the order; they always
            // take the Constants.ZeroValue text.
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.InterestRate,
                DefaultValue = Constants.ZeroValue
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // The loan amount is the installment times the number of monthly payments, passed to
            // MathHelper.Round with 2 before formatting; 49.99 over 12 payments gives 599.88, and
            // the down payment is not added. Decimal multiplication throws OverflowException if
            // the product leaves the decimal range. LoanAmount2, TotalPayments and UnpaidBalance
            // repeat this same expression.
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.LoanAmount,
                DefaultValue = MathHelper.Round(orderInfoModel.InstallmentAmount * orderInfoModel.Duration, 2).ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.LoanAPR,
                DefaultValue = Constants.ZeroValue
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.FinanceCharge,
                DefaultValue = Constants.ZeroValue
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.LoanAmount2,
                DefaultValue = MathHelper.Round(orderInfoModel.InstallmentAmount * orderInfoModel.Duration, 2).ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.TotalPayments,
                DefaultValue = MathHelper.Round(orderInfoModel.InstallmentAmount * orderInfoModel.Duration, 2).ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // DownPayment, LastPaymentAmount and DownPayment2 all carry InitialPaymentAmount.
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.DownPayment,
                DefaultValue = MathHelper.Round(orderInfoModel.InitialPaymentAmount, 2).ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // TotalCost and CRMTotalAmount both take Total as given rather than summing shipping,
            // subtotal, discount and tax.
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.TotalCost,
                DefaultValue = MathHelper.Round(orderInfoModel.Total, 2).ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // Duration is written as a plain integer count; NumberOfRegPayments2 repeats it.
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.NumberOfRegPayments,
                DefaultValue = orderInfoModel.Duration.ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // This is a single installment, not multiplied by Duration.
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.AmountOfRegPayments,
                DefaultValue = MathHelper.Round(orderInfoModel.InstallmentAmount, 2).ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // The first payment falls one calendar month after today. AddMonths keeps the day of
            // the month but clamps it to the last day of a shorter month, so day 31 followed by a
            // 30-day month gives day 30.
            mergeFieldInfoItem = new MergefieldInfo()
            {
                FieldName = AgreementFormFields.FirstPaymentDate,
                DefaultValue = DateTime.Today.Date.AddMonths(1).ToShortDateString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // This count is fixed text from Constants.OneValue and does not depend on the order.
            mergeFieldInfoItem = new MergefieldInfo()
            {
                FieldName = AgreementFormFields.LastPaymentCount,
                DefaultValue = Constants.OneValue
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            mergeFieldInfoItem = new MergefieldInfo()
            {
                FieldName = AgreementFormFields.LastPaymentAmount,
                DefaultValue = MathHelper.Round(orderInfoModel.InitialPaymentAmount, 2).ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // The last payment date is Duration months after today, clamped the same way as the
            // first payment date. Duration 12 gives the same day next year, and Duration 0 gives
            // today. A Duration that carries the date out of the DateTime range makes AddMonths
            // throw ArgumentOutOfRangeException.
            mergeFieldInfoItem = new MergefieldInfo()
            {
                FieldName = AgreementFormFields.LastPaymentDate2,
                DefaultValue = DateTime.Today.Date.AddMonths(orderInfoModel.Duration).ToShortDateString()
            };

            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.CRMShippingHand,
                DefaultValue = MathHelper.Round(orderInfoModel.ShippingTotal, 2).ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // The detail amount is shipping plus the displayed subtotal, before discount and tax;
            // ShippingTotal 10 and SubTotalDisplay 100 give 110.
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.CRMTotalDetailAmount,
                DefaultValue = MathHelper.Round(orderInfoModel.ShippingTotal+ orderInfoModel.SubTotalDisplay, 2).ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.Discount,
                DefaultValue = MathHelper.Round(orderInfoModel.DiscountTotal, 2).ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // The cash price subtracts DiscountTotal from that same sum, so the example above with
            // DiscountTotal 5 gives 105. Tax stays in its own field and is not included.
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.CashPrice,
                DefaultValue = MathHelper.Round(orderInfoModel.ShippingTotal + orderInfoModel.SubTotalDisplay - orderInfoModel.DiscountTotal, 2).ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.TotalTax,
                DefaultValue = MathHelper.Round(orderInfoModel.Tax, 2).ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.CRMTotalAmount,
                DefaultValue = MathHelper.Round(orderInfoModel.Total, 2).ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.DownPayment2,
                DefaultValue = MathHelper.Round(orderInfoModel.InitialPaymentAmount, 2).ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.UnpaidBalance,
                DefaultValue = MathHelper.Round(orderInfoModel.InstallmentAmount * orderInfoModel.Duration, 2).ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            mergeFieldInfoItem = new MergefieldInfo()
            {
                FieldName = AgreementFormFields.NumberOfRegPayments2,
                DefaultValue = orderInfoModel.Duration.ToString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            mergeFieldInfoItem = new MergefieldInfo()
            {
                FieldName = AgreementFormFields.Date1,
                DefaultValue = DateTime.Today.Date.ToShortDateString()
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // AddressLine1 and AddressLine2 repeat the BorrAddress and BorrCSZC strings exactly.
            mergeFieldInfoItem = new MergefieldInfo
            {
                FieldName = AgreementFormFields.AddressLine1,
                DefaultValue = orderInfoModel.CustomerInfo.Address1 + " " + orderInfoModel.CustomerInfo.Address2
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            mergeFieldInfoItem = new MergefieldInfo()
            {
                FieldName = AgreementFormFields.AddressLine2,
                DefaultValue = orderInfoModel.CustomerInfo.City + " " + orderInfoModel.CustomerInfo.StateRegion + " " + orderInfoModel.CustomerInfo.PostalCode
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // Email is assigned as is, so a null Email leaves DefaultValue null.
            mergeFieldInfoItem = new MergefieldInfo()
            {
                FieldName = AgreementFormFields.Email1,
                DefaultValue = orderInfoModel.CustomerInfo.Email
            };
            result.FieldMergeInfos.Add(mergeFieldInfoItem);
            // The condition is checked before every pass. A null Details ends the loop at once
            // without an exception; otherwise the loop runs once per item, in list order. Each
            // field name gets a one-based suffix from string-plus-int concatenation, so the first
            // item's names end in 1. Each item adds five entries, so three items add fifteen.
            for (int i = 0; (orderInfoModel.Details != null && orderInfoModel.Details.Any() && (i < orderInfoModel.Details.Count)); i++)
            {
                // A null element in Details throws NullReferenceException when its members are
                // read below.
                var productItem = orderInfoModel.Details[i];
                mergeFieldInfoItem = new MergefieldInfo()
                {
                    FieldName = AgreementFormFields.ProductName + (i + 1),
                    DefaultValue = productItem.Title
                };
                result.FieldMergeInfos.Add(mergeFieldInfoItem);
                // PricePerUnit is BasePrice, and ExtendedAmount below is the item's own Total;
                // neither is computed from Quantity or Discount here.
                mergeFieldInfoItem = new MergefieldInfo()
                {
                    FieldName = AgreementFormFields.PricePerUnit + (i + 1),
                    DefaultValue = MathHelper.Round(productItem.BasePrice, 2).ToString()
                };
                result.FieldMergeInfos.Add(mergeFieldInfoItem);
                mergeFieldInfoItem = new MergefieldInfo()
                {
                    FieldName = AgreementFormFields.Quantity + (i + 1),
                    DefaultValue = productItem.Quantity.ToString()
                };
                result.FieldMergeInfos.Add(mergeFieldInfoItem);
                mergeFieldInfoItem = new MergefieldInfo()
                {
                    FieldName = AgreementFormFields.ProductDiscount + (i + 1),
                    DefaultValue = MathHelper.Round(productItem.Discount, 2).ToString()
                };
                result.FieldMergeInfos.Add(mergeFieldInfoItem);
                mergeFieldInfoItem = new MergefieldInfo()
                {
                    FieldName = AgreementFormFields.ExtendedAmount + (i + 1),
                    DefaultValue = MathHelper.Round(productItem.Total, 2).ToString()
                };
                result.FieldMergeInfos.Add(mergeFieldInfoItem);
            }

            // A new object is returned on each call. For an order with N line items it holds 32
            // fixed entries plus 5 times N, so two items give 42.
            return result;
        }
    }
}
