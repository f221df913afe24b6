/*
 * Login tracking: reset token, creation time, last login time and failure count.
 */
namespace Brimera.BookTable.DTO.Model;

public class UserAuthInfos
{
    public string? ResetToken { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime? LastLoggedAt { get; set; }
    public int LoginFailures { get; set; }
}
