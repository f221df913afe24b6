/*
 * Defines two exception types: one extends HttpRequestException with the HTTP status code of the
 * failed call, and the other carries an optional content string.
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
        /// Passes an empty message and no inner exception, so only the status code is set.
        /// </summary>
        public HttpRequestExceptionEx(HttpStatusCode code)
            : this(code, string.Empty, null)
        {
        }
        public HttpRequestExceptionEx(HttpStatusCode code, string message) : this(code, message, null)
        {
        }
        public HttpRequestExceptionEx(HttpStatusCode code, string message, Exception inner) : base(message, inner)
        {
            HttpCode = code;
        }
    }
    public class ServiceAuthenticationException : Exception
    {
        /// <summary>
        /// Starts empty, so the parameterless constructor never leaves it null.
        /// </summary>
        public string Content { get; } = string.Empty;

        public ServiceAuthenticationException()
        {
        }
        public ServiceAuthenticationException(string content)
        {
            Content = content;
        }
    }
}
