/*
 * Checks the two factories that turn an order into request bodies, using the Orders.TwoProducts
 * fixture: the merge info that fills the template's form fields, and the creation info of a draft
 * agreement for one signer.
 */
using Fennorio.AdobeSign.Factories;
using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace Fennorio.AdobeSign.Tests
{
    public class FactoryTests
    {
        [Fact]
        public void MergeInfoFillsTheFormFromTheOrder()
        {
            // The expected strings use a dot as the decimal separator, and the invariant culture
            // keeps them from depending on the machine running the tests.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var order = Orders.TwoProducts();
            // 12.345 is a midpoint at two places, so it tells rounding away from zero (12.35)
            // apart from rounding to even (12.34).
            order.InitialPaymentAmount = 12.345m;
            // ToDictionary throws on a repeated field name, so this line also checks that each
            // name occurs once.
            var fields = FormFieldMergeInfoFactory.Create(order).FieldMergeInfos
                .ToDictionary(f => f.FieldName, f => f.DefaultValue);

            Assert.Equal("Ann Lee", fields["BorrName"]);
            Assert.Equal("1042", fields["OrderId"]);
            // 10.0125 x 2 = 20.025: the midpoint rounds away from zero.
            Assert.Equal("20.03", fields["LoanAmount"]);
            // The fixture gives 105 both as SubTotalDisplay + ShippingTotal − DiscountTotal and as
            // Total − Tax, so this check holds for either sum.
            Assert.Equal("105", fields["CashPrice"]);
            // Every down payment field rounds the same midpoint away from zero.
            Assert.Equal("12.35", fields["DownPayment"]);
            Assert.Equal(fields["DownPayment2"], fields["DownPayment"]);
            Assert.Equal("Sofa", fields["Productname1"]);
            Assert.Equal("5", fields["Discount1"]);
            Assert.Equal("Lamp", fields["Productname2"]);
            Assert.Equal("2", fields["Quantity2"]);
            Assert.Equal("40", fields["ExtendedAmount2"]);
            Assert.False(fields.ContainsKey("Productname3"));
        }

        [Fact]
        public void CreationInfoMakesADraftForOneSigner()
        {
            var info = AgreementCreationInfoFactory.Create(Orders.TwoProducts(), "doc-1");

            Assert.Equal("doc-1", info.FileInfos.Single().LibraryDocumentId);
            Assert.Equal("ann@example.com", info.ParticipantSetsInfo.Single().MemberInfos.Single().Email);
            Assert.Equal("SIGNER", info.ParticipantSetsInfo.Single().Role);
            Assert.Equal("DRAFT", info.State);
            Assert.Equal("77", info.ExternalId.Id);
            var expires = DateTime.Parse(info.ExpirationTime, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            // The time is read back in UTC; the upper bound, taken after Create ran, allows
            // nothing past 30 days, and the lower bound leaves a minute for the time the test
            // takes.
            Assert.InRange(expires, DateTime.UtcNow.AddDays(30).AddMinutes(-1), DateTime.UtcNow.AddDays(30));
        }
    }
}
