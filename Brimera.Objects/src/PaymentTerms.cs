using System;
using System.Globalization;

namespace Brimera.Objects
{
    /// <summary>
    /// Conditions de reglement : option (ECH30FM...), libelle affiche ("30 JOURS FIN DE MOIS")
    /// et calcul d'echeance.
    /// </summary>
    public sealed class PaymentTerms
    {
        public const string OptionPrefix = "ECH";
        private const string EndOfMonthSuffix = "FM";

        public PaymentTerms(int days, bool endOfMonth)
        {
            // Negative days are clamped to zero.
            Days = Math.Max(0, days);
            EndOfMonth = endOfMonth;
        }

        public int Days { get; }

        public bool EndOfMonth { get; }

        public string Label
        {
            get
            {
                // Zero days means cash, or end of month with no delay.
                if (Days == 0)
                    return EndOfMonth ? "FIN DE MOIS" : "COMPTANT";
                return Days.ToString() + " JOURS" + (EndOfMonth ? " FIN DE MOIS" : string.Empty);
            }
        }

        public string ToOption()
        {
            // Example: 30 days at end of month gives "ECH30FM"; zero days with no end of month
            // gives "ECH0".
            return OptionPrefix + Days.ToString(CultureInfo.InvariantCulture)
                + (EndOfMonth ? EndOfMonthSuffix : string.Empty);
        }

        public DateTime DueDate(DateTime billDate)
        {
            // The time of day is dropped; the day count is added before moving to month end.
            DateTime date = billDate.Date.AddDays(Days);
            // Example: billed 15 January with 30 days at end of month is due 28 or 29 February.
            return EndOfMonth ? new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month)) : date;
        }

        public static PaymentTerms Parse(string option)
        {
            // Returns null for a missing prefix or a bad day count.
            if (string.IsNullOrEmpty(option) || !option.StartsWith(OptionPrefix, StringComparison.Ordinal))
                return null;
            string rest = option.Substring(OptionPrefix.Length);
            // "ECHFM" leaves no digits and fails the parse.
            bool endOfMonth = rest.EndsWith(EndOfMonthSuffix, StringComparison.Ordinal);
            if (endOfMonth)
                rest = rest.Substring(0, rest.Length - EndOfMonthSuffix.Length);
            int days;
            // NumberStyles.None rejects signs, spaces and separators.
            if (!int.TryParse(rest, NumberStyles.None, CultureInfo.InvariantCulture, out days))
                return null;
            return new PaymentTerms(days, endOfMonth);
        }

        /// <summary>
        /// Paiement a l'etablissement : echeance a J+establishmentDelay, sans fin de mois.
        /// </summary>
        public static PaymentTerms Establishment(int establishmentDelayInDays)
        {
            return new PaymentTerms(establishmentDelayInDays, false);
        }

        /// <summary>
        /// Condition d'une fiche client ; a defaut, le paiement a l'etablissement.
        /// </summary>
        public static PaymentTerms Of(string customerOptions, int establishmentDelayInDays)
        {
            // A customer with no parsable terms falls back to the establishment delay.
            return new CustomerOptionsManager(customerOptions).GetPaymentTerms()
                ?? Establishment(establishmentDelayInDays);
        }

        /// <summary>
        /// Echeance d'une facture : la date enregistree, a defaut la date de facture
        /// augmentee du delai d'etablissement.
        /// </summary>
        public static DateTime InvoiceDueDate(DateTime? storedDueDate, DateTime billDate, int establishmentDelayInDays)
        {
            // The fallback keeps billDate's time of day, unlike DueDate.
            return storedDueDate ?? billDate.AddDays(establishmentDelayInDays);
        }

        /// <summary>
        /// Date d'echeance imprimee : la date de facture sur une facture reglee, sinon l'echeance.
        /// </summary>
        public static DateTime PrintedDueDate(bool isPaid, DateTime billDate, DateTime dueDate)
        {
            return isPaid ? billDate : dueDate;
        }
    }
}
