namespace Brimera.Objects
{
    /// <summary>
    /// Affichages du pavé numérique de vente — calculs purs et testables
    /// (aucun accès UI : entrée texte, sortie texte).
    /// </summary>
    public static class SaleKeypadRules
    {
        /// <summary>Vrai si une saisie est en cours.</summary>
        public static bool HasContent(string keypadValue)
        {
            // Both null and "" count as no entry in progress.
            return !string.IsNullOrEmpty(keypadValue);
        }

        /// <summary>Petit affichage : quantité déjà saisie + " X".</summary>
        public static string QuantityLabel(string keypadValue)
        {
            // Nothing is trimmed or checked, so "3" gives "3 X" and an empty entry gives " X".
            return keypadValue + " X";
        }

        /// <summary>Petit affichage : "PU : " + prix saisi.</summary>
        public static string UnitPriceLabel(string keypadValue)
        {
            // "12.50" gives "PU : 12.50"; the typed text is shown as entered, with no parsing.
            return "PU : " + keypadValue;
        }

        /// <summary>Petit affichage : "REMISE " + pourcentage + " %".</summary>
        public static string DiscountLabel(string keypadValue)
        {
            // "10" gives "REMISE 10 %"; the value is not checked against any range.
            return "REMISE " + keypadValue + " %";
        }
    }
}
