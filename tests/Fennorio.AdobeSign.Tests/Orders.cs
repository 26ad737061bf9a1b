/*
 * Builds the one order the tests share, for one customer with two products, whose amounts give the
 * field values that the factory and service tests expect.
 */
using Fennorio.AdobeSign.Model;
using System.Collections.Generic;

namespace Fennorio.AdobeSign.Tests
{
    internal static class Orders
    {
        public static OrderInfoModel TwoProducts(string templateName = "Retail Installment Contract")
        {
            // A new object is built on each call, so a test may change it without touching others,
            // as FactoryTests does with InitialPaymentAmount; InstallmentAmount 10.0125 times
            // Duration 2 gives the 20.025 midpoint behind the LoanAmount check.
            return new OrderInfoModel
            {
                AgreementTemplateName = templateName,
                OrderNumber = 1042,
                UaUserId = 77,
                InstallmentAmount = 10.0125m,
                Duration = 2,
                InitialPaymentAmount = 5m,
                Total = 120m,
                ShippingTotal = 10m,
                SubTotalDisplay = 100m,
                DiscountTotal = 5m,
                Tax = 15m,
                CustomerInfo = new UserInfo { Email = "ann@example.com", FirstName = "Ann", LastName = "Lee", Address1 = "1 Main St", Address2 = "Apt 2", City = "Springfield", StateRegion = "IL", PostalCode = "62701" },
                Details = new List<ProductInfoModel>
                {
                    new ProductInfoModel { Title = "Sofa", BasePrice = 60m, Quantity = 1, Discount = 5m, Total = 55m },
                    new ProductInfoModel { Title = "Lamp", BasePrice = 20m, Quantity = 2, Discount = 0m, Total = 40m }
                }
            };
        }
    }
}
