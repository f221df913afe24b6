namespace Brimera.BookTable.DTO.Model;

/// <summary>
/// One service window with its bookings; Min and Max are the raw bounds, and the Computed values
/// are those after overrides.
/// </summary>
public class BookingService
{
    public string Name { get; set; } = string.Empty;
    public DateTimeOffset Min { get; set; }
    public DateTimeOffset Max { get; set; }

    /// <summary>
    /// Computed <see cref="Service.Min"/> (considering <see cref="ServiceOverride"/>).
    /// </summary>
    public DateTimeOffset ComputedMin { get; set; }

    /// <summary>
    /// Computed <see cref="Service.Max"/> (considering <see cref="ServiceOverride"/>).
    /// </summary>
    public DateTimeOffset ComputedMax { get; set; }

    /// <summary>
    /// Capacity is counted in tables, as in Service.
    /// </summary>
    public int Capacity { get; set; }
    public string? MapName { get; set; }
    public IEnumerable<Booking> Bookings { get; set; } = [];
}
