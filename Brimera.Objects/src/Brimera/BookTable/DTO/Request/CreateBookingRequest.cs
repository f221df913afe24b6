/*
 * Data for creating a booking. It mirrors BookingInfos and adds the source, the operator, an
 * initial pre-show state and the user name. ServiceName, OperatorName and LocationName start null
 * instead of empty, so a request that never sets them carries null.
 */
using Brimera.BookTable.DTO.Model;

namespace Brimera.BookTable.DTO.Request;

public class CreateBookingRequest
{
    public string CustomerName { get; set; } = string.Empty;
    public string CustomerMail { get; set; } = string.Empty;
    public string CustomerPhone { get; set; } = string.Empty;
    public string CustomerGender { get; set; } = string.Empty;
    public string Comment { get; set; } = string.Empty;
    public IEnumerable<string> Tags { get; set; } = [];
    public string Source { get; set; } = string.Empty;
    public DateTimeOffset BookedFor { get; set; }
    public string ServiceName { get; set; } = null!;
    public string OperatorName { get; set; } = null!;
    public PreShowStatus? PreShow { get; set; }
    public string LocationName { get; set; } = null!;
    public int? GuestCount { get; set; }
    public uint Flags { get; set; }
    public string? UserName { get; set; }
}
