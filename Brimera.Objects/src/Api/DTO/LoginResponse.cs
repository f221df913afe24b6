/*
 * Login result: login name, access token, an integer expiry value and free info text.
 */
namespace Brimera.Objects.api.DTO
{
    public class LoginResponse
    {
        public string Login { get; set; }
        public string AccessToken { get; set; }
        public long ExpiresIn { get; set; }
        public string Info { get; set; }
    }
}
