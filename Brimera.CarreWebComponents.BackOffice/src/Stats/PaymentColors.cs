using System;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// The colour of each payment type's family — same family, same colour everywhere a payment
/// type shows (mix charts, charge breakdowns, commission tables...).
/// </summary>
public static class PaymentColors
{
    /// <summary>
    /// Families are tried in order and the first matching word wins, so a name holding words from
    /// two families takes the earlier family's colour.
    /// </summary>
    private static readonly (string[] Words, string Color)[] S_Families =
    [
        (["espèce", "espece", "cash", "liquide"], "var(--mud-palette-success)"),
        (["titre", "ticket", "restau", "déjeuner", "dejeuner", "swile", "edenred", "sodexo", "pluxee", "up "], "var(--mud-palette-warning)"),
        (["carte", " cb ", "card", "visa", "mastercard", "amex", "contact", "tpe"], "var(--mud-palette-info)"),
        (["chèque", "cheque", "check"], "var(--mud-palette-text-secondary)"),
    ];

    /// <summary>The colour of a payment type — grey when no family matches.</summary>
    public static string Of(string name)
    {
        // Padding with spaces lets the words "up " and " cb " match whole words at the start or
        // end of the name, while not matching inside other words.
        var lower = " " + name.ToLowerInvariant() + " ";

        foreach (var family in S_Families)
        {
            foreach (var word in family.Words)
            {
                if (lower.Contains(word, StringComparison.Ordinal))
                {
                    return family.Color;
                }
            }
        }

        return "var(--mud-palette-tertiary)";
    }
}
