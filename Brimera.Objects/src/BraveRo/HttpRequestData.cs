/*
 * Bundles the method, URI and body for an HTTP call. It carries no JSON attributes, unlike the
 * body classes it may hold.
 */
using BraveRo.Enums;

namespace BraveRo
{
    public class HttpRequestData
    {
        // Members -----------------------------------------------------------
        // =====================================================================

        // Body
        public object Body { get; set; }

        // Request type
        public HttpMethodType Type { get; set; }

        // URI
        public string URI { get; set; }

        // Public Methods ----------------------------------------------------
        // =====================================================================

        // Constructor
        public HttpRequestData(HttpMethodType type, string uri, object body)
        {
            Type = type;
            URI = uri;
            Body = body;
        }

        // Constructor
        public HttpRequestData(string uri)
        {
            // Type keeps the default HttpMethodType value and Body stays null.
            URI = uri;
        }

        // Constructor
        public HttpRequestData(string uri, object body)
        {
            // Type keeps the default HttpMethodType value.
            URI = uri;
            Body = body;
        }
    }
}
