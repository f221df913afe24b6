/*
 * A login name, an access token and its lifetime.
 */
namespace Brimera.BookTable.DTO.Request;

public class LoginResponse
{
    public string Login { get; set; } = string.Empty;
    public long ExpiresIn { get; set; }
    public string AccessToken { get; set; } = string.Empty;
}
