using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// The Z breakdown per category: totals, counts and, optionally, the per-day entries.
/// </summary>
public sealed record FiscalCategorySplit(
    IReadOnlyList<FiscalCategoryTotal> Totals,
    IReadOnlyList<FiscalCategoryCount> Counts,
    IReadOnlyList<FiscalCategoryDay>? Days = null)
{
    public const string JsonKey = "CategorySplit";

    /// <summary>Extracts and deserializes the CategorySplit section of an aggregated data JSON
    /// envelope — null when there is no aggregated data, no section or invalid JSON.</summary>
    public static FiscalCategorySplit? Read(string? aggregatedData)
    {
        if (string.IsNullOrWhiteSpace(aggregatedData))
            return null;
        // Only JsonException is caught. Any other failure during deserialization propagates to the
        // caller.
        try
        {
            using var document = JsonDocument.Parse(aggregatedData);
            // A root or section that is not an object, such as an array or null, returns null
            // rather than throwing.
            return document.RootElement.ValueKind == JsonValueKind.Object
                && document.RootElement.TryGetProperty(JsonKey, out var section)
                && section.ValueKind == JsonValueKind.Object
                    ? section.Deserialize<FiscalCategorySplit>()
                    : null;
        }
        catch (JsonException)
        {
            return null;
        }
    }
}

/// <summary>Totals of one category at one rate.</summary>
public sealed record FiscalCategoryTotal(string Category, decimal Rate, decimal Ttc);

/// <summary>Transaction count of one category.</summary>
public sealed record FiscalCategoryCount(string Category, int Transactions);

/// <summary>One day's category totals and counts, with the entry type and the day's
/// transaction sequence range when known.</summary>
public sealed record FiscalCategoryDay(DateTime? Day, IReadOnlyList<FiscalCategoryTotal> Totals,
    IReadOnlyList<FiscalCategoryCount> Counts, string? Type = null,
    long? FirstSequence = null, long? LastSequence = null)
{
    public const string TypeCorrection = "RE";

    /// <summary>One day's most recent RE correction followed by the other entries whose sequence
    /// range starts after it; every entry when the day has no correction.</summary>
    public static IReadOnlyList<FiscalCategoryDay> Retained(IEnumerable<FiscalCategoryDay> entriesOfOneDay)
    {
        var entries = entriesOfOneDay.ToList();
        // The correction with the highest LastSequence wins, and a missing one counts as 0. When
        // several corrections tie, MaxBy keeps the first of them.
        var latestCorrection = entries.Where(entry => entry.Type == TypeCorrection)
                                      .MaxBy(entry => entry.LastSequence ?? 0);
        if (latestCorrection is null)
            return entries;
        var retained = new List<FiscalCategoryDay> { latestCorrection };
        // Corrections other than the latest are always dropped. Non-correction entries are kept
        // only when they start strictly after the latest correction ends, and a missing
        // FirstSequence counts as 0, so such entries are dropped whenever the correction's range
        // is known.
        retained.AddRange(entries.Where(entry => entry.Type != TypeCorrection
                                              && (entry.FirstSequence ?? 0) > (latestCorrection.LastSequence ?? 0)));
        return retained;
    }
}
