namespace Brimera.BookTable.DTO.Model;

/// <summary>
/// Represents late or early closing or opening.
/// As long as <see cref="BeginDate"/> is less than or equals to <see cref="EndDate"/>.
/// Attach <see cref="ServiceOverride"/> to <see cref="Store"/>.
/// </summary>
public class ServiceOverride
{
    /// <summary>
    /// Time relative to the date (00:00) of the start.
    /// </summary>
    public DateTime BeginDate { get; set; }

    /// <summary>
    /// Time relative to the date (23:59) of the end.
    /// </summary>
    public DateTime EndDate { get; set; }

    /// <summary>
    /// The property name Dscription is part of the serialized shape, so renaming it changes the
    /// contract.
    /// </summary>
    public string Name { get; set; } = string.Empty;
    public string Dscription { get; set; } = string.Empty;
    /// <summary>
    /// A null IsClosed leaves the closed state unchanged by this override.
    /// </summary>
    public bool? IsClosed { get; set; }

    /// <summary>
    /// Limit from minimum date of the service.
    /// if the limit is less than 0, it will add time to the booking computed minimum
    /// if the limit is more than 0, it will restrict time to the booking computed minimum.
    /// </summary>
    public TimeSpan? Min { get; set; }

    /// <summary>
    /// Limit from maximum date of the service.
    /// if the limit is less than 0, it will add time to the booking computed maximum
    /// if the limit is more than 0, it will restrict time to the booking computed maximum.
    /// </summary>
    public TimeSpan? Max { get; set; }

    /// <summary>
    /// A null Capacity keeps the service's own Capacity.
    /// </summary>
    public int? Capacity { get; set; }

    /// <summary>
    /// Capacity that is allocated for online.
    /// </summary>
    public int? OnlineCapacity { get; set; }

    /// <summary>
    /// A null MapName keeps the service's own map.
    /// </summary>
    public string? MapName { get; set; }
}
