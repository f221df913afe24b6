namespace SelvoLio.ViewModels;

/// <summary>
/// Règles arithmétiques de la répartition, sur les centimes (jamais de float/double).
/// Tout ce qui décide de la cohérence financière passe par ici.
/// </summary>
public static class SplitAmountCalculator {
    /// <summary>
    /// Rounds half a cent away from zero, e.g. 0.125 becomes 13 cents and -0.125 becomes -13.
    /// </summary>
    public static long ToCents(decimal amount) =>
        (long)Math.Round(amount * 100m, 0, MidpointRounding.AwayFromZero);

    /// <summary>Nombre maximal de parts pour un montant : jamais de part sous un centime.</summary>
    public static int MaxParts(decimal amount) =>
        (int)Math.Min(int.MaxValue, Math.Max(0, ToCents(amount)));

    /// <summary>
    /// Divise en <paramref name="parts"/> portions arrondies au centime : la dernière part absorbe
    /// le reliquat pour que la somme soit exacte au centime près (ex. 100 en 3 → 33,33 / 33,33 / 33,34).
    /// </summary>
    public static IReadOnlyList<decimal> Divide(decimal amount, int parts) {
        var total = ToCents(amount);
        // Empty result when a share would fall below one cent, e.g. 0.02 in 3 parts.
        if (parts <= 0 || total <= 0 || parts > total) {
            return Array.Empty<decimal>();
        }
        // Rounded rather than truncated, so 0.05 in 3 gives base 2 cents and a last share of 1
        // cent.
        var baseCents = (long)Math.Round((decimal)total / parts, 0, MidpointRounding.AwayFromZero);
        // Le reliquat ne doit jamais être négatif : base plafonnée à total/parts.
        if (baseCents * (parts - 1) >= total) {
            // Rounding up can leave nothing for the last share, e.g. 0.05 in 4 rounds to 1 cent,
            // but 0.07 in 4 rounds to 2 cents and the first three take 6, so this caps base at 1
            // cent and the last share gets 4.
            baseCents = total / parts;
        }
        var result = new decimal[parts];
        for (var index = 0; index < parts - 1; index++) {
            result[index] = baseCents / 100m;
        }
        result[parts - 1] = (total - baseCents * (parts - 1)) / 100m;
        return result;
    }

    /// <summary>Montant libre valide : strictement positif, au centime près, et pas plus que ce qui reste dû.</summary>
    public static bool IsValidFreeAmount(decimal amount, decimal available) =>
        amount > 0m && amount == Math.Round(amount, 2, MidpointRounding.AwayFromZero) && amount <= available;

    /// <summary>Paiement couvert : le montant reçu couvre la part à saisir au centime près.</summary>
    public static bool CoversTarget(decimal received, decimal target) =>
        ToCents(received) >= ToCents(target);
}
