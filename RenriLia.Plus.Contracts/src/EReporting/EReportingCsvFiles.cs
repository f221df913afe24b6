/*
 * Holds the fixed set of e-Reporting CSV identifiers with their display labels, checks whether a
 * requested identifier is one of them, and builds the download name from an identifier and a date
 * range.
 */
namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>All valid `file` arguments, as `{value, label}` pairs.</summary>
public static class EReportingCsvFiles
{
    public const string SalesB2c = "ventes_b2c";
    public const string PaymentsB2c = "paiements_b2c";
    public const string SalesB2b = "ventes_b2b_international";
    public const string PaymentsB2b = "paiements_b2b_international";
    public const string PurchasesB2b = "achats_b2b_international";

    /// <summary>
    /// Callers receive the entries in this order, and IsKnown reads only the Value side, so adding
    /// an identifier needs both a constant and an entry here.
    /// </summary>
    public static readonly IReadOnlyList<(string Value, string Label)> All =
    [
        (SalesB2c, "Ventes aux particuliers (10.3)"),
        (PaymentsB2c, "Encaissements aux particuliers (10.4)"),
        (SalesB2b, "Factures avec l'étranger (10.1)"),
        (PaymentsB2b, "Règlements de ces factures (10.2)"),
        (PurchasesB2b, "Achats à l'étranger (10.1 des achats)"),
    ];

    /// <summary>
    /// Matching is exact and case-sensitive, so a null, differently cased or unlisted value returns
    /// false.
    /// </summary>
    public static bool IsKnown(string file) => All.Any(entry => entry.Value == file);

    /// <summary>Download filename (`ereporting_{file}_{yyyymmdd}_{yyyymmdd}.csv`).</summary>
    public static string FileName(string file, DateTime start, DateTime end) => $"ereporting_{file}_{start:yyyyMMdd}_{end:yyyyMMdd}.csv";
}
