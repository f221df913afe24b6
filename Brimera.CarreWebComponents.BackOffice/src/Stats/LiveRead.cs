namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>One stats read: the payload, or why there is none.</summary>
public sealed record LiveRead<T>(T? Data, string? Error) where T : class
{
    /// <summary>
    /// Success rests on data alone; an error text alongside data is ignored.
    /// </summary>
    public bool IsSuccess => Data is not null;
}
