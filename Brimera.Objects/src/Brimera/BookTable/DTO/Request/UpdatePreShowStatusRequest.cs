/*
 * The new pre-show state for a booking, with the source and the user name.
 */
using Brimera.BookTable.DTO.Model;

namespace Brimera.BookTable.DTO.Request;

public class UpdatePreShowStatusRequest
{
    public string Source { get; set; } = string.Empty;
    public PreShowStatus NewStatus { get; set; }
    public string? UserName { get; set; }
}
