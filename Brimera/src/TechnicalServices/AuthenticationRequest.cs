/*
 * Holds the title and reason for an authentication prompt, and the outcome of one as a success
 * flag plus an optional error message.
 */
namespace Brimera.TechnicalServices
{
    public class AuthenticationRequest
    {
        public string Title { get; }
        public string Reason { get; }

        public AuthenticationRequest(string title, string reason)
        {
            Reason = reason;
            Title = title;
        }
    }

    public class AuthenticationResult
    {
        public bool Authenticated { get; set; }
        public string? ErrorMessage { get; set; }
    }
}
