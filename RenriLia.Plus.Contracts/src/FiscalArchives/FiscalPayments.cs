using System.Text.Json;

namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// Règlements d'un Z ventilés par taux de TVA, tels qu'ils figurent dans le sous-objet
/// <c>Payments</c> des <c>AggregatedData</c> d'une archive fiscale.
/// </summary>
/// <param name="Rates">Taux du Z, une ligne par taux.</param>
/// <param name="UnallocatedCount">Nombre de règlements sans taux TVA identifiable.</param>
/// <param name="UnallocatedAmount">Montant correspondant.</param>
public sealed record FiscalPayments(
    IReadOnlyList<FiscalPaymentRate> Rates,
    int UnallocatedCount = 0,
    decimal UnallocatedAmount = 0)
{
    /// <summary>Clé du sous-objet JSON dans <c>AggregatedData</c>.</summary>
    public const string JsonKey = "Payments";

    /// <summary>Somme des montants des taux.</summary>
    public decimal Total => Rates.Sum(rate => rate.Amount);

    /// <summary>
    /// Décode l'objet <c>Payments</c> des <c>AggregatedData</c> d'une archive fiscale.
    /// <see langword="null"/> quand l'objet est absent ou illisible (format antérieur).
    /// </summary>
    public static FiscalPayments? Read(string? aggregatedData)
    {
        // A null, empty or whitespace-only string is treated like an archive with no Payments
        // object, not as an error.
        if (string.IsNullOrWhiteSpace(aggregatedData))
        {
            return null;
        }

        try
        {
            using JsonDocument document = JsonDocument.Parse(aggregatedData);
            // A JSON root that is not an object, a missing Payments key, or a Payments value that
            // is not an object all yield null instead of throwing.
            return document.RootElement.ValueKind == JsonValueKind.Object
                && document.RootElement.TryGetProperty(JsonKey, out JsonElement section)
                && section.ValueKind == JsonValueKind.Object
                ? section.Deserialize<FiscalPayments>()
                : null;
        }
        catch (JsonException)
        {
            // Unparseable JSON, or a Payments object that does not bind to this record, is
            // reported as null, the same as an absent section.
            return null;
        }
    }
}
