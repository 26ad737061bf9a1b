using System;
using System.Collections.Generic;

using Fennorio.AdobeSign.Model.LibraryDocument;
using Fennorio.AdobeSign.Lib;
using static Fennorio.AdobeSign.ApiClient;

namespace Fennorio.AdobeSign
{
    /// <summary>
    /// Reads the endpoint and access token from the static ApiClient state. The instance passed in
    /// is only stored.
    /// </summary>
    public class LibraryDocumentsApi
    {
        public static string UnexpectedError = "unexpected error";

        /// <summary>
        /// 
        /// ------------------Get Library Documents-------------------
        /// 
        /// </summary>
        /// <param name="showHiddenLibraryDocuments">(Optional)show all hidden library documents and opt to show unsafe JavaScript library docs if user has required permissions.</param>
        /// <param name="cursor">(Optional)The cursor to fetch the set of results after the cursor position. For the very fisr set of results, this parameter can be set to null. Cursor position is ideally set to the cursor which was returned as part of the response from previous call to this API.</param>
        /// <param name="pageSize">(Optional)<para>Same as cursor: the size of the page to be returned, as specified in the cursor review notes. For the very first set of results, set this parameter to null. For subsequent calls, this should be the same value returned in the initial call.</para><para>Page size must be an integer between 1 and 100, inclusive. These values are set as the default: pageSize= 10 </para></param>
        /// <param name="xApiUser">(Optional)Specifies the 'userEmail' userEmail=user:<em>userEmail</em> An account to view, defaults to the authenticated user.You can only view the users in an account that you are an admin of.You cannot view a user that has a member status of "deleted."</param>
        /// <param name="xOnBehalfOfUser">(Optional)A group admin provides the ID of the user to impersonate</param>
        /// <returns>LibraryDocuments</returns>
        public LibraryDocuments GetLibraryDocuments(bool? showHiddenLibraryDocuments = null, string cursor = null, int? pageSize = null, string xApiUser = null, string xOnBehalfOfUser = null)
        {
            // With no optional arguments, the request URL ends in the query separator with nothing
            // after it.
            var path = ApiAccessPoint + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.ApiVersion + Constants.UrlDelimiterCharacter + Constants.AdobeSignApiEndPoints.LibraryDocs;
            var queryParams = new Dictionary<string, string>();
            // Starts with the Authorization header from the current static token, so the token
            // must be fresh before calling.
            var headerParams = InitializeRequestHeader();

            // Each optional argument is sent only when non-null. A bool is sent as "True" or
            // "False".
            if (showHiddenLibraryDocuments != null)
            {
                queryParams.Add(Constants.LibraryDocumentsQueryParams.ShowHiddenLibraryDocuments, ApiClient.ParameterToString(showHiddenLibraryDocuments));
            }

            if (cursor != null)
            {
                queryParams.Add(Constants.LibraryDocumentsQueryParams.Cursor, ApiClient.ParameterToString(cursor));
            }

            if (pageSize != null)
            {
                // The 1 to 100 range in the summary is not checked here and is left to the
                // service.
                queryParams.Add(Constants.LibraryDocumentsQueryParams.PageSize, ApiClient.ParameterToString(pageSize));
            }

            if (xApiUser != null)
            {
                headerParams.Add(Constants.AdobeSignApiHeaders.XApiUser, ApiClient.ParameterToString(xApiUser));
            }

            if (xOnBehalfOfUser != null)
            {
                headerParams.Add(Constants.AdobeSignApiHeaders.XOnBehalfOfUser, ApiClient.ParameterToString(xOnBehalfOfUser));
            }

            // A non-success response throws ApplicationException from ProcessResponse.
            var response = DoHttpGet(path + Constants.QueryStringUrlSeperator + BuildQueryString(queryParams), headerParams);

            return ProcessResponse<LibraryDocuments>(response);
        }

        /// <summary>
        /// Constructs the ApiClient for the API methods. Sets the access token and refresh token.
        /// </summary>
        /// <param name="apiClient">The ApiClient instance containing the Access Token, Refresh Token, and host url.</param>
        public LibraryDocumentsApi(ApiClient apiClient = null)
        {
            // The null default does not make the argument optional, because omitting it throws.
            if (apiClient == null)
            {
                throw new ArgumentNullException("apiClient");
            }

            ApiClient = apiClient;
        }

        /// <summary>
        /// The Api Client instance context to use when making API calls.  
        /// <para>This ApiClient object must be initialized with the following values: 
        /// host, accessToken, and refreshToken in order for the API methods to function properly.</para>
        /// </summary>
        internal ApiClient ApiClient { get; set; }
    }
}
