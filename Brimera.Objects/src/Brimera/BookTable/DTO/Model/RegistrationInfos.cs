/*
 * Two tokens, one for mail validation and one for completion, with creation and expiry times. The
 * nullable times stay null until each step happens.
 */
namespace Brimera.BookTable.DTO.Model;

public class RegistrationInfos
{
    public string MailToken { get; set; } = string.Empty;
    public string CompleteToken { get; set; } = string.Empty;
    public DateTime Created { get; set; }
    public DateTime Expiration { get; set; }
    public DateTime? MailValidationTime { get; set; }
    public DateTime? CompleteTime { get; set; }
}
