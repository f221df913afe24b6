/*
 * New booking time, with the source and the user name.
 */
namespace Brimera.BookTable.DTO.Request;

public class UpdateDateRequest
{
    public string Source { get; set; } = string.Empty;
    public DateTimeOffset BookedFor { get; set; }
    public string? UserName { get; set; }
}
