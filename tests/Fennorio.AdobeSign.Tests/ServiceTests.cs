/*
 * Runs the library end to end against the SignServer that ServiceFixture starts: generating and
 * signing agreements, reading their status, merge info and form fields, paging library documents,
 * and the failures for expired agreements, refused or expired tokens and stale or missing If-Match
 * ETags. Agreement ids are cut from signing URLs, and several tests build an AdobeSignProvider
 * first, some only for its constructor's effects.
 */
using Fennorio.AdobeSign.Factories;
using Fennorio.AdobeSign.Model.Agreement;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Fennorio.AdobeSign.Tests
{
    [Collection("Service")]
    public class ServiceTests
    {
        private readonly ServiceFixture service;

        public ServiceTests(ServiceFixture service)
        {
            this.service = service;
        }

        private static string AgreementIdOf(string url)
        {
            // SignServer's signing URL ends in "public/esign/" followed by the agreement id, so
            // the text after the last slash is the id; a URL ending in a slash would give "".
            return url.Substring(url.LastIndexOf('/') + 1);
        }

        [Fact]
        public void GenerateAgreementSendsOutTheFilledAgreementAndReturnsItsSigningUrl()
        {
            var url = new Agreement().GenerateAgreement(Orders.TwoProducts());

            var api = new ApiClient().GetAgreementsApi();
            var id = AgreementIdOf(url);
            // SignServer accepts the change to IN_PROCESS only after its processing delay, so
            // OUT_FOR_SIGNATURE shows that GenerateAgreement got past processing and sent the
            // agreement.
            Assert.Equal("OUT_FOR_SIGNATURE", api.GetAgreementInfo(id).Status);
            // SignServer takes merge info only while the agreement is a draft, so these values
            // show that it was written before the agreement was sent.
            var merged = api.GetMergeInfo(id).FieldMergeInfos.ToDictionary(f => f.FieldName, f => f.DefaultValue);
            Assert.Equal("Ann Lee", merged["BorrName"]);
            Assert.Equal("Lamp", merged["Productname2"]);
        }

        [Fact]
        public void GetSignedUrlNeedsAnAgreementThatWasSent()
        {
            var agreement = new Agreement();
            var sentId = AgreementIdOf(agreement.GenerateAgreement(Orders.TwoProducts()));
            Assert.EndsWith(sentId, agreement.GetSignedUrl(sentId));

            var provider = new AdobeSignProvider();
            // CreateAgreement alone leaves a DRAFT, which has no signing URL, so GetSignedUrl must
            // fail with ApplicationException.
            var draftId = provider.CreateAgreement(Orders.TwoProducts(), provider.GetLibraryDocumentID("Lease Agreement"));
            Assert.Throws<ApplicationException>(() => agreement.GetSignedUrl(draftId));
        }

        [Fact]
        public void GetLibraryDocumentIdMatchesTheNameWhateverItsCase()
        {
            var provider = new AdobeSignProvider();
            var documents = new ApiClient().GetLibraryDocumentsApi().GetLibraryDocuments().LibraryDocumentList;

            // The expected id is read from the service's own list because SignServer makes new ids
            // at each start.
            Assert.Equal(documents.Single(d => d.Name == "Lease Agreement").Id, provider.GetLibraryDocumentID("LEASE agreement"));
            Assert.Equal("", provider.GetLibraryDocumentID(""));
            Assert.Null(provider.GetLibraryDocumentID("No Such Template"));
        }

        [Fact]
        public void GetLibraryDocumentsPagesWithTheNextCursor()
        {
            // The instance is discarded, so it is built only for its constructor's effects before
            // ApiClient is used.
            new AdobeSignProvider();
            var api = new ApiClient().GetLibraryDocumentsApi();

            var first = api.GetLibraryDocuments(pageSize: 1);
            // With pageSize 1, the first page's NextCursor points at the second document, in the
            // order in which ServiceFixture lists them.
            var second = api.GetLibraryDocuments(cursor: first.Page.NextCursor, pageSize: 1);

            Assert.Equal("Retail Installment Contract", first.LibraryDocumentList.Single().Name);
            Assert.Equal("Lease Agreement", second.LibraryDocumentList.Single().Name);
        }

        [Fact]
        public async Task AnAgreementIsSignedOnceTheSignerSigns()
        {
            var provider = new AdobeSignProvider();
            var url = new Agreement().GenerateAgreement(Orders.TwoProducts());
            var id = AgreementIdOf(url);
            Assert.True(provider.IsAgreementActive(id));
            Assert.False(provider.IsAgreementSigned(id));

            (await new HttpClient().PostAsync(url, null)).EnsureSuccessStatusCode();

            // SignServer treats the bodiless POST to the signing URL as the signer signing.
            Assert.True(provider.IsAgreementSigned(id));
        }

        [Fact]
        public void AnAgreementPastItsExpirationTimeIsNotActive()
        {
            var provider = new AdobeSignProvider();
            var info = AgreementCreationInfoFactory.Create(Orders.TwoProducts(), provider.GetLibraryDocumentID("Service Plan"));
            // Format "s" drops fractions of a second and Z marks UTC, so the agreement expires
            // between 0 and 1 second from now, and the 1.5 s sleep is enough to pass that point.
            info.ExpirationTime = DateTime.UtcNow.AddSeconds(1).ToString("s") + "Z";
            var id = new ApiClient().GetAgreementsApi().CreateAgreement(info).Id;

            Thread.Sleep(1500);

            Assert.False(provider.IsAgreementActive(id));
        }

        [Fact]
        public void AFormFieldWrittenWithTheCurrentETagIsReadBack()
        {
            var id = AgreementIdOf(new Agreement().GenerateAgreement(Orders.TwoProducts()));
            var client = new ApiClient();
            var api = client.GetAgreementsApi();
            // This read comes first so that client.LastETag holds this agreement's current ETag,
            // which the PUT below must send as If-Match.
            api.GetFormFields(id);

            var put = new FormFieldPutInfo { Fields = new List<FormField> { new FormField { Name = "BorrName", DefaultValue = "Ann B. Lee" } } };
            api.UpdateFormFields(id, client.LastETag, put);

            Assert.Equal("Ann B. Lee", api.GetFormFields(id).Fields.Single(f => f.Name == "BorrName").DefaultValue);
        }

        [Fact]
        public void WrongRefreshCredentialsAreRefused()
        {
            var appSettings = ConfigurationManager.AppSettings;
            new AdobeSignProvider();
            // This puts a wrong secret into the shared static credentials; the finally block
            // restores the right ones so that later tests in the collection refresh with them.
            ApiClient.SetAccessToken(appSettings["ClientId"], "wrong-secret", appSettings["WebAccessPoint"], appSettings["ApiAccessPoint"], appSettings["RefreshToken"]);
            try
            {
                Assert.Throws<ApplicationException>(() => new ApiClient().RefreshAccessToken());
            }
            finally
            {
                ApiClient.SetAccessToken(appSettings["ClientId"], appSettings["ClientSecret"], appSettings["WebAccessPoint"], appSettings["ApiAccessPoint"], appSettings["RefreshToken"]);
            }
        }

        [Fact]
        public void AnExpiredTokenIsRefreshedBeforeIsAgreementSigned()
        {
            var provider = new AdobeSignProvider();
            var id = AgreementIdOf(new Agreement().GenerateAgreement(Orders.TwoProducts()));
            // The one-second lifetime applies only to the token issued by this refresh, and
            // restoring 3600 in finally keeps later tokens at an hour.
            service.Settings.AccessTokenLifetimeSeconds = 1;
            try
            {
                new ApiClient().RefreshAccessToken();
            }
            finally
            {
                service.Settings.AccessTokenLifetimeSeconds = 3600;
            }

            Thread.Sleep(1500);

            // SignServer refuses the expired token with 401, so getting false, the unsigned
            // status, needs a refresh first.
            Assert.False(provider.IsAgreementSigned(id));
        }

        [Fact]
        public void UpdatesWithAStaleETagFailWithPreconditionFailed()
        {
            var provider = new AdobeSignProvider();
            var id = provider.CreateAgreement(Orders.TwoProducts(), provider.GetLibraryDocumentID("Retail Installment Contract"));
            var client = new ApiClient();
            var api = client.GetAgreementsApi();
            // Reading merge info sets LastETag; the successful update below raises SignServer's
            // version, for example from "<id>.1" to "<id>.2", which leaves the saved ETag stale
            // for both later calls.
            api.GetMergeInfo(id);
            var stale = client.LastETag;
            api.UpdateAgreementMergeInfo(id, stale, FormFieldMergeInfoFactory.Create(Orders.TwoProducts()));

            var merge = Assert.Throws<ApplicationException>(() => api.UpdateAgreementMergeInfo(id, stale, FormFieldMergeInfoFactory.Create(Orders.TwoProducts())));
            var state = Assert.Throws<ApplicationException>(() => api.UpdateAgreementState(id, stale, new AgreementStateInfo { State = "IN_PROCESS" }));

            // PreconditionFailed is .NET's HttpStatusCode name for 412, which SignServer returns
            // for an If-Match that does not match.
            Assert.StartsWith("PreconditionFailed", merge.Message);
            Assert.StartsWith("PreconditionFailed", state.Message);
        }

        [Fact]
        public void MergeInfoThatKeepsFailingItsPreconditionIsReportedToTheCaller()
        {
            var provider = new AdobeSignProvider();
            var id = provider.CreateAgreement(Orders.TwoProducts(), provider.GetLibraryDocumentID("Retail Installment Contract"));
            var client = new ApiClient();
            client.GetAgreementsApi().GetFormFields(id);
            var etag = client.LastETag;

            // Another writer keeps changing the agreement, so every If-Match that the provider
            // sends is stale.
            var stop = new CancellationTokenSource();
            var writer = Task.Run(async () =>
            {
                using (var http = new HttpClient())
                    while (!stop.IsCancellationRequested)
                    {
                        // Each PUT is sent raw with the client's static access point and token, so
                        // it goes around the library, and SignServer raises the version even for
                        // an empty body.
                        var put = new HttpRequestMessage(HttpMethod.Put, ApiClient.ApiAccessPoint + "/api/rest/v6/agreements/" + id + "/formFields")
                        {
                            Content = new StringContent("{}", Encoding.UTF8, "application/json")
                        };
                        put.Headers.TryAddWithoutValidation("Authorization", "Bearer " + ApiClient.AccessToken);
                        put.Headers.TryAddWithoutValidation("If-Match", etag);
                        // Each response carries the new ETag, which the writer sends next, so its
                        // own PUTs keep succeeding while every ETag the provider reads goes stale.
                        etag = (await http.SendAsync(put)).Headers.ETag.Tag;
                    }
            });
            try
            {
                var error = Assert.Throws<ApplicationException>(() => provider.UpdateAgreementMergeInfo(Orders.TwoProducts(), id));
                Assert.StartsWith("PreconditionFailed", error.Message);
            }
            finally
            {
                // Cancelling and waiting in finally stops the writer even when the assertion
                // fails, so it does not keep changing the agreement during other tests.
                stop.Cancel();
                writer.Wait();
            }
        }

        [Fact]
        public void AnUpdateWithoutIfMatchFailsBeforeAnyRequest()
        {
            var api = new ApiClient().GetAgreementsApi();

            // SignServer would answer 404 for the id "unknown", so a 400 ApiException shows that
            // the client refused the null If-Match before sending anything.
            Assert.Equal(400, Assert.Throws<ApiException>(() => api.UpdateAgreementState("unknown", null, new AgreementStateInfo())).ErrorCode);
            Assert.Equal(400, Assert.Throws<ApiException>(() => api.UpdateFormFields("unknown", null, new FormFieldPutInfo())).ErrorCode);
            Assert.Equal(400, Assert.Throws<ApiException>(() => api.UpdateAgreementMergeInfo("unknown", null, new FormFieldMergeInfo())).ErrorCode);
        }
    }
}
