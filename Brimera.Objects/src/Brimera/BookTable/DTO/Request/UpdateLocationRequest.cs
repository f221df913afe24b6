/*
 * New location name, which starts null, with the source and the user name.
 */
namespace Brimera.BookTable.DTO.Request;

public class UpdateLocationRequest
{
    public string Source { get; set; } = string.Empty;
    public string LocationName { get; set; } = null!;
    public string? UserName { get; set; }
}
