using System.Text.Json;

namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// Résultat du contrôle de la grand cumul : statut, motif, écarts relevés et règle de
/// contrôle appliquée. Le résultat nourrit le champ JSON "GcrControl" d'AggregatedData.
/// </summary>
public sealed record FiscalGcrControl
{
    /// <summary>Clé du résultat de contrôle dans AggregatedData.</summary>
    public const string JsonKey = "GcrControl";

    /// <summary>Règle de contrôle arithmétique courante : 1.</summary>
    public const int CurrentRule = 1;

    /// <summary>Valeurs courantes du statut.</summary>
    public const string Conforme = "Conforme";
    public const string Information = "Information";
    public const string Ecart = "Ecart";
    public const string NonControle = "NonControle";

    public FiscalGcrControl(
        string Status,
        string Reason,
        IReadOnlyList<FiscalGcrDifference> Differences,
        int Rule = 0)
    {
        this.Status = Status;
        this.Reason = Reason;
        this.Differences = Differences;
        this.Rule = Rule;
    }

    public string Status { get; init; }

    public string Reason { get; init; }

    public IReadOnlyList<FiscalGcrDifference> Differences { get; init; }

    /// <summary>
    /// Rule 0 marks a result stored without a rule; CurrentRule is 1.
    /// </summary>
    public int Rule { get; init; }

    /// <summary>
    /// Only Ecart counts as a discrepancy; Information and NonControle do not, even when
    /// Differences is not empty.
    /// </summary>
    public bool IsDiscrepancy => Status == Ecart;

    /// <summary>
    /// Lit le résultat enregistré dans AggregatedData.GcrControl.
    /// Tolère l'absence de Rule.
    /// </summary>
    public static FiscalGcrControl? Read(string? aggregatedData)
    {
        // Null, empty and whitespace-only data return null without reaching the JSON parser.
        if (string.IsNullOrWhiteSpace(aggregatedData))
        {
            return null;
        }

        try
        {
            using var document = JsonDocument.Parse(aggregatedData);
            // A root that is not an object, or a GcrControl value that is null, an array or a
            // scalar, also yields null instead of throwing.
            if (document.RootElement.ValueKind != JsonValueKind.Object
                || !document.RootElement.TryGetProperty(JsonKey, out var element)
                || element.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            // Deserialize matches the four constructor parameters by name, so a stored object
            // without Rule yields 0, the constructor default, rather than failing.
            return element.Deserialize<FiscalGcrControl>();
        }
        catch (JsonException)
        {
            // Malformed JSON in AggregatedData is treated like an absent result: the caller gets
            // null and cannot tell the two cases apart.
            return null;
        }
    }
}

/// <summary>Taux et montants par taux d'une restitution taxee de la grand cumul.</summary>
public sealed record FiscalGrandCumulRate(
    decimal Rate,
    decimal BaseAmount,
    decimal TaxAmount);

/// <summary>Montant encaisse pour un taux de la grand cumul.</summary>
public sealed record FiscalGrandCumulPaymentRate(
    decimal Rate,
    decimal AmountReceived);

/// <summary>
/// Transaction restituee par la grand cumul, avec ses totaux, sa ventilation par taux
/// et la ventilation brute lorsqu'elle n'a pas pu etre lue.
/// </summary>
public sealed record FiscalGrandCumulTransaction(
    string Day,
    DateTime? DayDate,
    string Machine,
    string Currency,
    string Category,
    string Type,
    int? Sequence,
    decimal? TotalExcludingTax,
    decimal? TotalTax,
    int? TransactionCount,
    IReadOnlyList<FiscalGrandCumulRate> Rates,
    string? RawBreakdown,
    bool IsBreakdownReadable);
