/*
 * Replacement tag set, with the source and the user name.
 */
namespace Brimera.BookTable.DTO.Request;

public class UpdateTagsRequest
{
    public string Source { get; set; } = string.Empty;
    public IEnumerable<string> Tags { get; set; } = [];
    public string? UserName { get; set; }
}
