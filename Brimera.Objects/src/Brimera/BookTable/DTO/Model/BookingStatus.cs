/*
 * Pre-show and post-show states of a booking, plus its event history.
 */
namespace Brimera.BookTable.DTO.Model;

public class BookingStatus
{
    public PreShowStatus? PreShow { get; set; }
    public PostShowStatus? PostShow { get; set; }
    public IEnumerable<BookingEvent> History { get; set; } = [];
}
