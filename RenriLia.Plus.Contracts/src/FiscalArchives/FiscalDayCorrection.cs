using System.Text.Json;

namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// A manual adjustment recorded against a day's fiscal journal.
///
/// It adds sales totals per category and tax rate, counts per category, and payment amounts per rate.
/// It is pure data, so it lands in the journal like every other event, as its aggregated data.
/// </summary>
public sealed record FiscalDayCorrection(
    string Reason,
    string Details,
    string Author,
    DateTime At,
    IReadOnlyList<FiscalCategoryTotal> Totals,
    IReadOnlyList<FiscalCategoryCount> Counts,
    IReadOnlyList<FiscalPaymentRate> Payments,
    IReadOnlyList<Guid> SeenArchiveIds,
    decimal ZSalesTtc)
{
    /// <summary>Prefix of the journal <c>Period_Number</c> of a correction (it cannot be a date).</summary>
    public const string PeriodPrefix = "CORRECT-";

    /// <summary><c>Aggregated_Data</c> key anchoring the accounting payload.</summary>
    public const string JsonKey = "Correction";

    /// <summary>Journal <c>Period_Number</c> of a correction recorded against <paramref name="day" />.</summary>
    public static string PeriodNumberOf(DateTime day) => PeriodPrefix + day.ToString("yyyyMMdd");

    /// <summary>
    /// A null or empty period number is never a correction; the prefix test is case-sensitive, so
    /// "correct-…" does not match.
    /// </summary>
    public static bool IsCorrection(string? periodNumber) =>
        periodNumber?.StartsWith(PeriodPrefix, StringComparison.Ordinal) == true;

    /// <summary>
    /// Wraps the record under JsonKey, so the payload reads as {"Correction": {...}}, the same
    /// shape Read looks for.
    /// </summary>
    public string ToAggregatedData() => JsonSerializer.Serialize(new Dictionary<string, FiscalDayCorrection> { [JsonKey] = this });

    /// <summary>The correction carried by a journal event, or <c>null</c> when there is none.</summary>
    public static FiscalDayCorrection? Read(string? aggregatedData)
    {
        // Cheap pre-check: data lacking the key text cannot hold a correction, so most journal
        // events skip JSON parsing entirely.
        if (string.IsNullOrWhiteSpace(aggregatedData) || !aggregatedData.Contains(JsonKey, StringComparison.Ordinal))
        {
            return null;
        }
        try
        {
            // The substring check can match a key nested deeper or inside a value, so the root is
            // still parsed and checked here.
            using var document = JsonDocument.Parse(aggregatedData);
            return document.RootElement.ValueKind == JsonValueKind.Object
                && document.RootElement.TryGetProperty(JsonKey, out var element)
                && element.ValueKind == JsonValueKind.Object
                    ? JsonSerializer.Deserialize<FiscalDayCorrection>(element.GetRawText())
                    : null;
        }
        catch (JsonException)
        {
            // Malformed aggregated data means "no correction" rather than an error, so one bad
            // event does not stop a journal read.
            return null;
        }
    }

    /// <summary>
    /// Structural equality of the accounting payload, insensitive to the reason, author and timestamp —
    /// two corrections holding the same amounts are the same correction however long apart they were recorded.
    /// </summary>
    public bool SameAmountsAs(FiscalDayCorrection other) =>
        Totals.OrderBy(total => total.Category, StringComparer.Ordinal).ThenBy(total => total.Rate)
            .SequenceEqual(other.Totals.OrderBy(total => total.Category, StringComparer.Ordinal).ThenBy(total => total.Rate))
        && Counts.OrderBy(count => count.Category, StringComparer.Ordinal)
            .SequenceEqual(other.Counts.OrderBy(count => count.Category, StringComparer.Ordinal))
        && Payments.Select(rate => (rate.Rate, rate.Amount)).OrderBy(rate => rate.Rate)
            .SequenceEqual(other.Payments.Select(rate => (rate.Rate, rate.Amount)).OrderBy(rate => rate.Rate));
}
