using Brimera.Objects.Api.Universal.Payloads;
namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// What feeds the stats screen. <c>Window</c> is the sales of the main range,
/// <c>Previous</c> the corresponding window of the previous period when that comparison
/// is applied, and <c>Inventory</c> the stock months that turnover is read against.
/// A failed load reports it through <see cref="StatsReadStatus"/>.
/// </summary>
/// <param name="Status">How the main <c>Window</c> loaded.</param>
/// <param name="Window">The main range's sales; may be null.</param>
/// <param name="Inventory">The stock months for turnover.</param>
/// <param name="Previous">The previous period's same window; null when that comparison isn't applied or it failed.</param>
/// <param name="PreviousStatus">How that previous window loaded.</param>
/// <param name="Source">How the main window was computed.</param>
/// <param name="FallbackReason">Why the data was served from a fallback source, when it was.</param>
/// <param name="Detail">The underlying error, shown next to the generic "no data" message.</param>
public sealed record StatsView(
    StatsReadStatus Status,
    WindowSummary Window,
    IReadOnlyList<MonthSummaryLine> Inventory,
    WindowSummary Previous = null,
    StatsReadStatus? PreviousStatus = null,
    string Source = null,
    string FallbackReason = null,
    string Detail = null)
{
    /// <summary>
    /// Windows the load computed side by side in one response. Empty by default.
    /// </summary>
    public IReadOnlyList<WindowSummary> Compared { get; init; } = [];
}
