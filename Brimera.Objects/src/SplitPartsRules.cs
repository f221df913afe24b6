using System;

namespace Brimera.Objects
{
    /// <summary>
    /// Règles du fractionnement d'une ligne en portions.
    /// Une ligne fractionnée en n portions est valide quand n vaut au moins 2
    /// et que chaque portion, arrondie au millième, reste positive.
    /// </summary>
    public static class SplitPartsRules
    {
        /// <summary>
        /// Needs at least two portions, and each portion, rounded to three decimals, must stay
        /// above zero, so a tiny quantity over many portions is refused.
        /// </summary>
        public static bool IsPartCountValid(double quantity, int parts)
        {
            if (parts < 2)
                return false;

            return PartQuantity(quantity, parts) > 0;
        }

        public static double PartQuantity(double quantity, int parts)
        {
            // Rounds half away from zero to the thousandth: 1 over 3 gives 0.333, and 0.001 over 2
            // gives 0.001.
            return Math.Round(quantity / parts, 3, MidpointRounding.AwayFromZero);
        }
    }
}
