/*
 * New service name, which starts empty, with the source and the user name.
 */
namespace Brimera.BookTable.DTO.Request;

public class UpdateServiceNameRequest
{
    public string Source { get; set; } = string.Empty;
    public string ServiceName { get; set; } = string.Empty;
    public string? UserName { get; set; }
}
