/*
 * Switches for which booking details the list shows; all start on.
 */
namespace Brimera.BookTable.DTO.Model;

public class StoreConfigBookingList
{
    public bool DisplayGuestCount { get; set; } = true;
    public bool DisplayTable { get; set; } = true;
    public bool DisplayTags { get; set; } = true;
    public bool DisplayComment { get; set; } = true;
}
