/*
 * Holds one log line and maps its level code to colors. Error and fatal share one color and
 * warnings get another. Matching is exact and case-sensitive.
 */
using Microsoft.Maui.Graphics;

namespace SelvoLio.ViewModels;

public record LogEntry(DateTime Timestamp, string Level, string Message, string? Exception = null)
{
    public Color LevelColor => Level switch
    {
        "ERR" or "FTL" => LogPalette.Error,
        "WRN" => LogPalette.Warning,
        _ => LogPalette.Neutral,
    };

    /// <summary>
    /// Unlike LevelColor, any other level gets no accent at all.
    /// </summary>
    public Color AccentColor => Level switch
    {
        "ERR" or "FTL" => LogPalette.Error,
        "WRN" => LogPalette.Warning,
        _ => Colors.Transparent,
    };
}
