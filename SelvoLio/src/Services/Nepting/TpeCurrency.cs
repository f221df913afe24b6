using System;
using Brimera.ApplicationObjects;
using Brimera.Objects;

namespace SelvoLio.Services.Nepting
{
    /// <summary>
    /// Devise TPE, dérivée de la devise système (<see cref="SystemConfig.CurrencySymbol"/>).
    /// </summary>
    public static class TpeCurrency
    {
        /// <summary>
        /// Fraction de la devise (à 2 chiffres le nombre de chiffres après la virgule)
        /// </summary>
        public const string Fraction = "2";

        public static string Alpha => SystemConfig.CurrencySymbol;

        public static string NumericCode
        {
            get
            {
                // Only currencies with two minor units are accepted, because the terminal is
                // always sent Fraction "2"; any other precision would shift amounts.
                if (BrimeraCurrency.IsoMinorUnits(Alpha) == 2)
                {
                    if (BrimeraCurrency.IsoNumericCode(Alpha) is string code)
                        return code;
                }
                // Reached for other precisions or a missing numeric code, so callers must expect
                // this throw.
                throw new InvalidOperationException($"La devise {Alpha} n'est pas prise en charge par le TPE.");
            }
        }
    }
}
