/*
 * Registration outcome: a success flag and an optional error code.
 */
namespace Brimera.BookTable.DTO.Request;

public class RegisterStoreResponse
{
    public bool Success { get; set; }
    public int? ErrorCode { get; set; } = null;
}
