namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>The address of the stats board, as a back address a page may return to.</summary>
public static class StatsBoardAddress
{
    /// <summary>The route of <c>StatsBoard</c>.</summary>
    public const string Route = "/stats";

    /// <summary>Returns the stats board address when <paramref name="back"/> is that address, else null.</summary>
    public static string? Accept(string? back)
        => string.Equals(back, Route, StringComparison.Ordinal) ? Route : null;
}
