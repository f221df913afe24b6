/*
 * Records carrying manually entered e-reporting figures for one expected date: a justification
 * request, a correction request and a single-day request, built from VAT lines, per-category
 * transaction counts and payment lines. A static class holds the fixed correction reasons as
 * French labels, each paired with an English equivalent.
 */
namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// MachineName defaults to an empty string and Payments to null, so callers may omit both.
/// </summary>
public sealed record SaveEReportingJustificationRequestDto(
    DateTime ExpectedDate,
    string JustificationReason,
    string JustificationDetails,
    IReadOnlyList<EReportingManualVatLineDto> VatLines,
    IReadOnlyList<EReportingManualCategoryCountDto> CategoryCounts,
    string BusinessEntityName,
    string MachineName = "",
    IReadOnlyList<EReportingManualPaymentLineDto>? Payments = null);

/// <summary>
/// Category is optional here, unlike in the category count records.
/// </summary>
public sealed record EReportingManualVatLineDto(decimal Rate, decimal Ttc, string? Category = null);

public sealed record EReportingManualCategoryCountDto(string Category, int Transactions);

public sealed record EReportingManualPaymentLineDto(decimal Rate, decimal Ttc);

public static class EReportingCorrectionReasons
{
    public const string RegisterError = "Erreur de la caisse";
    public const string SaleOutsideRegister = "Vente faite hors caisse";
    public const string RefundNotReported = "Remboursement non remonté";
    public const string Other = "Autre";

    /// <summary>
    /// Lists the four reasons in declaration order.
    /// </summary>
    public static readonly IReadOnlyList<string> All = new[] { RegisterError, SaleOutsideRegister, RefundNotReported, Other };

    // Les libellés officiels sont en français ; en mode anglais on affiche leur équivalent
    // officieux.
    private static (string Fr, string En)? Texts(string reason) => reason switch
    {
        RegisterError => (RegisterError, "Register error"),
        SaleOutsideRegister => (SaleOutsideRegister, "Sale made outside the register"),
        RefundNotReported => (RefundNotReported, "Refund not reported"),
        Other => (Other, "Other"),
        _ => null,
    };

    /// <summary>
    /// A string that is not one of the four reasons comes back unchanged, so "X" yields "X".
    /// </summary>
    public static string LabelFr(string reason) => Texts(reason)?.Fr ?? reason;
}

/// <summary>
/// Unlike the justification request, Payments is required and not nullable.
/// </summary>
public sealed record SaveEReportingCorrectionRequestDto(
    DateTime ExpectedDate,
    string Reason,
    string Details,
    IReadOnlyList<EReportingManualVatLineDto> VatLines,
    IReadOnlyList<EReportingManualCategoryCountDto> CategoryCounts,
    IReadOnlyList<EReportingManualPaymentLineDto> Payments);

public sealed record EReportingCorrectionDayRequestDto(DateTime ExpectedDate);
