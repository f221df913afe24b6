/*
 * Plain data for tax totals, taxpayer identity, GCR bases and clock anchors, plus GcrComputation,
 * which turns GCR rows into summary lines. Allocate splits each payment of a ticket across its VAT
 * rates as GcrPaymentBasis rows. Transactions and Payments group basis rows into lines whose
 * fields match the parameters of GcrFormat.Transaction and GcrFormat.Payment, summing per rate
 * before rounding once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Fiscal
{
    /// <summary>
    /// Total TVA d'un document, par taux.
    /// </summary>
    public sealed class TaxTotal
    {
        /// <summary>
        /// Used as the key in FiscalFormat.TaxInfo: totals with the same rate are added together,
        /// and when written the rate is scaled by 10000 and truncated to a whole number.
        /// </summary>
        public double TaxRate;

        /// <summary>Montant toutes taxes comprises.</summary>
        public decimal TotalTaxIncluding;

        /// <summary>Montant hors taxes.</summary>
        public decimal TotalTaxExcluding;
    }

    /// <summary>
    /// Identité fiscale de l'assujetti.
    /// </summary>
    public sealed class TaxpayerIdentity
    {
        public string Siren;
        public string Siret;
        public string VatNumber;
        public string NafCode;
        public string Address;
        public string SoftwareVersion;
        public string DeviceId;
    }

    /// <summary>
    /// Base d'une transaction GCR arrêtée à la clôture, par catégorie, taux et devise.
    /// </summary>
    public sealed class GcrTransactionBasis
    {
        /// <summary>Numéro unique de facture ou de ticket.</summary>
        public string TicketNumber;

        public DateTime ClosedDate;
        public string Currency;
        /// <summary>
        /// A NotSet category still groups normally in Transactions; it is rejected only when
        /// GcrFormat.CategoryCode formats the line.
        /// </summary>
        public GcrCategory Category;
        /// <summary>
        /// A percentage, not a fraction: GcrFormat writes it in hundredths, so 20 becomes 2000.
        /// </summary>
        public decimal RatePercent;
        public decimal BaseAmount;
        public decimal TaxAmount;
    }

    /// <summary>Base d'un moyen d'encaissement GCR, par taux de TVA.</summary>
    public sealed class GcrPaymentBasis
    {
        public string TicketNumber;
        public DateTime ClosedDate;
        public string Currency;
        /// <summary>
        /// Zero when Allocate had no ticket lines to spread the payment over, or when their base
        /// plus tax summed to zero.
        /// </summary>
        public decimal RatePercent;
        public decimal Amount;
    }

    /// <summary>
    /// Ancrage d'horloge : temps serveur, temps monotone et décalage mesuré.
    /// </summary>
    public sealed class ClockAnchor
    {
        public string BootId;
        public DateTime ServerTime;
        public long MonotonicMilliseconds;
        public long OffsetMilliseconds;
    }

    public sealed class GcrTransactionLine
    {
        public string Currency;
        public GcrCategory Category;
        public int TransactionCount;
        public decimal TotalExcludingTax;
        public decimal TotalTax;
        public IList<GcrTax> Taxes;
    }

    public sealed class GcrPaymentLine
    {
        public string Currency;
        public IList<GcrTax> Taxes;
    }

    /// <summary>
    /// Calcul du document de synthèse GCR.
    /// </summary>
    public static class GcrComputation
    {
        /// <summary>
        /// Groups by category and currency, ordered by the category's enum order and then by
        /// currency compared ordinally. Example: ticket A with 20 percent bases of 10.004 and 0.003
        /// and ticket B with a 5.5 percent base of 1 give a 20 percent base of 10.01, a 5.5 percent
        /// base of 1.00, a total of 11.01 and a count of 2.
        /// </summary>
        public static IList<GcrTransactionLine> Transactions(IEnumerable<GcrTransactionBasis> rows) =>
            rows
                .GroupBy(row => new { row.Category, row.Currency })
                .OrderBy(group => group.Key.Category)
                .ThenBy(group => group.Key.Currency, StringComparer.Ordinal)
                .Select(group =>
                {
                    // Taxes keep the order in which their rates first appear;
                    // GcrFormat.TransactionTaxes sorts them when the line is written.
                    var taxes = group
                        .GroupBy(row => row.RatePercent)
                        .Select(g => new GcrTax
                        {
                            RatePercent = g.Key,
                            Base = Round(g.Sum(row => row.BaseAmount)),
                            Amount = Round(g.Sum(row => row.TaxAmount))
                        }).ToList();
                    // TransactionCount counts distinct ticket numbers, so one ticket with lines at
                    // two rates counts once. Totals are sums of the already rounded per-rate
                    // entries.
                    return new GcrTransactionLine
                    {
                        Currency = group.Key.Currency,
                        Category = group.Key.Category,
                        TransactionCount = group.Select(row => row.TicketNumber).Distinct().Count(),
                        TotalExcludingTax = taxes.Sum(tax => tax.Base),
                        TotalTax = taxes.Sum(tax => tax.Amount),
                        Taxes = taxes
                    };
                }).ToList();

        /// <summary>
        /// Groups by currency only, then by rate. Base stays zero because payment rows carry a
        /// single amount, and rate order is left to GcrFormat.PaymentTaxes.
        /// </summary>
        public static IList<GcrPaymentLine> Payments(IEnumerable<GcrPaymentBasis> rows) =>
            rows
                .GroupBy(row => row.Currency)
                .OrderBy(group => group.Key, StringComparer.Ordinal)
                .Select(group => new GcrPaymentLine
                {
                    Currency = group.Key,
                    Taxes = group
                        .GroupBy(row => row.RatePercent)
                        .Select(g => new GcrTax { RatePercent = g.Key, Amount = Round(g.Sum(row => row.Amount)) })
                        .ToList()
                }).ToList();

        /// <summary>
        /// Répartition proportionnelle des encaissements : les montants encaissés sont imputés par taux de TVA,
        /// pas par mode de paiement. Le dernier taux reprend l'arrondi résiduel, de sorte que la somme des taux
        /// est exactement le montant encaissé.
        /// </summary>
        public static IList<GcrPaymentBasis> Allocate(string ticketNumber, DateTime closedDate, string currency, IList<GcrLine> lines, IList<decimal> paymentAmounts)
        {
            var result = new List<GcrPaymentBasis>();
            if (paymentAmounts == null || paymentAmounts.Count == 0) return result;

            // A null line list counts as empty. Gross per rate is base plus tax, lowest rate
            // first, so the highest rate is the one that takes the rounding remainder.
            var grosses = (lines ?? new GcrLine[0])
                .GroupBy(line => line.RatePercent)
                .Select(g => new { Rate = g.Key, Gross = g.Sum(line => line.BaseAmount + line.TaxAmount) })
                .OrderBy(x => x.Rate)
                .ToList();
            var totalGross = grosses.Sum(x => x.Gross);

            foreach (var amount in paymentAmounts)
            {
                // With nothing to weigh against, the whole payment goes to a single row at rate 0.
                if (grosses.Count == 0 || totalGross == 0m)
                {
                    result.Add(Part(ticketNumber, closedDate, currency, 0m, amount));
                    continue;
                }

                var allocated = 0m;
                for (var i = 0; i < grosses.Count; i++)
                {
                    // Each payment is split on its own. Example: 10.00 over grosses of 6 at 5.5
                    // percent and 12 at 20 percent gives Round(10 * 6 / 18) = 3.33, and the last
                    // rate takes 10.00 - 3.33 = 6.67.
                    var part = i == grosses.Count - 1
                        ? amount - allocated
                        : Round(amount * grosses[i].Gross / totalGross);
                    allocated += part;
                    result.Add(Part(ticketNumber, closedDate, currency, grosses[i].Rate, part));
                }
            }
            return result;
        }

        private static GcrPaymentBasis Part(string ticketNumber, DateTime closedDate, string currency, decimal rate, decimal amount) =>
            new GcrPaymentBasis
            {
                TicketNumber = ticketNumber,
                ClosedDate = closedDate,
                Currency = currency,
                RatePercent = rate,
                Amount = amount
            };

        /// <summary>
        /// Rounds to two decimals, half away from zero, so 2.345 becomes 2.35.
        /// </summary>
        private static decimal Round(decimal value) => Math.Round(value, 2, MidpointRounding.AwayFromZero);
    }
}
