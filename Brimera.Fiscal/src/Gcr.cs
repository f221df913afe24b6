/*
 * Builds the comma-separated GCR transaction and payment lines to be signed, then links each one
 * to the previous signature through FiscalFormat.Chain. Amounts and rates are written in
 * hundredths with rounding, and per-rate tax lists are sorted by rate and joined with semicolons.
 * The category becomes its four-letter code, which throws for an unresolved category before any
 * string is chained.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Brimera.Fiscal
{
    public sealed class GcrTax
    {
        public decimal RatePercent;
        public decimal Base;
        public decimal Amount;
    }

    /// <summary>
    /// Format d'émission du Groupement Comptable Réglementaire.
    /// </summary>
    public static class GcrFormat
    {
        /// <summary>Étiquette des lignes de transaction.</summary>
        public const string TransactionTag = "GCRT";

        /// <summary>Étiquette des lignes d'encaissement.</summary>
        public const string PaymentTag = "GCRP";

        /// <summary>Ligne ordinaire.</summary>
        public const string LineTypeNormal = "N";

        /// <summary>Régularisation.</summary>
        public const string LineTypeRegularisation = "RE";

        /// <summary>
        /// Unlike FiscalFormat.Cents, which truncates, this rounds half away from zero: 12.345
        /// becomes "1235", -0.005 becomes "-1", and a 5.5 percent rate becomes "550".
        /// </summary>
        public static string ToCents(decimal value) =>
            (Math.Round(value * 100m, 0, MidpointRounding.AwayFromZero))
                .ToString("0", CultureInfo.InvariantCulture);

        /// <summary>
        /// Code de taxe GCR ; une catégorie non résolue est refusée.
        /// </summary>
        public static string CategoryCode(GcrCategory category)
        {
            switch (category)
            {
                case GcrCategory.Tlb1: return "TLB1";
                case GcrCategory.Tps1: return "TPS1";
                case GcrCategory.Tnt1: return "TNT1";
                case GcrCategory.Tma1: return "TMA1";
                // NotSet and any value outside the four known categories throw, so a transaction
                // line cannot be produced until its category is resolved.
                default: throw new ArgumentOutOfRangeException(nameof(category), category, "Catégorie de transaction non résolue : à résoudre avant la signature.");
            }
        }

        /// <summary>
        /// A null list gives an empty string. Each tax becomes rate:base:amount in hundredths,
        /// lowest rate first, so 20 percent on a 10.00 base with 2.00 tax reads "2000:1000:200".
        /// </summary>
        public static string TransactionTaxes(IEnumerable<GcrTax> taxes) =>
            string.Join(";", (taxes ?? Enumerable.Empty<GcrTax>())
                .OrderBy(tax => tax.RatePercent)
                .Select(tax => ToCents(tax.RatePercent) + ":" + ToCents(tax.Base) + ":" + ToCents(tax.Amount)));

        /// <summary>
        /// Uses the same ordering as TransactionTaxes but writes only rate and amount; Base is not
        /// written.
        /// </summary>
        public static string PaymentTaxes(IEnumerable<GcrTax> taxes) =>
            string.Join(";", (taxes ?? Enumerable.Empty<GcrTax>())
                .OrderBy(tax => tax.RatePercent)
                .Select(tax => ToCents(tax.RatePercent) + ":" + ToCents(tax.Amount)));

        public static string Transaction(DateTime activityDay, string device, string currency, GcrCategory category, string lineType, int sequence, decimal totalExcludingTax, decimal totalTax, int transactionCount, IEnumerable<GcrTax> taxes, string previousSignature)
        {
            // Field order is fixed by the Append calls. With no taxes the last field is empty, so
            // a first line with a count of 3 ends in ",3,,N,".
            var sb = new StringBuilder(TransactionTag);
            Append(sb, activityDay.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            Append(sb, device);
            Append(sb, currency);
            Append(sb, CategoryCode(category));
            Append(sb, lineType);
            Append(sb, sequence.ToString(CultureInfo.InvariantCulture));
            Append(sb, ToCents(totalExcludingTax));
            Append(sb, ToCents(totalTax));
            Append(sb, transactionCount.ToString(CultureInfo.InvariantCulture));
            Append(sb, TransactionTaxes(taxes));
            return FiscalFormat.Chain(sb.ToString(), previousSignature);
        }

        /// <summary>
        /// Encaissement GCR : <c>GCRP,date,device,currency,lineType,sequence,taux1:montant1;taux2:montant2;…</c>.
        /// </summary>
        public static string Payment(DateTime activityDay, string device, string currency, string lineType, int sequence, IEnumerable<GcrTax> taxes, string previousSignature)
        {
            var sb = new StringBuilder(PaymentTag);
            Append(sb, activityDay.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            Append(sb, device);
            Append(sb, currency);
            Append(sb, lineType);
            Append(sb, sequence.ToString(CultureInfo.InvariantCulture));
            Append(sb, PaymentTaxes(taxes));
            return FiscalFormat.Chain(sb.ToString(), previousSignature);
        }

        /// <summary>
        /// Every field after the tag is preceded by a comma, so the tag itself has no leading
        /// separator.
        /// </summary>
        private static void Append(StringBuilder sb, string value) => sb.Append(',').Append(value);
    }
}
