namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// What a load call asks beyond the always-loaded data: the per-panel breakdowns plus the
/// date ranges a panel works with. All off / all default requests nothing extra.
/// </summary>
/// <param name="Hours">Distribution by hour for the hours panel.</param>
/// <param name="Users">Totals by user for the users panel.</param>
/// <param name="SalesTypes">Revenue rolled up by sales type for the sales-types panel.</param>
/// <param name="ComparisonUnit">Granularity of the period compare; null when not set.</param>
/// <param name="ComparisonChoice">Which comparison to show; <c>StatsComparison.None</c> hides the comparison.</param>
/// <param name="Categories">Breakdown per category.</param>
/// <param name="Board">Person-day-product board for the board panel.</param>
/// <param name="Grid">A <c>(start, end)</c> range for the grid; null when off.</param>
/// <param name="Detail">A <c>(start, end)</c> range for the detail; null when off.</param>
public sealed record StatsLoadOptions(
    bool Hours = false,
    bool Users = false,
    bool SalesTypes = false,
    StatsPeriodUnit? ComparisonUnit = null,
    StatsComparison ComparisonChoice = StatsComparison.None,
    bool Categories = false,
    bool Board = false,
    (DateTime Start, DateTime End)? Grid = null,
    (DateTime Start, DateTime End)? Detail = null);
