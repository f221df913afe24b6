namespace Brimera.BookTable.DTO.Model;

public class UserPreferences
{
    /// <summary>
    /// Show fill rate.
    /// </summary>
    public bool ShowFillRate { get; set; } = true;

    /// <summary>
    /// Services color applied on text.
    /// </summary>
    public string ServicesColor { get; set; } = string.Empty;

    /// <summary>
    /// Fill rate color applied on text.
    /// </summary>
    public string FillRateColor { get; set; } = string.Empty;

    /// <summary>
    /// Show obsoletes services bookings.
    /// </summary>
    public bool ShowObsoletes { get; set; } = true;

    /// <summary>
    /// Show services.
    /// </summary>
    public bool ShowServices { get; set; } = true;
}
