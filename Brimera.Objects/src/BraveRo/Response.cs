using System;
using System.Collections.Generic;
using BraveRo.Enums;
using Newtonsoft.Json;

namespace BraveRo
{
    /// <summary>
    /// Decoded server reply, also used as event arguments; Type and RequestURL are set locally and
    /// not serialized.
    /// </summary>
    public class Response : EventArgs
    {
        // Members -----------------------------------------------------------
        // =====================================================================

        // HTTP response return code (200 OK, 400 Bad request, 500 Internal Server Error, ..)
        [JsonProperty(PropertyName = "code")]
        public StatusCode Code { get; set; }

        // HTTP response body
        [JsonProperty(PropertyName = "data")]
        public ResponseData Data { get; set; }

        // Server message
        [JsonProperty(PropertyName = "messages")]
        public List<string> Messages { get; set; }

        // HTTP request type, not serialized together with structure. HttpMethodType.POST, HttpMethodType.GET, HttpMethodType.PUT
        [JsonIgnore]
        public HttpMethodType Type { get; set; }

        // HTTP request URI
        [JsonIgnore]
        public Uri RequestURL { get; set; }

        // Public Methods ----------------------------------------------------
        // =====================================================================

        // Constructor
        public Response()
        {
        }

        // Constructor
        public Response(Exception exception, HttpMethodType type, Uri requestURL)
        {
            // Turns a failed request into an error response carrying the exception message;
            // exception must not be null.
            Code = StatusCode.ERROR;
            Messages = new List<string>();
            Messages.Add(exception.Message);
            Type = type;
            RequestURL = requestURL;
        }

        // Verifica si la respuesta contiene la operación actual
        public bool HaveOperation()
        {
            // True only when both the data and its operation are present, so callers can use
            // Data.Operation right after.
            return Data != null && Data.Operation != null;
        }
    }
}
