namespace Brimera.Objects
{
    /// <summary>
    /// Résolution du plafond d'une note de frais à partir du paramètre établissement
    /// (contrôle UI, réf#124 D) : une valeur &gt; 0 prime ; sinon aucun plafond.
    /// </summary>
    public static class ExpenseReceiptCeilingRules
    {
        /// <summary>
        /// Zero means no ceiling, because FromSetting maps any value &lt;= 0 to null.
        /// </summary>
        public const decimal DefaultMaxTotalWoTax = 0m;

        /// <summary>Renvoie le plafond exploitable, ou null si aucun plafond applicable (setting &lt;= 0).</summary>
        public static decimal? FromSetting(decimal setting)
        {
            // Example: a setting of 150 gives a ceiling of 150; a setting of 0 or -5 gives null.
            return setting > 0m ? setting : null;
        }

        public static bool IsOverLimit(decimal totalWoTax, decimal? ceiling)
        {
            // Strictly greater: a total equal to the ceiling is allowed, and a null ceiling never
            // refuses.
            return ceiling.HasValue && totalWoTax > ceiling.Value;
        }

        /// <summary>Renvoie le motif de refus si le total HT dépasse le plafond, sinon null.</summary>
        public static string GetRefusal(decimal totalWoTax, decimal? ceiling)
        {
            if (!IsOverLimit(totalWoTax, ceiling))
            {
                return null;
            }

            return OverLimitMessage(ceiling);
        }

        public static string OverLimitMessage(decimal? ceiling)
        {
            // Formats with up to two decimals, e.g. 150.50 shows as "150.5"; a null ceiling prints
            // 0.
            return $"AU-DELÀ DE {(ceiling ?? 0m):0.##} HT, UNE NOTE DE FRAIS N'EST PAS ADMISE : FAITES UNE FACTURE";
        }
    }
}
