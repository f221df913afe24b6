namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// Totaux du preview regroupés (XML + archives + écart HT/TVA).
/// </summary>
public sealed record EReportingPreviewTotals(
    decimal XmlHt,
    decimal XmlVat,
    decimal? ArchivesHt,
    decimal? ArchivesVat,
    bool HasDiscrepancy,
    decimal XmlTtc = 0m,
    decimal? ArchivesTtc = null)
{
    /// <summary>True si les trois totaux archive (HT + TVA + TTC) sont renseignes.</summary>
    public bool IsComparable => ArchivesHt.HasValue && ArchivesVat.HasValue && ArchivesTtc.HasValue;
}

/// <summary>
/// Comparaison 3 montants (HT, TVA, TTC) entre les lignes du preview et l'archive locale POS
/// (<c>dbv8.json</c>) pour une caisse sur une periode donnee — Stage 11.
/// </summary>
public sealed record EReportingPreviewArchiveCheck(
    string PosMachineName,
    DateTime BeginDate,
    decimal LinesHt,
    decimal LinesVat,
    decimal LinesTtc,
    decimal? TotalHt,
    decimal? TotalVat,
    decimal? TotalTtc,
    bool HasDiscrepancy)
{
    /// <summary>
    /// Only the archive totals are nullable, since the Lines amounts are always set. A partial
    /// archive, such as HT and VAT known but TTC null, still gives false, so check this before
    /// comparing any of the three amounts against the lines.
    /// </summary>
    public bool IsComparable => TotalHt.HasValue && TotalVat.HasValue && TotalTtc.HasValue;
}

/// <summary>Jour resume d'une fenetre e-reporting (liste cliquable du preview).</summary>
public sealed record EReportingPreviewDay(DateTime Date, int TransactionCount);
