using System;
using System.Globalization;
using System.Linq;

namespace Brimera.Objects
{
    // Parse & format des montants ; un champ vide compte comme non saisi.
    public static class AmountInput
    {
        // Saisie souple : espaces retirés, virgule décimale OU point ;
        // signe/décimales admis.
        public static bool TryParse(string text, out decimal? value)
        {
            value = null;
            // Whitespace anywhere is dropped, so "1 234,5" becomes "1234,5"; null input is treated
            // like an empty field.
            var normalized = new string((text ?? string.Empty).Where(c => !char.IsWhiteSpace(c)).ToArray());
            // An empty or all-blank field succeeds with a null value, meaning nothing was entered.
            if (normalized.Length == 0)
                return true; // vide = non saisi
            // Comma and dot both act as the decimal mark; no thousands separator is accepted, so
            // "1,234.5" has two dots and is refused.
            normalized = normalized.Replace(',', '.');
            if (normalized.Count(c => c == '.') > 1
                || !decimal.TryParse(normalized,
                        NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                        CultureInfo.InvariantCulture, out var parsed))
                return false;
            // Example: " -12,50 " yields -12.50.
            value = parsed;
            return true;
        }

        // Affichage — séparateur décimal de la culture, sans zéros superflus.
        public static string Format(decimal? value)
        {
            // "0.##" rounds to two decimals and drops trailing zeros, so 12.50 shows as "12,5"
            // under a comma culture.
            return value.HasValue
                ? value.Value.ToString("0.##", CultureInfo.CurrentCulture)
                : string.Empty;
        }

        // Null si cohérent ; message de refus sinon (min <= max).
        public static string GetRangeRefusal(string minText, string maxText, string label)
        {
            if (!TryParse(minText, out var min))
                return label + " MIN ILLISIBLE";
            if (!TryParse(maxText, out var max))
                return label + " MAX ILLISIBLE";
            // A missing bound never triggers a refusal; only two entered values are compared.
            if (min.HasValue && max.HasValue && min.Value > max.Value)
                return label + " MIN SUPÉRIEUR AU MAX";
            return null;
        }
    }
}
