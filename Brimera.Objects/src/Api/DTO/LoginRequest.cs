/*
 * Login credentials: a user name and a password, both plain strings.
 */
namespace Brimera.Objects.api.DTO
{
    public class LoginRequest
    {
        public string User { get; set; }
        public string Password { get; set; }
    }
}
