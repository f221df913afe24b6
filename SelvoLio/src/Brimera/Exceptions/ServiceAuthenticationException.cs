/*
 * Authentication failure that can carry content; Content stays empty with the parameterless
 * constructor.
 */
using System;

namespace Brimera.Exceptions
{
    public class ServiceAuthenticationException : Exception
    {
        public string Content { get; } = string.Empty;
        public ServiceAuthenticationException() { }
        public ServiceAuthenticationException(string content)
        {
            Content = content;
        }
    }
}
