// Stand-in for the signing service, which can't be reached here: its OAuth refresh and the REST
// API v6 calls that Fennorio.AdobeSign makes, served on 127.0.0.1 with System.Net.HttpListener.
// State is kept in memory and every answer is computed from the requests received.
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace AdobeSignServer
{
    public class SignServer
    {
        private const string ApiPrefix = "api/rest/v6/";
        private const string EsignPrefix = "public/esign/";

        private class LibraryDocument
        {
            public string Id;
            public string Name;
        }

        private class StoredAgreement
        {
            public string Id;
            public string Name;
            public string SignerEmail;
            public string ExternalId;
            public string State;
            public DateTime Created;
            public DateTime Expires;
            public bool Signed;
            public int Version = 1;
            public Dictionary<string, string> Fields = new Dictionary<string, string>();

            public string ETag => "\"" + Id + "." + Version + "\"";
        }

        private readonly Settings settings;
        private readonly HttpListener listener = new HttpListener();
        private readonly List<LibraryDocument> documents;
        private readonly Dictionary<string, DateTime> tokens = new Dictionary<string, DateTime>();
        private readonly Dictionary<string, StoredAgreement> agreements = new Dictionary<string, StoredAgreement>();

        public string BaseUrl { get; }

        public SignServer(Settings settings)
        {
            this.settings = settings;
            BaseUrl = "http://127.0.0.1:" + settings.Port + "/";
            // In this stub every start gives each library document a new random id, so ids never
            // carry over between runs, unlike the real service, which keeps a document's id for as
            // long as the document exists.
            documents = settings.LibraryDocuments.Select(name => new LibraryDocument { Id = NewId(), Name = name }).ToList();
        }

        public void Start()
        {
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // the listener was stopped
                }

                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Reply(context, 500, Error("INTERNAL_ERROR", ex.Message));
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath.Trim('/');
            var method = request.HttpMethod;

            if (method == "POST" && path == "oauth/refresh")
            {
                Refresh(context);
                return;
            }
            // In this stub a POST to an esign URL signs the agreement at once, with no signer
            // taking part, unlike the real service, where that URL opens a page on which the
            // signer reviews and signs.
            if (method == "POST" && path.StartsWith(EsignPrefix))
            {
                Sign(context, path.Substring(EsignPrefix.Length));
                return;
            }
            if (!path.StartsWith(ApiPrefix))
            {
                Reply(context, 404, Error("NOT_FOUND", "No such resource."));
                return;
            }
            if (!IsAuthorized(request))
            {
                Reply(context, 401, Error("INVALID_ACCESS_TOKEN", "Access token provided is invalid or has expired."));
                return;
            }

            var parts = path.Substring(ApiPrefix.Length).Split('/');
            if (method == "GET" && path == ApiPrefix + "libraryDocuments")
                ListDocuments(context);
            else if (method == "POST" && path == ApiPrefix + "agreements")
                Create(context);
            else if (parts[0] == "agreements" && parts.Length > 1)
                HandleAgreement(context, parts[1], string.Join("/", parts.Skip(2)));
            else
                Reply(context, 404, Error("NOT_FOUND", "No such resource."));
        }

        private bool IsAuthorized(HttpListenerRequest request)
        {
            var header = request.Headers["Authorization"] ?? "";
            return header.StartsWith("Bearer ")
                && tokens.TryGetValue(header.Substring("Bearer ".Length), out var expires)
                && DateTime.UtcNow < expires;
        }

        private void Refresh(HttpListenerContext context)
        {
            NameValueCollection query;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                query = HttpUtility.ParseQueryString(reader.ReadToEnd());
            if (query["grant_type"] != "refresh_token" || query["client_id"] != settings.ClientId
                || query["client_secret"] != settings.ClientSecret || query["refresh_token"] != settings.RefreshToken)
            {
                Reply(context, 401, new JObject { ["error"] = "invalid_request", ["error_description"] = "Invalid client credentials or refresh token." });
                return;
            }

            var token = NewId();
            tokens[token] = DateTime.UtcNow.AddSeconds(settings.AccessTokenLifetimeSeconds);
            Reply(context, 200, new JObject { ["access_token"] = token, ["token_type"] = "Bearer", ["expires_in"] = settings.AccessTokenLifetimeSeconds });
        }

        private void ListDocuments(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            // In this stub the cursor is the plain index of the page's first document, parsed as a
            // number, unlike the real service, which hands out an opaque cursor string; a client
            // that only passes nextCursor back sees no difference.
            var start = query["cursor"] == null ? 0 : int.Parse(query["cursor"]);
            var size = query["pageSize"] == null ? 10 : int.Parse(query["pageSize"]);
            var page = documents.Skip(start).Take(size).Select(d => new JObject { ["id"] = d.Id, ["name"] = d.Name });

            Reply(context, 200, new JObject
            {
                ["libraryDocumentList"] = new JArray(page),
                ["page"] = new JObject { ["nextCursor"] = start + size < documents.Count ? (start + size).ToString() : null }
            });
        }

        private void Create(HttpListenerContext context)
        {
            var body = ReadBody(context.Request);
            var documentIds = body.SelectTokens("fileInfos[*].libraryDocumentId").Select(t => (string)t).ToList();
            var email = body.SelectTokens("participantSetsInfo[?(@.role == 'SIGNER')].memberInfos[*].email").Select(t => (string)t).FirstOrDefault();
            var state = (string)body["state"];

            if (documentIds.Count == 0 || documentIds.Any(id => documents.All(d => d.Id != id)))
                Reply(context, 404, Error("INVALID_LIBRARY_DOCUMENT_ID", "A library document id is missing or unknown."));
            else if (string.IsNullOrEmpty(email))
                Reply(context, 400, Error("MISSING_REQUIRED_PARAM", "A signer email is required."));
            else if (state != "DRAFT" && state != "IN_PROCESS")
                Reply(context, 400, Error("INVALID_STATE", "The state must be DRAFT or IN_PROCESS."));
            else
            {
                var agreement = new StoredAgreement
                {
                    Id = NewId(),
                    Name = (string)body["name"],
                    SignerEmail = email,
                    ExternalId = (string)body.SelectToken("externalId.id"),
                    State = state,
                    Created = DateTime.UtcNow,
                    Expires = body["expirationTime"] == null ? DateTime.MaxValue
                        : DateTime.Parse((string)body["expirationTime"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal)
                };
                agreements[agreement.Id] = agreement;
                Reply(context, 201, new JObject { ["id"] = agreement.Id }, agreement);
            }
        }

        private string Status(StoredAgreement agreement)
        {
            if (agreement.Signed)
                return "SIGNED";
            if (agreement.Expires < DateTime.UtcNow)
                return "EXPIRED";
            // In this stub processing ends a fixed ProcessingDelayMilliseconds after creation,
            // while the real service takes as long as its document processing needs.
            if (DateTime.UtcNow < agreement.Created.AddMilliseconds(settings.ProcessingDelayMilliseconds))
                return "DOCUMENTS_NOT_YET_PROCESSED";
            return agreement.State == "IN_PROCESS" ? "OUT_FOR_SIGNATURE" : "DRAFT";
        }

        private void HandleAgreement(HttpListenerContext context, string id, string resource)
        {
            var method = context.Request.HttpMethod;
            if (!agreements.TryGetValue(id, out var agreement))
            {
                Reply(context, 404, Error("INVALID_AGREEMENT_ID", "No agreement has this id."));
                return;
            }

            var status = Status(agreement);
            if (method == "GET" && resource == "")
            {
                Reply(context, 200, new JObject { ["id"] = agreement.Id, ["name"] = agreement.Name, ["status"] = status }, agreement);
                return;
            }
            if (status == "DOCUMENTS_NOT_YET_PROCESSED")
            {
                Reply(context, 404, Error("AGREEMENT_NOT_YET_PROCESSED", "The agreement's documents are still being processed."), agreement);
                return;
            }
            if (method == "PUT" && context.Request.Headers["If-Match"] != agreement.ETag)
            {
                Reply(context, 412, Error("RESOURCE_MODIFIED", "The If-Match value is not the agreement's current ETag."), agreement);
                return;
            }

            switch (method + " " + resource)
            {
                case "PUT state":
                    if ((string)ReadBody(context.Request)["state"] != "IN_PROCESS" || status != "DRAFT")
                    {
                        Reply(context, 400, Error("INVALID_STATE", "Only a DRAFT agreement can be set to IN_PROCESS."), agreement);
                        return;
                    }
                    agreement.State = "IN_PROCESS";
                    agreement.Version++;
                    Reply(context, 204, null, agreement);
                    break;
                case "GET formFields/mergeInfo":
                    Reply(context, 200, new JObject
                    {
                        ["fieldMergeInfos"] = new JArray(agreement.Fields.Select(f => new JObject { ["fieldName"] = f.Key, ["defaultValue"] = f.Value }))
                    }, agreement);
                    break;
                case "PUT formFields/mergeInfo":
                    if (status != "DRAFT")
                    {
                        Reply(context, 400, Error("INVALID_STATE", "Merge info can only be changed while the agreement is a DRAFT."), agreement);
                        return;
                    }
                    UpdateFields(agreement, ReadBody(context.Request)["fieldMergeInfos"], "fieldName");
                    Reply(context, 204, null, agreement);
                    break;
                case "GET formFields":
                    Reply(context, 200, FormFields(agreement), agreement);
                    break;
                case "PUT formFields":
                    UpdateFields(agreement, ReadBody(context.Request)["fields"], "name");
                    Reply(context, 200, FormFields(agreement), agreement);
                    break;
                case "GET signingUrls":
                    if (status != "OUT_FOR_SIGNATURE")
                    {
                        Reply(context, 404, Error("AGREEMENT_NOT_SIGNABLE", "The agreement is not out for signature."), agreement);
                        return;
                    }
                    var signingUrl = new JObject { ["email"] = agreement.SignerEmail, ["esignUrl"] = BaseUrl + EsignPrefix + agreement.Id };
                    Reply(context, 200, new JObject
                    {
                        ["signingUrlSetInfos"] = new JArray(new JObject { ["signingUrls"] = new JArray(signingUrl) })
                    }, agreement);
                    break;
                case "GET combinedDocument/url":
                    if (status == "DRAFT")
                    {
                        Reply(context, 400, Error("INVALID_STATE", "A DRAFT agreement has no combined document."), agreement);
                        return;
                    }
                    Reply(context, 200, new JObject { ["url"] = BaseUrl + "public/document/" + agreement.Id }, agreement);
                    break;
                default:
                    Reply(context, 404, Error("NOT_FOUND", "No such resource."), agreement);
                    break;
            }
        }

        private static void UpdateFields(StoredAgreement agreement, JToken fields, string nameKey)
        {
            foreach (var field in fields ?? new JArray())
                agreement.Fields[(string)field[nameKey]] = (string)field["defaultValue"];
            agreement.Version++;
        }

        private static JObject FormFields(StoredAgreement agreement)
        {
            return new JObject
            {
                ["fields"] = new JArray(agreement.Fields.Select(f => new JObject { ["name"] = f.Key, ["defaultValue"] = f.Value }))
            };
        }

        /// <summary>
        /// The signer signing at the esign URL: an agreement out for signature becomes signed.
        /// </summary>
        private void Sign(HttpListenerContext context, string id)
        {
            if (!agreements.TryGetValue(id, out var agreement))
                Reply(context, 404, Error("INVALID_AGREEMENT_ID", "No agreement has this id."));
            else if (Status(agreement) != "OUT_FOR_SIGNATURE")
                Reply(context, 400, Error("AGREEMENT_NOT_SIGNABLE", "The agreement is not out for signature."), agreement);
            else
            {
                agreement.Signed = true;
                agreement.Version++;
                Reply(context, 200, new JObject { ["id"] = agreement.Id, ["status"] = Status(agreement) }, agreement);
            }
        }

        private static JObject ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return JObject.Parse(reader.ReadToEnd());
        }

        private static JObject Error(string code, string message)
        {
            return new JObject { ["code"] = code, ["message"] = message };
        }

        private static void Reply(HttpListenerContext context, int status, JObject body, StoredAgreement agreement = null)
        {
            var response = context.Response;
            response.StatusCode = status;
            if (agreement != null)
                response.Headers["ETag"] = agreement.ETag;
            if (body != null)
            {
                var bytes = Encoding.UTF8.GetBytes(body.ToString(Newtonsoft.Json.Formatting.None));
                response.ContentType = "application/json";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            response.Close();
        }
    }
}
