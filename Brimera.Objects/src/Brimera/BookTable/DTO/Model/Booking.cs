/*
 * A booking: its id, its descriptive data and its status.
 */
namespace Brimera.BookTable.DTO.Model;

public class Booking
{
    public string Id { get; set; } = string.Empty;
    public BookingInfos Infos { get; set; } = new();
    public BookingStatus Status { get; set; } = new();
}
