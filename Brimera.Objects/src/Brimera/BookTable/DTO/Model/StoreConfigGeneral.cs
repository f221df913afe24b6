namespace Brimera.BookTable.DTO.Model;

public class StoreConfigGeneral
{
    /// <summary>
    /// Given in minutes, so by default bookings fall on half hours, for example 12:00 and 12:30.
    /// </summary>
    public int BookingTimeStep { get; set; } = 30;
    public int BookingEarlyToleranceMinutes { get; set; } = 30;
    /// <summary>
    /// Measured in days, unlike the other tolerances here, which are in minutes.
    /// </summary>
    public int BookingLateToleranceDays { get; set; } = 365;

    /// <summary>
    /// Tags that will be available for bookings.
    /// </summary>
    public IEnumerable<string> AvailableTags { get; set; } = [];

    public bool NoShowAlert { get; set; } = true;

    /// <summary>
    /// Warning if a booking is late of a X minutes and has not been arrived.
    /// </summary>
    public int BookingWarningThreshold { get; set; } = 15;

    /// <summary>
    /// Cancellation if a booking is late of a X minutes and has not been arrived.
    /// </summary>
    public int BookingNoShowThreshold { get; set; } = 30;

    /// <summary>
    /// List of parameters that are associated with the store.
    /// </summary>
    public IEnumerable<StoreParameter> Parameters { get; set; } = [];
}
