using Fennorio.AdobeSign.Lib;
using Fennorio.AdobeSign.Model;
using Fennorio.Logger;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Fennorio.AdobeSign
{
    /// <summary>
    /// Holds endpoints, credentials and tokens as static state shared by every instance and every
    /// Api class; only LastETag belongs to an instance. Setting these from one place changes them
    /// for all callers.
    /// </summary>
    public class ApiClient
    {        
        public static string ApiAccessPoint { get; internal set; }
        public static string WebAccessPoint { get; internal set; }
        public string LastETag { get; internal set; }
        public static string AccessToken { get; internal set; }
        public static string RefreshToken { get; internal set; }
        public static DateTime? TokenExpireDate { get; internal set; }
        public static string ClientId { get; internal set; }
        public static string ClientSecret { get; internal set; }


        public static string UnexpectedError = "unexpected error: {0}";

        public ApiClient()
        {
        }

        /// <summary>
        /// Stores settings only and makes no request. AccessToken stays null, so HasTokenExpired
        /// reports true until RefreshAccessToken succeeds.
        /// </summary>
        public static void SetAccessToken(string clientId, string clientSecret, string webAccessPoint, string apiAccessPoint, string refreshToken)
        {
            ClientId = clientId;
            ClientSecret = clientSecret;

            WebAccessPoint = webAccessPoint;
            ApiAccessPoint = apiAccessPoint;

            RefreshToken = refreshToken;
        }

        /// <summary>
        /// Trades the stored refresh token for a new access token and updates the static token
        /// state. Throws ApplicationException on a non-success status or on a body that
        /// deserializes to null.
        /// </summary>
        public ApiToken RefreshAccessToken()
        {
            var path = ApiAccessPoint + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.RefreshToken;
            var headerParams = new Dictionary<string, string>();
            var postParams = new Dictionary<string, string>
            {
                { Constants.RefreshTokenRequestHeaders.GrantType, Constants.RefreshTokenRequestHeaders.GrantTypeValue },
                { Constants.RefreshTokenRequestHeaders.ClientId, ClientId },
                { Constants.RefreshTokenRequestHeaders.ClientSecret, ClientSecret },
                { Constants.RefreshTokenRequestHeaders.RefreshToken, RefreshToken }
            };
            var body = BuildQueryString(postParams);


            // The grant parameters go in the form-typed body, so the URL carries no secret.
            var response = DoHttpPost(path, body, headerParams, Constants.ApiRequestHeaders.ContentTypeValueForm);
            LogHelper.DebugMessage(typeof(ApiClient), "TwelveInstallmentPlan, Get refresh token response", response);
            var rdata = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                throw new ApplicationException(response.StatusCode + " " + response.ReasonPhrase + " " + rdata);
            }

            var result = JsonConvert.DeserializeObject<ApiToken>(rdata);

            if (result == null)
            {
                throw new ApplicationException(string.Format(UnexpectedError, "JsonConvert.DeserializeObject<T>(rawData.ToString() == null"));
            }

            // When the response has no refresh_token, the previous one is kept so the next renewal
            // still has one.
            result.RefreshToken = result.RefreshToken ?? RefreshToken;

            AccessToken = result.AccessToken;
            RefreshToken = result.RefreshToken;
            // Expiry counts from when the response is handled, in UTC: ExpiresIn 3600 read at
            // 10:00:00 gives 11:00:00. A missing expires_in leaves 0, and the token counts as
            // expired at once.
            TokenExpireDate = DateTime.UtcNow.AddSeconds(result.ExpiresIn);

            return result;
        }

        /// <summary>
        /// Updates the last ETag captured from the latest API call.
        /// </summary>
        /// <param name="response">The API response</param>
        public void UpdateLastETag(HttpResponseMessage response)
        {
            // GetValues throws when the header is absent, so presence is checked first.
            if (response.Headers.Any(x => x.Key.Equals("ETag", StringComparison.OrdinalIgnoreCase)))
            {
                var lastETag = response.Headers.GetValues("ETag").FirstOrDefault();

                if (lastETag != null)
                {
                    LastETag = lastETag;
                }
            }
        }

        public static bool HasTokenExpired()
        {
            // True when no token has been obtained or the stored expiry has passed. A token with a
            // null expiry counts as valid.
            return AccessToken == null || (TokenExpireDate != null && TokenExpireDate < DateTime.UtcNow);
        }
       
        public AgreementsApi GetAgreementsApi()
        {
            return new AgreementsApi(this);
        }

        public LibraryDocumentsApi GetLibraryDocumentsApi()
        {
            return new LibraryDocumentsApi(this);
        }

        #region Helpers
        public static HttpResponseMessage DoHttpGet(string uriPath, Dictionary<string, string> headerParams)
        {
            using (var client = BuildHttpClient(uriPath, headerParams))
                return client.GetAsync(uriPath).Result;
        }

        public static HttpResponseMessage DoHttpPost(string uriPath, string jsonPostBodyString, Dictionary<string, string> headerParams, string contentType)
        {
            var content = new StringContent(jsonPostBodyString, Encoding.UTF8, contentType);
            using (var client = BuildHttpClient(uriPath, headerParams))
                return client.PostAsync(uriPath, content).Result;
        }

        public static HttpResponseMessage DoHttpPut(string uriPath, string jsonPostBodyString, Dictionary<string, string> headerParams)
        {
            var content = new StringContent(jsonPostBodyString, System.Text.Encoding.UTF8, Constants.ApiRequestHeaders.ContentTypeValueJson);
            using (var client = BuildHttpClient(uriPath, headerParams))
                return client.PutAsync(uriPath, content).Result;
        }

        public static HttpResponseMessage DoHttpDelete(string uriPath, Dictionary<string, string> headerParams)
        {
            using (var client = BuildHttpClient(uriPath, headerParams))
                return client.DeleteAsync(uriPath).Result;
        }

        /// <summary>
        /// Builds a new client per request, with the full request URI as BaseAddress, so uriPath
        /// must be absolute or the Uri constructor throws. Null headers mean none.
        /// </summary>
        private static HttpClient BuildHttpClient(string uriPath, Dictionary<string, string> headerParams)
        {
            if (headerParams == null)
            {
                headerParams = new Dictionary<string, string>();
            }

            var client = new HttpClient();
            client.BaseAddress = new Uri(uriPath);
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(Constants.ApiRequestHeaders.ContentTypeValueJson));
         
            foreach (var header in headerParams)
            {
                // Values go in without format checks. The bool result is ignored, so a header that
                // cannot be added is dropped silently.
                client.DefaultRequestHeaders.TryAddWithoutValidation(header.Key, header.Value);
            }

            return client;
        }

        /// <summary>
        /// If parameter is DateTime, output in ISO8601 format. 
        /// If parameter is a list of string, join the list with ",".
        /// Otherwise just return the string. The API should do the parsing based
        /// off of the ISO8601 numbers.
        /// </summary>
        /// <param name="obj">The parameter (header, path, query, form)</param>
        /// <returns>Formatted string.</returns>
        internal string ParameterToString(object obj)
        {
            // Other values go through Convert.ToString: true becomes "True", 25 becomes "25" and
            // null becomes an empty string.
            if (obj is DateTime)
                // Using DateTime.ToString("o"), no need to configure for date
                // time format as default does not need to be configurable
                return ((DateTime)obj).ToString("o");
            else if (obj is List<string>)
                return String.Join(",", (obj as List<string>).ToArray());
            else
                return Convert.ToString(obj);
        }

        /// <summary>
        /// Serialize object into a JSON representation of the object. 
        /// An object can be passed in as a parameter.
        /// </summary>
        /// <param name="obj">Object to serialize</param>
        /// <returns>A JSON representation of obj.</returns>
        internal string Serialize(object obj)
        {
            try
            {
                // Null input gives null rather than the JSON text "null".
                return obj != null ? JsonConvert.SerializeObject(obj) : null;
            }
            catch (Exception ex)
            {
                // Any serialization failure surfaces as ApiException with code 500.
                throw new ApiException(500, ex.Message);
            }
        }

        /// <summary>
        /// Converts an object to another type.
        /// </summary>
        /// <param name="fromObject"></param>
        /// <param name="toObject"></param>
        /// <returns></returns>
        internal static object ConvertType(object fromObject, Type toObject)
        {
            return Convert.ChangeType(fromObject, toObject);
        }

        /// <summary>
        /// Get common Query String from all query parameters. 
        /// </summary>
        /// <param name="queryParams">Collection of Query Parameters</param>
        /// <returns>A common Query String.</returns>
        internal static string BuildQueryString(Dictionary<string, string> queryParams)
        {
            // Keys and values are escaped, so reserved characters such as + & % reach the service
            // as sent. An empty dictionary gives an empty string, leaving callers' URLs ending in
            // the bare separator.
            var sb = new StringBuilder();
            foreach (var queryPair in queryParams)
            {
                if (sb.Length > 0)
                    sb.Append(Constants.QueryStringDelimiter + Uri.EscapeDataString(queryPair.Key) + Constants.QueryStringValue + Uri.EscapeDataString(queryPair.Value));
                else
                    sb.Append(Uri.EscapeDataString(queryPair.Key) + Constants.QueryStringValue + Uri.EscapeDataString(queryPair.Value));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reads the Http response and deserializes its body to T.
        /// </summary>
        /// <param name="response">Http response</param>
        /// <returns>The deserialized response body.</returns>
        internal static T ProcessResponse<T>(HttpResponseMessage response)
        {
            // The body is read before the status check so that error messages carry it.
            var rdata = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                throw new ApplicationException(response.StatusCode + " " + response.ReasonPhrase + " " + rdata);
            }

            var result = JsonConvert.DeserializeObject<T>(rdata);

            // An empty body or the literal "null" gives null for a reference type T. A value type
            // is never null, so this check cannot fire for one.
            if (result == null)
            {
                throw new ApplicationException(string.Format(UnexpectedError, "JsonConvert.DeserializeObject<T>(rawData.ToString() == null"));
            }
            return result;
        }

        /// <summary>
        /// Initializes the Http Request Header for Api requests
        /// </summary>
        /// <returns></returns>
        internal static Dictionary<string, string> InitializeRequestHeader()
        {
            // The header is built from AccessToken at call time, so refresh before building it
            // when HasTokenExpired is true.
            return new Dictionary<string, string>()
            {
                { Constants.ApiRequestHeaders.Authorization, Constants.AdobeSignApiHeaders.AuthTokenType + AccessToken } 
            };
        }
        #endregion
    }
}
