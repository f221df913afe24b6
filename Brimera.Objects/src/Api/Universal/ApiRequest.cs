/*
 * Carries one serialized API call (verb, URL, headers, body and caller details) and converts its
 * body between plain text and base64 or gzip-plus-base64 form according to the resolved payload
 * content type. ConvertPostOrPutToContentType encodes Content and GetStringContentType reverses
 * it, and both overwrite Content in place rather than returning a copy. Only POST and PUT bodies
 * are touched. StringContent caches the decoded string so a repeated read does not decode already
 * decoded text. GetCloudUser and SetCloudUser read and write the same header key on the Headers
 * list.
 */
using Brimera.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal
{
    [DataContract]
    public class ApiRequest
    {
        [DataMember]
        public string RequestId { get; set; } = string.Empty;

        [DataMember]
        public List<ApiHeader> Headers { get; set; } = new List<ApiHeader>();

        [DataMember]
        public string Content { get; set; } = string.Empty;

        [DataMember]
        public string ContentType { get; set; } = string.Empty;

        [DataMember]
        public string PayloadContentType { get; set; } = string.Empty;

        [DataMember]
        public string ResponseContentType { get; set; } = string.Empty;

        [DataMember]
        public string Verb { get; set; } = string.Empty;

        [DataMember]
        public string Url { get; set; } = string.Empty;

        [DataMember]
        public string PosId { get; set; } = string.Empty;

        [DataMember]
        public string UserHostName { get; set; } = string.Empty;

        [DataMember]
        public string UserHostAddress { get; set; } = string.Empty;

        [DataMember]
        public string UserAgent { get; set; } = string.Empty;

        /// <summary>
        /// First header whose key matches exactly, or null.
        /// </summary>
        public ApiHeader FindHeader(string key)
        {
            // Key match is exact and case-sensitive, unlike the removal in SetCloudUser, so a
            // header stored as "dalmevoclouduser" is removed there but not found here.
            return Headers?.Where(it => it.Key == key).FirstOrDefault();
        }

        /// <summary>
        /// The cloud account the caller acts as, from the
        /// <c>DalmevoCloudUser</c> header, or null when absent.
        /// </summary>
        public string GetCloudUser()
        {
            // Whitespace-only values count as absent, and a present value comes back trimmed, so "
            // abc " yields "abc".
            string value = FindHeader("DalmevoCloudUser")?.Value;
            return string.IsNullOrWhiteSpace(value) ? null : value.Trim();
        }

        /// <summary>
        /// Stamps (or clears) the <c>DalmevoCloudUser</c> header.
        /// </summary>
        public void SetCloudUser(string cloudUser)
        {
            // Headers is a settable data member and can be null if a caller or a deserializer
            // assigned it so, so the list is recreated before RemoveAll runs on it.
            if (Headers == null)
            {
                Headers = new List<ApiHeader>();
            }

            // Every matching header is removed first, in any letter case, so afterwards at most
            // one entry with this key exists; passing null or blank therefore just clears the
            // header.
            Headers.RemoveAll(it => string.Equals(it.Key, "DalmevoCloudUser", StringComparison.OrdinalIgnoreCase));
            if (!string.IsNullOrWhiteSpace(cloudUser))
            {
                Headers.Add(new ApiHeader { Key = "DalmevoCloudUser", Value = cloudUser.Trim() });
            }
        }

        /// <summary>
        /// Falls back to ContentType when PayloadContentType is null or empty; e.g. ContentType
        /// "gzip" with no PayloadContentType resolves to "gzip".
        /// </summary>
        public string GetActualPayloadContentType()
        {
            return string.IsNullOrEmpty(PayloadContentType) ? ContentType : PayloadContentType;
        }

        /// <summary>
        /// Same fallback for replies; ApiResponse.CreateOkReponseFromJson uses this to choose how
        /// to encode the OK payload.
        /// </summary>
        public string GetActualResponseContentType()
        {
            return string.IsNullOrEmpty(ResponseContentType) ? ContentType : ResponseContentType;
        }


        /// <summary>
        /// The first read runs GetStringContentType, which overwrites Content with its decoded
        /// text; later reads return that text as long as Content still holds it.
        /// </summary>
        public string StringContent
        {
            get
            {
                // Reference equality, not text equality, tells whether Content is still the exact
                // string produced by the last decode; assigning a new Content string, even one
                // with equal text, forces a fresh decode.
                if (decodedContent != null && ReferenceEquals(Content, decodedContent))
                {
                    return Content;
                }
                // Decoding writes back into Content, so after this line the cached reference and
                // Content are the same string object.
                decodedContent = GetStringContentType(this);
                return decodedContent;
            }
        }

        /// <summary>
        /// Last string returned by GetStringContentType, null until StringContent is first read.
        /// </summary>
        private string decodedContent;

        public static void ConvertPostOrPutToContentType(ApiRequest request) 
        {
            // Verb is compared with ==, so the match is ordinal and case-sensitive; GET, DELETE
            // and any other verb leave Content as it is.
            if (request.Verb == ApiRequestVerbs.POST || request.Verb == ApiRequestVerbs.PUT)
            {
                string curContentType = request.GetActualPayloadContentType();
                // Matched against the response content-type constants: "text" is base64 encoded
                // and "gzip" is encoded with the flag set to true; any other value, including
                // "app/json" or empty, leaves Content unchanged.
                switch (curContentType)
                {
                    case Brimera.Objects.Api.Universal.ApiResponseContentTypes.Text:
                        request.Content = StringServices.ToBase64String(request.Content, false);
                        break;
                    case Brimera.Objects.Api.Universal.ApiResponseContentTypes.GZip:
                        request.Content = StringServices.ToBase64String(request.Content, true);
                        break;
                    default:
                        break;
                }
            }
        }

        public static string GetStringContentType(ApiRequest request)
        {
            // Uses the same verb and content-type tests as ConvertPostOrPutToContentType, so a
            // body encoded there is decoded here with the same flag.
            if (request.Verb == ApiRequestVerbs.POST || request.Verb == ApiRequestVerbs.PUT)
            {
                string curContentType = request.GetActualPayloadContentType();
                switch (curContentType)
                {
                    case Brimera.Objects.Api.Universal.ApiResponseContentTypes.Text:
                        request.Content = StringServices.FromBase64String(request.Content, false);
                        break;
                    case Brimera.Objects.Api.Universal.ApiResponseContentTypes.GZip:
                        request.Content = StringServices.FromBase64String(request.Content, true);
                        break;
                    default:
                        break;
                }
            }
            // For other verbs or content types Content is returned exactly as stored.
            return request.Content;
        }
    }

    /// <summary>
    /// Verb strings are compared with == in the conversion methods, so incoming verbs must be in
    /// upper case to match.
    /// </summary>
    public class ApiRequestVerbs
    {
        public const string POST = "POST";
        public const string PUT = "PUT";
        public const string GET = "GET";
        public const string DELETE = "DELETE";
    }
}
