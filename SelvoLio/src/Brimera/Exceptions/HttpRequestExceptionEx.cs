/*
 * An HttpRequestException that also carries an HTTP status code, so callers can branch on HttpCode
 * instead of parsing the message.
 */
using System;
using System.Net;
using System.Net.Http;

namespace Brimera.Exceptions
{
    public class HttpRequestExceptionEx : HttpRequestException
    {
        public HttpStatusCode HttpCode { get; }

        /// <summary>
        /// Passes an empty message, not null, to the base.
        /// </summary>
        public HttpRequestExceptionEx(HttpStatusCode code) : this(code, string.Empty, null) { }

        public HttpRequestExceptionEx(HttpStatusCode code, string message) : this(code, message, null) { }

        public HttpRequestExceptionEx(HttpStatusCode code, string message, Exception inner) : base(message, inner)
        {
            HttpCode = code;
        }
    }
}
