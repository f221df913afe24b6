using System.Globalization;

namespace Brimera.Objects
{
    /// <summary>
    /// Décisions de l'écran "Retour de monnaie" quand la somme à rendre est
    /// nulle — donc sans pièce à donner : l'écran s'efface (compteur configurable,
    /// 0 = immédiat) et la validation de la caisse est automatique.
    /// </summary>
    public static class MoneyBackAutoValidation
    {
        /// <summary>
        /// Montant nul ou paiement émis par la validation automatique
        /// elle-même (ESP AUTO) : il n'y a rien à rendre en pièces.
        /// </summary>
        public static bool IsZeroMoneyBack(decimal excessAmount, string lastPaymentType)
        {
            // A zero amount or the "ESP AUTO" payment type alone is enough; either one makes the
            // screen count as a zero change-back.
            return excessAmount == 0m || lastPaymentType == "ESP AUTO";
        }

        /// <summary>
        /// L'écran est sauté : nul + compteur à 0 s.
        /// </summary>
        public static bool SkipsScreen(bool isZeroMoneyBack, int configuredSeconds)
        {
            // The screen is skipped only for a zero change-back with a count of zero or less; a
            // negative setting behaves like 0.
            return isZeroMoneyBack && configuredSeconds <= 0;
        }

        /// <summary>Secondes au compte à rebours ; 0 = pas de compte à rebours.</summary>
        public static int CountdownSeconds(bool isZeroMoneyBack, int configuredSeconds)
        {
            // Returns 0 when the amount is not zero, so a non-zero change-back never gets a
            // countdown whatever the setting.
            return isZeroMoneyBack && configuredSeconds > 0 ? configuredSeconds : 0;
        }

        /// <summary>Texte du label de compte à rebours.</summary>
        public static string CountdownText(int seconds, bool french)
        {
            // Invariant culture keeps the number free of locale separators; 5 with french gives
            // "VALIDATION DANS 5 SECONDES".
            return (french ? "VALIDATION DANS " : "VALIDATING IN ")
                 + seconds.ToString(CultureInfo.InvariantCulture)
                 + (french ? " SECONDES" : " SECONDS");
        }
    }
}
