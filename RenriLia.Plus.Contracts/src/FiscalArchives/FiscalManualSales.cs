using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>Manual VAT lines stored in a Z closure ticket row.</summary>
public sealed record FiscalManualSales(
    IReadOnlyList<FiscalCategoryTotal> Totals,
    IReadOnlyList<FiscalCategoryCount> Counts)
{
    /// <summary>Top-level array of VAT totals inside the aggregated data.</summary>
    public const string VatLinesKey = "VatLines";

    /// <summary>Top-level array of category counts, when present.</summary>
    public const string CountsKey = "Counts";

    /// <summary>Returns manual lines only when every VAT line is explicitly labelled with a category.</summary>
    public static FiscalManualSales? Read(string aggregatedData)
    {
        // A quick text check skips JSON parsing when no category label can possibly be present.
        if (string.IsNullOrWhiteSpace(aggregatedData) || !aggregatedData.Contains("\"Category\"", StringComparison.Ordinal)) return null;
        try {
            using var document = JsonDocument.Parse(aggregatedData);
            if (document.RootElement.ValueKind != JsonValueKind.Object) return null;
            if (!document.RootElement.TryGetProperty(VatLinesKey, out var vatElement)
                || vatElement.ValueKind != JsonValueKind.Array) return null;
            // Any single line lacking a category rejects the whole set, so mixed labelled and
            // unlabelled data returns null.
            var totals = JsonSerializer.Deserialize<FiscalCategoryTotal[]>(vatElement.GetRawText()) ?? [];
            if (totals.Length == 0 || totals.Any(total => string.IsNullOrEmpty(total.Category))) return null;
            // Counts are optional; a missing or non-array value yields an empty list without
            // rejecting the totals.
            var counts = document.RootElement.TryGetProperty(CountsKey, out var countElement)
                && countElement.ValueKind == JsonValueKind.Array
                ? JsonSerializer.Deserialize<FiscalCategoryCount[]>(countElement.GetRawText()) ?? []
                : [];
            return new FiscalManualSales(totals, counts);
        } catch (JsonException) {
            return null;
        }
    }
}
