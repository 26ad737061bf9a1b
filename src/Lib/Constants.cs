/*
 * Holds the string keys, values and path pieces for calls to the e-signature REST API: request
 * headers, refresh-token form fields, query parameter names, template form field names, endpoint
 * segments and agreement state names. Every member is a public static string, not const or
 * readonly, so any code can reassign one at runtime and every later reader sees the new value. The
 * nested classes only group the names and have no behaviour.
 */
namespace Fennorio.AdobeSign.Lib {
  public class Constants {
    public class ApiRequestHeaders {
      /// <summary>
      /// Content-Type header values for URL-encoded form bodies and for JSON bodies.
      /// </summary>
      public static string ContentTypeValueForm = "application/x-www-form-urlencoded";
      public static string ContentTypeValueJson = "application/json";
      public static string Authorization = "Authorization";
      public static string ContentTypeHeader = "Content-Type";
    }

    public class RefreshTokenRequestHeaders {
      /// <summary>
      /// GrantType and GrantTypeValue make the pair grant_type=refresh_token, while RefreshToken is
      /// the key for the token itself, so the same text serves as both a key and a value; pairs
      /// joined with Delimiter give a body shaped like grant_type=refresh_token&amp;client_id=...
      /// </summary>
      public static string GrantType = "grant_type";
      public static string GrantTypeValue = "refresh_token";
      public static string ClientId = "client_id";
      public static string ClientSecret = "client_secret";
      public static string RefreshToken = "refresh_token";
      public static string Delimiter = "&";
    }

    public class CombinedDocumentQueryParams {
      /// <summary>
      /// These are parameter names only; a value follows QueryStringValue, for example
      /// attachAuditReport=1 using OneValue.
      /// </summary>
      public static string VersionId = "versionId";
      public static string ParticipantId = "participantId";
      public static string AttachSupportingDocuments = "attachSupportingDocuments";
      public static string AttachAuditReport = "attachAuditReport";
    }

    public class FormFieldsQueryParams {
      public static string ParticipantEmail = "participantEmail";
    }

    public class LibraryDocumentsQueryParams {
      public static string ShowHiddenLibraryDocuments = "showHiddenLibraryDocuments";
      public static string Cursor = "cursor";
      public static string PageSize = "pageSize";
    }

    public class AgreementFormFields {
      /// <summary>
      /// Values are field names, not labels: several contain spaces, such as "Credit Card Last 4",
      /// and ProductName's value is "Productname" with a lower-case n.
      /// </summary>
      public static string BorrName = "BorrName";
      public static string BorrAddress = "BorrAddress";
      public static string BorrCSZC = "BorrCSZC";
      public static string OrderId = "OrderId";
      public static string CurrentDate = "CurrentDate";
      public static string InterestRate = "InterestRate";
      public static string LoanAmount = "LoanAmount";
      public static string LoanAPR = "LoanAPR";
      public static string FinanceCharge = "FinanceCharge";
      public static string LoanAmount2 = "LoanAmount2";
      public static string TotalPayments = "TotalPayments";
      public static string DownPayment = "DownPayment";
      public static string TotalCost = "TotalCost";
      public static string NumberOfRegPayments = "NumberOfRegPayments";
      public static string AmountOfRegPayments = "AmountOfRegPayments";
      public static string FirstPaymentDate = "FirstPaymentDate";
      public static string LastPaymentCount = "LastPaymentCount";
      public static string LastPaymentAmount = "LastPaymentAmount";
      public static string LastPaymentDate2 = "LastPaymentDate2";
      public static string CRMShippingHand = "CRMShippingHand";
      public static string CRMTotalDetailAmount = "CRMTotalDetailAmount";
      public static string Discount = "Discount";
      public static string CashPrice = "CashPrice";
      public static string TotalTax = "TotalTax";
      public static string CRMTotalAmount = "CRMTotalAmount";
      public static string DownPayment2 = "DownPayment2";
      public static string UnpaidBalance = "UnpaidBalance";
      public static string CreditCardLast4 = "Credit Card Last 4";
      public static string NumberOfRegPayments2 = "NumberOfRegPayments2";
      public static string Date1 = "Date 1";
      public static string AddressLine1 = "Address Line 1";
      public static string AddressLine2 = "Address Line 2";
      public static string PhoneNumber = "Phone Number";
      public static string Email1 = "Email 1";
      public static string ProductName = "Productname";
      public static string PricePerUnit = "PricePerUnit";
      public static string Quantity = "Quantity";
      /// <summary>
      /// Has the same value as Discount, so both constants name one and the same field.
      /// </summary>
      public static string ProductDiscount = "Discount";
      public static string ExtendedAmount = "ExtendedAmount";
    }

