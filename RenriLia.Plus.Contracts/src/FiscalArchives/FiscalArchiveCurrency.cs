using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// The currency of a fiscal archive, read from the Devise column of the grand cumul and payment rate tables.
/// </summary>
public static class FiscalArchiveCurrency
{
    private static readonly (string Section, string Column)[] S_Sources =
    [
        ("Grand_cumul_transaction", "Devise"),
        ("Grand_cumul_paiement", "Devise"),
        ("Encaissement_taux", "Devise"),
    ];

    /// <summary>
    /// The archive's currency code, upper-cased, or null when none is given or the tables name several.
    /// </summary>
    public static string? Of(ParsedFiscalArchive archive)
    {
        // Codes are trimmed and upper-cased before comparison, so " eur" and "EUR" count as one
        // currency; blank values are ignored.
        var codes = S_Sources.SelectMany(source => archive.Rows(source.Section).Select(row => row.GetValueOrDefault(source.Column)?.Trim().ToUpperInvariant()))
            .Where(code => !string.IsNullOrEmpty(code))!
            .Distinct(StringComparer.Ordinal)!
            .Take(2)
            .ToList();

        // Exactly one code yields it; none or several yield null.
        return codes is [var code] ? code : null;
    }
}
