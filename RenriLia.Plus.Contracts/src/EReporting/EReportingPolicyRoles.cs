namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>VAT rates used for POS e-reporting coding.</summary>
public static class EReportingVatRates
{
    /// <summary>The French VAT rates in descending order: normal 20 %, reduced 10 %, second reduced 5.5 %, particular 2.1 %, followed by 0.</summary>
    public static readonly IReadOnlyList<decimal> All = [20m, 10m, 5.5m, 2.1m, 0m];
}

/// <summary>DGFiP category codes (TLB1, TPS1, TNT1, TMA1) with their French and English texts.</summary>
public static class EReportingCategories
{
    /// <summary>
    /// Codes are matched by exact, case-sensitive string equality in Texts.
    /// </summary>
    public const string Goods = "TLB1";
    public const string Services = "TPS1";
    public const string NotSubject = "TNT1";
    /// <summary>Margin scheme.</summary>
    public const string Margin = "TMA1";

    /// <summary>
    /// Returns null for a code outside the four constants, which lets LabelFr fall back to the raw
    /// code instead of throwing.
    /// </summary>
    private static (string French, string English)? Texts(string category) => category switch
    {
        Goods => ("Livraison de biens", "Goods"),
        Services => ("Prestation de services", "Services"),
        NotSubject => ("Non soumis", "Not subject"),
        Margin => ("Régime de la marge (marge TTC)", "Margin scheme (margin incl. VAT)"),
        _ => null
    };

    /// <summary>French text for a category; an unknown category is returned as is.</summary>
    public static string LabelFr(string category) => Texts(category)?.French ?? category;

    /// <summary>
    /// Same order as the constants above; this list is the full set of codes the switch in Texts
    /// recognises.
    /// </summary>
    public static readonly IReadOnlyList<string> All = [Goods, Services, NotSubject, Margin];
}

/// <summary>Fixed French reasons for justifying an archival gap.</summary>
public static class EReportingJustificationReasons
{
    /// <summary>
    /// These values are stored and compared as-is, so changing a string breaks matching with
    /// reasons already saved.
    /// </summary>
    public const string NotWorked = "Non travaillé";
    public const string OpenWithoutSales = "Ouverte sans vente";
    public const string ArchiveLost = "Archive perdue";
    public const string OtherSystem = "Autre système de caisse";
    public const string AlreadyDeclared = "Déjà déclaré";

    /// <summary>Whether a reason carries amounts: every reason except "Non travaillé", "Ouverte sans vente" and "Déjà déclaré".</summary>
    public static bool CarriesAmounts(string reason) => reason is not (NotWorked or OpenWithoutSales or AlreadyDeclared);

    /// <summary>
    /// Only the French text is read by LabelFr; the English text is kept beside it so both stay in
    /// one place per reason.
    /// </summary>
    private static (string French, string English)? Texts(string reason) => reason switch
    {
        NotWorked => ("Magasin fermé ce jour-là", "Closed that day"),
        OpenWithoutSales => ("Ouvert, aucune vente", "Open, no sales"),
        ArchiveLost => ("Archive de la caisse perdue", "Register archive lost"),
        OtherSystem => ("Ventes faites sans CarréPOS (autre caisse, carnet)", "Sales made without CarréPOS (other register, ledger)"),
        AlreadyDeclared => ("Déjà déclaré par ailleurs", "Already reported elsewhere"),
        _ => null
    };

    /// <summary>French text for a reason; an unknown reason is returned as is.</summary>
    public static string LabelFr(string reason) => Texts(reason)?.French ?? reason;

    /// <summary>
    /// Only these two reasons can be applied to many days at once; both carry no amounts, so one
    /// reason can cover every day without per-day figures.
    /// </summary>
    public static readonly IReadOnlyList<string> BulkReasons = [NotWorked, OpenWithoutSales];
    /// <summary>
    /// Reasons stating that sales took place but are missing from the archive; each of these makes
    /// CarriesAmounts true.
    /// </summary>
    public static readonly IReadOnlyList<string> WithSalesReasons = [OtherSystem, ArchiveLost];
    /// <summary>
    /// Reasons stating that no sales were recorded; each of these makes CarriesAmounts false.
    /// </summary>
    public static readonly IReadOnlyList<string> WithoutSalesReasons = [NotWorked, OpenWithoutSales, AlreadyDeclared];
}

/// <summary>One gap day to justify: the expected date and the machine.</summary>
public sealed record EReportingBulkDayDto(DateTime ExpectedDate, string MachineName = "");

/// <summary>Request to justify several gap days at once under a single reason. Capped — see <see cref="MaxDays"/>.</summary>
public sealed record EReportingBulkJustificationRequestDto(
    IReadOnlyList<EReportingBulkDayDto> Days,
    string JustificationReason,
    string JustificationDetails,
    string BusinessEntityName)
{
    /// <summary>
    /// Days beyond this count are not meant to be sent in one request; a larger set has to be split
    /// across several requests.
    /// </summary>
    public const int MaxDays = 500;
}

/// <summary>One day that could not be justified, with the reason.</summary>
public sealed record EReportingBulkRefusalDto(DateTime ExpectedDate, string MachineName, string Reason);

/// <summary>Outcome of a bulk justification: the saved days, the refused days and an optional acknowledgment error.</summary>
public sealed record EReportingBulkJustificationResultDto(
    IReadOnlyList<EReportingBulkDayDto> Saved,
    IReadOnlyList<EReportingBulkRefusalDto> Refused,
    string? AcknowledgmentError = null);
