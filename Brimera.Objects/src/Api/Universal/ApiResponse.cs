/*
 * Builds the reply to an ApiRequest: factory methods set the status code string, and the OK path
 * serializes an object to JSON and may re-encode it as base64 text or gzip according to the
 * request's response content type. Encoding applies only to OK JSON responses and rewrites Content
 * and ContentType in place. Status codes, content types and a user-agent name are string constants
 * shared with ApiRequest, and GetReason extracts the text that follows a status code in an error
 * message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brimera.Common;

namespace Brimera.Objects.Api.Universal
{
    [DataContract]
    public class ApiResponse
    {
        /// <summary>
        /// Unlike ApiRequest.Headers this has no initializer, so it stays null until set.
        /// </summary>
        [DataMember]
        public IEnumerable<ApiHeader> Headers { get; set; }

        [DataMember]
        public string RequestId { get; set; } = string.Empty;

        [DataMember]
        public string Content { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to the AppJson value, which EncodeAs requires before it will encode anything.
        /// </summary>
        [DataMember]
        public string ContentType { get; set; } = "app/json";

        [DataMember]
        public string Status { get; set; } = string.Empty;

        [DataMember]
        public string StatusCode { get; set; } = string.Empty;

        [DataMember]
        public string StatusDescription { get; set; } = string.Empty;

        public static ApiResponse CreateNotFoundResponse()
        {
            // Error factories leave Content empty and ContentType at its JSON default; EncodeAs
            // passes them through because StatusCode is not Ok.
            return new ApiResponse { StatusCode = ApiResponseStatusCodes.NotFound };
        }

        public static ApiResponse CreateBadRequestResponse()
        {
            return new ApiResponse { StatusCode = ApiResponseStatusCodes.BadRequest };
        }

        public static ApiResponse CreateMethodNotAllowedResponse()
        {
            return new ApiResponse { StatusCode = ApiResponseStatusCodes.MethodNotAllowed };
        }

        public static ApiResponse CreateUnauthorizedResponse(string description)
        {
            return new ApiResponse { StatusCode = ApiResponseStatusCodes.Unauthorized, StatusDescription = description};
        }

        /// <summary>
        /// Serializes contentObject with ObjectHelper and hands the resulting string to
        /// CreateOkReponseFromJson.
        /// </summary>
        public static ApiResponse CreateOkReponse(object contentObject, ApiRequest request = null)
        {
            return CreateOkReponseFromJson(ObjectHelper.SerializeObject(contentObject, true), request);
        }

        public static ApiResponse CreateOkReponseFromJson(string content, ApiRequest request = null)
        {
            var response = new ApiResponse
            {
                StatusCode = ApiResponseStatusCodes.Ok,
                Content = content
            };
            // Without a request the JSON is returned as is, with the default app/json content
            // type.
            if (request == null)
            {
                return response;
            }

            // Resolved type is ResponseContentType, else the request's ContentType; e.g.
            // ResponseContentType "" with ContentType "gzip" gives gzip encoding.
            var responseContentType = request.GetActualResponseContentType();
            response.EncodeAs(responseContentType);
            // Assigned after EncodeAs, so ContentType ends as the resolved type even when EncodeAs
            // changed nothing: "app/json" stays "app/json", and an empty resolved type leaves
            // ContentType empty.
            response.ContentType = responseContentType;

            return response;
        }

        /// <summary>
        /// Encodes the JSON payload (in place) as gzip when the caller's
        /// <see cref="ApiRequest.ResponseContentType"/> asks for it. Error payloads keep
        /// their own content type and pass through untouched.
        /// </summary>
        public ApiResponse EncodeFor(ApiRequest request)
        {
            // Only an explicit ResponseContentType of gzip triggers encoding here, with no
            // fallback to ContentType and no text case; a null request returns this unchanged.
            return request?.ResponseContentType == ApiResponseContentTypes.GZip
                ? EncodeAs(ApiResponseContentTypes.GZip)
                : this;
        }

        /// <summary>
        /// Returns this on every path so calls can be chained.
        /// </summary>
        ApiResponse EncodeAs(string responseContentType)
        {
            // Only a 200 response still marked app/json with non-null content is encoded; because
            // a successful encode changes ContentType, a second call returns early instead of
            // encoding twice.
            if (StatusCode != ApiResponseStatusCodes.Ok || ContentType != ApiResponseContentTypes.AppJson || Content == null)
            {
                return this;
            }

            if (responseContentType == ApiResponseContentTypes.Text)
            {
                Content = StringServices.ToBase64String(Content, false);
            }
            else if (responseContentType == ApiResponseContentTypes.GZip)
            {
                Content = StringServices.ToBase64String(Content, true);
            }
            else
            {
                // Any other target type leaves both Content and ContentType untouched.
                return this;
            }
            ContentType = responseContentType;

            return this;
        }
    }

    /// <summary>
    /// Codes are strings and are matched against StatusCode by ordinal string equality.
    /// </summary>
    public class ApiResponseStatusCodes
    {
        public const string BadRequest = "400";
        public const string NotFound = "404";
        public const string MethodNotAllowed = "405";
        public const string CashFundNotOpened = "412";
        public const string BusinessRefusal = "409";
        public const string DeviceKindMismatch = "422";
        public const string ConfirmationRequired = "428";
        public const string Ok = "200";
        public const string Unauthorized = "401";
        public const string InternalError = "500";

        /// <summary>
        /// The human reason on an error payload: <c>"{code}: reason"</c> (or
        /// <c>"{code} reason"</c>) to the part after the code and colon, or null when the
        /// message is not that code's payload. A bare status still reports its own code as
        /// the reason, so a refusal that produced none stays visible.
        /// </summary>
        public static string GetReason(string errorMessage, string statusCode)
        {
            // Prefix test is ordinal and a null message gives null; e.g. GetReason("409: stock
            // closed", "409") leaves ": stock closed" and returns "stock closed".
            if (errorMessage == null || !errorMessage.StartsWith(statusCode, System.StringComparison.Ordinal))
            {
                return null;
            }
            string remainder = errorMessage.Substring(statusCode.Length);
            // Rejects a longer code that shares the prefix: "4091 x" against "409" leaves "1 x"
            // and returns null.
            if (remainder.Length > 0 && remainder[0] != ':' && remainder[0] != ' ')
            {
                return null;
            }
            // Strips any run of spaces and colons after the code, so "409 :: x " gives "x".
            string reason = remainder.TrimStart(' ', ':').Trim();
            return reason.Length > 0 ? reason : statusCode;
        }
    }

    /// <summary>
    /// The same strings serve as both payload and response content types on ApiRequest.
    /// </summary>
    public class ApiResponseContentTypes
    {
        public const string AppJson = "app/json";
        public const string Text = "text";
        // The payload is gzip-compressed and base64-encoded inside the JSON envelope.
        public const string GZip = "gzip";
    }

    public class ApiUserAgents
    { 
        public const string DalmevoCLOUD = "DalmevoCLOUD";
    }
}
