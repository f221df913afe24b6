/*
 * New guest count. Unlike BookingInfos.GuestCount it is not nullable, so it cannot carry "no
 * count".
 */
namespace Brimera.BookTable.DTO.Request;

public class UpdateGuestCountRequest
{
    public string Source { get; set; } = string.Empty;
    public int GuestCount { get; set; }
    public string? UserName { get; set; }
}
