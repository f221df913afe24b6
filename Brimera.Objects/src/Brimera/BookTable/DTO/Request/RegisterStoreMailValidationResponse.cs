/*
 * Outcome of mail validation: the completion token and a success flag. The optional error code is
 * for failures.
 */
namespace Brimera.BookTable.DTO.Request;

public class RegisterStoreMailValidationResponse
{
    public string CompleteToken { get; set; } = string.Empty;
    public bool Success { get; set; }
    public int? ErrorCode { get; set; }
}
