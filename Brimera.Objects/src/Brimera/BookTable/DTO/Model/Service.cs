namespace Brimera.BookTable.DTO.Model;

/// <summary>
/// TimeRange repeats the weekday opening window for this service.
/// </summary>
public class Service
{
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Global capacity (tables that are required for one entry).
    /// </summary>
    public int Capacity { get; set; }

    /// <summary>
    /// Capacity that is allocated for online.
    /// </summary>
    public int? OnlineCapacity { get; set; }

    /// <summary>
    /// A null MapName means no specific map is set.
    /// </summary>
    public string? MapName { get; set; }

    public TimeRange TimeRange { get; set; } = new();
}
