namespace Brimera.BookTable.DTO.Request;

/// <summary>
/// The booking (Trza) API's login: answered by a LoginResponse with the access token.
/// </summary>
public class LoginRequest
{
    public string Login { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
}
