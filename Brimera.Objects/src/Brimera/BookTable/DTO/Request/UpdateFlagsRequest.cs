/*
 * A full replacement flags value, with the source and the user name.
 */
namespace Brimera.BookTable.DTO.Request;

public class UpdateFlagsRequest
{
    public string Source { get; set; } = string.Empty;
    public uint Flags { get; set; }
    public string? UserName { get; set; }
}