    public class AdobeSignApiEndPoints {
      /// <summary>
      /// The trailing space lets a token be appended directly to give "Bearer &lt;token&gt;";
      /// AuthTokenType holds the same text.
      /// </summary>
      public static string AuthenticationType = "Bearer ";
      /// <summary>
      /// Segments carry no leading or trailing slash, so joining them needs UrlDelimiterCharacter
      /// in between, as in api/rest/v6 + / + agreements.
      /// </summary>
      public static string ApiVersion = "api/rest/v6";
      public static string RefreshToken = "oauth/refresh";
      public static string LibraryDocs = "libraryDocuments";
      public static string Agreements = "agreements";
      public static string SigningUrl = "signingUrls";
      /// <summary>
      /// The member named Status holds the segment text "state".
      /// </summary>
      public static string Status = "state";
      public static string FormFields = "formFields";
      public static string MergeInfo = "mergeInfo";
      /// <summary>
      /// Unlike the other segments, this one already contains a slash.
      /// </summary>
      public static string CombinedDocumentUrl = "combinedDocument/url";
    }

    public class AdobeSignApiHeaders {
      /// <summary>
      /// IfNoneMatch and IfMatch are the standard HTTP conditional-request headers, which carry an
      /// ETag.
      /// </summary>
      public static string XApiUser = "x-api-user";
      public static string XOnBehalfOfUser = "x-on-behalf-of-user";
      public static string AuthTokenType = "Bearer ";
      public static string Authorization = "Authorization";
      public static string IfNoneMatch = "If-None-Match";
      public static string IfMatch = "If-Match";
    }

    public class AgreementStates {
      /// <summary>
      /// Agreement state names as text; the factory sets DRAFT on each agreement it builds.
      /// </summary>
      public static string OUT_FOR_SIGNATURE = "OUT_FOR_SIGNATURE";
      public static string OUT_FOR_DELIVERY = "OUT_FOR_DELIVERY";
      public static string OUT_FOR_ACCEPTANCE = "OUT_FOR_ACCEPTANCE";
      public static string OUT_FOR_FORM_FILLING = "OUT_FOR_FORM_FILLING";
      public static string OUT_FOR_APPROVAL = "OUT_FOR_APPROVAL";
      public static string AUTHORING = "AUTHORING";
      public static string CANCELLED = "CANCELLED";
      public static string SIGNED = "SIGNED";
      public static string APPROVED = "APPROVED";
      public static string DELIVERED = "DELIVERED";
      public static string ACCEPTED = "ACCEPTED";
      public static string FORM_FILLED = "FORM_FILLED";
      public static string EXPIRED = "EXPIRED";
      public static string ARCHIVED = "ARCHIVED";
      public static string PREFILL = "PREFILL";
      public static string WIDGET_WAITING_FOR_VERIFICATION = "WIDGET_WAITING_FOR_VERIFICATION";
      public static string DRAFT = "DRAFT";
      public static string DOCUMENTS_NOT_YET_PROCESSED = "DOCUMENTS_NOT_YET_PROCESSED";
      public static string WAITING_FOR_FAXIN = "WAITING_FOR_FAXIN";
      public static string WAITING_FOR_VERIFICATION = "WAITING_FOR_VERIFICATION";
      public static string IN_PROCESS = "IN_PROCESS";
    }

    /// <summary>
    /// Query string pieces: ? starts the query, = joins a name to its value and &amp; separates
    /// pairs, giving a shape like ?pageSize=1&amp;cursor=0.
    /// </summary>
    public static string QueryStringDelimiter = "&";
    public static string QueryStringValue = "=";
    public static string QueryStringUrlSeperator = "?";
    public static string UrlDelimiterCharacter = "/";
    /// <summary>
    /// Numeric flags held as text, usable as query parameter values.
    /// </summary>
    public static string ZeroValue = "0";
    public static string OneValue = "1";
  }
}
